using System.Drawing;
using System.Windows.Forms;
using App.Common;
using BelneVan.Properties;

namespace BelneVan
{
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
}
