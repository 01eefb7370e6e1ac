using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;

namespace WASender.Tests
{
    /// <summary>
    /// A WebView2 on its own UI thread (with a message loop), signed in to the stand-in chat page
    /// as the given account, with the WPP stand-in injected.
    /// </summary>
    public sealed class ChatPage : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "chat-page-" + Guid.NewGuid().ToString("N"));
        public WebView2 Web;
        private Form host;

        public ChatPage(string account = "5511900000001", bool inject = true)
        {
            Directory.CreateDirectory(Folder);
            foreach (var file in Directory.GetFiles(Path.Combine(Repo.Root, "stubs", "whatsapp-web")))
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                host = new Form();
                Web = new WebView2 { Dock = DockStyle.Fill };
                host.Controls.Add(Web);
                var handle = host.Handle;
                handle = Web.Handle;
                ready.Set();
                Application.Run(new ApplicationContext());
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            Run(async () =>
            {
                await Web.EnsureCoreWebView2Async();
                Web.CoreWebView2.Navigate(new Uri(Path.Combine(Folder, "index.html")).AbsoluteUri + "?account=" + account);
                if (inject)
                    await WPPHelperPort.InjectWapi(Web, Folder);
                return true;
            });
        }

        /// <summary>Runs the code on the page's UI thread and waits for its answer.</summary>
        public T Run<T>(Func<Task<T>> code)
        {
            var tcs = new TaskCompletionSource<T>();
            host.BeginInvoke((Action)(async () =>
            {
                try { tcs.SetResult(await code()); }
                catch (Exception ex) { tcs.SetException(ex); }
            }));
            if (!tcs.Task.Wait(TimeSpan.FromSeconds(60)))
                throw new TimeoutException();
            return tcs.Task.Result;
        }

        /// <summary>Evaluates an expression in the page; the JSON of its value.</summary>
        public string Eval(string expression) => Run(() => Web.ExecuteScriptAsync(expression));

        public void Dispose()
        {
            try { host.Invoke((Action)(() => { Web.Dispose(); host.Dispose(); Application.ExitThread(); })); } catch { }
            try { Directory.Delete(Folder, true); } catch { }
        }
    }
}
