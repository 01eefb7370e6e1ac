/*
 * Drives a browser session that runs the messaging web client and exposes each messaging action as
 * a static call. Each call builds a JavaScript snippet, runs it through Selenium and turns the
 * reply into a C# value. Most snippets call into the global WPP object that injectWapi loads from
 * disk, so injectWapi has to run on the current page before the other calls can reach WPP.
 * Caller-supplied strings are embedded through JsString. Async snippets report back through the
 * callback that ExecuteAsyncScript appends as the last argument, usually as a short status word or
 * a JSON string that Newtonsoft.Json parses into a model list. The page itself and the driver
 * session's asynchronous script timeout, which most methods reset before running, are the only
 * state shared between calls; failures are caught and turned into false, an empty list, an empty
 * string or a chosen default, with some logged through NLogHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using WASender.Models;
using Newtonsoft.Json;

namespace WASender
{
    /// <summary>
    /// Has no fields, and every member is static and takes the driver on each call. Any caller
    /// holding the IWebDriver can use these methods, and nothing here orders or locks calls made on
    /// the same driver.
    /// </summary>
    public class WAPIHelperPort
    {
        /// <summary>
        /// Turns a C# string into a JavaScript string literal by JSON-serializing it, so quotes,
        /// backslashes and line breaks arrive escaped and the value cannot end the surrounding
        /// script text early. A null input is treated as the empty string. Example: He said "hi"
        /// becomes "He said \"hi\"", outer quotes included, so callers paste the result straight
        /// into a script without adding quotes of their own.
        /// </summary>
        private static string JsString(string value)
        {
            return JsonConvert.SerializeObject(value ?? "");
        }

        /// <summary>
        /// Reports whether a global WAPI object exists on the page. This is a different global from
        /// the WPP object that nearly all other methods here check for.
        /// </summary>
        public static bool IsWAPIInjected(IWebDriver driver)
        {
            try
            {
                string script = "return typeof WAPI !== 'undefined';";
                // A typeof comparison always yields a JavaScript boolean, so the cast holds; a
                // driver error such as a closed window lands in the catch and reads as false.
                return (bool)((IJavaScriptExecutor)driver).ExecuteScript(script);
            }
            catch { return false; }
        }

        /// <summary>
        /// Lists the serialized ids of every chat WPP knows about. An empty list comes back when
        /// WPP never becomes ready, lacks chat.list, or anything throws on either side.
        /// </summary>
        public static List<string> GetAllChatIds(IWebDriver driver)
        {
            try
            {
                // The snippet polls every 500 ms for at most 10000 ms, which is 20 checks, and
                // then tests WPP.isReady again before listing, so a page that never finishes
                // loading answers '[]' rather than failing. Each chat contributes id._serialized
                // when present, otherwise the raw id value.
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 10000) {
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.list) {
                                var chats = await WPP.chat.list();
                                callback(JSON.stringify(chats.map(c => c.id._serialized || c.id)));
                            } else {
                                callback('[]');
                            }
                        } catch (e) {
                            callback('[]');
                        }
                    })();
                ";
                // The async script timeout is a setting of the driver session, not of this one
                // call, so it stays at 30 seconds for later scripts as well. The 10-second
                // readiness wait plus the listing must fit inside it, or ExecuteAsyncScript throws
                // and the catch returns an empty list.
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                // The literal '[]' reply is mapped to an empty list without parsing; any other
                // non-null reply is parsed, and a JSON null parse result is also replaced by an
                // empty list.
                if (result != null && result.ToString() != "[]")
                {
                    return JsonConvert.DeserializeObject<List<string>>(result.ToString()) ?? new List<string>();
                }
                return new List<string>();
            }
            catch { return new List<string>(); }
        }

        /// <summary>
        /// Gathers messages flagged as new from every chat showing unread activity and returns them
        /// as UnReadMessagesModel items; any failure on either side yields an empty list.
        /// </summary>
        public static List<UnReadMessagesModel> GetAllUnreadMessages2(IWebDriver driver)
        {
            try
            {
                // After the same 10-second wait for WPP.isReady, a chat is kept when hasUnread is
                // truthy or unreadCount is above zero. For each kept chat the snippet requests
                // unreadCount recent messages, or 10 when unreadCount is 0 or missing, and emits
                // only those whose isNewMsg is set. A chat whose fetch throws is skipped while the
                // rest continue. Example: a chat with unreadCount 3 fetches 3 messages and may
                // emit fewer if some lack isNewMsg.
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 10000) {
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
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
                                var result = [];
                                for (var chat of chats) {
                                    try {
                                        var msgs = await WPP.chat.getMessages(chat.id._serialized, {count: chat.unreadCount || 10});
                                        for (var msg of msgs.filter(m => m.isNewMsg)) {
                                            result.push({
                                                id: msg.id._serialized || msg.id,
                                                chatId: chat.id._serialized,
                                                body: msg.body || '',
                                                from: msg.from || '',
                                                sender: msg.sender?.id?._serialized || msg.from || '',
                                                isGroupMsg: chat.isGroup || false
                                            });
                                        }
                                    } catch (e) {}
                                }
                                callback(JSON.stringify(result));
                            } else {
                                callback('[]');
                            }
                        } catch (e) {
                            callback('[]');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                if (result != null && result.ToString() != "[]")
                {
                    // Each emitted object carries id, chatId, body, from, sender and isGroupMsg,
                    // where sender falls back to from when the message has no sender id.
                    // Newtonsoft.Json matches these keys to model properties by name and ignores
                    // case by default, so a key matching no property is dropped without an error.
                    return JsonConvert.DeserializeObject<List<UnReadMessagesModel>>(result.ToString()) ?? new List<UnReadMessagesModel>();
                }
                return new List<UnReadMessagesModel>();
            }
            catch { return new List<UnReadMessagesModel>(); }
        }

        public static List<UnReadMessagesModel> _newMessagesBuffer(IWebDriver driver)
        {
            return new List<UnReadMessagesModel>();
        }

        /// <summary>
        /// Asks WPP to open the chat for the given id at its latest message, then pauses the
        /// calling thread for half a second. Nothing is returned. When WPP lacks openChatBottom the
        /// snippet still answers 'done', and only exceptions thrown on the driver side are logged.
        /// </summary>
        public static void OpenChatopenChatBottom(IWebDriver driver, string number)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.openChatBottom) {
                                await WPP.chat.openChatBottom(" + JsString(number) + @");
                            }
                            callback('done');
                        } catch (e) {
                            callback('error');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                Thread.Sleep(500); // Small wait for chat to open
            }
            catch (Exception ex)
            {
                NLogHelper.Error("[OpenChatopenChatBottom] Failed: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Sends base64 media to a chat through WPP.chat.sendFileMessage with the caption attached.
        /// The snippet's 'done' or 'error' reply is not read, so callers get no success signal.
        /// Only a driver-side exception, such as exceeding the 30-second script timeout, reaches
        /// the log.
        /// </summary>
        public static void SendVideo(IWebDriver driver, string number, string base64, string caption, List<ButtonsModel> buttons = null)
        {
            try
            {
                string escapedCaption = JsString(caption);
                // The caption is already a quoted literal from JsString and is pasted in as-is.
                // The base64 data is embedded whole in the script text, so the script sent through
                // the driver grows with the file.
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendFileMessage) {
                                await WPP.chat.sendFileMessage(" + JsString(number) + ", " + JsString(base64) + ", {\r\n                                    caption: " + escapedCaption + @"
                                });
                            }
                            callback('done');
                        } catch (e) {
                            callback('error');
                        }
                    })();
                ";
                // The 30-second limit covers the whole upload, because the snippet awaits
                // sendFileMessage before calling back.
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
            }
            catch (Exception ex)
            {
                NLogHelper.Error("[SendVideo] Failed: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Performs the same send as the overload above, and also passes the file name as the
        /// filename option.
        /// </summary>
        public static void SendVideo(IWebDriver driver, string number, string base64, string caption, string fileName)
        {
            try
            {
                string escapedCaption = JsString(caption);
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendFileMessage) {
                                await WPP.chat.sendFileMessage(" + JsString(number) + ", " + JsString(base64) + ", {\r\n                                    caption: " + escapedCaption + ",\r\n                                    filename: " + JsString(fileName) + @"
                                });
                            }
                            callback('done');
                        } catch (e) {
                            callback('error');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
            }
            catch (Exception ex)
            {
                NLogHelper.Error("[SendVideo] Failed: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Runs a synchronous script that calls WAPI.sendImage rather than WPP. When no global WAPI
        /// object exists, the script throws a reference error, the driver raises it, and it is
        /// logged here.
        /// </summary>
        public static void SendVideo(IWebDriver driver, string number, string base64, string caption, string fileName, object holder)
        {
            try
            {
                string escapedCaption = JsString(caption);
                // The argument order for this call is data, recipient, file name, caption, unlike
                // the WPP calls that take the recipient first.
                string script = $"WAPI.sendImage({JsString(base64)}, {JsString(number)}, {JsString(fileName)}, {escapedCaption});";
                ((IJavaScriptExecutor)driver).ExecuteScript(script);
            }
            catch (Exception ex)
            {
                NLogHelper.Error("[SendVideo] Failed: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Sends base64 audio with the options type 'audio' and isPtt true, passing the caption
        /// along. As with the other file sends, the reply is not read and only driver exceptions
        /// reach the log.
        /// </summary>
        public static void SendAudio(IWebDriver driver, string number, string base64, string caption, object holder)
        {
            try
            {
                string escapedCaption = JsString(caption);
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendFileMessage) {
                                await WPP.chat.sendFileMessage(" + JsString(number) + ", " + JsString(base64) + ", {\r\n                                    type: 'audio',\r\n                                    isPtt: true, // Usually WAPI.sendAudio implied PTT\r\n                                    caption: " + escapedCaption + @"
                                });
                            }
                            callback('done');
                        } catch (e) {
                            callback('error');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
            }
            catch (Exception ex)
            {
                NLogHelper.Error("[SendAudio] Failed: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Forwards to the overload above with a null holder.
        /// </summary>
        public static void SendAudio(IWebDriver driver, string number, string base64, string caption)
        {
            SendAudio(driver, number, base64, caption, null);
        }

        /// <summary>
        /// Sends any base64 file with a file name and caption through WPP.chat.sendFileMessage.
        /// Reply and error handling are the same as in SendVideo: nothing is returned, and only
        /// driver exceptions are logged.
        /// </summary>
        public static void SendAttachment(IWebDriver driver, string number, string base64, string fileName, string caption)
        {
            try
            {
                string escapedCaption = JsString(caption);
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendFileMessage) {
                                await WPP.chat.sendFileMessage(" + JsString(number) + ", " + JsString(base64) + ", {\r\n                                    filename: " + JsString(fileName) + ",\r\n                                    caption: " + escapedCaption + @"
                                });
                            }
                            callback('done');
                        } catch (e) {
                            callback('error');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
            }
            catch (Exception ex)
            {
                NLogHelper.Error("[SendAttachment] Failed: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Delegates the text to SendMessageWithResult and returns its outcome; an exception
        /// escaping that call becomes false.
        /// </summary>
        public static bool sendButtonWithMessage(IWebDriver driver, MesageModel mesageModel, string number, string message)
        {
            try
            {
                return SendMessageWithResult(driver, number, message);
            }
            catch { return false; }
        }

        /// <summary>
        /// Does the same as the overload above, for callers that hold the model as a plain object.
        /// </summary>
        public static bool sendButtonWithMessage(IWebDriver driver, object mesageModel, string number, string message)
        {
            try
            {
                return SendMessageWithResult(driver, number, message);
            }
            catch { return false; }
        }

        /// <summary>
        /// Sends through SendMessageWithResult and discards the bool, so the caller cannot tell
        /// whether the text went out.
        /// </summary>
        public static void sendTextMessage(IWebDriver driver, string number, string message)
        {
            SendMessageWithResult(driver, number, message);
        }

        /// <summary>
        /// Sends exactly as sendTextMessage does; the text goes out through the same API-then-DOM
        /// sequence.
        /// </summary>
        public static void sendTextMessageWithPreview(IWebDriver driver, string number, string message)
        {
            SendMessageWithResult(driver, number, message);
        }

        /// <summary>
        /// The group flag is not needed to reach a group, because SendMessageWithResult keeps any
        /// id that already contains '@', such as a group id, as given.
        /// </summary>
        public static void sendTextMessageWithPreview(IWebDriver driver, string number, string message, bool isGroup)
        {
            SendMessageWithResult(driver, number, message);
        }

        /// <summary>
        /// Sends a text and reports whether it went out, trying up to three routes in order. It
        /// first tries the WPP API, then a WAPI fallback inside the same script, and finally types
        /// into the page through DOM automation. True means the API script answered with a reply
        /// starting with 'success' or the DOM script reached its send step. False covers every
        /// other reply and any exception, including a null number or message.
        /// </summary>
        public static bool SendMessageWithResult(IWebDriver driver, string number, string message)
        {
            NLogHelper.Info($"=== SendMessageWithResult called for {number} ===");
            try
            {
                // Spaces, hyphens and brackets are stripped first. Example: '+1 (555) 010-9999'
                // becomes '+15550109999'.
                string waId = number.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "");
                // The bare digits are kept separately for the DOM fallback's page address. The
                // '@c.us' and '@g.us' suffixes and the plus sign are removed, so '+15550109999'
                // gives '15550109999'.
                string numberWithoutAt = waId.Replace("@c.us", "").Replace("@g.us", "").Replace("+", "");
                
                // Ensure proper WA ID format for wa-js
                if (!waId.Contains("@"))
                {
                    waId = waId.Replace("+", "") + "@c.us";
                }

                NLogHelper.Info($"Cleaned number: {waId}, numberWithoutAt: {numberWithoutAt}");
                
                // Escape message for JavaScript
                string escapedMessage = JsString(message.Replace("\r", ""));
                // The message line above drops carriage returns before quoting, so Windows line
                // breaks reach the chat as single line feeds. The id is quoted with JsString in
                // the same way, because both values are pasted into the API script and the message
                // also into the DOM script.
                string escapedWaId = JsString(waId);

                NLogHelper.Info($"Message length: {message.Length} chars");

                // JavaScript using modern WPP.chat API (setTimeout polling approach)
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            console.log('SendMessage: Starting for number: ' + " + escapedWaId + @");

                            // Check if WPP is available (modern wa-js library)
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendTextMessage) {
                                console.log('SendMessage: WPP found, checking if ready...');
                                
                                // Wait for WPP to be fully ready (up to 10 seconds)
                                var maxWait = 10000;
                                var waited = 0;
                                while (!WPP.isReady && waited < maxWait) {
                                    await new Promise(r => setTimeout(r, 500));
                                    waited += 500;
                                    console.log('SendMessage: Waiting for WPP.isReady... ' + waited + 'ms');
                                }
                                
                                if (!WPP.isReady) {
                                    console.log('SendMessage: WPP not ready after timeout');
                                    callback('wpp_not_ready');
                                    return;
                                }
                                
                                console.log('SendMessage: WPP is ready, sending message...');
                                try {
                                    // Use WPP.chat.sendTextMessage with waitForAck option
                                    var result = await WPP.chat.sendTextMessage(" + escapedWaId + @", " + escapedMessage + @", {
                                        waitForAck: true,
                                        createChat: true
                                    });
                                    
                                    console.log('SendMessage: WPP result:', JSON.stringify(result));
                                    
                                    // Check for actual success - result should have id and ack >= 1
                                    if (result && result.id) {
                                        // Wait a bit for ACK to update
                                        await new Promise(r => setTimeout(r, 1000));
                                        
                                        // Check the ACK status
                                        var ack = result.ack || 0;
                                        console.log('SendMessage: Message ACK:', ack);
                                        
                                        // ACK levels: -1=error, 0=pending, 1=sent, 2=delivered, 3=read
                                        if (ack >= 1) {
                                            callback('success_ack_' + ack);
                                            return;
                                        } else if (ack === 0) {
                                            // Pending - still consider success but log it
                                            console.log('SendMessage: Message pending (ack=0)');
                                            callback('success_pending');
                                            return;
                                        } else {
                                            console.log('SendMessage: Message failed with ack:', ack);
                                            callback('wpp_ack_failed_' + ack);
                                            return;
                                        }
                                    } else {
                                        console.log('SendMessage: WPP returned no result.id');
                                        callback('wpp_no_id');
                                        return;
                                    }
                                } catch (wppErr) {
                                    console.error('SendMessage: WPP error:', wppErr.message || wppErr);
                                    callback('wpp_error:' + (wppErr.message || wppErr));
                                    return;
                                }
                            }

                            // Fallback to WAPI.sendMessage2
                            if (typeof WAPI !== 'undefined' && WAPI.sendMessage2) {
                                console.log('SendMessage: Using WAPI.sendMessage2');
                                var wapiResult = WAPI.sendMessage2(" + escapedWaId + @", " + escapedMessage + @");
                                if (wapiResult) {
                                    callback('success_wapi');
                                    return;
                                }
                            }

                            callback('no_api');
                        } catch (e) {
                            console.error('SendMessage error:', e);
                            callback('error:' + e.message);
                        }
                    })();
                ";

                // First try API-based sending
                NLogHelper.Info("Executing API-based JavaScript...");
                // This session timeout also governs the DOM script further down, which does not
                // reset it. The DOM script's own 15-second wait for the compose box fits inside
                // the 30 seconds.
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                // The snippet takes the WPP route whenever WPP.chat.sendTextMessage exists: it
                // waits up to 10 seconds for isReady, then sends with waitForAck and createChat.
                // Every branch of that route calls back and returns, so WAPI.sendMessage2 is tried
                // only when WPP or its sendTextMessage is absent. After a reply with an id, it
                // waits one more second and then maps result.ack: 2 gives 'success_ack_2', 0 gives
                // 'success_pending', and -1 gives 'wpp_ack_failed_-1'. A reply without an id gives
                // 'wpp_no_id'.
                var apiResult = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                
                // A null reply is turned into the text "null", so the string checks below never
                // dereference null.
                string apiResultStr = apiResult?.ToString() ?? "null";
                NLogHelper.Info($"API result for {number}: {apiResultStr}");
                
                // The first test already accepts every reply that begins with 'success', which
                // covers 'success_ack_N', 'success_pending' and 'success_wapi'. The replies
                // 'wpp_not_ready', 'wpp_no_id', 'wpp_ack_failed_N', 'wpp_error:…', 'no_api' and
                // 'error:…' all fall through to the DOM route below.
                bool apiSuccess = apiResultStr.StartsWith("success") || apiResultStr.StartsWith("success_ack") || apiResultStr == "success_pending" || apiResultStr == "success_wapi";
                if (apiSuccess)
                {
                    NLogHelper.Info($"Message sent via API successfully: {apiResultStr}");
                    return true;
                }

                // If API fails, try DOM-based message sending as fallback
                NLogHelper.Info($"API failed, trying DOM-based automation...");
                
                // Navigate to chat if not already there
                string chatUrl = "https://web.whatsapp.com/send?phone=" + numberWithoutAt;
                // Navigating loads a fresh copy of the client at its send page for the bare
                // digits, and that discards everything injected into the previous page, including
                // WPP. Later WPP-based calls need injectWapi to run again on the new page.
                driver.Navigate().GoToUrl(chatUrl);
                // Pauses for a fixed three seconds before the DOM script starts. The script then
                // keeps polling for the compose box on its own, so this pause only sets the
                // earliest moment it begins looking.
                Thread.Sleep(3000); // Wait for chat to load

                // DOM-based message sending
                string domScript = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            console.log('DOM automation: Starting...');
                            
                            // Wait for compose input to be ready
                            var maxWait = 15000;
                            var waited = 0;
                            var composeInput = null;
                            
                            while (waited < maxWait) {
                                // Try different selectors for compose input
                                composeInput = document.querySelector('[data-testid=""compose-input""]') ||
                                               document.querySelector('[contenteditable=""true""][data-tab=""10""]') ||
                                               document.querySelector('div[contenteditable=""true""]._3Uu1_') ||
                                               document.querySelector('footer div[contenteditable=""true""]');
                                               
                                if (composeInput) break;
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
                            }
                            
                            if (!composeInput) {
                                console.log('DOM automation: Could not find compose input');
                                callback('no_compose_input');
                                return;
                            }
                            
                            console.log('DOM automation: Found compose input, setting message...');
                            
                            // Focus the input
                            composeInput.focus();
                            await new Promise(r => setTimeout(r, 100));
                            
                            // Clear any existing text
                            composeInput.innerHTML = '';
                            
                            // Insert the message
                            var messageText = " + escapedMessage + @";
                            document.execCommand('insertText', false, messageText);
                            
                            await new Promise(r => setTimeout(r, 300));
                            
                            // Find and click send button
                            var sendButton = document.querySelector('[data-testid=""send""]') ||
                                           document.querySelector('button[data-testid=""send""]') ||
                                           document.querySelector('span[data-icon=""send""]')?.parentElement;
                            
                            if (sendButton) {
                                console.log('DOM automation: Clicking send button...');
                                sendButton.click();
                                await new Promise(r => setTimeout(r, 500));
                                callback('dom_success');
                            } else {
                                // Try pressing Enter as alternative
                                console.log('DOM automation: Send button not found, trying Enter key...');
                                var event = new KeyboardEvent('keydown', {
                                    key: 'Enter',
                                    code: 'Enter',
                                    keyCode: 13,
                                    which: 13,
                                    bubbles: true
                                });
                                composeInput.dispatchEvent(event);
                                await new Promise(r => setTimeout(r, 500));
                                callback('dom_enter_success');
                            }
                        } catch (e) {
                            console.error('DOM automation error:', e);
                            callback('dom_error:' + e.message);
                        }
                    })();
                ";

                // The DOM snippet polls every 500 ms, for up to 15 seconds, for a compose box,
                // trying four selectors in order and taking the first match. It focuses the box,
                // clears it, inserts the text with execCommand('insertText'), waits 300 ms, and
                // clicks the first send button it finds. When no button is found it dispatches an
                // Enter keydown on the box instead. It answers 'dom_success', 'dom_enter_success',
                // 'no_compose_input' or 'dom_error:…'.
                apiResult = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(domScript);
                string domResult = apiResult?.ToString() ?? "null";
                NLogHelper.Info($"DOM automation result for {number}: {domResult}");
                
                // Success here means a click or an Enter event was issued; 'no_compose_input',
                // 'dom_error:…' and a null reply all give false.
                bool result = domResult == "dom_success" || domResult == "dom_enter_success";
                NLogHelper.Info($"SendMessage returning: {result}");
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, whether from a null argument, a failed navigation or a script
                // timeout, is logged here and reported as false.
                NLogHelper.Error("SendMessage EXCEPTION for " + number + ": " + ex.Message, ex);
                System.Diagnostics.Debug.WriteLine("SendMessage exception: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sends through SendMessageWithResult and discards the result.
        /// </summary>
        public static void SendMessage(IWebDriver driver, string number, string message)
        {
            SendMessageWithResult(driver, number, message);
        }

        /// <summary>
        /// The group flag is not forwarded; SendMessageWithResult already keeps ids containing '@'
        /// intact, so a group id reaches the group.
        /// </summary>
        public static void SendMessage(IWebDriver driver, string number, string message, bool isGroup)
        {
            SendMessageWithResult(driver, number, message);
        }

        /// <summary>
        /// Marks a chat as read through WPP.chat.markIsRead and reports nothing back; its behaviour
        /// matches markIsRead further down, and only driver exceptions are logged.
        /// </summary>
        public static void sendSeen(IWebDriver driver, string number)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.markIsRead) {
                                await WPP.chat.markIsRead(" + JsString(number) + @");
                            }
                            callback('done');
                        } catch (e) {
                            callback('error');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
            }
            catch (Exception ex)
            {
                NLogHelper.Error("[sendSeen] Failed: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Shows the typing indicator in a chat through WPP.chat.markIsComposing. The interval is
        /// written into the script as a bare integer literal, so it needs no quoting.
        /// </summary>
        public static void markIsComposing(IWebDriver driver, string number, int interval)
        {
            try
            {
                // This snippet is an interpolated verbatim string, so every literal JavaScript
                // brace is doubled. A single brace added while editing would be read as a C#
                // placeholder and would not compile.
                string script = $@"
                    var callback = arguments[arguments.length - 1];
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.markIsComposing) {{
                                await WPP.chat.markIsComposing({JsString(number)}, {interval});
                            }}
                            callback('done');
                        }} catch (e) {{
                            callback('error');
                        }}
                    }})();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
            }
            catch (Exception ex)
            {
                NLogHelper.Error("[markIsComposing] Failed: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Asks WPP whether a number is registered and answers with a code. It gives 1 when
        /// queryExists returns something truthy and 0 when it returns nothing. It gives 3 when the
        /// API is missing, the call throws, the reply is not an integer, or the driver fails.
        /// validateNumber and the batch checks treat only 1 as registered.
        /// </summary>
        public static int validateNumberInt(IWebDriver driver, string number)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.contact && WPP.contact.queryExists) {
                                var result = await WPP.contact.queryExists(" + JsString(number) + @");
                                callback(result ? '1' : '0');
                            } else {
                                callback('3');
                            }
                        } catch (e) {
                            callback('3');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                // The callback sends the code as text, so it is parsed back into an int; a null or
                // non-numeric reply falls through to 3.
                if (result != null && int.TryParse(result.ToString(), out int res)) return res;
                return 3;
            }
            catch { return 3; }
        }

        /// <summary>
        /// Forwards to validateNumberInt and returns the same 1/0/3 codes.
        /// </summary>
        public static int validateNumberThreeInt(IWebDriver driver, string number)
        {
            return validateNumberInt(driver, number);
        }

        /// <summary>
        /// Returns the user part of the id WPP reports for the number. When WPP finds nothing, is
        /// missing or throws, the script calls back with the original input. A null reply or a
        /// driver exception also returns the input, so the caller always gets a string back.
        /// </summary>
        public static string queryExists(IWebDriver driver, string number)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.contact && WPP.contact.queryExists) {
                                var result = await WPP.contact.queryExists(" + JsString(number) + @");
                                if (result && result.wid) {
                                    callback(result.wid.user);
                                } else {
                                    callback(" + JsString(number) + @");
                                }
                            } else {
                                callback(" + JsString(number) + @");
                            }
                        } catch (e) {
                            callback(" + JsString(number) + @");
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                return result?.ToString() ?? number;
            }
            catch { return number; }
        }

        /// <summary>
        /// The script maps each group from WPP.group.getAllGroups to a GroupId and a GroupName,
        /// using name, then subject, then '' for the name. It runs through ExecuteScript without a
        /// callback and leaves the async timeout untouched.
        /// </summary>
        public static List<WAPI_GroupModel> getMyGroupsSync(IWebDriver driver)
        {
            try
            {
                string script = @"
                    return (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.group && WPP.group.getAllGroups) {
                                var groups = await WPP.group.getAllGroups();
                                return JSON.stringify(groups.map(g => ({
                                    GroupId: g.id._serialized || g.id,
                                    GroupName: g.name || g.subject || ''
                                })));
                            }
                            return '[]';
                        } catch (e) {
                            return '[]';
                        }
                    })();
                ";
                var result = ((IJavaScriptExecutor)driver).ExecuteScript(script);
                if (result != null && result.ToString() != "[]")
                {
                    // Parse the result - it might be a string or need extraction
                    string jsonStr = result.ToString().Trim('"');
                    // Before parsing, surrounding double quotes are trimmed. The driver hands over
                    // the script's JSON text as it is, so escaped quotes inside names stay for the
                    // parser. A null parse result becomes an empty list.
                    return JsonConvert.DeserializeObject<List<WAPI_GroupModel>>(jsonStr) ?? new List<WAPI_GroupModel>();
                }
                return new List<WAPI_GroupModel>();
            }
            catch { return new List<WAPI_GroupModel>(); }
        }

        /// <summary>
        /// Lists saved one-to-one contacts as number and name pairs with an empty ProfilePic, after
        /// waiting up to 10 seconds for WPP.isReady. Any failure gives an empty list.
        /// </summary>
        public static List<WAPI_ContactModel> getMyContacts(IWebDriver driver)
        {
            try
            {
                // A contact is dropped when isMyContact is exactly false, when isUser is exactly
                // false, when its id is a group or broadcast id, when the id starts with
                // '1313555', or when its number is longer than 13 characters. The name falls back
                // from name to pushname to verifiedName to the number itself. Names are
                // de-duplicated with a Set, so only the first contact with a given name is kept:
                // two different numbers both saved as 'Sam' yield one entry. A 12-digit number
                // passes the length check, while a 14-digit one is dropped.
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 10000) {
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.contact && WPP.contact.list) {
                                // Call list() without options to avoid 'r is not a function' error
                                var allContacts = await WPP.contact.list();
                                var result = [];
                                var seenNames = new Set();
                                for (var c of allContacts) {
                                    // Manual isMyContact check
                                    try {
                                        if (c.isMyContact === false) continue;
                                    } catch (e) {}
                                    if (c.isUser === false) continue;
                                    var serialized = c.id._serialized || '';
                                    if (serialized.includes('@g.us') || serialized.includes('@broadcast')) continue;
                                    if (serialized.startsWith('1313555')) continue;
                                    var number = c.id.user || serialized.split('@')[0];
                                    if (number.length > 13) continue;
                                    var name = c.name || c.pushname || c.verifiedName || number;
                                    if (seenNames.has(name)) continue;
                                    seenNames.add(name);
                                    result.push({
                                        number: number,
                                        Name: name,
                                        ProfilePic: ''
                                    });
                                }
                                callback(JSON.stringify(result));
                            } else {
                                callback('[]');
                            }
                        } catch (e) {
                            console.error('getMyContacts error:', e);
                            callback('[]');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                // A '[]' reply means no contact survived the filters or WPP was unavailable; both
                // cases give the same empty list.
                if (result != null && result.ToString() != "[]")
                {
                    return JsonConvert.DeserializeObject<List<WAPI_ContactModel>>(result.ToString()) ?? new List<WAPI_ContactModel>();
                }
                return new List<WAPI_ContactModel>();
            }
            catch { return new List<WAPI_ContactModel>(); }
        }

        /// <summary>
        /// Maps every chat, groups included, to a WAPI_ContactModel without filtering or
        /// de-duplication. Number is a group's full id, else the id's user part, or the text
        /// before '@'. Name comes from
        /// the chat name, then the contact's name or pushname, and is otherwise ''.
        /// </summary>
        public static List<WAPI_ContactModel> getAllChats(IWebDriver driver)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 10000) {
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.list) {
                                var chats = await WPP.chat.list();
                                var result = chats.map(c => ({
                                    Number: c.isGroup ? c.id._serialized : c.id.user || (c.id._serialized || '').split('@')[0],
                                    Name: c.name || c.contact?.name || c.contact?.pushname || '',
                                    ProfilePic: ''
                                }));
                                callback(JSON.stringify(result));
                            } else {
                                callback('[]');
                            }
                        } catch (e) {
                            callback('[]');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                if (result != null && result.ToString() != "[]")
                {
                    // These objects use a capital-N Number, while getMyContacts emits a lower-case
                    // number. Both parse into the same model because Newtonsoft.Json matches
                    // property names without regard to case by default.
                    return JsonConvert.DeserializeObject<List<WAPI_ContactModel>>(result.ToString()) ?? new List<WAPI_ContactModel>();
                }
                return new List<WAPI_ContactModel>();
            }
            catch { return new List<WAPI_ContactModel>(); }
        }

        public static List<WAPI_ContactModel> getAlChats(IWebDriver driver)
        {
            // Alias for getAllChats
            return getAllChats(driver);
        }

        /// <summary>
        /// Reports whether the session may post in a group, defaulting to true whenever it cannot
        /// find out. A missing WPP.group.get, no group object, a thrown script error, or a C#
        /// exception all give true. Only a found group whose canSend is falsy, or a null driver
        /// reply, gives false.
        /// </summary>
        public static bool GetGroup__x_canSend(IWebDriver driver, string groupId)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                             if (typeof WPP !== 'undefined' && WPP.group && WPP.group.get) {
                                var group = await WPP.group.get(" + JsString(groupId) + @");
                                callback(group ? (group.canSend ? 'true' : 'false') : 'true');
                             } else {
                                callback('true');
                             }
                        } catch (e) {
                            callback('true');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                // Both spellings are accepted because a boolean reply would stringify as 'True' in
                // C#, while the callback itself sends lower-case text.
                return result?.ToString() == "true" || result?.ToString() == "True";
            }
            catch { return true; }
        }

        /// <summary>
        /// Adds a number to a group through WPP.group.addParticipants. The returned string reflects
        /// only whether the driver call completed: 'success' once it returns, whichever word the
        /// script sent back, and 'error' if it throws.
        /// </summary>
        public static string addParticipants(IWebDriver driver, string groupId, string number, bool sendCode)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                             if (typeof WPP !== 'undefined' && WPP.group && WPP.group.addParticipants) {
                                await WPP.group.addParticipants(" + JsString(groupId) + ", " + JsString(number) + @");
                                callback('success');
                             } else {
                                callback('error');
                             }
                        } catch (e) {
                            callback('error');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                return ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script)?.ToString() ?? "error";
            }
            catch { return "error"; }
        }

        /// <summary>
        /// Forwards to the four-argument overload, so the result has the same meaning.
        /// </summary>
        public static string addParticipants(IWebDriver driver, string groupId, string number, bool sendCode, string inviteMessage)
        {
             return addParticipants(driver, groupId, number, sendCode);
        }

        /// <summary>
        /// Joins a group from an invite link. The script removes the link's fixed prefix and passes
        /// what remains to WPP.group.join as the code. A bare code without the prefix passes
        /// through unchanged, while anything left after the prefix, such as a trailing slash, stays
        /// part of the code. Returns true only when the join call resolves.
        /// </summary>
        public static bool JoinGroup(IWebDriver driver, string groupLink)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                             if (typeof WPP !== 'undefined' && WPP.group && WPP.group.join) {
                                var code = " + JsString(groupLink) + @".replace('https://chat.whatsapp.com/', '');
                                await WPP.group.join(code);
                                callback('true');
                             } else {
                                callback('false');
                             }
                        } catch (e) {
                            callback('false');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                // Lower-case 'true' is what the callback sends; 'True' is accepted as well, to
                // cover a boolean reply.
                return result?.ToString() == "true" || result?.ToString() == "True";
            }
            catch { return false; }
        }

        /// <summary>
        /// Lists the participant ids of the group named by groupModel.GroupId, using the serialized
        /// id or falling back to the user part. A null model throws while the script is being built
        /// and gives an empty list.
        /// </summary>
        public static List<string> GetGroupMembers(WAPI_GroupModel groupModel, IWebDriver driver)
        {
            try
            {
                // Like the other list calls, the snippet waits up to 10 seconds for WPP.isReady
                // before asking for participants, and answers '[]' on any failure.
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 10000) {
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.group && WPP.group.getParticipants) {
                                var participants = await WPP.group.getParticipants(" + JsString(groupModel.GroupId) + @");
                                var result = participants.map(p => p.id._serialized || p.id.user || '');
                                callback(JSON.stringify(result));
                            } else {
                                callback('[]');
                            }
                        } catch (e) {
                            callback('[]');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                if (result != null && result.ToString() != "[]")
                {
                    return JsonConvert.DeserializeObject<List<string>>(result.ToString()) ?? new List<string>();
                }
                return new List<string>();
            }
            catch { return new List<string>(); }
        }

        /// <summary>
        /// Returns a group's participants as ActiveMemberModel items built from id, isAdmin and
        /// isSuperAdmin, with missing flags written as false.
        /// </summary>
        public static List<ActiveMemberModel> getChatAndCount(IWebDriver driver, string groupId)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 10000) {
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
                            }
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.group && WPP.group.getParticipants) {
                                var participants = await WPP.group.getParticipants(" + JsString(groupId) + @");
                                var result = participants.map(p => ({
                                    id: p.id._serialized || p.id.user || '',
                                    isAdmin: p.isAdmin || false,
                                    isSuperAdmin: p.isSuperAdmin || false
                                }));
                                callback(JSON.stringify(result));
                            } else {
                                callback('[]');
                            }
                        } catch (e) {
                            callback('[]');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                if (result != null && result.ToString() != "[]")
                {
                    return JsonConvert.DeserializeObject<List<ActiveMemberModel>>(result.ToString()) ?? new List<ActiveMemberModel>();
                }
                return new List<ActiveMemberModel>();
            }
            catch { return new List<ActiveMemberModel>(); }
        }

        /// <summary>
        /// Lists the groups whose owner is the signed-in account.
        /// </summary>
        public static List<WAPI_GroupModel> getMyOwnedGroups(IWebDriver driver)
        {
            string script = @"
                var callback = arguments[arguments.length - 1];
                var me = WPP.conn.getMyUserId()._serialized;
                WPP.group.getAllGroups().then(groups => callback(JSON.stringify(groups
                    .filter(g => g.groupMetadata && g.groupMetadata.owner && g.groupMetadata.owner._serialized === me)
                    .map(g => ({ GroupId: g.id._serialized, GroupName: g.name || g.subject || '' })))), () => callback('[]'));
            ";
            driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
            return JsonConvert.DeserializeObject<List<WAPI_GroupModel>>(((IJavaScriptExecutor)driver).ExecuteAsyncScript(script)?.ToString() ?? "[]");
        }

        /// <summary>
        /// Creates a group with the given name and a single initial participant, passed as a
        /// one-element array. Returns true only when WPP.group.create resolves.
        /// </summary>
        public static bool CreateGroup(IWebDriver driver, string groupName, string number)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.group && WPP.group.create) {
                                await WPP.group.create(" + JsString(groupName) + ", [" + JsString(number) + @"]);
                                callback('true');
                            } else {
                                callback('false');
                            }
                        } catch (e) {
                            callback('false');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                return result?.ToString() == "true" || result?.ToString() == "True";
            }
            catch { return false; }
        }

        /// <summary>
        /// Fetches a group's invite code and returns it as a full link by putting the invite
        /// address prefix in front of it. An empty string means no code, no API or an error.
        /// JoinGroup and getGroupInfoByLink strip the same prefix, so a link returned here can be
        /// passed straight back to them.
        /// </summary>
        public static string getInviteCode(IWebDriver driver, string groupId)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.group && WPP.group.getInviteCode) {
                                var code = await WPP.group.getInviteCode(" + JsString(groupId) + @");
                                callback(code ? 'https://chat.whatsapp.com/' + code : '');
                            } else {
                                callback('');
                            }
                        } catch (e) {
                            callback('');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                return result?.ToString() ?? "";
            }
            catch { return ""; }
        }

        /// <summary>
        /// Checks each contact in order with validateNumberInt. numberExists is true only for code
        /// 1, so both 'not registered' (0) and 'could not check' (3) come out false. The thread
        /// sleeps sleepTime milliseconds after every contact, the last one included: 100 contacts
        /// at 2000 ms add at least 200 seconds of pauses. An exception stops the loop, is logged,
        /// and the entries gathered so far are returned.
        /// </summary>
        public static async Task<List<NumberFilterFReturnModel>> validateNumber3(IWebDriver driver, List<ContactModel> contactModellist, int everyNum, int sleepTime)
        {
            List<NumberFilterFReturnModel> result = new List<NumberFilterFReturnModel>();
            try
            {
                foreach (var contact in contactModellist)
                {
                    int isValid = validateNumberInt(driver, contact.number);
                    result.Add(new NumberFilterFReturnModel
                    {
                        id = contact.number,
                        numberExists = (isValid == 1)
                    });
                    // Blocks the calling thread. A sleepTime of -1 waits forever, and any other
                    // negative value makes Thread.Sleep throw, which ends the loop through the
                    // catch.
                    Thread.Sleep(sleepTime);
                }
            }
            catch (Exception ex)
            {
                NLogHelper.Error("[validateNumber3] Failed: " + ex.Message, ex);
            }
            return result;
        }

        /// <summary>
        /// Returns the user part of the signed-in account's id. It returns an empty string when
        /// WPP.conn.getMyUserId is missing, returns nothing, or throws.
        /// </summary>
        public static string getMyUserId(IWebDriver driver)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.conn && WPP.conn.getMyUserId) {
                                var id = await WPP.conn.getMyUserId();
                                callback(id ? id.user : '');
                            } else {
                                callback('');
                            }
                        } catch (e) {
                            callback('');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                return result?.ToString() ?? "";
            }
            catch { return ""; }
        }

        /// <summary>
        /// Loads the WPP library file from folderPath and evaluates it in the current page, which
        /// creates the WPP global that nearly every other method checks for. It has to run again
        /// after any navigation or reload, because a fresh page starts without it. A missing file
        /// only logs a warning and any read or script error is only logged, so the caller is never
        /// told whether injection worked.
        /// </summary>
        public static void injectWapi(IWebDriver driver, string folderPath)
        {
            try
            {
                NLogHelper.Info("injectWapi called with folderPath: " + folderPath);
                
                // Inject WPP (wa-js) library from js folder
                string wppPath = System.IO.Path.Combine(folderPath, "wppconnect-wa.js");
                
                NLogHelper.Info("Looking for WPP at: " + wppPath);
                
                if (System.IO.File.Exists(wppPath))
                {
                    NLogHelper.Info("WPP file found, size: " + new System.IO.FileInfo(wppPath).Length + " bytes");
                    // The whole file is read as text and sent as one script. Its top-level code
                    // runs before ExecuteScript returns, but the library can still be initializing
                    // afterwards, which is why a pause and a check follow.
                    string wppScript = System.IO.File.ReadAllText(wppPath);
                    ((IJavaScriptExecutor)driver).ExecuteScript(wppScript);
                    NLogHelper.Info("Injected wppconnect-wa.js (WPP library)");
                    System.Diagnostics.Debug.WriteLine("Injected wppconnect-wa.js (WPP library)");
                    
                    // Wait for WPP to initialize
                    System.Threading.Thread.Sleep(1000);
                    
                    // Check if WPP is available
                    var wppAvailable = ((IJavaScriptExecutor)driver).ExecuteScript("return typeof WPP !== 'undefined'");
                    // This check only confirms that WPP is defined after the fixed one-second
                    // pause. It does not wait for WPP.isReady; the list methods poll for that
                    // themselves.
                    NLogHelper.Info("WPP available after injection: " + wppAvailable);
                }
                else
                {
                    NLogHelper.Warn("WPP file NOT found at: " + wppPath);
                }
            }
            catch (Exception ex)
            {
                NLogHelper.Error("Error injecting WAPI: " + ex.Message, ex);
                System.Diagnostics.Debug.WriteLine("Error injecting WAPI: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true only when WPP is defined and its isReady is exactly boolean true. An
        /// undefined isReady comes back as null and reads as false, and any other value type fails
        /// the cast and lands in the catch.
        /// </summary>
        public static bool IsWPPReady(IWebDriver driver)
        {
            try
            {
                string script = "return typeof WPP !== 'undefined' && WPP.isReady;";
                var result = ((IJavaScriptExecutor)driver).ExecuteScript(script);
                return result != null && (bool)result;
            }
            catch { return false; }
        }

        public static void SendVideoToGroup(IWebDriver driver, string groupId, string base64, string caption)
        {
            // Groups and chats use the same logic for the port
            SendVideo(driver, groupId, base64, caption);
        }

        /// <summary>
        /// Forwards the buttons list to the SendVideo overload that accepts it; the group id is
        /// used as the recipient like any chat id.
        /// </summary>
        public static void SendVideoToGroup(IWebDriver driver, string groupId, string base64, string caption, List<ButtonsModel> buttons)
        {
            SendVideo(driver, groupId, base64, caption, buttons);
        }

        /// <summary>
        /// Forwards to SendAttachment with the group id as the recipient.
        /// </summary>
        public static void SendAttachmentToGroup(IWebDriver driver, string groupId, string base64, string fileName, string caption)
        {
            SendAttachment(driver, groupId, base64, fileName, caption);
        }

        /// <summary>
        /// Forwards to sendButtonWithMessage, so the text goes out through SendMessageWithResult,
        /// which keeps a group id intact.
        /// </summary>
        public static bool sendButtonWithMessageToGroup(IWebDriver driver, MesageModel mesageModel, string groupId, string message)
        {
            return sendButtonWithMessage(driver, mesageModel, groupId, message);
        }

        public static string GetName() => "";
        public static void CheckExecutingAssembly() { }
        
        /// <summary>
        /// The script runs eight checks in order, and its function yields true at the first that
        /// passes, otherwise false. The first three check WPP.isReady, check that
        /// WPP.conn.isAuthenticated is truthy, and check for a Store socket state of CONNECTED or
        /// RESUMING. The rest look for page elements such as the chat list, the side panel or a
        /// conversation panel. Any error inside the checks yields false.
        /// </summary>
        public static bool isWaInited(IWebDriver driver)
        {
            try
            {
                // Improved logic to detect WhatsApp readiness using multiple strategies
                string script = @"
                    return (function() {
                        try {
                            // Strategy 1: Check if WPP (wppconnect wa-js) is ready
                            if (typeof WPP !== 'undefined' && WPP.isReady) {
                                return true;
                            }
                            
                            // Strategy 2: Check if WPP.conn is authenticated
                            if (typeof WPP !== 'undefined' && WPP.conn && WPP.conn.isAuthenticated) {
                                return true;
                            }
                            
                            // Strategy 3: Check WhatsApp Store state
                            if (typeof Store !== 'undefined' && Store.State && Store.State.Socket) {
                                var state = Store.State.Socket;
                                if (state === 'CONNECTED' || state === 'RESUMING') {
                                    return true;
                                }
                            }
                            
                            // Strategy 4: Check for chat-list element
                            if (document.querySelector('[data-testid=""chat-list""]') !== null) {
                                return true;
                            }
                            
                            // Strategy 5: Check for side panel
                            if (document.getElementById('side') !== null) {
                                return true;
                            }
                            
                            // Strategy 6: Check for pane-side
                            if (document.getElementById('pane-side') !== null) {
                                return true;
                            }
                            
                            // Strategy 7: Check for default-user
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
                            return false;
                        }
                    })();
                ";
                var result = ((IJavaScriptExecutor)driver).ExecuteScript(script);
                // Accepts a boolean true as well as its string forms, since ExecuteScript hands
                // back whatever type the script produced; anything else, including null, is false.
                return result != null && (result.ToString() == "true" || result.ToString() == "True" || (result is bool b && b));
            }
            catch { return false; }
        }
        
        /// <summary>
        /// Marks a chat as read through WPP.chat.markIsRead, with the same behaviour as sendSeen:
        /// nothing is returned, and only driver exceptions are logged.
        /// </summary>
        public static void markIsRead(IWebDriver driver, string chatId)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.markIsRead) {
                                await WPP.chat.markIsRead(" + JsString(chatId) + @");
                            }
                            callback('done');
                        } catch (e) {
                            callback('error');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
            }
            catch (Exception ex)
            {
                NLogHelper.Error("[markIsRead] Failed: " + ex.Message, ex);
            }
        }
        /// <summary>
        /// The out value is always set to empty. The four-argument call resolves to the SendVideo
        /// overload whose buttons list defaults to null.
        /// </summary>
        public static void SendVideoToGroup(IWebDriver driver, string groupId, string base64, string caption, string fileName, out string outParam, bool tagAll = false)
        {
            outParam = "";
            SendVideo(driver, groupId, base64, caption);
        }
        /// <summary>
        /// The out value is always set to empty before the send is forwarded to SendAttachment.
        /// </summary>
        public static void SendAttachmentToGroup(IWebDriver driver, string groupId, string base64, string fileName, string caption, out string outParam)
        {
            outParam = "";
            SendAttachment(driver, groupId, base64, fileName, caption);
        }

        /// <summary>
        /// Sends base64 audio with type 'audio' and isPtt true, and no caption. Unlike SendAudio,
        /// it reports the result: true only when sendFileMessage resolves and the callback answers
        /// 'true'.
        /// </summary>
        public static bool sendAudioFile(IWebDriver driver, string chatId, string base64)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendFileMessage) {
                                await WPP.chat.sendFileMessage(" + JsString(chatId) + ", " + JsString(base64) + @", {
                                    type: 'audio',
                                    isPtt: true
                                });
                                callback('true');
                            } else {
                                callback('false');
                            }
                        } catch (e) {
                            callback('false');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                return result?.ToString() == "true";
            }
            catch { return false; }
        }

        /// <summary>
        /// Sends base64 video with type 'video' and isGif set. Returns true only when the send
        /// resolves, and false when the API is missing, the call throws, or the driver fails.
        /// </summary>
        public static bool sendVideoNote(IWebDriver driver, string chatId, string base64)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendFileMessage) {
                                await WPP.chat.sendFileMessage(" + JsString(chatId) + ", " + JsString(base64) + @", {
                                    type: 'video',
                                    isGif: true // Usually WAPI.sendVideoAsGif meant gif/looping video
                                });
                                callback('true');
                            } else {
                                callback('false');
                            }
                        } catch (e) {
                            callback('false');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                return result?.ToString() == "true";
            }
            catch { return false; }
        }

        /// <summary>
        /// Sends base64 data with type 'sticker' through sendFileMessage. Returns true only when
        /// the send resolves.
        /// </summary>
        public static bool sendStickerSync(IWebDriver driver, string chatId, string base64)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendFileMessage) {
                                await WPP.chat.sendFileMessage(" + JsString(chatId) + ", " + JsString(base64) + @", {
                                    type: 'sticker'
                                });
                                callback('true');
                            } else {
                                callback('false');
                            }
                        } catch (e) {
                            callback('false');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                return result?.ToString() == "true";
            }
            catch { return false; }
        }
   
        /// <summary>
        /// Sends a location pin. lat and lng arrive as strings and are converted inside the script
        /// with JavaScript's Number: '51.5' becomes 51.5, text such as 'abc' becomes NaN, and an
        /// empty or null string becomes 0. name, address and url go in as quoted strings. Returns
        /// true only when WPP.chat.sendLocationMessage resolves.
        /// </summary>
        public static bool SendLocationMessage(IWebDriver driver, string chatId, string lat, string lng, string name, string address, string url)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendLocationMessage) {
                                await WPP.chat.sendLocationMessage(" + JsString(chatId) + @", {
                                    lat: Number(" + JsString(lat) + @"),
                                    lng: Number(" + JsString(lng) + @"),
                                    name: " + JsString(name) + @",
                                    address: " + JsString(address) + @",
                                    url: " + JsString(url) + @"
                                });
                                callback('true');
                            } else {
                                callback('false');
                            }
                        } catch (e) {
                            callback('false');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                return result?.ToString() == "true";
            }
            catch { return false; }
        }
        
        /// <summary>
        /// Sends a contact card for number into chatId, with name as the card's display name.
        /// Returns true only when WPP.chat.sendVCardContactMessage resolves.
        /// </summary>
        public static bool SendsendVCardContactMessage(IWebDriver driver, string chatId, string number, string name)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendVCardContactMessage) {
                                await WPP.chat.sendVCardContactMessage(" + JsString(chatId) + ", " + JsString(number) + @", {
                                    name: " + JsString(name) + @"
                                });
                                callback('true');
                            } else {
                                callback('false');
                            }
                        } catch (e) {
                            callback('false');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                return result?.ToString() == "true";
            }
            catch { return false; }
        }

        /// <summary>
        /// Sends a poll (an object with name and options, either case) through
        /// WPP.chat.sendCreatePollMessage, as WPPHelperPort does.
        /// </summary>
        public static void sendCreatePollMessageToGroup(IWebDriver driver, string groupId, object poll) 
        {
            try
            {
                var pollType = poll.GetType();
                string name = (pollType.GetProperty("name") ?? pollType.GetProperty("Name"))?.GetValue(poll)?.ToString() ?? "Poll";
                var options = (pollType.GetProperty("options") ?? pollType.GetProperty("Options"))?.GetValue(poll) as IEnumerable<object> ?? new object[0];
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    WPP.chat.sendCreatePollMessage(" + JsString(groupId) + ", " + JsString(name) + ", " + JsonConvert.SerializeObject(options.Select(o => o?.ToString() ?? "")) + @")
                        .then(() => callback('true'), () => callback('false'));
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
            }
            catch (Exception ex) { NLogHelper.Error($"sendCreatePollMessageToGroup error: {ex.Message}", ex); }
        }
        
        public static void sendCreatePollMessageToNumber(IWebDriver driver, string number, object poll)
        {
            sendCreatePollMessageToGroup(driver, number.Contains("@") ? number : number + "@c.us", poll);
        }

        /// <summary>
        /// Checks whether WPP.chat.get finds a chat for the number. A found chat gives true and no
        /// chat gives false. A missing API, a thrown script error, or a driver exception all give
        /// true, and a null driver reply gives false.
        /// </summary>
        public static async Task<bool> getChatAsync(IWebDriver driver, string number)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.get) {
                                var chat = await WPP.chat.get(" + JsString(number) + @");
                                callback(chat ? 'true' : 'false');
                            } else {
                                callback('true');
                            }
                        } catch (e) {
                            callback('true');
                        }
                    })();
                ";
                // Task.Run moves the blocking ExecuteAsyncScript onto a pool thread, so an
                // awaiting caller is not held for up to the 30-second timeout.
                return await Task.Run(() => {
                    try {
                        driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                        var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                        return result?.ToString() == "true" || result?.ToString() == "True";
                    } catch { return true; }
                });
            }
            catch { return true; }
        }

        /// <summary>
        /// Blocks the calling thread on getChatAsync's Result until the check finishes. An
        /// exception surfacing through the task arrives wrapped in an AggregateException, is caught
        /// here and reads as true.
        /// </summary>
        public static bool getChat(IWebDriver driver, string number)
        {
            // Synchronous wrapper for getChatAsync
            try
            {
                var task = getChatAsync(driver, number);
                return task.Result;
            }
            catch { return true; }
        }

        /// <summary>
        /// Opens the chat for the number through WPP.chat.openChatBottom and returns true only when
        /// that call resolves. Unlike getChatAsync, every failure here reads as false.
        /// </summary>
        public static async Task<bool> findChatLongSync(IWebDriver driver, string number)
        {
             try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.openChatBottom) {
                                await WPP.chat.openChatBottom(" + JsString(number) + @");
                                callback('true');
                            } else {
                                callback('false');
                            }
                        } catch (e) {
                            callback('false');
                        }
                    })();
                ";
                return await Task.Run(() => {
                    try {
                        driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                        var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                        return result?.ToString() == "true" || result?.ToString() == "True";
                    } catch { return false; }
                });
            }
            catch { return false; }
        }

        /// <summary>
        /// The script tests only for the chat-list element or the element with id 'side'; it does
        /// not consult WPP.
        /// </summary>
        public static bool isAuthenticated(IWebDriver driver)
        {
            try
            {
                string script = @"
                    return (function() {
                        try {
                            return document.querySelector('[data-testid=""chat-list""]') !== null ||
                                   document.getElementById('side') !== null;
                        } catch(e) { return false; }
                    })();
                ";
                var result = ((IJavaScriptExecutor)driver).ExecuteScript(script);
                // Accepts a boolean true as well as its string forms; anything else, including
                // null, reads as false.
                return result != null && (result.ToString() == "true" || result.ToString() == "True" || (result is bool b && b));
            }
            catch { return false; }
        }

        /// <summary>
        /// Forwards only the number and the message to SendMessageWithResult and discards the
        /// result.
        /// </summary>
        public static void SendMessage(IWebDriver driver, string number, string message, bool arg1, bool arg2, object holder)
        {
            SendMessageWithResult(driver, number, message);
        }

        /// <summary>
        /// Collapses the 1/0/3 code into a bool. Only 1 counts, so a check that could not run reads
        /// the same as an unregistered number.
        /// </summary>
        public static bool validateNumber(IWebDriver driver, string number)
        {
            return validateNumberInt(driver, number) == 1;
        }

        /// <summary>
        /// Batch validate numbers - SYNCHRONOUS version
        /// </summary>
        public static List<NumberFilterFReturnModel> validateNumber_threeSync(IWebDriver driver, List<ContactModel> contactModellist, int everyNum, int sleepTime)
        {
            // Runs the same loop as validateNumber3: one validateNumberInt call per contact,
            // numberExists true only for code 1, a pause of sleepTime ms after each contact, and
            // partial results returned when an exception stops the loop.
            List<NumberFilterFReturnModel> result = new List<NumberFilterFReturnModel>();
            try
            {
                foreach (var contact in contactModellist)
                {
                    int isValid = validateNumberInt(driver, contact.number);
                    result.Add(new NumberFilterFReturnModel
                    {
                        id = contact.number,
                        numberExists = (isValid == 1)
                    });
                    Thread.Sleep(sleepTime);
                }
            }
            catch (Exception ex)
            {
                NLogHelper.Error("validateNumber_threeSync error: " + ex.Message, ex);
            }
            return result;
        }

        /// <summary>
        /// Fetches a business profile through WPP.contact.getBusinessProfile and maps it into
        /// BusinessProfileModel. It returns null when there is no profile, no API, a script error,
        /// a driver failure or unparsable JSON. The name falls back from businessProfileName to
        /// name. When there is no single category, the categories list is joined with ', ' and sent
        /// under the key catagory, so ['Retail','Food'] gives 'Retail, Food'. A website array is
        /// joined the same way.
        /// </summary>
        public static global::Models.BusinessProfileModel getBusinessProfileDetails(IWebDriver driver, string number)
        {
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.contact && WPP.contact.getBusinessProfile) {
                                var result = await WPP.contact.getBusinessProfile(" + JsString(number) + @");
                                if (result) {
                                    callback(JSON.stringify({
                                        number: " + JsString(number) + @",
                                        name: result.businessProfileName || result.name || '',
                                        catagory: result.category || (result.categories ? result.categories.join(', ') : ''),
                                        desc: result.description || '',
                                        email: result.email || '',
                                        website: (result.website ? (Array.isArray(result.website) ? result.website.join(', ') : result.website) : '')
                                    }));
                                } else {
                                    callback('null');
                                }
                            } else {
                                callback('null');
                            }
                        } catch (e) {
                            callback('null');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                // The script answers the text 'null' in every negative case, and that text is
                // compared as a string here; only other replies go on to be parsed.
                if (result != null && result.ToString() != "null")
                {
                    try {
                        string json = result.ToString().Trim('"');
                        // A parse failure is logged inside this inner catch and the method then
                        // falls through to return null.
                        var res = JsonConvert.DeserializeObject<global::Models.BusinessProfileModel>(json);
                        return res;
                    } catch(Exception ex) {
                        NLogHelper.Error("[getBusinessProfileDetails] Failed: " + ex.Message, ex);
                    }
                }
                return null;
            }
            catch { return null; }
        }

        /// <summary>
        /// Get group info by invite link - async with Task.Run wrapper
        /// </summary>
        public static async Task<List<GroupInfoModel>> getGroupInfoByLink(IWebDriver driver, string link)
        {
            // Runs the whole lookup on a pool thread through Task.Run. The script strips the
            // invite prefix from the link as JoinGroup does and returns a one-element list. With a
            // result, the element has status 'Valid', announce as 'Yes' or 'No', the description,
            // the participant count as text (12 members give '12') and the participant ids. With
            // no result, it has status 'Invalid'. A missing API or a thrown error gives an empty
            // list instead, so an empty list and an 'Invalid' entry mean different things.
            return await Task.Run(() => {
                try
                {
                    string script = @"
                        var callback = arguments[arguments.length - 1];
                        (async function() {
                            try {
                                if (typeof WPP !== 'undefined' && WPP.group && WPP.group.getGroupInfoFromInviteCode) {
                                    var code = " + JsString(link) + @".replace('https://chat.whatsapp.com/', '');
                                    var result = await WPP.group.getGroupInfoFromInviteCode(code);
                                    if (result) {
                                        callback(JSON.stringify([{
                                            status: 'Valid',
                                            announce: result.announce ? 'Yes' : 'No',
                                            desc: result.desc || '',
                                            size: result.participants ? result.participants.length.toString() : '0',
                                            subject: result.subject || '',
                                            participants: result.participants ? result.participants.map(p => p.id._serialized) : []
                                        }]));
                                    } else {
                                        callback(JSON.stringify([{ status: 'Invalid' }]));
                                    }
                                } else {
                                    callback('[]');
                                }
                            } catch (e) {
                                callback('[]');
                            }
                        })();
                    ";
                    // The timeout is set from the pool thread, but it still belongs to the shared
                    // driver session and stays in force for later calls.
                    driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                    var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                    if (result != null && result.ToString() != "[]")
                    {
                        string json = result.ToString().Trim('"');
                        return JsonConvert.DeserializeObject<List<GroupInfoModel>>(json) ?? new List<GroupInfoModel>();
                    }
                    return new List<GroupInfoModel>();
                }
                catch { return new List<GroupInfoModel>(); }
            });
        }

        /// <summary>
        /// Get poll results for a specific message ID
        /// </summary>
        public static object GetPollResults(IWebDriver driver, string msgId)
        {
            // Returns the raw JSON text that WPP.chat.getVotes produces for a message id,
            // unparsed. The script sends the text 'null' when the API is missing or throws, while
            // a driver exception or a null reply gives C# null, so callers must handle both.
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.getVotes) {
                                var votes = await WPP.chat.getVotes(" + JsString(msgId) + @");
                                callback(JSON.stringify(votes));
                            } else {
                                callback('null');
                            }
                        } catch (e) {
                            callback('null');
                        }
                    })();
                ";
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(30);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                return result?.ToString();
            }
            catch { return null; }
        }

        /// <summary>
        /// Get all poll results from memory (async)
        /// </summary>
        public static List<global::Models.PollReportModel> GetPollResults(IWebDriver driver)
        {
            // Scans at most the first 50 chats from WPP.chat.list and up to 100 messages in each,
            // so at most 5000 messages are examined. For every message of type poll_creation it
            // fetches the votes and emits a report entry. The entry holds the poll name (pollName,
            // then body, then 'Poll'), the message id, and each option with its voters listed as
            // sender entries. unreactedList is always written as an empty list, and a chat whose
            // fetch throws is skipped.
            try
            {
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.chat) {
                                var allChats = await WPP.chat.list();
                                var pollResults = [];
                                for (var chat of allChats.slice(0, 50)) {
                                    try {
                                        var msgs = await WPP.chat.getMessages(chat.id._serialized, {count: 100});
                                        for (var msg of msgs) {
                                            if (msg.type === 'poll_creation') {
                                                var votes = await WPP.chat.getVotes(msg.id._serialized);
                                                if (votes) {
                                                    pollResults.push({
                                                        PollName: msg.pollName || msg.body || 'Poll',
                                                        msgId: msg.id._serialized,
                                                        options: votes.map(v => ({
                                                            name: v.name,
                                                            selectedVotesList: v.selectedBy ? v.selectedBy.map(s => ({sender: s})) : []
                                                        })),
                                                        unreactedList: []
                                                    });
                                                }
                                            }
                                        }
                                    } catch (e) {}
                                }
                                callback(JSON.stringify(pollResults));
                            } else {
                                callback('[]');
                            }
                        } catch (e) {
                            callback('[]');
                        }
                    })();
                ";
                // The timeout is raised to 60 seconds because the scan awaits one message fetch
                // per chat and one vote fetch per poll, one after another. The higher value stays
                // on the driver session until another method resets it to 30.
                driver.Manage().Timeouts().AsynchronousJavaScript = TimeSpan.FromSeconds(60);
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                if (result != null && result.ToString() != "[]")
                {
                    string json = result.ToString().Trim('"');
                    return JsonConvert.DeserializeObject<List<global::Models.PollReportModel>>(json) ?? new List<global::Models.PollReportModel>();
                }
                return new List<global::Models.PollReportModel>();
            }
            catch { return new List<global::Models.PollReportModel>(); }
        }

        /// <summary>
        /// Check if chat list is ready/loaded
        /// </summary>
        public static bool isListReady(IWebDriver driver)
        {
            try
            {
                // The script treats the list as ready when WPP.isReady is truthy or, failing that,
                // when the chat-list element exists.
                string script = @"
                    return (function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.isReady) {
                                return true;
                            }
                            return document.querySelector('[data-testid=""chat-list""]') !== null;
                        } catch (e) {
                            return false;
                        }
                    })();
                ";
                var result = ((IJavaScriptExecutor)driver).ExecuteScript(script);
                return result?.ToString() == "true" || result?.ToString() == "True";
            }
            catch { return false; }
        }

        /// <summary>
        /// Open all chats
        /// </summary>
        public static void OpenAllChat(IWebDriver driver)
        {
            try
            {
                // The script clicks the first element matching the chat-tab selectors, if one
                // exists; finding none is not treated as an error.
                string script = @"
                    (function() {
                        try {
                            var chatsTab = document.querySelector('[data-testid=""chat""]') || 
                                          document.querySelector('[data-icon=""chat""]');
                            if (chatsTab) chatsTab.click();
                            return true;
                        } catch (e) {
                            return false;
                        }
                    })();
                ";
                ((IJavaScriptExecutor)driver).ExecuteScript(script);
            }
            catch (Exception ex)
            {
                NLogHelper.Error("[OpenAllChat] Failed: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Open all chats for a list of numbers
        /// </summary>
        public static bool OpenAllChat(IWebDriver driver, List<string> numbers)
        {
            // Opens each listed chat through WPP.chat.openChatBottom, one script per number in
            // list order. It returns true once the loop finishes, whatever each script did. It
            // returns false only when a driver exception or a null list ends the loop early, and
            // the chats opened before that point stay opened.
            try
            {
                foreach (var number in numbers)
                {
                    string chatId = number.Contains("@") ? number : number + "@c.us";
                    // This is an interpolated verbatim string, so literal JavaScript braces are
                    // doubled, as in markIsComposing.
                    string script = $@"
                        return (async function() {{
                            try {{
                                if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.openChatBottom) {{
                                    await WPP.chat.openChatBottom({JsString(chatId)});
                                    return true;
                                }}
                                return false;
                            }} catch (e) {{
                                return false;
                            }}
                        }})();
                    ";
                    ((IJavaScriptExecutor)driver).ExecuteScript(script);
                }
                return true;
            }
            catch (Exception ex)
            {
                NLogHelper.Error("OpenAllChat(list) error: " + ex.Message, ex);
                return false;
            }
        }

        /// <summary>
        /// Check if number is present in a group
        /// </summary>
        public static bool checkNumberPreswentInGroup(IWebDriver driver, string groupId, string number)
        {
            try
            {
                // The script compares each participant's serialized id with the number plus
                // '@c.us' and its user part with the number itself. The number must therefore be
                // bare digits: '+15550109999' would match neither form.
                string script = @"
                    return (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.group && WPP.group.getParticipants) {
                                var participants = await WPP.group.getParticipants(" + JsString(groupId) + @");
                                var found = participants.some(p => p.id && (p.id._serialized === " + JsString(number + "@c.us") + " || p.id.user === " + JsString(number) + @"));
                                return found;
                            }
                            return false;
                        } catch (e) {
                            return false;
                        }
                    })();
                ";
                var result = ((IJavaScriptExecutor)driver).ExecuteScript(script);
                // Only true or its string forms count; anything else, including a null reply,
                // reads as false.
                return result?.ToString() == "true" || result?.ToString() == "True";
            }
            catch { return false; }
        }

        /// <summary>
        /// Get reason why group join failed
        /// </summary>
        public static string GroupJoinFaildReson(IWebDriver driver, string groupLink)
        {
            try
            {
                // The script strips the invite prefix and tries getGroupInfoFromInviteCode. It
                // answers 'valid' when that resolves, the thrown error's message (or
                // 'unknown_error') when it rejects, and 'api_not_available' when the API is
                // missing.
                string script = @"
                    return (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.group && WPP.group.getGroupInfoFromInviteCode) {
                                var code = " + JsString(groupLink) + @".replace('https://chat.whatsapp.com/', '');
                                try {
                                    await WPP.group.getGroupInfoFromInviteCode(code);
                                    return 'valid';
                                } catch (e) {
                                    return e.message || 'unknown_error';
                                }
                            }
                            return 'api_not_available';
                        } catch (e) {
                            return 'error';
                        }
                    })();
                ";
                var result = ((IJavaScriptExecutor)driver).ExecuteScript(script);
                // Double quotes are removed from any reply. A null reply becomes 'unknown', and a
                // driver exception gives 'error', which is also one of the words the script itself
                // can produce.
                return result?.ToString()?.Replace("\"", "") ?? "unknown";
            }
            catch { return "error"; }
        }

        /// <summary>
        /// Get my groups - async with Task.Run wrapper
        /// </summary>
        public static async Task<List<WAPI_GroupModel>> getMyGroups(IWebDriver driver)
        {
            // Runs on a pool thread through Task.Run and handles the reply the same way
            // getMyGroupsSync does, with empty lists on every failure.
            return await Task.Run(() => {
                try
                {
                    string script = @"
                        return (async function() {
                            try {
                                if (typeof WPP !== 'undefined' && WPP.group && WPP.group.getAllGroups) {
                                    var groups = await WPP.group.getAllGroups();
                                    // Use group ID as fallback name when name/subject are empty
                                    return JSON.stringify(groups.map(g => {
                                        var groupId = g.id._serialized || g.id || '';
                                        var groupName = g.name || g.subject || '';
                                        // If no name, use a formatted version of the group ID
                                        if (!groupName && groupId) {
                                            groupName = 'Group ' + groupId.replace('@g.us', '').slice(-8);
                                        }
                                        return {
                                            GroupId: groupId,
                                            GroupName: groupName || 'Unnamed Group'
                                        };
                                    }));
                                }
                                return '[]';
                            } catch (e) {
                                return '[]';
                            }
                        })();
                    ";
                    var result = ((IJavaScriptExecutor)driver).ExecuteScript(script);
                    if (result != null && result.ToString() != "[]")
                    {
                        string jsonStr = result.ToString().Trim('"');
                        return JsonConvert.DeserializeObject<List<WAPI_GroupModel>>(jsonStr) ?? new List<WAPI_GroupModel>();
                    }
                    return new List<WAPI_GroupModel>();
                }
                catch { return new List<WAPI_GroupModel>(); }
            });
        }

        /// <summary>
        /// Get my communities
        /// </summary>
        public static List<WAPI_GroupModel> getMyCommunities(IWebDriver driver)
        {
            try
            {
                // Has the same shape as getMyGroups but reads WPP.community.getAll. A nameless
                // entry becomes 'Community ' plus the last eight characters of its id, or 'Unnamed
                // Community' when the id is empty. The results are WAPI_GroupModel items.
                string script = @"
                    return (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.community && WPP.community.getAll) {
                                var communities = await WPP.community.getAll();
                                // Use ID as fallback name when name/subject are empty
                                return JSON.stringify(communities.map(c => {
                                    var cId = c.id._serialized || c.id || '';
                                    var cName = c.name || c.subject || '';
                                    if (!cName && cId) {
                                        cName = 'Community ' + cId.replace('@g.us', '').slice(-8);
                                    }
                                    return { GroupId: cId, GroupName: cName || 'Unnamed Community' };
                                }));
                            }
                            return '[]';
                        } catch (e) {
                            return '[]';
                        }
                    })();
                ";
                var result = ((IJavaScriptExecutor)driver).ExecuteScript(script);
                if (result != null && result.ToString() != "[]")
                {
                    string jsonStr = result.ToString().Trim('"');
                    return JsonConvert.DeserializeObject<List<WAPI_GroupModel>>(jsonStr) ?? new List<WAPI_GroupModel>();
                }
                return new List<WAPI_GroupModel>();
            }
            catch { return new List<WAPI_GroupModel>(); }
        }

        /// <summary>
        /// Get all labels
        /// </summary>
        public static List<global::Models.LableModel> getAllLabels(IWebDriver driver)
        {
            try
            {
                // The script maps each label to its id, its name or '', and a color taken from
                // hexColor or ''.
                string script = @"
                    return (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.labels && WPP.labels.getAllLabels) {
                                var labels = await WPP.labels.getAllLabels();
                                return JSON.stringify(labels.map(l => ({
                                    id: l.id,
                                    name: l.name || '',
                                    color: l.hexColor || ''
                                })));
                            }
                            return '[]';
                        } catch (e) {
                            return '[]';
                        }
                    })();
                ";
                var result = ((IJavaScriptExecutor)driver).ExecuteScript(script);
                if (result != null && result.ToString() != "[]")
                {
                    string jsonStr = result.ToString().Trim('"');
                    return JsonConvert.DeserializeObject<List<global::Models.LableModel>>(jsonStr) ?? new List<global::Models.LableModel>();
                }
                return new List<global::Models.LableModel>();
            }
            catch { return new List<global::Models.LableModel>(); }
        }

        /// <summary>
        /// Get all chats with a specific label
        /// </summary>
        public static List<WAPI_ContactModel> getAlChatsWithLabel(IWebDriver driver, string labelId)
        {
            try
            {
                // The script serializes whatever getChatsByLabel returns without reshaping it, so
                // WAPI_ContactModel receives only those raw chat fields whose names match its
                // properties. This method does not set the async timeout, so it runs with whatever
                // value the last method left on the session.
                string script = @"
                    var callback = arguments[arguments.length - 1];
                    (async function() {
                        try {
                            if (typeof WPP !== 'undefined' && WPP.labels && WPP.labels.getChatsByLabel) {
                                var chats = await WPP.labels.getChatsByLabel(" + JsString(labelId) + @");
                                callback(JSON.stringify(chats));
                            } else {
                                callback('[]');
                            }
                        } catch (e) {
                            callback('[]');
                        }
                    })();
                ";
                var result = ((IJavaScriptExecutor)driver).ExecuteAsyncScript(script);
                if (result != null)
                {
                    // There is no '[]' short-cut here: an empty array simply parses to an empty
                    // list, and unparsable text throws into the catch, which also gives an empty
                    // list.
                    return JsonConvert.DeserializeObject<List<WAPI_ContactModel>>(result.ToString()) ?? new List<WAPI_ContactModel>();
                }
                return new List<WAPI_ContactModel>();
            }
            catch { return new List<WAPI_ContactModel>(); }
        }
    }
}
