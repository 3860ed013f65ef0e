/*
 * Drives a two-stage scrape of a business listing site inside a WebView2 browser. Start stores the
 * keyword and limit, locks the form, loads the listing page and runs the list-stage scrape.
 * GetDetail then fetches each pending target's JSON over HttpClient and turns it into a Lead. All
 * progress lives in one AppSession, read from and written to a per-account JSON file.
 * Session.IsProcessing is the flag the detail loop keeps checking, and ResetUiState or StopScrape
 * lower it. LastProcess marks an unfinished detail stage so UpdateControlStates can resume it, and
 * SaveToDb hands each new lead to the host list once.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using WebView2.DevTools.Dom;
using Microsoft.Web.WebView2.WinForms;
using Sunny.UI;
using System.Net.Http;
using System.Net.Http.Headers;
using AngleSharp;
using AngleSharp.Dom;
using Microsoft.Web.WebView2.Core;

using Newtonsoft.Json;

namespace Obsalin
{
    public partial class FrmIndonetworkCoId : FrmWithCallBack
    {
        /// <summary>
        /// Resumes an interrupted run: when LastProcess still holds the mark GetDetail sets, the
        /// form locks and the detail loop restarts over the targets not yet Done.
        /// </summary>
        private void UpdateControlStates()
        {
            BtnContinue.Visible = false;

            if (Session.LastProcess == Module1.SERT("⸮⸌⸝⸭⸌⸝⸈⸀⸅", 310914665))
            {
                LockControls();
                GetDetail();
            }

        }

        /// <summary>
        /// Enters the running state; setting IsProcessing true is what lets GetDetail's loop keep
        /// going, and BtnProses turns into the Stop button.
        /// </summary>
        private void LockControls()
        {
            Category.Enabled = false;
            LimitResults.Enabled = false;
            SaveToList.Enabled = false;
            BtnOtherOptions.Enabled = false;
            BtnActions.Enabled = false;

            Progres.Visible = true;
            BtnExportToExcel.Visible = false;
            // The detail stage does not scroll; Start lowers IsStopScroll again for the list stage.
            Session.IsProcessing = true;
            Session.IsStopScroll = true;
            BtnProses.Text = BaseConfig<UiTextConfig>.Current.Stop;
            BtnProses.Enabled = true;
            timerSaveSetting.Enabled = true;
            timerSaveToDb.Enabled = true;
        }

        private void HideWaitingIndicator()
        {
            TimerWaiting.Stop();
            Waiting.Visible = false;
        }

        /// <summary>
        /// FilterUrls holds several patterns in one string; they are split on the separator and
        /// applied to every resource kind, and an empty or null setting applies no filter.
        /// </summary>
        private void ApplyFilterUrls()
        {
            if (string.IsNullOrEmpty(Session.Cfg.FilterUrls) == false)
            {
                var filterUrl = Session.Cfg.FilterUrls.Split(Module1.SERT("謐", 1019054956), StringSplitOptions.None);
                Browser.InitFilterUrl(filterUrl, CoreWebView2WebResourceContext.All);
            }
        }

        /// <summary>
        /// Returns to idle; clearing IsProcessing makes a running GetDetail return at its next
        /// check, and the session is saved without a log entry.
        /// </summary>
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
            // With zero results the export button stays hidden.
            BtnExportToExcel.Visible = Result.Datas.Count > 0;

            timerSaveSetting.Enabled = false;
            timerSaveToDb.Enabled = false;

            Session.LastUpdate = DateTime.UtcNow;
            SaveSession(false);
        }

        private void StepProgressBar()
        {
            Progres.Value = Progres.Value + 1;
        }

        /// <summary>
        /// Static, so one client serves every detail request from every instance of this form.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();
        public readonly AppSession Session;
        private readonly string ToolCode;
        private readonly string SessionFile;
        /// <summary>
        /// Created on the first Start and reused on later runs through the ?? in Start.
        /// </summary>
        private WebView2DevToolsContext Driver;

        /// <summary>The site's listing page, from the host's setting IndonetworkSiteUrl.</summary>
        private static string SiteUrl => ConfigurationManager.AppSettings["IndonetworkSiteUrl"];

        public FrmIndonetworkCoId(Account account, dynamic frmMenu)
        {
            InitializeComponent();
            ToolCode = account.Code;
            // For code "ABC" and id 5 the session file is ABC_5.json beside the executable.
            SessionFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, account.Code + "_" + account.Id + ".json");
            // A saved session brings back earlier targets, results and logs; otherwise a fresh one
            // starts.
            Session = File.Exists(SessionFile)
                ? JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(SessionFile))
                : new AppSession(account.Code, account.Id, new AppSettings());
            Category.Text = Session.Category;
            LimitResults.Value = Session.TargetLimit;
            SaveToList.Items.AddRange(App.Lists.Keys.ToArray());
            // The result grid is pointed at the session's own result list.
            Result.Datas = Session.Results;
        }

        /// <summary>The list stage over the site's listing page, then the detail stage.</summary>
        public async Task Start()
        {
            Session.Category = Session.SearchKeyword = Category.Text;
            Session.TargetLimit = (int)LimitResults.Value;
            // Finished targets are pruned, but pending ones from an earlier run stay and are read
            // again in this run's detail stage.
            Session.Targets.RemoveAll(target => target.Done);
            LockControls();
            // LockControls raised the stop-scroll flag; the list stage needs it lowered.
            Session.IsStopScroll = false;
            Waiting.Visible = true;
            TimerWaiting.Start();
            ApplyFilterUrls();
            Driver = Driver ?? await Browser.CreateDevToolsContextAsync();
            Browser.Source = new Uri(SiteUrl);
            // Waits for the page body before hiding the waiting indicator and scraping.
            await WebView2Helper.FindElementSafe(Driver, "//body", true);
            HideWaitingIndicator();
            await IndonetworkScrape();
            // The detail stage runs only if the list stage was not stopped.
            if (Session.IsProcessing) await GetDetail();
        }

        /// <summary>Reads each target's detail into a lead. A stopped run keeps its mark, so it resumes when the form loads again.</summary>
        private async Task GetDetail()
        {
            // Set before the loop, so a stop or a closed form leaves the mark for resuming.
            Session.LastProcess = Module1.SERT("⸮⸌⸝⸭⸌⸝⸈⸀⸅", 310914665);
            // A snapshot of pending targets; with 3 pending the bar runs from 0 to 3.
            var targets = Session.Targets.Where(target => !target.Done).ToList();
            Progres.Maximum = targets.Count;
            Progres.Value = 0;
            foreach (var target in targets)
            {
                try
                {
                    // target.Url is resolved against SiteUrl, so a relative path lands on the
                    // site's host; only the response's data part is used.
                    var data = JsonConvert.DeserializeObject<IndonetworkUser>(await Http.GetStringAsync(new Uri(new Uri(SiteUrl), target.Url))).data;
                    // Checked after the await so a reply arriving after a stop is dropped and the
                    // target stays pending.
                    if (!Session.IsProcessing) return;
                    // With IsSaveOnlyHasPhone set, a lead without a phone is not saved, yet its
                    // target is still marked Done.
                    if (!Session.Cfg.IsSaveOnlyHasPhone || !string.IsNullOrEmpty(data.phone))
                    {
                        var address = data.showroom_address;
                        Session.Results.Add(new Lead
                        {
                            ExtId = target.ExtId,
                            Name = data.name,
                            Url = target.Url,
                            Keyword = target.Keyword,
                            Phone = data.phone,
                            About = data.about,
                            Address = address == null ? null : string.Join(", ", new[] { address.addressLine1, address.addressLine2, address.locality, address.city, address.state, address.Pincode }.Where(part => !string.IsNullOrEmpty(part))),
                            Images = data.images == null ? null : string.Join("\n", data.images.Select(image => image.url)),
                        });
                        Result.Datas = Session.Results;
                    }
                    // Reached only on success; a failed request skips this, so the target is
                    // retried in a later run.
                    target.Done = true;
                }
                catch (Exception ex)
                {
                    // A failure after a stop ends the loop without logging.
                    if (!Session.IsProcessing) return;
                    AddLog(string.Format("Detail of {0} failed: {1}", target.Url, ex.Message), Module1.SERT("⽷⽀⽀⽝⽀", 1062809394), true);
                }
                StepProgressBar();
                // The interval settings are in seconds; a drawn 3 waits 3000 ms.
                await Task.Delay(new RandomGenerator().RandomNumber(Session.Cfg.IntervalDetailMin, Session.Cfg.IntervalDetailMax) * 1000);
                if (!Session.IsProcessing) return;
            }
            // Cleared only after every target is handled; then leads are handed over and the form
            // resets.
            Session.LastProcess = "";
            SaveToDb();
            ResetUiState();
        }

        private async void BtnContinue_Click(object sender, EventArgs e)
        {
            BtnContinue.Visible = false;
            LockControls();
            await GetDetail();
        }

        /// <summary>Fills the site's login form with the saved username and password.</summary>
        private async Task<bool> AutoLogin()
        {
            if (string.IsNullOrEmpty(Session.Cfg.Username) || string.IsNullOrEmpty(Session.Cfg.Password)) return false;
            var form = await WebView2Helper.FindElementSafe(Driver, "//form[.//input[@type='password']]", true);
            if (form == null) return false;
            var user = (await form.XPathAsync(".//input[@type='text' or @type='email']")).FirstOrDefault();
            // First() cannot fail here, since the form was matched by having a password input.
            var password = (await form.XPathAsync(".//input[@type='password']")).First();
            var submit = (await form.XPathAsync(".//*[@type='submit']")).FirstOrDefault();
            if (user == null || submit == null) return false;
            await user.TypeAsync(Session.Cfg.Username);
            await password.TypeAsync(Session.Cfg.Password.DecryptRSA(""));
            await submit.ClickAsync(null);
            // The login went through when the page no longer asks for a password.
            return await WebView2Helper.FindElementSafe(Driver, "//input[@type='password']", true) == null;
        }

        /// <summary>
        /// Lowering IsProcessing through the reset is what ends a running detail loop.
        /// </summary>
        public void StopScrape()
        {
            ResetUiState();
        }

        public void AddLog(string message, string type, bool isShow)
        {
            // Logs live in the session, so they reach disk with the next SaveSession.
            Session.Logs.Add(new Log { Time = DateTime.Now, Type = type, Message = message });
            if (isShow) App.Debug(message, type);
        }

        public void SaveSession(bool isLog)
        {
            // Overwrites the whole file with the current session.
            File.WriteAllText(SessionFile, JsonConvert.SerializeObject(Session, Formatting.Indented));
            if (isLog) AddLog("Session saved.", "Info", true);
        }

        public void ResetCount()
        {
            Session.JmlInsert = 0;
            Session.JmlUpdate = 0;
            Session.JmlIgnored = 0;
        }

        /// <summary>Hands the leads not yet handed over to the host's list chosen in SaveToList.</summary>
        private void SaveToDb()
        {
            // ListIds remembers handed-over ExtIds, so calling this again skips leads already
            // sent.
            foreach (var lead in Session.Results.Where(lead => !Session.ListIds.Contains(lead.ExtId)).ToList())
            {
                var saved = App.SaveLead(SaveToList.Text, lead);
                if (saved == SaveResult.Inserted) Session.JmlInsert++;
                else if (saved == SaveResult.Updated) Session.JmlUpdate++;
                else Session.JmlIgnored++;
                Session.ListIds.Add(lead.ExtId);
            }
        }

        private void BtnOtherOptions_Click(object sender, EventArgs e)
        {
            using (var frm = new FrmIndonetworkCoIdSetting(Session))
            {
                // The dialog edits the session in place; it is saved, with a log entry, only on
                // OK.
                if (frm.ShowDialog(this) == DialogResult.OK) SaveSession(true);
            }
        }

    }
}
