using System;
using System.Windows.Forms;
using App.Common;

namespace BelneVan
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            ExceptionHandlers.Register();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
