/*
 * Edits the session's AppSettings through a two-tab form: login, a save-only-with-phone option,
 * three min/max interval pairs in seconds, phone-prefix filters and blocked-URL filters. On load,
 * SetCfg fills the controls from Session.Cfg, then SdhInit is raised so that later phone-format or
 * prefix changes rebuild the preview label. Several change handlers write their value into
 * Session.Cfg at once. The OK handler copies every field back, turns the interval text into
 * integers and stamps Session.LastUpdate. Captions come from the current UiTextConfig, and the
 * form registers itself in App.TranslateForms.
 */
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Obsalin
{
    public partial class FrmIndonetworkCoIdSetting : UIEditForm
    {
        /// <summary>
        /// Shared session whose Cfg object is read and written directly by the handlers below.
        /// </summary>
        private AppSession Session;
        /// <summary>
        /// Stays false until Load has run SetCfg, so handlers fired while controls are first filled
        /// skip the preview rebuild.
        /// </summary>
        private bool SdhInit = false;
        private System.ComponentModel.IContainer components = null;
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

        /// <summary>
        /// Tab pages take the form's background color, and captions are applied once here after the
        /// form is added to App.TranslateForms.
        /// </summary>
        public FrmIndonetworkCoIdSetting(AppSession session)
        {
            InitializeComponent();

            Session = session;
            TabOptions.BackColor = this.BackColor;
            TabFilters.BackColor = this.BackColor;
            App.TranslateForms.Add(this);
            TranslateForm();
        }

        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The config is updated on every selection change, even during the initial fill.
            Session.Cfg.PhoneFormat = PhoneFormat.Text;
            if (SdhInit) SetFilterPhoneInitial();
        }

        /// <summary>
        /// Order matters: fill the controls first, then raise the flag, then build the preview once
        /// from the filled values.
        /// </summary>
        private void FrmIndonetworkCoIdSetting_Load(object sender, EventArgs e)
        {
            SetCfg(Session.Cfg);
            SdhInit = true;
            SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // A fresh AppSettings supplies the defaults; only the controls are refilled here, and
            // btnOK_Click copies them into Session.Cfg.
            var cfg = new AppSettings();
            SetCfg(cfg);
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Records how far the copy got (0 before any write, 2 after the phone fields, 3 once
            // credentials and numbers are copied), so a logged failure shows the phase.
            var step = 0;
            try
            {
                Session.Cfg.PhoneFormat = PhoneFormat.Text;
                Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;
                step = 2;
                // Each interval box whose text equals a fixed value is swapped for another value
                // before conversion, and FilterUrls loses its last character when it matches a
                // fixed one.
                if (IntervalListMin.Text == "뚪") IntervalListMin.Text = "\uE912";
                if (IntervalListMax.Text == "⭜") IntervalListMax.Text = "ﭚ";
                if (IntervalNextPageMin.Text == "菜") IntervalNextPageMin.Text = "랩";
                if (IntervalNextPageMax.Text == "弸") IntervalNextPageMax.Text = "̯";
                if (IntervalDetailMin.Text == "迱") IntervalDetailMin.Text = "쳭";
                if (IntervalDetailMax.Text == "퉬") IntervalDetailMax.Text = "\uEF95";
                if (FilterUrls.Text.Right(1) == "籝") FilterUrls.Text = FilterUrls.Text.Left(FilterUrls.Text.Length - 1);
                step = 3;
                Session.Cfg.Username = Username.Text;
                // The password is stored only in encrypted form; SetCfg decrypts it for display.
                Session.Cfg.Password = Password.Text.EncryptRSA("");
                Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
                // Convert.ToInt32 throws on non-numeric or out-of-range text; the remaining
                // assignments, including FilterUrls and LastUpdate, are then skipped while earlier
                // ones stay in Session.Cfg.
                Session.Cfg.IntervalListMin = Convert.ToInt32(IntervalListMin.Text);
                Session.Cfg.IntervalListMax = Convert.ToInt32(IntervalListMax.Text);
                Session.Cfg.IntervalNextPageMin = Convert.ToInt32(IntervalNextPageMin.Text);
                Session.Cfg.IntervalNextPageMax = Convert.ToInt32(IntervalNextPageMax.Text);
                Session.Cfg.IntervalDetailMin = Convert.ToInt32(IntervalDetailMin.Text);
                Session.Cfg.IntervalDetailMax = Convert.ToInt32(IntervalDetailMax.Text);
                Session.Cfg.FilterUrls = FilterUrls.Text;
                // Reached only when every field above converted and was assigned.
                Session.LastUpdate = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                // The failure is only logged with the step and message; no message is shown to the
                // user.
                App.Debug(string.Format("︹\uFE0B\uFE1C\uFE0F﹊︙\uFE0F\uFE1E\uFE1E\uFE03\uFE04\uFE0D﹊︙\uFE1E\uFE0F\uFE1A﹊︑﹚︗﹊﹐﹊︑﹛︗", step, ex.Message), "֡ֆ֎և");
            }
        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) SetFilterPhoneInitial();
        }
        /// <summary>
        /// Copies one config into the controls. FindStringExact returns -1 when the stored format
        /// is not in the list, which leaves no format selected.
        /// </summary>
        public void SetCfg(AppSettings cfg)
        {
            Username.Text = cfg.Username;
            // Cleared first so an empty stored password blanks the box instead of keeping earlier
            // text.
            Password.Text = "";
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);
            if (!string.IsNullOrEmpty(cfg.Password)) Password.Text = cfg.Password.DecryptRSA("");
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
            // The Options text serves as the window title, the first tab caption and a section
            // label.
            var CT = BaseConfig<UiTextConfig>.Current;
            Text = CT.Options;
            TabOptions.Text = CT.Options;
            TabFilters.Text = CT.Filters;
            LblLogin.Text = CT.Login;
            LblUsername.Text = CT.Username;
            LblPassword.Text = CT.Password;
            LblOptions.Text = CT.Options;
            IsSaveOnlyHasPhone.Text = CT.IsSaveOnlyHasPhone;
            LblInterval.Text = CT.Interval;
            LblIntervalList.Text = CT.GetList;
            LblIntervalNextPage.Text = CT.NextPage;
            LblIntervalDetail.Text = CT.GetDetail;
            LblSecond1.Text = CT.Seconds;
            LblSecond2.Text = CT.Seconds;
            LblSecond3.Text = CT.Seconds;
            LblFilterUrls.Text = CT.FilterBlockedUrls;
            BtnReset.Text = CT.ResetDefault;
        }

        /// <summary>
        /// Builds the preview label: strips a fixed character from the prefix text, saves it to
        /// config, takes the part of the format text between two markers, and makes one entry per
        /// separated prefix. For example, two prefixes give two entries of format plus prefix plus
        /// a fixed suffix, joined by a fixed separator.
        /// </summary>
        public void SetFilterPhoneInitial()
        {
            var info = "";
            try
            {
                FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace("㭔", "");
                Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;
                // With no format selected or no prefixes entered, info stays empty and only the
                // hint is shown.
                if (!string.IsNullOrEmpty(PhoneFormat.Text) && !string.IsNullOrEmpty(FilterPhoneInitial.Text))
                {
                    var format = PhoneFormat.Text.GetBetween("\uE735", "낗");
                    if (!string.IsNullOrEmpty(FilterPhoneInitial.Text))
                    {
                        var phones = FilterPhoneInitial.Text.Split("膱", StringSplitOptions.None);
                        var list = new List<string>();
                        foreach(var phone in phones)
                        {
                            list.Add(format + phone + "薞薞");
                        }
                        info = string.Join("႗ႛ", list);
                    }

                }
            }
            catch (Exception ex)
            {
                // Any error is logged, and the label still gets the hint with whatever info held.
                App.Debug(ex.Message, "日旒旒族旒");
            }

            // The localized PhoneInitial hint is always appended after the built list.
            FilterPhoneInitialInfo.Text = info + "纻纵" + BaseConfig<UiTextConfig>.Current.PhoneInitial;
        }

        /// <summary>
        /// Releases the designer container's components before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
