/*
 * The group-sending window's state and its run: the groups among the main window's targets get
 * the main window's message, one by one with the delay of mcDelay, passes repeated as the loop
 * mode says, each send recorded for the run history. The account options choose the tab (the
 * account) each send goes from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using WASender.Class;
using WASender.enums;
using WASender.Models;
using WASender.zBD;

namespace WASender
{
    public partial class RunGroup
    {
        private readonly WaSenderForm waSenderForm;
        private readonly GeneralSettingsModel generalSettingsModel;
        private WaSenderBrowser browser;
        private bool onOff, modoGradativo, checarCriptografada, checarInvisivel, buscarGrupoOutraConta, mudarAba, tirarTrocaDeAbas;
        /// <summary>The anti-ban package is not owned here, so its notice shows.</summary>
        private readonly bool possuiAntiBan = false;
        private WarmerModel warmerModel;
        public bool IsStopped, IsPaused;
        /// <summary>The user asked to stop (IsStopped also turns true when a pass reaches 100%).</summary>
        private bool paradoPeloUsuario;
        public CampaignStatusEnum campaignStatusEnum = CampaignStatusEnum.Finished;

        public RunGroup(WaSenderForm waSenderForm)
        {
            this.waSenderForm = waSenderForm;
            generalSettingsModel = waSenderForm.generalSettingsModel;
            browser = Utils.waSenderBrowser;
            InitializeComponent();
            foreach (DataGridViewRow row in waSenderForm.gridTargets.Rows)
                if (row.Cells[0].Value?.ToString().EndsWith("@g.us") == true)
                    gridStatus.Rows.Add(row.Cells[0].Value, row.Cells[1].Value, "");
        }

        private void mBoxLoopINFINITO_Click(object sender, EventArgs e)
        {
            txtEnableFalse(mBoxLoopINFINITO, mBoxLoopINFINITO.Checked);
        }

        private void mBoxLoopQTD_Click(object sender, EventArgs e)
        {
            txtEnableFalse(mBoxLoopQTD, mBoxLoopQTD.Checked);
            txtLoopQTD.Visible = mBoxLoopQTD.Checked;
        }

        private void btnPausar_Click(object sender, EventArgs e)
        {
            IsPaused = !IsPaused;
            btnPausar.Text = IsPaused ? "Continuar" : "Pausar";
        }

        private void btnParar_Click(object sender, EventArgs e)
        {
            paradoPeloUsuario = true;
            IsStopped = true;
            IsPaused = false;
        }

        private async void btnIniciar_Click(object sender, EventArgs e)
        {
            await Executar();
        }

        public async Task Executar()
        {
            browser = Utils.waSenderBrowser;
            var webView = browser?.SelectedWebView;
            if (webView == null)
            {
                MessageBox.Show(this, Strings.NenhumNavegadorAberto, Strings.Aviso);
                return;
            }
            // The signed-in accounts (dgIdTab's, in the order of their tabs) take turns with
            // mudarAba, and are searched with buscarGrupoOutraConta; otherwise the selected one sends.
            var abaSelecionada = browser.tabControl1.SelectedTab;
            var contas = new List<TabPage>();
            if (mudarAba || buscarGrupoOutraConta)
            {
                CarregarNomesAntigoNoWARMER2();
                contas = browser.tabControl1.TabPages.Cast<TabPage>().Where(t => warmerModel.SelectedAccountNames.Any(a => a.Name == t.Text)).ToList();
            }
            if (contas.Count == 0)
                contas.Add(abaSelecionada);
            int vez = 0;
            bool emLoop = mBoxLoopINFINITO.Checked || mBoxLoopQTD.Checked || mBoxLoopTempo.Checked;
            string mensagem = waSenderForm.getSelectedMessage();
            int delay = (int)numDelay.Value;
            int passes = 0;
            paradoPeloUsuario = false;
            campaignStatusEnum = CampaignStatusEnum.Starting;
            label10.Text = "";
            DateTime proximaHora = mBoxLoopTempo.Checked ? DateTime.Today.Add(TimeSpan.Parse(txtLoopHora.Text)) : DateTime.Now;

            while (true)
            {
                while (mBoxLoopTempo.Checked && DateTime.Now < proximaHora && !paradoPeloUsuario)
                    await Task.Delay(500);
                if (paradoPeloUsuario)
                    break;
                IsStopped = false;
                campaignStatusEnum = CampaignStatusEnum.Running;
                lblPersentage.Text = "0%";
                for (int i = 0; i < gridStatus.Rows.Count && !IsStopped; i++)
                {
                    while (IsPaused)
                    {
                        campaignStatusEnum = CampaignStatusEnum.Paused;
                        await Task.Delay(200);
                    }
                    if (IsStopped)
                        break;
                    campaignStatusEnum = CampaignStatusEnum.Running;
                    var row = gridStatus.Rows[i];
                    string grupo = row.Cells[0].Value.ToString();
                    // A new press of Iniciar skips the rows already done, unless resending is
                    // ticked; the passes of a loop send to every row.
                    bool pular = !emLoop && !mBoxSuccessNovamente.Checked && row.Cells[2].Value as string == Strings.Feito;
                    if (!pular)
                    {
                        var aba = mudarAba ? contas[vez++ % contas.Count] : abaSelecionada;
                        if (buscarGrupoOutraConta && !await PodeEnviar(aba, grupo))
                            foreach (var outra in contas)
                                if (outra != aba && await PodeEnviar(outra, grupo))
                                {
                                    aba = outra;
                                    break;
                                }
                        if (!tirarTrocaDeAbas)
                            browser.tabControl1.SelectedTab = aba;
                        RunVar.EstouEnviandoMsg = true;
                        bool enviado = await sendMessagetoGroup(WaSenderBrowser.WebViewDa(aba), grupo, mensagem, delay);
                        RunVar.EstouEnviandoMsg = false;
                        row.Cells[2].Value = enviado ? Strings.Feito : Strings.NaoFoiFeito;
                        BDExclusaoRun.SalvarHistorico(aba.Text, grupo, row.Cells[2].Value.ToString());
                    }
                    lblPersentage.Text = (i + 1) * 100 / gridStatus.Rows.Count + "%";
                    if (!pular && i < gridStatus.Rows.Count - 1 && !IsStopped)
                        await Task.Delay(delay * 1000);
                }
                passes++;
                txtLoopFeitos.Text = passes.ToString();
                if (paradoPeloUsuario || !(mBoxLoopINFINITO.Checked || mBoxLoopTempo.Checked && int.TryParse(txtLoopTempo.Text, out _) || mBoxLoopQTD.Checked && passes < (int.TryParse(txtLoopQTD.Text, out int vezes) ? vezes : 1)))
                    break;
                if (mBoxLoopTempo.Checked)
                    proximaHora = proximaHora.AddMinutes(int.Parse(txtLoopTempo.Text));
                else
                    await Task.Delay(delay * 1000);
            }
            IsStopped = true;
            campaignStatusEnum = CampaignStatusEnum.Finished;
            label10.Text = Strings.Finish;
        }

        /// <summary>Whether the tab's account may send to the group (a member; an admin where only admins send).</summary>
        private static Task<bool> PodeEnviar(TabPage aba, string grupo)
        {
            var webView = WaSenderBrowser.WebViewDa(aba);
            return Task.Run(() => WPPHelperPort.GetGroup__x_canSend(webView, grupo));
        }
    }
}
