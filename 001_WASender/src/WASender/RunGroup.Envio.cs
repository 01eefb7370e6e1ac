/*
 * The group-sending window's state and its run: the groups among the main window's targets get
 * the main window's message, one by one with the delay of mcDelay, passes repeated as the loop
 * mode says, each send recorded for the run history.
 */
using System;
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
            string conta = browser.tabControl1.SelectedTab.Text;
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
                    RunVar.EstouEnviandoMsg = true;
                    bool enviado = await sendMessagetoGroup(webView, grupo, mensagem, delay);
                    RunVar.EstouEnviandoMsg = false;
                    row.Cells[2].Value = enviado ? Strings.Feito : Strings.NaoFoiFeito;
                    BDExclusaoRun.SalvarHistorico(conta, grupo, row.Cells[2].Value.ToString());
                    lblPersentage.Text = (i + 1) * 100 / gridStatus.Rows.Count + "%";
                    if (i < gridStatus.Rows.Count - 1 && !IsStopped)
                        await Task.Delay(delay * 1000);
                }
                passes++;
                txtLoopFeitos.Text = passes.ToString();
                if (paradoPeloUsuario || !(mBoxLoopINFINITO.Checked || mBoxLoopTempo.Checked || mBoxLoopQTD.Checked && passes < int.Parse(txtLoopQTD.Text)))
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
    }
}
