/*
 * Binds the settings window to the session's configuration and shows it in the current language.
 * Loading copies the AppSettings into the controls, and the handlers write some edits back to
 * Session.Cfg straight away. SdhInit stays false until the first fill is done, so the
 * phone-initials preview is not rebuilt from half-filled controls. SetFilterPhoneInitial rebuilds
 * that preview whenever the phone format or the initials text changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sunny.UI;
using System.Linq;

namespace Obsalin
{
    public partial class FrmAutotraderCoUkSetting : UIEditForm
    {
        AppSession Session;
        /// <summary>
        /// False during construction and the first SetCfg on Load, because filling
        /// FilterPhoneInitial and PhoneFormat raises their change events before both values are in
        /// place.
        /// </summary>
        bool SdhInit = false;

        private System.ComponentModel.IContainer components;
        private UITabControl Tab1;
        private TabPage TabOptions;
        private TabPage TabFilters;
        private UITextBox FilterUrls;
        private UILabel LblFilterUrls;
        private UILabel LblSecond1;
        private UITextBox IntervalListMin;
        private UILabel LblIntervalList;
        private UILabel uiLabel11;
        private UITextBox IntervalListMax;
        private UILabel uiLabel7;
        private UITextBox IntervalNextPageMax;
        private UILabel LblSecond2;
        private UITextBox IntervalNextPageMin;
        private UILabel LblIntervalNextPage;
        private UILabel uiLabel1;
        private UITextBox IntervalDetailMax;
        private UILabel LblSecond3;
        private UITextBox IntervalDetailMin;
        private UILabel LblIntervalDetail;
        private UISymbolButton BtnReset;
        private UITextBox Password;
        private UILabel LblPassword;
        private UITextBox Username;
        private UILabel LblUsername;
        private UILabel LblLogin;
        private UILabel LblInterval;
        private UILabel LblOptions;
        private UICheckBox IsSaveOnlyHasPhone;
        private UILabel FilterPhoneInitialInfo;
        private UITextBox FilterPhoneInitial;
        private UILabel LblPhoneFormat;
        private UILabel LblFilterPhoneInitial;
        private UIComboBox PhoneFormat;

        public FrmAutotraderCoUkSetting(AppSession session)
        {
            components = null;
            InitializeComponent();
            Session = session;

            // Tab pages get the form's colour so they don't show a different background.
            TabOptions.BackColor = this.BackColor;
            TabFilters.BackColor = this.BackColor;

            // Registering the form in App.TranslateForms lets it be found later for translation;
            // it is also translated once right away.
            App.TranslateForms.Add(this); 
            TranslateForm();
        }
        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs even before SdhInit is set, so filling the combo box in SetCfg also writes the
            // format back to Session.Cfg.
            Session.Cfg.PhoneFormat = PhoneFormat.Text;
            if (SdhInit) SetFilterPhoneInitial();
        }

        
        private void FrmAutotraderCoUkSetting_Load(object sender , EventArgs e)
        {
            SetCfg(Session.Cfg);
            // Set after SetCfg so the preview is built once, from the loaded format and initials
            // together.
            SdhInit = true;
            SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // A freshly constructed AppSettings provides the defaults. By now SdhInit is true, so
            // the control updates fire the handlers here, and the format, initials and
            // save-only-with-phone flag also go to Session.Cfg.
            var cfg = new AppSettings();
            SetCfg(cfg);
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }
        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) SetFilterPhoneInitial();
        }
        public void SetCfg(AppSettings cfg)
        {
            Username.Text = cfg.Username;
            // Cleared first so that an empty stored password leaves the box empty rather than
            // keeping the previous text.
            Password.Text = "";

            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            // FindStringExact returns -1 when no item matches, which leaves the combo box with no
            // selection.
            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);

            if (string.IsNullOrEmpty(cfg.Password) is false)
            {
                // The password is stored encrypted and is decrypted only for display in the box.
                Password.Text = cfg.Password.DecryptRSA(Module1.SERT("", 674520251));
            }
            IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;          

            IntervalListMin.Text = cfg.IntervalListMin.ToString();
            IntervalListMax.Text = cfg.IntervalListMax.ToString();

            IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
            IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();

            IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
            IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();

            FilterUrls.Text = cfg.FilterUrls;
        }
        public void TranslateForm()
        {
            var CTs = BaseConfig<FormTranslation>.Current;

            this.Text = CTs.Options;

            TabOptions.Text = CTs.Options;
            TabFilters.Text = CTs.Filters;

            LblLogin.Text = CTs.Login;
            LblUsername.Text = CTs.Username;
            LblPassword.Text = CTs.Password;
            LblOptions.Text = CTs.Options;
            IsSaveOnlyHasPhone.Text = CTs.IsSaveOnlyHasPhone;
            LblInterval.Text = CTs.Interval;
            LblIntervalList.Text = CTs.GetDetail;
            LblIntervalNextPage.Text = CTs.NextPage;
            LblIntervalDetail.Text = CTs.GetDetail;
            LblSecond1.Text = CTs.Seconds;
            LblSecond2.Text = CTs.Seconds;
            LblSecond3.Text = CTs.Seconds;
            LblFilterUrls.Text = CTs.FilterBlockedUrls;
            BtnReset.Text = CTs.ResetDefault;
        }
        public void SetFilterPhoneInitial()
        {
            // Default preview text, kept when the format or the initials are empty or building the
            // list throws.
            string phone = Module1.SERT("", 2108546975), phoneFormat = "";
            try
            {
                // Removes a character from the user's text and writes the result back before
                // saving it, so the config always holds the cleaned value.
                FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace(Module1.SERT("ᡜ", 1885739131), "");

                Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;
                if (string.IsNullOrEmpty(PhoneFormat.Text) is false && string.IsNullOrEmpty(FilterPhoneInitial.Text) is false)
                {

                    // Takes only the part of the selected format text between two markers as the
                    // prefix for each entry.
                    phoneFormat = PhoneFormat.Text.GetBetween(Module1.SERT("賫", 1550945475), Module1.SERT("夀", 1924290857));
                    if (string.IsNullOrEmpty(FilterPhoneInitial.Text) is false)
                    {
                        string[] filter = FilterPhoneInitial.Text.Split(Module1.SERT("퀰", 800706571), StringSplitOptions.None);
                        List<string> list = new List<string>();
                        foreach (string initial in filter)
                        {
                            // Each entry is prefix + initial + suffix. With two initials separated
                            // by the split marker, the list gets two entries and they are joined
                            // into one line.
                            list.Add($"{phoneFormat}{initial}{Module1.SERT("㜜㜜", 754923364)}");
                        }

                        phone = string.Join(Module1.SERT("艅艉", 232555113), list);

                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the label below is still updated.
                App.Debug(Module1.SERT("╊╼╭╟╰╵╭╼╫╉╱╶╷╼═╷╰╭╰╸╵┣┹", 1710302489) + ex.Message, Module1.SERT("衠街街衊街", 331581477));
            }
            // Runs whether or not the build succeeded, adding the translated PhoneInitial caption
            // after the preview.
            FilterPhoneInitialInfo.Text = phone + Module1.SERT("礝礓", 107772211) + BaseConfig<FormTranslation>.Current.PhoneInitial;
        }

        protected override void Dispose(bool disposing)
        {
            // components is set to null in the constructor, so this check guards against disposing
            // a container that was never created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
