/*
 * Runs script in a WebView2 page and returns its answer as text with surrounding quotes trimmed,
 * remembering the raw JSON answer per browser. Calls from other threads are marshalled onto the
 * control's thread and re-enter injectScript. Scripts starting with "await" are run as promises,
 * and their settled value comes back through the web message channel to a one-shot handler.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WaSender;

[Obfuscation(Feature = "virtualization", Exclude = false)]
public static class InjectJavaScript
{
    public static string NameClass = "InjectJavaScript";
    /// <summary>
    /// Raw JSON answer per browser instance; an existing entry is reset to null at the start of
    /// each call, so a call that fails leaves no stale answer.
    /// </summary>
    private static readonly Dictionary<WebView2, string> _lastResponses = new();

    public static async Task<object> injectScript(string jsScripte, WebView2 webBrowser, bool resultInject = false)
    {
        string jsResponse = null;

        try
        {
            if (webBrowser.InvokeRequired)
            {
                return await invokeInjectScript(jsScripte, webBrowser);
            }
            else
            {
                if (_lastResponses.ContainsKey(webBrowser))
                    _lastResponses[webBrowser] = null;

                if (!String.IsNullOrEmpty(jsScripte) && jsScripte.StartsWith("await"))
                {
                    try
                    {
                        // Remove o 'await' do início do script original
                        jsScripte = jsScripte.Substring("await ".Length);

                        // Gera um nome de função único
                        string callbackFunctionName = "handleScriptResult_" + Guid.NewGuid().ToString("N");

                        // Registra o novo handler
                        string registerHandlerScript = $@"
                            window.{callbackFunctionName} = function(result) {{
                                window.chrome.webview.postMessage(result);
                            }};
                            // Limpar o handler anterior se existir
                            if (window.lastCallbackFunction) {{
                                delete window[window.lastCallbackFunction];
                            }}
                            window.lastCallbackFunction = '{callbackFunctionName}';";

                        // The page function must exist before the promise script calls it;
                        // deleting the name held in window.lastCallbackFunction keeps only the
                        // newest handler on the window.
                        await webBrowser.CoreWebView2.ExecuteScriptAsync(registerHandlerScript);

                        // Configura o canal de mensagens
                        var tcs = new TaskCompletionSource<string>();
                        EventHandler<CoreWebView2WebMessageReceivedEventArgs> messageReceivedHandler = null;
                        // Detaches itself on the first web message and completes the wait once;
                        // any message the page posts while it is attached is taken as the answer.
                        messageReceivedHandler = (sender, args) =>
                        {
                            string message = args.WebMessageAsJson;
                            webBrowser.CoreWebView2.WebMessageReceived -= messageReceivedHandler;
                            if (!tcs.Task.IsCompleted)
                            {
                                tcs.SetResult(message);
                            }
                        };

                        // Subscribing before the promise script runs keeps a quickly settled
                        // promise's message from being missed.
                        webBrowser.CoreWebView2.WebMessageReceived += messageReceivedHandler;

                        // Executa o script
                        string callbackScript = $"Promise.resolve().then(() => {jsScripte}).then(result => window.{callbackFunctionName}(result)).catch(error => window.{callbackFunctionName}({{ error: error.message }}));";
                        // The stripped script runs inside a promise chain, so "await
                        // Promise.resolve(5)" and "await 5" both answer 5; a rejection or a throw
                        // posts an object with an error field instead.
                        await webBrowser.CoreWebView2.ExecuteScriptAsync(callbackScript);

                        // Aguarda o resultado
                        jsResponse = await tcs.Task;
                        _lastResponses[webBrowser] = jsResponse;
                        // Web messages arrive JSON-encoded, so a string answer "\"ok\"" is trimmed
                        // to ok, while a number such as 5 passes unchanged.
                        return jsResponse.Trim('"');
                    }
                    catch (Exception ex)
                    {

                    }
                }
                else
                {
                    var jsTask = webBrowser.CoreWebView2.ExecuteScriptAsync(jsScripte);
                    jsResponse = await jsTask;
                    if (jsTask.IsCompleted)
                    {
                        _lastResponses[webBrowser] = jsResponse;
                        return jsResponse.Trim('"');
                    }
                }
            }
        }
        catch (Exception ex)
        {

        }

        return jsResponse;
    }

    /// <summary>
    /// functionName is inserted as a raw JavaScript argument: code "x =&gt; x * 2" with
    /// functionName "21" gives "(x =&gt; x * 2)(21);", which is run directly because it does not
    /// start with "await".
    /// </summary>
    public static async Task<object> ExecuteJavaScriptFunction(WebView2 webBrowser, string javascriptCode, string functionName)
    {
        // O script para chamar a função e capturar o retorno
        var script = $"({javascriptCode})({functionName});";

        // Executa o script no WebView2
        return await injectScript(script, webBrowser, false);
    }

    public static Task<object> invokeInjectScript(string jsScript, WebView2 webBrowser)
    {
        var tcs = new TaskCompletionSource<object>();

        // Invoke returns once the async delegate reaches its first await; the completion source
        // delivers the result after injectScript finishes on the control's thread.
        webBrowser.Invoke(new Action(async () =>
        {
            var result = await injectScript(jsScript, webBrowser);
            tcs.SetResult(result);
        }));

        return tcs.Task;
    }
}
