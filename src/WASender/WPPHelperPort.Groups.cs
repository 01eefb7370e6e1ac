/*
 * Runs WhatsApp Web group and contact operations inside a WebView2 by building JavaScript snippets
 * that call the page's WPP object and reading their string results back. Join, create,
 * invite-code, owned-group and existence checks each run one script through
 * ExecuteScriptAwaitAsync; CreateGroup and getInviteCode are synchronous and pass the task to Wait
 * before reading Result. The two member-listing methods instead start a script that writes its
 * result and status into window globals, then poll those globals every 500 ms for up to 30 tries.
 * C# values reach the scripts through JsonConvert.SerializeObject, so they arrive as quoted
 * JavaScript string literals. All methods except getMyOwnedGroups catch exceptions and return
 * false, an empty string or an empty or partial list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using WASender.Models;

namespace WASender
{
    /// <summary>
    /// C# wrapper for WPP.js functions
    /// </summary>
    public partial class WPPHelperPort
    {
        /// <summary>
        /// Join a group by invite link
        /// </summary>
        public static async Task<bool> JoinGroupAsync(WebView2 webView, string groupLink)
        {
            try
            {
                // The whole input is the default invite code, so a bare code with no link prefix
                // is passed through unchanged.
                string inviteCode = groupLink;
                // Only the text after the last occurrence of the marker is kept as the code;
                // anything after the code, such as a query string, stays attached to it.
                if (groupLink.Contains("chat.whatsapp.com/"))
                    inviteCode = groupLink.Split(new[] { "chat.whatsapp.com/" }, StringSplitOptions.None).LastOrDefault() ?? groupLink;

                // The script polls WPP.isReady every 250 ms for at most 5000 ms, which is 20
                // checks. It returns the string 'true' or 'false', and any JavaScript exception
                // also yields 'false'.
                var script = $@"
                    (async function() {{
                        try {{
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {{
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }}
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.group && WPP.group.join) {{
                                var result = await WPP.group.join({JsonConvert.SerializeObject(inviteCode)});
                                return result ? 'true' : 'false';
                            }}
                            return 'false';
                        }} catch (e) {{
                            console.error('JoinGroupAsync error:', e);
                            return 'false';
                        }}
                    }})();
                ";
                var result = await ExecuteScriptAwaitAsync(webView, script);
                // A substring test is used, so the match succeeds whether or not the returned text
                // still carries JSON quotes. A null result counts as a failed join.
                return result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Get group members as phone numbers (strips @c.us suffix)
        /// </summary>
        public static async Task<List<string>> GetGroupMembers(WAPI_GroupModel groupModel, WebView2 webView)
        {
            NLogHelper.Info($"=== GetGroupMembers ENTRY for group: {groupModel.GroupId} ===");
            try
            {
                // Use async execution with polling to handle Promises properly
                // First, trigger the async operation and store result in a global variable
                var asyncScript = $@"
                    (async function() {{
                        try {{
                            window.__wppMembersResult = null;
                            window.__wppMembersStatus = 'starting';
                            
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 10000) {{
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
                            }}
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.group && WPP.group.getParticipants) {{
                                window.__wppMembersStatus = 'fetching';
                                console.log('GetGroupMembers: Fetching participants...');
                                var participants = await WPP.group.getParticipants({JsonConvert.SerializeObject(groupModel.GroupId)});
                                console.log('GetGroupMembers: Got ' + participants.length + ' participants');
                                
                                var phoneNumbers = [];
                                for (var i = 0; i < participants.length; i++) {{
                                    var p = participants[i];
                                    var rawId = p.id._serialized || p.id.user || p.id;
                                    var phoneNumber = null;
                                    
                                    // Check if it's a LID format (@lid suffix)
                                    if (rawId.endsWith('@lid')) {{
                                        try {{
                                            // Use WPP.contact.getPnLidEntry to get the real phone number
                                            if (WPP.contact && WPP.contact.getPnLidEntry) {{
                                                console.log('GetGroupMembers: Resolving LID ' + rawId);
                                                var pnEntry = await WPP.contact.getPnLidEntry(rawId);
                                                if (pnEntry && pnEntry.phoneNumber) {{
                                                    // phoneNumber is an object with _serialized property
                                                    phoneNumber = pnEntry.phoneNumber._serialized || pnEntry.phoneNumber.user || pnEntry.phoneNumber;
                                                    if (typeof phoneNumber === 'object') {{
                                                        phoneNumber = phoneNumber._serialized || phoneNumber.user;
                                                    }}
                                                    console.log('GetGroupMembers: Resolved LID to ' + phoneNumber);
                                                }}
                                            }}
                                        }} catch (e) {{
                                            console.log('GetGroupMembers: Could not resolve LID for ' + rawId + ': ' + e.message);
                                        }}
                                    }} else {{
                                        // Already a @c.us format, just use it
                                        phoneNumber = rawId;
                                    }}
                                    
                                    // Clean up and extract phone number
                                    if (phoneNumber) {{
                                        phoneNumber = phoneNumber.toString().replace('@c.us', '').replace('@lid', '');
                                        if (phoneNumber && phoneNumber.length > 0 && !phoneNumber.includes('@')) {{
                                            phoneNumbers.push(phoneNumber);
                                        }}
                                    }} else {{
                                        // Fallback: use the rawId stripped of suffixes
                                        var fallback = rawId.replace('@c.us', '').replace('@lid', '');
                                        phoneNumbers.push(fallback);
                                    }}
                                }}
                                
                                window.__wppMembersResult = JSON.stringify(phoneNumbers);
                                window.__wppMembersStatus = 'done';
                                console.log('GetGroupMembers: Extracted ' + phoneNumbers.length + ' phone numbers');
                            }} else {{
                                window.__wppMembersResult = '[]';
                                window.__wppMembersStatus = 'wpp_not_ready';
                            }}
                        }} catch (e) {{
                            console.error('GetGroupMembers error:', e);
                            window.__wppMembersResult = '[]';
                            window.__wppMembersStatus = 'error: ' + e.message;
                        }}
                    }})();
                ";
                
                // The async function returns a Promise, and WebView2 does not wait for that
                // Promise to settle, so this call comes back early. That is why the outcome is
                // read later from the window globals instead of from this call's return value.
                await webView.ExecuteScriptAsync(asyncScript);
                NLogHelper.Debug("GetGroupMembers: Async script executed");
                
                // Poll for results
                var pollScript = "JSON.stringify({result: window.__wppMembersResult, status: window.__wppMembersStatus});";
                string result = null;
                int attempts = 0;
                // 30 tries at 500 ms give about 15 s. Polling starts at the same time as the
                // script's own 10 s wait for WPP, so a slow-starting WPP leaves less of that
                // window for fetching participants and resolving ids.
                int maxAttempts = 30; // 15 seconds max
                
                while (attempts < maxAttempts)
                {
                    await Task.Delay(500);
                    
                    // JSON.stringify returns a string, and WebView2 hands it back JSON-encoded
                    // once more, so pollResult is a quoted string whose inner quotes are escaped.
                    var pollResult = await webView.ExecuteScriptAsync(pollScript);
                    // The logged preview is capped at 100 characters; a null pollResult gives a
                    // length of 0 and an empty preview.
                    NLogHelper.Debug($"GetGroupMembers poll {attempts + 1}: {pollResult?.Substring(0, Math.Min(100, pollResult?.Length ?? 0))}");
                    
                    // The comparison with the text "null" covers a script value that WebView2
                    // encoded as JSON null.
                    if (pollResult != null && pollResult != "null")
                    {
                        try
                        {
                            // Parse the status JSON
                            var statusJson = pollResult.Trim('"').Replace("\\\"", "\"").Replace("\\\\", "\\");
                            // The trim and replacements undo the outer encoding layer, and their
                            // order matters. An escaped quote inside the stringified result array
                            // arrives as three backslashes and a quote. The first Replace leaves
                            // two backslashes and a quote, and the second leaves one backslash and
                            // a quote, which is the escape the inner JSON string needs.
                            var statusObj = JsonConvert.DeserializeObject<dynamic>(statusJson);
                            // While the script is still at 'starting' or 'fetching', or the object
                            // has no status, the status is not a terminal value, so the loop keeps
                            // polling.
                            string status = statusObj?.status?.ToString() ?? "";
                            // The result field is itself JSON text produced by JSON.stringify, for
                            // example an array of digit strings, and is only parsed after the loop
                            // ends.
                            string membersResult = statusObj?.result?.ToString() ?? "";
                            
                            // Only these statuses end polling. The 'wpp_not_ready' status and
                            // every 'error: ...' status store '[]' as the result, so they lead to
                            // an empty list below.
                            if (status == "done" || status == "wpp_not_ready" || status.StartsWith("error"))
                            {
                                result = membersResult;
                                NLogHelper.Debug($"GetGroupMembers: Status={status}, Result length={result?.Length ?? 0}");
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A parse failure is only logged, and the loop moves on to the next
                            // attempt.
                            NLogHelper.Error($"[GetGroupMembers] Failed: {ex.Message}", ex);
                        }
                    }
                    
                    // The counter advances on every pass, including passes with a null reply or a
                    // parse error, so the loop runs at most 30 times.
                    attempts++;
                }
                
                // If still null, try direct retrieval
                if (result == null)
                {
                    // After the polling window runs out, the global is read once more, which picks
                    // up a script that finished just after the last poll. If the global is still
                    // null, the expression gives '[]'.
                    var finalResult = await webView.ExecuteScriptAsync("window.__wppMembersResult || '[]';");
                    // This value is the global string encoded once by WebView2, so the same trim
                    // and unescaping as in the poll turn it back into the JSON array text.
                    result = finalResult?.Trim('"').Replace("\\\"", "\"").Replace("\\\\", "\\");
                }
                
                // A length greater than 2 excludes the empty string and '[]', because even a
                // one-element array such as ["1"] has five characters.
                if (result != null && result != "[]" && result.Length > 2)
                {
                    // Any JSON error here is caught by the outer handler, and the method then
                    // returns an empty list.
                    var members = JsonConvert.DeserializeObject<List<string>>(result) ?? new List<string>();
                    NLogHelper.Info($"=== GetGroupMembers EXIT: {members.Count} members ===");
                    return members;
                }
                NLogHelper.Info($"=== GetGroupMembers EXIT: 0 members ===");
                // Callers get an empty list, never null, both for an empty group and for timeouts,
                // unready WPP or script errors, so they cannot tell these cases apart from the
                // list.
                return new List<string>();
            }
            catch (Exception ex)
            {
                NLogHelper.Error($"=== GetGroupMembers ERROR: {ex.Message} ===", ex);
                // An empty list is returned on any exception, including a null groupModel, whose
                // GroupId access in the logging call above throws inside this try block.
                return new List<string>();
            }
        }

        /// <summary>
        /// Get group members with count (for activity tracking)
        /// </summary>
        public static async Task<List<ActiveMemberModel>> getChatAndCount(WebView2 webView, string groupId)
        {
            NLogHelper.Info($"=== getChatAndCount ENTRY for group: {groupId} ===");
            try
            {
                // Use async execution with polling to handle Promises properly
                var asyncScript = $@"
                    (async function() {{
                        try {{
                            window.__wppActiveMembersResult = null;
                            window.__wppActiveMembersStatus = 'starting';
                            
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 10000) {{
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
                            }}
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.group && WPP.group.getParticipants) {{
                                window.__wppActiveMembersStatus = 'fetching';
                                console.log('getChatAndCount: Fetching participants...');
                                var participants = await WPP.group.getParticipants({JsonConvert.SerializeObject(groupId)});
                                console.log('getChatAndCount: Got ' + participants.length + ' participants');
                                
                                var members = [];
                                for (var i = 0; i < participants.length; i++) {{
                                    var p = participants[i];
                                    var rawId = p.id._serialized || p.id.user || p.id;
                                    var phoneNumber = null;
                                    
                                    // Check if it's a LID format (@lid suffix)
                                    if (rawId.endsWith('@lid')) {{
                                        try {{
                                            if (WPP.contact && WPP.contact.getPnLidEntry) {{
                                                var pnEntry = await WPP.contact.getPnLidEntry(rawId);
                                                if (pnEntry && pnEntry.phoneNumber) {{
                                                    phoneNumber = pnEntry.phoneNumber._serialized || pnEntry.phoneNumber.user || pnEntry.phoneNumber;
                                                    if (typeof phoneNumber === 'object') {{
                                                        phoneNumber = phoneNumber._serialized || phoneNumber.user;
                                                    }}
                                                }}
                                            }}
                                        }} catch (e) {{
                                            console.log('getChatAndCount: Could not resolve LID for ' + rawId);
                                        }}
                                    }} else {{
                                        phoneNumber = rawId;
                                    }}
                                    
                                    // Clean up and extract phone number
                                    if (phoneNumber) {{
                                        phoneNumber = phoneNumber.toString().replace('@c.us', '').replace('@lid', '');
                                        if (phoneNumber && phoneNumber.length > 0 && !phoneNumber.includes('@')) {{
                                            members.push({{ number: phoneNumber, count: 1 }});
                                        }}
                                    }} else {{
                                        var fallback = rawId.replace('@c.us', '').replace('@lid', '');
                                        members.push({{ number: fallback, count: 1 }});
                                    }}
                                }}
                                
                                window.__wppActiveMembersResult = JSON.stringify(members);
                                window.__wppActiveMembersStatus = 'done';
                                console.log('getChatAndCount: Extracted ' + members.length + ' members');
                            }} else {{
                                window.__wppActiveMembersResult = '[]';
                                window.__wppActiveMembersStatus = 'wpp_not_ready';
                            }}
                        }} catch (e) {{
                            console.error('getChatAndCount error:', e);
                            window.__wppActiveMembersResult = '[]';
                            window.__wppActiveMembersStatus = 'error: ' + e.message;
                        }}
                    }})();
                ";
                
                // As in GetGroupMembers, this returns before the async function finishes, so the
                // result is collected by polling below.
                await webView.ExecuteScriptAsync(asyncScript);
                NLogHelper.Debug("getChatAndCount: Async script executed");
                
                // Poll for results
                var pollScript = "JSON.stringify({result: window.__wppActiveMembersResult, status: window.__wppActiveMembersStatus});";
                string result = null;
                int attempts = 0;
                // 30 tries at 500 ms give the same window of about 15 s as GetGroupMembers.
                int maxAttempts = 30;
                
                while (attempts < maxAttempts)
                {
                    await Task.Delay(500);
                    
                    var pollResult = await webView.ExecuteScriptAsync(pollScript);
                    NLogHelper.Debug($"getChatAndCount poll {attempts + 1}: {pollResult?.Substring(0, Math.Min(100, pollResult?.Length ?? 0))}");
                    
                    if (pollResult != null && pollResult != "null")
                    {
                        try
                        {
                            // This is the same one-level unescape as in GetGroupMembers. It is
                            // needed here too because the result field holds stringified objects
                            // with quoted keys such as number and count.
                            var statusJson = pollResult.Trim('"').Replace("\\\"", "\"").Replace("\\\\", "\\");
                            var statusObj = JsonConvert.DeserializeObject<dynamic>(statusJson);
                            string status = statusObj?.status?.ToString() ?? "";
                            string membersResult = statusObj?.result?.ToString() ?? "";
                            
                            // This uses the same terminal statuses as GetGroupMembers; the error
                            // and not-ready cases carry '[]' as their result.
                            if (status == "done" || status == "wpp_not_ready" || status.StartsWith("error"))
                            {
                                result = membersResult;
                                NLogHelper.Debug($"getChatAndCount: Status={status}, Result length={result?.Length ?? 0}");
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            NLogHelper.Error($"[getChatAndCount] Failed: {ex.Message}", ex);
                        }
                    }
                    
                    // The counter advances on every pass, even after a parse error, so the loop
                    // always ends after 30 tries at most.
                    attempts++;
                }
                
                if (result == null)
                {
                    // This final direct read picks up a script that completed after the polling
                    // window. If the global is still null, it falls back to '[]'.
                    var finalResult = await webView.ExecuteScriptAsync("window.__wppActiveMembersResult || '[]';");
                    result = finalResult?.Trim('"').Replace("\\\"", "\"").Replace("\\\\", "\\");
                }
                
                // Entries with a length of 2 or less, meaning '[]' or an empty string, skip
                // deserialization.
                if (result != null && result != "[]" && result.Length > 2)
                {
                    // Json.NET matches JSON property names to .NET members case-insensitively by
                    // default, so the script's lower-case number and count keys map to
                    // ActiveMemberModel members with those names in any casing.
                    var members = JsonConvert.DeserializeObject<List<ActiveMemberModel>>(result) ?? new List<ActiveMemberModel>();
                    NLogHelper.Info($"=== getChatAndCount EXIT: {members.Count} members ===");
                    return members;
                }
                NLogHelper.Info($"=== getChatAndCount EXIT: 0 members ===");
                // Failure and an empty group both produce an empty list, never null.
                return new List<ActiveMemberModel>();
            }
            catch (Exception ex)
            {
                NLogHelper.Error($"=== getChatAndCount ERROR: {ex.Message} ===", ex);
                return new List<ActiveMemberModel>();
            }
        }

        /// <summary>
        /// Get my owned groups: those whose owner is the signed-in account
        /// </summary>
        public static async Task<List<WAPI_GroupModel>> getMyOwnedGroups(WebView2 webView)
        {
            // This script does not wait for WPP readiness. It keeps only groups whose metadata has
            // an owner whose serialized id equals the signed-in user's id, and maps each one to
            // GroupId and GroupName, using the name, then the subject, then an empty string.
            // Nothing in this method catches, so a script failure or a null result reaches the
            // caller as an exception.
            string result = await ExecuteScriptAwaitAsync(webView, @"(async function() {
                var me = WPP.conn.getMyUserId()._serialized;
                return (await WPP.group.getAllGroups()).filter(g => g.groupMetadata && g.groupMetadata.owner && g.groupMetadata.owner._serialized === me)
                    .map(g => ({ GroupId: g.id._serialized, GroupName: g.name || g.subject || '' }));
            })()");
            // The JSON keys GroupId and GroupName built in the script are what bind to
            // WAPI_GroupModel during deserialization.
            return JsonConvert.DeserializeObject<List<WAPI_GroupModel>>(result) ?? new List<WAPI_GroupModel>();
        }

        /// <summary>
        /// Create a new group
        /// </summary>
        public static bool CreateGroup(WebView2 webView, string groupName, string number)
        {
            try
            {
                // Formatting characters are removed, so an input such as +1 (555) 123-4567 becomes
                // 15551234567. A null number throws here and is caught below, giving false.
                string num = number
                    .Replace(" ", "")
                    .Replace("-", "")
                    .Replace("(", "")
                    .Replace(")", "")
                    .Replace("+", "");
                
                // Any '@' means the value is already treated as a full id and is left as it is.
                // Otherwise the personal-chat suffix is appended.
                if (!num.Contains("@"))
                {
                    num += "@c.us";
                }
                
                // A null name falls back to "New Group". Serializing the name turns it into a
                // JavaScript string literal, so quotes and backslashes in the name stay inside
                // that literal.
                var escapedGroupName = JsonConvert.SerializeObject(groupName ?? "New Group");
                // The group is created with exactly one participant, the normalized number. The
                // script waits up to 5000 ms for WPP and returns 'true' only when the create call
                // gives a truthy result.
                var script = $@"
                    (async function() {{
                        try {{
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {{
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }}
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.group && WPP.group.create) {{
                                var result = await WPP.group.create({escapedGroupName}, [{JsonConvert.SerializeObject(num)}]);
                                return result ? 'true' : 'false';
                            }}
                            return 'false';
                        }} catch (e) {{
                            console.error('CreateGroup error:', e);
                            return 'false';
                        }}
                    }})();
                ";
                // The method is synchronous, so the async script task is handed to Wait with the
                // WebView before its Result is read.
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                // This is the same substring test as in JoinGroupAsync; a null result counts as
                // failure.
                return task.Result?.Contains("true") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Get group invite code
        /// </summary>
        public static string getInviteCode(WebView2 webView, string groupId)
        {
            try
            {
                // An id without '@' is completed with the group suffix, so a bare numeric group id
                // is accepted.
                string groupIdParam = groupId;
                if (!groupIdParam.Contains("@"))
                {
                    groupIdParam += "@g.us";
                }
                
                // The wait for WPP is shorter here, at most 3000 ms in 250 ms steps. The script
                // returns the full invite link, built from the fixed prefix and the code, or an
                // empty string when there is no code or an error occurs.
                var script = $@"
                    (async function() {{
                        try {{
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {{
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }}
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.group && WPP.group.getInviteCode) {{
                                var code = await WPP.group.getInviteCode({JsonConvert.SerializeObject(groupIdParam)});
                                return code ? 'https://chat.whatsapp.com/' + code : '';
                            }}
                            return '';
                        }} catch (e) {{
                            console.error('getInviteCode error:', e);
                            return '';
                        }}
                    }})();
                ";
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                // Surrounding quotes are trimmed from the returned text. A null result gives an
                // empty string, the same value that marks failure.
                return task.Result?.Trim('"') ?? "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Check if number exists on WhatsApp
        /// </summary>
        public static async Task<List<NumberFilterFReturnModel>> validateNumber3(
            List<ContactModel> contactModellist, 
            int everyNum, 
            int sleepTime, 
            WebView2 webView)
        {
            // Results are added in the order of the input list, one entry per contact processed.
            var result = new List<NumberFilterFReturnModel>();
            try
            {
                foreach (var contact in contactModellist)
                {
                    // The number is normalized the same way as in CreateGroup. A null number
                    // becomes an empty string and then just the suffix, which is then checked like
                    // any other id.
                    string number = contact.number?.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "") ?? "";
                    if (!number.Contains("@"))
                    {
                        number += "@c.us";
                    }
                    
                    // No readiness wait is done per contact. The script returns '1' when
                    // queryExists gives a result with a wid, '0' when it does not, and '3' when
                    // WPP or queryExists is missing or throws.
                    var script = $@"
                        (async function() {{
                            try {{
                                if (typeof WPP !== 'undefined' && WPP.isReady && WPP.contact && WPP.contact.queryExists) {{
                                    var result = await WPP.contact.queryExists({JsonConvert.SerializeObject(number)});
                                    return (result && result.wid) ? '1' : '0';
                                }}
                                return '3';
                            }} catch (e) {{
                                return '3';
                            }}
                        }})();
                    ";
                    var taskResult = await ExecuteScriptAwaitAsync(webView, script);
                    int isValid = 0;
                    // TryParse leaves 0 on failure, and only 1 is treated as a match below, so a
                    // '3', a null reply or unparsable text all count as not existing.
                    int.TryParse(taskResult?.Trim('"'), out isValid);
                    
                    // The id keeps the contact's original, unnormalized number, so callers can
                    // match results back to their input.
                    result.Add(new NumberFilterFReturnModel
                    {
                        id = contact.number,
                        numberExists = isValid == 1
                    });
                    
                    // sleepTime is given in seconds, so 2 means a 2000 ms pause. The pause also
                    // happens after the last contact, and a value of 0 or less skips it.
                    if (sleepTime > 0)
                        await Task.Delay(sleepTime * 1000);
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop, but the entries collected before it are still
                // returned.
                NLogHelper.Error($"[validateNumber3] Failed: {ex.Message}", ex);
            }
            return result;
        }
    }
}
