/*
 * Stand-in for the host application's shared library (the program that loads this plug-in; not
 * served): only the members the plug-in calls. The host keeps the saved leads per list in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Sunny.UI;
using WebView2.DevTools.Dom;

namespace Obsalin.Shared
{
    public interface IPlugin2
    {
        string Name();
        FrmTemplate PluginForm();
        Task Start();
        void Stop();
        void ResetCount();
    }

    public class Account
    {
        public string Code { get; set; }
        public string Id { get; set; }
    }

    /// <summary>The host window that shows a plug-in's working form inside it.</summary>
    public class FrmTemplate : UIForm
    {
        public FrmTemplate(Account account, dynamic frmMenu, Form frmPlugin)
        {
            Text = account.Code + " " + account.Id;
            Size = new System.Drawing.Size(900, 600);
            frmPlugin.TopLevel = false;
            frmPlugin.FormBorderStyle = FormBorderStyle.None;
            frmPlugin.Dock = DockStyle.Fill;
            // No WebView2 runtime renders here, and the control paints through Windows calls that
            // Mono lacks: the stand-in keeps the plug-in's browsers hidden.
            foreach (var browser in frmPlugin.Controls.OfType<Microsoft.Web.WebView2.WinForms.WebView2>()) browser.Visible = false;
            Controls.Add(frmPlugin);
            frmPlugin.Show();
        }
    }

    public class FrmWithCallBack : UIForm { }

    public enum SaveResult { Ignored, Inserted, Updated }

    public static class App
    {
        public static readonly List<Form> TranslateForms = new List<Form>();
        public static readonly List<string> DebugLines = new List<string>();
        /// <summary>The host's lead lists: list name, then ExtId.</summary>
        public static readonly Dictionary<string, Dictionary<string, Lead>> Lists = new Dictionary<string, Dictionary<string, Lead>>();

        public static void Debug(string message, string type)
        {
            DebugLines.Add(type + ": " + message);
            Console.Error.WriteLine(type + ": " + message);
        }

        /// <summary>Inserts a new lead, updates a changed one, ignores one the list already holds as it is.</summary>
        public static SaveResult SaveLead(string list, Lead lead)
        {
            if (!Lists.TryGetValue(list, out var leads)) Lists[list] = leads = new Dictionary<string, Lead>();
            var result = !leads.TryGetValue(lead.ExtId, out var old) ? SaveResult.Inserted
                : typeof(Lead).GetProperties().All(p => Equals(p.GetValue(old), p.GetValue(lead))) ? SaveResult.Ignored : SaveResult.Updated;
            leads[lead.ExtId] = lead;
            return result;
        }
    }

    /// <summary>Every text the forms show, in plain English.</summary>
    public class UiTextConfig
    {
        public string Start { get; set; } = "Start";
        public string Stop { get; set; } = "Stop";
        public string PleaseLogin { get; set; } = "Please log in to the site first.";
        public string LinkNextPageNotFound { get; set; } = "Link to the next page not found.";
        public string LimitResults { get; set; } = "Result limit reached.";
        public string Options { get; set; } = "Options";
        public string Filters { get; set; } = "Filters";
        public string Login { get; set; } = "Login";
        public string Username { get; set; } = "Username";
        public string Password { get; set; } = "Password";
        public string IsSaveOnlyHasPhone { get; set; } = "Save only leads that have a phone";
        public string Interval { get; set; } = "Interval";
        public string GetList { get; set; } = "Get list";
        public string NextPage { get; set; } = "Next page";
        public string GetDetail { get; set; } = "Get detail";
        public string Seconds { get; set; } = "seconds";
        public string FilterBlockedUrls { get; set; } = "Blocked URLs, one a line";
        public string ResetDefault { get; set; } = "Reset to default";
        public string PhoneInitial { get; set; } = "Phone numbers must start with one of these";
    }

    public class Lead
    {
        public string ExtId { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public string Keyword { get; set; }
        public string Phone { get; set; }
        public string About { get; set; }
        public string Address { get; set; }
        public string Images { get; set; }
    }

    public class LeadTarget
    {
        public LeadTarget(string extId, string name, string url, string toolCode, string keyword)
        {
            ExtId = extId;
            Name = name;
            Url = url;
            ToolCode = toolCode;
            Keyword = keyword;
        }

        public string ExtId { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public string ToolCode { get; set; }
        public string Keyword { get; set; }
        public bool Done { get; set; }
    }

    public class Log
    {
        public DateTime Time { get; set; }
        public string Type { get; set; }
        public string Message { get; set; }
    }

    /// <summary>The host's grid of collected leads.</summary>
    public class LeadGrid : DataGridView
    {
        private List<Lead> datas = new List<Lead>();

        public List<Lead> Datas
        {
            get => datas;
            set
            {
                datas = value;
                DataSource = null;
                DataSource = value;
            }
        }
    }

    public class RandomGenerator
    {
        private static readonly Random Random = new Random();

        /// <summary>A whole number from min to max, both included.</summary>
        public int RandomNumber(int min, int max)
        {
            return Random.Next(min, max + 1);
        }
    }

    public static class WebView2Helper
    {
        /// <summary>The first element the xpath finds, or null where it finds none or fails.</summary>
        public static async Task<WebView2.DevTools.Dom.HtmlElement> FindElementSafe(WebView2DevToolsContext driver, string xpath, bool wait)
        {
            try
            {
                return wait ? await driver.WaitForXPathAsync(xpath, null) : (await driver.XPathAsync(xpath)).FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Would block these URLs in the WebView2 runtime; none runs here, so nothing is loaded to block.</summary>
        public static void InitFilterUrl(this Microsoft.Web.WebView2.WinForms.WebView2 browser, string[] urls, CoreWebView2WebResourceContext context)
        {
        }
    }

    public static class StringHelper
    {
        /// <summary>The text between the first start and the next end after it, or "" where either is missing.</summary>
        public static string GetBetween(this string text, string start, string end)
        {
            var from = text.IndexOf(start, StringComparison.Ordinal);
            if (from < 0) return "";
            from += start.Length;
            var to = text.IndexOf(end, from, StringComparison.Ordinal);
            return to < 0 ? "" : text.Substring(from, to - from);
        }
    }
}
