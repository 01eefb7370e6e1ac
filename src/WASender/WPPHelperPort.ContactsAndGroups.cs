/*
 * Fetches saved contacts, groups and chats from a chat web client running in a WebView2 control,
 * checks whether a group can be messaged, and adds a phone number to a group, all through the
 * page's global WPP object. The three list methods inject an async script that waits for
 * WPP.isReady, then writes its JSON output and a status into window fields. The C# side then polls
 * those fields with repeated ExecuteScriptAsync calls and Task.Delay, unescapes the returned
 * string and deserializes it with Newtonsoft.Json. The group check and participant add run one
 * script each and block on its task. Every public method catches its own exceptions and returns an
 * empty list, true or "error" instead of throwing.
 */
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WASender.Models;

namespace WASender
{
    public partial class WPPHelperPort
    {
        /// <summary>
        /// Returns de-duplicated personal contacts as WAPI_ContactModel items. It starts a page
        /// script that fills window.__wppContactsResult, __wppContactsStatus and
        /// __wppContactsError, polls those fields until the status is final or 15 seconds pass,
        /// then deserializes the JSON array. The script's object keys (number, Name, Labels,
        /// countryShortCode) are what Newtonsoft maps onto the model, so renaming either side
        /// breaks the mapping. It never returns null: empty, failed or unparseable output all
        /// become an empty list.
        /// </summary>
        public static async Task<List<WAPI_ContactModel>> getMyContacts(WebView2 webView)
        {
            NLogHelper.Info("=== WPPHelperPort.getMyContacts ENTRY ===");
            // In the first pass the script keeps contacts whose isMyContact is true or missing. It
            // drops entries with no id, with isUser false, whose id contains @g.us or @broadcast,
            // or that start with 1313555. An @lid id is looked up with getPnLidEntry, and it is
            // skipped only if that lookup throws. The number is id.user, or the serialized id with
            // its suffix removed. It must be all digits and 5 to 13 characters long, so "12345"
            // passes and a 14-digit id is dropped.
            try
            {
                // In the second pass the script drops any repeated number, then resolves repeated
                // names. A number starting with one of the listed prefixes beats one that does
                // not; otherwise the shorter number wins. For example, with "Ann" first seen as
                // 15551234 and then as 6281234567, only the second has a listed prefix, so it
                // replaces the first in nameToContact and seenNumbers. Unnamed contacts are
                // appended afterwards if their number is still in seenNumbers.
                NLogHelper.Debug("Step 1: Executing async script with WPP.isReady wait...");
                
                // Script that waits for WPP.isReady before fetching contacts
                string asyncScript = @"
                    (async function() {
                        try {
                            window.__wppContactsResult = null;
                            window.__wppContactsError = null;
                            window.__wppContactsStatus = 'starting';
                            console.log('WPP getMyContacts: Starting...');
                            
                            // Wait for WPP to be ready (critical!)
                            var waited = 0;
                            var maxWait = 10000; // 10 seconds max
                            while ((!window.WPP || !window.WPP.isReady) && waited < maxWait) {
                                console.log('WPP getMyContacts: Waiting for WPP.isReady... waited=' + waited + 'ms');
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
                            }
                            
                            console.log('WPP getMyContacts: WPP.isReady=' + (window.WPP ? window.WPP.isReady : 'WPP undefined'));
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.contact && WPP.contact.list) {
                                window.__wppContactsStatus = 'fetching';
                                console.log('WPP getMyContacts: Calling WPP.contact.list()...');
                                
                                // Call list() without options to avoid ""r is not a function"" error
                                // The onlyMyContacts filter inside wa-js is broken on some WhatsApp versions
                                var allContacts = await WPP.contact.list();
                                console.log('WPP getMyContacts: Got ' + (allContacts ? allContacts.length : 0) + ' total contacts');
                                
                                // Filter to only ""my contacts"" manually
                                var contacts = [];
                                for (var i = 0; i < allContacts.length; i++) {
                                    var c = allContacts[i];
                                    // Check isMyContact if available, otherwise include all
                                    try {
                                        if (c.isMyContact === true || c.isMyContact === undefined) {
                                            contacts.push(c);
                                        }
                                    } catch (filterErr) {
                                        // If accessing isMyContact fails, include the contact
                                        contacts.push(c);
                                    }
                                }
                                console.log('WPP getMyContacts: Filtered to ' + contacts.length + ' my contacts');
                                
                                // First pass: collect all valid contacts
                                var tempContacts = [];
                                
                                for (var i = 0; i < contacts.length; i++) {
                                    var c = contacts[i];
                                    
                                    // Skip if no id
                                    if (!c.id) continue;
                                    
                                    // Use ContactModel properties to filter
                                    // isUser: true for real users (not groups/broadcasts)
                                    // isWAContact: true for valid WhatsApp contacts
                                    if (c.isUser === false) continue;
                                    
                                    // Get the serialized ID
                                    var serialized = c.id._serialized || '';
                                    
                                    // Skip groups (@g.us) and broadcasts (@broadcast)
                                    if (serialized.includes('@g.us') || serialized.includes('@broadcast')) continue;
                                    
                                    // Skip service/bot numbers (like Meta AI which start with 1313555)
                                    if (serialized.startsWith('1313555')) continue;
                                    
                                    // Skip if it's a LID format without resolution
                                    if (serialized.endsWith('@lid')) {
                                        // Try to resolve LID to phone number
                                        try {
                                            if (WPP.contact && WPP.contact.getPnLidEntry) {
                                                var pnEntry = await WPP.contact.getPnLidEntry(serialized);
                                                if (pnEntry && pnEntry.phoneNumber) {
                                                    var resolvedNumber = pnEntry.phoneNumber._serialized || pnEntry.phoneNumber.user;
                                                    if (resolvedNumber && typeof resolvedNumber === 'object') {
                                                        resolvedNumber = resolvedNumber._serialized || resolvedNumber.user;
                                                    }
                                                    if (resolvedNumber) {
                                                        serialized = resolvedNumber.toString().replace('@c.us', '');
                                                    }
                                                }
                                            }
                                        } catch (e) {
                                            console.log('Could not resolve LID:', serialized);
                                            continue; // Skip unresolvable LIDs
                                        }
                                    }
                                    
                                    // Extract phone number, the resolved one for a LID
                                    var number = (serialized === c.id._serialized && c.id.user) || serialized.replace('@c.us', '').replace('@lid', '') || '';
                                    
                                    // Skip empty or invalid numbers
                                    if (!number || number.length < 5) continue;
                                    
                                    // Skip if number doesn't look like a phone number (should be all digits)
                                    if (!/^\d+$/.test(number)) continue;
                                    
                                    // Skip if number is too long - likely an internal ID
                                    // Valid phone numbers are typically 7-13 digits (with country code)
                                    // Numbers with 14+ digits are internal WhatsApp IDs
                                    if (number.length > 13) continue;
                                    
                                    var contactName = c.name || c.pushname || c.verifiedName || '';
                                    
                                    tempContacts.push({
                                        number: number,
                                        Name: contactName,
                                        Labels: (c.labels || []).join(','),
                                        countryShortCode: ''
                                    });
                                }
                                
                                // Second pass: deduplicate by number AND by name
                                // For same name, prefer numbers starting with valid country codes (62, 91, 27, etc.)
                                var seenNumbers = new Set();
                                var nameToContact = new Map();
                                
                                for (var j = 0; j < tempContacts.length; j++) {
                                    var contact = tempContacts[j];
                                    var num = contact.number;
                                    var name = contact.Name;
                                    
                                    // Skip if we've seen this exact number
                                    if (seenNumbers.has(num)) continue;
                                    
                                    // Check if we've seen this name before
                                    if (name && nameToContact.has(name)) {
                                        var existing = nameToContact.get(name);
                                        // Compare: prefer numbers with common country codes
                                        // Common codes: 62 (Indonesia), 91 (India), 27 (South Africa), 1 (US/Canada), 44 (UK), 60 (Malaysia)
                                        var commonPrefixes = ['62', '91', '27', '60', '63', '66', '84', '86', '81', '82', '65'];
                                        var existingHasGoodPrefix = commonPrefixes.some(p => existing.number.startsWith(p));
                                        var newHasGoodPrefix = commonPrefixes.some(p => num.startsWith(p));
                                        
                                        // If existing has good prefix and new doesn't, keep existing
                                        if (existingHasGoodPrefix && !newHasGoodPrefix) continue;
                                        
                                        // If new has good prefix and existing doesn't, replace
                                        if (newHasGoodPrefix && !existingHasGoodPrefix) {
                                            seenNumbers.delete(existing.number);
                                            seenNumbers.add(num);
                                            nameToContact.set(name, contact);
                                            continue;
                                        }
                                        
                                        // If both have good prefix or neither does, prefer shorter number
                                        if (num.length < existing.number.length) {
                                            seenNumbers.delete(existing.number);
                                            seenNumbers.add(num);
                                            nameToContact.set(name, contact);
                                        }
                                        continue;
                                    }
                                    
                                    // New contact
                                    seenNumbers.add(num);
                                    if (name) {
                                        nameToContact.set(name, contact);
                                    }
                                }
                                
                                // Build final list from the map values + unnamed contacts
                                var mappedContacts = Array.from(nameToContact.values());
                                
                                // Add contacts without names (if any made it through)
                                for (var k = 0; k < tempContacts.length; k++) {
                                    var tc = tempContacts[k];
                                    if (!tc.Name && seenNumbers.has(tc.number) && !mappedContacts.some(m => m.number === tc.number)) {
                                        mappedContacts.push(tc);
                                    }
                                }
                                
                                console.log('WPP getMyContacts: Filtered to ' + mappedContacts.length + ' unique contacts');
                                window.__wppContactsResult = JSON.stringify(mappedContacts);
                                window.__wppContactsStatus = 'done';
                                console.log('WPP getMyContacts: Result stored');
                            } else {
                                console.log('WPP getMyContacts: WPP not available or not ready');
                                console.log('WPP defined:', typeof WPP !== 'undefined');
                                console.log('WPP.isReady:', typeof WPP !== 'undefined' ? WPP.isReady : 'N/A');
                                console.log('WPP.contact defined:', typeof WPP !== 'undefined' && typeof WPP.contact !== 'undefined');
                                console.log('WPP.contact.list defined:', typeof WPP !== 'undefined' && WPP.contact && typeof WPP.contact.list !== 'undefined');
                                window.__wppContactsResult = '[]';
                                window.__wppContactsStatus = 'wpp_not_ready';
                            }
                        } catch (e) {
                            console.error('getMyContacts error:', e);
                            window.__wppContactsError = e.message;
                            window.__wppContactsResult = '[]';
                            window.__wppContactsStatus = 'error: ' + e.message;
                        }
                    })();
                ";
                    
                // ExecuteScriptAsync returns once the script's top-level expression has been
                // evaluated; it does not wait for the async function's promise. The contacts
                // therefore arrive later through the window fields, and the loop below polls for
                // them.
                await webView.ExecuteScriptAsync(asyncScript);
                NLogHelper.Debug("Step 1 complete: Async script executed");
                
                // Poll for result - check both result and status
                NLogHelper.Debug("Step 2: Polling for result with status check...");
                // Reads result, status and error in one call so they are seen together. Because
                // the value is a string, WebView2 hands it back JSON-encoded a second time, with
                // outer quotes and escaped inner quotes.
                string pollScript = "JSON.stringify({result: window.__wppContactsResult, status: window.__wppContactsStatus, error: window.__wppContactsError});";
                
                // This stays null unless a final status is parsed, which makes the fallback read
                // after the loop run.
                string result = null;
                int attempts = 0;
                // 30 polls at 500 ms give 15 seconds, longer than the script's own 10-second wait
                // for WPP.isReady, so a slow start can still finish inside the loop.
                int maxAttempts = 30; // 15 seconds max
                
                while (attempts < maxAttempts)
                {
                    // The delay comes before each poll, so the first read happens 500 ms after the
                    // script is started.
                    await Task.Delay(500);
                    string pollResult = await webView.ExecuteScriptAsync(pollScript);
                    
                    // Only the first 150 characters are logged, because the full contact list can
                    // be very large.
                    NLogHelper.Debug($"Poll attempt {attempts + 1}: {pollResult?.Substring(0, Math.Min(150, pollResult?.Length ?? 0))}...");
                    
                    // The string "null" is what WebView2 returns when the expression evaluates to
                    // null or undefined.
                    if (pollResult != null && pollResult != "null")
                    {
                        // Strips the outer quotes and undoes one level of escaping. For example,
                        // "{\"status\":\"done\"}" becomes {"status":"done"}, which can then be
                        // parsed as JSON.
                        string statusJson = pollResult.Trim('"').Replace("\\\"", "\"").Replace("\\\\", "\\");
                        try
                        {
                            // Parsing into dynamic avoids defining a type for the three-field poll
                            // object. Missing fields come back null, and the null-conditionals
                            // below turn them into empty strings.
                            var statusObj = Newtonsoft.Json.JsonConvert.DeserializeObject<dynamic>(statusJson);
                            string status = statusObj?.status?.ToString() ?? "";
                            // The result field is itself a JSON array stored as a string, so
                            // ToString yields that array text, ready for the second
                            // deserialization further down.
                            string contactsResult = statusObj?.result?.ToString() ?? "";
                            
                            NLogHelper.Debug($"Status: {status}, Result length: {contactsResult?.Length ?? 0}");
                            
                            // Only break when status is 'done' or contains error
                            if (status == "done" || status == "wpp_not_ready" || status.StartsWith("error"))
                            {
                                // For wpp_not_ready and error the script has set the result to
                                // '[]', so this becomes "[]" and the method ends up returning an
                                // empty list.
                                result = contactsResult;
                                break;
                            }
                        }
                        catch
                        {
                            // If parsing fails, fall back to a plain text check
                            if (pollResult.Contains("done") || pollResult.Contains("wpp_not_ready"))
                            {
                                // Breaking here leaves result null, so the direct read of
                                // window.__wppContactsResult below supplies the value.
                                break;
                            }
                        }
                    }
                    // The counter is only incremented when no break happens. After an early exit
                    // the logged count is therefore one more than the number of polls that did not
                    // succeed.
                    attempts++;
                }
                
                NLogHelper.Debug($"Step 2 complete: Got result after {attempts + 1} attempts");
                
                // Final attempt to get result if polling didn't work
                if (result == null)
                {
                    // Reached after a timeout or after the text-check fallback. The || '[]'
                    // guarantees a JSON array even if the script never stored anything.
                    string finalResult = await webView.ExecuteScriptAsync("window.__wppContactsResult || '[]';");
                    // Applies the same unescaping as in the loop, because this value is also
                    // double-encoded by WebView2.
                    result = finalResult?.Trim('"').Replace("\\\"", "\"").Replace("\\\\", "\\");
                }

                // The length check skips deserialization for empty or near-empty text. Anything
                // shorter than three characters cannot hold an array with an element.
                if (result != null && result != "[]" && result.Length > 2)
                {
                    NLogHelper.Info($"getMyContacts JSON (first 200 chars): {result.Substring(0, Math.Min(200, result.Length))}...");
                    // A JSON literal null deserializes to null, so it is replaced with an empty
                    // list to keep the never-null contract.
                    var contacts = Newtonsoft.Json.JsonConvert.DeserializeObject<List<WAPI_ContactModel>>(result) ?? new List<WAPI_ContactModel>();
                    NLogHelper.Info($"=== WPPHelperPort.getMyContacts EXIT: {contacts.Count} contacts ===");
                    return contacts;
                }
                NLogHelper.Info("=== WPPHelperPort.getMyContacts EXIT: 0 contacts (empty result) ===");
                return new List<WAPI_ContactModel>();
            }
            catch (Exception ex)
            {
                // Covers script execution failures and JSON errors. The exception is logged and
                // callers always get a list.
                NLogHelper.Error($"=== WPPHelperPort.getMyContacts ERROR: {ex.Message} ===", ex);
                return new List<WAPI_ContactModel>();
            }
        }

        /// <summary>
        /// Returns every group as WAPI_GroupModel, with GroupId and GroupName keys that match the
        /// model. It uses the same start-then-poll pattern as getMyContacts, but through separate
        /// window.__wppGroups* fields, so the two can run without overwriting each other's state.
        /// Here it polls only the status, then reads the result once after the loop.
        /// </summary>
        public static async Task<List<WAPI_GroupModel>> getMyGroups(WebView2 webView)
        {
            NLogHelper.Info("=== WPPHelperPort.getMyGroups ENTRY ===");
            try
            {
                NLogHelper.Debug("Step 1: Executing async script with WPP.isReady wait...");
                
                // Script that waits for WPP.isReady before fetching groups
                string asyncScript = @"
                    (async function() {
                        try {
                            window.__wppGroupsResult = null;
                            window.__wppGroupsError = null;
                            window.__wppGroupsStatus = 'starting';
                            console.log('WPP getMyGroups: Starting...');
                            
                            // Wait for WPP to be ready (critical!)
                            var waited = 0;
                            var maxWait = 10000; // 10 seconds max
                            while ((!window.WPP || !window.WPP.isReady) && waited < maxWait) {
                                console.log('WPP getMyGroups: Waiting for WPP.isReady... waited=' + waited + 'ms');
                                await new Promise(r => setTimeout(r, 500));
                                waited += 500;
                            }
                            
                            console.log('WPP getMyGroups: WPP.isReady=' + (window.WPP ? window.WPP.isReady : 'WPP undefined'));
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.group && WPP.group.getAllGroups) {
                                window.__wppGroupsStatus = 'fetching';
                                console.log('WPP getMyGroups: Calling WPP.group.getAllGroups()...');
                                var groups = await WPP.group.getAllGroups();
                                console.log('WPP getMyGroups: Got ' + (groups ? groups.length : 0) + ' groups');
                                // Use group ID as fallback name when name/subject are empty
                                window.__wppGroupsResult = JSON.stringify(groups.map(g => {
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
                                window.__wppGroupsStatus = 'done';
                                console.log('WPP getMyGroups: Result stored');
                            } else {
                                console.log('WPP getMyGroups: WPP not available or not ready');
                                console.log('WPP defined:', typeof WPP !== 'undefined');
                                console.log('WPP.isReady:', typeof WPP !== 'undefined' ? WPP.isReady : 'N/A');
                                console.log('WPP.group defined:', typeof WPP !== 'undefined' && typeof WPP.group !== 'undefined');
                                window.__wppGroupsResult = '[]';
                                window.__wppGroupsStatus = 'wpp_not_ready';
                            }
                        } catch (e) {
                            console.error('getMyGroups error:', e);
                            window.__wppGroupsError = e.message;
                            window.__wppGroupsResult = '[]';
                            window.__wppGroupsStatus = 'error: ' + e.message;
                        }
                    })();
                ";
                
                // As with contacts, this call does not wait for getAllGroups to finish; completion
                // is signalled through window.__wppGroupsStatus.
                await webView.ExecuteScriptAsync(asyncScript);
                NLogHelper.Debug("Step 1 complete: Async script executed");
                
                // Poll for status first - wait for 'done' or 'wpp_not_ready'
                NLogHelper.Debug("Step 2: Polling for result with status check...");
                // Polling just the short status string keeps each poll small even when there are
                // many groups. The || 'starting' makes a missing field look like a script that is
                // still running.
                string statusPollScript = "window.__wppGroupsStatus || 'starting';";
                
                int attempts = 0;
                // 30 polls of 500 ms cover the script's 10-second readiness wait plus 5 seconds
                // for fetching.
                int maxAttempts = 30; // 15 seconds max
                string status = "starting";
                
                while (attempts < maxAttempts)
                {
                    await Task.Delay(500);
                    
                    string statusResult = await webView.ExecuteScriptAsync(statusPollScript);
                    // A status read comes back JSON-quoted, for example "done" with its quotes, so
                    // the quotes are trimmed before it is compared. A null read is treated as
                    // still starting.
                    status = statusResult?.Trim('"') ?? "starting";
                    
                    NLogHelper.Debug($"Poll attempt {attempts + 1}: status={status}");
                    
                    // Only break when status is 'done' or contains error
                    if (status == "done" || status == "wpp_not_ready" || status.StartsWith("error"))
                    {
                        break;
                    }
                    attempts++;
                }
                
                // The loop can also end on a timeout with the status still at starting or
                // fetching. The result is read anyway and will usually be the '[]' default.
                NLogHelper.Debug($"Step 2 complete: Got status '{status}' after {attempts + 1} attempts");
                
                // Now get the actual result
                string result = null;
                // This read happens after the loop whatever the final status was, and || '[]'
                // covers the case where the script never got as far as storing a value.
                string resultScript = "window.__wppGroupsResult || '[]';";
                string rawResult = await webView.ExecuteScriptAsync(resultScript);
                
                NLogHelper.Debug($"Raw result (first 300 chars): {rawResult?.Substring(0, Math.Min(300, rawResult?.Length ?? 0))}");

                // "\"[]\"" is how WebView2 encodes the empty-array string, so this test skips all
                // unescaping when there are no groups.
                if (rawResult != null && rawResult != "null" && rawResult != "\"[]\"")
                {
                    // Remove outer quotes if present
                    result = rawResult.Trim('"');
                    
                    // Handle double-escaped JSON 
                    if (result.StartsWith("\"[") || result.StartsWith("\\\"["))
                    {
                        // This handles a value wrapped in one more layer of quoting. Escaped
                        // quotes and doubled backslashes are reduced, and the leftover outer
                        // quotes are trimmed before the ordinary unescape below.
                        result = result.Replace("\\\\\\\"", "\"").Replace("\\\\", "\\").Trim('"');
                    }
                    // Handle single-escaped JSON
                    result = result.Replace("\\\"", "\"").Replace("\\\\", "\\");
                }

                // The same guard as in getMyContacts: null, "[]" or too-short text returns an
                // empty list without parsing.
                if (result != null && result != "[]" && result.Length > 2)
                {
                    NLogHelper.Info($"getMyGroups JSON (first 200 chars): {result.Substring(0, Math.Min(200, result.Length))}...");
                    // Newtonsoft matches the GroupId and GroupName keys built by the script onto
                    // the model. A null result becomes an empty list.
                    var groups = Newtonsoft.Json.JsonConvert.DeserializeObject<List<WAPI_GroupModel>>(result) ?? new List<WAPI_GroupModel>();
                    NLogHelper.Info($"=== WPPHelperPort.getMyGroups EXIT: {groups.Count} groups ===");
                    return groups;
                }
                NLogHelper.Info("=== WPPHelperPort.getMyGroups EXIT: 0 groups (empty result) ===");
                return new List<WAPI_GroupModel>();
            }
            catch (Exception ex)
            {
                // Any exception from the script or from parsing is logged and turned into an empty
                // list.
                NLogHelper.Error($"=== WPPHelperPort.getMyGroups ERROR: {ex.Message} ===", ex);
                return new List<WAPI_GroupModel>();
            }
        }

        /// <summary>
        /// Lists every chat (people and groups alike) as WAPI_ContactModel items with only number
        /// and Name filled in. For each chat, number is id.user, or the full serialized id for a
        /// group or when there is no user part, and Name falls back to formattedTitle and then to an empty
        /// string. Unlike the two methods above, the script always sets the status to 'done', uses
        /// '[]' for every failure, and nothing is logged on the C# side.
        /// </summary>
        public static async Task<List<WAPI_ContactModel>> getAllChats(WebView2 webView)
        {
            try
            {
                // Use async IIFE with window variable
                string asyncScript = @"
                    (async function() {
                        try {
                            window.__allChatsResult = null;
                            window.__allChatsStatus = 'starting';
                            
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.chat && WPP.chat.list) {
                                var chats = await WPP.chat.list();
                                var mapped = chats.map(c => ({
                                    number: c.isGroup ? c.id._serialized : c.id.user || c.id._serialized,
                                    Name: c.name || c.formattedTitle || ''
                                }));
                                window.__allChatsResult = JSON.stringify(mapped);
                                window.__allChatsStatus = 'done';
                            } else {
                                window.__allChatsResult = '[]';
                                window.__allChatsStatus = 'done';
                            }
                        } catch (e) {
                            console.error('getAllChats error:', e);
                            window.__allChatsResult = '[]';
                            window.__allChatsStatus = 'done';
                        }
                    })();
                ";
                
                // The script waits up to 5 seconds for WPP.isReady, checking every 250 ms, before
                // it lists chats.
                await webView.ExecuteScriptAsync(asyncScript);
                
                int attempts = 0;
                // Polling ends on the first non-null result. Ten polls of 500 ms allow about 5
                // seconds, which is the same as the script's own readiness wait, so a slow start
                // leaves no time for the listing and an empty list is returned.
                while (attempts < 10)
                {
                    await Task.Delay(500);
                    string pollResult = await webView.ExecuteScriptAsync("window.__allChatsResult;");
                    if (pollResult != null && pollResult != "null")
                    {
                        // The global holds a JSON string, which arrives as a quoted literal and
                        // is decoded whole.
                        string result = JsonConvert.DeserializeObject<string>(pollResult);
                        return Newtonsoft.Json.JsonConvert.DeserializeObject<List<WAPI_ContactModel>>(result) ?? new List<WAPI_ContactModel>();
                    }
                    attempts++;
                }
                return new List<WAPI_ContactModel>();
            }
            catch
            {
                // Execution or parse errors return an empty list without logging.
                return new List<WAPI_ContactModel>();
            }
        }

        /// <summary>
        /// Runs WPP.group.get for the group and turns the script's output into a bool. The return
        /// value is true when the returned text contains "true" or is null, and false when any
        /// exception is thrown. The script itself returns 'true' if WPP is unavailable, 'false' when
        /// the lookup throws or finds nothing, and otherwise whether I am a member and, in an
        /// admins-only (announce) group, an admin.
        /// </summary>
        public static bool GetGroup__x_canSend(WebView2 webView, string groupId)
        {
            try
            {
                string escapedGroupId = groupId;
                // An id without "@", such as "120363000000000001", gets "@g.us" appended; an id
                // that already has a domain is kept as it is.
                if (!escapedGroupId.Contains("@"))
                {
                    escapedGroupId += "@g.us";
                }
                // The id is placed inside a single-quoted JavaScript literal. Backslashes are
                // escaped before apostrophes so that the backslashes added for apostrophes are not
                // doubled.
                escapedGroupId = escapedGroupId.Replace("\\", "\\\\").Replace("'", "\\'");

                string script = $@"
                    (async function() {{
                        try {{
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 3000) {{
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }}
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.group && WPP.group.get) {{
                                var group = await WPP.group.get('{escapedGroupId}');
                                // If announce is true and we're not admin, we can't send
                                var me = WPP.conn.getMyUserId()._serialized;
                                var mine = group && (await WPP.group.getParticipants('{escapedGroupId}')).find(p => p.id._serialized === me);
                                return mine && (!group.groupMetadata.announce || mine.isAdmin) ? 'true' : 'false';
                            }}
                            return 'true'; // Default to allowing if we can't check
                        }} catch (e) {{
                            console.error('GetGroup__x_canSend error:', e);
                            return 'false';
                        }}
                    }})();
                ";

                var task = ExecuteScriptAwaitAsync(webView, script);
                // Wait blocks the calling thread until ExecuteScriptAsync completes, so this
                // method is synchronous for its caller.
                Wait(webView, task);
                return task.Result?.Contains("true") ?? true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Adds one number to a group through WPP.group.addParticipants and returns the raw result
        /// string, logging both the request and the result. Error outcomes come back as
        /// "wpp_not_ready", a string starting with "error:", or "error" when the C# side throws or
        /// gets a null result. sendCode is accepted but not passed into the script.
        /// </summary>
        public static string addParticipants(WebView2 webView, string groupId, string number, bool sendCode)
        {
            try
            {
                // Ensure groupId is properly formatted
                string escapedGroupId = groupId;
                // A bare group id gets the "@g.us" suffix, as in GetGroup__x_canSend.
                if (!escapedGroupId.Contains("@"))
                {
                    escapedGroupId += "@g.us";
                }
                
                // Ensure number is properly formatted
                string escapedNumber = number.Replace(" ", "").Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "");
                if (!escapedNumber.Contains("@"))
                {
                    escapedNumber += "@c.us";
                }
                
                // This log entry is written before escaping, so it shows the ids exactly as they
                // are sent.
                NLogHelper.Info($"addParticipants: Adding {escapedNumber} to {escapedGroupId}");
                
                escapedGroupId = escapedGroupId.Replace("\\", "\\\\").Replace("'", "\\'");
                // Both values are embedded in single-quoted JavaScript literals, so each gets the
                // same backslash-then-apostrophe escaping used for the group id.
                escapedNumber = escapedNumber.Replace("\\", "\\\\").Replace("'", "\\'");
                
                // Use IIFE with async wait for WPP.isReady
                string script = $@"
                    (async function() {{
                        try {{
                            // Wait for WPP to be ready
                            var waited = 0;
                            while ((!window.WPP || !window.WPP.isReady) && waited < 5000) {{
                                await new Promise(r => setTimeout(r, 250));
                                waited += 250;
                            }}
                            
                            if (typeof WPP !== 'undefined' && WPP.isReady && WPP.group && WPP.group.addParticipants) {{
                                var result = await WPP.group.addParticipants('{escapedGroupId}', ['{escapedNumber}']);
                                return JSON.stringify(result) || 'success';
                            }}
                            return 'wpp_not_ready';
                        }} catch (e) {{
                            console.error('addParticipants error:', e);
                            return 'error:' + e.message;
                        }}
                    }})();
                ";

                // The script waits up to 5 seconds for WPP.isReady before it calls
                // addParticipants.
                var task = ExecuteScriptAwaitAsync(webView, script);
                Wait(webView, task);
                // Only the outer JSON quotes are removed; any escaped content inside the result is
                // returned unchanged.
                string result = task.Result?.Trim('"') ?? "error";
                NLogHelper.Info($"addParticipants result: {result}");
                return result;
            }
            catch (Exception ex)
            {
                NLogHelper.Error($"addParticipants failed: {ex.Message}", ex);
                // Exceptions, including those surfaced by Wait, are logged and reported to callers
                // as the plain string "error".
                return "error";
            }
        }

        /// <summary>
        /// Passes the same web view, group, number and flag to the four-argument overload, so it
        /// returns the same result strings and writes the same log entries.
        /// </summary>
        public static string addParticipants(WebView2 webView, string groupId, string number, bool sendCode, string inviteMessage)
        {
            // This overload accepts inviteMessage but doesn't use it
            return addParticipants(webView, groupId, number, sendCode);
        }
    }
}
