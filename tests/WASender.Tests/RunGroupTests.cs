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
        private readonly WaSenderForm main = new WaSenderForm();
        private readonly RunGroup run;

        public RunGroupOptionTests()
        {
            run = new RunGroup(main);
            run.Show();
        }

        public void Dispose()
        {
            run.Dispose();
            main.Dispose();
        }

        private T Get<T>(string name) => Reflect.Field<T>(run, name);

        private void Click(string box)
        {
            Get<CheckBox>(box).Checked = !Get<CheckBox>(box).Checked;
            Reflect.Call(run, box + "_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void LoopModes_AreExclusive_ClearResend_AndTimeModeFillsTheStart()
        {
            Get<CheckBox>("mBoxSuccessNovamente").Checked = true;
            Click("mBoxLoopINFINITO");
            Assert.False(Get<CheckBox>("mBoxSuccessNovamente").Checked);
            Click("mBoxLoopQTD");
            Assert.False(Get<CheckBox>("mBoxLoopINFINITO").Checked);
            Assert.True(Get<TextBox>("txtLoopQTD").Visible);
            Get<TextBox>("txtLoopTempo").Text = "15";
            Click("mBoxLoopTempo");
            Assert.False(Get<CheckBox>("mBoxLoopQTD").Checked);
            Assert.True(Get<CheckBox>("mBoxLoopTempo").Checked);
            var start = TimeSpan.Parse(Get<TextBox>("txtLoopHora").Text);
            Assert.InRange((DateTime.Today.Add(start) - DateTime.Now).TotalMinutes % 1440, 13, 16);

            var e = new KeyPressEventArgs('a');
            Reflect.Call(run, "txtLoopFeitos_KeyPress", null, e);
            Assert.True(e.Handled);
        }

        [Fact]
        public void SearchInOtherAccount_ForcesTabSwitching_AndChromeModeRefusesIt()
        {
            Get<CheckBox>("chkBuscarGrupoOutraConta").Checked = true;
            Assert.True(Get<CheckBox>("chkMudarAba").Checked);
            Assert.True(Reflect.Field<bool>(run, "buscarGrupoOutraConta"));

            Get<CheckBox>("chkBuscarGrupoOutraConta").Checked = false;
            main.generalSettingsModel.browserType = 1;
            using (var boxes = new ModalBoxes(DialogResult.OK))
            {
                Get<CheckBox>("chkBuscarGrupoOutraConta").Checked = true;
                Get<CheckBox>("mBoxSuccessNovamente").Checked = true;
                Assert.Contains(Strings.EsteRecursoNaoFuncionaGoogle, boxes.All);
            }
            Assert.False(Get<CheckBox>("chkBuscarGrupoOutraConta").Checked);
            Assert.False(Get<CheckBox>("mBoxSuccessNovamente").Checked);
        }

        [Fact]
        public void OnOffGradualAndExtras_WithTheirNotices()
        {
            Get<CheckBox>("optOnOff").Checked = true;
            Assert.Equal(Strings.Ligado, Get<CheckBox>("optOnOff").Text);
            Assert.True(Get<CheckBox>("chkModoGradativo").Enabled);
            using (var boxes = new ModalBoxes(DialogResult.OK))
            {
                Reflect.Call(run, "materialButton10_Click", null, EventArgs.Empty);
                Assert.Contains(Strings.AdquiraPacoteDestaRotina, boxes.All);
            }
        }
    }

    [Collection("page"), Trait("run", "page")]
    public class RunGroupRunTests
    {
        private readonly ChatPage page;

        public RunGroupRunTests(PageFixture fixture) { page = fixture.Page; }

        private Task<T> Ui<T>(Func<T> f) => Task.FromResult(f());

        [Fact]
        public void Run_SendsToEachGroup_ReachesFinish_AndRecordsHistory_ThenStopHaltsANewRun()
        {
            page.Eval("WA_ACCOUNT.groups[1].admins.push('5511900000001')");
            var main = page.Run(() => Ui(() => new WaSenderForm()));
            var browser = page.Run(() => Ui(() => new WaSenderBrowser(main)));
            page.Run(() => Ui(() =>
            {
                var tab = new TabPage("Conta Um");
                page.Web.Parent?.Controls.Remove(page.Web);
                tab.Controls.Add(page.Web);
                browser.tabControl1.TabPages.Add(tab);
                Utils.waSenderBrowser = browser;
                main.gridTargets.Rows.Add("120363000000000001@g.us", "Vendas");
                main.gridTargets.Rows.Add("5511911112222", "Ana");
                main.gridTargets.Rows.Add("120363000000000002@g.us", "Avisos");
                Reflect.Field<TextBox>(main, "txtMessage1").Text = "Promoção";
                return true;
            }));
            try
            {
                var run = page.Run(() => Ui(() => new RunGroup(main)));
                page.Run(() => Ui(() => { Reflect.Field<NumericUpDown>(run, "numDelay").Value = 0; return true; }));
                page.Run(() => run.Executar().ContinueWith(t => true));
                Assert.Equal(new[] { "Feito", "Feito" }, page.Run(() => Ui(() => Reflect.Field<DataGridView>(run, "gridStatus").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value).ToArray())));
                Assert.Equal("[\"Promoção\",\"Promoção\"]", page.Eval("WA_ACCOUNT.groups.slice(0, 2).map(g => WA_ACCOUNT.chats.find(c => c.id === g.id).messages.slice(-1)[0].body)"));
                Assert.Equal("100%", page.Run(() => Ui(() => Reflect.Field<Label>(run, "lblPersentage").Text)));
                Assert.True(run.IsStopped);
                Assert.Equal(CampaignStatusEnum.Finished, run.campaignStatusEnum);
                Assert.Equal(Strings.Finish, page.Run(() => Ui(() => Reflect.Field<Label>(run, "label10").Text)));
                Assert.Equal(new[] { "120363000000000002@g.us", "120363000000000001@g.us" }, BDExclusaoRun.ListarHistorico().Take(2).Select(l => l[2]));

                var second = page.Run(() => Ui(() => new RunGroup(main)));
                page.Run(() => Ui(() => { Reflect.Field<NumericUpDown>(second, "numDelay").Value = 3; Reflect.Field<CheckBox>(second, "mBoxLoopINFINITO").Checked = true; return true; }));
                var running = page.Run(() => Ui(() => second.Executar()));
                Thread.Sleep(1500);
                page.Run(() => Ui(() => { Reflect.Call(second, "btnParar_Click", null, EventArgs.Empty); return true; }));
                Assert.True(running.Wait(10000));
                Assert.Equal("50%", page.Run(() => Ui(() => Reflect.Field<Label>(second, "lblPersentage").Text)));
                Assert.Equal("1", page.Run(() => Ui(() => Reflect.Field<TextBox>(second, "txtLoopFeitos").Text)));
            }
            finally
            {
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
}
