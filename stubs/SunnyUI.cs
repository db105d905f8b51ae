// Stand-in for the SunnyUI controls (no registry serves them): the ones the plug-in uses, plain WinForms.
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIEditForm : Form
    {
        protected Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };

        public UIEditForm() { Controls.Add(btnOK); AcceptButton = btnOK; }
    }

    public class UITabControl : TabControl { }
    public class UITextBox : TextBox { }
    public class UILabel : Label { }
    public class UISymbolButton : Button { }
    public class UICheckBox : CheckBox { }
    public class UIComboBox : ComboBox { public UIComboBox() { DropDownStyle = ComboBoxStyle.DropDownList; } }
}
