/*
 * The small dialogs of the main window: a contact card (RunVcard), a location (AddLocation) and
 * the version window (Versao).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WASender
{
    /// <summary>A dialog of labelled text boxes with OK and Cancel.</summary>
    public class FieldsDialog : Form
    {
        /// <summary>
        /// One box per label, in the order the labels are given; subclasses read the boxes by
        /// index.
        /// </summary>
        protected readonly TextBox[] fields;

        public FieldsDialog(string title, params string[] labels)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // Each field takes 30 pixels plus 50 for the buttons. AddLocation's five labels give a
            // height of 200.
            ClientSize = new Size(380, 30 * labels.Length + 50);
            fields = new TextBox[labels.Length];
            for (int i = 0; i < labels.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Left = 10, Top = 13 + 30 * i, Width = 100 });
                // Row i sits at Top 10 + 30i. Its label sits 3 pixels lower so the text lines up
                // with the box.
                fields[i] = new TextBox { Left = 115, Top = 10 + 30 * i, Width = 255, Name = "txt" + i };
                Controls.Add(fields[i]);
            }
            // The buttons sit below the last row; with 2 labels, that is Top 75.
            var ok = new Button { Text = Strings.OK, Left = 214, Top = 30 * labels.Length + 15, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = Strings.Cancel, Left = 295, Top = ok.Top, DialogResult = DialogResult.Cancel };
            // Confirm runs in the Click handler, before the dialog closes with OK. Enter also
            // reaches it through AcceptButton, while Cancel and Escape never call it.
            ok.Click += (s, e) => Confirm();
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The base does nothing; subclasses pass the box contents to the main window.
        /// </summary>
        protected virtual void Confirm()
        {
        }
    }

    public class RunVcard : FieldsDialog
    {
        private readonly WaSenderForm waSenderForm;

        public RunVcard(WaSenderForm waSenderForm) : base(Strings.AnexarContato, "Nome", "Número")
        {
            this.waSenderForm = waSenderForm;
        }

        protected override void Confirm()
        {
            // Index 0 is the name and index 1 the number, matching the label order, and both are
            // trimmed.
            waSenderForm.receiveContactMessage(fields[0].Text.Trim(), fields[1].Text.Trim());
        }
    }

    public class AddLocation : FieldsDialog
    {
        private readonly WaSenderForm waSenderForm;

        public AddLocation(WaSenderForm waSenderForm) : base(Strings.Localizacao, "Latitude", "Longitude", "Nome", "Endereço", "URL")
        {
            this.waSenderForm = waSenderForm;
        }

        protected override void Confirm()
        {
            // All five values pass as trimmed text in label order; latitude and longitude are not
            // checked as numbers here.
            waSenderForm.RecievLocationData(fields[0].Text.Trim(), fields[1].Text.Trim(), fields[2].Text.Trim(), fields[3].Text.Trim(), fields[4].Text.Trim());
        }
    }

    public class Versao : Form
    {
        public Versao(string codigoLicenca)
        {
            Text = Config.AppName;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 110);
            Controls.Add(new Label { Name = "lblVersao", Text = Config.AppName + " " + Config.AppVersion, Left = 12, Top = 15, Width = 290 });
            Controls.Add(new Label { Name = "lblLicenca", Text = "Licença: " + codigoLicenca, Left = 12, Top = 42, Width = 290 });
            var ok = new Button { Text = Strings.OK, Left = 230, Top = 72, DialogResult = DialogResult.OK };
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
