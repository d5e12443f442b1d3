/*
 * Checks the conversion profiles kept in FFMpegProfile.xml: saving and reloading them, loading a
 * file with fewer profiles, refusing bad values on save and in the property grid, and duplicating
 * and editing a profile. The constructor keeps the file's text and Dispose writes it back. xUnit
 * builds a new instance for each test, so every test starts from that text. Tests also run one at
 * a time, so two tests never share the file at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Common;
using Xunit;

namespace BelneVan.Tests
{
    public class ProfileTests : IDisposable
    {
        /// <summary>
        /// The same file the form reads and writes its profiles from.
        /// </summary>
        readonly string profileFile = AppHelper.AppDataPath + "FFMpegProfile.xml";
        readonly string shipped;

        public ProfileTests()
        {
            shipped = File.ReadAllText(profileFile);
        }

        public void Dispose()
        {
            File.WriteAllText(profileFile, shipped);
        }

        /// <summary>
        /// The profile shown in the property grid, edited directly as the form's own object.
        /// </summary>
        static FormatSetting Selected(Ui ui)
        {
            return (FormatSetting)ui.Field<PropertyGrid>("formatPropertyGrid").SelectedObject;
        }

        [Fact]
        public void ASavedProfileLoadsBackAtTheNextStart()
        {
            using (var ui = new Ui())
            {
                // Index 1 is edited so that the profile selected at start stays untouched.
                ui.Field<ComboBox>("cmbProfiles").SelectedIndex = 1;
                Selected(ui).BitRate = "256k";
                Selected(ui).Title = "My title";
                // Ui answers the save confirmation with its default Yes.
                ui.Call("SaveProfile", null, null);
            }
            // A second Ui starts the form again, so the values can only come from the saved file.
            using (var ui = new Ui())
            {
                ui.Field<ComboBox>("cmbProfiles").SelectedIndex = 1;
                Assert.Equal("256k", Selected(ui).BitRate);
                Assert.Equal("My title", Selected(ui).Title);
                // The profile keeps its name "Standard quality (192k)" even though its bit rate is
                // now 256k.
                Assert.Equal("Standard quality (192k)", ui.Field<ComboBox>("cmbProfiles").Text);
            }
        }

        [Fact]
        public void AStartWithTwoProfilesFinishesItsLoad()
        {
            // Cuts from the last <ConversionGroups> through its closing tag, so a file with three
            // profiles keeps two.
            int last = shipped.LastIndexOf("<ConversionGroups>");
            File.WriteAllText(profileFile, shipped.Remove(last, shipped.LastIndexOf("</ConversionGroups>") + "</ConversionGroups>".Length - last));
            using (var ui = new Ui())
            {
                Assert.Equal(2, ui.Field<ComboBox>("cmbProfiles").Items.Count);
                // The finish-action list is still filled, which shows that the load went on past
                // the profiles.
                Assert.Equal(9, ui.Field<ComboBox>("whenFinishedComboBox").Items.Count);
            }
        }

        [Fact]
        public void SaveRefusesBadNumbersAndNeedsConfirmation()
        {
            using (var ui = new Ui())
            {
                // "44.1" is refused as a sampling rate; the dialog text carries the resource
                // message and the file keeps its shipped text.
                Selected(ui).SamplingRate = "44.1";
                ui.Call("SaveProfile", null, null);
                Assert.Contains(ui.Dialogs, d => d.Contains(Properties.Resources.frmMain_ButtonModifyProfile_Click_Sampling_Rate_text_invalid));
                Assert.Equal(shipped, File.ReadAllText(profileFile));

                Selected(ui).SamplingRate = "48000";
                // A valid value answered No at the confirmation also leaves the file as it was.
                ui.Answer = DialogResult.No;
                ui.Call("SaveProfile", null, null);
                Assert.Equal(shipped, File.ReadAllText(profileFile));
            }
        }

        /// <summary>
        /// A bare GridItem needed to build PropertyValueChangedEventArgs; only Label and
        /// PropertyDescriptor carry data, and the rest returns empty values.
        /// </summary>
        class ChangedItem : GridItem
        {
            readonly string label;
            readonly PropertyDescriptor descriptor;
            public ChangedItem(string label, string property) { this.label = label; descriptor = TypeDescriptor.GetProperties(typeof(FormatSetting))[property]; }
            public override GridItemCollection GridItems { get { return null; } }
            public override GridItemType GridItemType { get { return GridItemType.Property; } }
            public override string Label { get { return label; } }
            public override GridItem Parent { get { return null; } }
            public override PropertyDescriptor PropertyDescriptor { get { return descriptor; } }
            public override object Value { get { return null; } }
            public override bool Select() { return true; }
        }

        [Theory]
        [InlineData("BitRate", "Bit Rate", "fast", "192k")]
        [InlineData("SamplingRate", "Sampling Rate", "44,1k", "44100")]
        [InlineData("VolumeControl", "Volume Control", "loud", "100%")]
        public void AnInvalidGridValueIsRefusedAndTheOldOneComesBack(string property, string label, string bad, string old)
        {
            using (var ui = new Ui())
            {
                FormatSetting setting = Selected(ui);
                PropertyDescriptor descriptor = TypeDescriptor.GetProperties(setting)[property];
                Assert.Equal(label, descriptor.DisplayName);

                // The bad value is written through the descriptor, as the grid would, before the
                // change handler runs.
                descriptor.SetValue(setting, bad);
                // The last argument is the old value that the handler may restore.
                ui.Call("OnFormatPropertyChanged", null, new PropertyValueChangedEventArgs(new ChangedItem(label, property), old));

                // The bad value is replaced by the old one, and exactly one dialog has come up.
                Assert.Equal(old, descriptor.GetValue(setting));
                Assert.Single(ui.Dialogs);

                // "2" is accepted for all three properties, and no further dialog appears.
                descriptor.SetValue(setting, "2");
                ui.Call("OnFormatPropertyChanged", null, new PropertyValueChangedEventArgs(new ChangedItem(label, property), old));
                Assert.Equal("2", descriptor.GetValue(setting));
                Assert.Single(ui.Dialogs);
            }
        }

        [Fact]
        public void DuplicateAddsANamedCopyAndTheEditDialogSavesIt()
        {
            using (var ui = new Ui())
            {
                var profiles = ui.Field<ComboBox>("cmbProfiles");
                int count = profiles.Items.Count;
                FormatSetting source = Selected(ui);
                ui.Answer = DialogResult.OK;
                // Fills the name dialog that DuplicateProfile opens, and Answer OK accepts it.
                ui.OnDialog = f => ((frmProfileName)f).txtProfileName.Text = "Copy";
                ui.Call("DuplicateProfile", null, null);

                // The copy is added as one more item and becomes the selected profile.
                Assert.Equal(count + 1, profiles.Items.Count);
                Assert.Equal("Copy", profiles.Text);
                Assert.Equal("320k", Selected(ui).BitRate);
                Assert.Equal(source.KeepAlbumArt, Selected(ui).KeepAlbumArt);
                Assert.Equal(source.WriteID3v2_3Tags, Selected(ui).WriteID3v2_3Tags);

                ui.OnDialog = f =>
                {
                    // The edit dialog's first control is its property grid; the test edits its
                    // object, renames the profile and calls the dialog's private OK handler.
                    var grid = (PropertyGrid)f.Controls[0];
                    ((FormatSetting)grid.SelectedObject).BitRate = "96k";
                    Ui.Field<TextBox>(f, "txtName").Text = "Renamed";
                    f.GetType().GetMethod("OnOkClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { null, null });
                };
                ui.Call("OnEditProfileClick", null, null);

                // The edited copy keeps its place as the last item, at the old count.
                Assert.Equal(count, profiles.SelectedIndex);
                Assert.Equal("Renamed", profiles.Text);
                Assert.Equal("96k", Selected(ui).BitRate);
            }
            // A fresh start lists "Renamed", so the edit was written to the file.
            using (var ui = new Ui())
                Assert.Contains("Renamed", ui.Field<ComboBox>("cmbProfiles").Items.Cast<object>().Select(o => o.ToString()));
        }
    }
}
