using System;
using App.Common;

namespace BelneVan
{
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
}
