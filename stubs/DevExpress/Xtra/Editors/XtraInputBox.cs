// Stands in for DevExpress (DevExpress.XtraEditors.XtraInputBox): asks the user for one line of text.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public static class XtraInputBox
    {
        /// <summary>Shows a prompt with a text box holding <paramref name="defaultResponse"/>; returns the text, or "" when cancelled.</summary>
        public static string Show(string prompt, string title, string defaultResponse)
        {
            using (var form = new Form { Text = title, Width = 400, Height = 150, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
            {
                var label = new Label { Text = prompt, Left = 10, Top = 10, Width = 360 };
                var text = new TextBox { Text = defaultResponse, Left = 10, Top = 35, Width = 360 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 210, Top = 70 };
                var cancel = new Button { Text = "Anuluj", DialogResult = DialogResult.Cancel, Left = 295, Top = 70 };
                form.Controls.AddRange(new Control[] { label, text, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK ? text.Text : string.Empty;
            }
        }
    }
}
