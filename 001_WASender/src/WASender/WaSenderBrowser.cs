/*
 * The browser window: one tab page a signed-in account, each holding a WebView2.
 */
using System.Windows.Forms;

namespace WASender
{
    public class WaSenderBrowser : Form
    {
        public TabControl tabControl1 = new TabControl { Dock = DockStyle.Fill, Name = "tabControl1" };

        public WaSenderBrowser()
        {
            Text = "WASender - Navegador";
            Controls.Add(tabControl1);
        }
    }
}
