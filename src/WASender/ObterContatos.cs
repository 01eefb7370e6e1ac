/*
 * Imports targets from the signed-in account of the selected browser tab: its groups, contacts
 * or chats, each added to the grid as number (or group id) and name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WASender
{
    /// <summary>
    /// Fills a target grid with two columns per row: a number or group id first, then a name.
    /// </summary>
    public static class ObterContatos
    {
        /// <param name="limparAntes">true: the grid is cleared before the import.</param>
        public static async Task PuxarDosMeusContatos(DataGridView grid, WaSenderForm form, string origem, bool limparAntes)
        {
            var linhas = new List<string[]>();
            // The Chrome path runs only when browserType is 1 and a driver exists. Missing
            // settings make the comparison false, so the embedded browser path runs instead.
            if (form.generalSettingsModel?.browserType == 1 && form.driver != null)
            {
                // origem must match one of three exact strings. Any other value leaves linhas
                // empty, yet the grid is still cleared when limparAntes is true.
                if (origem == "MeusGrupos")
                    linhas = (await WAPIHelperPort.getMyGroups(form.driver)).Select(g => new[] { g.GroupId, g.GroupName }).ToList();
                else if (origem == "MeusContatos")
                    linhas = WAPIHelperPort.getMyContacts(form.driver).Select(c => new[] { c.Number, c.Name }).ToList();
                else if (origem == "MeusBatePapos")
                    linhas = WAPIHelperPort.getAllChats(form.driver).Select(c => new[] { c.Number, c.Name }).ToList();
                // The return keeps the embedded browser path below from running as well.
                Adicionar(grid, linhas, limparAntes);
                return;
            }

            var webView = Utils.waSenderBrowser?.SelectedWebView;
            // Without a WebView the method returns before touching the grid, so the grid is not
            // cleared.
            if (webView == null)
            {
                MessageBox.Show(form, Strings.NenhumNavegadorAberto, Strings.Aviso);
                return;
            }

            if (origem == "MeusGrupos")
                linhas = (await WPPHelperPort.getMyGroups(webView)).Select(g => new[] { g.GroupId, g.GroupName }).ToList();
            else if (origem == "MeusContatos")
                linhas = (await WPPHelperPort.getMyContacts(webView)).Select(c => new[] { c.Number, c.Name }).ToList();
            else if (origem == "MeusBatePapos")
                linhas = (await WPPHelperPort.getAllChats(webView)).Select(c => new[] { c.Number, c.Name }).ToList();

            Adicionar(grid, linhas, limparAntes);
        }

        /// <summary>
        /// Rows are appended after whatever the grid already holds unless limparAntes clears it
        /// first.
        /// </summary>
        private static void Adicionar(DataGridView grid, List<string[]> linhas, bool limparAntes)
        {
            if (limparAntes)
                grid.Rows.Clear();
            foreach (var linha in linhas)
                grid.Rows.Add(linha[0], linha[1]);
        }
    }
}
