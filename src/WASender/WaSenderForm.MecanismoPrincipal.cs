/*
 * Handles the attachment menu and related buttons of the main sender form. Menu items either open
 * a dialog (contact, location) that later calls back into receiveContactMessage or
 * RecievLocationData, or hand the currently selected grid and a type constant to
 * Utils.selectFileForMessage. Each attachment becomes a row in the grid returned by
 * getSelectedDataGridView, with the type in the first cell and a pipe-joined summary in the
 * second. Other handlers open the warm-up, group-joining and scheduling tools, import targets into
 * gridTargets, blink a browser indicator from a timer and silence an alert sound.
 */
using WaAutoReplyBot;
using WASender.Models;
using WASender.zClasses;
using MaterialSkin.Controls;
using System;
using System.Windows.Forms;


namespace WASender
{
    public partial class WaSenderForm : MyMaterialPopOp
    {

        /// <summary>
        /// Rebuilds the menu labels each time the menu opens, so the localized Strings values and
        /// the accepted format hints are read at that moment.
        /// </summary>
        private void contextMenuAnexos_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            toolStripMenuItem11.Text = Strings.Files + " ( MP4 | OGG | DOC | *.* )";
            videoNoteToolStripMenuItem.Text = Strings.EnviarVideoBolha + " ( MP4 )";
            contactToolStripMenuItem.Text = Strings.AnexarContato + " ( vCard )";
            toolStripMenuItem29.Text = Strings.FotoComoFigurinha;
            audioRecordingToolStripMenuItem.Text = Strings.ComoAudioGravadoNaHora + " ( OGG | MP3 )";
            toolStripMenuItem30.Text = Strings.Localizacao;
        }

        private void contactToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // RunVcard receives this form so it can call receiveContactMessage with the chosen
            // contact; the using block disposes the dialog after it closes.
            using (var form = new RunVcard(this))
            {
                form.ShowDialog();
            }
        }

        private void videoNoteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utils.selectFileForMessage(getSelectedDataGridView(),StaticMethods.videoNote);
        }

        /// <summary>
        /// Prefixes tel with the wa.me link base and inserts the result into the message text
        /// through ColocarEmojiTexto.
        /// </summary>
        public void receiveWaMeMessage(string tel)
        {
            ColocarEmojiTexto("https://wa.me/" + tel);
        }

        /// <summary>
        /// Adds a contact row to the selected grid, whose second cell holds name and number joined
        /// by " | ", so "Ana" and "123" give "Ana | 123".
        /// </summary>
        public void receiveContactMessage(string nome,string tel) {
            DataGridView dataGridView = getSelectedDataGridView();

            var valueDuplicate = false;
            // Compares the second cell of every existing row against that same joined text. On the
            // first match the dialog is shown once; an OK result leaves the grid unchanged, and
            // any other result breaks out of the loop so the row is still added.
            foreach(DataGridViewRow linha in dataGridView.Rows)
            {
              if(linha.Cells[1].Value.ToString() == nome + " | " + tel)
                {
                    valueDuplicate = true;
                    var mDg = new MaterialDialog(this, Strings.Aviso, Strings.DuplicateValue, Strings.Cancel, true, Strings.Continuar);
                    var resMd = mDg.ShowDialog(this);
                    if (resMd == DialogResult.OK)
                    {
                        return;
                    }
                }
              if (valueDuplicate)
                {
                    break;
                }
            }

            // Columns are the type constant, the display text, an empty third cell and false in
            // the fourth.
            dataGridView.Rows.Add(StaticMethods.contact, nome + " | " + tel,"",false);
             

            var _vCard = new ContactMessageModel();

            _vCard.name = nome;
            _vCard.number = tel;

            
            FilesModel newFileModel = new FilesModel();

            newFileModel.Id = Guid.NewGuid().ToString();
            newFileModel.type = StaticMethods.contact ;
            newFileModel.contactMessageModel = _vCard;

        }


     

        private void dataGridView1_CellContentClick_1(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void btnVersao_Click(object sender, EventArgs e)
        {
   
            // The version window is built from the licence code held in ActivateVar.codigoLicenca.
            using (var form = new Versao(ActivateVar.codigoLicenca))
            {
                form.ShowDialog();
                form.Close();

            }
        }


        private void audioRecordingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utils.selectFileForMessage(getSelectedDataGridView(), StaticMethods.audio);
        }

        private void toolStripMenuItem29_Click(object sender, EventArgs e)
        {
            Utils.selectFileForMessage(getSelectedDataGridView(), StaticMethods.sticker);
        }

        private void toolStripMenuItem30_Click(object sender, EventArgs e)
        {
            // AddLocation gets this form so it can return its fields through RecievLocationData.
            using (var form = new AddLocation(this))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Stores five values in one cell joined by " | ", always in the order latitude, longitude,
        /// name, address, URL, so the position of each part is what identifies it.
        /// </summary>
        public void RecievLocationData(string Lat,string Log,string Nom,string End,string URL)
        {
   
            DataGridView dataGridView = getSelectedDataGridView();

       
            dataGridView.Rows.Add(StaticMethods.location, Lat + " | " + Log + " | " + Nom + " | " + End + " | " + URL, "",false);


            var _Location = new LocationMessageModel();

            _Location.lat = Lat;
            _Location.lng = Log;
            _Location.name = Nom ;
            _Location.address = End;
            _Location.url = URL;

            FilesModel newFileModel = new FilesModel();

            newFileModel.Id = Guid.NewGuid().ToString();
            newFileModel.type = StaticMethods.location;
            newFileModel.locationMessageModel = _Location;

        }

        /// <summary>
        /// Hides the indicator when settings are not loaded or browserType is 1. Otherwise it
        /// blinks through RunVar.PiscarPicture while Utils.waSenderBrowser is null and is hidden
        /// once a browser object exists.
        /// </summary>
        private void timerBolinhaVermelha_Tick(object sender, EventArgs e)
        {
            if (generalSettingsModel == null) {
                pictureBola.Visible = false;
                return;
            }
            if (generalSettingsModel.browserType == 1)
            {
                pictureBola.Visible = false;
                return;
            }
            if (Utils.waSenderBrowser == null)
            {
                RunVar.PiscarPicture(pictureBola);
            }
            else
            {
                pictureBola.Visible = false;
            }
        }

        /// <summary>
        /// Hides the button before stopping simpleSound, so the button disappears even if Stop
        /// throws; any exception is ignored.
        /// </summary>
        private void materialButton53_Click(object sender, EventArgs e)
        {
            try {
                materialButton53.Visible = false;
                simpleSound.Stop();
            }   catch(Exception) {       }

        }

        private void tabMain_MouseClick(object sender, MouseEventArgs e)
        {
 
        }

        private void materialButton55_Click(object sender, EventArgs e)
        {
            AbrirAquecedorGrupos();
        }

        private void materialButton56_Click(object sender, EventArgs e)
        {
            AbrirAquecedor();
        }

        private void materialButton54_Click(object sender, EventArgs e)
        {
            EntrarGruposInternet();
        }

        private void materialButton57_Click(object sender, EventArgs e)
        {
            AbrirAgendamento();
        }

        private void toolStripMenuItem31_Click(object sender, EventArgs e)
        {
            // The three import items differ only in the source key passed to PuxarDosMeusContatos,
            // which is "MeusGrupos", "MeusContatos" or "MeusBatePapos", and each one fills
            // gridTargets.
            ObterContatos.PuxarDosMeusContatos(gridTargets, this, "MeusGrupos", true);
        }

        private void toolStripMenuItem32_Click(object sender, EventArgs e)
        {
            ObterContatos.PuxarDosMeusContatos(gridTargets, this, "MeusContatos", true);

        }

        private void toolStripMenuItem33_Click(object sender, EventArgs e)
        {
            ObterContatos.PuxarDosMeusContatos(gridTargets, this, "MeusBatePapos", true);
        }

        private void lblSaudacao_Click(object sender, EventArgs e)
        {

        }

        private void materialButton58_Click(object sender, EventArgs e)
        {
            // Explains the two multi-message modes: sending all messages to each number, or
            // rotating them at random. It also notes that the option is disabled when only one
            // message is entered.
            MessageBox.Show(Strings.SendAllMessagestoeachnumber + 
                "\n2) " +
                Strings.RotateMessages + " " + Strings.Randomly + "\n" + Strings.Thisfieldstasdesabledifyouenteredonlyonemessage, Strings.MultiMessagingMode, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

        }

        /// <summary>
        /// Releases the designer components only on an explicit dispose, then lets the base form
        /// release its own resources.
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
