using System.Drawing;
using System.Windows.Forms;
using App.Common;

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
}
