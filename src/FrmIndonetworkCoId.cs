using System;
using System.Linq;
using Microsoft.Web.WebView2.WinForms;
using Sunny.UI;
using System.Net.Http;
using System.Net.Http.Headers;
using AngleSharp;
using AngleSharp.Dom;
using Microsoft.Web.WebView2.Core;

using Newtonsoft.Json;

using Serenity.Services;

namespace Obsalin
{
    public partial class FrmIndonetworkCoId : FrmWithCallBack
    {
        private void UpdateControlStates()
        {
            BtnContinue.Visible = false;

            // When the saved session's last process matches this stage, the form resumes the
            // detail stage straight away; otherwise only the continue button is hidden.
            if (Session.LastProcess == Module1.SERT("⸮⸌⸝⸭⸌⸝⸈⸀⸅", 310914665))
            {
                Category.Enabled = false;
                LimitResults.Enabled = false;
                SaveToList.Enabled = false;
                BtnOtherOptions.Enabled = false;
                BtnActions.Enabled = false;

                Progres.Visible = true;
                BtnExportToExcel.Visible = false;
                // This path skips scrolling, so only the processing flag is raised.
                Session.IsProcessing = true;
                Session.IsStopScroll = true;
                BtnProses.Text = BaseConfig<UiTextConfig>.Current.Stop;
                BtnProses.Enabled = true;
                // These timers run only while collecting; ResetUiState turns them off again.
                timerSaveSetting.Enabled = true;
                timerSaveToDb.Enabled = true;

                // Called last so the controls are locked before detail collection starts.
                GetDetail();
            }

        }

        private void HideWaitingIndicator()
        {
            TimerWaiting.Stop();
            Waiting.Visible = false;
        }

        private void ApplyFilterUrls()
        {
            if (string.IsNullOrEmpty(Session.Cfg.FilterUrls) == false)
            {
                // Empty entries are kept because StringSplitOptions.None is used.
                var filterUrl = Session.Cfg.FilterUrls.Split(Module1.SERT("謐", 1019054956), StringSplitOptions.None);
                Browser.InitFilterUrl(filterUrl, CoreWebView2WebResourceContext.All);
            }
        }

        private void ResetUiState()
        {
            Session.IsStopScroll = true;
            Session.IsProcessing = false;
            Category.Enabled = true;

            LimitResults.Enabled = true;
            SaveToList.Enabled = true;

            BtnAddList.Enabled = true;
            BtnRefreshList.Enabled = true;
            BtnOtherOptions.Enabled = true;
            BtnActions.Enabled = true;

            BtnProses.Text = BaseConfig<UiTextConfig>.Current.Start;
            BtnProses.Enabled = true;
            Progres.Visible = false;
            BtnExportToExcel.Visible = Result.Datas.Count > 0;

            timerSaveSetting.Enabled = false;
            timerSaveToDb.Enabled = false;

            // Stamped before saving so the stored session records when the run ended.
            Session.LastUpdate = DateTime.Now;
            SaveSession(false);
        }

        private void StepProgressBar()
        {
            Progres.Value = Progres.Value + 1;
        }
        
    }
}
