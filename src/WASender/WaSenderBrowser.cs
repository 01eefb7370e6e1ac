/*
 * The browser window: one tab page a signed-in account, each holding a WebView2 with its own
 * profile folder. Each tab opens the chat client, injects the WPP library, and once it is ready
 * adds the account's row to the main window's dgIdTab (ID, name, ..., number).
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using WaSender;

namespace WASender
{
    public class WaSenderBrowser : Form
    {
        public TabControl tabControl1 = new TabControl { Dock = DockStyle.Fill, Name = "tabControl1" };

        /// <summary>The WebView2 of the selected account's tab.</summary>
        public WebView2 SelectedWebView => WebViewDa(tabControl1.SelectedTab);

        /// <summary>The WebView2 of an account's tab.</summary>
        public static WebView2 WebViewDa(TabPage aba) => aba?.Controls.OfType<WebView2>().FirstOrDefault();
        private readonly WaSenderForm waSenderForm;

        public WaSenderBrowser(WaSenderForm waSenderForm)
        {
            this.waSenderForm = waSenderForm;
            Text = "WASender - Navegador";
            Size = new System.Drawing.Size(1000, 700);
            var btnNovaConta = new Button { Text = "+ Conta", Dock = DockStyle.Top, Height = 28 };
            btnNovaConta.Click += async (s, e) => await AdicionarConta();
            Controls.Add(tabControl1);
            Controls.Add(btnNovaConta);
            // Its accounts leave dgIdTab with it.
            FormClosed += (s, e) => { Utils.waSenderBrowser = null; waSenderForm.dgIdTab.Rows.Clear(); };
        }

        /// <summary>Opens a tab for another account and waits until it is signed in and ready.</summary>
        public async Task AdicionarConta()
        {
            int id = tabControl1.TabPages.Count + 1;
            var tab = new TabPage("Conta " + id);
            var webView = new WebView2
            {
                Dock = DockStyle.Fill,
                CreationProperties = new CoreWebView2CreationProperties { UserDataFolder = Path.Combine(Config.GetDataFolder(), "Perfis", "Conta" + id) }
            };
            tab.Controls.Add(webView);
            tabControl1.TabPages.Add(tab);
            tabControl1.SelectedTab = tab;

            await webView.EnsureCoreWebView2Async();
            webView.CoreWebView2.Navigate(Config.ChatUrl);
            while (!await WPPHelperPort.isWaInited(webView))
                await Task.Delay(1000);
            await WPPHelperPort.InjectWapi(webView, Config.ScriptFolder);
            while (!await WPPHelperPort.IsWPPReadyAsync(webView))
                await Task.Delay(500);

            string number = await WPPHelperPort.getMyUserId(webView);
            string nome = (string)await InjectJavaScript.injectScript("await WPP.profile.getMyProfileInfo().then(p => p.pushname || p.name || '')", webView);
            if (!string.IsNullOrEmpty(nome))
                tab.Text = nome;
            waSenderForm.dgIdTab.Rows.Add(id, tab.Text, "", "", "", number);
        }
    }
}
