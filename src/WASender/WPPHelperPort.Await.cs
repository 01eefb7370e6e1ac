/*
 * Runs an "(async function(){...})()" script and answers with the JSON of its settled value, as
 * ExecuteScriptAsync answers for a plain value: ExecuteScriptAsync itself only gives "{}" for a
 * promise. The value comes back through InjectJavaScript's "await " channel, JSON-encoded in the
 * page and framed by < > so the channel's quote trimming leaves it whole.
 */
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using WaSender;

namespace WASender
{
    public partial class WPPHelperPort
    {
        private static async Task<string> ExecuteScriptAwaitAsync(WebView2 webView, string script)
        {
            string answer = (string)await InjectJavaScript.injectScript("await (" + script.Trim().TrimEnd(';') + ").then(v => '<' + JSON.stringify(v) + '>')", webView);
            if (answer == null || !answer.StartsWith("<") || !answer.EndsWith(">") || answer == "<undefined>")
                return "null";
            return JsonConvert.DeserializeObject<string>("\"" + answer.Substring(1, answer.Length - 2) + "\"");
        }

        /// <summary>
        /// Waits for a script call. On the control's own thread it keeps handling window messages
        /// meanwhile, since WebView2 completes its script calls there.
        /// </summary>
        private static void Wait(WebView2 webView, Task task)
        {
            while (!webView.InvokeRequired && !task.Wait(10))
                Application.DoEvents();
            task.Wait();
        }
    }
}
