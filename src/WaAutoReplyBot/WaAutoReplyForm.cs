/*
 * Handles the auto-reply form's secondary controls: opening run history, switching the exclusion
 * list on and off and recording numbers to it, painting the rule grids and the account grid in
 * dark-theme colours, clearing the bot's browser profile, and switching between single and
 * multi-account mode. Numbers are recorded for exclusion only while optExclusao is checked, and
 * each save adds one to the shared qtdExclusao counter. Adding or removing a row in the account
 * grid always goes through QtdChkEscolherContas, so the account checkbox label keeps showing the
 * current row count. Multi-bot mode is copied into waSenderForm.multiChatBot, and btnChatBot hands
 * off to waSenderForm.AbrirRobo after the user confirms.
 */
using MaterialSkin;
using MaterialSkin.Controls;
using System;
using System.Data.SQLite;
using System.Drawing;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using WASender;
using WASender.zBD;
using ComboBox = System.Windows.Forms.ComboBox;
using DataGridView = System.Windows.Forms.DataGridView;
using MaterialDialog = MaterialSkin.Controls.MaterialDialog;
using MaterialSnackBar = MaterialSkin.Controls.MaterialSnackBar;
using Process = System.Diagnostics.Process;

namespace WaAutoReplyBot
{
    public partial class WaAutoReplyForm : MaterialForm
    {
        /// <summary>
        /// Opens the run history as a modal dialog built with the same waSenderForm. ShowDialog
        /// blocks until the user closes it, and the using block then disposes it.
        /// </summary>
        private void toolStripMenuItem6_Click(object sender, System.EventArgs e)
        {
            using (RunHistorico fn = new RunHistorico(waSenderForm))
            {
                fn.ShowDialog();
                fn.Close();
            }
        }

        /// <summary>
        /// The two sub-options, skipping listed numbers and skipping blocked numbers, can be
        /// changed only while exclusion is on. Unchecking exclusion greys them out but leaves their
        /// own Checked values as they were.
        /// </summary>
        private void optExclusao_CheckedChanged(object sender, EventArgs e)
        {
            optNaoResponderLista.Enabled = optExclusao.Checked;
            optNaoResponderListaBloqueados.Enabled = optExclusao.Checked;
        }

        /// <summary>
        /// Saves a number to the chatbot exclusion list, and bloquear decides whether it is stored
        /// as blocked. When optExclusao is unchecked the call does nothing and qtdExclusao stays
        /// the same. Otherwise the counter rises by one on every call, even when the same number is
        /// saved again.
        /// </summary>
        void GuardarExclusao(bool bloquear, string number, string nome)
        {
            if (optExclusao.Checked)
            {
                WASender.zBD.BDExclusaoRun.SalvarTelefoneListaExclusaoChatBot(bloquear, number, nome);
                qtdExclusao++;
            }
        }

        /// <summary>
        /// Every cell paint sets black text for the cell being drawn and then reapplies the
        /// dark-theme grid colouring through Configurar.CorDaGradeParaDark. The same two steps
        /// repeat for all twenty rule grids and for the account grid further down.
        /// </summary>
        private void gridRulesets1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets1);
        }

        private void gridRulesets2_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets2);
        }

        private void gridRulesets3_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets3);
        }

        private void gridRulesets4_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets4);
        }

        private void gridRulesets5_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets5);
        }

        private void gridRulesets6_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets6);
        }

        private void gridRulesets7_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets7);
        }

        private void gridRulesets8_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets8);
        }

        private void gridRulesets9_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets9);
        }

        private void gridRulesets10_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets10);
        }

        private void gridRulesets11_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets11);
        }

        private void gridRulesets12_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets12);
        }

        private void gridRulesets13_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets13);
        }

        private void gridRulesets14_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets14);
        }

        private void gridRulesets15_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets15);
        }

        private void gridRulesets16_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets16);
        }

        private void gridRulesets17_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets17);
        }

        private void gridRulesets18_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets18);
        }

        private void gridRulesets19_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets19);
        }

        private void gridRulesets20_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(gridRulesets20);
        }

        private void gridRulesets1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
        /// <summary>
        /// Shows a warning dialog with the LeituraMesmaConta message. The user can only acknowledge
        /// it, and no state changes.
        /// </summary>
        private void materialButton3_Click(object sender, EventArgs e)
        {
            MaterialDialog md = new MaterialDialog(this, WASender.Strings.Aviso, WASender.Strings.LeituraMesmaConta);
            md.ShowDialog(this);
        }

        /// <summary>
        /// Deletes the whole bot browser profile folder returned by
        /// Config.GetChromeProfileFolderBot. If locating or deleting the folder throws, the
        /// exception is caught and its message is shown in a snackbar, so it does not propagate.
        /// </summary>
        private void btnCacheBot_Click(object sender, EventArgs e)
        {

            try
            {
                var chromeProfileDir = Config.GetChromeProfileFolderBot();
                WASender.Configurar.DeleteDirectory(chromeProfileDir);
                // This success snackbar appears only after DeleteDirectory returns without
                // throwing.
                MaterialSnackBar SnackBarMessage = new MaterialSnackBar(WASender.Strings.Feito + " 👍👍👍👍", WASender.Strings.OK, true);
                SnackBarMessage.Show(this);

            }
            catch (Exception h)
            {

                MaterialSnackBar SnackBarMessage = new MaterialSnackBar(WASender.Strings.NaoFoiFeito + " 👎👎 -" + h.Message, WASender.Strings.OK, true);
                SnackBarMessage.Show(this);
            }
        }

        /// <summary>
        /// Applies the same paint rule as the rule grids to the account grid, dgIdTabRobo.
        /// </summary>
        private void dgIdTabRobo_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.CellStyle.ForeColor = Color.Black;
            Configurar.CorDaGradeParaDark(dgIdTabRobo);

        }

        private void materialCard2_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Shows the extra-bot button only in multi mode and switches the window title between
        /// ChatBot and Multi ChatBot. cboRevisao is set to 1 in both modes.
        /// </summary>
        private void optMultiChatBots_CheckedChanged(object sender, EventArgs e)
        {
            btnChatBot.Visible = optMultiChatBots.Checked;
            this.Text = "ChatBot";
            cboRevisao.Text = "1";
            if (optMultiChatBots.Checked)
            {
                this.Text = "Multi ChatBot";
                cboRevisao.Text = "1";
            }
        }

        /// <summary>
        /// The flag is copied to waSenderForm only on a mouse click. A change to Checked made from
        /// code, or any change that raises no MouseClick, leaves multiChatBot as it was.
        /// </summary>
        private void optMultiChatBots_MouseClick(object sender, MouseEventArgs e)
        {
            waSenderForm.multiChatBot = optMultiChatBots.Checked;
        }

        private void dgIdTabRobo_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            QtdChkEscolherContas();
        }

        private void dgIdTabRobo_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            QtdChkEscolherContas();
        }

        /// <summary>
        /// Builds the account checkbox label from the EscolherContas text followed by the row
        /// count. For example, three rows gives the text followed by " ( 3 )". With zero rows the
        /// count is dropped and only the plain text shows. cboRevisao is set to 1 in every case,
        /// and if anything throws, the label falls back to the plain text.
        /// </summary>
        private void QtdChkEscolherContas()
        {
            try
            {
                chkEscolherContas.Text = WASender.Strings.EscolherContas + " ( " + dgIdTabRobo.RowCount.ToString() + " )";
                cboRevisao.Text = "1";

                if (dgIdTabRobo.RowCount == 0)
                {
                    chkEscolherContas.Text = WASender.Strings.EscolherContas;
                    cboRevisao.Text = "1";

                }
                if (dgIdTabRobo.RowCount == 1)
                {
                    cboRevisao.Text = "1";
                }



            }
            catch (Exception)
            {

                chkEscolherContas.Text = WASender.Strings.EscolherContas;
            }
        }

        /// <summary>
        /// Maximises this form first and then asks for confirmation. Only an OK result starts
        /// another bot through waSenderForm.AbrirRobo; Cancel or closing the dialog does nothing
        /// further.
        /// </summary>
        private void btnChatBot_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Maximized;
            MaterialDialog md = new MaterialDialog(this, WASender.Strings.ChatBot, WASender.Strings.EstaAbrindoUmOutroChatBot, WASender.Strings.Continuar, true, WASender.Strings.Cancel);
            DialogResult con = md.ShowDialog(this);
            if (con == DialogResult.OK)
            {
                waSenderForm.AbrirRobo();

            }
        }

        private void gridRulesets7_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Releases the components container only when disposing is true and the container exists,
        /// then lets MaterialForm dispose everything else. The null check matters because
        /// components stays null when the designer created no components.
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
