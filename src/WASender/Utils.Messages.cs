/*
 * The open browser window, and the file picker that adds an attachment row to a message grid.
 */
using System.Windows.Forms;

namespace WASender;

public partial class Utils
{
    /// <summary>The open browser window; null until one opens.</summary>
    public static WaSenderBrowser waSenderBrowser;

    public static void selectFileForMessage(DataGridView dataGridView, string type)
    {
        string filter = type switch
        {
            StaticMethods.videoNote => "MP4|*.mp4",
            StaticMethods.audio => "Audio|*.ogg;*.mp3",
            StaticMethods.sticker => "Images|*.png;*.jpg;*.jpeg;*.webp",
            _ => "All|*.*"
        };
        using (var dialog = new OpenFileDialog { Filter = filter })
        {
            if (dialog.ShowDialog() == DialogResult.OK)
                dataGridView.Rows.Add(type, dialog.FileName, "", false);
        }
    }
}
