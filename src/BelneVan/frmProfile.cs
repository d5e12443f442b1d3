using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using App.Common;
using BelneVan.Properties;

namespace BelneVan
{
    /// <summary>
    /// Edits a copy of a profile and its name. OK writes them into the profile's row of the
    /// profile file; the caller then reloads the profiles and selects SelectedProfileIndex.
    /// </summary>
    public class frmProfile : CustomForm
    {
        public int SelectedProfileIndex;
        FormatSetting setting = new FormatSetting();
        TextBox txtName = new TextBox { Dock = DockStyle.Top };

        public frmProfile(FormatSetting profile, string name, int index)
        {
            SelectedProfileIndex = index;
            Text = Localizer.Translate("Edit profile");
            ClientSize = new Size(420, 480);
            StartPosition = FormStartPosition.CenterParent;
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(setting))
                p.SetValue(setting, p.GetValue(profile));
            txtName.Text = name;
            PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, SelectedObject = setting };
            Button ok = new Button { Text = Localizer.Translate("OK"), Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = Localizer.Translate("Cancel"), Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            ok.Click += OnOkClick;
            Controls.AddRange(new Control[] { grid, txtName, ok, cancel });
            CancelButton = cancel;
        }

        void OnOkClick(object sender, EventArgs e)
        {
            if (txtName.Text.Trim() == string.Empty)
            {
                AppHelper.ShowMessage(Resources.frmMain_cmdProfileSave_Click_Profile_Name_text_empty);
                return;
            }
            DataRow row = frmMain.Instance.dtprofile.Rows[SelectedProfileIndex];
            row[Resources.frmMain_ButtonModifyProfile_Click_ProfileName] = txtName.Text;
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(setting))
                row[p.Name] = p.GetValue(setting);
            frmMain.Instance.dtprofile.WriteXml(AppHelper.AppDataPath + Resources.frmMain_cmdProfileSave_Click_FLVConvertRulexml, XmlWriteMode.WriteSchema);
            DialogResult = DialogResult.OK;
        }
    }
}
