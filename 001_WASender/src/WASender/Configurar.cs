/*
 * Shared helpers for the windows: dark grid colours and deleting a folder.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WASender
{
    public static class Configurar
    {
        public static void CorDaGradeParaDark(DataGridView grid)
        {
            grid.BackgroundColor = Color.FromArgb(45, 45, 48);
            grid.GridColor = Color.FromArgb(70, 70, 74);
            grid.DefaultCellStyle.BackColor = Color.FromArgb(60, 60, 64);
            grid.DefaultCellStyle.ForeColor = Color.White;
            grid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(30, 30, 30);
            grid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            grid.EnableHeadersVisualStyles = false;
        }

        public static void DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
                Directory.Delete(path, true);
        }
    }
}
