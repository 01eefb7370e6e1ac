/*
 * Tests the chatbot window WaAutoReplyForm, built directly on a new WaSenderForm for each test and
 * shown so control states are live. Private controls and handlers are reached through Reflect, and
 * modal windows are answered by ModalBoxes. Exclusion saves are checked by counting rows in the
 * ListaExclusaoChatBot table over BDExclusaoRun's SQLite connection.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WaAutoReplyBot;
using WASender.zBD;
using Xunit;

namespace WASender.Tests
{
    // Behind the licence: the window is built directly.
    public class WaAutoReplyFormTests : IDisposable
    {
        private readonly WaSenderForm main = new WaSenderForm();
        private readonly WaAutoReplyForm bot;

        public WaAutoReplyFormTests()
        {
            bot = new WaAutoReplyForm(main);
            bot.Show();
        }

        public void Dispose()
        {
            bot.Dispose();
            main.Dispose();
        }

        private T Get<T>(string name) => Reflect.Field<T>(bot, name);

        /// <summary>
        /// Counts blocked rows (Bloquear = 1) stored for the phone number.
        /// </summary>
        private static long Saved(string number)
        {
            using (var conexao = BDExclusaoRun.AbrirConexao())
            using (var cmd = new SQLiteCommand("SELECT COUNT(*) FROM ListaExclusaoChatBot WHERE Telefone = @t AND Bloquear = 1", conexao))
            {
                cmd.Parameters.AddWithValue("@t", number);
                return (long)cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void ExclusionOption_EnablesItsSubOptions_AndSavesOnlyWhileOn()
        {
            var opt = Get<CheckBox>("optExclusao");
            opt.Checked = true;
            Assert.True(Get<CheckBox>("optNaoResponderLista").Enabled);
            Assert.True(Get<CheckBox>("optNaoResponderListaBloqueados").Enabled);

            // A number built from the clock ticks is new on every run, so rows left in the shared
            // database by earlier runs cannot raise the count.
            string number = "55" + DateTime.Now.Ticks;
            // With the option on, one call stores one row and raises qtdExclusao to 1.
            Reflect.Call(bot, "GuardarExclusao", true, number, "Ana");
            Assert.Equal(1, Saved(number));
            Assert.Equal(1, bot.qtdExclusao);

            opt.Checked = false;
            Assert.False(Get<CheckBox>("optNaoResponderLista").Enabled);
            // With the option off, the same call neither stores nor counts: both stay at 1.
            Reflect.Call(bot, "GuardarExclusao", true, number, "Ana");
            Assert.Equal(1, Saved(number));
            Assert.Equal(1, bot.qtdExclusao);
        }

        [Fact]
        public void AccountLabel_CountsTheBotAccounts()
        {
            // Adding rows updates the label; two rows give EscolherContas followed by " ( 2 )",
            // and clearing removes the count.
            bot.dgIdTabRobo.Rows.Add("1", "Conta 1");
            bot.dgIdTabRobo.Rows.Add("2", "Conta 2");
            Assert.Equal(Strings.EscolherContas + " ( 2 )", Get<CheckBox>("chkEscolherContas").Text);
            bot.dgIdTabRobo.Rows.Clear();
            Assert.Equal(Strings.EscolherContas, Get<CheckBox>("chkEscolherContas").Text);
        }

        [Fact]
        public void MultiMode_ShowsAnotherChatbotButton_AndSwitchesTheTitle()
        {
            var opt = Get<CheckBox>("optMultiChatBots");
            opt.Checked = true;
            // Checked is set first, then the mouse-click handler runs, as a real click would
            // follow.
            Reflect.Call(bot, "optMultiChatBots_MouseClick", null, null);
            Assert.True(Get<Button>("btnChatBot").Visible);
            Assert.Equal("Multi ChatBot", bot.Text);
            Assert.True(main.multiChatBot);

            // The handler opens a second chatbot window, and any box it raises is answered OK;
            // extra windows are then closed so later tests start with one.
            using (new ModalBoxes(DialogResult.OK))
                Reflect.Call(bot, "btnChatBot_Click", null, EventArgs.Empty);
            Assert.Equal(2, Application.OpenForms.OfType<WaAutoReplyForm>().Count());
            Application.OpenForms.OfType<WaAutoReplyForm>().Where(f => f != bot).ToList().ForEach(f => f.Close());

            // Unchecking hides the button and restores the ChatBot title.
            opt.Checked = false;
            Assert.False(Get<Button>("btnChatBot").Visible);
            Assert.Equal("ChatBot", bot.Text);
        }

        [Fact]
        public void ClearBotCache_DeletesTheBotProfileFolder()
        {
            string folder = Config.GetChromeProfileFolderBot();
            // The bot profile folder gets a file inside, so the handler has to remove a non-empty
            // tree.
            Directory.CreateDirectory(Path.Combine(folder, "Default"));
            File.WriteAllText(Path.Combine(folder, "Default", "Cookies"), "x");
            Reflect.Call(bot, "btnCacheBot_Click", null, EventArgs.Empty);
            Assert.False(Directory.Exists(folder));
            // A label starting with Strings.Feito reports the deletion.
            Assert.Contains(bot.Controls.OfType<Label>(), l => l.Text.StartsWith(Strings.Feito));
        }

        [Fact]
        public void RunHistory_OpensFromTheMenu()
        {
            using (var boxes = new ModalBoxes(DialogResult.OK))
            {
                // The history window opens as a modal whose recorded text includes Histórico.
                Reflect.Call(bot, "toolStripMenuItem6_Click", null, EventArgs.Empty);
                Assert.Contains("Histórico", boxes.All);
            }
        }
    }
}
