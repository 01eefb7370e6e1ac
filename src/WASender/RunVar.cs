/*
 * State shared by the program's routines.
 */
using System.Threading;
using System.Windows.Forms;

namespace WASender
{
    public static class RunVar
    {
        /// <summary>A sending run (campaign) is in progress.</summary>
        public static bool EstouFazendoCampanha;

        /// <summary>A routine is reading the accounts' own ids.</summary>
        public static bool EstouGetMyUserId;

        /// <summary>A routine is sending a message right now.</summary>
        public static volatile bool EstouEnviandoMsg;

        /// <summary>Waits while another routine is sending a message.</summary>
        public static void VerificarSeEstaEnviandoMsgEmOutraRotina()
        {
            while (EstouEnviandoMsg)
                Thread.Sleep(100);
        }

        /// <summary>Toggles the picture's visibility; called from a timer it blinks.</summary>
        public static void PiscarPicture(PictureBox picture)
        {
            picture.Visible = !picture.Visible;
        }
    }
}
