/*
 * Helpers shared by the UI tests. ModalBoxes watches for modal forms on a background thread and
 * closes them on their own UI thread with a set answer, so a handler that opens a box returns to
 * the test. LicenceServer starts a local Python server, stores its URL Base64-encoded beside the
 * program's assembly, and routes default web requests to it. Reflect reaches non-public instance
 * members by name, and Repo finds the folder holding WASender.csproj.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace WASender.Tests
{
    /// <summary>Closes the modal boxes the code under test opens, and keeps their texts.</summary>
    public sealed class ModalBoxes : IDisposable
    {
        /// <summary>
        /// Filled on the watcher thread and read through All on the test thread, so both lock it.
        /// </summary>
        public readonly List<string> Texts = new List<string>();
        private readonly DialogResult _answer;
        /// <summary>Fills a box before it is answered (e.g. a dialog's text boxes).</summary>
        public Action<Form> Fill;
        /// <summary>
        /// Volatile so the watcher sees Dispose's write on its next loop; Dispose does not wait,
        /// and as a background thread the watcher does not keep the process alive.
        /// </summary>
        private volatile bool _running = true;

        public ModalBoxes(DialogResult answer = DialogResult.Cancel)
        {
            _answer = answer;
            new Thread(Watch) { IsBackground = true }.Start();
        }

        private void Watch()
        {
            while (_running)
            {
                // Polls every 150 ms, so a box is answered roughly that long after it opens.
                Thread.Sleep(150);
                Form[] forms;
                // Reading OpenForms from this thread can throw while forms open or close; that
                // round is skipped.
                try { forms = Application.OpenForms.Cast<Form>().ToArray(); } catch { continue; }
                foreach (var form in forms.Where(f => _running && f.Modal && f.Visible))
                {
                    try
                    {
                        // Invoke runs the recording, Fill and closing on the form's own thread and
                        // blocks until they finish; setting DialogResult and closing ends the
                        // form's ShowDialog with the chosen answer.
                        form.Invoke((Action)(() =>
                        {
                            lock (Texts)
                                Texts.Add(form.Text + ": " + string.Join(" ", AllControls(form).Select(c => c.Text).Concat(MessageText(form))));
                            Fill?.Invoke(form);
                            form.DialogResult = _answer;
                            form.Close();
                        }));
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Depth-first: each control comes before its own children.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

        // Mono's message box draws its text itself and keeps it in a field.
        private static IEnumerable<string> MessageText(Form form) =>
            form.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(form));

        /// <summary>
        /// Records are joined by newlines, so Assert.Contains matches text from any recorded box.
        /// </summary>
        public string All { get { lock (Texts) return string.Join("\n", Texts); } }

        public void Dispose() => _running = false;
    }

    /// <summary>Starts the licence server stand-in and points the program at it.</summary>
    public sealed class LicenceServer : IDisposable
    {
        public readonly string Url;
        private readonly Process _process;

        public LicenceServer()
        {
            string script = Path.Combine(Repo.Root, "stubs", "license-server", "server.py");
            _process = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" 0") { UseShellExecute = false, RedirectStandardOutput = true });
            // The server's first output line is its port; reading blocks until that line is
            // written.
            Url = "http://127.0.0.1:" + _process.StandardOutput.ReadLine().Trim();
            // The URL is written Base64-encoded to System.Log.dll in the folder of the assembly
            // that holds LicenseControl.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(LicenseControl).Assembly.Location), "System.Log.dll"),
                Convert.ToBase64String(Encoding.UTF8.GetBytes(Url)));
            // The public-IP lookup goes to the stand-in too, so nothing leaves this machine.
            previousProxy = WebRequest.DefaultWebProxy;
            // The true argument bypasses the proxy for local addresses.
            WebRequest.DefaultWebProxy = new WebProxy(Url, true);
        }

        private readonly IWebProxy previousProxy;

        public void Dispose()
        {
            // The earlier proxy is restored, then the server is ended; Kill throws if the process
            // has already exited, and that is ignored.
            WebRequest.DefaultWebProxy = previousProxy;
            try { _process.Kill(); } catch { }
        }
    }

    public static class Reflect
    {
        /// <summary>
        /// Looks up an instance method, public or not, by name and invokes it; event handlers are
        /// called with (sender, e), usually (null, EventArgs.Empty).
        /// </summary>
        public static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .Invoke(target, args);

        /// <summary>
        /// Reads an instance field, public or not, and casts it to T.
        /// </summary>
        public static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }

    public static class Repo
    {
        public static string Root
        {
            get
            {
                // Walks up from the test's base directory until a folder holds WASender.csproj.
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "WASender.csproj")))
                    dir = dir.Parent;
                return dir.FullName;
            }
        }
    }
}
