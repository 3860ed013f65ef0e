/*
 * Stand-in for WebView2.DevTools.Dom (not served here, and no WebView2 runtime renders here): the
 * DOM calls this plug-in makes, over the page the browser was sent to (its Source), fetched over
 * HTTP and queried with HtmlAgilityPack. It runs no JavaScript: a script other than reading
 * textContent, innerText, href or value, or click(), throws instead of answering.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using HtmlAgilityPack;

namespace WebView2.DevTools.Dom
{
    public static class WebView2DevToolsExtensions
    {
        public static Task<WebView2DevToolsContext> CreateDevToolsContextAsync(this Microsoft.Web.WebView2.WinForms.WebView2 browser)
        {
            return Task.FromResult(new WebView2DevToolsContext(browser));
        }
    }

    public class WebView2DevToolsContext
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly Microsoft.Web.WebView2.WinForms.WebView2 browser;
        private Uri loaded;
        private HtmlDocument document;

        public WebView2DevToolsContext(Microsoft.Web.WebView2.WinForms.WebView2 browser)
        {
            this.browser = browser;
        }

        internal Uri Url()
        {
            return browser.Source;
        }

        internal void Navigate(Uri url)
        {
            browser.Source = url;
        }

        internal async Task<HtmlElement[]> Select(HtmlNode node, string xpath)
        {
            if (node == null)
            {
                // Queries run against a copy of the page fetched once per URL and reused until
                // Source changes, so TypeAsync edits persist on it; the real library queries the
                // page as the browser currently shows it.
                if (loaded != browser.Source)
                {
                    document = new HtmlDocument();
                    document.LoadHtml(await Http.GetStringAsync(browser.Source));
                    loaded = browser.Source;
                }
                node = document.DocumentNode;
            }
            var nodes = node.SelectNodes(xpath);
            return nodes == null ? new HtmlElement[0] : nodes.Select(n => new HtmlElement(this, n)).ToArray();
        }

        public async Task<HtmlElement> WaitForXPathAsync(string xpath, object options = null)
        {
            // The page does not change by itself, so there is nothing to wait for.
            return (await Select(null, xpath)).FirstOrDefault();
        }

        public Task<HtmlElement[]> XPathAsync(string xpath)
        {
            return Select(null, xpath);
        }
    }

    public class Element
    {
        protected readonly WebView2DevToolsContext Context;
        protected readonly HtmlNode Node;

        internal Element(WebView2DevToolsContext context, HtmlNode node)
        {
            Context = context;
            Node = node;
        }

        public Task<HtmlElement[]> XPathAsync(string xpath)
        {
            return Context.Select(Node, xpath);
        }

        public async Task EvaluateFunctionAsync(string script, params object[] args)
        {
            await EvaluateFunctionAsync<object>(script, args);
        }

        public async Task<T> EvaluateFunctionAsync<T>(string script, params object[] args)
        {
            var match = Regex.Match(script ?? "", @"^\s*\(?\s*(\w+)\s*\)?\s*=>\s*\1\.(textContent|innerText|href|value|click\(\))\s*;?\s*$");
            switch (match.Success ? match.Groups[2].Value : null)
            {
                case "textContent":
                case "innerText":
                    return (T)(object)HtmlEntity.DeEntitize(Node.InnerText).Trim();
                case "href":
                    return (T)(object)new Uri(Context.Url(), Node.GetAttributeValue("href", "")).ToString();
                case "value":
                    return (T)(object)Node.GetAttributeValue("value", "");
                case "click()":
                    await ((HtmlElement)this).ClickAsync();
                    return default(T);
                default:
                    throw new NotSupportedException("This DOM stand-in cannot run the script: " + script);
            }
        }
    }

    public class HtmlElement : Element
    {
        internal HtmlElement(WebView2DevToolsContext context, HtmlNode node) : base(context, node) { }

        /// <summary>
        /// Only appends the text to the parsed node's value attribute, which a later form
        /// ClickAsync then sends; the real library types key presses into the live page.
        /// </summary>
        public Task TypeAsync(string text)
        {
            Node.SetAttributeValue("value", (Node.GetAttributeValue("value", "") ?? "") + text);
            return Task.CompletedTask;
        }

        /// <summary>A link goes to its href; anything in a form sends the form's fields by GET.</summary>
        public Task ClickAsync(object options = null)
        {
            var form = Node.AncestorsAndSelf("form").FirstOrDefault();
            if (Node.Name == "a" || form == null)
            {
                if (Node.Attributes["href"] != null) Context.Navigate(new Uri(Context.Url(), Node.GetAttributeValue("href", "")));
                return Task.CompletedTask;
            }
            var fields = form.Descendants("input").Where(i => i.GetAttributeValue("name", "") != "")
                .Select(i => Uri.EscapeDataString(i.GetAttributeValue("name", "")) + "=" + Uri.EscapeDataString(i.GetAttributeValue("value", "")));
            Context.Navigate(new Uri(Context.Url(), form.GetAttributeValue("action", "") + "?" + string.Join("&", fields)));
            return Task.CompletedTask;
        }
    }
}
