/*
 * Stand-in for the Sunny.UI control library (not served for this build): its forms and controls as
 * plain Windows Forms ones, with the members the plug-in calls.
 */
using System;
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIForm : Form
    {
        public void ShowSuccessDialog(string message, bool showMask) => MessageBox.Show(this, message, Text);
    }

    /// <summary>A dialog with OK and Cancel buttons at its foot.</summary>
    public class UIEditForm : UIForm
    {
        readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };

        public UIEditForm()
        {
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        protected override void OnLoad(EventArgs e)
        {
            buttons.SendToBack();
            base.OnLoad(e);
        }
    }

    public class UITabControl : TabControl { }
    public class UITextBox : TextBox { }
    public class UILabel : Label { }
    public class UISymbolButton : Button { }
    public class UICheckBox : CheckBox { }
    public class UIComboBox : ComboBox { }
}
