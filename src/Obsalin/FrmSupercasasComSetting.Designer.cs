// Designer part: makes the declared controls, lays them out in rows on the two tabs, wires events.
using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    partial class FrmSupercasasComSetting
    {
        private void InitializeComponent()
        {
            UILabel L(string text = "", int width = 150) => new UILabel { Text = text, Width = width };
            UITextBox T(int width = 50) => new UITextBox { Width = width };
            Tab1 = new UITabControl { Dock = DockStyle.Fill };
            TabOptions = new TabPage();
            TabFilters = new TabPage();
            FilterUrls = new UITextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
            LblFilterUrls = new UILabel { Dock = DockStyle.Top };
            TabFilters.Controls.Add(FilterUrls);
            TabFilters.Controls.Add(LblFilterUrls);
            int y = 10;
            void Row(params Control[] row)
            {
                int x = 10;
                foreach (var c in row) { c.Location = new Point(x, y); TabOptions.Controls.Add(c); x += c.Width + 6; }
                y += 30;
            }
            Row(LblLogin = L());
            Row(LblUsername = L(), Username = T(200));
            Row(LblPassword = L(), Password = T(200));
            Password.UseSystemPasswordChar = true;
            Row(LblOptions = L());
            Row(IsSaveOnlyHasPhone = new UICheckBox { Width = 350 });
            Row(LblPhoneFormat = L("Phone format"), PhoneFormat = new UIComboBox { Width = 200 });
            PhoneFormat.Items.AddRange(new object[] { "Dominican Republic (+1)", "Spain (+34)", "Mexico (+52)" });
            Row(LblFilterPhoneInitial = L("Phone initials"), FilterPhoneInitial = T(200));
            Row(FilterPhoneInitialInfo = L("", 400));
            Row(LblInterval = L());
            Row(LblIntervalList = L(), IntervalListMin = T(), uiLabel11 = L("-", 15), IntervalListMax = T(), LblSecond1 = L("", 80));
            Row(LblIntervalNextPage = L(), IntervalNextPageMin = T(), uiLabel7 = L("-", 15), IntervalNextPageMax = T(), LblSecond2 = L("", 80));
            Row(LblIntervalDetail = L(), IntervalDetailMin = T(), uiLabel1 = L("-", 15), IntervalDetailMax = T(), LblSecond3 = L("", 80));
            Row(BtnReset = new UISymbolButton { Width = 150 });
            Tab1.TabPages.AddRange(new[] { TabOptions, TabFilters });
            Controls.Add(Tab1);
            Tab1.BringToFront();
            ClientSize = new Size(520, 480);
            Load += FrmSupercasasComSetting_Load;
            btnOK.Click += btnOK_Click;
            BtnReset.Click += BtnReset_Click;
            IsSaveOnlyHasPhone.CheckedChanged += IsSaveOnlyHasPhone_CheckedChanged;
            PhoneFormat.SelectedIndexChanged += PhoneFormat_SelectedIndexChanged;
            FilterPhoneInitial.TextChanged += FilterPhoneInitial_TextChanged;
        }
    }
}
