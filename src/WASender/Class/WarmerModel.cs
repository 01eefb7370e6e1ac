/*
 * The accounts a routine works with: name, number and ID as in dgIdTab, and their browser tab.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;

namespace WASender.Class
{
    public class WarmerModel
    {
        public List<WarmerContactModel> SelectedAccountNames { get; set; }
    }

    public class WarmerContactModel
    {
        public string Name { get; set; }
        public string Number { get; set; }
        public string ID { get; set; }
        public WebView2 webview { get; set; }
        public TabPage tabPage { get; set; }
    }
}
