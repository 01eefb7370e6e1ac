/*
 * DuasContasFixture builds a WaSenderForm once for the test class. Its WaSenderBrowser holds two
 * tabs: the shared page's WebView2 signed in as 5511900000001, and a second WebView2 with its own
 * profile signed in as 5511900000002. Both are listed in dgIdTab and set as Utils.waSenderBrowser.
 * Each test builds one tool on the UI thread, runs it through page.Run and reads the outcome from
 * each account's chats with Ultima.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Xunit;

namespace WASender.Tests
{
    /// <summary>The main window with the browser holding two signed-in accounts of the stand-in page.</summary>
    public class DuasContasFixture : IDisposable
    {
        public ChatPage Page;
        public WaSenderForm Main;
        public WebView2 Segunda;

        /// <summary>
        /// The class fixture is shared while the test class constructor runs for every test, so the
        /// Main check makes later calls do nothing.
        /// </summary>
        public void Iniciar(ChatPage page)
        {
            if (Main != null)
                return;
            Page = page;
            Page.Run(async () =>
            {
                Segunda = new WebView2 { CreationProperties = new CoreWebView2CreationProperties { UserDataFolder = Path.Combine(Path.GetTempPath(), "conta2-" + Guid.NewGuid().ToString("N")) } };
                await Segunda.EnsureCoreWebView2Async();
                Segunda.CoreWebView2.Navigate(new Uri(Path.Combine(page.Folder, "index.html")).AbsoluteUri + "?account=5511900000002");
                await WPPHelperPort.InjectWapi(Segunda, page.Folder);
                Main = new WaSenderForm();
                var browser = new WaSenderBrowser(Main);
                var handle = browser.Handle;
                foreach (var (nome, web, numero) in new[] { ("Conta Um", page.Web, "5511900000001"), ("Conta Dois", Segunda, "5511900000002") })
                {
                    var tab = new TabPage(nome);
                    // The shared page's WebView2 is moved from its host form into the tab; Dispose
                    // removes it again.
                    web.Parent?.Controls.Remove(web);
                    tab.Controls.Add(web);
                    browser.tabControl1.TabPages.Add(tab);
                    // Rows get index 1 and 2, the name, three empty cells and the number in column
                    // 5, the layout BrowserTests reads.
                    Main.dgIdTab.Rows.Add(Main.dgIdTab.Rows.Count + 1, nome, "", "", "", numero);
                }
                handle = Segunda.Handle;
                Utils.waSenderBrowser = browser;
                return true;
            });
        }

        /// <summary>The JSON of the body of the last message in the account's chat.</summary>
        public string Ultima(WebView2 web, string chat) =>
            Page.Run(() => web.ExecuteScriptAsync($"(WA_ACCOUNT.chats.find(c => c.id === '{chat}') || {{messages: [{{}}]}}).messages.slice(-1)[0].body || null"));

        public void Dispose()
        {
            // Leaves Main and the shared WebView2 undisposed; only the detached second WebView2 is
            // disposed, on the UI thread.
            Page?.Run(() => { Utils.waSenderBrowser = null; Page.Web.Parent?.Controls.Remove(Page.Web); Segunda.Dispose(); return Task.FromResult(true); });
        }
    }

    [Collection("page"), Trait("run", "page")]
    public class FerramentasTests : IClassFixture<DuasContasFixture>
    {
        private readonly ChatPage page;
        private readonly DuasContasFixture contas;

        public FerramentasTests(PageFixture fixture, DuasContasFixture contas)
        {
            page = fixture.Page;
            contas.Iniciar(page);
            this.contas = contas;
        }

        private T Ui<T>(Func<T> f) => page.Run(() => Task.FromResult(f()));

        private string Ultima(WebView2 web, string chat) => contas.Ultima(web, chat);

        [Fact]
        public void WarmUp_EachAccountSendsToTheOther()
        {
            var tool = Ui(() => new Aquecedor(contas.Main) { intervaloSegundos = 0 });
            // With two lines and two accounts, the asserts expect line one sent from account 01 to
            // 02, line two from 02 to 01, and one result row per send.
            Ui(() => tool.txtTexto.Text = "Bom dia\nTudo certo?");
            // ContinueWith gives Run a Task<bool> and swallows any fault of Executar, so only the
            // assertions judge the outcome.
            page.Run(() => tool.Executar().ContinueWith(t => true));
            Assert.Equal("\"Bom dia\"", Ultima(page.Web, "5511900000002@c.us"));
            Assert.Equal("\"Tudo certo?\"", Ultima(contas.Segunda, "5511900000001@c.us"));
            Assert.Equal(2, Ui(() => tool.gridResultado.Rows.Count));
        }

        [Fact]
        public void GroupWarmUp_ReachesThePickedGroup()
        {
            var tool = Ui(() => new AquecedorGrupos(contas.Main) { intervaloSegundos = 0 });
            page.Run(() => tool.CarregarGrupos().ContinueWith(t => true));
            // Only the group named Vendas is checked, found by its index among the listed items.
            Ui(() => { tool.txtTexto.Text = "Aquecendo"; tool.listGrupos.SetItemChecked(tool.listGrupos.Items.Cast<AquecedorGrupos.ItemGrupo>().ToList().FindIndex(i => i.Grupo.GroupName == "Vendas"), true); return true; });
            page.Run(() => tool.Executar().ContinueWith(t => true));
            Assert.Equal("\"Aquecendo\"", Ultima(page.Web, "120363000000000001@g.us"));
            Assert.Equal("\"Aquecendo\"", Ultima(contas.Segunda, "120363000000000001@g.us"));
        }

        [Fact]
        public void JoinGroups_JoinedOrTheReason()
        {
            var tool = Ui(() => new EntrarGrupos(contas.Main));
            // Tab 0, account 01, is active; the first invite must give Entrou, the second a
            // non-empty reason other than Entrou.
            Ui(() => { Utils.waSenderBrowser.tabControl1.SelectedIndex = 0; tool.txtTexto.Text = "https://chat.whatsapp.com/CONVITEBAIRRO\nhttps://chat.whatsapp.com/NAOEXISTE"; return true; });
            page.Run(() => tool.Executar().ContinueWith(t => true));
            var resultados = Ui(() => tool.gridResultado.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray());
            Assert.Equal(Strings.Entrou, resultados[0]);
            Assert.False(string.IsNullOrEmpty(resultados[1]));
            Assert.NotEqual(Strings.Entrou, resultados[1]);
        }

        [Fact]
        public void GroupWarmUp_WithoutText_ShowsTheNotice()
        {
            var tool = Ui(() => new AquecedorGrupos(contas.Main) { intervaloSegundos = 0 });
            page.Run(() => tool.CarregarGrupos().ContinueWith(t => true));
            Ui(() => { tool.listGrupos.SetItemChecked(0, true); return true; });
            using (var boxes = new ModalBoxes())
            {
                // Any fault is returned as a value instead of thrown, so the notice is still
                // checked if Executar fails after showing it.
                page.Run(() => tool.Executar().ContinueWith(t => t.Exception));
                Assert.Contains(Strings.PrecisaDuasContas, boxes.All);
            }
        }

        [Fact]
        public void Scheduled_DueNowIsSentAfterTheWindowCloses_FutureIsNot()
        {
            var tool = Ui(() => new Agendamento(contas.Main));
            // One number is due a minute ago and another in an hour; both are scheduled, then the
            // window is closed before anything is checked.
            Ui(() =>
            {
                Utils.waSenderBrowser.tabControl1.SelectedIndex = 0;
                tool.txtMensagem.Text = "Lembrete";
                tool.txtTexto.Text = "5511911112222";
                tool.dtpQuando.Value = DateTime.Now.AddMinutes(-1);
                tool.Executar();
                tool.txtTexto.Text = "5521933334444";
                tool.dtpQuando.Value = DateTime.Now.AddHours(1);
                tool.Executar();
                tool.Close();
                return true;
            });
            // Polls up to 20 times, 500 ms apart, while the last entry for the first number still
            // has Pendente in column 3.
            for (int i = 0; i < 20 && Agendamento.pendentes.Last(p => p[1] == "5511911112222")[3] == Strings.Pendente; i++)
                System.Threading.Thread.Sleep(500);
            Assert.Equal(Strings.Feito, Agendamento.pendentes.Last(p => p[1] == "5511911112222")[3]);
            Assert.Equal(Strings.Pendente, Agendamento.pendentes.Last(p => p[1] == "5521933334444")[3]);
            Assert.Equal("\"Lembrete\"", Ultima(page.Web, "5511911112222@c.us"));
        }
    }
}
