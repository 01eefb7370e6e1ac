/*
 * Stand-in for the WebView2 control (its runtime is not available here). Each WebView2 runs its
 * own headless Chromium session, with its own profile folder, through ChromeDriver. Scripts are
 * evaluated with CDP Runtime.evaluate and answered as WebView2 does: the JSON of the completion
 * value, "null" for undefined or an error, "{}" for a Promise (never awaited).
 * window.chrome.webview.postMessage raises CoreWebView2.WebMessageReceived.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using OpenQA.Selenium.Chrome;

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties
    {
        public string UserDataFolder { get; set; }
    }

    public class WebView2 : Control
    {
        public CoreWebView2 CoreWebView2 { get; private set; }

        public CoreWebView2CreationProperties CreationProperties { get; set; }

        private Uri _source;

        public Uri Source
        {
            get => _source;
            set
            {
                _source = value;
                if (CoreWebView2 == null)
                    EnsureCoreWebView2Async().ContinueWith(t => CoreWebView2.Navigate(value.AbsoluteUri));
                else
                    CoreWebView2.Navigate(value.AbsoluteUri);
            }
        }

        /// <summary>
        /// The environment argument is ignored and the core is built synchronously, so the task is
        /// already complete on return; WebView2 finishes initialization later.
        /// </summary>
        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (CoreWebView2 == null)
                CoreWebView2 = new CoreWebView2(this, CreationProperties?.UserDataFolder);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Creates the core on demand in this stub, where WebView2 throws when ExecuteScriptAsync
        /// is called before initialization.
        /// </summary>
        public Task<string> ExecuteScriptAsync(string script)
        {
            EnsureCoreWebView2Async();
            return CoreWebView2.ExecuteScriptAsync(script);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                CoreWebView2?.Close();
            base.Dispose(disposing);
        }
    }
}

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Environment
    {
    }

    public class CoreWebView2WebMessageReceivedEventArgs : EventArgs
    {
        public CoreWebView2WebMessageReceivedEventArgs(string json)
        {
            WebMessageAsJson = json;
        }

        public string WebMessageAsJson { get; }
    }

    public class CoreWebView2
    {
        private const string Bridge = "window.chrome = window.chrome || {}; window.chrome.webview = window.chrome.webview || { postMessage: function (m) { (window.__webviewMessages = window.__webviewMessages || []).push(m === undefined ? 'null' : JSON.stringify(m)); } };";

        private readonly Control _owner;
        private readonly ChromeDriver _driver;
        private readonly object _lock = new object();
        private readonly System.Threading.Timer _messagePump;

        public event EventHandler<CoreWebView2WebMessageReceivedEventArgs> WebMessageReceived;

        internal CoreWebView2(Control owner, string userDataFolder)
        {
            _owner = owner;
            string driverPath = Env("WEBVIEW2_CHROMEDRIVER", "/usr/bin/chromedriver");
            var service = ChromeDriverService.CreateDefaultService(Path.GetDirectoryName(driverPath), Path.GetFileName(driverPath));
            service.HideCommandPromptWindow = true;
            service.SuppressInitialDiagnosticInformation = true;
            var options = new ChromeOptions { BinaryLocation = Env("WEBVIEW2_BROWSER", "/usr/bin/chromium") };
            // The host resolver rule makes every host except localhost fail to resolve, unlike
            // WebView2, which reaches the network.
            options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update", "--disable-sync", "--no-first-run",
                "--allow-file-access-from-files", "--host-resolver-rules=MAP * ~NOTFOUND , EXCLUDE localhost",
                "--user-data-dir=" + (userDataFolder ?? Path.Combine(Path.GetTempPath(), "webview2-" + Guid.NewGuid().ToString("N"))));
            _driver = new ChromeDriver(service, options);
            _driver.ExecuteCdpCommand("Page.addScriptToEvaluateOnNewDocument", new Dictionary<string, object> { { "source", Bridge } });
            _driver.ExecuteScript(Bridge);
            _messagePump = new System.Threading.Timer(_ => PumpMessages(), null, 100, 100);
        }

        private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

        /// <summary>
        /// Blocks until ChromeDriver reports the page loaded, while WebView2's Navigate returns at
        /// once and reports completion through events.
        /// </summary>
        public void Navigate(string uri)
        {
            lock (_lock)
                _driver.Navigate().GoToUrl(uri);
        }

        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            return Task.Run(() => Evaluate(javaScript));
        }

        private string Evaluate(string javaScript)
        {
            Dictionary<string, object> answer;
            lock (_lock)
                answer = (Dictionary<string, object>)_driver.ExecuteCdpCommand("Runtime.evaluate", new Dictionary<string, object>
                {
                    { "expression", javaScript }, { "returnByValue", true }, { "userGesture", true }
                });
            if (answer.ContainsKey("exceptionDetails") || !answer.TryGetValue("result", out object r))
                return "null";
            var result = (Dictionary<string, object>)r;
            if (result.TryGetValue("subtype", out object subtype) && "promise".Equals(subtype)
                || result.TryGetValue("className", out object className) && "Promise".Equals(className))
                return "{}";
            return result.TryGetValue("value", out object value) ? JsonConvert.SerializeObject(value) : "null";
        }

        /// <summary>
        /// Messages are polled every 100 ms here rather than pushed, so WebMessageReceived arrives
        /// late, and a tick is skipped while a script holds the lock.
        /// </summary>
        private void PumpMessages()
        {
            if (!Monitor.TryEnter(_lock))
                return;
            List<string> messages = new List<string>();
            try
            {
                var list = _driver.ExecuteScript("return (window.__webviewMessages || []).splice(0);") as IEnumerable<object>;
                if (list != null)
                    foreach (var m in list)
                        messages.Add((string)m);
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(_lock);
            }
            foreach (var json in messages)
            {
                var args = new CoreWebView2WebMessageReceivedEventArgs(json);
                if (_owner.IsHandleCreated)
                    _owner.BeginInvoke((Action)(() => WebMessageReceived?.Invoke(this, args)));
                else
                    WebMessageReceived?.Invoke(this, args);
            }
        }

        internal void Close()
        {
            _messagePump.Dispose();
            lock (_lock)
                _driver.Quit();
        }
    }
}
