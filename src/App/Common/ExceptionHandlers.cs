/*
 * Sends both unhandled exceptions from any thread in the AppDomain and Windows Forms UI-thread
 * exceptions to AppHelper.ReportError, with a translated caption and the exception's full ToString
 * text. Register must be called before the failures it is meant to catch.
 */
using System;
using System.Windows.Forms;

namespace App.Common
{
    internal class ExceptionHandlers
    {
        public static void Register()
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnThreadException);
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception exception = (Exception)e.ExceptionObject;
            AppHelper.ReportError(Localizer.Translate(StringTable.Get(3427)), exception.ToString());
        }

        private static void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            AppHelper.ReportError(Localizer.Translate(StringTable.Get(3427)), e.Exception.ToString());
        }
    }
}
