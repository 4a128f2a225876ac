/*
 * Builds small modal WinForms dialogs in code: a message with OK, an OK/Cancel confirmation, and a
 * one-line text entry. Each method creates a fresh 300 by 200 fixed-border form centred on its
 * parent, stacks its controls in a TableLayoutPanel, and blocks in ShowDialog until a button,
 * Enter, Escape or the close box ends it. Only the last two report back, as a DialogResult or as
 * the entered text.
 */
using System.Windows.Forms;

namespace Solrovio.Helper {
    public static class Prompt {
        public static void DialogPrompt(string text, string caption) {
            Form prompt = new Form();
            prompt.Width = 300;
            prompt.Height = 200;
            prompt.FormBorderStyle = FormBorderStyle.FixedDialog;
            prompt.Text = caption;
            prompt.StartPosition = FormStartPosition.CenterParent;

            // The label and the button go into the two rows that the 50 percent row styles split
            // evenly.
            TableLayoutPanel panel = new TableLayoutPanel{Dock = DockStyle.Fill};

            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));

            Label textLabel = new Label() {AutoSize = false, TextAlign = System.Drawing.ContentAlignment.MiddleCenter, Dock = DockStyle.Fill, Text = text};
            // Anchor None centres the button in its cell; its DialogResult ends the modal loop on
            // a click, and AcceptButton lets Enter do the same.
            Button okButton = new Button() {Anchor = AnchorStyles.None, Text = "OK", DialogResult = DialogResult.OK};
            panel.Controls.Add(textLabel);
            panel.Controls.Add(okButton);

            okButton.Click += (sender, e) => { prompt.Close(); };

            prompt.Controls.Add(panel);
            prompt.AcceptButton = okButton;
            prompt.MaximizeBox = prompt.MinimizeBox = false;
            // Blocks until closed; the result is discarded, so the caller only learns that the
            // user dismissed the message.
            prompt.ShowDialog();
        }

        public static DialogResult ConfirmPrompt(string text, string caption) {
            Form prompt = new Form();
            prompt.Width = 300;
            prompt.Height = 200;
            prompt.FormBorderStyle = FormBorderStyle.FixedDialog;
            prompt.Text = caption;
            prompt.StartPosition = FormStartPosition.CenterParent;

            TableLayoutPanel panel = new TableLayoutPanel { Dock = DockStyle.Fill };

            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));

            Label textLabel = new Label() { AutoSize = false, TextAlign = System.Drawing.ContentAlignment.MiddleCenter, Dock = DockStyle.Fill, Text = text };
            panel.Controls.Add(textLabel);

            // A nested two-column panel puts OK and Cancel side by side in one row of the outer
            // panel, each placed in an explicit cell.
            TableLayoutPanel panel2 = new TableLayoutPanel { Dock = DockStyle.Fill, GrowStyle = TableLayoutPanelGrowStyle.AddColumns };
            panel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            panel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));

            Button okButton = new Button() { Anchor = AnchorStyles.None, Text = "OK", DialogResult = DialogResult.OK };
            Button cancelButton = new Button() { Anchor = AnchorStyles.None, Text = "Cancel", DialogResult = DialogResult.Cancel};
            panel2.Controls.Add(okButton, 0, 0);
            panel2.Controls.Add(cancelButton, 1, 0);
            panel.Controls.Add(panel2);

            okButton.Click += (sender, e) => { prompt.Close(); };
            cancelButton.Click += (sender, e) => { prompt.Close(); };

            prompt.Controls.Add(panel);
            prompt.AcceptButton = okButton;
            // CancelButton maps Escape to Cancel; closing from the title bar also returns Cancel,
            // so only an OK click or Enter yields OK.
            prompt.CancelButton = cancelButton;
            prompt.MaximizeBox = prompt.MinimizeBox = false;
            return prompt.ShowDialog();
        }

        public static string TextBoxPrompt(string text, string caption) {
            Form prompt = new Form();
            prompt.Width = 300;
            prompt.Height = 200;
            prompt.FormBorderStyle = FormBorderStyle.FixedDialog;
            prompt.Text = caption;
            prompt.StartPosition = FormStartPosition.CenterParent;

            TableLayoutPanel panel = new TableLayoutPanel { Dock = DockStyle.Fill };

            // Three equal rows: the prompt label, the text box, then the button row.
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33f));
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33f));
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33f));

            Label textLabel = new Label() { AutoSize = false, TextAlign = System.Drawing.ContentAlignment.MiddleCenter, Dock = DockStyle.Fill, Text = text };
            panel.Controls.Add(textLabel);

            TextBox textBox = new TextBox() { Dock = DockStyle.Fill };
            panel.Controls.Add(textBox);

            TableLayoutPanel panel2 = new TableLayoutPanel { Dock = DockStyle.Fill, GrowStyle = TableLayoutPanelGrowStyle.AddColumns };
            panel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            panel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));

            Button okButton = new Button() { Anchor = AnchorStyles.None, Text = "OK", DialogResult = DialogResult.OK };
            Button cancelButton = new Button() { Anchor = AnchorStyles.None, Text = "Cancel", DialogResult = DialogResult.Cancel };
            panel2.Controls.Add(okButton, 0, 0);
            panel2.Controls.Add(cancelButton, 1, 0);
            panel.Controls.Add(panel2);

            okButton.Click += (sender, e) => { prompt.Close(); };
            cancelButton.Click += (sender, e) => { prompt.Close(); };

            prompt.Controls.Add(panel);
            prompt.AcceptButton = okButton;
            prompt.CancelButton = cancelButton;
            prompt.MaximizeBox = prompt.MinimizeBox = false;
            DialogResult dialogResult = prompt.ShowDialog();

            // Cancel, Escape or the close box all give an empty string, the same as confirming an
            // empty box, so callers cannot tell these cases apart.
            string result = "";

            if (dialogResult == DialogResult.OK) {
                result = textBox.Text;
            }

            return result;
        }
    }
}
