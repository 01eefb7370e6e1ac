/*
 * Runs a script in a WebView2 control from any thread and returns the page's JSON-encoded result;
 * calls made off the UI thread are posted to the control's thread.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using WaSender;

namespace WASender;

public partial class Utils
{

    public static Task<string> ExecuteScriptOnUiAsync(WebView2 webView, string script)
    {
        if (webView.InvokeRequired)
        {
            // BeginInvoke returns before the script runs, so the completion source carries the
            // result or exception from the posted delegate back to the caller.
            var tcs = new TaskCompletionSource<string>();
            webView.BeginInvoke((MethodInvoker)(async () =>
            {
                try
                {
                    var result = await webView.ExecuteScriptAsync(script);
                    tcs.SetResult(result);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            }));
            return tcs.Task;
        }

        // Já estamos na thread certa
        return webView.ExecuteScriptAsync(script);
    }

}
