/*
 * Automates the web client inside a WebView2 control by building JavaScript strings and running
 * them with ExecuteScriptAsync. Most scripts target the WPP global, which InjectWapi loads from
 * wppconnect-wa.js. Detection methods read a single boolean back. Send, seen and validation
 * methods first normalise the phone number into a chat id ending in @c.us or @g.us, embed it with
 * JsonConvert, and wait inside the page for WPP.isReady before calling it. Scripts whose outcome
 * must reach C# store it in window globals that a later polling loop reads. Most methods block the
 * caller with Task.Wait or Thread.Sleep, catch exceptions, and report failure only through logs or
 * fixed return values.
 */
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Web;
using System.Threading.Tasks;
using System.IO;

namespace WASender
{
    /// <summary>
    /// Drives WhatsApp Web through the WPP (wa-js) API, falling back to WAPI and the DOM.
    /// </summary>
    public partial class WPPHelperPort
    {
        #region Core Detection Methods

        /// <summary>
        /// Returns true as soon as any of eight checks in the page passes, tried in order from WPP
        /// library state, through the Store socket state, down to DOM elements that only exist once
        /// the chat list has loaded, so it can succeed before WPP has been injected.
        /// </summary>
        public static async Task<bool> IsWaInited(WebView2 webView)
        {
            try
            {
                // Simple check - looks for chat list element which indicates WhatsApp is loaded and authenticated
                // First checks for WPP library (used in wa-js), then chat-list element
                string script = @"
                    (function() {
                        try {
                            // Strategy 1: Check if WPP (wppconnect wa-js) is ready
                            if (typeof WPP !== 'undefined' && WPP.isReady) {
                                return true;
                            }
                            
                            // Strategy 2: Check if WPP.conn is authenticated
                            if (typeof WPP !== 'undefined' && WPP.conn && WPP.conn.isAuthenticated) {
                                return true;
                            }
                            
                            // Strategy 3: Check WhatsApp Store state (internal WhatsApp API)
                            if (typeof Store !== 'undefined' && Store.State && Store.State.Socket !== 'undefined') {
                                var state = Store.State.Socket;
                                if (state === 'CONNECTED' || state === 'RESUMING') {
                                    return true;
                                }
                            }
                            
                            // Strategy 4: Check for chat-list element (classic selector)
                            if (document.querySelector('[data-testid=""chat-list""]') !== null) {
                                return true;
                            }
                            
                            // Strategy 5: Check for side panel (another common element when logged in)
                            if (document.getElementById('side') !== null) {
                                return true;
                            }
                            
                            // Strategy 6: Check for pane-side (alternative selector)
                            if (document.getElementById('pane-side') !== null) {
                                return true;
                            }
                            
                            // Strategy 7: Check for app div being in authenticated state
                            var app = document.getElementById('app');
                            if (app && app.querySelector('[data-testid=""default-user""]')) {
                                return true;
                            }
                            
                            // Strategy 8: Check for conversation panels
                            if (document.querySelector('[data-testid=""conversation-panel-wrapper""]') !== null) {
                                return true;
                            }
                            
                            return false;
                        } catch(e) {
                            console.error('isWaInited error:', e);
                            return false;
                        }
                    })();
                ";
                // ExecuteScriptAsync hands back the script's value as JSON text, so a JavaScript
                // true arrives as the string true; anything else, including false from the
                // script's own catch, counts as not logged in.
                string result = await webView.ExecuteScriptAsync(script);
                return result == "true";
            }
            catch
            {
                // Any exception from running the script is reported as not ready instead of
                // reaching the caller.
                return false;
            }
        }

        /// <summary>
        /// Lower-case alias that delegates to IsWaInited, so both spellings behave identically.
        /// </summary>
        public static async Task<bool> isWaInited(WebView2 webView)
        {
            return await IsWaInited(webView);
        }

        #endregion

        #region Message Sending (Modern WPP API)

        /// <summary>
        /// Focuses the compose box of the chat already open in the page and reports whether one was
        /// found, blocking the calling thread on task.Wait until the script call completes.
        /// </summary>
        public static bool markIsComposing(WebView2 webView, string number, int interval)
        {
            try
            {
                string script = @"
                    (function() {
                        var input = document.querySelector('[data-testid=""compose-input""]');
                        if (input) {
                            input.focus();
                            return true;
                        }
                        return false;
                    })();
                ";
                var task = webView.ExecuteScriptAsync(script);
                Wait(webView, task);
                return task.Result == "true";
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Opens a chat with the specified number.
        /// </summary>
        public static void OpenChatopenChatBottomAsync(WebView2 webView, string number)
        {
            try
            {
                // Uri.EscapeDataString percent-encodes the number, so a leading + becomes %2B and
                // spaces become %20 instead of breaking the query string.
                string url = "https://web.whatsapp.com/send?phone=" + Uri.EscapeDataString(number);
                // SerializeObject turns the URL into a quoted JavaScript string literal, and
                // window.open with _self loads it in the current page rather than in a new window.
                string script = $@"
                    (function() {{
                        window.open({JsonConvert.SerializeObject(url)}, '_self');
                    }})();
                ";
                var task = webView.ExecuteScriptAsync(script);
                Wait(webView, task);
            }
            catch (Exception ex)
            {
                // Failures are only logged; the caller gets no signal that the chat did not open.
                NLogHelper.Error($"[OpenChatopenChatBottomAsync] Failed: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Send message using the WPP API, with WAPI and DOM fallbacks
        /// </summary>
        public static void SendMessage(WebView2 webView, string number, string message, bool isGroup = false)
        {
            NLogHelper.Info($"=== WPPHelperPort.SendMessage called for {number} ===");
            try
            {
                // Clean a bare number - remove spaces, dashes, parentheses and plus signs; a full id
                // stays whole
                string cleanNumber = number.Contains("@") ? number : number.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "");
                
                // Add domain suffix if not present
                if (!cleanNumber.Contains("@"))
                {
                    cleanNumber += isGroup ? "@g.us" : "@c.us";
                }
                
                // Escape message for safe injection
                string escapedMessage = message.Replace("\\", "\\\\")
                                               .Replace("'", "\\'")
                                               .Replace("\n", "\\n")
                                               .Replace("\r", "")
                                               .Replace("`", "\\`")
                                               .Replace("${", "\\${");
                
                // The message is spliced into a JavaScript template literal between backticks.
                // Backslashes are doubled first so the backslashes added by later replacements are
                // not doubled again. Backticks and ${ are escaped so the literal cannot end early
                // or interpolate, newlines become \n and carriage returns are dropped; a`b becomes
                // a\`b.
                NLogHelper.Info($"Cleaned number: {cleanNumber}, Message length: {message.Length}");
                
                // Uses the existing WPP (wppconnect wa-js) if available, falls back to WAPI
                string script = @"
                    (async function() {
                        try {
                            // Check if WPP is available (modern wa-js library)
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendTextMessage) {
                                console.log('WPPHelperPort: WPP found');
                                
                                // Wait for WPP to be ready (up to 5 seconds)
                                var maxWait = 5000;
                                var waited = 0;
                                while (!WPP.isReady && waited < maxWait) {
                                    await new Promise(r => setTimeout(r, 250));
                                    waited += 250;
                                }
                                
                                if (WPP.isReady) {
                                    console.log('WPPHelperPort: Sending via WPP.chat.sendTextMessage');
                                    var result = await WPP.chat.sendTextMessage(" + JsonConvert.SerializeObject(cleanNumber) + ", `" + escapedMessage + @"`, {
                                        createChat: true
                                    });
                                    console.log('WPPHelperPort: WPP result:', result ? 'success' : 'failed');
                                    return 'wpp_success';
                                } else {
                                    console.log('WPPHelperPort: WPP not ready');
                                }
                            }
                            
                            // Fallback to WAPI
                            if (typeof WAPI !== 'undefined' && WAPI.sendMessage) {
                                console.log('WPPHelperPort: Using WAPI.sendMessage');
                                WAPI.sendMessage(" + JsonConvert.SerializeObject(cleanNumber) + ", `" + escapedMessage + @"`);
                                return 'wapi_success';
                            }
                            
                            // Fallback to DOM manipulation
                            console.log('WPPHelperPort: No API available, trying DOM');
                            var input = document.querySelector('[data-testid=""conversation-compose-box-input""]') || 
                                        document.querySelector('[contenteditable=""true""][data-tab=""10""]') ||
                                        document.querySelector('[data-testid=""compose-input""]');
                            if (input) {
                                input.focus();
                                document.execCommand('insertText', false, `" + escapedMessage + @"`);
                                await new Promise(r => setTimeout(r, 500));
                                var sendButton = document.querySelector('[data-testid=""send""]') || 
                                                 document.querySelector('[data-icon=""send""]')?.closest('button');
                                if (sendButton) {
                                    sendButton.click();
                                    return 'dom_success';
                                }
                            }
                            return 'no_method';
                        } catch (e) {
                            console.error('WPPHelperPort error:', e);
                            return 'error:' + e.message;
                        }
                    })();
                ";
                
                // The page tries three routes in order. First it waits up to 5000 ms in 250 ms
                // steps, at most 20 checks, for WPP.isReady and calls WPP.chat.sendTextMessage
                // with createChat. Next it tries WAPI.sendMessage. Last it types into the compose
                // box with execCommand insertText and clicks the send button after 500 ms. That
                // last route never uses cleanNumber and reaches only the chat already open.
                var task = ExecuteScriptAwaitAsync(webView, script);
                // Blocks the calling thread until the script call completes.
                Wait(webView, task);
                // Quotes are stripped from the JSON result and a null result is logged as null;
                // the value is only logged, so callers of SendMessage cannot tell which route ran.
                string result = task.Result?.Replace("\"", "") ?? "null";
                NLogHelper.Info($"WPPHelperPort.SendMessage result for {number}: {result}");
            }
            catch (Exception ex)
            {
                // Exceptions, including those from a null number or message, are logged and not
                // rethrown.
                NLogHelper.Error($"WPPHelperPort.SendMessage failed for {number}: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Sends to an individual contact through SendMessage with isGroup false.
        /// </summary>
        public static void sendTextMessage(WebView2 webView, string number, string message)
        {
            SendMessage(webView, number, message, false);
        }

        /// <summary>
        /// Same path as sendTextMessage; the preview variants add no separate handling.
        /// </summary>
        public static void sendTextMessageWithPreview(WebView2 webView, string number, string message)
        {
            SendMessage(webView, number, message, false);
        }

        /// <summary>
        /// Delegates to the four-argument overload, which sends through SendMessage.
        /// </summary>
        public static void sendTextMessageWithPreview(WebView2 webView, string number, string message, bool isGroup, bool tagAll)
        {
            sendTextMessageWithPreview(webView, number, message, isGroup);
        }

        public static void sendTextMessageWithPreview(WebView2 webView, string number, string message, bool isGroup)
        {
            SendMessage(webView, number, message, isGroup);
        }

        #endregion

        #region Video/Media Sending (Modern WPP API)

        /// <summary>
        /// Sends base64 media with WPP.chat.sendFileMessage and type auto, leaving the media kind
        /// to the library. Unlike SendMessage there is no WAPI or DOM route. After 5000 ms without
        /// WPP.isReady the script gives up with wpp_not_ready.
        /// </summary>
        public static void SendVideoAsync(WebView2 webView, string number, string base64Data, string caption)
        {
            // Sends media using the WPP API and waits for the script to return
            try
            {
                string cleanNumber = number.Contains("@") ? number : number.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "");
                // Without an @, the suffix is guessed from length: a cleaned id longer than 15
                // characters is treated as a group. So 15551234567, with 11 characters, gets
                // @c.us, while an 18-digit id gets @g.us.
                if (!cleanNumber.Contains("@")) cleanNumber += cleanNumber.Length > 15 ? "@g.us" : "@c.us";
                // The caption gets the same template-literal escaping as SendMessage, and a null
                // caption becomes an empty string.
                string escapedCaption = caption?.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\n", "\\n").Replace("\r", "").Replace("`", "\\`").Replace("${", "\\${") ?? "";
                
                NLogHelper.Info($"SendVideoAsync: Sending media to {cleanNumber}");
                
                // Modern WPP API - uses sendFileMessage
                string script = @"
                    (async function() {
                        try {
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.sendFileMessage) {
                                console.log('SendVideoAsync: Using WPP.chat.sendFileMessage');
                                await WPP.chat.sendFileMessage(" + JsonConvert.SerializeObject(cleanNumber) + ", " + JsonConvert.SerializeObject(base64Data) + @", {
                                    type: 'auto',
                                    caption: `" + escapedCaption + @"`
                                });
                                return 'wpp_success';
                            }
                            
                            console.log('SendVideoAsync: WPP not available');
                            return 'wpp_not_ready';
                        } catch (e) {
                            console.error('SendVideoAsync error:', e);
                            return 'error:' + e.message;
                        }
                    })();
                ";
                
                // base64Data is embedded as a JSON string literal, so the script text grows with
                // the encoded file size.
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                string result = task.Result?.Replace("\"", "") ?? "null";
                NLogHelper.Info($"SendVideoAsync result: {result}");
            }
            catch (Exception ex)
            {
                NLogHelper.Error($"SendVideoAsync failed: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Delegates to the four-argument overload.
        /// </summary>
        public static void SendVideoAsync(WebView2 webView, string number, string base64Data, string caption, string fileName)
        {
            SendVideoAsync(webView, number, base64Data, caption);
        }

        /// <summary>
        /// Delegates to the four-argument overload.
        /// </summary>
        public static void SendVideoAsync(WebView2 webView, string number, string base64Data, string caption, string fileName, object holder)
        {
            SendVideoAsync(webView, number, base64Data, caption);
        }

        /// <summary>
        /// Sends media and polls the page until the send has completed
        /// </summary>
        public static async Task<bool> SendVideosync(WebView2 webView, string number, string base64Data, string caption)
        {
            // Unlike SendVideoAsync, this version is awaited instead of blocking, and it returns
            // true only when the page reports success.
            try
            {
                string cleanNumber = number.Contains("@") ? number : number.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "");
                if (!cleanNumber.Contains("@")) cleanNumber += cleanNumber.Length > 15 ? "@g.us" : "@c.us";
                string escapedCaption = caption?.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\n", "\\n").Replace("\r", "").Replace("`", "\\`").Replace("${", "\\${") ?? "";
                
                NLogHelper.Info($"SendVideosync: Sending media to {cleanNumber}");
                
                // The script first resets window.__sendVideoResult and __sendVideoStatus. That
                // reset runs before the first await, so it finishes with the script call and the
                // polling below cannot read a previous call's outcome. Because these globals are
                // shared, two sends on the same WebView2 must not overlap.
                string script = @"
                    (async function() {
                        try {
                            window.__sendVideoResult = null;
                            window.__sendVideoStatus = 'starting';
                            
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.sendFileMessage) {
                                console.log('SendVideosync: Using WPP.chat.sendFileMessage');
                                var result = await WPP.chat.sendFileMessage(" + JsonConvert.SerializeObject(cleanNumber) + ", " + JsonConvert.SerializeObject(base64Data) + @", {
                                    type: 'auto',
                                    caption: `" + escapedCaption + @"`
                                });
                                window.__sendVideoResult = result ? 'success' : 'failed';
                                window.__sendVideoStatus = 'done';
                                return true;
                            }
                            
                            window.__sendVideoResult = 'wpp_not_ready';
                            window.__sendVideoStatus = 'done';
                            return false;
                        } catch (e) {
                            console.error('SendVideosync error:', e);
                            window.__sendVideoResult = 'error:' + e.message;
                            window.__sendVideoStatus = 'done';
                            return false;
                        }
                    })();
                ";
                
                // This returns once the script has started; completion is learned only through the
                // window globals.
                await webView.ExecuteScriptAsync(script);
                
                // Poll for result
                string pollScript = "JSON.stringify({result: window.__sendVideoResult, status: window.__sendVideoStatus});";
                // Polls up to 20 times at 500 ms, about 10 seconds after the script call returns;
                // the in-page wait for WPP.isReady already uses up to 5 of those.
                int attempts = 0;
                while (attempts < 20)
                {
                    await Task.Delay(500);
                    string pollResult = await webView.ExecuteScriptAsync(pollScript);
                    // A done status covers success, failed, wpp_not_ready and error results alike,
                    // so the JSON is then checked for success.
                    // {"result":"success","status":"done"} returns true, while
                    // {"result":"wpp_not_ready","status":"done"} returns false.
                    if (pollResult != null && pollResult.Contains("done"))
                    {
                        NLogHelper.Info($"SendVideosync completed: {pollResult}");
                        return pollResult.Contains("success");
                    }
                    attempts++;
                }
                // No done status within 20 polls is reported as false, though the send may still
                // finish later in the page.
                return false;
            }
            catch (Exception ex)
            {
                NLogHelper.Error($"SendVideosync failed: {ex.Message}", ex);
                return false;
            }
        }

        /// <summary>
        /// Delegates to the four-argument overload.
        /// </summary>
        public static async Task<bool> SendVideosync(WebView2 webView, string number, string base64Data, string caption, string fileName)
        {
            return await SendVideosync(webView, number, base64Data, caption);
        }

        /// <summary>
        /// Delegates to the four-argument overload.
        /// </summary>
        public static async Task<bool> SendVideosync(WebView2 webView, string number, string base64Data, string caption, string fileName, object holder)
        {
            return await SendVideosync(webView, number, base64Data, caption);
        }

        /// <summary>
        /// Sends base64 audio as a push-to-talk voice note through WPP.chat.sendFileMessage with
        /// type audio and isPtt true. It keeps the same length-based suffix rule, 5000 ms readiness
        /// wait and blocking Wait as SendVideoAsync.
        /// </summary>
        public static void SendAudioAsync(WebView2 webView, string number, string base64Data, string caption)
        {
            try
            {
                string cleanNumber = number.Contains("@") ? number : number.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "");
                if (!cleanNumber.Contains("@")) cleanNumber += cleanNumber.Length > 15 ? "@g.us" : "@c.us";
                
                NLogHelper.Info($"SendAudioAsync: Sending audio to {cleanNumber}");
                
                string script = @"
                    (async function() {
                        try {
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.sendFileMessage) {
                                console.log('SendAudioAsync: Using WPP.chat.sendFileMessage');
                                await WPP.chat.sendFileMessage(" + JsonConvert.SerializeObject(cleanNumber) + ", " + JsonConvert.SerializeObject(base64Data) + @", {
                                    type: 'audio',
                                    isPtt: true  // Push-to-talk voice message
                                });
                                return 'wpp_success';
                            }
                            
                            console.log('SendAudioAsync: WPP not available');
                            return 'wpp_not_ready';
                        } catch (e) {
                            console.error('SendAudioAsync error:', e);
                            return 'error:' + e.message;
                        }
                    })();
                ";
                
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                string result = task.Result?.Replace("\"", "") ?? "null";
                NLogHelper.Info($"SendAudioAsync result: {result}");
            }
            catch (Exception ex)
            {
                NLogHelper.Error($"SendAudioAsync failed: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Delegates to the four-argument overload.
        /// </summary>
        public static void SendAudioAsync(WebView2 webView, string number, string base64Data, string caption, object holder)
        {
            SendAudioAsync(webView, number, base64Data, caption);
        }

        /// <summary>
        /// Documents and other files take the same type auto path as videos through SendVideoAsync.
        /// </summary>
        public static void SendAttachmentAsync(WebView2 webView, string number, string base64Data, string fileName, string caption)
        {
            SendVideoAsync(webView, number, base64Data, caption);
        }

        /// <summary>
        /// Awaitable counterpart that returns the success flag from SendVideosync.
        /// </summary>
        public static async Task<bool> SendAttachmentsync(WebView2 webView, string number, string base64Data, string fileName, string caption)
        {
            return await SendVideosync(webView, number, base64Data, caption);
        }

        /// <summary>
        /// A group is reached only if groupId already contains @ or is longer than 15 characters
        /// after cleaning, by the length rule in SendVideoAsync.
        /// </summary>
        public static void SendVideoToGroup(WebView2 webView, string groupId, string base64Data, string caption)
        {
            SendVideoAsync(webView, groupId, base64Data, caption);
        }

        public static void SendAttachmentToGroup(WebView2 webView, string groupId, string base64Data, string fileName, string caption)
        {
            SendAttachmentAsync(webView, groupId, base64Data, fileName, caption);
        }

        #endregion

        #region Button Message Sending

        /// <summary>
        /// Sends message as plain text through SendMessage and returns true once that call returns;
        /// SendMessage logs its own failures instead of throwing.
        /// </summary>
        public static bool sendButtonWithMessage(WebView2 webView, object mesageModel, string number, string message)
        {
            try
            {
                SendMessage(webView, number, message, false);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool sendButtonWithMessageToGroup(WebView2 webView, object mesageModel, string groupId, string message)
        {
            return sendButtonWithMessage(webView, mesageModel, groupId, message);
        }

        #endregion

        #region Chat Management

        /// <summary>
        /// Marks the chat as read through WPP.chat.markIsRead, using the length-based suffix rule
        /// of the media senders. Its readiness wait is shorter, at 3000 ms, and the page result is
        /// never read back.
        /// </summary>
        public static void sendSeen(WebView2 webView, string number)
        {
            try
            {
                string cleanNumber = number.Contains("@") ? number : number.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "");
                if (!cleanNumber.Contains("@")) cleanNumber += cleanNumber.Length > 15 ? "@g.us" : "@c.us";

                // modern WPP API for mark as read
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
                                await WPP.chat.markIsRead(" + JsonConvert.SerializeObject(cleanNumber) + @");
                                return 'wpp_success';
                            }
                            return 'wpp_not_ready';
                        } catch (e) {
                            console.error('sendSeen error:', e);
                            return 'error';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
            }
            catch (Exception ex)
            {
                NLogHelper.Error($"[sendSeen] Failed: {ex.Message}", ex);
            }
        }

        #endregion

        #region Number Validation

        public static int validateNumberInt(WebView2 webView, string number)
        {
            try
            {
                // Clean number for modern WPP
                string cleanNumber = number.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "");
                if (!cleanNumber.Contains("@")) cleanNumber += "@c.us";

                // Modern WPP API - use WPP.contact.queryExists
                string script = @"
                    (async function() {
                        try {
                            window.__validateResult = null;
                            window.__validateStatus = 'starting';
                            
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.contact && WPP.contact.queryExists) {
                                var result = await WPP.contact.queryExists(" + JsonConvert.SerializeObject(cleanNumber) + @");
                                window.__validateResult = (result && result.wid) ? '1' : '0';
                                window.__validateStatus = 'done';
                            } else {
                                window.__validateResult = '3';
                                window.__validateStatus = 'done';
                            }
                        } catch (e) {
                            console.error('validateNumberInt error:', e);
                            window.__validateResult = '3';
                            window.__validateStatus = 'done';
                        }
                    })();
                ";
                
                // The script resets window.__validateResult to null before its first await, so the
                // reset completes with this call and a stale value from an earlier check is never
                // read.
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                
                // Poll for result with timeout
                string pollScript = "window.__validateResult;";
                // Polls up to 10 times with Thread.Sleep(500), blocking the calling thread for
                // about 5 seconds. That matches the script's own 5000 ms readiness wait, so a slow
                // start followed by a slow query returns 3.
                int attempts = 0;
                while (attempts < 10)
                {
                    Thread.Sleep(500);
                    var pollTask = webView.ExecuteScriptAsync(pollScript);
                    Wait(webView, pollTask);
                    // The poll returns JSON such as "1"; trimming the quotes gives 1, while a
                    // still-null global arrives as the text null and keeps the loop going.
                    string result = pollTask.Result?.Trim('"');
                    if (!string.IsNullOrEmpty(result) && result != "null" && int.TryParse(result, out int value))
                    {
                        return value;
                    }
                    attempts++;
                }
                return 3; // timeout
            }
            catch
            {
                return 3; // 3 = error
            }
        }

        /// <summary>
        /// Delegates to validateNumberInt and returns the same 1, 0 or 3 codes.
        /// </summary>
        public static int validateNumberThreeInt(WebView2 webView, string number)
        {
            return validateNumberInt(webView, number);
        }

        /// <summary>
        /// Returns the registered user id when the number exists and otherwise the input exactly as
        /// given. +1 (555) 123-4567 comes back as 15551234567 when found. It comes back unchanged
        /// when not found, when WPP is unavailable, on errors, or after the polls time out.
        /// </summary>
        public static string queryExists(WebView2 webView, string number)
        {
            try
            {
                string cleanNumber = number.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "");
                if (!cleanNumber.Contains("@")) cleanNumber += "@c.us";

                // Modern WPP API
                string script = @"
                    (async function() {
                        try {
                            window.__queryExistsResult = null;
                            window.__queryExistsStatus = 'starting';
                            
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.contact && WPP.contact.queryExists) {
                                var result = await WPP.contact.queryExists(" + JsonConvert.SerializeObject(cleanNumber) + @");
                                if (result && result.wid) {
                                    window.__queryExistsResult = result.wid.user || result.wid._serialized.split('@')[0];
                                } else {
                                    window.__queryExistsResult = " + JsonConvert.SerializeObject(number) + @";
                                }
                                window.__queryExistsStatus = 'done';
                            } else {
                                window.__queryExistsResult = " + JsonConvert.SerializeObject(number) + @";
                                window.__queryExistsStatus = 'done';
                            }
                        } catch (e) {
                            console.error('queryExists error:', e);
                            window.__queryExistsResult = " + JsonConvert.SerializeObject(number) + @";
                            window.__queryExistsStatus = 'done';
                        }
                    })();
                ";
                
                // The user part comes from wid.user, or from the text before @ in wid._serialized
                // when user is empty; the null reset before the first await again keeps earlier
                // results from being read.
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                
                // Poll for result
                string pollScript = "window.__queryExistsResult;";
                int attempts = 0;
                while (attempts < 10)
                {
                    Thread.Sleep(500);
                    var pollTask = webView.ExecuteScriptAsync(pollScript);
                    Wait(webView, pollTask);
                    // Any non-null value ends polling, including the original number written on
                    // failure, so the loop stops early on both outcomes.
                    string result = pollTask.Result?.Trim('"');
                    if (!string.IsNullOrEmpty(result) && result != "null")
                    {
                        return result;
                    }
                    attempts++;
                }
                // Ten polls at 500 ms without a value fall back to the original number.
                return number;
            }
            catch
            {
                return number;
            }
        }

        #endregion

        #region WAPI/WPP Injection

        /// <summary>
        /// True when either the WPP or the WAPI global exists; it does not check WPP.isReady, which
        /// IsWPPReadyAsync does.
        /// </summary>
        public static async Task<bool> isWPPinjectedAsync(WebView2 webView)
        {
            try
            {
                // Check for WPP (wppconnect wa-js) or WAPI
                string script = "typeof WPP !== 'undefined' || typeof WAPI !== 'undefined';";
                string result = await webView.ExecuteScriptAsync(script);
                return result == "true";
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Alias that delegates to isWPPinjectedAsync.
        /// </summary>
        public static async Task<bool> IsWPPinjectedAsync(WebView2 webView)
        {
            return await isWPPinjectedAsync(webView);
        }

        /// <summary>
        /// Alias that delegates to isWPPinjectedAsync.
        /// </summary>
        public static async Task<bool> isWPPinjected(WebView2 webView)
        {
            return await isWPPinjectedAsync(webView);
        }

        /// <summary>
        /// Reads wppconnect-wa.js from folderPath, runs its whole text in the page, and returns the
        /// JSON result of ExecuteScriptAsync. A missing file skips injection and returns an empty
        /// string, the same value returned on any exception. Use isWPPinjectedAsync or
        /// IsWPPReadyAsync to confirm that injection worked.
        /// </summary>
        public static async Task<string> InjectWapi(WebView2 webView, string folderPath)
        {
            try
            {
                string result = "";
                
                // Load WPP.js (wppconnect wa-js)
                string wppPath = Path.Combine(folderPath, "wppconnect-wa.js");
                if (File.Exists(wppPath))
                {
                    string wppScript = File.ReadAllText(wppPath);
                    result = await webView.ExecuteScriptAsync(wppScript);
                    // This message goes to Debug.WriteLine, which writes only in debug builds, and
                    // not to the NLog log used elsewhere in the class.
                    System.Diagnostics.Debug.WriteLine($"Injected wppconnect-wa.js (WPP library)");
                }
                
                return result;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error injecting WAPI: {ex.Message}");
                return "";
            }
        }

        /// <summary>
        /// True only once WPP is loaded and reports isReady, the same flag every send and query
        /// script waits on.
        /// </summary>
        public static async Task<bool> IsWPPReadyAsync(WebView2 webView)
        {
            try
            {
                string script = "typeof WPP !== 'undefined' && WPP.isReady;";
                string result = await webView.ExecuteScriptAsync(script);
                return result == "true";
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Unread Messages (Modern WPP API)

        /// <summary>
        /// Queries unread chats using the WPP API
        /// </summary>
        public static List<WASender.Models.UnReadMessagesModel> GetAllUnreadMessages2(WebView2 webView)
        {
            // The script waits up to 3000 ms for WPP and lists every chat. It keeps chats with
            // hasUnread or a positive unreadCount and serialises each as a number (user part, else
            // full serialized id) plus unreadCount. A chat whose properties throw is skipped by
            // the inner try.
            try
            {
                // Modern WPP API - get unread chats
                string script = @"
                    (async function() {
                        try {
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.list) {
                                // Get all chats and filter manually to avoid wa-js filter issues
                                var allChats = await WPP.chat.list();
                                var chats = [];
                                for (var i = 0; i < allChats.length; i++) {
                                    try {
                                        if (allChats[i].hasUnread || allChats[i].unreadCount > 0) {
                                            chats.push(allChats[i]);
                                        }
                                    } catch (e) {}
                                }
                                return JSON.stringify(chats.map(c => ({
                                    number: c.id.user || c.id._serialized,
                                    unreadCount: c.unreadCount || 0
                                })));
                            }
                            return '[]';
                        } catch (e) {
                            console.error('GetAllUnreadMessages2 error:', e);
                            return '[]';
                        }
                    })();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return JsonConvert.DeserializeObject<List<WASender.Models.UnReadMessagesModel>>(JsonConvert.DeserializeObject<string>(task.Result)) ?? new List<WASender.Models.UnReadMessagesModel>();
            }
            catch
            {
                // On any exception an empty list is returned, never null.
                return new List<WASender.Models.UnReadMessagesModel>();
            }
        }

        /// <summary>
        /// Delegates to GetAllUnreadMessages2.
        /// </summary>
        public static List<WASender.Models.UnReadMessagesModel> GetMessagesBuffer(WebView2 webView)
        {
            return GetAllUnreadMessages2(webView);
        }

        #endregion
    }
}
