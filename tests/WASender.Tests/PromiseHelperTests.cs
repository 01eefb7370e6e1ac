/*
 * Checks, against the shared page, that helpers whose page scripts settle as promises hand back
 * the settled value, and that sends, reads and changes reach the account data in the page. Each
 * test calls a helper through page.Run, or from a pool thread via OffUi or Task.Run, and then
 * reads the account back with page.Eval. HelperSlipTests check single helpers' answers in the same
 * way. WapiHelperTests instead drive a headless Chromium through Selenium: SeleniumFixture loads
 * index.html from a folder under Repo.Root and injects the WAPI script once for the whole class.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace WASender.Tests
{
    // Helpers whose page scripts are promises: their settled answers must come back.
    [Collection("page"), Trait("run", "page")]
    public class PromiseHelperTests
    {
        private readonly ChatPage page;

        public PromiseHelperTests(PageFixture fixture) { page = fixture.Page; }

        /// <summary>
        /// Builds a script that finds the chat by id, falls back to an object with no messages when
        /// the chat is missing, and takes one field of the last message. Eval returns that as JSON,
        /// so a body comes back quoted, and an absent message, or a field that is empty or zero,
        /// comes back as null because of the closing || null. The doubled braces are C# escapes
        /// that become single braces in the script. chatId and field are pasted into the script as
        /// they are, so they must not contain quotes.
        /// </summary>
        private string LastMessage(string chatId, string field = "body") =>
            page.Eval($"(WA_ACCOUNT.chats.find(c => c.id === '{chatId}') || {{messages: []}}).messages.slice(-1).map(m => m.{field})[0] || null");

        /// <summary>
        /// Runs the call on a pool thread and blocks for its result, so the helper starts away from
        /// the test's thread without page.Run.
        /// </summary>
        private static T OffUi<T>(Func<T> call) => Task.Run(call).Result;

        [Fact]
        public void SendText_ToNumberAndGroup_ReportsAndAppends()
        {
            // The bool says whether the page accepted the send, and LastMessage then confirms that
            // the text was appended to that chat.
            Assert.True(page.Run(() => WPPHelperPort.SendMessageFull(page.Web, "5511911112222", 0, "Olá Ana")));
            Assert.Equal("\"Olá Ana\"", LastMessage("5511911112222@c.us"));
            Assert.True(page.Run(() => WPPHelperPort.SendMessageFullGroupRT(page.Web, "120363000000000001@g.us", 0, "Olá grupo")));
            Assert.Equal("\"Olá grupo\"", LastMessage("120363000000000001@g.us"));
            // Only admins may send to the announce group, and an unknown number is refused.
            Assert.False(page.Run(() => WPPHelperPort.SendMessageFullGroupRT(page.Web, "120363000000000002@g.us", 0, "x")));
            Assert.False(page.Run(() => WPPHelperPort.SendMessageFull(page.Web, "5599000000000", 0, "x")));
            // A group id without its suffix, sent with preview as a group.
            Task.Run(() => WPPHelperPort.sendTextMessageWithPreview(page.Web, "120363000000000001", "Com prévia", true)).Wait();
            // The id was passed bare with the group flag set, and the message lands in the chat
            // whose id is that id plus @g.us.
            Assert.Equal("\"Com prévia\"", LastMessage("120363000000000001@g.us"));
            // The last argument becomes the quoted message id, which is read back through the
            // quotedMsg field.
            Assert.True(page.Run(() => WPPHelperPort.SendMessageFullWithReply(page.Web, "5511911112222@c.us", "Respondendo", "m1")));
            Assert.Equal("\"m1\"", LastMessage("5511911112222@c.us", "quotedMsg"));
        }

        [Fact]
        public void SendMediaLocationAndContactCard_ReportAndAppend()
        {
            // Most media helpers take the bare number, while LastMessage needs the full chat id,
            // and sendAudioFileSync is given the full id too.
            string to = "5521933334444", chat = to + "@c.us";
            // The media go as data URIs; afterwards only the message type is checked, not the
            // content.
            Assert.True(page.Run(() => WPPHelperPort.sendAudioFile(page.Web, to, "data:audio/ogg;base64,AAAA")));
            Assert.Equal("\"audio\"", LastMessage(chat, "type"));
            Assert.True(page.Run(() => WPPHelperPort.sendSticker(page.Web, to, "data:image/png;base64,AAAA")));
            Assert.Equal("\"sticker\"", LastMessage(chat, "type"));
            Assert.True(OffUi(() => WPPHelperPort.sendAudioFileSync(page.Web, chat, "data:audio/ogg;base64,AAAA")));
            Assert.True(page.Run(() => WPPHelperPort.SendLocationMessage(page.Web, to, "-23.5", "-46.6", "Loja", "Rua A", "http://127.0.0.1/")));
            Assert.Equal("\"location\"", LastMessage(chat, "type"));
            Assert.True(page.Run(() => WPPHelperPort.SendsendVCardContactMessage(page.Web, to, "5511911112222", "Ana")));
            Assert.Equal("\"vcard\"", LastMessage(chat, "type"));
            // The poll is an anonymous object with a name and options, and its name is read back
            // as pollName.
            Assert.True(page.Run(() => WPPHelperPort.sendCreatePollMessageToNumberSync(page.Web, to, new { name = "Entrega?", options = new object[] { "Sim" } })));
            Assert.Equal("\"Entrega?\"", LastMessage(chat, "pollName"));

            // An older group id, with a dash, stays whole.
            string antigo = "5511900000001-1500000000@g.us";
            // The old-style group is pushed for this test only; finally pops it and drops any chat
            // created for it, so later tests see the original groups. The pop relies on this group
            // still being the last one.
            page.Eval($"WA_ACCOUNT.groups.push({{ id: '{antigo}', subject: 'Antigo', participants: ['5511900000001'], admins: [], owner: '5511900000001' }})");
            try
            {
                // Sent from a pool thread and waited on, the message has to land in a chat whose
                // id is the dashed id unchanged.
                Task.Run(() => WPPHelperPort.SendVideoToGroup(page.Web, antigo, "data:video/mp4;base64,AAAA", "Vídeo")).Wait();
                Assert.Equal("\"Vídeo\"", LastMessage(antigo));
            }
            finally { page.Eval($"WA_ACCOUNT.groups.pop(); WA_ACCOUNT.chats = WA_ACCOUNT.chats.filter(c => c.id !== '{antigo}')"); }

            Task.Run(() => WPPHelperPort.sendCreatePollMessageToGroup(page.Web, "120363000000000001@g.us", new { name = "Reunião?", options = new object[] { "Sim", "Não" } })).Wait();
            // The poll name and its option names are read back as one JSON array, which checks
            // both and the option order.
            Assert.Equal("[\"Reunião?\",[\"Sim\",\"Não\"]]", page.Eval(
                "(m => [m.pollName, m.votes.map(v => v.name)])(WA_ACCOUNT.chats.find(c => c.id === '120363000000000001@g.us').messages.slice(-1)[0])"));
        }

        [Fact]
        public void ValidateNumbers_AndAccount()
        {
            // validateNumber answers 1 for a registered number and 0 for one that is not
            // registered.
            Assert.Equal(1, page.Run(() => WPPHelperPort.validateNumber(page.Web, "5531955556666")));
            Assert.Equal(0, page.Run(() => WPPHelperPort.validateNumber(page.Web, "5599000000000")));
            // validateNumber3 takes a list of ContactModel, and the answer keeps the input order,
            // so the flags read true and then false.
            var batch = page.Run(() => WPPHelperPort.validateNumber3(new System.Collections.Generic.List<Models.ContactModel> {
                new Models.ContactModel { number = "5531955556666" }, new Models.ContactModel { number = "5599000000000" } }, 10, 0, page.Web));
            Assert.Equal(new[] { true, false }, batch.Select(n => n.numberExists));
            Assert.Equal("5511900000001", page.Run(() => WPPHelperPort.getMyUserId(page.Web)));
            Assert.Contains("5511911112222.jpg", OffUi(() => WPPHelperPort.getProfilePicUrl(page.Web, "5511911112222@c.us")));
            Assert.Contains("Ana", page.Run(() => WPPHelperPort.getChatById(page.Web, "5511911112222@c.us")).ToString());
            Assert.Contains("Loja Bia", page.Run(() => WPPHelperPort.getContactById(page.Web, "5521933334444@c.us")).ToString());
            // The number is registered first, and getCountryCode then has to return its leading
            // 353.
            page.Eval("WA_DATA.registered.push('353861234567')");
            Assert.Equal("353", OffUi(() => WPPHelperPort.getCountryCode(page.Web, "353861234567")));
            Assert.Equal("Loja", page.Run(() => WPPHelperPort.getBusinessProfile(page.Web, "5521933334444")).catagory);
        }

        [Fact]
        public void SyncHelpers_OnTheControlThread_Answer()
        {
            // These helpers answer synchronously; Task.FromResult wraps each value so that
            // page.Run can call them on the control thread.
            Assert.Equal("CONNECTED", page.Run(() => Task.FromResult(WPPHelperPort.getState(page.Web))));
            Assert.True(page.Run(() => Task.FromResult(WPPHelperPort.getChat(page.Web, "5511911112222"))));
            Assert.Equal(1, page.Run(() => Task.FromResult(WPPHelperPort.validateNumberInt(page.Web, "5531955556666"))));
        }

        [Fact]
        public void ChatStateAndProfile_ChangeTheAccount()
        {
            string chat = "5511911112222@c.us";
            // Each change is made from a pool thread, and the combined Eval then checks pinned,
            // archived and an unread count of zero in one read.
            Assert.True(OffUi(() => WPPHelperPort.pinChat(page.Web, chat)));
            Assert.True(OffUi(() => WPPHelperPort.archiveChat(page.Web, chat)));
            Assert.True(OffUi(() => WPPHelperPort.markIsRead(page.Web, "5511911112222")));
            Assert.Equal("[true,true,0]", page.Eval($"(c => [c.pinned, c.archived, c.unreadCount])(WA_ACCOUNT.chats.find(c => c.id === '{chat}'))"));
            Assert.True(OffUi(() => WPPHelperPort.setStatus(page.Web, "Em reunião")));
            Assert.Equal("\"Em reunião\"", page.Eval("WA_ACCOUNT.status"));
        }

        [Fact]
        public void Groups_JoinByLink_AndWhyAJoinFailed()
        {
            // Joining by invite link has to add this account's number to the participants of the
            // third group in the account.
            Assert.True(page.Run(() => WPPHelperPort.JoinGroupAsync(page.Web, "https://chat.whatsapp.com/CONVITEBAIRRO")));
            Assert.Equal("true", page.Eval("WA_ACCOUNT.groups[2].participants.includes('5511900000001')"));
            // An unknown invite code yields a reason text, and a known code yields the word valid.
            string reason = OffUi(() => WPPHelperPort.GroupJoinFaildReson(page.Web, "https://chat.whatsapp.com/NAOEXISTE"));
            Assert.Equal("invalid invite code", reason);
            Assert.Equal("valid", OffUi(() => WPPHelperPort.GroupJoinFaildReson(page.Web, "https://chat.whatsapp.com/CONVITEVENDAS")));
            // getGroupInfoByLink returns a list, and Single also checks that exactly one group
            // matches the link.
            Assert.Equal("Vendas", page.Run(() => WPPHelperPort.getGroupInfoByLink(page.Web, "https://chat.whatsapp.com/CONVITEVENDAS")).Single().subject);
            Assert.True(page.Run(() => WPPHelperPort.checkNumberPreswentInGroup(page.Web, "120363000000000001@g.us", "5511911112222")));
            // The answer is text, and the test only requires 200 somewhere within it.
            Assert.Contains("200", OffUi(() => WPPHelperPort.addParticipants(page.Web, "120363000000000001@g.us", "5531955556666", false)));
            Assert.Contains("chat.whatsapp.com/CONVITEVENDAS", OffUi(() => WPPHelperPort.getInviteCode(page.Web, "120363000000000001@g.us")));
        }

        [Fact]
        public void LabelsAndPolls_ReadFromTheAccount()
        {
            var labels = page.Run(() => WPPHelperPort.getAllLabels(page.Web));
            // Single also checks that the account has exactly one label.
            Assert.Equal("Clientes", labels.Single().name);
            // Without an id, GetPollResults lists every poll; with an id it answers for that poll,
            // which is checked only through its serialized text.
            var polls = page.Run(() => WPPHelperPort.GetPollResults(page.Web));
            var poll = polls.First(p => p.msgId == "p1");
            Assert.Equal("Almoço?", poll.PollName);
            // Each option lists its votes with their senders, and this option has exactly one
            // vote.
            Assert.Equal("5511911112222@c.us", poll.options.First(o => o.name == "Sim").selectedVotesList.Single().sender);
            Assert.Contains("Sim", Newtonsoft.Json.JsonConvert.SerializeObject(page.Run(() => WPPHelperPort.GetPollResults(page.Web, "p1"))));
        }
    }
}

namespace WASender.Tests
{
    // Slips in the helpers' own code (wrong argument, discarded answer, missing return).
    [Collection("page"), Trait("run", "page")]
    public class HelperSlipTests
    {
        private readonly ChatPage page;

        public HelperSlipTests(PageFixture fixture) { page = fixture.Page; }

        [Fact]
        public void UnreadMessages_ReturnWhatThePageAnswered()
        {
            // The first chat gets three unread messages so the buffer has something to return; the
            // count stays set for later tests in the shared page.
            page.Eval("WA_ACCOUNT.chats[0].unreadCount = 3");
            var unread = Task.Run(() => WPPHelperPort.GetMessagesBuffer(page.Web)).Result;
            Assert.Contains(unread, u => u.number == "5511911112222" && u.unreadCount > 0);
        }

        [Fact]
        public void OwnedGroupsCanSendBlockedCommonGroupsAndLabels_FollowTheAccount()
        {
            // Single checks that exactly one group in the account belongs to this account's
            // number.
            var owned = page.Run(() => WPPHelperPort.getMyOwnedGroups(page.Web));
            Assert.Equal("Vendas", owned.Single().GroupName);
            // Avisos is admins-only and this account is not its admin (another test makes it one).
            page.Eval("WA_ACCOUNT.groups[1].admins = ['5511911112222']");
            // A group this account may send to, an admins-only group it does not administer, and
            // an id with no group all go through the same call, and only the first answers true.
            Assert.True(Task.Run(() => WPPHelperPort.GetGroup__x_canSend(page.Web, "120363000000000001@g.us")).Result);
            Assert.False(Task.Run(() => WPPHelperPort.GetGroup__x_canSend(page.Web, "120363000000000002@g.us")).Result);
            Assert.False(Task.Run(() => WPPHelperPort.GetGroup__x_canSend(page.Web, "120363000000999999@g.us")).Result);
            // The blocked list and the common groups are compared as serialized JSON text, since
            // only their content matters here.
            Assert.Contains("5531955556666", Newtonsoft.Json.JsonConvert.SerializeObject(page.Run(() => WPPHelperPort.getBlockedContacts(page.Web))));
            Assert.Contains("120363000000000001@g.us", Newtonsoft.Json.JsonConvert.SerializeObject(page.Run(() => WPPHelperPort.getCommonGroups(page.Web, "5511911112222"))));
            Assert.Contains(page.Run(() => WPPHelperPort.getAlChatsWithLabel(page.Web, "1")), c => c.Number == "5511911112222");
        }

        [Fact]
        public void Communities_WaitForTheScriptToFinish()
        {
            // Readiness is switched off and comes back after three seconds, yet the single
            // community still has to be returned, so the helper cannot answer before its script
            // finishes.
            page.Eval("WPP.isReady = false; setTimeout(() => WPP.isReady = true, 3000)");
            Assert.Equal("Comunidade Centro", page.Run(() => WPPHelperPort.getMyCommunities(page.Web)).Single().GroupName);
        }

        [Fact]
        public void QuotesAndBackslashesInNames_ReadWhole()
        {
            const string name = "Zé \"Gordo\" \\ Silva";
            // JsonConvert turns the name, with its double quotes and backslash, into a JavaScript
            // string literal, so the page stores it exactly.
            string js = Newtonsoft.Json.JsonConvert.SerializeObject(name);
            page.Eval("WA_ACCOUNT.chats.push({ id: '5531955556666@c.us', name: " + js + ", unreadCount: 0, messages: [] }); WA_ACCOUNT.groups[0].subject = " + js);
            try
            {
                Assert.Contains(page.Run(() => WPPHelperPort.getAllChats(page.Web)), c => c.Name == name);
                // getInviteInfo returns an object that is cast to JObject, and its subject has to
                // equal the edited name character for character.
                Assert.Equal(name, ((Newtonsoft.Json.Linq.JObject)page.Run(() => WPPHelperPort.getInviteInfo(page.Web, "CONVITEVENDAS")))["subject"].ToString());
            }
            finally { page.Eval("WA_ACCOUNT.chats.pop(); WA_ACCOUNT.groups[0].subject = 'Vendas'"); }
        }

        [Fact]
        public void OpenGroupChat_KeepsTheGroupId()
        {
            // Opening the group from a pool thread has to set the page's active chat to the full
            // group id, suffix included.
            Assert.True(Task.Run(() => WPPHelperPort.openChatAtBottomLongGroupSync(page.Web, "120363000000000001@g.us")).Result);
            Assert.Equal("\"120363000000000001@g.us\"", page.Eval("WA_ACCOUNT.activeChat"));
        }
    }

    /// <summary>
    /// Starts one headless Chromium through chromedriver for the WapiHelperTests class, opens the
    /// local index.html with an account number in the query string, and injects the WAPI script
    /// from the same folder.
    /// </summary>
    public class SeleniumFixture : System.IDisposable
    {
        public readonly OpenQA.Selenium.Chrome.ChromeDriver Driver;
        /// <summary>
        /// Dir is both the folder of the page that is opened and the folder injectWapi reads from.
        /// </summary>
        public readonly string Dir = System.IO.Path.Combine(Repo.Root, "stubs", "whatsapp-web");

        public SeleniumFixture()
        {
            var service = OpenQA.Selenium.Chrome.ChromeDriverService.CreateDefaultService("/usr/bin", "chromedriver");
            var options = new OpenQA.Selenium.Chrome.ChromeOptions { BinaryLocation = "/usr/bin/chromium" };
            // The resolver rule makes every host except localhost fail to resolve, so the page
            // reaches no outside server, and a fresh user data folder keeps each run's profile
            // separate.
            options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update",
                "--disable-sync", "--no-first-run", "--host-resolver-rules=MAP * ~NOTFOUND , EXCLUDE localhost",
                "--user-data-dir=" + System.IO.Path.Combine(System.IO.Path.GetTempPath(), "wapi-" + System.Guid.NewGuid().ToString("N")));
            Driver = new OpenQA.Selenium.Chrome.ChromeDriver(service, options);
            // The file path becomes a file URI, and the account number travels in its query
            // string.
            Driver.Navigate().GoToUrl(new System.Uri(System.IO.Path.Combine(Dir, "index.html")).AbsoluteUri + "?account=5511900000001");
            WAPIHelperPort.injectWapi(Driver, Dir);
        }

        /// <summary>
        /// Quit closes the browser and the driver once every test in the class has run.
        /// </summary>
        public void Dispose() => Driver.Quit();
    }

    [Trait("run", "page")]
    public class WapiHelperTests : IClassFixture<SeleniumFixture>
    {
        private readonly OpenQA.Selenium.IWebDriver driver;

        public WapiHelperTests(SeleniumFixture fixture) { driver = fixture.Driver; }

        [Fact]
        public void ScriptsReturnTheirValues_GroupsLabelsReadinessAndJoinFailures()
        {
            Assert.True(WAPIHelperPort.isWaInited(driver));
            // These helpers take the driver; getMyGroups and getGroupInfoByLink return tasks,
            // which are read through Result.
            Assert.Contains(WAPIHelperPort.getMyGroups(driver).Result, g => g.GroupName == "Vendas");
            Assert.Equal("Clientes", WAPIHelperPort.getAllLabels(driver).Single().name);
            Assert.Equal("invalid invite code", WAPIHelperPort.GroupJoinFaildReson(driver, "https://chat.whatsapp.com/NAOEXISTE"));
            Assert.True(WAPIHelperPort.isAuthenticated(driver));
            Assert.True(WAPIHelperPort.isListReady(driver));
            Assert.Equal("Comunidade Centro", WAPIHelperPort.getMyCommunities(driver).Single().GroupName);
            Assert.True(WAPIHelperPort.checkNumberPreswentInGroup(driver, "120363000000000001@g.us", "5511911112222"));
        }

        [Fact]
        public void SendTextContactsAndValidate_ThroughChrome()
        {
            Assert.True(WAPIHelperPort.SendMessageWithResult(driver, "5521933334444", "Via Chrome"));
            // ExecuteScript hands back the script's value as a .NET object, so the body here is a
            // plain string, not JSON.
            Assert.Equal("Via Chrome", ((OpenQA.Selenium.IJavaScriptExecutor)driver).ExecuteScript(
                "return WA_ACCOUNT.chats.find(c => c.id === '5521933334444@c.us').messages.slice(-1)[0].body"));
            Assert.Contains(WAPIHelperPort.getMyContacts(driver), c => c.Number == "5511911112222");
            Assert.Equal(1, WAPIHelperPort.validateNumberInt(driver, "5531955556666"));
            Assert.Equal(0, WAPIHelperPort.validateNumberInt(driver, "5599000000000"));
        }

        [Fact]
        public void UnreadLabelsOwnedGroupsCanSendAndPolls_FollowTheAccount()
        {
            // The two unread messages have to come back as these bodies, in this order.
            Assert.Equal(new[] { "Oi", "Tudo bem?" }, WAPIHelperPort.GetAllUnreadMessages2(driver).Select(m => m.body));
            Assert.Equal("5511911112222", WAPIHelperPort.getAlChatsWithLabel(driver, "1").Single().Number);
            Assert.Equal("Vendas", WAPIHelperPort.getMyOwnedGroups(driver).Single().GroupName);
            Assert.True(WAPIHelperPort.GetGroup__x_canSend(driver, "120363000000000001@g.us"));
            Assert.False(WAPIHelperPort.GetGroup__x_canSend(driver, "120363000000000002@g.us"));
            // Nothing is returned here to check, so the poll's name is read back from the chat's
            // last message.
            WAPIHelperPort.sendCreatePollMessageToNumber(driver, "5521933334444", new { name = "Entrega?", options = new[] { "Sim", "Não" } });
            Assert.Equal("Entrega?", ((OpenQA.Selenium.IJavaScriptExecutor)driver).ExecuteScript(
                "return WA_ACCOUNT.chats.find(c => c.id === '5521933334444@c.us').messages.slice(-1)[0].pollName"));
        }

        [Fact]
        public void QuotesAndBackslashesInNames_ReadWhole()
        {
            const string name = "Loja \"Bia\" \\ Centro";
            var js = (OpenQA.Selenium.IJavaScriptExecutor)driver;
            // The name goes in as a script argument, so Selenium carries the quotes and backslash
            // without escaping, and one chained assignment puts it into a business description, a
            // group subject and a poll name.
            js.ExecuteScript("WA_ACCOUNT.contacts[2].business.description = WA_ACCOUNT.groups[0].subject = WA_ACCOUNT.chats[0].messages[0].pollName = arguments[0]", name);
            try
            {
                Assert.Equal(name, WAPIHelperPort.getBusinessProfileDetails(driver, "5521933334444").desc);
                Assert.Equal(name, WAPIHelperPort.getGroupInfoByLink(driver, "https://chat.whatsapp.com/CONVITEVENDAS").Result.Single().subject);
                Assert.Equal(name, WAPIHelperPort.GetPollResults(driver).Single(p => p.msgId == "p1").PollName);
                Assert.Contains(WAPIHelperPort.getMyGroupsSync(driver), g => g.GroupName == name);
            }
            finally { js.ExecuteScript("WA_ACCOUNT.contacts[2].business.description = 'Roupas'; WA_ACCOUNT.groups[0].subject = 'Vendas'; WA_ACCOUNT.chats[0].messages[0].pollName = 'Almoço?'"); }
        }

        [Fact]
        public void AddParticipants_ReportsThePageReply()
        {
            // The reply text is success for a known group and error for an unknown group id.
            Assert.Equal("success", WAPIHelperPort.addParticipants(driver, "120363000000000001@g.us", "5531955556666@c.us", false));
            Assert.Equal("error", WAPIHelperPort.addParticipants(driver, "120363000000999999@g.us", "5531955556666@c.us", false));
        }
    }
}
