using System.Drawing;
using System.Windows.Forms;
using App.Common;

namespace BelneVan
{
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
}
