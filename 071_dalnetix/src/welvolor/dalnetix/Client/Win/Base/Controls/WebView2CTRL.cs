/*
 * User control hosting a WebView2 browser. Each navigation first awaits the shared
 * WebView2Initializer for the current data owner user, and the first successful run also attaches
 * a navigation-completed handler. Pages are loaded from an HTML string or a URI. Helpers run
 * script functions with JSON-encoded arguments and return the page body as text with its tags
 * stripped.
 */
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Client.Win.Base.Services;
using AppBaseUserControl = TelsaVio.Client.Win.Base.Services.AppBaseUserControl;
using TelsaVio.Client.Win.Base.Services;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System;

namespace welvolor.dalnetix.Client.Win.Base.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Threading.Tasks;
    using System.Runtime.InteropServices;

    public partial class WebView2CTRL : AppBaseUserControl
    {
        /// <summary>
        /// Last URI passed to NavigateToUri.
        /// </summary>
        private Uri _uri;
        /// <summary>
        /// Used to force a reload when the same URI is requested again.
        /// </summary>
        private Uri _blankUri = new Uri ("about:blank");
        /// <summary>
        /// Ensures the NavigationCompleted handler is attached only once.
        /// </summary>
        private bool _initialized;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Uri Uri { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string HTMLString { get; set; }


        /// <summary>
        /// Returns null until CoreWebView2 exists. The script result comes back JSON-encoded and is
        /// decoded to a plain string before stripping.
        /// </summary>
        public async Task<string> GetOuterHTML()
        {
            if (webBrowser == null || webBrowser.CoreWebView2 == null)
            {
                return null;
            }
            string htmlContent = await webBrowser.CoreWebView2.ExecuteScriptAsync("document.body.innerHTML");
            htmlContent = JsonConvert.DeserializeObject<string>(htmlContent);
            return StripHtml(htmlContent);
        }

        private string StripHtml(string source)
        {
          // Removes every <...> tag, then removes blank lines: "<p>a</p>\n \nb" becomes "a\nb".
          return Regex.Replace(Regex.Replace(source, @"<[^>]*>", string.Empty), @"^\s*$\n", string.Empty, RegexOptions.Multiline);
        }

        public WebView2CTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }
        private void InitializeComponents()
        {
            // Nothing else is set up yet, in design mode or otherwise.
            if (IsDesignMode)
            {
                return;
            }
        }

        /// <summary>
        /// Progress notifications are forwarded only while EnsureAsync runs. The session's data
        /// owner user must be loaded, since its id and name are passed on.
        /// </summary>
        private async Task InitializeWebBrowser()
        {
            WebView2Initializer.Instance.WebView2InitializationProgressChanged += InstanceOnWebView2InitializationProgressChanged;
            await WebView2Initializer.Instance.EnsureAsync(webBrowser, AppSession.Instance.DataOwnerUser.Values.Id, AppSession.Instance.DataOwnerUser.Values.UserName);
            // Only the first call attaches the handler.
            if (!_initialized)
            {
                InitializeInternal();
            }
            WebView2Initializer.Instance.WebView2InitializationProgressChanged -= InstanceOnWebView2InitializationProgressChanged;
        }

        private void InstanceOnWebView2InitializationProgressChanged(object sender, WebView2Initializer.WebView2InitializationProgressChangedEventArgs e)
        {

            WebView2InitializationNotification.Notify(e);
        }

        public void InitializeInternal()
        {
            webBrowser.NavigationCompleted += WebBrowser_NavigationCompleted;
            _initialized = true;
        }

        private void WebBrowser_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            Console.WriteLine("WebBrowser_NavigationCompleted");
        }

        [ComVisible(true)]
        public class JavascriptHandler
        {
            private WebView2CTRL WebView2CTRL;

            public JavascriptHandler(WebView2CTRL WebView2CTRL)
            {
                this.WebView2CTRL = WebView2CTRL;
            }
        }

        /// <summary>
        /// ("show", 1, "a") builds show(1, "a"); and no arguments build show();. The browser is not
        /// initialized here, so a navigation must have run first.
        /// </summary>
        public async Task<string> ExecuteScriptFunctionAsync(string functionName, params object[] parameters)
        {
            string script = functionName + "(";
            for (int i = 0; i < parameters.Length; i++)
            {
                script += JsonConvert.SerializeObject(parameters[i]);
                if (i < parameters.Length - 1)
                {
                    script += ", ";
                }
            }
            script += ");";
            return await webBrowser.ExecuteScriptAsync(script);
        }

        public async Task NavigateToString(string htmlString)
        {
            // Every navigation awaits initialization first.
            await InitializeWebBrowser();
            webBrowser.NavigateToString(htmlString);
        }

        public async Task NavigateToUri(Uri uri)
        {
            await InitializeWebBrowser();
            // Requesting the current URI again passes through about:blank, so the page is
            // requested again.
            if (webBrowser.Source == uri)
            {
                webBrowser.Source = _blankUri;
            }
            _uri = uri;
            webBrowser.Source = uri;
        }
    }
}
