/*
 * The start: checks the licence file; without a valid licence asks for a licence key and client
 * name and activates it. Only a valid licence opens the program.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FentaVia.Classes;

namespace WASender
{
    /// <summary>
    /// Set once in Main before the main window opens; the version window can show it.
    /// </summary>
    public static class ActivateVar
    {
        public static string codigoLicenca;
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Only the presence of the key "LicencaValida" decides whether the licence is valid;
            // its value is read only for the code.
            var licResult = LicenseControl.CheckLicenseFile();
            if (!licResult.ContainsKey("LicencaValida"))
            {
                using (var activation = new ActivationForm())
                {
                    // Closing the activation dialog without OK ends the program.
                    if (activation.ShowDialog() != DialogResult.OK)
                        return;
                    licResult = LicenseControl.CheckLicense(activation.LicenseKey, activation.ClientName);
                }
                // A failed activation also ends the program, with no message shown here.
                if (!licResult.ContainsKey("LicencaValida"))
                    return;
            }

            // The licence message is "answer|code|product" (MethodoInfo.IPEndPointer).
            ActivateVar.codigoLicenca = licResult["LicencaValida"].ToString().Split('|')[1];
            var validator = TimedLicenseValidator.Instance;
            // Updates are checked before the main window opens; Application.Run then blocks until
            // that window closes.
            UpdateConfig.CheckForUpdates();
            Application.Run(new WaSenderForm());
        }
    }

    public class ActivationForm : Form
    {
        private readonly TextBox txtKey = new TextBox { Left = 120, Top = 15, Width = 240 };
        private readonly TextBox txtName = new TextBox { Left = 120, Top = 45, Width = 240 };

        /// <summary>
        /// Both values are trimmed. The dialog does not check whether the boxes are empty, so empty
        /// text still reaches CheckLicense.
        /// </summary>
        public string LicenseKey => txtKey.Text.Trim();
        public string ClientName => txtName.Text.Trim();

        public ActivationForm()
        {
            Text = "Ativação";
            ClientSize = new System.Drawing.Size(380, 120);
            StartPosition = FormStartPosition.CenterScreen;
            // The buttons' DialogResult closes the dialog and becomes what ShowDialog returns in
            // Main.
            var ok = new Button { Text = "Ativar", Left = 200, Top = 80, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancelar", Left = 285, Top = 80, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { new Label { Text = "Licença", Left = 10, Top = 18 }, txtKey, new Label { Text = "Cliente", Left = 10, Top = 48 }, txtName, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
