/*
 * Settings dialog that shows one AppSettings object and writes some edits straight back to the
 * session's shared Session.Cfg. On Load, SetCfg fills every control from Session.Cfg. SdhInit is
 * then set, and SetFilterPhoneInitial builds the preview label. Until SdhInit is true, the phone
 * handlers skip rebuilding the preview, so the controls SetCfg fills one by one never produce a
 * half-built preview. Reset feeds a fresh AppSettings through the same SetCfg path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Obsalin;
using Obsalin.Shared;
using Z.ExtensionMethods;

namespace Obsalin
{
    public partial class FrmIndonetworkCoIdSetting : Sunny.UI.UIEditForm
    {
        AppSession Session;
        /// <summary>
        /// Stays false until Load has run SetCfg, and gates the phone-preview rebuild in both phone
        /// handlers.
        /// </summary>
        private bool SdhInit = false;
        private IContainer components = null;
        private Sunny.UI.UITabControl Tab1;
        private TabPage TabOptions;
        private TabPage TabFilters;
        private Sunny.UI.UITextBox FilterUrls;
        private Sunny.UI.UILabel LblFilterUrls;
        private Sunny.UI.UILabel LblSecond1;
        private Sunny.UI.UITextBox IntervalListMin;
        private Sunny.UI.UILabel LblIntervalList;
        private Sunny.UI.UILabel uiLabel11;
        private Sunny.UI.UITextBox IntervalListMax;
        private Sunny.UI.UILabel uiLabel7;
        private Sunny.UI.UITextBox IntervalNextPageMax;
        private Sunny.UI.UILabel LblSecond2;
        private Sunny.UI.UITextBox IntervalNextPageMin;
        private Sunny.UI.UILabel LblIntervalNextPage;
        private Sunny.UI.UILabel uiLabel1;
        private Sunny.UI.UITextBox IntervalDetailMax;
        private Sunny.UI.UILabel LblSecond3;
        private Sunny.UI.UITextBox IntervalDetailMin;
        private Sunny.UI.UILabel LblIntervalDetail;
        private Sunny.UI.UISymbolButton BtnReset;
        private Sunny.UI.UITextBox Password;
        private Sunny.UI.UILabel LblPassword;
        private Sunny.UI.UITextBox Username;
        private Sunny.UI.UILabel LblUsername;
        private Sunny.UI.UILabel LblLogin;
        private Sunny.UI.UILabel LblInterval;
        private Sunny.UI.UILabel LblOptions;
        private Sunny.UI.UICheckBox IsSaveOnlyHasPhone;
        private Sunny.UI.UILabel FilterPhoneInitialInfo;
        private Sunny.UI.UITextBox FilterPhoneInitial;
        private Sunny.UI.UILabel LblPhoneFormat;
        private Sunny.UI.UILabel LblFilterPhoneInitial;
        private Sunny.UI.UIComboBox PhoneFormat;

        public FrmIndonetworkCoIdSetting(AppSession session)
        {
            InitializeComponent();
            Session = session;
            // Tab pages take the form's background colour so they match the dialog.
            TabOptions.BackColor = BackColor;
            TabFilters.BackColor = BackColor;
            // Registering in App.TranslateForms lets TranslateForm be called again when the
            // interface language changes.
            App.TranslateForms.Add(this);
            TranslateForm();
        }

        void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This runs even before SdhInit is set, so SetCfg selecting an entry also stores that
            // entry's text in Session.Cfg.
            Session.Cfg.PhoneFormat = PhoneFormat.Text;
            if (SdhInit) SetFilterPhoneInitial();
        }

        void FrmIndonetworkCoIdSetting_Load(object sender, EventArgs e)
        {
            SetCfg(Session.Cfg);
            // Set only after SetCfg, so the events SetCfg raises do not rebuild the preview early.
            // The preview is then built once on the next line.
            SdhInit = true;
            SetFilterPhoneInitial();
        }

        void BtnReset_Click(object sender, EventArgs e)
        {
            // A new AppSettings supplies the default values. Only the controls change directly,
            // but Session.Cfg fields that have change handlers follow through those handlers.
            var cfg = new AppSettings();
            SetCfg(cfg);
        }

        void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) SetFilterPhoneInitial();
        }

        public void SetCfg(AppSettings cfg)
        {
            Username.Text = cfg.Username;
            // Cleared first so an empty stored password leaves the box blank instead of showing an
            // older value.
            Password.Text = "";
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            // FindStringExact returns -1 when the stored format is not in the list, which leaves
            // no entry selected.
            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);
            // The stored password is decrypted with DecryptRSA using a key from Module1.SERT, and
            // only when one is present.
            if (string.IsNullOrEmpty(cfg.Password) == false) Password.Text = cfg.Password.DecryptRSA(Module1.SERT("ꞯꞺꞬꞽꞏ\uA7EF\uA7EDꞺ\uA7ECꞒꞷꞈꞗꞕ\uA7EF꞊Ɬꞷꞃꞕ", 969779163));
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
            // Every caption comes from the current UiTextConfig, so the labels follow whichever
            // language config is active.
            var t = Sunny.UI.BaseConfig<UiTextConfig>.Current;
            Text = t.Options;
            TabOptions.Text = t.Options;
            TabFilters.Text = t.Filters;
            LblLogin.Text = t.Login;
            LblUsername.Text = t.Username;
            LblPassword.Text = t.Password;
            LblOptions.Text = t.Options;
            IsSaveOnlyHasPhone.Text = t.IsSaveOnlyHasPhone;
            LblInterval.Text = t.Interval;
            LblIntervalList.Text = t.GetList;
            LblIntervalNextPage.Text = t.NextPage;
            LblIntervalDetail.Text = t.GetDetail;
            
            LblSecond1.Text = t.Seconds;
            LblSecond2.Text = t.Seconds;
            LblSecond3.Text = t.Seconds;
            LblFilterUrls.Text = t.FilterBlockedUrls;
            BtnReset.Text = t.ResetDefault;
        }
        public void SetFilterPhoneInitial()
        {
            var PhoneInitial = Module1.SERT("╆╛╟╕┕┕", 596190573);
            try
            {
                // Removes a fixed substring from the typed prefixes, then stores the cleaned text
                // in Session.Cfg.
                FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace(Module1.SERT("홏", 1266079336), "");
                Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;
                if (string.IsNullOrEmpty(PhoneFormat.Text) == false && string.IsNullOrEmpty(FilterPhoneInitial.Text) == false)
                {
                    // The prefix placed in front of each entry is the part of the phone format
                    // found between two markers.
                    var rplc_first = StringHelper.GetBetween(PhoneFormat.Text, Module1.SERT("ꜛ", 1243195187), Module1.SERT("珡", 1899787208));
                    if (string.IsNullOrEmpty(FilterPhoneInitial.Text) == false)
                    {
                        List<string> pns = new List<string>();
                        // Each entry is wrapped with the format prefix and a fixed suffix. For
                        // example, pieces "a" and "b" give rplc_first+"a"+suffix and
                        // rplc_first+"b"+suffix, and these are then joined with a fixed separator.
                        foreach (var pn in FilterPhoneInitial.Text.Split(Module1.SERT("㊾", 2050568837), StringSplitOptions.None))
                        {
                            pns.Add(rplc_first + pn + Module1.SERT("猝猝", 1578070885));
                        }
                        PhoneInitial = string.Join(Module1.SERT("とつ", 1574187076), pns);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the label below is still updated with the default
                // text.
                App.Debug(Module1.SERT("", 847208099) + ex.Message, Module1.SERT("阕阢阢阿阢", 992515664));
            }
            // The preview combines the built list with the translated phone-initial caption.
            FilterPhoneInitialInfo.Text = PhoneInitial + Module1.SERT("ٻٵ", 1887503957) + Sunny.UI.BaseConfig<UiTextConfig>.Current.PhoneInitial;
        }

        protected override void Dispose(bool disposing)
        {
            // The components container holds designer-created resources, so it is disposed before
            // the base form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
