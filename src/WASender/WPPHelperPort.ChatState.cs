/*
 * Drives the page loaded in a WebView2 control by building JavaScript snippets that call the
 * page's WPP object and reading back what they report. Each method normalises its chat or contact
 * id and embeds it in the script through HttpUtility.JavaScriptStringEncode. Each script then
 * polls for a few seconds until WPP reports ready, and checks that the needed function exists
 * before calling it. Most methods block on ExecuteScriptAsync and read 'true', a quoted string or
 * JSON from its result. searchMessages, getBlockedContacts and getCommonGroups instead have the
 * script store JSON in a window global and read that global back with later script calls. Every
 * failure is swallowed and becomes false, an empty string, an empty list or null.
 */
using System;
using System.Web;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;

namespace WASender
{
    public partial class WPPHelperPort
    {
        /// <summary>
        /// Returns the signed-in user's number without anything after '@'. It returns an empty
        /// string when WPP never becomes ready, lacks conn.getMyUserId, or anything throws. Unlike
        /// most methods here it awaits the script rather than blocking on it.
        /// </summary>
        public static async System.Threading.Tasks.Task<string> getMyUserId(WebView2 webView)
        {
            try
            {
                string script = @"
                    (async function() {
                        try {
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.conn && WPP.conn.getMyUserId) {
                                var userId = await WPP.conn.getMyUserId();
                                return userId._serialized ? userId._serialized.split('@')[0] : (userId.user || userId.toString());
                            }
                            return '';
                        } catch (e) {
                            console.error('getMyUserId error:', e);
                            return '';
                        }
                    })();
                ";
                string result = await ExecuteScriptAwaitAsync(webView, script);
                // A string result comes back JSON-quoted, so the surrounding quotes are trimmed; a
                // null result becomes an empty string.
                return result?.Trim('"') ?? "";
            }
            catch
            {
                // Any exception from the WebView2 call lands here as an empty string, the same
                // value a missing or not-ready WPP produces, so callers cannot tell the two apart.
                return "";
            }
        }

        /// <summary>
        /// Marks a chat read and returns true only when the script reports 'true'. Unlike the later
        /// methods, the input is treated as a phone number and stripped of spaces, dashes,
        /// parentheses and '+' before it becomes an id.
        /// </summary>
        public static bool markIsRead(WebView2 webView, string number)
        {
            try
            {
                // For '+12 (345) 678-90' the cleaned id is '1234567890'. A null number throws
                // here, and the catch below turns that into false.
                string chatId = number.Contains("@") ? number : number.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "");
                if (!chatId.Contains("@"))
                {
                    chatId = chatId.Length > 15 ? chatId + "@g.us" : chatId + "@c.us";
                }

                // The script reports 'false' rather than throwing when WPP or chat.markIsRead is
                // absent after the wait. Its catch also logs to the page console and returns
                // 'false'.
                string script = @"
                    (async function() {
                        try {
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.markIsRead) {
                                await WPP.chat.markIsRead('" + HttpUtility.JavaScriptStringEncode(chatId) + @"');
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('markIsRead error:', e);
                            return 'false';
                        }
                    })();
                ";
                // Wait blocks the calling thread until the script call completes; anything it
                // throws is caught below.
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                // Contains("true") matches the JSON-quoted "true" the script returns, and a null
                // result counts as false.
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Starts OpenChatopenChatBottomAsync without looking at its outcome and always reports
        /// true.
        /// </summary>
        public static bool openChatBottom(WebView2 webView, string number)
        {
            OpenChatopenChatBottomAsync(webView, number);
            return true;
        }

        public static string getProfilePicUrl(WebView2 webView, string chatId)
        {
            try
            {
                string jsId = chatId;
                if (!jsId.Contains("@"))
                {
                    jsId = jsId + "@c.us";
                }

                // The script returns the URL from contact.getProfilePictureUrl, or '' when that
                // value is falsy, WPP is unavailable, or the call throws.
                string script = @"
                    (async function() {
                        try {
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.contact && WPP.contact.getProfilePictureUrl) {
                                var url = await WPP.contact.getProfilePictureUrl('" + HttpUtility.JavaScriptStringEncode(jsId) + @"');
                                return url || '';
                            }
                            return '';
                        } catch (e) {
                            console.error('getProfilePicUrl error:', e);
                            return '';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                // Trimming the JSON quotes leaves the bare URL text; every failure path gives an
                // empty string.
                return task.Result?.Trim('"') ?? "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Mutes a chat by passing unmuteDate to chat.mute as its expiration option, and returns
        /// true only on a reported success.
        /// </summary>
        public static bool muteChat(WebView2 webView, string chatId, long unmuteDate)
        {
            try
            {
                string jsId = chatId;
                if (!jsId.Contains("@"))
                {
                    jsId = jsId + "@c.us";
                }

                // unmuteDate is concatenated as a numeric literal, not a quoted string, so the
                // script receives a number. A value of 3600 produces {expiration: 3600}.
                string script = @"
                    (async function() {
                        try {
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.mute) {
                                await WPP.chat.mute('" + HttpUtility.JavaScriptStringEncode(jsId) + @"', {expiration: " + unmuteDate + @"});
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('muteChat error:', e);
                            return 'false';
                        }
                    })();
                ";
                // Uses the same blocking pattern as markIsRead. The result is true only when the
                // script returned 'true', and false on a missing API, a script error or an
                // exception.
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        public static bool pinChat(WebView2 webView, string chatId)
        {
            try
            {
                string jsId = chatId;
                if (!jsId.Contains("@"))
                {
                    jsId = jsId + "@c.us";
                }

                // If chat.pin is missing after the readiness wait the script returns 'false'
                // without trying anything else.
                string script = @"
                    (async function() {
                        try {
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.pin) {
                                await WPP.chat.pin('" + HttpUtility.JavaScriptStringEncode(jsId) + @"', true);
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('pinChat error:', e);
                            return 'false';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Marks the session available through conn.markAvailable; no chat id is involved.
        /// </summary>
        public static bool sendPresenceAvailable(WebView2 webView)
        {
            try
            {
                string script = @"
                    (async function() {
                        try {
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.conn && WPP.conn.markAvailable) {
                                await WPP.conn.markAvailable();
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('sendPresenceAvailable error:', e);
                            return 'false';
                        }
                    })();
                ";
                // Blocks until the script finishes, which can include up to 3000 ms of readiness
                // polling inside the page.
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the profile name through profile.setMyProfileName; a null name is sent as an empty
        /// string.
        /// </summary>
        public static bool setDisplayName(WebView2 webView, string displayName)
        {
            try
            {
                // Encoding escapes quotes, backslashes and line breaks, so a name such as O'Neil
                // cannot end the single-quoted JavaScript literal early.
                string safeName = HttpUtility.JavaScriptStringEncode(displayName ?? "");
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.profile && WPP.profile.setMyProfileName) {
                                await WPP.profile.setMyProfileName('" + safeName + @"');
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('setDisplayName error:', e);
                            return 'false';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the profile status text through profile.setMyStatus. A null status is sent as an
        /// empty string, using the same encoding as setDisplayName.
        /// </summary>
        public static bool setStatus(WebView2 webView, string status)
        {
            try
            {
                string safeStatus = HttpUtility.JavaScriptStringEncode(status ?? "");
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.profile && WPP.profile.setMyStatus) {
                                await WPP.profile.setMyStatus('" + safeStatus + @"');
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('setStatus error:', e);
                            return 'false';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Archives a chat through chat.archive, returning true only when the script reports
        /// success.
        /// </summary>
        public static bool archiveChat(WebView2 webView, string chatId)
        {
            try
            {
                // This null-safe check never throws: a null chatId makes the condition false and
                // becomes the bare string '@c.us', because null concatenates as empty.
                string jsId = chatId?.Contains("@") == true ? chatId : chatId + "@c.us";
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.archive) {
                                await WPP.chat.archive('" + HttpUtility.JavaScriptStringEncode(jsId) + @"');
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('archiveChat error:', e);
                            return 'false';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Mirror of archiveChat that calls chat.unarchive, with the same id rules and return
        /// values.
        /// </summary>
        public static bool unarchiveChat(WebView2 webView, string chatId)
        {
            try
            {
                string jsId = chatId?.Contains("@") == true ? chatId : chatId + "@c.us";
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.unarchive) {
                                await WPP.chat.unarchive('" + HttpUtility.JavaScriptStringEncode(jsId) + @"');
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('unarchiveChat error:', e);
                            return 'false';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Marks a chat unread by calling chat.markIsUnread, which the script checks for before
        /// calling.
        /// </summary>
        public static bool markChatUnread(WebView2 webView, string chatId)
        {
            try
            {
                // Same normalisation as archiveChat; a null id does not throw and becomes '@c.us'.
                string jsId = chatId?.Contains("@") == true ? chatId : chatId + "@c.us";
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.markIsUnread) {
                                await WPP.chat.markIsUnread('" + HttpUtility.JavaScriptStringEncode(jsId) + @"');
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('markChatUnread error:', e);
                            return 'false';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Clears a mute through chat.unmute; unlike muteChat it takes no expiration value.
        /// </summary>
        public static bool unmuteChat(WebView2 webView, string chatId)
        {
            try
            {
                string jsId = chatId?.Contains("@") == true ? chatId : chatId + "@c.us";
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.unmute) {
                                await WPP.chat.unmute('" + HttpUtility.JavaScriptStringEncode(jsId) + @"');
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('unmuteChat error:', e);
                            return 'false';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Unpins a chat through chat.unpin, called with the id alone, whereas pinChat passes an
        /// extra true.
        /// </summary>
        public static bool unpinChat(WebView2 webView, string chatId)
        {
            try
            {
                string jsId = chatId?.Contains("@") == true ? chatId : chatId + "@c.us";
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.unpin) {
                                await WPP.chat.unpin('" + HttpUtility.JavaScriptStringEncode(jsId) + @"');
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('unpinChat error:', e);
                            return 'false';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Marks the session unavailable through conn.markUnavailable; it is the counterpart of
        /// sendPresenceAvailable and takes no id.
        /// </summary>
        public static bool sendPresenceUnavailable(WebView2 webView)
        {
            try
            {
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.conn && WPP.conn.markUnavailable) {
                                await WPP.conn.markUnavailable();
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('sendPresenceUnavailable error:', e);
                            return 'false';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Shows a recording state in whatever chat WPP reports as active; no chat id is passed in.
        /// </summary>
        public static bool sendStateRecording(WebView2 webView)
        {
            try
            {
                // If getActiveChat is absent or returns nothing, the script skips markIsRecording
                // but still returns 'true'. A true result therefore only means markIsRecording
                // exists, not that a state was sent.
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.markIsRecording) {
                                var activeChat = WPP.chat.getActiveChat && await WPP.chat.getActiveChat();
                                if (activeChat) await WPP.chat.markIsRecording(activeChat.id._serialized);
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('sendStateRecording error:', e);
                            return 'false';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Follows the same flow as sendStateRecording but calls markIsComposing. It likewise
        /// reports true when no active chat is found.
        /// </summary>
        public static bool sendStateTyping(WebView2 webView)
        {
            try
            {
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.markIsComposing) {
                                var activeChat = WPP.chat.getActiveChat && await WPP.chat.getActiveChat();
                                if (activeChat) await WPP.chat.markIsComposing(activeChat.id._serialized);
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('sendStateTyping error:', e);
                            return 'false';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes one message in a chat. The script passes messageId to chat.deleteMessage as a
        /// one-element array.
        /// </summary>
        public static bool deleteMessage(WebView2 webView, string chatId, string messageId)
        {
            try
            {
                string jsId = chatId?.Contains("@") == true ? chatId : chatId + "@c.us";
                // Both ids are encoded separately, so either one can contain quotes without
                // breaking the script.
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.deleteMessage) {
                                await WPP.chat.deleteMessage('" + HttpUtility.JavaScriptStringEncode(jsId) + @"', ['" + HttpUtility.JavaScriptStringEncode(messageId) + @"']);
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('deleteMessage error:', e);
                            return 'false';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Matches chats, not message text. Every chat from chat.list() whose name or
        /// formattedTitle contains the query, ignoring case, becomes an {id, name} object in the
        /// returned list.
        /// </summary>
        public static async System.Threading.Tasks.Task<System.Collections.Generic.List<object>> searchMessages(WebView2 webView, string query, object options)
        {
            try
            {
                // The encoded query is embedded twice and lower-cased inside the script, so 'Team'
                // matches a chat titled 'my team'. A null query becomes '' and matches every chat
                // that has a name or title.
                string escapedQuery = HttpUtility.JavaScriptStringEncode(query ?? "");
                
                // Step 1: Execute async script (no return) and poll for result
                string asyncScript = @"
                    (async function() {
                        try {
                            window.__searchResult = null;
                            window.__searchStatus = 'starting';
                            
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat) {
                                // Search through chats
                                var chats = await WPP.chat.list();
                                var results = chats.filter(c => 
                                    (c.name && c.name.toLowerCase().includes('" + escapedQuery + @"'.toLowerCase())) ||
                                    (c.formattedTitle && c.formattedTitle.toLowerCase().includes('" + escapedQuery + @"'.toLowerCase()))
                                ).map(c => ({ id: c.id._serialized || c.id, name: c.name || c.formattedTitle }));
                                window.__searchResult = JSON.stringify(results);
                                window.__searchStatus = 'done';
                            } else {
                                window.__searchResult = '[]';
                                window.__searchStatus = 'done';
                            }
                        } catch (e) {
                            console.error('searchMessages error:', e);
                            window.__searchResult = '[]';
                            window.__searchStatus = 'done';
                        }
                    })();
                ";
                
                // Step 2: Poll every 500ms with 5s timeout
                await webView.ExecuteScriptAsync(asyncScript);
                // The script sets window.__searchResult to null before its first await, so a value
                // left by an earlier search is cleared before polling begins. Ten attempts 500 ms
                // apart give about 5 s in total.
                int attempts = 0;
                while (attempts < 10)
                {
                    await System.Threading.Tasks.Task.Delay(500);
                    string pollResult = await webView.ExecuteScriptAsync("window.__searchResult;");
                    // While the global is still unset the call returns the text 'null', so only a
                    // real value ends the loop.
                    if (pollResult != null && pollResult != "null")
                    {
                        // The global holds a JSON string, which arrives as a quoted literal with
                        // escaped inner quotes. Decoding that literal recovers the array text.
                        string jsonResult = JsonConvert.DeserializeObject<string>(pollResult);
                        // Elements deserialize as Json.NET objects typed only as object. The '[]'
                        // written by the fallback paths yields an empty list.
                        return JsonConvert.DeserializeObject<System.Collections.Generic.List<object>>(jsonResult) ?? new System.Collections.Generic.List<object>();
                    }
                    attempts++;
                }
                // Reached when no value appeared within the ten polls.
                return new System.Collections.Generic.List<object>();
            }
            catch
            {
                return new System.Collections.Generic.List<object>();
            }
        }

        /// <summary>
        /// Looks up one chat and returns a Json.NET object with id, name, isGroup and unreadCount.
        /// It returns null when the chat is not found or anything fails.
        /// </summary>
        public static async System.Threading.Tasks.Task<object> getChatById(WebView2 webView, string chatId)
        {
            try
            {
                string cleanChatId = chatId?.Contains("@") == true ? chatId : chatId + "@c.us";
                
                // name falls back from name to formattedTitle to ''. isGroup and unreadCount
                // default to false and 0, so a found chat always yields all four keys.
                string asyncScript = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.get) {
                                var chat = await WPP.chat.get('" + HttpUtility.JavaScriptStringEncode(cleanChatId) + @"');
                                if (chat) {
                                    return JSON.stringify({
                                        id: chat.id._serialized || chat.id,
                                        name: chat.name || chat.formattedTitle || '',
                                        isGroup: chat.isGroup || false,
                                        unreadCount: chat.unreadCount || 0
                                    });
                                }
                            }
                            return 'null';
                        } catch (e) {
                            console.error('getChatById error:', e);
                            return 'null';
                        }
                    })();
                ";
                
                string result = await ExecuteScriptAwaitAsync(webView, asyncScript);
                // A not-found result can arrive as bare null text or as the quoted string "null",
                // and both are treated as no chat.
                if (result != null && result != "null" && result != "\"null\"")
                {
                    // Unquotes and unescapes the JSON string literal the same way searchMessages
                    // does, before parsing.
                    string jsonResult = JsonConvert.DeserializeObject<string>(result);
                    return JsonConvert.DeserializeObject<object>(jsonResult);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Lists blocked contacts as {id, number} objects from blocklist.all. It stores the result
        /// in window.__blockedResult and polls for it, the same way searchMessages does.
        /// </summary>
        public static async System.Threading.Tasks.Task<System.Collections.Generic.List<object>> getBlockedContacts(WebView2 webView)
        {
            // An entry's id uses id._serialized, then id, then the entry itself. number is
            // id.user, or '' when that is absent.
            try
            {
                // Step 1: Execute async script (no return) and poll for result
                string asyncScript = @"
                    (async function() {
                        try {
                            window.__blockedResult = null;
                            window.__blockedStatus = 'starting';
                            
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.blocklist && WPP.blocklist.all) {
                                var blocked = await WPP.blocklist.all();
                                window.__blockedResult = JSON.stringify(blocked.map(b => ({
                                    id: b.id?._serialized || b.id || b,
                                    number: b.id?.user || ''
                                })));
                                window.__blockedStatus = 'done';
                            } else {
                                window.__blockedResult = '[]';
                                window.__blockedStatus = 'done';
                            }
                        } catch (e) {
                            console.error('getBlockedContacts error:', e);
                            window.__blockedResult = '[]';
                            window.__blockedStatus = 'done';
                        }
                    })();
                ";
                
                // Step 2: Poll every 500ms with 5s timeout
                await webView.ExecuteScriptAsync(asyncScript);
                // Ten polls 500 ms apart. Because the script resets the global to null first, a
                // list left from an earlier call is not returned.
                int attempts = 0;
                while (attempts < 10)
                {
                    await System.Threading.Tasks.Task.Delay(500);
                    string pollResult = await webView.ExecuteScriptAsync("window.__blockedResult;");
                    if (pollResult != null && pollResult != "null")
                    {
                        // The same unquoting step as searchMessages turns the string literal back
                        // into the JSON array text.
                        string jsonResult = JsonConvert.DeserializeObject<string>(pollResult);
                        return JsonConvert.DeserializeObject<System.Collections.Generic.List<object>>(jsonResult) ?? new System.Collections.Generic.List<object>();
                    }
                    attempts++;
                }
                // Empty list when nothing arrived within the ten polls.
                return new System.Collections.Generic.List<object>();
            }
            catch
            {
                return new System.Collections.Generic.List<object>();
            }
        }

        /// <summary>
        /// Returns {id, name} for groups shared with the contact. Unlike the other global-based
        /// methods it does not poll; it reads window.__commonGroupsResult once.
        /// </summary>
        public static async System.Threading.Tasks.Task<System.Collections.Generic.List<object>> getCommonGroups(WebView2 webView, string contactId)
        {
            try
            {
                string cleanContactId = contactId?.Contains("@") == true ? contactId : contactId + "@c.us";
                
                // The script resets the global to null at the start and keeps no status flag;
                // every error path stores '[]'.
                string asyncScript = @"
                    (async function() {
                        try {
                            window.__commonGroupsResult = null;
                            
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.contact && WPP.contact.getCommonGroups) {
                                var groups = await WPP.contact.getCommonGroups('" + HttpUtility.JavaScriptStringEncode(cleanContactId) + @"');
                                window.__commonGroupsResult = JSON.stringify(groups.map(g => ({
                                    id: g.id?._serialized || g.id || g,
                                    name: g.name || g.formattedTitle || ''
                                })));
                            } else {
                                window.__commonGroupsResult = '[]';
                            }
                        } catch (e) {
                            console.error('getCommonGroups error:', e);
                            window.__commonGroupsResult = '[]';
                        }
                    })();
                ";
                
                await webView.ExecuteScriptAsync(asyncScript);
                // If WPP takes longer than this single 1000 ms pause, the global is still null and
                // an empty list is returned. The script's readiness wait alone can run to 5000 ms.
                await System.Threading.Tasks.Task.Delay(1000);
                string pollResult = await webView.ExecuteScriptAsync("window.__commonGroupsResult;");
                if (pollResult != null && pollResult != "null")
                {
                    string jsonResult = JsonConvert.DeserializeObject<string>(pollResult);
                    return JsonConvert.DeserializeObject<System.Collections.Generic.List<object>>(jsonResult) ?? new System.Collections.Generic.List<object>();
                }
                return new System.Collections.Generic.List<object>();
            }
            catch
            {
                return new System.Collections.Generic.List<object>();
            }
        }

        /// <summary>
        /// Looks up a contact and returns {id, name, number, isMyContact} as a Json.NET object, or
        /// null.
        /// </summary>
        public static async System.Threading.Tasks.Task<object> getContactById(WebView2 webView, string contactId)
        {
            try
            {
                string cleanContactId = contactId?.Contains("@") == true ? contactId : contactId + "@c.us";
                
                // name tries name, then pushname, then formattedName, then ''. number is id.user
                // or '', and isMyContact defaults to false.
                string asyncScript = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.contact && WPP.contact.get) {
                                var contact = await WPP.contact.get('" + HttpUtility.JavaScriptStringEncode(cleanContactId) + @"');
                                if (contact) {
                                    return JSON.stringify({
                                        id: contact.id._serialized || contact.id,
                                        name: contact.name || contact.pushname || contact.formattedName || '',
                                        number: contact.id?.user || '',
                                        isMyContact: contact.isMyContact || false
                                    });
                                }
                            }
                            return 'null';
                        } catch (e) {
                            console.error('getContactById error:', e);
                            return 'null';
                        }
                    })();
                ";
                
                string result = await ExecuteScriptAwaitAsync(webView, asyncScript);
                // Treats both bare null text and a quoted "null" as not found, as getChatById
                // does.
                if (result != null && result != "null" && result != "\"null\"")
                {
                    string jsonResult = JsonConvert.DeserializeObject<string>(result);
                    return JsonConvert.DeserializeObject<object>(jsonResult);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Guesses a calling code, first from fixed prefix and length rules and then by asking WPP.
        /// It returns '' when neither gives an answer.
        /// </summary>
        public static string getCountryCode(WebView2 webView, string number)
        {
            try
            {
                // STEP 1: Quick number-based detection
                string cleanNumber = number?.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "") ?? "";
                
                // The rules run in this order and the first match wins; a null number becomes ''
                // and falls through to the WPP query. '971501234567' skips '91' because it starts
                // with '97', and returns '971'. '61234567' (8 digits) is too short for the '61'
                // rule and goes on to the WPP query.
                if (cleanNumber.StartsWith("91") && cleanNumber.Length >= 12) return "91";   // India
                if (cleanNumber.StartsWith("1") && cleanNumber.Length >= 11) return "1";      // US/Canada
                if (cleanNumber.StartsWith("44") && cleanNumber.Length >= 11) return "44";    // UK
                if (cleanNumber.StartsWith("49") && cleanNumber.Length >= 11) return "49";    // Germany
                if (cleanNumber.StartsWith("61") && cleanNumber.Length >= 10) return "61";    // Australia
                if (cleanNumber.StartsWith("971") && cleanNumber.Length >= 12) return "971";  // UAE
                if (cleanNumber.StartsWith("966") && cleanNumber.Length >= 12) return "966";  // Saudi Arabia
                
                // STEP 2: Ask WPP whether the number exists and read the code from its id
                string script = @"
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.contact && WPP.contact.queryExists) {
                                var result = await WPP.contact.queryExists('" + HttpUtility.JavaScriptStringEncode(cleanNumber) + @"@c.us');
                                if (result && result.wid && result.wid.user) {
                                    // Extract first 1-3 digits as country code
                                    var user = result.wid.user;
                                    if (user.startsWith('91')) return '91';
                                    if (user.startsWith('1')) return '1';
                                    if (user.startsWith('44')) return '44';
                                    if (/^[17]/.test(user)) return user.substring(0, 1);
                                    if (/^(2[07]|3[0-469]|4[013-9]|5[1-8]|6[0-6]|8[1246]|9[0-58])/.test(user)) return user.substring(0, 2);
                                    return user.substring(0, 3);
                                }
                            }
                            return '';
                        } catch (e) { return ''; }
                    })();
                ";
                // This script has no readiness wait, so it returns '' at once when WPP is not
                // ready. On a match it returns '91', '1' or '44' by prefix, otherwise the calling
                // code at the start of wid.user, by the code lengths that the numbering plan gives:
                // '33612345678' gives '33', '79161234567' gives '7' and '353861234567' gives '353'.
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                // Removes the JSON quotes; an empty string means no code was found.
                string code = task.Result?.Trim('"') ?? "";
                return code.Length > 0 ? code : "";
            }
            catch
            {
                // Any exception, including one raised by Wait, makes the result an empty string.
                return "";
            }
        }
    }
}
