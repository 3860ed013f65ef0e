using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    partial class FrmIndonetworkCoId
    {
        private System.ComponentModel.IContainer components;
        private UIComboBox Category;
        private NumericUpDown LimitResults;
        private UIComboBox SaveToList;
        private UISymbolButton BtnAddList;
        private UISymbolButton BtnRefreshList;
        private UISymbolButton BtnOtherOptions;
        private UISymbolButton BtnActions;
        private UISymbolButton BtnProses;
        private UISymbolButton BtnContinue;
        private UISymbolButton BtnExportToExcel;
        private UILabel Waiting;
        private ProgressBar Progres;
        private Microsoft.Web.WebView2.WinForms.WebView2 Browser;
        private LeadGrid Result;
        private Timer timerSaveSetting;
        private Timer timerSaveToDb;
        private Timer TimerWaiting;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
            bar.Controls.AddRange(new Control[]
            {
                Category = new UIComboBox { Name = "Category", Width = 200 },
                LimitResults = new NumericUpDown { Name = "LimitResults", Maximum = 100000, Width = 70 },
                SaveToList = new UIComboBox { Name = "SaveToList", Width = 150 },
                BtnAddList = new UISymbolButton { Name = "BtnAddList", Text = "+", Width = 30 },
                BtnRefreshList = new UISymbolButton { Name = "BtnRefreshList", Text = "Refresh", Width = 70 },
                BtnOtherOptions = new UISymbolButton { Name = "BtnOtherOptions", Text = "Options" },
                BtnActions = new UISymbolButton { Name = "BtnActions", Text = "Actions" },
                BtnProses = new UISymbolButton { Name = "BtnProses", Text = "Start" },
                BtnContinue = new UISymbolButton { Name = "BtnContinue", Text = "Continue", Visible = false },
                BtnExportToExcel = new UISymbolButton { Name = "BtnExportToExcel", Text = "Export", Visible = false },
                Waiting = new UILabel { Name = "Waiting", Text = "Please wait...", Visible = false },
                Progres = new ProgressBar { Name = "Progres", Width = 150, Visible = false },
            });
            Browser = new Microsoft.Web.WebView2.WinForms.WebView2 { Name = "Browser", Dock = DockStyle.Fill };
            Result = new LeadGrid { Name = "Result", Dock = DockStyle.Bottom, Height = 200 };
            timerSaveSetting = new Timer(components) { Interval = 60000 };
            timerSaveToDb = new Timer(components) { Interval = 10000 };
            TimerWaiting = new Timer(components) { Interval = 500 };

            Name = "FrmIndonetworkCoId";
            ClientSize = new System.Drawing.Size(900, 600);
            Controls.Add(Browser);
            Controls.Add(Result);
            Controls.Add(bar);
            Load += (s, e) => UpdateControlStates();
            FormClosing += (s, e) => StopScrape();
            BtnProses.Click += (s, e) => { if (Session.IsProcessing) StopScrape(); else Start(); };
            BtnContinue.Click += BtnContinue_Click;
            BtnOtherOptions.Click += BtnOtherOptions_Click;
            timerSaveSetting.Tick += (s, e) => SaveSession(false);
            timerSaveToDb.Tick += (s, e) => SaveToDb();
        }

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
