/*
 * Drives the web chat client inside a WebView2: each method builds a JavaScript snippet that calls
 * the page's WPP library, runs it with ExecuteScriptAsync and turns the reply into a C# value.
 * Input is cleaned first (an invite link is cut down to its code, a phone number gets the @c.us
 * suffix) and embedded through JsonConvert.SerializeObject or manual escaping. Most scripts wait a
 * bounded time for WPP.isReady. Every method catches all exceptions and returns a fixed fallback
 * instead of throwing, and the synchronous wrappers block on the asynchronous methods with Wait.
 * Group member reading stores its outcome in window globals, which C# polls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.WinForms;
using WASender.Models;
using Newtonsoft.Json;
using System.Text.RegularExpressions;

namespace WASender
{
    /// <summary>
    /// WPPHelper - WPPConnect/WA-JS Integration Layer
    /// </summary>
    public partial class WPPHelperPort
    {
        #region WPP Invite/Contact/State/Group/Reply Methods

        /// <summary>
        /// Get group invite info by invite code - returns async JSON
        /// </summary>
        public static async Task<object> getInviteInfo(WebView2 webView, string inviteCode)
        {
            // Any failure, including a null inviteCode reaching Contains, ends in the catch and
            // yields null. Callers therefore cannot tell "no such invite" apart from an error.
            try
            {
                // Extract just the code if it's a full URL
                string code = inviteCode;
                // Bare codes pass through unchanged; only text containing the invite host prefix
                // is cut down.
                if (inviteCode.Contains("chat.whatsapp.com/"))
                {
                    // Splitting on the host prefix and keeping the last piece leaves only the
                    // code. For example, a link of the form scheme, prefix, AbC123 splits into the
                    // scheme part and AbC123, so AbC123 is embedded in the script.
                    code = inviteCode.Split(new[] { "chat.whatsapp.com/" }, StringSplitOptions.None).LastOrDefault() ?? inviteCode;
                }

                // The script polls every 250 ms for up to 3000 ms (12 checks) until WPP is ready.
                // It then returns either a JSON string with id, subject, size and announce,
                // defaulting missing fields to empty, 0 or false, or the literal string null.
                string asyncScript = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.group && WPP.group.getGroupInfoFromInviteCode) {
                                var info = await WPP.group.getGroupInfoFromInviteCode(" + JsonConvert.SerializeObject(code) + @");
                                if (info) {
                                    return JSON.stringify({
                                        id: info.id || '',
                                        subject: info.subject || '',
                                        size: info.size || 0,
                                        announce: info.announce || false
                                    });
                                }
                            }
                            return 'null';
                        } catch (e) {
                            console.error('getInviteInfo error:', e);
                            return 'null';
                        }
                    })();
                ";

                // The reply from ExecuteScriptAsync is JSON-encoded text, not a JavaScript value,
                // so it must be decoded below before use.
                string result = await ExecuteScriptAwaitAsync(webView, asyncScript);

                // Three forms mean no data: a null reply, a bare null, and the quoted string
                // "null" that the script returns on every failure path.
                if (result != null && result != "null" && result != "\"null\"")
                {
                    // Decoding the JSON string literal recovers the inner JSON text, for
                    // example "{\"id\":\"x\"}" becomes {"id":"x"}.
                    string jsonResult = JsonConvert.DeserializeObject<string>(result);
                    // Deserializing to object yields a dynamic JSON object, so callers read the
                    // id, subject, size and announce fields by name.
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<object>(jsonResult);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Check if phone number exists on WhatsApp - returns queryExists result
        /// </summary>
        public static async Task<object> getNumberId(WebView2 webView, string number)
        {
            // The method returns null when the number is not registered, when WPP is unavailable
            // or when anything throws. Otherwise it returns an object with _serialized, user and
            // server.
            try
            {
                // Clean the number - remove + and spaces
                string cleanNumber = number?.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "") ?? "";
                if (!cleanNumber.Contains("@"))
                {
                    cleanNumber += "@c.us";
                }

                // The script waits up to 3000 ms for WPP and calls contact.queryExists. It reports
                // a wid only when one is returned, using the wid itself for _serialized when that
                // field is absent and c.us as the default server.
                string asyncScript = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.contact && WPP.contact.queryExists) {
                                var result = await WPP.contact.queryExists(" + JsonConvert.SerializeObject(cleanNumber) + @");
                                if (result && result.wid) {
                                    return JSON.stringify({
                                        _serialized: result.wid._serialized || result.wid,
                                        user: result.wid.user || '',
                                        server: result.wid.server || 'c.us'
                                    });
                                }
                            }
                            return 'null';
                        } catch (e) {
                            console.error('getNumberId error:', e);
                            return 'null';
                        }
                    })();
                ";

                string result = await ExecuteScriptAwaitAsync(webView, asyncScript);

                // These are the same three "no data" forms as in getInviteInfo: a null reply, a
                // bare null and the quoted "null".
                if (result != null && result != "null" && result != "\"null\"")
                {
                    // The JSON string literal is decoded, so the JSON object string the script
                    // built can be parsed.
                    string jsonResult = JsonConvert.DeserializeObject<string>(result);
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<object>(jsonResult);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Get WhatsApp connection state
        /// </summary>
        public static string getState(WebView2 webView)
        {
            // Unlike the other scripts, this one does not wait for WPP. If WPP is not ready yet,
            // the answer is UNKNOWN at once. DISCONNECTED means WPP is ready but
            // conn.isAuthenticated resolved falsy or is missing.
            try
            {
                string script = @"
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.isReady) {
                                // Check connection state
                                if (WPP.conn && WPP.conn.isAuthenticated && await WPP.conn.isAuthenticated()) {
                                    return 'CONNECTED';
                                }
                                return 'DISCONNECTED';
                            }
                            return 'UNKNOWN';
                        } catch (e) {
                            return 'UNKNOWN';
                        }
                    })();
                ";
                // The script is started, and the thread is then blocked until the call completes,
                // so this method returns a plain string.
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                // The reply is a quoted JSON string, so trimming the quotes turns "CONNECTED" into
                // CONNECTED. A null result maps to UNKNOWN.
                return task.Result?.Trim('"') ?? "UNKNOWN";
            }
            catch
            {
                return "UNKNOWN";
            }
        }

        /// <summary>
        /// Accept group invite
        /// </summary>
        public static async Task<bool> acceptInvite(WebView2 webView, string inviteCode)
        {
            // Returns true only when the reply text contains true. Every error path, including a
            // null inviteCode, yields false.
            try
            {
                string code = inviteCode;
                // Invite links are reduced to their code in the same way as in getInviteInfo.
                if (inviteCode.Contains("chat.whatsapp.com/"))
                {
                    code = inviteCode.Split(new[] { "chat.whatsapp.com/" }, StringSplitOptions.None).LastOrDefault() ?? inviteCode;
                }

                // The wait for WPP is longer here (5000 ms, 20 checks of 250 ms). group.join's
                // result is mapped to 'true' when truthy and 'false' otherwise.
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.group && WPP.group.join) {
                                var result = await WPP.group.join(" + JsonConvert.SerializeObject(code) + @");
                                return result ? 'true' : 'false';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('acceptInvite error:', e);
                            return 'false';
                        }
                    })();
                ";
                string result = await ExecuteScriptAwaitAsync(webView, script);
                // This is a substring test, so a quoted "true" counts as success; a null reply
                // counts as failure.
                return result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Logout from WhatsApp
        /// </summary>
        public static bool logout(WebView2 webView)
        {
            try
            {
                // The script waits up to 3000 ms for WPP, awaits conn.logout and reports 'true'
                // only when that call did not throw.
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.conn && WPP.conn.logout) {
                                await WPP.conn.logout();
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('logout error:', e);
                            return 'false';
                        }
                    })();
                ";
                // The thread blocks until the script call completes, so the caller gets a bool
                // directly.
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                // Success means the reply text contains true; a null reply gives false.
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Set profile picture
        /// </summary>
        public static bool setProfilePicture(WebView2 webView, string media)
        {
            try
            {
                // The media string is passed unchanged to profile.setMyProfilePicture, and a null
                // is sent as an empty string. Its format is whatever that WPP call accepts.
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.profile && WPP.profile.setMyProfilePicture) {
                                await WPP.profile.setMyProfilePicture(" + JsonConvert.SerializeObject(media ?? "") + @");
                                return 'true';
                            }
                            return 'false';
                        } catch (e) {
                            console.error('setProfilePicture error:', e);
                            return 'false';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                // The blocking call is the same as in logout. The value is true only when the
                // script reported that setMyProfilePicture resolved.
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Wait for QR code scan
        /// </summary>
        public static async Task<bool> waitForQrCodeScan(WebView2 webView)
        {
            // This method and isAuthenticated both return whatever IsWaInited yields for the same
            // view.
            return await IsWaInited(webView);
        }

        /// <summary>
        /// Check if authenticated
        /// </summary>
        public static async Task<bool> isAuthenticated(WebView2 webView)
        {
            return await IsWaInited(webView);
        }

        /// <summary>
        /// Get chat sync - async check if chat exists
        /// </summary>
        public static async Task<bool> getChatSync(WebView2 webView, string number)
        {
            try
            {
                // Because ?? binds tighter than ?:, this reads as (Contains @ or false) ? number :
                // number + "@c.us". Unlike getNumberId, spaces and symbols are not stripped, and a
                // null number becomes "@c.us".
                string cleanNumber = number?.Contains("@") ?? false ? number : number + "@c.us";
                // The script answers 'false' only when WPP is ready and chat.get resolved falsy.
                // If WPP is unavailable or throws, it answers 'true'.
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.get) {
                                var chat = await WPP.chat.get(" + JsonConvert.SerializeObject(cleanNumber) + @");
                                return chat ? 'true' : 'false';
                            }
                            return 'true';
                        } catch (e) { return 'true'; }
                    })();
                ";
                string result = await ExecuteScriptAwaitAsync(webView, script);
                // A null reply maps to true, in keeping with the script's choice to treat every
                // unknown outcome as "chat exists".
                return result?.Contains("true") ?? true;
            }
            catch
            {
                // Exceptions give true for the same reason, so false always comes from a falsy
                // chat.get result.
                return true;
            }
        }

        /// <summary>
        /// Get chat - simplified returns true if chat exists
        /// </summary>
        public static bool getChat(WebView2 webView, string number)
        {
            try
            {
                // This blocks on getChatSync and returns its answer. A fault in the wait also maps
                // to true below.
                var task = getChatSync(webView, number);
                Wait(webView, task);
                return task.Result;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Find chat by opening/searching a chat with the number
        /// </summary>
        public static async Task<bool> findChatLongSync(WebView2 webView, string number)
        {
            try
            {
                // Number handling is the same as in getChatSync: only a missing @ adds @c.us, and
                // nothing is stripped.
                string cleanNumber = number?.Contains("@") ?? false ? number : number + "@c.us";
                // The script opens the chat with chat.open and reports 'true' once that call
                // resolves. If WPP is unavailable or throws, it reports 'false'.
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.open) {
                                await WPP.chat.open(" + JsonConvert.SerializeObject(cleanNumber) + @");
                                return 'true';
                            }
                            return 'false';
                        } catch (e) { return 'false'; }
                    })();
                ";
                string result = await ExecuteScriptAwaitAsync(webView, script);
                // The substring test treats any reply containing true as success.
                return result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Find chat long - synchronous wrapper
        /// </summary>
        public static bool findChatLong(WebView2 webView, string number)
        {
            try
            {
                // This blocks on findChatLongSync, and any exception from the wait becomes false.
                var task = findChatLongSync(webView, number);
                Wait(webView, task);
                return task.Result;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Query if number exists on WhatsApp and return the serialized number
        /// </summary>
        public static async Task<string> queryExistsSync(WebView2 webView, string number)
        {
            try
            {
                // Cleaning is the same as in getNumberId: spaces, dashes, parentheses and plus
                // signs are removed, and @c.us is appended when no @ is present.
                string cleanNumber = number?.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "") ?? "";
                if (!cleanNumber.Contains("@"))
                {
                    cleanNumber += "@c.us";
                }

                // On a match the script returns the bare user part of the wid, falling back to the
                // text before @ in _serialized. On no match or an error it returns the caller's
                // original number, unchanged and uncleaned.
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.contact && WPP.contact.queryExists) {
                                var result = await WPP.contact.queryExists(" + JsonConvert.SerializeObject(cleanNumber) + @");
                                if (result && result.wid) {
                                    return result.wid.user || result.wid._serialized.split('@')[0];
                                }
                            }
                            return " + JsonConvert.SerializeObject(number ?? "") + @";
                        } catch (e) { return " + JsonConvert.SerializeObject(number ?? "") + @"; }
                    })();
                ";
                // The reply is a quoted string, so trimming the quotes gives, for example,
                // 15551234567.
                string result = await ExecuteScriptAwaitAsync(webView, script);
                // A null reply falls back to the original number. Callers therefore always get
                // either the resolved user part or their own input back.
                return result?.Trim('"') ?? number;
            }
            catch
            {
                return number;
            }
        }

        /// <summary>
        /// Get group members by group ID - ASYNC
        /// </summary>
        public static async Task<List<GroupMembersModel>> GetGroupMembers(string groupId, WebView2 webView)
        {
            // The entry log and the exit logs below bracket every outcome, so each call shows its
            // member count or its error.
            NLogHelper.Info($"=== GetGroupMembers(string) ENTRY for group: {groupId} ===");
            
            // The script waits up to 10000 ms for WPP, then reads the participants. An id ending
            // in @lid is resolved to a phone number through contact.getPnLidEntry when possible.
            // If it cannot be resolved, the raw id minus its @c.us or @lid suffix is kept. The
            // script never returns the list; it writes it to window.__wppMembersResult2 and tracks
            // progress in window.__wppMembersStatus2 (starting, fetching, done, wpp_not_ready or
            // error).
            try
            {
                // ASYNC script - store result in global variable
                string asyncScript = @"
                    (async function() {
                        try {
                            window.__wppMembersResult2 = null;
                            window.__wppMembersStatus2 = 'starting';
                            
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 10000) {
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.group && WPP.group.getParticipants) {
                                window.__wppMembersStatus2 = 'fetching';
                                console.log('GetGroupMembers(string): Fetching participants...');
                                var participants = await WPP.group.getParticipants(" + JsonConvert.SerializeObject(groupId) + @");
                                console.log('GetGroupMembers(string): Got ' + participants.length + ' participants');
                                
                                var phoneNumbers = [];
                                for (var i = 0; i < participants.length; i++) {
                                    var p = participants[i];
                                    var rawId = p.id._serialized || p.id.user || p.id;
                                    var phoneNumber = null;
                                    
                                    // Check if it's a LID format (@lid suffix)
                                    if (rawId.endsWith('@lid')) {
                                        try {
                                            if (WPP.contact && WPP.contact.getPnLidEntry) {
                                                var pnEntry = await WPP.contact.getPnLidEntry(rawId);
                                                if (pnEntry && pnEntry.phoneNumber) {
                                                    phoneNumber = pnEntry.phoneNumber._serialized || pnEntry.phoneNumber.user || pnEntry.phoneNumber;
                                                    if (typeof phoneNumber === 'object') {
                                                        phoneNumber = phoneNumber._serialized || phoneNumber.user;
                                                    }
                                                }
                                            }
                                        } catch (e) {
                                            console.log('GetGroupMembers(string): Could not resolve LID for ' + rawId);
                                        }
                                    } else {
                                        phoneNumber = rawId;
                                    }
                                    
                                    // Clean up and extract phone number
                                    if (phoneNumber) {
                                        phoneNumber = phoneNumber.toString().replace('@c.us', '').replace('@lid', '');
                                        if (phoneNumber && phoneNumber.length > 0 && !phoneNumber.includes('@')) {
                                            phoneNumbers.push({ number: phoneNumber });
                                        }
                                    } else {
                                        var fallback = rawId.replace('@c.us', '').replace('@lid', '');
                                        phoneNumbers.push({ number: fallback });
                                    }
                                }
                                
                                window.__wppMembersResult2 = JSON.stringify(phoneNumbers);
                                window.__wppMembersStatus2 = 'done';
                                console.log('GetGroupMembers(string): Extracted ' + phoneNumbers.length + ' phone numbers');
                            } else {
                                window.__wppMembersResult2 = '[]';
                                window.__wppMembersStatus2 = 'wpp_not_ready';
                            }
                        } catch (e) {
                            console.error('GetGroupMembers(string) error:', e);
                            window.__wppMembersResult2 = '[]';
                            window.__wppMembersStatus2 = 'error: ' + e.message;
                        }
                    })();
                ";

                // Execute the async script non-blocking
                await webView.ExecuteScriptAsync(asyncScript);
                // At this point the script has only been started. The member list is read by
                // polling the globals below.
                NLogHelper.Debug("GetGroupMembers(string): Async script executed");

                // Poll for result
                string pollScript = "JSON.stringify({result: window.__wppMembersResult2, status: window.__wppMembersStatus2});";
                // result stays null until a terminal status is seen. A null here is what triggers
                // the final direct read after the loop.
                string result = null;
                int attempts = 0;
                // Thirty polls of 500 ms give about 15 s of waiting, which leaves room for the
                // script's own 10 s wait for WPP before fetching starts.
                int maxAttempts = 30; // 15 seconds max

                // Each pass waits first, then reads status and result together in one JSON object,
                // so they are seen in the same state.
                while (attempts < maxAttempts)
                {
                    await Task.Delay(500);
                    string pollResult = await webView.ExecuteScriptAsync(pollScript);
                    // Only the first 100 characters of each poll reply are logged. Math.Min keeps
                    // Substring in range for short replies.
                    NLogHelper.Debug($"GetGroupMembers(string) poll {attempts + 1}: {pollResult?.Substring(0, Math.Min(100, pollResult?.Length ?? 0))}");
                    
                    // A bare null means no value came back, so that pass is skipped and counts as
                    // an attempt.
                    if (pollResult != null && pollResult != "null")
                    {
                        try
                        {
                            // Parse status
                            string statusJson = pollResult.Trim('"').Replace("\\\"", "\"").Replace("\\\\", "\\");
                            // The reply is double encoded. For example,
                            // "{\"result\":\"[{\\\"number\\\":\\\"1\\\"}]\",\"status\":\"done\"}"
                            // becomes {"result":"[{\"number\":\"1\"}]","status":"done"} after
                            // trimming, replacing \" and then \\, so result stays a JSON string
                            // inside the object.
                            dynamic statusObj = JsonConvert.DeserializeObject(statusJson);
                            string status = statusObj?.status?.ToString() ?? "";
                            string membersResult = statusObj?.result?.ToString() ?? "";
                            
                            // Only done, wpp_not_ready and error statuses end the loop; starting,
                            // fetching or a null status keep polling. wpp_not_ready and error
                            // carry '[]', which later gives an empty list.
                            if (status == "done" || status == "wpp_not_ready" || status.StartsWith("error"))
                            {
                                result = membersResult;
                                NLogHelper.Debug($"GetGroupMembers(string): Status={status}, Result length={result?.Length ?? 0}");
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A reply that cannot be parsed is logged, and polling continues
                            // rather than aborting the whole read.
                            NLogHelper.Error("[GetGroupMembers] Failed: " + ex.Message, ex);
                        }
                    }
                    attempts++;
                }

                // If still null after polling, get final result
                if (result == null)
                {
                    // After the time runs out, the global is read directly. If the script has not
                    // finished, the || fallback gives '[]' and an empty list.
                    string finalResult = await webView.ExecuteScriptAsync("window.__wppMembersResult2 || '[]';");
                    // The decoding here is the same as for a poll reply, because this result also
                    // comes back as a quoted JSON string.
                    result = finalResult?.Trim('"').Replace("\\\"", "\"").Replace("\\\\", "\\");
                }

                // Length > 2 rejects the empty string and [], so only a non-empty array reaches
                // the deserializer.
                if (result != null && result != "[]" && result.Length > 2)
                {
                    // Each array element is an object with a single number property, which is
                    // deserialized into GroupMembersModel. A null result becomes an empty list.
                    List<GroupMembersModel> members = JsonConvert.DeserializeObject<List<GroupMembersModel>>(result) ?? new List<GroupMembersModel>();
                    NLogHelper.Info($"=== GetGroupMembers(string) EXIT: {members.Count} members ===");
                    return members;
                }
                NLogHelper.Info("=== GetGroupMembers(string) EXIT: 0 members ===");
                return new List<GroupMembersModel>();
            }
            catch (Exception ex)
            {
                NLogHelper.Error("=== GetGroupMembers(string) ERROR: " + ex.Message + " ===", ex);
                return new List<GroupMembersModel>();
            }
        }

        /// <summary>
        /// Send message full with reply
        /// </summary>
        public static async Task<bool> SendMessageFullWithReply(WebView2 webView, string number, int delay, string message)
        {
            // This passes the same view, number, delay and message straight to SendMessageFull and
            // returns its result.
            return await SendMessageFull(webView, number, delay, message);
        }

        /// <summary>
        /// Returns true only when the script reports wpp_success or wapi_success. A null number
        /// throws in Replace below, which is logged and turned into false.
        /// </summary>
        public static async Task<bool> SendMessageSync(WebView2 webView, string number, string message, bool arg1 = false, bool arg2 = false, object holder = null)
        {
            NLogHelper.Info($"=== WPPHelperPort.SendMessageSync called for {number} ===");

            try
            {
                // Clean the number
                string cleanNumber = number.Contains("@") ? number : number.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "");
                if (!cleanNumber.Contains("@"))
                {
                    cleanNumber += "@c.us";
                }
                
                // Escape message for JavaScript injection
                string escapedMessage = message?
                    .Replace("\\", "\\\\")
                    .Replace("'", "\\'")
                    .Replace("\n", "\\n")
                    .Replace("\r", "")
                    .Replace("`", "\\`")
                    .Replace("${", "\\${") ?? "";

                // The message is placed in a backtick template literal, so it is escaped first.
                // The backslash is doubled before any other step so that the backslashes added
                // later are not doubled again. For example, Hi `Bob` plus CRLF plus ${x} becomes
                // Hi \`Bob\`\n\${x}. Carriage returns are dropped, and ${ is escaped so it cannot
                // start an interpolation.
                NLogHelper.Info($"Cleaned number: {cleanNumber}, Message length: {message?.Length ?? 0}");

                // Inject message sending script - use WPP API (modern wa-js library)
                string script = @"
                    (async function() {
                        try {
                            // Check if WPP is available (modern wa-js library)
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendTextMessage) {
                                console.log('SendMessageSync: WPP found, checking isReady...');
                                
                                // Wait for WPP to be ready (up to 5 seconds)
                                var maxWait = 5000;
                                var waited = 0;
                                while (!WPP.isReady && waited < maxWait) {
                                    await new Promise(r => setTimeout(r, 250));
                                    waited += 250;
                                }
                                
                                if (WPP.isReady) {
                                    console.log('SendMessageSync: Sending via WPP.chat.sendTextMessage');
                                    var result = await WPP.chat.sendTextMessage(" + JsonConvert.SerializeObject(cleanNumber) + ", `" + escapedMessage + @"`, {
                                        createChat: true
                                    });
                                    console.log('SendMessageSync: WPP result:', result ? 'success' : 'failed');
                                    return 'wpp_success';
                                } else {
                                    console.log('SendMessageSync: WPP not ready after timeout');
                                }
                            }
                            
                            // Fallback to WAPI
                            if (typeof WAPI !== 'undefined' && WAPI.sendMessage) {
                                console.log('SendMessageSync: Using WAPI.sendMessage');
                                WAPI.sendMessage(" + JsonConvert.SerializeObject(cleanNumber) + ", `" + escapedMessage + @"`);
                                return 'wapi_success';
                            }
                            
                            console.log('SendMessageSync: No API available');
                            return 'no_api';
                        } catch (e) {
                            console.error('SendMessageSync error:', e);
                            return 'error:' + e.message;
                        }
                    })();
                ";
                // The script prefers WPP.chat.sendTextMessage with createChat, waiting up to 5000
                // ms for isReady. wpp_success means that call resolved, whatever value it
                // returned. If WPP is missing or never becomes ready, it falls back to
                // WAPI.sendMessage without awaiting it and reports wapi_success. Otherwise it
                // reports no_api or error plus the message text.
                string result = await ExecuteScriptAwaitAsync(webView, script);
                // Removing every quote turns the JSON-encoded reply "wpp_success" into
                // wpp_success, so it can be logged and matched by prefix. A null reply becomes the
                // text null.
                string resultStr = result?.Replace("\"", "") ?? "null";
                NLogHelper.Info($"SendMessageSync result for {number}: {resultStr}");
                
                // no_api, error:… and null all give false. The prefix test tolerates any trailing
                // text after a success tag.
                return resultStr.StartsWith("wpp_success") || resultStr.StartsWith("wapi_success");
            }
            catch (Exception ex)
            {
                NLogHelper.Error($"SendMessageSync failed for {number}: {ex.Message}", ex);
                return false;
            }
        }
        /// <summary>
        /// Send text message with URL preview
        /// </summary>
        public static async Task<bool> sendTextMessageWithPreviewSync(WebView2 webView, string number, string message)
        {
            // No preview-specific option is passed; this sends through SendMessageSync's plain
            // text path with the default flags.
            return await SendMessageSync(webView, number, message);
        }

        /// <summary>
        /// Send poll message (create poll to number)
        /// </summary>
        public static async Task<bool> sendCreatePollMessageToNumberSync(WebView2 webView, string number, object poll)
        {
            return await Task.Run(() => SendPoll(webView, number?.Contains("@") ?? false ? number : number + "@c.us", poll));
        }

        /// <summary>
        /// Send poll message (create poll to number) - void variant
        /// </summary>
        public static void sendCreatePollMessageToNumber(WebView2 webView, string number, object poll)
        {
            SendPoll(webView, number?.Contains("@") ?? false ? number : number + "@c.us", poll);
        }

        /// <summary>
        /// Inject wapi into WebView
        /// </summary>
        public static async Task<string> InjectWapiSync(WebView2 webView, string folderPath)
        {
            // The folder path is passed to InjectWapi, and its string result is returned
            // unchanged.
            return await InjectWapi(webView, folderPath);
        }

        /// <summary>
        /// Send audio file as voice note
        /// </summary>
        public static async Task<bool> sendAudioFile(WebView2 webView, string number, string base64)
        {
            try
            {
                // A null number becomes "@c.us". Otherwise @c.us is added only when no @ is
                // present, with no character stripping.
                string cleanNumber = number?.Contains("@") ?? false ? number : number + "@c.us";
                // The script waits up to 5000 ms for WPP. It then sends the base64 payload through
                // chat.sendFileMessage with type audio and isPtt true, and a null payload is sent
                // as an empty string. 'true' means the send call resolved.
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.sendFileMessage) {
                                await WPP.chat.sendFileMessage(" + JsonConvert.SerializeObject(cleanNumber) + @", " + JsonConvert.SerializeObject(base64 ?? "") + @", { type: 'audio', isPtt: true });
                                return 'true';
                            }
                            return 'false';
                        } catch (e) { console.error('sendAudioFile error:', e); return 'false'; }
                    })();
                ";
                string result = await ExecuteScriptAwaitAsync(webView, script);
                // Any reply text containing true counts as sent; null or false counts as failure.
                return result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Send video as video note
        /// </summary>
        public static async Task<bool> sendVideoNote(WebView2 webView, string number, string base64)
        {
            try
            {
                // Number handling is the same as in sendAudioFile: @c.us is appended only when no
                // @ is present.
                string cleanNumber = number?.Contains("@") ?? false ? number : number + "@c.us";
                // The call matches sendAudioFile except for the options: type video and isPtv true
                // (a round video note) are passed to chat.sendFileMessage.
                string script = @"
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.sendFileMessage) {
                                await WPP.chat.sendFileMessage(" + JsonConvert.SerializeObject(cleanNumber) + @", " + JsonConvert.SerializeObject(base64 ?? "") + @", { type: 'video', isPtv: true });
                                return 'true';
                            }
                            return 'false';
                        } catch (e) { console.error('sendVideoNote error:', e); return 'false'; }
                    })();
                ";
                // The outcome is read by the same substring test for true as in sendAudioFile.
                string result = await ExecuteScriptAwaitAsync(webView, script);
                return result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        #endregion
    }
}
