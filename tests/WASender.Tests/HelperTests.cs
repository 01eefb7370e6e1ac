/*
 * Runs the page helpers against one shared ChatPage that PageFixture supplies through the xUnit
 * collection "page", so every class in that collection uses the same page and runs one after
 * another, never alongside the others. Each test calls a helper either through page.Run, which
 * takes a task-returning function, or from a pool thread with Task.Run. It then reads the page
 * back with page.Eval, whose answers come back as JSON text, so a string arrives quoted. Tests
 * that change the account data put it back afterwards, so later tests see the same contacts, chats
 * and groups.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using WaSender;
using Xunit;

namespace WASender.Tests
{
    /// <summary>
    /// xUnit creates this once for the whole collection and disposes it after the collection's last
    /// test, which disposes the page.
    /// </summary>
    public class PageFixture : IDisposable
    {
        public readonly ChatPage Page = new ChatPage();
        public void Dispose() => Page.Dispose();
    }

    /// <summary>One stand-in page for all the helper tests: Mono runs one extra UI thread well.</summary>
    [CollectionDefinition("page")]
    public class PageCollection : ICollectionFixture<PageFixture> { }

    /// <summary>
    /// The run=page trait lets a test run pick out or skip every class that needs the page.
    /// </summary>
    [Collection("page"), Trait("run", "page")]
    public class WebViewHelperTests
    {
        private readonly ChatPage page;

        public WebViewHelperTests(PageFixture fixture) { page = fixture.Page; }

        [Fact]
        public void Readiness_PageSignedIn_AndWppInjectedAndReady()
        {
            // Both readiness checks go through page.Run, and the Eval confirms that WPP exists in
            // the page's global scope; typeof's answer comes back JSON-quoted.
            Assert.True(page.Run(() => WPPHelperPort.isWaInited(page.Web)));
            Assert.True(page.Run(() => WPPHelperPort.IsWPPReadyAsync(page.Web)));
            Assert.Equal("\"object\"", page.Eval("typeof WPP"));
        }

        [Fact]
        public void ReadContactsChatsAndGroups_FromTheAccount()
        {
            // The extra contact is pushed just before the read and popped straight after it,
            // before any assert, so a failing assert cannot leave it in the shared account.
            page.Eval("WA_ACCOUNT.contacts.push({ number: '5531955556666', name: 'Caio', lid: '201234567890123' })");
            var contacts = page.Run(() => WPPHelperPort.getMyContacts(page.Web));
            page.Eval("WA_ACCOUNT.contacts.pop()");
            Assert.Contains(contacts, c => c.Number == "5511911112222" && c.Name == "Ana");
            // A contact known by its LID comes with its resolved number.
            Assert.Contains(contacts, c => c.Number == "5531955556666" && c.Name == "Caio");
            var chats = page.Run(() => WPPHelperPort.getAllChats(page.Web));
            Assert.Contains(chats, c => c.Name == "Vendas");
            var groups = page.Run(() => WPPHelperPort.getMyGroups(page.Web));
            Assert.Contains(groups, g => g.GroupName == "Avisos");
            Assert.Equal("120363000000000001@g.us", groups.Single(g => g.GroupName == "Vendas").GroupId);
        }

        [Fact]
        public void InjectScript_AnswersPlainAndAwaitedScripts_FromAWorkerThread()
        {
            // injectScript returns an object; the string casts show that both a plain expression
            // and an awaited one come back as bare text, not JSON-quoted.
            Assert.Equal("5", page.Run(async () => (string)await InjectJavaScript.injectScript("2 + 3", page.Web)));
            Assert.Equal("Conta Um", page.Run(async () => (string)await InjectJavaScript.injectScript("await WPP.profile.getMyProfileInfo().then(p => p.name)", page.Web)));
            // No page.Run wraps this call, so the helper starts on a pool thread, and .Result
            // blocks the test until the answer arrives.
            var fromWorker = Task.Run(() => InjectJavaScript.injectScript("await Promise.resolve(WA_ACCOUNT.number)", page.Web)).Result;
            Assert.Equal("5511900000001", fromWorker);
            // A value that is no promise, and a throw, answer too.
            Assert.Equal("5", page.Run(async () => (string)await InjectJavaScript.injectScript("await 5", page.Web)));
            Assert.Contains("falhou", page.Run(async () => (string)await InjectJavaScript.injectScript("await (() => { throw new Error('falhou'); })()", page.Web)));
            // The function text and its argument go in separately: 21 given to x => x * 2 yields
            // 42.
            Assert.Equal("42", page.Run(async () => (string)await InjectJavaScript.ExecuteJavaScriptFunction(page.Web, "x => x * 2", "21")));
        }

        [Fact]
        public void ExecuteScriptOnUiAsync_RunsOnTheControlThreadFromAnyThread()
        {
            // The call starts on a pool thread, yet the answer is JSON text, hence the quoted
            // name.
            var answer = Task.Run(() => Utils.ExecuteScriptOnUiAsync(page.Web, "WA_ACCOUNT.name")).Result;
            Assert.Equal("\"Conta Um\"", answer);
        }
    }
}

namespace WASender.Tests
{
    [Collection("page"), Trait("run", "page")]
    public class MultiInstanceHelperTests
    {
        private readonly ChatPage page;

        public MultiInstanceHelperTests(PageFixture fixture) { page = fixture.Page; }

        [Fact]
        public void InjectSendContactsAndChats_ThroughTheWapiScript()
        {
            // InjectWapi takes the page's folder and answers the text "true" once the script is
            // in.
            Assert.Equal("true", page.Run(() => WaMultiInsnace.WPPHelper.InjectWapi(page.Web, page.Folder)));
            System.Threading.Thread.Sleep(500);
            Assert.True(page.Run(() => WaMultiInsnace.WPPHelper.isWaInited(page.Web)));
            Assert.True(page.Run(() => WaMultiInsnace.WPPHelper.isWPPinjected(page.Web)));
            // SendDirectMessage is wrapped to hand back a completed task, so nothing here waits on
            // the send; the sleep around it gives the page time to append the message before the
            // last body is read.
            page.Run(() => { WaMultiInsnace.WPPHelper.SendDirectMessage(page.Web, "5511911112222", "Via WAPI"); return Task.FromResult(true); });
            System.Threading.Thread.Sleep(500);
            Assert.Equal("\"Via WAPI\"", page.Eval("WA_ACCOUNT.chats.find(c => c.id === '5511911112222@c.us').messages.slice(-1)[0].body"));
            Assert.Contains(page.Run(() => WaMultiInsnace.WPPHelper.getMyContacts(page.Web)), c => c.Number == "5511911112222" && c.Name == "Ana");
            Assert.Contains(page.Run(() => WaMultiInsnace.WPPHelper.getAllChats(page.Web)), c => c.Number == "120363000000000001");
            // An account with no saved contacts and no chats gets empty lists.
            page.Eval("window.kept = [WA_ACCOUNT.contacts, WA_ACCOUNT.chats]; WA_ACCOUNT.contacts = []; WA_ACCOUNT.chats = []");
            // The lists were saved in window.kept, and finally restores them, so the shared
            // account gets them back even when an Empty check fails.
            try
            {
                Assert.Empty(page.Run(() => WaMultiInsnace.WPPHelper.getMyContacts(page.Web)));
                Assert.Empty(page.Run(() => WaMultiInsnace.WPPHelper.getAllChats(page.Web)));
            }
            finally { page.Eval("[WA_ACCOUNT.contacts, WA_ACCOUNT.chats] = window.kept"); }
        }
    }
}
