/*
 * Starts the main form and checks what its load fills: the profile, format, output folder and
 * finish lists, the priority and language menus, and the property grid. It then deletes Jobs.xml
 * and checks that BuildFileTable writes it again.
 */
using System.IO;
using App.Common;
using System.Windows.Forms;
using Xunit;

namespace BelneVan.Tests
{
    public class StartTests
    {
        [Fact]
        public void LoadFillsTheListsAndMenus()
        {
            using (var ui = new Ui())
            {
                Assert.True(ui.Field<ComboBox>("cmbProfiles").Items.Count >= 3);
                // The profile at index 2 is the one selected at start.
                Assert.Equal(2, ui.Field<ComboBox>("cmbProfiles").SelectedIndex);
                Assert.Equal(13, ui.Field<ComboBox>("outputFormatComboBox").Items.Count);
                Assert.True(ui.Form.cmbOutputDir.Items.Count >= 4);
                Assert.Equal(9, ui.Field<ComboBox>("whenFinishedComboBox").Items.Count);
                Assert.Equal(6, ui.Field<ToolStripMenuItem>("priorityMenuItem").DropDownItems.Count);
                // The language menu has one item for each code in frmLanguage.LangCodes.
                Assert.Equal(frmLanguage.LangCodes.Count, ui.Field<ToolStripMenuItem>("languageMenuItem").DropDownItems.Count);
                Assert.NotNull(ui.Field<PropertyGrid>("formatPropertyGrid").SelectedObject);

                // Without a profile file the load writes the sample job table first.
                File.Delete(AppHelper.AppDataPath + "Jobs.xml");
                ui.Call("BuildFileTable");
                Assert.True(File.Exists(AppHelper.AppDataPath + "Jobs.xml"));
            }
        }
    }
}
