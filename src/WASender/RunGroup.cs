/*
 * Handles the events of the group-sending settings screen, turning checkbox and switch changes
 * into form fields such as onOff, modoGradativo, mudarAba and buscarGrupoOutraConta. Only one of
 * the three loop modes can be checked at a time, and any checked loop mode clears the
 * resend-on-success option. Some options are refused when generalSettingsModel.browserType is 1,
 * and the refusal happens before any dependent option is set. Timers keep the extras icon and the
 * shared RunVar.EstouFazendoCampanha flag in step with the checkboxes and campaignStatusEnum.
 * Other buttons and menu items show notices or hand off to waSenderForm to open the history,
 * automation and warm-up tools.
 */
using MaterialSkin.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using WASender.Class;
using WASender.enums;
using WASender.Models;
using Timer = System.Windows.Forms.Timer;

namespace WASender
{
    public partial class RunGroup : MaterialForm
    {
        private void mBoxLoopTempo_Click(object sender, EventArgs e)
        {
            // txtEnableFalse clears every loop mode and then restores this box's own state, so at
            // most one loop mode is left checked.
            txtEnableFalse(mBoxLoopTempo, mBoxLoopTempo.Checked);
            txtLoopQTD.Visible = mBoxLoopTempo.Checked;
            txtLoopTempo.Visible = mBoxLoopTempo.Checked;
            txtLoopHora.Visible = mBoxLoopTempo.Checked;
            // The time is filled in only while it still reads "00:00". For example, at 14:50 with
            // txtLoopTempo "15" it becomes "15:05". It stays "00:00" while txtLoopTempo is empty or
            // not a number.
            if (txtLoopHora.Text == "00:00" && int.TryParse(txtLoopTempo.Text, out int minutos))
            {
                txtLoopHora.Text = DateTime.Now.AddMinutes(minutos).ToString("HH:mm");
            }
        }

        /// <summary>
        /// Setting Checked in code raises each box's CheckedChanged handler. Clearing
        /// mBoxLoopINFINITO, for example, runs desmarcar_mBoxSuccessNovamente.
        /// </summary>
        private void txtEnableFalse(MaterialCheckbox mBox, bool valor)
        {
            mBoxLoopINFINITO.Checked = false;
            mBoxLoopQTD.Checked = false;
            mBoxLoopTempo.Checked = false;
            txtLoopQTD.Visible = false;
            txtLoopTempo.Visible = false;
            txtLoopHora.Visible = false;
            // This comes last so that clearing all three boxes above cannot override the state
            // passed in.
            mBox.Checked = valor;
        }

        private void txtLoopFeitos_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and Backspace get through. char.IsDigit also accepts non-ASCII Unicode
            // digits.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != Convert.ToChar(Keys.Back))
            {
                e.Handled = true;
            }
        }
        private void timerPausado_Tick(object sender, EventArgs e)
        {

        }
        private void materialButton9_Click(object sender, EventArgs e)
        {
            mcDelay.Visible = false;
            // The delay panel is hidden before the automation tool opens.
            waSenderForm.AbrirRobo();
        }

        private void mBoxLoopINFINITO_CheckedChanged(object sender, EventArgs e)
        {
            desmarcar_mBoxSuccessNovamente();

        }

        /// <summary>
        /// If any of the three loop modes is checked, the resend-on-success option is cleared, so
        /// the two never stay on together. If none is checked, nothing changes.
        /// </summary>
        private void desmarcar_mBoxSuccessNovamente()
        {
            if (mBoxLoopINFINITO.Checked)
            {
                mBoxSuccessNovamente.Checked = false;

            }
            else if (mBoxLoopQTD.Checked)
            {
                mBoxSuccessNovamente.Checked = false;

            }
            else if (mBoxLoopTempo.Checked)
            {
                mBoxSuccessNovamente.Checked = false;

            }

        }


        private void materialButton4_Click(object sender, EventArgs e)
        {
            var mensagem = new MaterialDialog(this, Strings.Aviso, Strings.MsgMudarDeConta);
            mensagem.ShowDialog(this);
        }

        private void mBoxSuccessNovamente_CheckedChanged(object sender, EventArgs e)
        {
            // When browserType is 1 the option is turned back off right after the warning.
            // Clearing Checked fires this handler again, but with Checked false, so it does
            // nothing more and does not loop.
            if (generalSettingsModel.browserType == 1)
            {
                if (mBoxSuccessNovamente.Checked)
                {
                    var mensagem = new MaterialDialog(this, Strings.Aviso, Strings.EsteRecursoNaoFuncionaGoogle);
                    mensagem.ShowDialog(this);
                    mBoxSuccessNovamente.Checked = false;
                }
            }
        }

        private void materialButton1_Click_1(object sender, EventArgs e)
        {
            mcDelay.Visible = false;
            toolStripMenuItem11.Text = Strings.AquecimentoComunitario;
            toolStripMenuItem6.Text = Strings.AquecimentoComunitario + " " + Strings.Grupos;
            // The menu texts are set just before showing. The point is in materialButton1's own
            // coordinates, so the menu opens right under the button.
            contextMenuAquecimento.Show(materialButton1, new Point(0, materialButton1.Height));
        }

        private void optOnOff_CheckedChanged(object sender, EventArgs e)
        {
            onOff = optOnOff.Checked;
            // Gradual mode can be changed only while sending is on. Disabling the box does not
            // clear it, so modoGradativo keeps its last value while sending is off.
            chkModoGradativo.Enabled = optOnOff.Checked;
            if (optOnOff.Checked)
            {
                optOnOff.Text = Strings.Ligado;
            }
            else
            {
                optOnOff.Text = Strings.Desligado;
            }

        }

        private void chkModoGradativo_CheckedChanged(object sender, EventArgs e)
        {
            modoGradativo = chkModoGradativo.Checked;
        }

        private void materialButton3_Click(object sender, EventArgs e)
        {
            var mensagem = new MaterialDialog(this, Strings.Aviso, Strings.ModoGradativoMsg);
            mensagem.ShowDialog(this);
        }

        private void txtLoopFeitos_Click(object sender, EventArgs e)
        {

        }

        private void txtLoopQTD_Click(object sender, EventArgs e)
        {

        }

        private void txtLoopHora_Click(object sender, EventArgs e)
        {

        }

        private void materialButton10_Click(object sender, EventArgs e)
        {
            var mensagem = new MaterialDialog(this, Strings.MensagemCriptografada, Strings.ExplicacaoCriptografar);
            mensagem.ShowDialog(this);
            // The explanation is always shown. The purchase notice follows only when possuiAntiBan
            // is false.
            if (!possuiAntiBan)
            {
                var mensagem2 = new MaterialDialog(this, Strings.MensagemCriptografada, Strings.AdquiraPacoteDestaRotina);
                mensagem2.ShowDialog(this);
            }
        }

        private void materialButton13_Click(object sender, EventArgs e)
        {
            var mensagem = new MaterialDialog(this, Strings.MensagemInvisivel, Strings.ExplicacaoInvisivel);
            mensagem.ShowDialog(this);
            if (!possuiAntiBan)
            {
                var mensagem2 = new MaterialDialog(this, Strings.MensagemInvisivel, Strings.AdquiraPacoteDestaRotina);
                mensagem2.ShowDialog(this);
            }
        }

        private void chkCriptografada_CheckedChanged(object sender, EventArgs e)
        {
            checarCriptografada = chkCriptografada.Checked;
        }

        private void chkInvisivel_CheckedChanged(object sender, EventArgs e)
        {
            checarInvisivel = chkInvisivel.Checked;
        }

        private void timerExtras_Tick(object sender, EventArgs e)
        {
            // The icon stays steadily visible while either extra option is checked. Otherwise each
            // tick calls RunVar.PiscarPicture on it.
            if (chkInvisivel.Checked || chkCriptografada.Checked)
            {
                pictureExtras.Visible = true;
            }
            else
            {
                RunVar.PiscarPicture(pictureExtras);
            }
        }

        private void chkBuscarGrupoOutraConta_CheckedChanged(object sender, EventArgs e)
        {
            // The refusal for browserType 1 runs first, so a refused option never goes on to force
            // tab switching below.
            if (generalSettingsModel.browserType == 1)
            {
                if (chkBuscarGrupoOutraConta.Checked)
                {
                    var mensagem = new MaterialDialog(this, Strings.Aviso, Strings.EsteRecursoNaoFuncionaGoogle);
                    mensagem.ShowDialog(this);
                    chkBuscarGrupoOutraConta.Checked = false;
                }
            }
            if (chkBuscarGrupoOutraConta.Checked)
            {
                if (!chkMudarAba.Checked)
                {
                    // Checking chkMudarAba here raises chkMudarAba_CheckedChanged, which also
                    // updates mudarAba.
                    chkMudarAba.Checked = true;
                }
            }
            // This is stored after the checks above, so it holds the final state, including a
            // reverted false.
            buscarGrupoOutraConta = chkBuscarGrupoOutraConta.Checked;

        }

        private void chkMudarAba_CheckedChanged(object sender, EventArgs e)
        {
            mudarAba = chkMudarAba.Checked;
        }

        /// <summary>
        /// Rebuilds warmerModel.SelectedAccountNames from waSenderForm.dgIdTab, taking the ID from
        /// column 0 and the name from column 1, with Number left empty. It then fills in the
        /// numbers for names that match a browser tab.
        /// </summary>
        private void CarregarNomesAntigoNoWARMER2()
        {
            warmerModel = new WarmerModel();
            warmerModel.SelectedAccountNames = new List<WarmerContactModel>();
            warmerModel.SelectedAccountNames.Clear();
            foreach (DataGridViewRow row in waSenderForm.dgIdTab.Rows)
            {
                warmerModel.SelectedAccountNames.Add(new WarmerContactModel
                {
                    Name = row.Cells[1].Value.ToString(),
                    Number = "",
                    ID = row.Cells[0].Value.ToString()

                }
                );
            }
            // EstouGetMyUserId is false while VerificarSeEstaEnviandoMsgEmOutraRotina runs, true
            // from then until the method ends, and false again on every path out.
            RunVar.EstouGetMyUserId = false;
            RunVar.VerificarSeEstaEnviandoMsgEmOutraRotina();
            RunVar.EstouGetMyUserId = true;
            Thread.Sleep(500);

            try
            {
                foreach (var selecteName in warmerModel.SelectedAccountNames)
                {
                    browser.tabControl1.TabIndex = 0;

                    foreach (TabPage tabPage in browser.tabControl1.TabPages)
                    {
                        // For an account whose name matches a tab's text, Number comes from column
                        // 5 of a grid row with the same name. If several rows match, the last one
                        // wins.
                        if (selecteName.Name == tabPage.Text)
                        {
                            foreach (DataGridViewRow row in waSenderForm.dgIdTab.Rows)
                            {
                                if (selecteName.Name == row.Cells[1].Value.ToString())
                                {
                                    selecteName.Number = row.Cells[5].Value.ToString();
                                }
                            }
                        }
                    }
                }
                // For entries that share a name, every entry is given the Number, webview, tabPage
                // and ID of each match in turn. So they all end up with the values of the last
                // entry with that name.
                foreach (var item in warmerModel.SelectedAccountNames)
                {
                    foreach (var modelC in warmerModel.SelectedAccountNames)
                    {
                        if (item.Name == modelC.Name)
                        {
                            modelC.Number = item.Number;
                            modelC.webview = item.webview;
                            modelC.tabPage = item.tabPage;
                            modelC.ID = item.ID;
                        }
                    }

                }
            }
            catch (Exception)
            {
            }
            // Any exception in the loops above is swallowed, so the accounts keep whatever numbers
            // were set before the failure.
            RunVar.EstouGetMyUserId = false;


        }

        private void btnHistoricos_Click(object sender, EventArgs e)
        {
            // The history window is modal, and the using block disposes it once it closes.
            using (RunHistorico x = new RunHistorico(waSenderForm))
            {
                x.ShowDialog();
                x.Close();
            }
        }

        private void lblPersentage_TextChanged(object sender, EventArgs e)
        {

            // Any text that contains "100%" marks the run as stopped, for example "Sent 100%".
            if (lblPersentage.Text.Contains("100%"))
            {
                IsStopped = true;
            }
        }

        private void label10_Click(object sender, EventArgs e)
        {

        }

        private void timerEstouFazendoCampanha_Tick(object sender, EventArgs e)
        {
            // The status label is hidden only when its text equals Strings.Finish exactly.
            if (label10.Text == Strings.Finish)
            {
                label10.Visible = false;
            }
            else
            {
                label10.Visible = true;
            }

            // While paused, the shared RunVar.EstouFazendoCampanha flag keeps the value from
            // before the pause.
            if (IsPaused)
            {
                return;
            }
            else if (campaignStatusEnum == CampaignStatusEnum.Running || campaignStatusEnum == CampaignStatusEnum.Starting)
            {
                RunVar.EstouFazendoCampanha = true;
            }
            else
            {
                RunVar.EstouFazendoCampanha = false;
            }
        }

        private void gridStatus_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // This runs for every cell paint, so the dark grid colours are applied again each time
            // a cell is drawn.
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridStatus);
        }

        private void chkTrocaDeAbas_CheckedChanged(object sender, EventArgs e)
        {
            tirarTrocaDeAbas = chkTrocaDeAbas.Checked;
        }

        private async void chkMencionarTodosNoGrupo_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void RunGroup_KeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+M shows or hides the mention-everyone checkbox. It is left enabled in both
            // cases.
            if (e.KeyValue == (char)(Keys.M) && e.Control)
            {
                if (!chkMencionarTodosNoGrupo.Visible)
                {
                    chkMencionarTodosNoGrupo.Visible = true;
                    chkMencionarTodosNoGrupo.Enabled = true;
                }
                else
                {
                    chkMencionarTodosNoGrupo.Visible = false;
                    chkMencionarTodosNoGrupo.Enabled = true;
                }
                try
                {
                    // The visibility is saved as a value under the current user's registry. Any
                    // failure while writing is ignored.
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\SyroNor");
                    key.SetValue("chkMencionarTodos", chkMencionarTodosNoGrupo.Visible);
                    key.Close();
                }
                catch (Exception) { }
            }
        }


        public async Task<bool> sendMessagetoGroup(WebView2 ww, string number, string message, int interval)
        {
            return await WPPHelperPort.SendMessageFullGroupRT(ww, number, interval, message);
        }

        private void toolStripMenuItem11_Click(object sender, EventArgs e)
        {
            waSenderForm.AbrirAquecedor();
        }

        private void toolStripMenuItem6_Click(object sender, EventArgs e)
        {
            waSenderForm.AbrirAquecedorGrupos();
        }

        private void contextMenuAquecimento_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer's components container only for an explicit dispose, then lets the
        /// base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
