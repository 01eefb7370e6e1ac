/*
 * The main window: the message tabs with their attachment grids, the targets, the accounts of
 * the open browser, and the buttons that open the program's tools.
 */
using System;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using Newtonsoft.Json;
using OpenQA.Selenium.Chrome;
using WaAutoReplyBot;
using WASender.Models;

namespace WASender
{
    public partial class WaSenderForm
    {
        /// <summary>
        /// Filled in the constructor only when GeneralSettings.json exists. Otherwise it stays
        /// null, so btnAbrirNavegador_Click reads browserType through ?. and takes the
        /// embedded-browser branch.
        /// </summary>
        public GeneralSettingsModel generalSettingsModel;
        public SoundPlayer simpleSound = new SoundPlayer();
        public bool multiChatBot;

        public WaSenderForm()
        {
            InitializeComponent();
            // The file is looked up in the application's base directory rather than the working
            // directory, so where the program is started from does not matter.
            string settingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GeneralSettings.json");
            if (File.Exists(settingsFile))
                generalSettingsModel = JsonConvert.DeserializeObject<GeneralSettingsModel>(File.ReadAllText(settingsFile));
        }

        /// <summary>The attachment grid of the selected message tab.</summary>
        public DataGridView getSelectedDataGridView()
        {
            // Takes the first DataGridView placed directly on the selected tab page. First throws
            // InvalidOperationException if that page has none.
            return tabMain.SelectedTab.Controls.OfType<DataGridView>().First();
        }

        /// <summary>The text of the selected message box.</summary>
        public string getSelectedMessage()
        {
            // Uses the same lookup as getSelectedDataGridView but for a TextBox, so the text and
            // the grid come from the same tab while the selection is unchanged.
            return tabMain.SelectedTab.Controls.OfType<TextBox>().First().Text;
        }

        private void btnEnviarGrupos_Click(object sender, EventArgs e)
        {
            new RunGroup(this).Show();
        }

        /// <summary>Inserts the text at the caret of the selected message box.</summary>
        public void ColocarEmojiTexto(string texto)
        {
            var txt = tabMain.SelectedTab.Controls.OfType<TextBox>().First();
            // Assigning Text moves the caret, so its position is saved first and restored after
            // the insert. For example, "Olá" with the caret at 1 and texto "X" gives "OXlá" with
            // the caret at 2. Any selected text is kept rather than replaced.
            int start = txt.SelectionStart;
            txt.Text = txt.Text.Insert(start, texto);
            txt.SelectionStart = start + texto.Length;
        }

        private void toolStripMenuItem11_Click(object sender, EventArgs e)
        {
            Utils.selectFileForMessage(getSelectedDataGridView(), StaticMethods.file);
        }

        private void btnAnexos_Click(object sender, EventArgs e)
        {
            // The menu drops down just under the button: offset 0 across and the button's height
            // down, relative to the button.
            contextMenuAnexos.Show(btnAnexos, 0, btnAnexos.Height);
        }

        private void btnImportar_Click(object sender, EventArgs e)
        {
            contextMenuImportar.Show(btnImportar, 0, btnImportar.Height);
        }

        /// <summary>Opens the browser with the accounts, or Chrome through Selenium when browserType is 1.</summary>
        private async void btnAbrirNavegador_Click(object sender, EventArgs e)
        {
            if (generalSettingsModel?.browserType == 1)
            {
                // A second click while Chrome is open does nothing. In this method, driver only
                // goes back to null in the catch below.
                if (driver != null)
                    return;
                try
                {
                    var service = Config.ChromeDriverFolder == "" ? ChromeDriverService.CreateDefaultService() : ChromeDriverService.CreateDefaultService(Config.ChromeDriverFolder);
                    var options = new ChromeOptions();
                    if (Config.ChromeBinary != "")
                        options.BinaryLocation = Config.ChromeBinary;
                    // A fixed user-data-dir keeps Chrome's profile, including its logged-in
                    // session, from one run to the next.
                    options.AddArgument("--user-data-dir=" + Config.GetChromeProfileFolder());
                    // Chromium refuses its sandbox to the root user.
                    if (Environment.UserName == "root")
                        options.AddArgument("--no-sandbox");
                    driver = new ChromeDriver(service, options);
                    driver.Navigate().GoToUrl(Config.ChatUrl);
                    // Polls once a second until the page reports ready. The await keeps the window
                    // responsive meanwhile, and the script is injected only after the loop ends.
                    while (!WAPIHelperPort.isWaInited(driver))
                        await System.Threading.Tasks.Task.Delay(1000);
                    WAPIHelperPort.injectWapi(driver, Config.ScriptFolder);
                }
                catch (Exception ex)
                {
                    // Any failure, including one during the wait or the injection, closes the
                    // half-started browser and clears driver so that the next click starts over.
                    driver?.Quit();
                    driver = null;
                    MessageBox.Show(this, ex.Message, Strings.Aviso);
                }
                return;
            }
            // One WaSenderBrowser is shared through Utils. The first click creates it, shows it
            // and awaits AdicionarConta; later clicks only bring it to the front.
            if (Utils.waSenderBrowser == null)
            {
                Utils.waSenderBrowser = new WaSenderBrowser(this);
                Utils.waSenderBrowser.Show();
                await Utils.waSenderBrowser.AdicionarConta();
            }
            else
                Utils.waSenderBrowser.Activate();
        }

        public void AbrirRobo()
        {
            new WaAutoReplyForm(this).Show();
        }

        public void AbrirAquecedor()
        {
            new Aquecedor(this).Show();
        }

        public void AbrirAquecedorGrupos()
        {
            new AquecedorGrupos(this).Show();
        }

        public void EntrarGruposInternet()
        {
            new EntrarGrupos(this).Show();
        }

        public void AbrirAgendamento()
        {
            new Agendamento(this).Show();
        }
    }
}
