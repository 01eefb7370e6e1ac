/*
 * Exercises the group-sending window RunGroup in three ways. RunGroupOptionTests builds a fresh
 * WaSenderForm and a shown RunGroup for each test. It drives private checkboxes and handlers
 * through Reflect to check option rules, layout and notices, with ModalBoxes answering and
 * recording any message box. RunGroupRunTests and RunGroupAccountTests share the page collection's
 * ChatPage, whose script object WA_ACCOUNT holds the chat data. They place the page's WebView in a
 * WaSenderBrowser tab, fill the main form's targets and message, and call Executar. They then read
 * the status grid, labels, the page's chats and BDExclusaoRun's history, sending every piece of
 * page work through page.Run.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WASender.enums;
using WASender.zBD;
using Xunit;

namespace WASender.Tests
{
    // Behind the licence: the windows are built directly.
    public class RunGroupOptionTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test gets its own main
        /// form and window, and Dispose releases both.
        /// </summary>
        private readonly WaSenderForm main = new WaSenderForm();
        private readonly RunGroup run;

        public RunGroupOptionTests()
        {
            run = new RunGroup(main);
            // The window is shown because Visible reads false on children of a form that is not
            // visible, and the layout and visibility checks need real values.
            run.Show();
        }

        public void Dispose()
        {
            run.Dispose();
            main.Dispose();
        }

        /// <summary>
        /// Reaches the window's controls by field name through reflection.
        /// </summary>
        private T Get<T>(string name) => Reflect.Field<T>(run, name);

        private void Click(string box)
        {
            // The box is toggled before the Click handler runs, as with a real click; setting
            // Checked alone raises CheckedChanged, not Click.
            Get<CheckBox>(box).Checked = !Get<CheckBox>(box).Checked;
            Reflect.Call(run, box + "_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void LoopModes_AreExclusive_ClearResend_AndTimeModeFillsTheStart()
        {
            // Resend is ticked first so the next assertion shows that choosing the infinite loop
            // clears it.
            Get<CheckBox>("mBoxSuccessNovamente").Checked = true;
            Click("mBoxLoopINFINITO");
            Assert.False(Get<CheckBox>("mBoxSuccessNovamente").Checked);
            // Count mode replaces infinite mode and reveals its count box.
            Click("mBoxLoopQTD");
            Assert.False(Get<CheckBox>("mBoxLoopINFINITO").Checked);
            Assert.True(Get<TextBox>("txtLoopQTD").Visible);
            // An empty loop time leaves the start unset instead of failing.
            Get<TextBox>("txtLoopTempo").Text = "";
            Click("mBoxLoopTempo");
            Assert.Equal("00:00", Get<TextBox>("txtLoopHora").Text);
            // This click unchecks the time mode, so the next click, with an interval of 15, turns
            // it on again.
            Click("mBoxLoopTempo");
            Get<TextBox>("txtLoopTempo").Text = "15";
            Click("mBoxLoopTempo");
            // Time mode in turn clears count mode.
            Assert.False(Get<CheckBox>("mBoxLoopQTD").Checked);
            Assert.True(Get<CheckBox>("mBoxLoopTempo").Checked);
            var start = TimeSpan.Parse(Get<TextBox>("txtLoopHora").Text);
            // The start is expected about 15 minutes from now; the range 13 to 16 allows for the
            // box holding only hours and minutes, e.g. at 10:00:40 the start reads 10:15, 14.3
            // minutes ahead.
            Assert.InRange((DateTime.Today.Add(start) - DateTime.Now).TotalMinutes % 1440, 13, 16);

            // A letter typed into the loops-done box comes back marked Handled, so the box does
            // not take it.
            var e = new KeyPressEventArgs('a');
            Reflect.Call(run, "txtLoopFeitos_KeyPress", null, e);
            Assert.True(e.Handled);
        }

        [Fact]
        public void SearchInOtherAccount_ForcesTabSwitching_AndChromeModeRefusesIt()
        {
            // Setting Checked directly raises CheckedChanged, which here also ticks tab switching
            // and sets the window's private buscarGrupoOutraConta flag.
            Get<CheckBox>("chkBuscarGrupoOutraConta").Checked = true;
            Assert.True(Get<CheckBox>("chkMudarAba").Checked);
            Assert.True(Reflect.Field<bool>(run, "buscarGrupoOutraConta"));

            Get<CheckBox>("chkBuscarGrupoOutraConta").Checked = false;
            // With browserType set to 1, both options below are refused: each raises a notice that
            // the watcher answers OK, and both end unchecked.
            main.generalSettingsModel.browserType = 1;
            using (var boxes = new ModalBoxes(DialogResult.OK))
            {
                Get<CheckBox>("chkBuscarGrupoOutraConta").Checked = true;
                Get<CheckBox>("mBoxSuccessNovamente").Checked = true;
                // Each Checked assignment returns only after its modal notice is closed by the
                // watcher, so the notice text is already recorded here.
                Assert.Contains(Strings.EsteRecursoNaoFuncionaGoogle, boxes.All);
            }
            Assert.False(Get<CheckBox>("chkBuscarGrupoOutraConta").Checked);
            Assert.False(Get<CheckBox>("mBoxSuccessNovamente").Checked);
        }

        [Fact]
        public void EveryControlShows_AndGridTextIsReadable()
        {
            // Time mode is turned on and the mention option forced visible so their extra controls
            // take part in the layout check.
            Click("mBoxLoopTempo");
            Get<CheckBox>("chkMencionarTodosNoGrupo").Visible = true;
            // Only direct children of the window are compared; controls inside containers count
            // only through their container's bounds.
            var shown = run.Controls.Cast<Control>().Where(c => c.Visible).ToList();
            foreach (var c in shown)
            {
                Assert.True(run.ClientRectangle.Contains(c.Bounds), c.Name);
                // Any overlap between two distinct visible controls fails the test, naming the
                // control being checked.
                Assert.DoesNotContain(shown, o => o != c && o.Bounds.IntersectsWith(c.Bounds));
            }
            // The first commit's CellPainting handler paints the text black, then the grid's colours.
            var grid = Get<DataGridView>("gridStatus");
            grid.Rows.Add("120363000000000001@g.us", "Vendas", "");
            // Drawing to a bitmap forces a paint pass, so the CellPainting handler runs with the
            // added row.
            grid.DrawToBitmap(new System.Drawing.Bitmap(grid.Width, grid.Height), grid.ClientRectangle);
            // A brightness of at least 0.5 means light cell and header backgrounds, on which black
            // text stays readable.
            Assert.InRange(grid.DefaultCellStyle.BackColor.GetBrightness(), 0.5, 1);
            Assert.InRange(grid.ColumnHeadersDefaultCellStyle.BackColor.GetBrightness(), 0.5, 1);
        }

        [Fact]
        public void OnOffGradualAndExtras_WithTheirNotices()
        {
            // Turning the switch on relabels it with Strings.Ligado and enables the gradual mode
            // option.
            Get<CheckBox>("optOnOff").Checked = true;
            Assert.Equal(Strings.Ligado, Get<CheckBox>("optOnOff").Text);
            Assert.True(Get<CheckBox>("chkModoGradativo").Enabled);
            using (var boxes = new ModalBoxes(DialogResult.OK))
            {
                // The button's handler raises the AdquiraPacoteDestaRotina notice, which OK
                // dismisses.
                Reflect.Call(run, "materialButton10_Click", null, EventArgs.Empty);
                Assert.Contains(Strings.AdquiraPacoteDestaRotina, boxes.All);
            }
        }
    }

    /// <summary>
    /// Belonging to the page collection keeps these tests from running in parallel with other users
    /// of the same ChatPage, and the trait lets them be picked or left out as a group.
    /// </summary>
    [Collection("page"), Trait("run", "page")]
    public class RunGroupRunTests
    {
        private readonly ChatPage page;

        public RunGroupRunTests(PageFixture fixture) { page = fixture.Page; }

        /// <summary>
        /// Wraps a synchronous body in an already-completed task, so page.Run takes plain UI work
        /// the same way it takes Executar's task.
        /// </summary>
        private Task<T> Ui<T>(Func<T> f) => Task.FromResult(f());

        [Fact]
        public void Run_SendsToEachGroup_ReachesFinish_AndRecordsHistory_ThenStopHaltsANewRun()
        {
            // Adds a number to the admins of the second group in the page's account data before
            // the run.
            page.Eval("WA_ACCOUNT.groups[1].admins.push('5511900000001')");
            var main = page.Run(() => Ui(() => new WaSenderForm()));
            var browser = page.Run(() => Ui(() => new WaSenderBrowser(main)));
            page.Run(() => Ui(() =>
            {
                // The page's WebView is detached from any earlier parent and moved into a new tab
                // named Conta Um, and the browser form is stored in Utils.waSenderBrowser.
                var tab = new TabPage("Conta Um");
                page.Web.Parent?.Controls.Remove(page.Web);
                tab.Controls.Add(page.Web);
                browser.tabControl1.TabPages.Add(tab);
                Utils.waSenderBrowser = browser;
                // The targets are two group ids with a plain phone number between them; the status
                // grid later holds only two rows, so only the group ids are sent to.
                main.gridTargets.Rows.Add("120363000000000001@g.us", "Vendas");
                main.gridTargets.Rows.Add("5511911112222", "Ana");
                main.gridTargets.Rows.Add("120363000000000002@g.us", "Avisos");
                Reflect.Field<TextBox>(main, "txtMessage1").Text = "Promoção";
                return true;
            }));
            try
            {
                var run = page.Run(() => Ui(() => new RunGroup(main)));
                // A delay of 0 keeps the pass quick.
                page.Run(() => Ui(() => { Reflect.Field<NumericUpDown>(run, "numDelay").Value = 0; return true; }));
                // ContinueWith yields a task that completes whatever the run's outcome, so the
                // checks below decide the result.
                page.Run(() => run.Executar().ContinueWith(t => true));
                Assert.Equal(new[] { "Feito", "Feito" }, page.Run(() => Ui(() => Reflect.Field<DataGridView>(run, "gridStatus").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value).ToArray())));
                // Reads the last message body in the chats of the first two groups of the page
                // data; both must be the text from txtMessage1.
                Assert.Equal("[\"Promoção\",\"Promoção\"]", page.Eval("WA_ACCOUNT.groups.slice(0, 2).map(g => WA_ACCOUNT.chats.find(c => c.id === g.id).messages.slice(-1)[0].body)"));
                Assert.Equal("100%", page.Run(() => Ui(() => Reflect.Field<Label>(run, "lblPersentage").Text)));
                Assert.True(run.IsStopped);
                Assert.Equal(CampaignStatusEnum.Finished, run.campaignStatusEnum);
                Assert.Equal(Strings.Finish, page.Run(() => Ui(() => Reflect.Field<Label>(run, "label10").Text)));
                // History lists newest first, so the second group precedes the first; column 2
                // holds the chat id.
                Assert.Equal(new[] { "120363000000000002@g.us", "120363000000000001@g.us" }, BDExclusaoRun.ListarHistorico().Take(2).Select(l => l[2]));

                var second = page.Run(() => Ui(() => new RunGroup(main)));
                // A second window with numDelay 3 and the infinite loop keeps going until it is
                // stopped.
                page.Run(() => Ui(() => { Reflect.Field<NumericUpDown>(second, "numDelay").Value = 3; Reflect.Field<CheckBox>(second, "mBoxLoopINFINITO").Checked = true; return true; }));
                // Executar's task is returned without being awaited, so the test carries on while
                // the run goes and can press stop.
                var running = page.Run(() => Ui(() => second.Executar()));
                Thread.Sleep(1500);
                // After 1.5 seconds the stop handler runs, and the run's task must then end within
                // 10 seconds.
                page.Run(() => Ui(() => { Reflect.Call(second, "btnParar_Click", null, EventArgs.Empty); return true; }));
                Assert.True(running.Wait(10000));
                // Stopped partway, progress stands at one of the two groups, 50%, and the
                // loops-done box reads 1.
                Assert.Equal("50%", page.Run(() => Ui(() => Reflect.Field<Label>(second, "lblPersentage").Text)));
                Assert.Equal("1", page.Run(() => Ui(() => Reflect.Field<TextBox>(second, "txtLoopFeitos").Text)));

                // The time mode without an interval makes one pass.
                var timed = page.Run(() => Ui(() => new RunGroup(main)));
                page.Run(() => Ui(() => { Reflect.Field<NumericUpDown>(timed, "numDelay").Value = 0; Reflect.Field<CheckBox>(timed, "mBoxLoopTempo").Checked = true; Reflect.Field<TextBox>(timed, "txtLoopTempo").Text = ""; return true; }));
                // True only when Executar did not fault, so an empty interval must not throw.
                Assert.True(page.Run(() => timed.Executar().ContinueWith(t => !t.IsFaulted)));
                Assert.Equal("1", page.Run(() => Ui(() => Reflect.Field<TextBox>(timed, "txtLoopFeitos").Text)));
            }
            finally
            {
                // Clears the global browser and detaches the shared WebView from this test's tab
                // before closing the main form, so later tests in the collection get the page back
                // with no parent.
                page.Run(() => Ui(() =>
                {
                    Utils.waSenderBrowser = null;
                    page.Web.Parent?.Controls.Remove(page.Web);
                    main.Close();
                    return true;
                }));
            }
        }
    }

    // Two signed-in accounts: the account options choose who sends.
    [Collection("page"), Trait("run", "page")]
    public class RunGroupAccountTests : IClassFixture<DuasContasFixture>
    {
        /// <summary>
        /// Vendas is sent from the first account's page and Equipe from the second account's in the
        /// tests below.
        /// </summary>
        private const string Vendas = "120363000000000001@g.us", Equipe = "120363000000000004@g.us";
        private readonly ChatPage page;
        private readonly DuasContasFixture contas;

        public RunGroupAccountTests(PageFixture fixture, DuasContasFixture contas)
        {
            page = fixture.Page;
            // The constructor runs once per test while the fixture is shared by the class, so
            // Iniciar prepares the page for every test.
            contas.Iniciar(page);
            this.contas = contas;
        }

        /// <summary>
        /// Unlike the task-returning helper in RunGroupRunTests, this runs the body through
        /// page.Run and hands back its value.
        /// </summary>
        private T Ui<T>(Func<T> f) => page.Run(() => Task.FromResult(f()));

        /// <summary>
        /// Builds a campaign in a single UI call: first tab selected, targets replaced by the given
        /// group ids (each used as both id and name), message set, and a new window with zero
        /// delay.
        /// </summary>
        private RunGroup Campanha(string mensagem, params string[] grupos) => Ui(() =>
        {
            Utils.waSenderBrowser.tabControl1.SelectedIndex = 0;
            contas.Main.gridTargets.Rows.Clear();
            foreach (var grupo in grupos)
                contas.Main.gridTargets.Rows.Add(grupo, grupo);
            Reflect.Field<TextBox>(contas.Main, "txtMessage1").Text = mensagem;
            var run = new RunGroup(contas.Main);
            Reflect.Field<NumericUpDown>(run, "numDelay").Value = 0;
            return run;
        });

        /// <summary>
        /// True when the run's task ended without an exception; ContinueWith keeps a fault from
        /// surfacing as a thrown error here.
        /// </summary>
        private bool Executar(RunGroup run) => page.Run(() => run.Executar().ContinueWith(t => t.Exception == null));

        private string Ultima(Microsoft.Web.WebView2.WinForms.WebView2 web, string chat) => contas.Ultima(web, chat);

        [Fact]
        public void ChangingTabs_SendsFromTheAccountsInTurn_AndANewPressSkipsTheRowsDone()
        {
            var run = Campanha("Rodízio", Vendas, Equipe);
            // With tab switching, the groups are sent from the accounts in turn: Vendas from the
            // first WebView, Equipe from Segunda, and the history shows Conta Dois then Conta Um.
            Ui(() => Reflect.Field<CheckBox>(run, "chkMudarAba").Checked = true);
            Assert.True(Executar(run));
            Assert.Equal("\"Rodízio\"", Ultima(page.Web, Vendas));
            Assert.Equal("\"Rodízio\"", Ultima(contas.Segunda, Equipe));
            Assert.Equal(new[] { "Conta Dois", "Conta Um" }, BDExclusaoRun.ListarHistorico().Take(2).Select(l => l[1]));
            // The run leaves the second account's tab selected.
            Assert.Equal("Conta Dois", Ui(() => Utils.waSenderBrowser.tabControl1.SelectedTab.Text));

            // A new message and another press on the same window: Vendas still ends with Rodízio,
            // so rows already done are skipped until resend is ticked.
            Ui(() => Reflect.Field<TextBox>(contas.Main, "txtMessage1").Text = "De novo");
            Assert.True(Executar(run));
            Assert.Equal("\"Rodízio\"", Ultima(page.Web, Vendas));
            Ui(() => Reflect.Field<CheckBox>(run, "mBoxSuccessNovamente").Checked = true);
            Assert.True(Executar(run));
            Assert.Equal("\"De novo\"", Ultima(page.Web, Vendas));
        }

        [Fact]
        public void SearchInOtherAccount_SendsFromTheOneThatCan_AndAnEmptyCountIsOnePass()
        {
            var run = Campanha("Só a Conta Dois", Equipe);
            Ui(() =>
            {
                Reflect.Field<CheckBox>(run, "chkBuscarGrupoOutraConta").Checked = true;
                Reflect.Field<CheckBox>(run, "chkTrocaDeAbas").Checked = true;
                Reflect.Field<CheckBox>(run, "mBoxLoopQTD").Checked = true;
                // The lambda returns the assigned text because Ui needs a value; the count box is
                // left empty on purpose.
                return Reflect.Field<TextBox>(run, "txtLoopQTD").Text = "";
            });
            Assert.True(Executar(run));
            // Only the second account sends to Equipe; afterwards the selection is back on Conta
            // Um, the campaign is Finished, and the empty count gave one pass.
            Assert.Equal("\"Só a Conta Dois\"", Ultima(contas.Segunda, Equipe));
            Assert.Equal("Conta Dois", BDExclusaoRun.ListarHistorico().First()[1]);
            Assert.Equal("Conta Um", Ui(() => Utils.waSenderBrowser.tabControl1.SelectedTab.Text));
            Assert.Equal(CampaignStatusEnum.Finished, run.campaignStatusEnum);
            Assert.Equal("1", Ui(() => Reflect.Field<TextBox>(run, "txtLoopFeitos").Text));
        }
    }
}
