using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BelneVan;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelneVan.Tests
{
    /// <summary>
    /// Drives the program as a user would: starts the main form through its own load, answers the
    /// modal dialogs that come up (recording their text) and calls the form's private handlers.
    /// </summary>
    public sealed class Ui : IDisposable
    {
        public readonly frmMain Form;
        public readonly List<string> Dialogs = new List<string>();
        public DialogResult Answer = DialogResult.Yes;
        /// <summary>
        /// Called with each modal dialog before it is answered; it may answer it itself.
        /// </summary>
        public Action<Form> OnDialog;
        readonly Timer closer = new Timer { Interval = 50 };
        /// <summary>
        /// Dialogs whose OnDialog call is still running: it may pump messages while it waits.
        /// </summary>
        readonly List<Form> answering = new List<Form>();

        /// <summary>
        /// ApplyLanguage leaves the replaced controls wired to the form; once a test has disposed
        /// that form, such a control may still be painted and throw. Without a handler Mono then
        /// exits the application, disposing the forms of the test that is running, so the
        /// exception is only written out.
        /// </summary>
        static Ui()
        {
            Application.ThreadException += (s, e) => Console.WriteLine(e.Exception);
        }

        public Ui()
        {
            closer.Tick += CloseModalDialogs;
            closer.Start();
            Form = new frmMain();
            Form.Show();
            Application.DoEvents();
        }

        void CloseModalDialogs(object sender, EventArgs e)
        {
            foreach (Form f in new List<Form>(OpenForms()))
            {
                if (!f.Modal || answering.Contains(f))
                    continue;
                Dialogs.Add(TextOf(f));
                // A timer does not tick again while its tick runs, so the dialogs that come up
                // while OnDialog runs are answered by a second one.
                answering.Add(f);
                using (var nested = new Timer { Interval = 50 })
                {
                    nested.Tick += CloseModalDialogs;
                    nested.Start();
                    if (OnDialog != null)
                        OnDialog(f);
                }
                answering.Remove(f);
                if (f.Visible && f.DialogResult == DialogResult.None)
                    f.DialogResult = f is frmMessage ? DialogResult.OK : Answer;
            }
        }

        static IEnumerable<Form> OpenForms()
        {
            foreach (Form f in Application.OpenForms)
                yield return f;
        }

        static string TextOf(Form f)
        {
            string text = f.Text;
            foreach (FieldInfo field in f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                object value = field.GetValue(f);
                if (value is string)
                    text += "\n" + value;
                else if (value is TextBox)
                    text += "\n" + ((TextBox)value).Text;
            }
            return text;
        }

        public object Call(string method, params object[] args)
        {
            foreach (MethodInfo m in typeof(frmMain).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                if (m.Name == method && m.GetParameters().Length == args.Length)
                    return m.Invoke(Form, args);
            throw new MissingMethodException(method);
        }

        public T Field<T>(string name)
        {
            return Field<T>(Form, name);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public void Dispose()
        {
            closer.Stop();
            foreach (Form f in new List<Form>(OpenForms()))
                if (f != Form)
                    f.Dispose();
            Form.Dispose();
            BelneVan.Properties.Settings.Default.Reload();
        }

        /// <summary>
        /// A new empty folder under the system's temporary folder.
        /// </summary>
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// A short sine tone made by ffmpeg (through the stand-in on PATH).
        /// </summary>
        public static string Tone(string dir, string name, double seconds = 1, double volume = 0.25)
        {
            return Generate(dir, name, "sine=frequency=440:duration=" + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                "\" -af \"volume=" + volume.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static string Generate(string dir, string name, string source)
        {
            string path = Path.Combine(dir, name);
            var psi = new System.Diagnostics.ProcessStartInfo("ffmpeg", "-v error -y -f lavfi -i \"" + source + "\" \"" + path + "\"");
            psi.UseShellExecute = false;
            using (var p = System.Diagnostics.Process.Start(psi))
                p.WaitForExit();
            return path;
        }
    }
}
