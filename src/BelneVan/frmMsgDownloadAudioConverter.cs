using System.Drawing;
using System.Windows.Forms;
using App.Common;
using BelneVan.Properties;

namespace BelneVan
{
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
}
