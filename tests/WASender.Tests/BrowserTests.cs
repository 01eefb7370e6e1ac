using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WASender.Tests
{
    // Behind the licence: the main window is built directly, on the page's UI thread.
    [Collection("page"), Trait("run", "page")]
    public class BrowserTests
    {
        private readonly ChatPage page;

        public BrowserTests(PageFixture fixture) { page = fixture.Page; }

        /// <summary>
        /// Polls on the UI thread up to 120 times, 500 ms apart (about a minute); on timeout it
        /// returns quietly and the next assertion fails.
        /// </summary>
        private static void WaitFor(Func<bool> condition, ChatPage page)
        {
            for (int i = 0; i < 120 && !page.Run(() => System.Threading.Tasks.Task.FromResult(condition())); i++)
                Thread.Sleep(500);
        }

        [Fact]
        public void OpenBrowser_FillsTheAccounts_AndImportsFillTheTargets()
        {
            // Config fields are static, so each test sets the page URL, with its account query,
            // and the script folder before building its form.
            Config.ChatUrl = new Uri(Path.Combine(page.Folder, "index.html")).AbsoluteUri + "?account=5511900000001";
            Config.ScriptFolder = page.Folder;
            var form = page.Run(() => System.Threading.Tasks.Task.FromResult(new WaSenderForm()));
            try
            {
                // With no browser open, the contact import must show the NenhumNavegadorAberto
                // notice and add no target.
                using (var boxes = new ModalBoxes(DialogResult.OK))
                {
                    page.Run(() => { Reflect.Call(form, "toolStripMenuItem32_Click", null, EventArgs.Empty); return System.Threading.Tasks.Task.FromResult(true); });
                    Assert.Contains(Strings.NenhumNavegadorAberto, boxes.All);
                }
                Assert.Equal(0, form.gridTargets.Rows.Count);

                page.Run(() => { form.Show(); Reflect.Call(form, "btnAbrirNavegador_Click", null, EventArgs.Empty); return System.Threading.Tasks.Task.FromResult(true); });
                WaitFor(() => form.dgIdTab.Rows.Count > 0, page);
                // Row 0 must hold index 1, the account name and, in column 5, the number given in
                // the URL's account query.
                Assert.Equal(new object[] { 1, "Conta Um", "5511900000001" }, page.Run(() => System.Threading.Tasks.Task.FromResult(
                    new[] { form.dgIdTab.Rows[0].Cells[0].Value, form.dgIdTab.Rows[0].Cells[1].Value, form.dgIdTab.Rows[0].Cells[5].Value })));
                Reflect.Call(form, "timerBolinhaVermelha_Tick", null, EventArgs.Empty);
                Assert.False(Reflect.Field<PictureBox>(form, "pictureBola").Visible);

                AssertImports(form, page);

                // Reopened, the browser lists each account once.
                page.Run(() => { Utils.waSenderBrowser.Close(); Reflect.Call(form, "btnAbrirNavegador_Click", null, EventArgs.Empty); return System.Threading.Tasks.Task.FromResult(true); });
                WaitFor(() => form.dgIdTab.Rows.Count > 0, page);
                // The extra wait lets any duplicate row arrive after the first, so the count of 1
                // checks for duplicates and not only for the first row.
                Thread.Sleep(1000);
                Assert.Equal(1, page.Run(() => System.Threading.Tasks.Task.FromResult(form.dgIdTab.Rows.Count)));
            }
            finally
            {
                // Runs even when an assertion fails, so no browser or form is left open for later
                // tests that share the page.
                page.Run(() => { Utils.waSenderBrowser?.Close(); form.Close(); return System.Threading.Tasks.Task.FromResult(true); });
            }
        }

        // The three imports; chats keep a group's full id and a contact's number.
        private static void AssertImports(WaSenderForm form, ChatPage page)
        {
            // Handlers 31, 32 and 33 must yield the group id, the contact number, and both; Except
            // only checks that the expected ids are present, so extra targets pass.
            foreach (var (item, expected) in new[] { ("toolStripMenuItem31_Click", new[] { "120363000000000001@g.us" }), ("toolStripMenuItem32_Click", new[] { "5511911112222" }),
                ("toolStripMenuItem33_Click", new[] { "5511911112222", "120363000000000001@g.us" }) })
            {
                // Clearing first stops rows from the previous import from satisfying the wait.
                page.Run(() => { form.gridTargets.Rows.Clear(); Reflect.Call(form, item, null, EventArgs.Empty); return System.Threading.Tasks.Task.FromResult(true); });
                WaitFor(() => form.gridTargets.Rows.Count > 0, page);
                var targets = page.Run(() => System.Threading.Tasks.Task.FromResult(form.gridTargets.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToList()));
                Assert.Empty(expected.Except(targets));
            }
        }

        [Fact]
        public void ChromeMode_StartsWithTheSettings_OrShowsWhyNot()
        {
            Config.ChatUrl = new Uri(Path.Combine(page.Folder, "index.html")).AbsoluteUri + "?account=5511900000001";
            Config.ScriptFolder = page.Folder;
            var form = page.Run(() => System.Threading.Tasks.Task.FromResult(new WaSenderForm()));
            form.generalSettingsModel.browserType = 1;
            try
            {
                // A folder without a driver must give the Aviso notice, possibly after a delay,
                // and leave driver null.
                Config.ChromeDriverFolder = "/nonexistent";
                using (var boxes = new ModalBoxes())
                {
                    page.Run(() => { Reflect.Call(form, "btnAbrirNavegador_Click", null, EventArgs.Empty); return System.Threading.Tasks.Task.FromResult(true); });
                    WaitFor(() => boxes.Texts.Count > 0, page);
                    Assert.Contains(Strings.Aviso, boxes.All);
                }
                Assert.Null(form.driver);

                Config.ChromeDriverFolder = "/usr/bin";
                Config.ChromeBinary = "/usr/bin/chromium";
                page.Run(() => { Reflect.Call(form, "btnAbrirNavegador_Click", null, EventArgs.Empty); return System.Threading.Tasks.Task.FromResult(true); });
                AssertImports(form, page);
            }
            finally
            {
                page.Run(() => { form.driver?.Quit(); form.Close(); return System.Threading.Tasks.Task.FromResult(true); });
            }
        }
    }
}
