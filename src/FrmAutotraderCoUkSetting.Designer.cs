using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    partial class FrmAutotraderCoUkSetting
    {
        private void InitializeComponent()
        {
            this.Tab1 = new UITabControl { Dock = DockStyle.Fill };
            this.TabOptions = new TabPage();
            this.TabFilters = new TabPage();

            this.LblLogin = new UILabel { Location = new Point(20, 15), AutoSize = true };
            this.LblUsername = new UILabel { Location = new Point(20, 45), AutoSize = true };
            this.Username = new UITextBox { Location = new Point(180, 42), Width = 220 };
            this.LblPassword = new UILabel { Location = new Point(20, 75), AutoSize = true };
            this.Password = new UITextBox { Location = new Point(180, 72), Width = 220, UseSystemPasswordChar = true };
            this.LblOptions = new UILabel { Location = new Point(20, 110), AutoSize = true };
            this.IsSaveOnlyHasPhone = new UICheckBox { Location = new Point(20, 135), AutoSize = true };
            this.LblInterval = new UILabel { Location = new Point(20, 170), AutoSize = true };
            this.LblIntervalList = new UILabel { Location = new Point(20, 200), AutoSize = true };
            this.IntervalListMin = new UITextBox { Location = new Point(180, 197), Width = 50 };
            this.uiLabel11 = new UILabel { Location = new Point(235, 200), AutoSize = true, Text = "-" };
            this.IntervalListMax = new UITextBox { Location = new Point(250, 197), Width = 50 };
            this.LblSecond1 = new UILabel { Location = new Point(305, 200), AutoSize = true };
            this.LblIntervalNextPage = new UILabel { Location = new Point(20, 230), AutoSize = true };
            this.IntervalNextPageMin = new UITextBox { Location = new Point(180, 227), Width = 50 };
            this.uiLabel7 = new UILabel { Location = new Point(235, 230), AutoSize = true, Text = "-" };
            this.IntervalNextPageMax = new UITextBox { Location = new Point(250, 227), Width = 50 };
            this.LblSecond2 = new UILabel { Location = new Point(305, 230), AutoSize = true };
            this.LblIntervalDetail = new UILabel { Location = new Point(20, 260), AutoSize = true };
            this.IntervalDetailMin = new UITextBox { Location = new Point(180, 257), Width = 50 };
            this.uiLabel1 = new UILabel { Location = new Point(235, 260), AutoSize = true, Text = "-" };
            this.IntervalDetailMax = new UITextBox { Location = new Point(250, 257), Width = 50 };
            this.LblSecond3 = new UILabel { Location = new Point(305, 260), AutoSize = true };
            this.BtnReset = new UISymbolButton { Location = new Point(20, 295), AutoSize = true };

            this.LblPhoneFormat = new UILabel { Location = new Point(20, 15), AutoSize = true, Text = "Phone format" };
            this.PhoneFormat = new UIComboBox { Location = new Point(180, 12), Width = 250, DropDownStyle = ComboBoxStyle.DropDownList };
            this.PhoneFormat.Items.AddRange(new object[] { "+44 (United Kingdom)", "+62 (Indonesia)", "+1 (United States)" });
            this.LblFilterPhoneInitial = new UILabel { Location = new Point(20, 45), AutoSize = true, Text = "Phone initial filter" };
            this.FilterPhoneInitial = new UITextBox { Location = new Point(180, 42), Width = 250 };
            this.FilterPhoneInitialInfo = new UILabel { Location = new Point(180, 70), AutoSize = true };
            this.LblFilterUrls = new UILabel { Location = new Point(20, 100), AutoSize = true };
            this.FilterUrls = new UITextBox { Location = new Point(20, 125), Size = new Size(500, 150), Multiline = true };

            this.TabOptions.Controls.AddRange(new Control[] {
                this.LblLogin, this.LblUsername, this.Username, this.LblPassword, this.Password,
                this.LblOptions, this.IsSaveOnlyHasPhone, this.LblInterval,
                this.LblIntervalList, this.IntervalListMin, this.uiLabel11, this.IntervalListMax, this.LblSecond1,
                this.LblIntervalNextPage, this.IntervalNextPageMin, this.uiLabel7, this.IntervalNextPageMax, this.LblSecond2,
                this.LblIntervalDetail, this.IntervalDetailMin, this.uiLabel1, this.IntervalDetailMax, this.LblSecond3,
                this.BtnReset });
            this.TabFilters.Controls.AddRange(new Control[] {
                this.LblPhoneFormat, this.PhoneFormat, this.LblFilterPhoneInitial, this.FilterPhoneInitial,
                this.FilterPhoneInitialInfo, this.LblFilterUrls, this.FilterUrls });
            this.Tab1.TabPages.AddRange(new TabPage[] { this.TabOptions, this.TabFilters });

            this.PhoneFormat.SelectedIndexChanged += new System.EventHandler(this.PhoneFormat_SelectedIndexChanged);
            this.FilterPhoneInitial.TextChanged += new System.EventHandler(this.FilterPhoneInitial_TextChanged);
            this.IsSaveOnlyHasPhone.CheckedChanged += new System.EventHandler(this.IsSaveOnlyHasPhone_CheckedChanged);
            this.BtnReset.Click += new System.EventHandler(this.BtnReset_Click);
            this.Load += new System.EventHandler(this.FrmAutotraderCoUkSetting_Load);

            this.ClientSize = new Size(560, 420);
            this.Controls.Add(this.Tab1);
            this.Name = "FrmAutotraderCoUkSetting";
        }
    }
}
