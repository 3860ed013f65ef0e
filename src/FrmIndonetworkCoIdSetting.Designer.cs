using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    partial class FrmIndonetworkCoIdSetting
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Tab1 = new UITabControl { Name = "Tab1", Dock = DockStyle.Fill };
            TabOptions = new TabPage { Name = "TabOptions" };
            TabFilters = new TabPage { Name = "TabFilters" };
            Tab1.TabPages.AddRange(new[] { TabOptions, TabFilters });

            Place(TabOptions, LblLogin = new UILabel(), "LblLogin", 10, 10, 200);
            Place(TabOptions, LblUsername = new UILabel(), "LblUsername", 20, 40, 120);
            Place(TabOptions, Username = new UITextBox(), "Username", 150, 40, 220);
            Place(TabOptions, LblPassword = new UILabel(), "LblPassword", 20, 70, 120);
            Place(TabOptions, Password = new UITextBox { UseSystemPasswordChar = true }, "Password", 150, 70, 220);

            Place(TabOptions, LblOptions = new UILabel(), "LblOptions", 10, 110, 200);
            Place(TabOptions, IsSaveOnlyHasPhone = new UICheckBox(), "IsSaveOnlyHasPhone", 20, 140, 350);
            Place(TabOptions, LblPhoneFormat = new UILabel { Text = "Phone format" }, "LblPhoneFormat", 20, 170, 120);
            Place(TabOptions, PhoneFormat = new UIComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, "PhoneFormat", 150, 170, 220);
            PhoneFormat.Items.Add(Module1.SERT("˫ˌˆˍˌˇˑˋ˃ʂʊʉʔʐʋ", 2099839650));
            Place(TabOptions, LblFilterPhoneInitial = new UILabel { Text = "Phone initials" }, "LblFilterPhoneInitial", 20, 200, 120);
            Place(TabOptions, FilterPhoneInitial = new UITextBox(), "FilterPhoneInitial", 150, 200, 220);
            Place(TabOptions, FilterPhoneInitialInfo = new UILabel(), "FilterPhoneInitialInfo", 150, 225, 400);

            Place(TabOptions, LblInterval = new UILabel(), "LblInterval", 10, 260, 200);
            Place(TabOptions, LblIntervalList = new UILabel(), "LblIntervalList", 20, 290, 120);
            Place(TabOptions, IntervalListMin = new UITextBox(), "IntervalListMin", 150, 290, 50);
            Place(TabOptions, uiLabel11 = new UILabel { Text = "-" }, "uiLabel11", 205, 290, 15);
            Place(TabOptions, IntervalListMax = new UITextBox(), "IntervalListMax", 225, 290, 50);
            Place(TabOptions, LblSecond1 = new UILabel(), "LblSecond1", 280, 290, 90);
            Place(TabOptions, LblIntervalNextPage = new UILabel(), "LblIntervalNextPage", 20, 320, 120);
            Place(TabOptions, IntervalNextPageMin = new UITextBox(), "IntervalNextPageMin", 150, 320, 50);
            Place(TabOptions, uiLabel7 = new UILabel { Text = "-" }, "uiLabel7", 205, 320, 15);
            Place(TabOptions, IntervalNextPageMax = new UITextBox(), "IntervalNextPageMax", 225, 320, 50);
            Place(TabOptions, LblSecond2 = new UILabel(), "LblSecond2", 280, 320, 90);
            Place(TabOptions, LblIntervalDetail = new UILabel(), "LblIntervalDetail", 20, 350, 120);
            Place(TabOptions, IntervalDetailMin = new UITextBox(), "IntervalDetailMin", 150, 350, 50);
            Place(TabOptions, uiLabel1 = new UILabel { Text = "-" }, "uiLabel1", 205, 350, 15);
            Place(TabOptions, IntervalDetailMax = new UITextBox(), "IntervalDetailMax", 225, 350, 50);
            Place(TabOptions, LblSecond3 = new UILabel(), "LblSecond3", 280, 350, 90);
            Place(TabOptions, BtnReset = new UISymbolButton(), "BtnReset", 20, 390, 150);

            Place(TabFilters, LblFilterUrls = new UILabel(), "LblFilterUrls", 10, 10, 360);
            Place(TabFilters, FilterUrls = new UITextBox { Multiline = true, Height = 300 }, "FilterUrls", 10, 40, 540);

            Name = "FrmIndonetworkCoIdSetting";
            ClientSize = new Size(580, 500);
            Controls.Add(Tab1);
            Tab1.BringToFront();
            Load += FrmIndonetworkCoIdSetting_Load;
            PhoneFormat.SelectedIndexChanged += PhoneFormat_SelectedIndexChanged;
            FilterPhoneInitial.TextChanged += FilterPhoneInitial_TextChanged;
            IsSaveOnlyHasPhone.CheckedChanged += IsSaveOnlyHasPhone_CheckedChanged;
            BtnReset.Click += BtnReset_Click;
            btnOK.Click += btnOK_Click;
        }

        private static void Place(Control parent, Control control, string name, int x, int y, int width)
        {
            control.Name = name;
            control.Location = new Point(x, y);
            control.Width = width;
            parent.Controls.Add(control);
        }
    }
}
