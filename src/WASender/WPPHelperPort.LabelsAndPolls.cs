/*
 * Runs JavaScript in a WebView2 page that exposes the WPP object, to read labels and the chats
 * under a label, open chats, gather poll votes, check invite codes and send text messages or
 * replies. Each public method builds a script string, inserts caller values after escaping them,
 * and runs it with ExecuteScriptAsync. The two label readers take three steps: one call starts an
 * async script that writes a status and a result onto window globals, a loop polls the status
 * every 500 ms, and a final call reads the result. That result is JSON-encoded, so it is unescaped
 * before Newtonsoft.Json deserialises it. Failures are logged through NLogHelper and come back as
 * empty lists, false, null or a status string rather than exceptions, and a few wrappers block on
 * Task.Wait until the script call completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.WinForms;
using Models;
using WASender.Models;
using Newtonsoft.Json;
using System.Diagnostics;

namespace WASender
{
    /// <summary>
    /// Static helpers with no fields of their own; each method is given the WebView2 it drives.
    /// Shared state lives only in the page's window globals, and the label readers reset those
    /// globals at the start of every run.
    /// </summary>
    public partial class WPPHelperPort
    {
        #region Core Operations
        
        /// <summary>
        /// Prepares a value for use inside a single-quoted JavaScript literal and returns null for
        /// null input. When a null result is inserted into a script by concatenation or
        /// interpolation, it appears there as empty text.
        /// </summary>
        private static string EscapeJsString(string value)
        {
            // Backslashes are doubled first so that the backslashes added by the later
            // replacements are not doubled again; for example a'b becomes a\'b, and a line break
            // becomes the two characters \n.
            return value?.Replace("\\", "\\\\")
                         .Replace("'", "\\'")
                         .Replace("\r", "\\r")
                         .Replace("\n", "\\n");
        }

        /// <summary>
        /// Returns a list of labels that is never null. The async script cannot return its answer
        /// directly, because ExecuteScriptAsync does not wait for a returned promise. It therefore
        /// stores the answer in __wppLabelsResult and reports progress in __wppLabelsStatus. Any
        /// exception, a timeout, or an empty list in the page all lead to an empty list here.
        /// </summary>
        public static async Task<List<LableModel>> getAllLabels(WebView2 webView)
        {
            NLogHelper.Info("=== WPPHelperPort.getAllLabels ENTRY ===");
            try
            {
                // First, execute async script to get labels
                // Wait for WPP.isReady before calling getAllLabels
                NLogHelper.Debug("Step 1: Executing async script with WPP.isReady wait...");
                // The script first clears all four globals so that a result left over from an
                // earlier run cannot be read back. It then checks readiness every 500 ms for up to
                // 10000 ms, which is 20 checks. The diagnostic block records any error in
                // __wppLabelsDebug without stopping the fetch. Each label is mapped to id, name,
                // count and color, with hexColor taking precedence over color. Every path ends by
                // setting a status of done, wpp_not_ready, or error: followed by the message.
                string asyncScript = @"
                    (async function() {
                        try {
                            window.__wppLabelsResult = null;
                            window.__wppLabelsError = null;
                            window.__wppLabelsStatus = 'starting';
                            window.__wppLabelsDebug = {};
                            console.log('WPP getAllLabels: Starting...');
                            
                            // Wait for WPP to be ready (critical!)
                            var waited = 0;
                            var maxWait = 10000; // 10 seconds max
                            while ((!window.WPP || !window.WPP.isReady) && waited < maxWait) {
                                console.log('WPP getAllLabels: Waiting for WPP.isReady... waited=' + waited + 'ms');
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
                            }
                            
                            console.log('WPP getAllLabels: WPP.isReady=' + (window.WPP ? window.WPP.isReady : 'WPP undefined'));
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.labels && WPP.labels.getAllLabels) {
                                window.__wppLabelsStatus = 'fetching';
                                console.log('WPP getAllLabels: Calling WPP.labels.getAllLabels()...');
                                
                                // Diagnostic: Check if this is a Business account
                                var isBusiness = false;
                                var businessInfo = null;
                                try {
                                    if (WPP.conn && WPP.conn.isMultiDevice) {
                                        window.__wppLabelsDebug.isMultiDevice = WPP.conn.isMultiDevice();
                                    }
                                    // Check if Labels feature is available (Business only)
                                    if (typeof require !== 'undefined') {
                                        try {
                                            var LabelStore = require('LabelStore') || require('LabelCollectionImpl');
                                            if (LabelStore && LabelStore.getModelsArray) {
                                                var models = LabelStore.getModelsArray();
                                                window.__wppLabelsDebug.labelStoreLength = models ? models.length : 0;
                                            }
                                        } catch(e) {
                                            window.__wppLabelsDebug.labelStoreError = e.message;
                                        }
                                    }
                                    // Try to detect business account
                                    if (WPP.profile && WPP.profile.getMyProfileInfo) {
                                        var profile = await WPP.profile.getMyProfileInfo();
                                        window.__wppLabelsDebug.profileType = profile ? (profile.isBusiness ? 'business' : 'personal') : 'unknown';
                                    }
                                } catch(diagErr) {
                                    window.__wppLabelsDebug.diagError = diagErr.message;
                                }
                                
                                var labels = await WPP.labels.getAllLabels();
                                console.log('WPP getAllLabels: Got ' + (labels ? labels.length : 0) + ' labels');
                                window.__wppLabelsDebug.rawLabelCount = labels ? labels.length : 0;
                                
                                if (labels && labels.length === 0) {
                                    console.log('WPP getAllLabels: Empty labels - this is likely a personal WhatsApp account (not Business) or no labels have been created yet.');
                                    window.__wppLabelsDebug.reason = 'Labels are a WhatsApp Business feature. If you are using a personal account, labels will not be available.';
                                }
                                
                                // Map to expected format with id, name, count, color
                                var mappedLabels = (labels || []).map(l => ({
                                    id: l.id || '',
                                    name: l.name || '',
                                    count: l.count || 0,
                                    color: l.hexColor || l.color || ''
                                }));
                                
                                window.__wppLabelsResult = JSON.stringify(mappedLabels);
                                window.__wppLabelsStatus = 'done';
                                console.log('WPP getAllLabels: Result stored, count=' + mappedLabels.length);
                                console.log('WPP getAllLabels Debug:', JSON.stringify(window.__wppLabelsDebug));
                            } else {
                                console.log('WPP getAllLabels: WPP.labels not available');
                                console.log('WPP defined:', typeof WPP !== 'undefined');
                                console.log('WPP.isReady:', typeof WPP !== 'undefined' ? WPP.isReady : 'N/A');
                                console.log('WPP.labels defined:', typeof WPP !== 'undefined' && typeof WPP.labels !== 'undefined');
                                window.__wppLabelsResult = '[]';
                                window.__wppLabelsStatus = 'wpp_not_ready';
                            }
                        } catch (e) {
                            console.error('getAllLabels error:', e);
                            window.__wppLabelsError = e.message;
                            window.__wppLabelsResult = '[]';
                            window.__wppLabelsStatus = 'error: ' + e.message;
                        }
                    })();
                ";
                // This await returns once the script has started; the wait for readiness and the
                // label fetch go on inside the page after it returns.
                await webView.ExecuteScriptAsync(asyncScript);
                NLogHelper.Debug("Step 1 complete: Async script executed");

                // Poll for result
                NLogHelper.Debug("Step 2: Polling for result with status check...");
                // ExecuteScriptAsync returns the value as JSON, so a status such as done arrives
                // wrapped in double quotes, which the Trim inside the loop removes.
                string statusPollScript = @"window.__wppLabelsStatus || 'starting';";
                
                int attempts = 0;
                // 30 polls of 500 ms give about 15 seconds, which covers the script's own
                // 10-second readiness wait plus time for the fetch.
                int maxAttempts = 30; // 15 seconds max
                string status = "starting";
                
                while (attempts < maxAttempts)
                {
                    await Task.Delay(500);
                    string statusResult = await webView.ExecuteScriptAsync(statusPollScript);
                    // A null reply counts as starting, so the loop keeps polling instead of
                    // failing.
                    status = statusResult?.Trim('"') ?? "starting";
                    NLogHelper.Debug($"Poll attempt {attempts + 1}: status={status}");
                    
                    // These are the script's terminal states; starting and fetching keep the loop
                    // running. If every poll passes without reaching one of them, the code still
                    // goes on to read whatever result is stored.
                    if (status == "done" || status == "wpp_not_ready" || status.StartsWith("error"))
                    {
                        break;
                    }
                    attempts++;
                }
                // When the loop breaks, attempts has not yet been incremented for the last poll,
                // so attempts + 1 is the number of polls made; a done status on the third poll
                // logs 3.
                NLogHelper.Debug($"Step 2 complete: Got status '{status}' after {attempts + 1} attempts");

                // Now retrieve the result
                string result = null;
                // Falls back to the text [] when the global is still null, for example when
                // polling gave up before the script stored anything.
                string resultScript = @"window.__wppLabelsResult || '[]';";
                
                string rawResult = await webView.ExecuteScriptAsync(resultScript);
                // The substring length is capped at the reply's length, so short replies don't
                // throw; a null reply logs an empty tail.
                NLogHelper.Debug("Raw result (first 300 chars): " + rawResult?.Substring(0, Math.Min(300, rawResult?.Length ?? 0)));
                
                // The stored value is a JSON string, so the reply is a JSON encoding of that
                // string. An empty list arrives as "[]" including the quotes; that case and a null
                // reply skip the unescaping and leave result null.
                if (rawResult != null && rawResult != "null" && rawResult != "\"[]\"")
                {
                    // Removes the outer quotes of the encoded string. For example, the reply
                    // "[{\"id\":\"1\"}]" becomes [{\"id\":\"1\"}], and the unescape step that
                    // follows turns it into [{"id":"1"}].
                    result = rawResult.Trim('"');
                    
                    // Handle double-escaped JSON
                    if (result.StartsWith("\"[") || result.StartsWith("\\\"["))
                    {
                        // Handles a reply that was encoded twice: each run of three backslashes
                        // before a quote collapses to a plain quote, doubled backslashes are
                        // halved, and any remaining outer quotes are trimmed.
                        result = result.Replace("\\\\\\\"", "\"").Replace("\\\\", "\\").Trim('"');
                    }
                    
                    // Unescape JSON escape sequences
                    result = result.Replace("\\\"", "\"").Replace("\\\\", "\\");
                }

                // Length > 2 rejects [] and anything shorter, so only a list with at least one
                // element reaches Newtonsoft.Json; the ?? guards against the text null
                // deserialising to null.
                if (!string.IsNullOrEmpty(result) && result != "[]" && result.Length > 2)
                {
                    NLogHelper.Info("getAllLabels JSON (first 200 chars): " + result.Substring(0, Math.Min(200, result.Length)) + "...");
                    // Malformed JSON throws here and is caught by the outer catch, which turns it
                    // into an empty list.
                    var labels = JsonConvert.DeserializeObject<List<LableModel>>(result) ?? new List<LableModel>();
                    NLogHelper.Info($"=== WPPHelperPort.getAllLabels EXIT: {labels.Count} labels ===");
                    return labels;
                }
                
                // Also check debug info from internal JS
                try {
                    // Reached only when the result is empty or missing. It reads the diagnostics
                    // the script gathered, such as profileType, rawLabelCount or labelStoreError,
                    // so the log shows why no labels came back.
                    string debugScript = "JSON.stringify(window.__wppLabelsDebug || {});";
                    string debugResult = await webView.ExecuteScriptAsync(debugScript);
                    // Uses the same quote trimming and one-level unescaping as the label result,
                    // turning the JSON-encoded string back into readable JSON text for the log.
                    string debugInfo = debugResult?.Trim('"').Replace("\\\"", "\"").Replace("\\\\", "\\");
                    // {} means the script recorded no diagnostics, for instance when WPP never
                    // became ready, so nothing is logged in that case.
                    if (!string.IsNullOrEmpty(debugInfo) && debugInfo != "{}") {
                        NLogHelper.Info("getAllLabels DEBUG info: " + debugInfo);
                        NLogHelper.Warn("Labels returned empty. This is typically because: (1) Account is personal WhatsApp (not Business), or (2) No labels have been created yet.");
                    }
                } catch {}
                
                // Any error while reading diagnostics is swallowed just above, so it cannot
                // replace this empty-list outcome.
                NLogHelper.Info("=== WPPHelperPort.getAllLabels EXIT: 0 labels (empty result) ===");
                return new List<LableModel>();
            }
            catch (Exception ex)
            {
                // Any failure, such as a script call that throws or malformed JSON, is logged
                // together with the exception and becomes an empty list, so callers never receive
                // an exception from this method.
                NLogHelper.Error($"=== WPPHelperPort.getAllLabels ERROR: {ex.Message} ===", ex);
                return new List<LableModel>();
            }
        }

        /// <summary>
        /// Lists the chats that carry one label. It follows the same start, poll and read steps as
        /// getAllLabels, but uses its own globals __wppLabelChatsStatus and __wppLabelChatsResult,
        /// so a run of one method does not overwrite the other's result. Each item has number, Name
        /// and Labels; Labels holds the label's name, or the labelId itself when the label has no
        /// name.
        /// </summary>
        public static async Task<List<WAPI_ContactModel>> getAlChatsWithLabel(WebView2 webView, string labelId)
        {
            NLogHelper.Info($"=== WPPHelperPort.getAlChatsWithLabel ENTRY: labelId={labelId} ===");
            try
            {
                // The id appears four times inside single-quoted literals in the script, so it is
                // escaped once here and reused; a null id becomes empty text in the script.
                string safeLabelId = EscapeJsString(labelId);

                // First, execute async script to get chats with a specific label
                // Wait for WPP.isReady before calling
                NLogHelper.Debug("Step 1: Executing async script with WPP.isReady wait...");
                string asyncScript = @"
                    (async function() {
                        try {
                            window.__wppLabelChatsResult = null;
                            window.__wppLabelChatsStatus = 'starting';
                            console.log('WPP getAlChatsWithLabel: Starting for labelId=" + safeLabelId + @"...');
                            
                            // Wait for WPP to be ready (critical!)
                            var waited = 0;
                            var maxWait = 10000; // 10 seconds max
                            while ((!window.WPP || !window.WPP.isReady) && waited < maxWait) {
                                console.log('WPP getAlChatsWithLabel: Waiting for WPP.isReady... waited=' + waited + 'ms');
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
                            }
                            
                            console.log('WPP getAlChatsWithLabel: WPP.isReady=' + (window.WPP ? window.WPP.isReady : 'WPP undefined'));
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady) {
                                window.__wppLabelChatsStatus = 'fetching';
                                console.log('WPP getAlChatsWithLabel: Using LabelStore to get label " + safeLabelId + @"...');
                                
                                // Access LabelStore and ChatStore directly (wa-js uses require internally)
                                var LabelStore = null;
                                var ChatStore = null;
                                try {
                                    // Fallback: Try accessing through WPP.whatsapp.LabelStore
                                    if (WPP.whatsapp && WPP.whatsapp.LabelStore) {
                                        LabelStore = WPP.whatsapp.LabelStore;
                                    }
                                    if (WPP.whatsapp && WPP.whatsapp.ChatStore) {
                                        ChatStore = WPP.whatsapp.ChatStore;
                                    }
                                } catch(storeErr) {
                                    console.error('Failed to get stores:', storeErr);
                                }
                                
                                var mappedChats = [];
                                var labelName = '" + safeLabelId + @"'; // Default to ID if name not found
                                
                                if (LabelStore) {
                                    var label = LabelStore.get('" + safeLabelId + @"');
                                    console.log('WPP getAlChatsWithLabel: Label found:', label ? 'yes' : 'no');
                                    
                                    // Get label name
                                    if (label && label.name) {
                                        labelName = label.name;
                                    }
                                    
                                    if (label && label.labelItemCollection && label.labelItemCollection._models) {
                                        var items = label.labelItemCollection._models || label.labelItemCollection.getModelsArray() || [];
                                        console.log('WPP getAlChatsWithLabel: Found ' + items.length + ' label items');
                                        
                                        for (var item of items) {
                                            if (item.parentType === 'Chat' && item.parentId) {
                                                var chatId = item.parentId._serialized || item.parentId.toString();
                                                var number = chatId;
                                                var name = '';
                                                
                                                // Check if this is a LID (Line ID) and try to resolve to phone number
                                                if (chatId.includes('@lid')) {
                                                    console.log('WPP getAlChatsWithLabel: Resolving LID:', chatId);
                                                    try {
                                                        // Try to use WPP.contact.getPnLidEntry to resolve LID
                                                        if (WPP.contact && WPP.contact.getPnLidEntry) {
                                                            var pnLidResult = await WPP.contact.getPnLidEntry(chatId);
                                                            console.log('WPP getAlChatsWithLabel: getPnLidEntry result:', JSON.stringify(pnLidResult));
                                                            if (pnLidResult && pnLidResult.phoneNumber && pnLidResult.phoneNumber.id) {
                                                                number = pnLidResult.phoneNumber.id;
                                                            } else {
                                                                // Fallback: remove @lid suffix
                                                                number = chatId.replace('@lid', '');
                                                            }
                                                            if (pnLidResult && pnLidResult.contact) {
                                                                name = pnLidResult.contact.pushname || pnLidResult.contact.name || pnLidResult.contact.verifiedName || '';
                                                            }
                                                        } else {
                                                            number = chatId.replace('@lid', '');
                                                        }
                                                    } catch(lidErr) {
                                                        console.log('WPP getAlChatsWithLabel: LID resolution failed:', lidErr.message);
                                                        number = chatId.replace('@lid', '');
                                                    }
                                                } else {
                                                    // Regular @c.us or @g.us format
                                                    number = chatId.replace('@c.us', '').replace('@g.us', '');
                                                }
                                                
                                                // Try to get chat/contact info if name not already set
                                                if (!name && ChatStore) {
                                                    var chat = ChatStore.get(item.parentId);
                                                    if (chat) {
                                                        name = chat.name || chat.pushname || chat.formattedTitle || 
                                                               (chat.contact && (chat.contact.pushname || chat.contact.name)) || '';
                                                    }
                                                }
                                                
                                                // Default name to number if still empty
                                                if (!name) {
                                                    name = number;
                                                }
                                                
                                                mappedChats.push({
                                                    number: number,
                                                    Name: name,
                                                    Labels: labelName
                                                });
                                            }
                                        }
                                    } else {
                                        console.log('WPP getAlChatsWithLabel: Label or labelItemCollection not found');
                                    }
                                } else {
                                    console.log('WPP getAlChatsWithLabel: LabelStore not available');
                                }
                                
                                window.__wppLabelChatsResult = JSON.stringify(mappedChats);
                                window.__wppLabelChatsStatus = 'done';
                                console.log('WPP getAlChatsWithLabel: Result stored, count=' + mappedChats.length);
                            } else {
                                console.log('WPP getAlChatsWithLabel: WPP not ready');
                                window.__wppLabelChatsResult = '[]';
                                window.__wppLabelChatsStatus = 'wpp_not_ready';
                            }
                        } catch (e) {
                            console.error('getAlChatsWithLabel error:', e);
                            window.__wppLabelChatsResult = '[]';
                            window.__wppLabelChatsStatus = 'error: ' + e.message;
                        }
                    })();
                ";
                // This only starts the script; the lookups it awaits, one per @lid chat, may keep
                // running well after this call returns.
                await webView.ExecuteScriptAsync(asyncScript);
                NLogHelper.Debug("Step 1 complete: Async script executed");

                // Poll for result with status check
                NLogHelper.Debug("Step 2: Polling for result with status check...");
                // The same quoted-status polling as in getAllLabels: 30 tries 500 ms apart, about
                // 15 seconds in total.
                string statusPollScript = @"window.__wppLabelChatsStatus || 'starting';";
                
                int attempts = 0;
                int maxAttempts = 30; // 15 seconds max
                string status = "starting";
                
                while (attempts < maxAttempts)
                {
                    await Task.Delay(500);
                    string statusResult = await webView.ExecuteScriptAsync(statusPollScript);
                    status = statusResult?.Trim('"') ?? "starting";
                    NLogHelper.Debug($"Poll attempt {attempts + 1}: status={status}");
                    
                    // done, wpp_not_ready and any status starting with error are final; a run that
                    // is still fetching when the tries run out falls through to read whatever
                    // result is stored.
                    if (status == "done" || status == "wpp_not_ready" || status.StartsWith("error"))
                    {
                        break;
                    }
                    attempts++;
                }
                NLogHelper.Debug($"Step 2 complete: Got status '{status}' after {attempts + 1} attempts");

                // Now retrieve the result
                string result = null;
                // Yields the text [] when the script has not stored a result yet, so the read
                // below has a defined value.
                string resultScript = @"window.__wppLabelChatsResult || '[]';";
                
                string rawResult = await webView.ExecuteScriptAsync(resultScript);
                NLogHelper.Debug("Raw result (first 300 chars): " + rawResult?.Substring(0, Math.Min(300, rawResult?.Length ?? 0)));
                
                // A null reply or an encoded empty list skips unescaping and leaves result null,
                // which leads to the empty-list return further down.
                if (rawResult != null && rawResult != "null" && rawResult != "\"[]\"")
                {
                    result = rawResult.Trim('"');
                    
                    // Handle double-escaped JSON
                    if (result.StartsWith("\"[") || result.StartsWith("\\\"["))
                    {
                        // Same handling of a twice-encoded reply as in getAllLabels: collapse the
                        // escaped quotes and backslashes, then trim the remaining outer quotes.
                        result = result.Replace("\\\\\\\"", "\"").Replace("\\\\", "\\").Trim('"');
                    }
                    
                    // Unescape JSON escape sequences
                    result = result.Replace("\\\"", "\"").Replace("\\\\", "\\");
                }

                // Only a list with at least one element, so longer than two characters, is
                // deserialised; anything else falls through to an empty list.
                if (!string.IsNullOrEmpty(result) && result != "[]" && result.Length > 2)
                {
                    NLogHelper.Info("getAlChatsWithLabel JSON (first 200 chars): " + result.Substring(0, Math.Min(200, result.Length)) + "...");
                    // The script emits number, Name and Labels keys; malformed JSON throws here
                    // and is turned into an empty list by the catch below.
                    var contacts = JsonConvert.DeserializeObject<List<WAPI_ContactModel>>(result) ?? new List<WAPI_ContactModel>();
                    NLogHelper.Info($"=== WPPHelperPort.getAlChatsWithLabel EXIT: {contacts.Count} contacts ===");
                    return contacts;
                }
                
                NLogHelper.Info("=== WPPHelperPort.getAlChatsWithLabel EXIT: 0 contacts (empty result) ===");
                return new List<WAPI_ContactModel>();
            }
            catch (Exception ex)
            {
                // Logs the exception and returns an empty list, so a failed lookup looks the same
                // to callers as a label with no chats.
                NLogHelper.Error($"=== WPPHelperPort.getAlChatsWithLabel ERROR: {ex.Message} ===", ex);
                return new List<WAPI_ContactModel>();
            }
        }

        /// <summary>
        /// Treats the page as ready when WPP.isReady is set, or, failing that, when an element with
        /// data-testid chat-list exists. The script is synchronous, so its boolean comes back as
        /// the JSON text true or false. Any other reply, or an exception, gives false.
        /// </summary>
        public static async Task<bool> isListReady(WebView2 webView)
        {
            try
            {
                string script = @"
                    (function() {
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

                string result = await webView.ExecuteScriptAsync(script);
                return result == "true";
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Clicks the chats tab, found by a data-testid or data-icon of chat, when such an element
        /// exists; a missing tab is not treated as an error. Failures are logged rather than
        /// rethrown, and because the wait wraps them in an AggregateException, the logged message
        /// is that wrapper's message.
        /// </summary>
        public static void openAllchat(WebView2 webView)
        {
            try
            {
                string jsCode = @"
                    (function() {
                        try {
                            // Click on chats tab if available
                            var chatsTab = document.querySelector('[data-testid=""chat""]') || 
                                          document.querySelector('[data-icon=""chat""]');
                            if (chatsTab) chatsTab.click();
                            return true;
                        } catch (e) {
                            return false;
                        }
                    })();
                ";
                
                // Execute synchronously to avoid async issues in void method
                var task = webView.ExecuteScriptAsync(jsCode);
                // Blocks the calling thread until the script call has completed, because this
                // overload returns nothing the caller could await.
                Wait(webView, task);
            }
            catch (Exception ex)
            {
                NLogHelper.Error("[openAllchat] Failed: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Opens each chat in list order, making one script call per number and awaiting each
        /// before the next. The script replies are not inspected, so true means only that every
        /// call was issued without a C# exception. A null list or a null entry throws inside the
        /// try and returns false.
        /// </summary>
        public static async Task<bool> openAllchat(WebView2 webView, List<string> numbers)
        {
            try
            {
                foreach (var number in numbers)
                {
                    string numberId = number.Contains("@") ? number : $"{number}@c.us";
                    string safeNumberId = EscapeJsString(numberId);
                    string script = $@"
                        (async function() {{
                            try {{
                                if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.openChatBottom) {{
                                    await WPP.chat.openChatBottom('{safeNumberId}');
                                    return true;
                                }}
                                return false;
                            }} catch (e) {{
                                return false;
                            }}
                        }})();
                    ";
                    await webView.ExecuteScriptAsync(script);
                }
                return true;
            }
            catch (Exception ex)
            {
                NLogHelper.Error("openAllchat(list) error: " + ex.Message, ex);
                return false;
            }
        }

        public static async Task<bool> openChatAtBottomLong(WebView2 webView, string number)
        {
            try
            {
                string safeNumber = EscapeJsString(number);
                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.openChatBottom) {{
                                await WPP.chat.openChatBottom('{safeNumber}' + ('{safeNumber}'.includes('@') ? '' : '@c.us'));
                                return true;
                            }}
                            return false;
                        }} catch (e) {{
                            return false;
                        }}
                    }})();
                ";

                string result = await ExecuteScriptAwaitAsync(webView, script);
                return result == "true";
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Blocking wrapper: waits on openChatAtBottomLong, passing groupId as the number, and
        /// returns its result; any exception from the wait gives false.
        /// </summary>
        public static bool openChatAtBottomLongGroupSync(WebView2 webView, string groupId)
        {
            try
            {
                var task = openChatAtBottomLong(webView, groupId);
                Wait(webView, task);
                return task.Result;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Message Handlers

        public static void onNewMessage(WebView2 webView, Action<object> callback)
        {
            NLogHelper.Info("onNewMessage handler registered - messages will be handled by application event system");
        }

        public static void onNewMessage(WebView2 webView)
        {
            onNewMessage(webView, null);
        }

        public static void Registerpoll_response(WebView2 webView, Action<object> callback)
        {
            NLogHelper.Info("Registerpoll_response handler registered");
        }

        public static void Registerpoll_response(WebView2 webView)
        {
            Registerpoll_response(webView, null);
        }

        #endregion

        #region Poll Operations

        /// <summary>
        /// Returns the reply text as ExecuteScriptAsync delivers it, without parsing it, or null
        /// when that call throws. Inside the script, a missing getVotes or a failed vote lookup
        /// yields null.
        /// </summary>
        public static async Task<object> GetPollResults(WebView2 webView, string msgId)
        {
            try
            {
                // The message id is placed inside a single-quoted literal, so quotes or
                // backslashes in it are escaped before the script is built.
                string safeMsgId = EscapeJsString(msgId);
                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.getVotes) {{
                                var votes = await WPP.chat.getVotes('{safeMsgId}');
                                return JSON.stringify(votes);
                            }}
                            return null;
                        }} catch (e) {{
                            return null;
                        }}
                    }})();
                ";

                string result = await ExecuteScriptAwaitAsync(webView, script);
                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Scans at most the first 50 chats from WPP.chat.list and up to 100 messages from each.
        /// Every poll_creation message that has votes becomes one PollReportModel with PollName,
        /// msgId, options and an empty unreactedList. Any failure on the C# side gives an empty
        /// list.
        /// </summary>
        public static async Task<List<PollReportModel>> GetPollResults(WebView2 webView)
        {
            try
            {
                // PollName falls back from pollName to body to the text Poll. Each vote entry such
                // as {name:'Yes', selectedBy:['a','b']} becomes {name:'Yes',
                // selectedVotesList:[{sender:'a'},{sender:'b'}]}, and an entry without selectedBy
                // gets an empty list. The inner catch skips any chat whose messages or votes fail
                // to load, so one bad chat does not drop the others.
                string script = @"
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
                                return JSON.stringify(pollResults);
                            }
                            return '[]';
                        } catch (e) {
                            return '[]';
                        }
                    })();
                ";

                string result = await ExecuteScriptAwaitAsync(webView, script);
                // Rejects a null reply and the bare texts [] and null; a reply holding a JSON
                // string arrives quoted and is decoded in the next step.
                if (result != null && result != "[]" && result != "null")
                {
                    // Decodes the JSON string literal, undoing one level of string encoding.
                    string jsonStr = JsonConvert.DeserializeObject<string>(result);
                    return JsonConvert.DeserializeObject<List<PollReportModel>>(jsonStr) ?? new List<PollReportModel>();
                }
                return new List<PollReportModel>();
            }
            catch
            {
                return new List<PollReportModel>();
            }
        }

        #endregion

        #region Group Operations

        /// <summary>
        /// Checks an invite code by asking WPP.group.getGroupInfoFromInviteCode about it. The
        /// script answers valid when the lookup succeeds, the lookup's error message when it fails,
        /// api_not_available when the function is missing, and error when anything else throws. The
        /// call blocks on Wait, and every double quote is removed from the reply. A null reply
        /// gives unknown, and an exception on the C# side gives error.
        /// </summary>
        public static string GroupJoinFaildReson(WebView2 webView, string groupLink)
        {
            try
            {
                string safeGroupLink = EscapeJsString(groupLink);
                // The script strips the fixed link prefix from the escaped value with a single
                // replace; a bare code passes through unchanged because replace finds nothing to
                // remove.
                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.group && WPP.group.getGroupInfoFromInviteCode) {{
                                var code = '{safeGroupLink}'.replace('https://chat.whatsapp.com/', '');
                                try {{
                                    await WPP.group.getGroupInfoFromInviteCode(code);
                                    return 'valid';
                                }} catch (e) {{
                                    return e.message || 'unknown_error';
                                }}
                            }}
                            return 'api_not_available';
                        }} catch (e) {{
                            return 'error';
                        }}
                    }})();
                ";

                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result?.Replace("\"", "") ?? "unknown";
            }
            catch
            {
                return "error";
            }
        }

        #endregion

        #region Extended Message Operations (Enhancement)

        /// <summary>
        /// Sends text through WPP.chat.sendTextMessage with createChat set. The chat id goes in a
        /// single-quoted literal and the message in a backtick template literal. Before that, the
        /// message is escaped: backslashes are doubled first, quotes, backticks and dollar signs
        /// are escaped, line feeds become \n and carriage returns are dropped. For example, Cost $5
        /// followed by a CR and LF becomes Cost \$5\n, so the text cannot close the literal or
        /// start a ${} substitution. A null message is sent as empty text.
        /// </summary>
        public static async Task<bool> SendMessageFull(WebView2 webView, string chatId, string message, object options = null)
        {
            try
            {
                // Escape message for JavaScript
                string escapedMessage = message?.Replace("\\", "\\\\")
                                               .Replace("'", "\\'")
                                               .Replace("\n", "\\n")
                                               .Replace("\r", "")
                                               .Replace("`", "\\`")
                                               .Replace("$", "\\$") ?? "";
                // No suffix is added here, so the id reaches sendTextMessage exactly as the caller
                // passed it.
                string safeChatId = EscapeJsString(chatId);

                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendTextMessage) {{
                                await WPP.chat.sendTextMessage('{safeChatId}', `{escapedMessage}`, {{
                                    createChat: true
                                }});
                                return true;
                            }}
                            return false;
                        }} catch (e) {{
                            console.error('SendMessageFull error:', e);
                            return false;
                        }}
                    }})();
                ";

                // Compared as text because ExecuteScriptAsync returns JSON. A script error is
                // logged to the page console, and that case, like any reply other than true, gives
                // false.
                string result = await ExecuteScriptAwaitAsync(webView, script);
                return result == "true";
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Waits delay milliseconds first when delay is positive; zero or a negative value sends at
        /// once.
        /// </summary>
        public static async Task<bool> SendMessageFull(WebView2 webView, string chatId, int delay, string message)
        {
            if (delay > 0) await Task.Delay(delay);
            return await SendMessageFull(webView, chatId, message, null);
        }

        /// <summary>
        /// Sends to the group id through SendMessageFull and returns its result; the catch also
        /// turns any unexpected exception into false.
        /// </summary>
        public static async Task<bool> SendMessageFullGroupRT(WebView2 webView, string groupId, string message, bool tagAll = false)
        {
            try
            {
                return await SendMessageFull(webView, groupId, message, null);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Applies the same optional delay in milliseconds as the chat overload, then sends through
        /// the group overload above.
        /// </summary>
        public static async Task<bool> SendMessageFullGroupRT(WebView2 webView, string groupId, int delay, string message, string unused = "")
        {
            if (delay > 0) await Task.Delay(delay);
            return await SendMessageFullGroupRT(webView, groupId, message, false);
        }

        /// <summary>
        /// The same send as SendMessageFull but with quotedMsg set to quotedMsgId, so the text goes
        /// out as a reply to that message. It returns true only when the reply text is true.
        /// </summary>
        public static async Task<bool> SendMessageFullWithReply(WebView2 webView, string chatId, string message, string quotedMsgId)
        {
            try
            {
                // Uses the same escaping as SendMessageFull: backslashes first, then quotes, line
                // feeds, backticks and dollar signs, with carriage returns dropped, so the text
                // stays inside its backtick literal.
                string escapedMessage = message?.Replace("\\", "\\\\")
                                               .Replace("'", "\\'")
                                               .Replace("\n", "\\n")
                                               .Replace("\r", "")
                                               .Replace("`", "\\`")
                                               .Replace("$", "\\$") ?? "";
                string safeChatId = EscapeJsString(chatId);
                // The quoted id sits in its own single-quoted literal, so it is escaped separately
                // from the chat id.
                string safeQuotedMsgId = EscapeJsString(quotedMsgId);

                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendTextMessage) {{
                                await WPP.chat.sendTextMessage('{safeChatId}', `{escapedMessage}`, {{
                                    quotedMsg: '{safeQuotedMsgId}',
                                    createChat: true
                                }});
                                return true;
                            }}
                            return false;
                        }} catch (e) {{
                            console.error('SendMessageFullWithReply error:', e);
                            return false;
                        }}
                    }})();
                ";

                // Any reply other than the text true, including one from a thrown script error,
                // counts as a failed send.
                string result = await ExecuteScriptAwaitAsync(webView, script);
                return result == "true";
            }
            catch
            {
                return false;
            }
        }

        #endregion
    }
}
