/*
 * Stand-in for the WebView2 browser and WebView2.DevTools.Dom (a renderer that needs Windows and Edge;
 * the DOM library is not served). Pages are loaded, http(s) through AngleSharp's loader and file: URLs
 * from disk, into an AngleSharp document that every query reads. It runs no script: a script gives
 * what a browser gives for a script that yields nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AngleSharp;
using AngleSharp.Dom;
using AngleSharp.Html.Parser;
using Microsoft.Web.WebView2.Core;
using WebView2Control = Microsoft.Web.WebView2.WinForms.WebView2;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        public IDocument Document { get; private set; } = new HtmlParser().ParseDocument("");

        /// <summary>Loads the page; one that can't be loaded gives an empty document.</summary>
        public async Task LoadAsync(string url)
        {
            IDocument document;
            try
            {
                var uri = new Uri(url);
                document = uri.IsFile
                    ? new HtmlParser().ParseDocument(File.ReadAllText(uri.LocalPath))
                    : await BrowsingContext.New(Configuration.Default.WithDefaultLoader()).OpenAsync(url);
            }
            catch (Exception)
            {
                document = new HtmlParser().ParseDocument("");
            }
            Document = document;
        }

        public void Navigate(string uri) => _ = LoadAsync(uri);

        public Task<string> ExecuteScriptAsync(string javaScript) => Task.FromResult("null");
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    /// <summary>The browser's view: it shows the address and title of the page, not the page.</summary>
    public class WebView2 : System.Windows.Forms.Label
    {
        public CoreWebView2 CoreWebView2 { get; } = new CoreWebView2();
    }
}

namespace WebView2.DevTools.Dom
{
    /// <summary>The page's DOM, as the browser holds it now.</summary>
    public class WebView2DevToolsContext
    {
        readonly CoreWebView2 core;

        public WebView2DevToolsContext(CoreWebView2 core)
        {
            this.core = core;
        }

        public Task<HtmlElement> QuerySelectorAsync(string selector) => Task.FromResult(HtmlElement.From(core.Document.QuerySelector(selector)));

        public Task<HtmlElement[]> QuerySelectorAllAsync(string selector) => Task.FromResult(HtmlElement.All(core.Document.QuerySelectorAll(selector)).ToArray());

        public Task<HtmlElement> GetDocumentNodeAsync() => Task.FromResult(HtmlElement.From(core.Document.DocumentElement));
    }

    /// <summary>A document parsed from the page's markup, apart from the browser.</summary>
    public class HtmlDocument
    {
        readonly IDocument document;

        public HtmlDocument(IDocument document)
        {
            this.document = document;
        }

        public HtmlElement QuerySelector(string selector, CancellationToken token) => HtmlElement.From(document.QuerySelector(selector));

        public HtmlElement[] QuerySelectorAll(string selector, CancellationToken token) => HtmlElement.All(document.QuerySelectorAll(selector)).ToArray();
    }

    public class HtmlElement
    {
        readonly IElement element;

        HtmlElement(IElement element)
        {
            this.element = element;
        }

        internal static HtmlElement From(IElement element) => element == null ? null : new HtmlElement(element);

        internal static IEnumerable<HtmlElement> All(IEnumerable<IElement> elements) => elements.Select(From);

        public string Html => element.InnerHtml;

        public string GetInnerHtml() => element.InnerHtml;

        public void SetInnerHtml(string html) => element.InnerHtml = html;

        public Task<string> GetInnerTextAsync() => Task.FromResult(element.TextContent);

        public Task<string> GetOuterTextAsync() => Task.FromResult(element.TextContent);

        public Task<string> GetTextContentAsync() => Task.FromResult(element.TextContent);

        public Task<List<HtmlElement>> GetElementsByClassName(string className) => Task.FromResult(All(element.GetElementsByClassName(className)).ToList());

        public Task<T> EvaluateFunctionAsync<T>(string script, params object[] args) => Task.FromResult(default(T));

        public Task EvaluateFunctionAsync(string script, params object[] args) => Task.CompletedTask;

        public Task ScrollIntoViewIfNeededAsync(object rect) => Task.CompletedTask;

        public Task<HtmlDocument> ParseDocumentAsync() => Task.FromResult(new HtmlDocument(new HtmlParser().ParseDocument(element.OuterHtml)));
    }

    public static class WebView2Extensions
    {
        public static WebView2DevToolsContext GetFrame(this WebView2Control webView) => new WebView2DevToolsContext(webView.CoreWebView2);

        public static Task<List<HtmlElement>> GetElementsByClassName(this WebView2Control webView, string className)
            => Task.FromResult(HtmlElement.All(webView.CoreWebView2.Document.GetElementsByClassName(className)).ToList());
    }
}
