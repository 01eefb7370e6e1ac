/*
 * Tests the main window WaSenderForm, built directly for each test. The attachment menu's handlers
 * for files, contacts and locations must add typed rows to the selected grid. The file also checks
 * wa.me link insertion, the red-dot timer, the version box, the alert button, opening a chatbot,
 * and start-up without a licence. Dialogs raised by handlers are answered by ModalBoxes, whose
 * Fill fills and submits them before the watcher closes them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WASender.Tests
{
    // Behind the licence: the window is built directly.
    public class WaSenderFormTests : IDisposable
    {
        private readonly WaSenderForm form = new WaSenderForm();

        public void Dispose() => form.Dispose();

        /// <summary>
        /// The grid the attachment handlers fill is whichever one the form reports as selected.
        /// </summary>
        private DataGridView Grid => form.getSelectedDataGridView();

        /// <summary>
        /// Fills the dialog's direct TextBoxes in Controls order, then presses its accept button;
        /// the watcher's close afterwards meets an already accepted dialog.
        /// </summary>
        private static void FillFields(Form dialog, params string[] values)
        {
            var boxes = dialog.Controls.OfType<TextBox>().ToArray();
            for (int i = 0; i < values.Length; i++)
                boxes[i].Text = values[i];
            dialog.AcceptButton.PerformClick();
        }

        [Fact]
        public void AttachmentMenu_LabelsAndFileKindsAddTheirRows()
        {
            // The menu's Opening handler sets the item labels checked next.
            Reflect.Call(form, "contextMenuAnexos_Opening", null, new System.ComponentModel.CancelEventArgs());
            Assert.StartsWith(Strings.Files, Reflect.Field<ToolStripMenuItem>(form, "toolStripMenuItem11").Text);
            Assert.Equal(Strings.Localizacao, Reflect.Field<ToolStripMenuItem>(form, "toolStripMenuItem30").Text);

            string file = Path.GetTempFileName();
            // Pairs each handler with the kind constant its row must carry.
            var kinds = new[] { ("toolStripMenuItem11_Click", StaticMethods.file), ("videoNoteToolStripMenuItem_Click", StaticMethods.videoNote),
                ("audioRecordingToolStripMenuItem_Click", StaticMethods.audio), ("toolStripMenuItem29_Click", StaticMethods.sticker) };
            // Each handler opens a file dialog, and Fill picks the temporary file in it.
            using (var boxes = new ModalBoxes(DialogResult.OK) { Fill = dialog => SelectFile(dialog, file) })
                foreach (var (handler, _) in kinds)
                    Reflect.Call(form, handler, null, EventArgs.Empty);
            // Rows follow the handler order, with column 0 the kind constant and column 1 the
            // chosen path.
            Assert.Equal(kinds.Select(k => k.Item2), Grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
            Assert.All(Grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(file, r.Cells[1].Value));
        }

        private static void SelectFile(Form dialog, string file)
        {
            // Mono's file dialog: the second combo box is the file name, then Open.
            AllControls(dialog).OfType<ComboBox>().ElementAt(1).Text = file;
            AllControls(dialog).OfType<Button>().First(b => b.Text == "Open").PerformClick();
        }

        private static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

        [Fact]
        public void ContactCard_AddsARow_AndADuplicateAskedOkLeavesTheGrid()
        {
            // The contact dialog gets the name, then the number, giving the row value "Ana |
            // 5511999990000".
            using (new ModalBoxes(DialogResult.OK) { Fill = d => FillFields(d, "Ana", "5511999990000") })
                Reflect.Call(form, "contactToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal(1, Grid.Rows.Count);
            Assert.Equal(StaticMethods.contact, Grid.Rows[0].Cells[0].Value);
            Assert.Equal("Ana | 5511999990000", Grid.Rows[0].Cells[1].Value);

            // Sending the same contact again raises the DuplicateValue box: OK leaves the grid at
            // one row, while Cancel adds a second.
            using (var boxes = new ModalBoxes(DialogResult.OK))
            {
                form.receiveContactMessage("Ana", "5511999990000");
                Assert.Contains(Strings.DuplicateValue, boxes.All);
            }
            Assert.Equal(1, Grid.Rows.Count);
            using (new ModalBoxes(DialogResult.Cancel))
                form.receiveContactMessage("Ana", "5511999990000");
            Assert.Equal(2, Grid.Rows.Count);
        }

        [Fact]
        public void Location_KeepsLatLngNameAddressUrlOrder()
        {
            // Latitude, longitude, name, address and URL are kept in that order, joined by " | ".
            using (new ModalBoxes(DialogResult.OK) { Fill = d => FillFields(d, "-23.5", "-46.6", "Loja", "Rua A, 1", "http://127.0.0.1/m") })
                Reflect.Call(form, "toolStripMenuItem30_Click", null, EventArgs.Empty);
            Assert.Equal(StaticMethods.location, Grid.Rows[0].Cells[0].Value);
            Assert.Equal("-23.5 | -46.6 | Loja | Rua A, 1 | http://127.0.0.1/m", Grid.Rows[0].Cells[1].Value);
        }

        [Fact]
        public void WaMeLink_IsInsertedAtTheCaret()
        {
            var txt = Reflect.Field<TextBox>(form, "txtMessage1");
            txt.Text = "Fale: ";
            // The caret sits at the end, so the link goes after the existing text.
            txt.SelectionStart = txt.Text.Length;
            form.receiveWaMeMessage("5511988887777");
            Assert.Equal("Fale: https://wa.me/5511988887777", txt.Text);
        }

        [Fact]
        public void RedDot_BlinksWithoutBrowser_AndHidesInChromeMode()
        {
            form.Show();
            var bola = Reflect.Field<PictureBox>(form, "pictureBola");
            bool before = bola.Visible;
            // Each tick flips the dot, so two ticks bring back the first state.
            Reflect.Call(form, "timerBolinhaVermelha_Tick", null, EventArgs.Empty);
            Assert.NotEqual(before, bola.Visible);
            Reflect.Call(form, "timerBolinhaVermelha_Tick", null, EventArgs.Empty);
            Assert.Equal(before, bola.Visible);

            // With browserType set to 1, a tick hides the dot even when it is visible.
            form.generalSettingsModel.browserType = 1;
            bola.Visible = true;
            Reflect.Call(form, "timerBolinhaVermelha_Tick", null, EventArgs.Empty);
            Assert.False(bola.Visible);
        }

        [Fact]
        public void Version_ShowsTheVersionAndLicenceCode()
        {
            // The licence code is set statically before the box opens, so the box must show it
            // beside Config.AppVersion.
            ActivateVar.codigoLicenca = "COD-42";
            using (var boxes = new ModalBoxes(DialogResult.OK))
            {
                Reflect.Call(form, "btnVersao_Click", null, EventArgs.Empty);
                Assert.Contains(Config.AppVersion, boxes.All);
                Assert.Contains("COD-42", boxes.All);
            }
        }

        [Fact]
        public void StopAlertSound_HidesItsButton()
        {
            form.Show();
            var button = Reflect.Field<Button>(form, "materialButton53");
            button.Visible = true;
            Reflect.Call(form, "materialButton53_Click", null, EventArgs.Empty);
            Assert.False(button.Visible);
        }

        [Fact]
        public void AbrirRobo_OpensAChatbotWindow()
        {
            form.AbrirRobo();
            // Last picks the most recently opened chatbot window.
            var robo = Application.OpenForms.OfType<WaAutoReplyBot.WaAutoReplyForm>().Last();
            Assert.True(robo.Visible);
            robo.Close();
        }
    }

    public class StartTests
    {
        [Fact]
        public void Start_WithoutLicence_AsksForActivationAndNeverOpensTheWindow()
        {
            // The licence file is removed so start-up finds none.
            if (File.Exists(LicenseConstants.licenseFilePath))
                File.Delete(LicenseConstants.licenseFilePath);
            using (var boxes = new ModalBoxes(DialogResult.Cancel))
            {
                // Main returns once the activation box, answered Cancel, closes, and the main
                // window must never have been opened.
                Program.Main();
                Assert.Contains("Ativação", boxes.All);
            }
            Assert.Empty(Application.OpenForms.OfType<WaSenderForm>());
        }
    }
}
