using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using App.Common;
using BelneVan.Properties;

namespace BelneVan
{
    /// <summary>
    /// A long message in a read-only text box, such as the entries a playlist import could not add.
    /// </summary>
    public class frmMessage : CustomForm
    {
        public TextBox txtMsg = new TextBox();

        public frmMessage()
        {
            Text = AppHelper.MessageTitle;
            ClientSize = new Size(520, 300);
            StartPosition = FormStartPosition.CenterParent;
            txtMsg.Multiline = true;
            txtMsg.ReadOnly = true;
            txtMsg.ScrollBars = ScrollBars.Both;
            txtMsg.Dock = DockStyle.Fill;
            Button ok = new Button { Text = Localizer.Translate("OK"), Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            ok.Click += delegate { Close(); };
            Controls.Add(txtMsg);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }

    /// <summary>
    /// An error report: the message, and the details below it.
    /// </summary>
    public class frmError : frmMessage
    {
        public frmError(string message, string details)
        {
            Text = Localizer.Translate("Error");
            txtMsg.Text = message + Environment.NewLine + Environment.NewLine + details;
        }
    }

    public class frmAbout : frmMessage
    {
        public frmAbout()
        {
            Text = Localizer.Translate("About");
            ClientSize = new Size(360, 160);
            txtMsg.Text = AppHelper.ExpectedVersion;
        }
    }

    /// <summary>
    /// The notice shown at start while the setting allows it; its check box turns it off.
    /// </summary>
    public class frmMsgDownloadAudioConverter : frmMessage
    {
        CheckBox chkDontShow = new CheckBox { Dock = DockStyle.Bottom };

        public frmMsgDownloadAudioConverter()
        {
            ClientSize = new Size(420, 160);
            txtMsg.Text = Localizer.Translate("Thank you for using this audio converter.");
            chkDontShow.Text = Localizer.Translate("Do not show this message again");
            Controls.Add(chkDontShow);
            FormClosed += delegate { Settings.Default.MsgDownloadAudioConverter4dots = !chkDontShow.Checked; };
        }
    }

    /// <summary>
    /// Asks for the name of a duplicated profile.
    /// </summary>
    public class frmProfileName : CustomForm
    {
        public TextBox txtProfileName = new TextBox();

        public frmProfileName()
        {
            Text = Localizer.Translate("Profile name");
            ClientSize = new Size(300, 70);
            StartPosition = FormStartPosition.CenterParent;
            txtProfileName.SetBounds(10, 10, 280, 20);
            Button ok = new Button { Text = Localizer.Translate("OK"), DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = Localizer.Translate("Cancel"), DialogResult = DialogResult.Cancel };
            ok.SetBounds(130, 40, 75, 23);
            cancel.SetBounds(215, 40, 75, 23);
            Controls.AddRange(new Control[] { txtProfileName, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }

    /// <summary>
    /// The fade options: fade in and fade out, each with its length in seconds. OK stores them in
    /// the settings; Cancel changes nothing.
    /// </summary>
    public class frmFadeInOut : CustomForm
    {
        CheckBox chkFadeIn = new CheckBox();
        CheckBox chkFadeOut = new CheckBox();
        NumericUpDown nudFadeIn = new NumericUpDown { DecimalPlaces = 1, Maximum = 600, Increment = 0.5m };
        NumericUpDown nudFadeOut = new NumericUpDown { DecimalPlaces = 1, Maximum = 600, Increment = 0.5m };

        public frmFadeInOut()
        {
            Text = Localizer.Translate("Fade In / Fade Out");
            ClientSize = new Size(300, 100);
            StartPosition = FormStartPosition.CenterParent;
            chkFadeIn.Text = Localizer.Translate("Fade in (seconds)");
            chkFadeOut.Text = Localizer.Translate("Fade out (seconds)");
            chkFadeIn.SetBounds(10, 10, 180, 20);
            chkFadeOut.SetBounds(10, 40, 180, 20);
            nudFadeIn.SetBounds(200, 10, 90, 20);
            nudFadeOut.SetBounds(200, 40, 90, 20);
            chkFadeIn.Checked = Settings.Default.FadeIn;
            chkFadeOut.Checked = Settings.Default.FadeOut;
            nudFadeIn.Value = Settings.Default.FadeInSecs;
            nudFadeOut.Value = Settings.Default.FadeOutSecs;
            Button ok = new Button { Text = Localizer.Translate("OK"), DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = Localizer.Translate("Cancel"), DialogResult = DialogResult.Cancel };
            ok.SetBounds(130, 70, 75, 23);
            cancel.SetBounds(215, 70, 75, 23);
            ok.Click += delegate
            {
                Settings.Default.FadeIn = chkFadeIn.Checked;
                Settings.Default.FadeOut = chkFadeOut.Checked;
                Settings.Default.FadeInSecs = nudFadeIn.Value;
                Settings.Default.FadeOutSecs = nudFadeOut.Value;
            };
            Controls.AddRange(new Control[] { chkFadeIn, chkFadeOut, nudFadeIn, nudFadeOut, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }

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

    /// <summary>
    /// The languages of the language menu: codes, names and flags in parallel lists. A language
    /// other than English reads its texts from Languages\CODE.txt.
    /// </summary>
    public static class frmLanguage
    {
        public static List<string> LangCodes = new List<string> { "en", "de" };
        public static List<string> LangDesc = new List<string> { "English", "Deutsch" };
        public static List<Image> LangImg = new List<Image> { new Bitmap(16, 16), new Bitmap(16, 16) };
    }
}
