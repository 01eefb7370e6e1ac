/*
 * State shared by the program's routines.
 */
using System.Windows.Forms;

namespace WASender
{
    public static class RunVar
    {
        /// <summary>Toggles the picture's visibility; called from a timer it blinks.</summary>
        public static void PiscarPicture(PictureBox picture)
        {
            picture.Visible = !picture.Visible;
        }
    }
}
