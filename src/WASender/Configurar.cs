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
        /// <summary>
        /// A dark background with cells and headers light enough for the black text that the
        /// windows' CellPainting handlers give every cell, headers included.
        /// </summary>
        public static void CorDaGradeParaDark(DataGridView grid)
        {
            grid.BackgroundColor = Color.FromArgb(45, 45, 48);
            grid.GridColor = Color.FromArgb(70, 70, 74);
            grid.DefaultCellStyle.BackColor = Color.FromArgb(175, 175, 180);
            grid.DefaultCellStyle.ForeColor = Color.Black;
            grid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(140, 140, 146);
            grid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Black;
            grid.EnableHeadersVisualStyles = false;
        }

        public static void DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
                Directory.Delete(path, true);
        }
    }
}
