/*
 * Stand-in for the MaterialSkin library (not served here): the forms, controls, dialog and
 * snackbar that the program calls, drawn as plain Windows Forms.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MaterialSkin.Controls
{
    /// <summary>
    /// Empty Form subclass in this stub, so none of MaterialSkin's own theming or drawing is
    /// applied.
    /// </summary>
    public class MaterialForm : Form
    {
    }

    public class MaterialCheckbox : CheckBox
    {
    }

    public class MaterialDialog : Form
    {
        public MaterialDialog(Form owner, string title, string text)
            : this(owner, title, text, "OK", false, "Cancel")
        {
        }

        public MaterialDialog(Form owner, string title, string text, string validationText, bool dismissVisible, string dismissText)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(420, 200);
            var label = new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(12) };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            var ok = new Button { Text = validationText, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = dismissText, DialogResult = DialogResult.Cancel, Visible = dismissVisible };
            panel.Controls.Add(ok);
            panel.Controls.Add(cancel);
            Controls.Add(label);
            Controls.Add(panel);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }

    public class MaterialSnackBar
    {
        public string Text { get; }

        /// <summary>
        /// actionText and showAction are ignored here, so no action button ever appears, unlike
        /// MaterialSkin, whose snackbar can show one.
        /// </summary>
        public MaterialSnackBar(string text, string actionText, bool showAction)
        {
            Text = text;
        }

        public void Show(Form form)
        {
            var label = new Label { Text = Text, AutoSize = false, Dock = DockStyle.Bottom, Height = 32, BackColor = Color.FromArgb(50, 50, 50), ForeColor = Color.White, TextAlign = ContentAlignment.MiddleCenter };
            form.Controls.Add(label);
            label.BringToFront();
            System.Threading.Timer timer = null;
            timer = new System.Threading.Timer(_ =>
            {
                timer.Dispose();
                if (!form.IsDisposed && form.IsHandleCreated)
                    form.BeginInvoke((Action)(() => { form.Controls.Remove(label); label.Dispose(); }));
            }, null, 3000, System.Threading.Timeout.Infinite);
        }
    }
}
