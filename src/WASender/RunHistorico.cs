/*
 * The run history window: the recorded sends, newest first.
 */
using System.Windows.Forms;
using WASender.zBD;

namespace WASender
{
    /// <summary>
    /// Shows the recorded sends in a read-only grid that is filled once, when the window is built,
    /// so sends saved later appear only in a newly opened window.
    /// </summary>
    public class RunHistorico : Form
    {
        /// <summary>
        /// With AllowUserToAddRows off, no empty entry row shows below the history.
        /// </summary>
        public DataGridView gridHistorico = new DataGridView { Dock = DockStyle.Fill, Name = "gridHistorico", AllowUserToAddRows = false, ReadOnly = true, RowHeadersVisible = false };

        public RunHistorico(WaSenderForm waSenderForm)
        {
            Text = "Histórico";
            Size = new System.Drawing.Size(640, 400);
            StartPosition = FormStartPosition.CenterParent;
            gridHistorico.Columns.Add("Data", "Data");
            gridHistorico.Columns.Add("Conta", "Conta");
            gridHistorico.Columns.Add("Destino", "Grupo ou número");
            gridHistorico.Columns.Add("Status", "Status");
            // Rows.Add fills cells by position, so each entry's values must follow the column
            // order above: date, account, target, status.
            foreach (var linha in BDExclusaoRun.ListarHistorico())
                gridHistorico.Rows.Add(linha);
            Controls.Add(gridHistorico);
        }
    }
}
