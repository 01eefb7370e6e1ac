/*
 * Wraps an embedded WebView2 page running a chat client and drives it by running script text in
 * it. Script results come back as JSON text, which each method parses or strips. InjectWapi loads
 * the helper script from disk, and isWPPinjected checks for it. getMyContacts and getAllChats rely
 * on the WAPI object existing in the page, and both use the same pattern: reset a window array,
 * fill it, poll its length, then deserialize it.
 */
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WaMultiInsnace
{
    public class WPPHelper
    {
        public static async Task<bool> isWaInited(WebView2 webView)
        {
            // The page returns JSON text "true" or "false", which bool.Parse accepts as it is.
            return bool.Parse(await webView.ExecuteScriptAsync("document.body.contains(document.getElementById('side'))"));
        }
        public static async void SendDirectMessage(WebView2 webView, string to, string message)
        {
            await webView.ExecuteScriptAsync("WAPI.sendMessageToID(" + JsonConvert.SerializeObject(to + "@c.us") + "," + JsonConvert.SerializeObject(message) + ")");
        } 


        public static async Task<bool> isWPPinjected(WebView2 webView)
        {
            // The result arrives JSON-quoted, e.g. "\"undefined\"". SanitiseString strips the
            // quotes so the comparison matches, and any other type name gives true.
            string wppType = SanitiseString(await webView.ExecuteScriptAsync("typeof(WPP)"));
            if (wppType == "undefined")
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public static async Task<List<WASender.Models.WAPI_ContactModel>> getMyContacts(WebView2 webView)
        {
            List<WASender.Models.WAPI_ContactModel> contacts = new List<WASender.Models.WAPI_ContactModel>();
            try
            {
                // Resets window.chats before WAPI fills it, so the length poll sees only this
                // call's entries.
                string text = "window.chats = [];";
                await webView.ExecuteScriptAsync(text);
                text = "WAPI.getAllSavedContacts(window.chats);";
                await webView.ExecuteScriptAsync(text);
                text = "window.chats.length";
                var count = "0";
                System.Threading.Thread.Sleep(500);

                // Keeps polling while the length reads 0, for at most five seconds, since an
                // account with no saved contacts keeps it at 0. A JSON number such as "12"
                // converts directly.
                var limite = DateTime.Now.AddSeconds(5);
                while (Convert.ToInt32(count) == 0 && DateTime.Now < limite)
                {
                    count = await webView.ExecuteScriptAsync(text);
                }
                string json = "";

                try
                {
                    // Errors here and during deserialization are caught and ignored, and the
                    // method then returns whatever contacts holds.
                    json = await webView.CoreWebView2.ExecuteScriptAsync(@"window.chats");  
                   
                }
                catch (Exception ex)
                {

                }
                try
                {
                    contacts = JsonConvert.DeserializeObject<List<WASender.Models.WAPI_ContactModel>>(json) ?? contacts;
                }
                catch (Exception ex)
                {

                }
            }
            catch (Exception ex)
            {

            }
            return contacts;
        }
        public static async Task<List<WASender.Models.WAPI_ContactModel>> getAllChats(WebView2 webView)
        {
            List<WASender.Models.WAPI_ContactModel> chats = new List<WASender.Models.WAPI_ContactModel>();
            // Uses the same pattern as getMyContacts with window.State, but script errors here are
            // not caught.
            string text = "window.State = [];";
            await webView.ExecuteScriptAsync(text);
            text = "WAPI.getAllChatsCustom(window.State);";
            await webView.ExecuteScriptAsync(text);
            text = "window.State.length";
            var count = "0";
            System.Threading.Thread.Sleep(500);

            var limite = DateTime.Now.AddSeconds(5);
            while (Convert.ToInt32(count) == 0 && DateTime.Now < limite)
            {
                count = await webView.ExecuteScriptAsync(text);
            }

            string json = await webView.CoreWebView2.ExecuteScriptAsync(@"window.State");
            try
            {
                chats = JsonConvert.DeserializeObject<List<WASender.Models.WAPI_ContactModel>>(json);
            }
            catch (Exception ex)
            {

            } 

            return chats;
        }


        public static async Task<string> InjectWapi(WebView2 webView,string folderPath)
        {
            try
            {      
                var text = File.ReadAllText(folderPath + "\\chatTemplate.csv");

                // The async delegate returns at its first await, so "true" comes back without
                // waiting for the script to finish. A file read error returns the exception
                // message instead.
                webView.Invoke(new MethodInvoker(async delegate
                {
                    await webView.ExecuteScriptAsync(text);
                }));
                return "true";
            }
            catch(Exception ex)
            {
                return ex.Message;
            }
        }
        private static string removeFirstandLast(string text)
        {
            // Drops the first and last characters, e.g. "\"abc\"" becomes "abc". The input needs
            // at least two characters.
            text = text.Remove(0, 1);
            text = text.Remove(text.Length - 1);
            return text;
        }
        private static string SanitiseString(string text)
        {
            // Removes every double quote, not only the surrounding ones.
            text = text.Replace(@"""", "");
            return text;
        }
    }
}
