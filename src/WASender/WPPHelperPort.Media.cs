/*
 * Wraps calls into the WPP script library loaded in a WebView2 page. Each public method builds a
 * self-contained async JavaScript function, embeds every caller value through ToJsLiteral, runs it
 * with ExecuteScriptAsync and turns the reply text into a bool, an int, a model or a list. The
 * async send helpers first poll for WPP.isReady for up to five seconds. The Sync helpers only
 * check that the needed WPP function exists and block the calling thread on the script task.
 * Errors inside the page go to the browser console and become false, 0, null or an empty list, and
 * C# exceptions are swallowed or logged through NLogHelper. No state is kept between calls, except
 * that getMyCommunities passes its result from one script run to the next through window globals.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.WinForms;

namespace WASender {
    /// <summary>
    /// Port of JavaScript WPP helper functions to C#.
    /// Contains messaging and operation functions used by WASender.
    /// </summary>
    public partial class WPPHelperPort {

        /// <summary>
        /// Turns a value into a JSON string literal, quotes included, so it can be pasted straight
        /// into generated JavaScript. Quotes, backslashes and line breaks in the input are escaped
        /// and cannot end the literal early. A null value is sent as an empty string, so the script
        /// receives "" rather than null.
        /// </summary>
        private static string ToJsLiteral(string value) {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value ?? "");
        }
        
        /// <summary>
        /// Send a sticker to a WhatsApp number
        /// </summary>
        public static async Task<bool> sendSticker(WebView2 webView, string number, string base64) {
            // Resolves true only when the script's reply text contains true. A thrown C#
            // exception, such as one from a null webView, also yields false.
            try {
                string cleanNumber = number?.Contains("@") == true ? number : number + "@c.us";
                // The script waits for WPP.isReady in 250 ms steps and gives up after 5000 ms,
                // which is at most 20 checks. It then sends only if sendFileMessage exists. The
                // base64 value is passed through unchanged, so the caller decides whether it
                // carries a data-URL prefix.
                string script = $@"
                    (async function() {{
                        try {{
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {{
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }}
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.sendFileMessage) {{
                                await WPP.chat.sendFileMessage({ToJsLiteral(cleanNumber)}, {ToJsLiteral(base64)}, {{ type: 'sticker' }});
                                return 'true';
                            }}
                            return 'false';
                        }} catch (e) {{ console.error('sendSticker error:', e); return 'false'; }}
                    }})();
                ";
                var result = await ExecuteScriptAwaitAsync(webView, script);
                // Using Contains rather than equality accepts the reply both as quoted JSON text
                // and as a bare true. A null reply counts as false.
                return result?.Contains("true") == true;
            } catch { return false; }
        }
        
        /// <summary>
        /// Send location message to a WhatsApp number
        /// </summary>
        public static async Task<bool> SendLocationMessage(WebView2 webView, string number, string lat, string lng, string name, string address, string url) {
            // Follows the same wait-then-send pattern and reply rule as sendSticker, but calls
            // sendLocationMessage with a coordinate object.
            try {
                // Uses the same @c.us suffix rule as sendSticker.
                string cleanNumber = number?.Contains("@") == true ? number : number + "@c.us";
                string escapedName = ToJsLiteral(name);
                string escapedAddress = ToJsLiteral(address);
                // Latitude and longitude travel as string literals and are converted by JavaScript
                // Number(). For example, "12.5" becomes 12.5, and text that is not numeric becomes
                // NaN before it reaches WPP.
                string script = $@"
                    (async function() {{
                        try {{
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {{
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }}
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.sendLocationMessage) {{
                                await WPP.chat.sendLocationMessage({ToJsLiteral(cleanNumber)}, {{
                                    lat: Number({ToJsLiteral(lat)}),
                                    lng: Number({ToJsLiteral(lng)}),
                                    name: {escapedName},
                                    address: {escapedAddress}
                                }});
                                return 'true';
                            }}
                            return 'false';
                        }} catch (e) {{ console.error('SendLocationMessage error:', e); return 'false'; }}
                    }})();
                ";
                var result = await ExecuteScriptAwaitAsync(webView, script);
                return result?.Contains("true") == true;
            } catch { return false; }
        }
        
        /// <summary>
        /// Send contact vCard to a WhatsApp number
        /// </summary>
        public static async Task<bool> SendsendVCardContactMessage(WebView2 webView, string number, string contactNumber, string contactName) {
            // Sends a contact card to number. The recipient id follows the @c.us rule from
            // sendSticker, while the card's own id is always built from contactNumber plus @c.us.
            try {
                string cleanNumber = number?.Contains("@") == true ? number : number + "@c.us";
                // Removes spaces, hyphens and plus signs, so a formatted entry like +1 555-0100
                // becomes 15550100. A null contactNumber becomes an empty string, which gives a
                // card id of just @c.us.
                string cleanContactNumber = contactNumber?.Replace(" ", "").Replace("-", "").Replace("+", "") ?? "";
                string escapedName = ToJsLiteral(contactName);
                string contactId = ToJsLiteral(cleanContactNumber + "@c.us");
                // The readiness wait mirrors sendSticker, and the card is sent with only an id and
                // a display name.
                string script = $@"
                    (async function() {{
                        try {{
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {{
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }}
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.sendVCardContactMessage) {{
                                await WPP.chat.sendVCardContactMessage({ToJsLiteral(cleanNumber)}, {{
                                    id: {contactId},
                                    name: {escapedName}
                                }});
                                return 'true';
                            }}
                            return 'false';
                        }} catch (e) {{ console.error('SendsendVCardContactMessage error:', e); return 'false'; }}
                    }})();
                ";
                var result = await ExecuteScriptAwaitAsync(webView, script);
                return result?.Contains("true") == true;
            } catch { return false; }
        }

        /// <summary>
        /// Send direct message (alias for SendMessage)
        /// </summary>
        public static void SendDirectMessageAsync(WebView2 webView, string number, string message, object holder) {
            // Alias for SendMessage
            SendMessage(webView, number, message, false);
        }

        /// <summary>
        /// Empty stub
        /// </summary>
        public static void CheckExecutingAssembly() {
        }

        /// <summary>
        /// Check if WhatsApp Web is initialized (handled version)
        /// </summary>
        public static async Task<bool> isWaInitedHandled(WebView2 webView) {
            // Any exception thrown by IsWaInited, or by awaiting its task, becomes false, so
            // callers can poll readiness without their own try block.
            try {
                return await IsWaInited(webView);
            } catch { return false; }
        }

        /// <summary>
        /// Send video to group using sendFileMessage, falling back to WAPI.sendVideoAsGif
        /// </summary>
        public static void SendVideoToGroup2(WebView2 webView, string groupId, string base64, string caption, string fileName = null, bool tagAll = false) {
            // Sends a video to groupId with a caption and file name, trying
            // WPP.chat.sendFileMessage first and WAPI.sendVideoAsGif second. Nothing is returned,
            // so failures reach only the console or the log.
            try {
                // Carriage returns are removed from the caption, so Windows line breaks reach the
                // chat as plain line feeds.
                string escapedCaption = ToJsLiteral(caption?.Replace("\r", ""));
                string groupLiteral = ToJsLiteral(groupId);
                // The raw base64 is wrapped into an MP4 data URL here, so callers pass it without
                // any data: prefix.
                string dataLiteral = ToJsLiteral("data:video/mp4;base64," + base64);
                // Without a file name, the video is labelled video.mp4.
                string fileNameLiteral = ToJsLiteral(fileName ?? "video.mp4");
                // This script does not wait for WPP.isReady. The WAPI fallback is called without
                // await, so the script returns true as soon as that call has been made.
                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendFileMessage) {{
                                await WPP.chat.sendFileMessage({groupLiteral}, {dataLiteral}, {{
                                    type: 'video',
                                    caption: {escapedCaption},
                                    filename: {fileNameLiteral}
                                }});
                                return true;
                            }}
                            if (typeof WAPI !== 'undefined' && WAPI.sendVideoAsGif) {{
                                WAPI.sendVideoAsGif({dataLiteral}, {groupLiteral}, {fileNameLiteral}, {escapedCaption});
                                return true;
                            }}
                            return false;
                        }} catch (e) {{
                            console.error('SendVideoToGroup2 error:', e);
                            return false;
                        }}
                    }})();
                ";
                // Blocks the calling thread until the script run finishes. The reply value is not
                // read.
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
            }
            catch (Exception ex) { NLogHelper.Error($"SendVideoToGroup2 error: {ex.Message}", ex); }
        }

        /// <summary>
        /// Send audio file synchronously
        /// </summary>
        public static bool sendAudioFileSync(WebView2 webView, string chatId, string base64) {
            // Sends base64 OGG audio as a voice note. It returns true only when the reply text is
            // exactly true, and false on any exception, which is also logged.
            try {
                // The isPtt option marks the audio as a voice note. No readiness wait is done, so
                // the script returns false at once when WPP or sendFileMessage is missing.
                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendFileMessage) {{
                                await WPP.chat.sendFileMessage({ToJsLiteral(chatId)}, {ToJsLiteral("data:audio/ogg;base64," + base64)}, {{
                                    type: 'audio',
                                    isPtt: true
                                }});
                                return true;
                            }}
                            return false;
                        }} catch (e) {{
                            console.error('sendAudioFileSync error:', e);
                            return false;
                        }}
                    }})();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                // An exact match is required, so any other reply text gives false.
                return task.Result == "true";
            }
            catch (Exception ex) { NLogHelper.Error($"sendAudioFileSync error: {ex.Message}", ex); return false; }
        }

        /// <summary>
        /// Send video note synchronously
        /// </summary>
        public static bool sendVideoNoteSync(WebView2 webView, string chatId, string base64) {
            // Uses the same blocking flow as sendAudioFileSync, but wraps the base64 as an MP4
            // data URL and sends it as a video with isGif set.
            try {
                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendFileMessage) {{
                                await WPP.chat.sendFileMessage({ToJsLiteral(chatId)}, {ToJsLiteral("data:video/mp4;base64," + base64)}, {{
                                    type: 'video',
                                    isGif: true
                                }});
                                return true;
                            }}
                            return false;
                        }} catch (e) {{
                            console.error('sendVideoNoteSync error:', e);
                            return false;
                        }}
                    }})();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result == "true";
            }
            catch (Exception ex) { NLogHelper.Error($"sendVideoNoteSync error: {ex.Message}", ex); return false; }
        }

        /// <summary>
        /// Send sticker synchronously
        /// </summary>
        public static bool sendStickerSync(WebView2 webView, string chatId, string base64) {
            // Uses the same blocking flow for a WebP sticker. The data-URL prefix is added here,
            // whereas sendSticker passes its base64 through untouched.
            try {
                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendFileMessage) {{
                                await WPP.chat.sendFileMessage({ToJsLiteral(chatId)}, {ToJsLiteral("data:image/webp;base64," + base64)}, {{
                                    type: 'sticker'
                                }});
                                return true;
                            }}
                            return false;
                        }} catch (e) {{
                            console.error('sendStickerSync error:', e);
                            return false;
                        }}
                    }})();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result == "true";
            }
            catch (Exception ex) { NLogHelper.Error($"sendStickerSync error: {ex.Message}", ex); return false; }
        }

        /// <summary>
        /// Send contact vCard synchronously
        /// </summary>
        public static bool SendsendVCardContactMessageSync(WebView2 webView, string chatId, string contactNumber, string contactName) {
            // Builds the card id as contactNumber plus @c.us with no cleanup, so any spaces,
            // hyphens or plus signs stay in the id. chatId is used exactly as given.
            try {
                string escapedName = ToJsLiteral(contactName);
                string contactId = ToJsLiteral(contactNumber + "@c.us");
                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendVCardContactMessage) {{
                                await WPP.chat.sendVCardContactMessage({ToJsLiteral(chatId)}, {{
                                    id: {contactId},
                                    name: {escapedName}
                                }});
                                return true;
                            }}
                            return false;
                        }} catch (e) {{
                            console.error('SendsendVCardContactMessageSync error:', e);
                            return false;
                        }}
                    }})();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result == "true";
            }
            catch (Exception ex) { NLogHelper.Error($"SendsendVCardContactMessageSync error: {ex.Message}", ex); return false; }
        }

        /// <summary>
        /// Send location message synchronously
        /// </summary>
        public static bool SendLocationMessageSync(WebView2 webView, string chatId, string lat, string lng, string name, string address, string url) {
            // A blocking counterpart of SendLocationMessage. chatId is used as given, with no
            // @c.us suffix and no readiness wait, and lat and lng go through JavaScript Number()
            // in the same way.
            try {
                string escapedName = ToJsLiteral(name);
                string escapedAddress = ToJsLiteral(address);
                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendLocationMessage) {{
                                await WPP.chat.sendLocationMessage({ToJsLiteral(chatId)}, {{
                                    lat: Number({ToJsLiteral(lat)}),
                                    lng: Number({ToJsLiteral(lng)}),
                                    name: {escapedName},
                                    address: {escapedAddress}
                                }});
                                return true;
                            }}
                            return false;
                        }} catch (e) {{
                            console.error('SendLocationMessageSync error:', e);
                            return false;
                        }}
                    }})();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result == "true";
            }
            catch (Exception ex) { NLogHelper.Error($"SendLocationMessageSync error: {ex.Message}", ex); return false; }
        }

        /// <summary>
        /// Create and send poll message to a group
        /// </summary>
        public static void sendCreatePollMessageToGroup(WebView2 webView, string groupId, object poll) {
            SendPoll(webView, groupId, poll);
        }

        /// <summary>
        /// Create and send poll message to a chat; true when the library sent it
        /// </summary>
        private static bool SendPoll(WebView2 webView, string groupId, object poll) {
            // poll is an object with Name and Options properties
            try {
                // Use reflection to get poll properties
                var pollType = poll.GetType();
                // Property lookup by name is case-sensitive, so lowercase name and options are
                // tried first and Name and Options second. This lets both anonymous objects and
                // model classes be passed. A null poll throws at GetType and ends in the catch
                // below, where it is logged.
                var nameProp = pollType.GetProperty("name") ?? pollType.GetProperty("Name");
                var optionsProp = pollType.GetProperty("options") ?? pollType.GetProperty("Options");
                
                // A missing or null name falls back to the title Poll.
                string name = nameProp?.GetValue(poll)?.ToString() ?? "Poll";
                string escapedName = ToJsLiteral(name);
                var optionsValue = optionsProp?.GetValue(poll);
                
                // Options stay an empty JavaScript array when the property is missing or its value
                // has an unsupported type.
                string options = "[]";
                // The pattern relies on generic covariance, which covers reference types only. A
                // List<string> or string[] matches, while a List<int> does not and leaves the
                // options empty.
                if (optionsValue is System.Collections.Generic.IEnumerable<object> enumerable) {
                    var optionList = new System.Collections.Generic.List<string>();
                    foreach (var item in enumerable) {
                        optionList.Add(ToJsLiteral(item?.ToString()));
                    }
                    // Each option is quoted separately and then joined, so options Yes and No
                    // become ["Yes","No"]. A null entry becomes an empty string.
                    options = "[" + string.Join(",", optionList) + "]";
                }
                
                // groupId is embedded exactly as given, with no suffix added and no readiness
                // wait.
                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.chat && WPP.chat.sendCreatePollMessage) {{
                                await WPP.chat.sendCreatePollMessage({ToJsLiteral(groupId)}, {escapedName}, {options});
                                return true;
                            }}
                            return false;
                        }} catch (e) {{
                            console.error('sendCreatePollMessageToGroup error:', e);
                            return false;
                        }}
                    }})();
                ";
                // Blocks until the script run completes.
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                return task.Result == "true";
            }
            catch (Exception ex) { NLogHelper.Error($"sendCreatePollMessageToGroup error: {ex.Message}", ex); return false; }
        }

        /// <summary>
        /// Validate numbers one after another, pausing between checks
        /// </summary>
        public static async Task<List<Models.NumberFilterFReturnModel>> validateNumber_ThreeSync(WebView2 webView, List<Models.ContactModel> contactModellist, int everyNum, int sleepTime) {
            // Checks each contact in list order and returns one entry per contact checked. If an
            // exception stops the loop, the entries gathered so far are still returned.
            var result = new List<Models.NumberFilterFReturnModel>();
            try {
                foreach (var contact in contactModellist) {
                    // Only a reply of 1 counts as existing. A 0, an unparsable reply or a failed
                    // call all mark the number as not existing.
                    int isValid = await validateNumber(webView, contact.number);
                    result.Add(new Models.NumberFilterFReturnModel { id = contact.number, numberExists = isValid == 1 });
                    // The pause follows every check, including the last, so n contacts take at
                    // least n times sleepTime milliseconds.
                    await Task.Delay(sleepTime);
                }
            }
            catch (Exception ex) { NLogHelper.Error($"validateNumber_ThreeSync error: {ex.Message}", ex); }
            return result;
        }

        /// <summary>
        /// Validate a single number - check if it's on WhatsApp
        /// </summary>
        public static async Task<int> validateNumber(WebView2 webView, string number) {
            // Returns 1 when WPP.contact.queryExists gives a truthy result, and 0 in every other
            // case. That includes a missing WPP, a script error and a C# exception.
            try {
                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.contact && WPP.contact.queryExists) {{
                                var result = await WPP.contact.queryExists({ToJsLiteral(number)});
                                return result ? 1 : 0;
                            }}
                            return 0;
                        }} catch (e) {{
                            return 0;
                        }}
                    }})();
                ";
                var result = await ExecuteScriptAwaitAsync(webView, script);
                // The reply is parsed as an integer, so the text 1 gives 1 and anything else,
                // including null, gives 0.
                if (int.TryParse(result, out int val)) return val;
                return 0;
            } catch { return 0; }
        }

        /// <summary>
        /// Get business profile for a number
        /// </summary>
        public static async Task<global::Models.BusinessProfileModel> getBusinessProfile(WebView2 webView, string number) {
            // Returns a business profile model, or null when WPP is missing, the number has no
            // profile or parsing fails. The script maps fields into the shape the model expects,
            // including the key spelled catagory. The category falls back to a comma-joined
            // categories list, and the website is joined with commas when it is an array.
            try {
                // WPP returns JSON - parse it on C# side
                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.contact && WPP.contact.getBusinessProfile) {{
                                var result = await WPP.contact.getBusinessProfile({ToJsLiteral(number)});
                                if (result) {{
                                    return JSON.stringify({{
                                        number: {ToJsLiteral(number)},
                                        name: result.businessProfileName || result.name || '',
                                        catagory: result.category || result.categories?.join(', ') || '',
                                        desc: result.description || '',
                                        email: result.email || '',
                                        website: result.website?.join(', ') || result.website || ''
                                    }});
                                }}
                                return null;
                            }}
                            return null;
                        }} catch (e) {{
                            return null;
                        }}
                    }})();
                ";
                string result = await ExecuteScriptAwaitAsync(webView, script);
                // A JavaScript null arrives as the text null and is treated the same as no reply.
                if (!string.IsNullOrEmpty(result) && result != "null") {
                    try {
                        // Result is a JSON string, parse it
                        string jsonStr = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(result);
                        var profile = Newtonsoft.Json.JsonConvert.DeserializeObject<global::Models.BusinessProfileModel>(jsonStr);
                        return profile;
                    } catch (Exception parseEx) {
                        // Parse failures are logged and fall through to the null return.
                        NLogHelper.Error($"[getBusinessProfile] Failed: {parseEx.Message}", parseEx);
                    }
                }
                return null;
            } catch { return null; }
        }

        /// <summary>
        /// Check if a number is in a group
        /// </summary>
        public static async Task<bool> checkNumberPreswentInGroup(WebView2 webView, string groupId, string number) {
            try {
                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.group && WPP.group.getParticipants) {{
                                var participants = await WPP.group.getParticipants({ToJsLiteral(groupId)});
                                var found = participants.some(p => p.id && (p.id._serialized === {ToJsLiteral(number + "@c.us")} || p.id.user === {ToJsLiteral(number)}));
                                return found;
                            }}
                            return false;
                        }} catch (e) {{
                            return false;
                        }}
                    }})();
                ";
                var result = await ExecuteScriptAwaitAsync(webView, script);
                // Only the exact reply text true counts as a match.
                return result == "true";
            } catch { return false; }
        }

        /// <summary>
        /// Get all communities
        /// </summary>
        public static async Task<List<Models.WAPI_GroupModel>> getMyCommunities(WebView2 webView) {
            // Collects community ids and names, or plain group ids and names when
            // WPP.community.getAll is absent. It always returns a list, which is empty on failure.
            try {
                // Use async polling approach for community API
                string asyncScript = @"
                    (async function() {
                        try {
                            window.__wppCommunitiesResult = null;
                            window.__wppCommunitiesStatus = 'starting';
                            
                            // Wait for WPP to be ready (critical!)
                            var waited = 0;
                            var maxWait = 10000; // 10 seconds max
                            while ((!window.WPP || !window.WPP.isReady) && waited < maxWait) {
                                console.log('getMyCommunities: Waiting for WPP.isReady... waited=' + waited + 'ms');
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
                            }
                            
                            console.log('getMyCommunities: WPP.isReady=' + (window.WPP ? window.WPP.isReady : 'WPP undefined'));
                            
                            // Try community API first
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.community && WPP.community.getAll) {
                                window.__wppCommunitiesStatus = 'fetching';
                                var communities = await WPP.community.getAll();
                                // Use ID as fallback name when name/subject are empty
                                window.__wppCommunitiesResult = JSON.stringify(communities.map(c => {
                                    var cId = c.id._serialized || c.id || '';
                                    var cName = c.name || c.subject || '';
                                    if (!cName && cId) {
                                        cName = 'Community ' + cId.replace('@g.us', '').slice(-8);
                                    }
                                    return { GroupId: cId, GroupName: cName || 'Unnamed Community' };
                                }));
                                window.__wppCommunitiesStatus = 'done';
                            }
                            // Fallback to groups API
                            else if (typeof WPP !== 'undefined' && WPP.isReady && WPP.group && WPP.group.getAllGroups) {
                                window.__wppCommunitiesStatus = 'fetching_groups';
                                var groups = await WPP.group.getAllGroups();
                                // Use ID as fallback name when name/subject are empty
                                window.__wppCommunitiesResult = JSON.stringify(groups.map(g => {
                                    var gId = g.id._serialized || g.id || '';
                                    var gName = g.name || g.subject || '';
                                    if (!gName && gId) {
                                        gName = 'Group ' + gId.replace('@g.us', '').slice(-8);
                                    }
                                    return { GroupId: gId, GroupName: gName || 'Unnamed Group' };
                                }));
                                window.__wppCommunitiesStatus = 'done';
                            } else {
                                window.__wppCommunitiesResult = '[]';
                                window.__wppCommunitiesStatus = 'wpp_not_ready';
                            }
                        } catch (e) {
                            console.error('getMyCommunities error:', e);
                            window.__wppCommunitiesResult = '[]';
                            window.__wppCommunitiesStatus = 'error: ' + e.message;
                        }
                    })();
                ";
                
                await webView.ExecuteScriptAsync(asyncScript);
                
                // Poll for result
                await Task.Delay(500);
                // The poll script reads null while the script still runs, then the stored text,
                // or the text [] when nothing has been stored.
                string pollScript = "/^(starting|fetching)/.test(window.__wppCommunitiesStatus || 'starting') ? null : (window.__wppCommunitiesResult || '[]');";
                string result = null;
                int attempts = 0;
                // Makes at most 60 reads, 200 ms apart, after the initial 500 ms pause, so the poll
                // outlasts the script's 10 s wait for WPP. The loop ends at the first reply that is
                // neither null nor the text null, quoted or bare.
                while (attempts < 60) {
                    var pollResult = await webView.ExecuteScriptAsync(pollScript);
                    if (pollResult != null && pollResult != "null" && pollResult != "\"null\"") {
                        result = pollResult;
                        break;
                    }
                    await Task.Delay(200);
                    attempts++;
                }
                
                // An empty list, quoted or bare, returns an empty list without parsing.
                if (result != null && result != "\"[]\"" && result != "[]" && result != "null") {
                    // Result is already a JSON string from JS, need to unescape
                    string jsonStr = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(result);
                    // A null parse result becomes an empty list.
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<Models.WAPI_GroupModel>>(jsonStr) ?? new List<Models.WAPI_GroupModel>();
                }
                return new List<Models.WAPI_GroupModel>();
            } catch (Exception ex) {
                NLogHelper.Error($"getMyCommunities error: {ex.Message}", ex);
                return new List<Models.WAPI_GroupModel>();
            }
        }

        /// <summary>
        /// Get group info from invite link
        /// </summary>
        public static async Task<List<Models.GroupInfoModel>> getGroupInfoByLink(WebView2 webView, string link) {
            // Reads a group's details from an invite link and returns a one-item list. For a found
            // group the item has status Valid, announce as Yes or No, size as the participant
            // count in text and the participant ids. When WPP finds nothing, the item has status
            // Invalid.
            try {
                // Only the fixed invite-link prefix is removed, so a bare invite code is passed
                // through unchanged.
                string script = $@"
                    (async function() {{
                        try {{
                            if (typeof WPP !== 'undefined' && WPP.group && WPP.group.getGroupInfoFromInviteCode) {{
                                var code = {ToJsLiteral(link)}.replace('https://chat.whatsapp.com/', '');
                                var result = await WPP.group.getGroupInfoFromInviteCode(code);
                                if (result) {{
                                    return JSON.stringify([{{
                                        status: 'Valid',
                                        announce: result.announce ? 'Yes' : 'No',
                                        desc: result.desc || '',
                                        size: result.participants ? result.participants.length.toString() : '0',
                                        subject: result.subject || '',
                                        participants: result.participants ? result.participants.map(p => p.id._serialized) : []
                                    }}]);
                                }}
                                return JSON.stringify([{{ status: 'Invalid' }}]);
                            }}
                            return '[]';
                        }} catch (e) {{
                            return '[]';
                        }}
                    }})();
                ";
                string result = await ExecuteScriptAwaitAsync(webView, script);
                // A missing WPP or a script error produces an empty list.
                if (result != null && result != "[]" && result != "null") {
                    // Uses the same decoding of the JSON string literal as getBusinessProfile
                    // before parsing.
                    string jsonStr = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(result);
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<Models.GroupInfoModel>>(jsonStr) ?? new List<Models.GroupInfoModel>();
                }
                return new List<Models.GroupInfoModel>();
            } catch { return new List<Models.GroupInfoModel>(); }
        }
    }
}
