/*
 * The four tools the main window opens: warm-up between the connected accounts, warm-up of
 * groups, joining groups from invite links, and scheduled sending. Each send goes to the run
 * history.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using WASender.Class;
using WASender.Models;
using WASender.zBD;

namespace WASender
{
    /// <summary>A tool window: a text box, a number, a button and a result grid.</summary>
    public class FerramentaBase : Form
    {
        /// <summary>
        /// The main window. Contas reads its dgIdTab, and Agendamento fills its boxes from
        /// gridTargets and getSelectedMessage.
        /// </summary>
        protected readonly WaSenderForm waSenderForm;
        public readonly TextBox txtTexto = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Left = 12, Top = 30, Width = 460, Height = 110, Name = "txtTexto" };
        public readonly Button btnIniciar = new Button { Left = 12, Top = 150, Width = 110, Height = 28, Name = "btnIniciar" };
        public readonly DataGridView gridResultado = new DataGridView { Left = 12, Top = 190, Width = 460, Height = 220, AllowUserToAddRows = false, RowHeadersVisible = false, ReadOnly = true, Name = "gridResultado" };

        /// <summary>
        /// Each entry in colunas becomes one grid column, and that text serves as both its name and
        /// its header. Every subclass passes its status or result column last, because Registrar
        /// appends the status as the last cell of each row.
        /// </summary>
        public FerramentaBase(WaSenderForm waSenderForm, string titulo, string rotulo, params string[] colunas)
        {
            this.waSenderForm = waSenderForm;
            Text = titulo;
            ClientSize = new Size(484, 422);
            btnIniciar.Text = Strings.Iniciar;
            foreach (var coluna in colunas)
                gridResultado.Columns.Add(coluna, coluna);
            Controls.AddRange(new Control[] { new Label { Text = rotulo, Left = 12, Top = 8, AutoSize = true }, txtTexto, btnIniciar, gridResultado });
            // The handler awaits Executar on the UI thread, so the grid updates made after each
            // await inside Executar run on the UI thread and need no Invoke.
            btnIniciar.Click += async (s, e) => await Executar();
        }

        /// <summary>
        /// The base version does nothing; each tool overrides it with its own run.
        /// </summary>
        public virtual Task Executar() => Task.CompletedTask;

        /// <summary>
        /// Each line is trimmed and blank lines are dropped. For example, "  oi ", "", " tchau"
        /// gives ["oi", "tchau"].
        /// </summary>
        protected string[] Linhas() => txtTexto.Lines.Select(l => l.Trim()).Where(l => l != "").ToArray();

        /// <summary>The accounts connected in dgIdTab, with their browser tab.</summary>
        protected List<WarmerContactModel> Contas()
        {
            // A row of dgIdTab counts only if some browser tab's text equals its cell 1. Rows with
            // no matching tab are skipped, and with no browser window every row is skipped, so the
            // list comes back empty.
            var contas = new List<WarmerContactModel>();
            foreach (DataGridViewRow row in waSenderForm.dgIdTab.Rows)
            {
                // The tab text also becomes the account's Name below. ID comes from cell 0 and
                // Number from cell 5 of the same row.
                var tab = Utils.waSenderBrowser?.tabControl1.TabPages.Cast<TabPage>().FirstOrDefault(t => t.Text == row.Cells[1].Value?.ToString());
                if (tab != null)
                    contas.Add(new WarmerContactModel { ID = row.Cells[0].Value?.ToString(), Name = tab.Text, Number = row.Cells[5].Value?.ToString(), tabPage = tab, webview = WaSenderBrowser.WebViewDa(tab) });
            }
            return contas;
        }

        /// <summary>
        /// Null when no browser window exists. Callers check for null before they send.
        /// </summary>
        protected static WebView2 ContaSelecionada() => Utils.waSenderBrowser?.SelectedWebView;

        /// <summary>
        /// The values in colunas must fill every grid column except the last, which receives the
        /// status text. The same status is saved to the run history under the given account and
        /// destination.
        /// </summary>
        protected void Registrar(string conta, string destino, bool enviado, params object[] colunas)
        {
            string status = enviado ? Strings.Feito : Strings.NaoFoiFeito;
            gridResultado.Rows.Add(colunas.Concat(new object[] { status }).ToArray());
            BDExclusaoRun.SalvarHistorico(conta, destino, status);
        }
    }

    /// <summary>The connected accounts send the messages to each other, round after round.</summary>
    public class Aquecedor : FerramentaBase
    {
        /// <summary>
        /// With Minimum 1, at least one round always runs. NumericUpDown's default Maximum of 100
        /// caps the count.
        /// </summary>
        public readonly NumericUpDown numRodadas = new NumericUpDown { Left = 200, Top = 152, Width = 60, Minimum = 1, Value = 1, Name = "numRodadas" };
        /// <summary>
        /// The pause follows every send, including the last one.
        /// </summary>
        public int intervaloSegundos = 5;

        public Aquecedor(WaSenderForm waSenderForm) : base(waSenderForm, Strings.Aquecedor, Strings.MensagensUmaPorLinha, "De", "Para", "Mensagem", "Status")
        {
            Controls.Add(new Label { Text = Strings.Rodadas, Left = 130, Top = 156, AutoSize = true });
            Controls.Add(numRodadas);
        }

        public override async Task Executar()
        {
            var contas = Contas();
            var mensagens = Linhas();
            // At least two accounts are needed, because each account sends to a different one.
            if (contas.Count < 2 || mensagens.Length == 0)
            {
                MessageBox.Show(this, Strings.PrecisaDuasContas, Strings.Aviso);
                return;
            }
            int n = 0;
            // numRodadas.Value is a decimal; the int counter is compared with it directly.
            for (int rodada = 0; rodada < numRodadas.Value; rodada++)
                for (int i = 0; i < contas.Count; i++)
                {
                    var de = contas[i];
                    // The offset 1 + rodada % (count - 1) always lies between 1 and count - 1, so
                    // an account never sends to itself. With 3 accounts, round 0 gives 0→1, 1→2,
                    // 2→0; round 1 gives 0→2, 1→0, 2→1; round 2 repeats round 0. With 2 accounts
                    // the offset is always 1.
                    var para = contas[(i + 1 + rodada % (contas.Count - 1)) % contas.Count];
                    // n runs on across accounts and rounds, so the messages cycle. With 2 messages
                    // and 3 accounts, the sends use m0, m1, m0, m1 and so on.
                    string mensagem = mensagens[n++ % mensagens.Length];
                    bool enviado = await WPPHelperPort.SendMessageFull(de.webview, para.Number, 0, mensagem);
                    // History is stored under the sender's name and the receiver's number. The
                    // grid shows both names and the message.
                    Registrar(de.Name, para.Number, enviado, de.Name, para.Name, mensagem);
                    await Task.Delay(intervaloSegundos * 1000);
                }
        }
    }

    /// <summary>Each connected account sends the messages to the picked groups.</summary>
    public class AquecedorGrupos : FerramentaBase
    {
        /// <summary>
        /// The list sits at Top 420, below the grid, which is why the constructor enlarges the
        /// window to a height of 530.
        /// </summary>
        public readonly CheckedListBox listGrupos = new CheckedListBox { Left = 12, Top = 420, Width = 460, Height = 100, Name = "listGrupos" };
        public int intervaloSegundos = 5;

        public AquecedorGrupos(WaSenderForm waSenderForm) : base(waSenderForm, Strings.AquecedorGrupos, Strings.MensagensUmaPorLinha, "Conta", "Grupo", "Mensagem", "Status")
        {
            ClientSize = new Size(484, 530);
            Controls.Add(listGrupos);
            // The groups are reloaded each time the window is shown, and they are the groups of
            // the selected tab's account only.
            Shown += async (s, e) => await CarregarGrupos();
        }

        public async Task CarregarGrupos()
        {
            var webView = ContaSelecionada();
            // The list is cleared first, so it stays empty when no browser is open, and earlier
            // checks are lost on each reload.
            listGrupos.Items.Clear();
            if (webView != null)
                foreach (var grupo in await WPPHelperPort.getMyGroups(webView))
                    listGrupos.Items.Add(new ItemGrupo { Grupo = grupo });
        }

        public override async Task Executar()
        {
            var mensagens = Linhas();
            // Only the message list is checked here. If no groups are checked or no account is
            // connected, the loops below send nothing.
            if (mensagens.Length == 0)
            {
                MessageBox.Show(this, Strings.PrecisaDuasContas, Strings.Aviso);
                return;
            }
            var grupos = listGrupos.CheckedItems.Cast<ItemGrupo>().Select(i => i.Grupo).ToList();
            int n = 0;
            // Accounts form the outer loop and groups the inner one, and n keeps cycling through
            // the messages across both.
            foreach (var conta in Contas())
                foreach (var grupo in grupos)
                {
                    string mensagem = mensagens[n++ % mensagens.Length];
                    // The group's GroupId is the destination used for both the send and the
                    // history; the grid shows GroupName instead.
                    bool enviado = await WPPHelperPort.SendMessageFullGroupRT(conta.webview, grupo.GroupId, 0, mensagem);
                    Registrar(conta.Name, grupo.GroupId, enviado, conta.Name, grupo.GroupName, mensagem);
                    await Task.Delay(intervaloSegundos * 1000);
                }
        }

        /// <summary>
        /// The wrapper lets the CheckedListBox display GroupName through ToString while keeping the
        /// whole group model for Executar.
        /// </summary>
        public class ItemGrupo
        {
            public WAPI_GroupModel Grupo;
            public override string ToString() => Grupo.GroupName;
        }
    }

    /// <summary>Joins the selected account to each invite link, or shows why it could not.</summary>
    public class EntrarGrupos : FerramentaBase
    {
        public EntrarGrupos(WaSenderForm waSenderForm) : base(waSenderForm, Strings.EntrarGrupos, Strings.LinksUmPorLinha, "Link", "Resultado")
        {
        }

        public override async Task Executar()
        {
            // Only the selected tab's account joins the links.
            var webView = ContaSelecionada();
            if (webView == null)
            {
                MessageBox.Show(this, Strings.NenhumNavegadorAberto, Strings.Aviso);
                return;
            }
            foreach (var link in Linhas())
            {
                bool entrou = await WPPHelperPort.JoinGroupAsync(webView, link);
                // The reason is fetched only when the join fails, and it runs on the thread pool
                // through Task.Run. Its text goes into the Resultado column.
                string resultado = entrou ? Strings.Entrou : await Task.Run(() => WPPHelperPort.GroupJoinFaildReson(webView, link));
                gridResultado.Rows.Add(link, resultado);
                // Unlike Registrar, this stores the result text itself as the status, and it uses
                // the selected tab's text as the account.
                BDExclusaoRun.SalvarHistorico(Utils.waSenderBrowser.tabControl1.SelectedTab.Text, link, resultado);
            }
        }
    }

    /// <summary>Sends a message to numbers at a chosen time while the program runs, open or not.</summary>
    public class Agendamento : FerramentaBase
    {
        /// <summary>The scheduled sends of this session: due time, number, message, status.</summary>
        public static readonly List<string[]> pendentes = new List<string[]>();
        public readonly TextBox txtMensagem = new TextBox { Left = 12, Top = 440, Width = 460, Height = 60, Multiline = true, Name = "txtMensagem" };
        /// <summary>
        /// Each row added by Executar takes this picker's value as its due time.
        /// </summary>
        public readonly DateTimePicker dtpQuando = new DateTimePicker { Left = 260, Top = 152, Width = 210, Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy HH:mm", Name = "dtpQuando" };
        /// <summary>
        /// The timer is static, so it ticks once a second on the UI thread whether or not any
        /// window is open.
        /// </summary>
        private static readonly Timer timerAgendamento = new Timer { Interval = 1000 };

        public Agendamento(WaSenderForm waSenderForm) : base(waSenderForm, Strings.Agendamento, Strings.NumerosUmPorLinha, "Quando", "Número", "Mensagem", "Status")
        {
            ClientSize = new Size(484, 512);
            btnIniciar.Text = Strings.Agendar;
            var btnAlvos = new Button { Text = Strings.UsarAlvos, Left = 130, Top = 150, Width = 120, Height = 28 };
            // Fills the text box with column 0 of gridTargets, replacing the lines that were
            // there.
            btnAlvos.Click += (s, e) => txtTexto.Lines = waSenderForm.gridTargets.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value?.ToString()).ToArray();
            txtMensagem.Text = waSenderForm.getSelectedMessage();
            Controls.AddRange(new Control[] { btnAlvos, dtpQuando, new Label { Text = "Mensagem", Left = 12, Top = 420, AutoSize = true }, txtMensagem });
            // Only the first window attaches the handler and starts the timer. Later windows find
            // it already enabled, so EnviarVencidos is hooked up once.
            if (!timerAgendamento.Enabled)
            {
                timerAgendamento.Tick += async (s, e) => await EnviarVencidos();
                timerAgendamento.Start();
            }
            // Shows the entries that earlier windows scheduled as well.
            Mostrar();
        }

        public override Task Executar()
        {
            // Every non-blank line becomes its own entry, and all of them share the same due time
            // and message. The time is stored as text and parsed back in EnviarVencidos.
            foreach (var numero in Linhas())
                pendentes.Add(new[] { dtpQuando.Value.ToString("yyyy-MM-dd HH:mm:ss"), numero, txtMensagem.Text, Strings.Pendente });
            Mostrar();
            return Task.CompletedTask;
        }

        /// <summary>
        /// A tick that arrives while an earlier pass is still awaiting its sends returns at once,
        /// so no due item is picked up by two passes.
        /// </summary>
        private static bool enviando;

        public static async Task EnviarVencidos()
        {
            var webView = ContaSelecionada();
            if (enviando || webView == null)
                return;
            enviando = true;
            // ToList takes a snapshot, so entries added during the awaits do not disturb the loop.
            // Only Pendente items whose time has passed are sent, and setting their status
            // afterwards keeps them out of later passes.
            foreach (var item in pendentes.Where(p => p[3] == Strings.Pendente && DateTime.Parse(p[0]) <= DateTime.Now).ToList())
            {
                bool enviado = await WPPHelperPort.SendMessageFull(webView, item[1], 0, item[2]);
                item[3] = enviado ? Strings.Feito : Strings.NaoFoiFeito;
                BDExclusaoRun.SalvarHistorico(Utils.waSenderBrowser.tabControl1.SelectedTab.Text, item[1], item[3]);
            }
            enviando = false;
            // Every open scheduling window is refreshed, not only the one that created the
            // entries.
            foreach (var janela in Application.OpenForms.OfType<Agendamento>().ToList())
                janela.Mostrar();
        }

        private void Mostrar()
        {
            // The grid is rebuilt from pendentes each time. Each entry's four strings fill the
            // columns Quando, Número, Mensagem and Status in that order.
            gridResultado.Rows.Clear();
            foreach (var item in pendentes)
                gridResultado.Rows.Add(item);
        }
    }
}
