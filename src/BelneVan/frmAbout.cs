using System.Drawing;
using App.Common;

namespace BelneVan
{
    /// <summary>
    /// The program's name and version.
    /// </summary>
    public class frmAbout : frmMessage
    {
        public frmAbout()
        {
            Text = Localizer.Translate("About");
            ClientSize = new Size(360, 160);
            txtMsg.Text = AppHelper.TitleAndVersion;
        }
    }
}
