/*
 * Hosts a WebView2 browser that shows a signing page and turns its outcome into one event.
 * NavigateToUri first runs InitializeWebBrowser, which readies the browser runtime for the data
 * owner user, forwards its progress to a notification and then attaches the navigation and message
 * handlers. Both handlers pull a status out of what the page does: the query of a navigation
 * target, or a posted JSON message. They pass it to Report, which raises OnDigisignEventHandler at
 * most once between two NavigateToUri calls.
 */
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Web;
using dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Client.Win.Base.Services;
using AppBaseUserControl = TelsaVio.Client.Win.Base.Services.AppBaseUserControl;
using TelsaVio.Client.Win.Base.Services;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json.Linq;

namespace welvolor.dalnetix.Client.Win.Base.Controls
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Browser control showing a Digisign signing page. When the page ends the signing (it posts a
    /// message, or leaves for the return address carrying an "event"/"status" query value), the
    /// control raises OnDigisignEventHandler with that status ("signed", "declined", ...).
    /// </summary>
    public partial class DigisignWebView2CTRL : AppBaseUserControl
    {
        /// <summary>
        /// The order sets priority in the query and in a JSON object alike: "event" is read before
        /// "status", so ?status=x&amp;event=signed reports "signed".
        /// </summary>
        private static readonly string[] StatusKeys = { "event", "status" };

        private readonly Uri _blankUri = new Uri("about:blank");
        private bool _initialized;
        /// <summary>
        /// Report sets this and NavigateToUri clears it, so a page that both posts a message and
        /// navigates to the return address reports only once.
        /// </summary>
        private bool _reported;

        /// <summary>The signing outcome reported by the page.</summary>
        public class DigisignEventArgs : EventArgs
        {
            public DigisignEventArgs(string status)
            {
                Status = status;
            }

            public string Status { get; }
        }

        public event EventHandler<DigisignEventArgs> OnDigisignEventHandler;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Uri Uri { get; set; }

        public DigisignWebView2CTRL()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Makes sure the browser runtime is ready for the current user; the navigation handlers are
        /// attached once.
        /// </summary>
        public async Task InitializeWebBrowser()
        {
            // The progress handler is subscribed only while the await runs and is removed in
            // finally, so repeated calls do not stack handlers, even when the initialization
            // throws.
            WebView2Initializer.Instance.WebView2InitializationProgressChanged += InstanceOnWebView2InitializationProgressChanged;
            try
            {
                await WebView2Initializer.Instance.EnsureAsync(webBrowser, AppSession.Instance.DataOwnerUser.Values.Id, AppSession.Instance.DataOwnerUser.Values.UserName);
            }
            finally
            {
                WebView2Initializer.Instance.WebView2InitializationProgressChanged -= InstanceOnWebView2InitializationProgressChanged;
            }

            // Without this flag every NavigateToUri would attach the handlers again, and each
            // navigation would run them more than once.
            if (!_initialized)
            {
                webBrowser.NavigationStarting += WebBrowser_NavigationStarting;
                webBrowser.WebMessageReceived += WebBrowser_WebMessageReceived;
                _initialized = true;
            }
        }

        private void InstanceOnWebView2InitializationProgressChanged(object sender, WebView2Initializer.WebView2InitializationProgressChangedEventArgs e)
        {
            WebView2InitializationNotification.Notify(e);
        }

        public async Task NavigateToUri(Uri uri)
        {
            await InitializeWebBrowser();
            // Cleared before the new address is set, so the page it loads can report its outcome.
            _reported = false;
            // Setting Source to the same address would not reload, so a blank page goes first.
            if (webBrowser.Source == uri)
            {
                webBrowser.Source = _blankUri;
            }
            Uri = uri;
            webBrowser.Source = uri;
        }

        private void WebBrowser_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            // Addresses that do not parse are ignored, and so is the signing address itself. A
            // status in the query of the address given to NavigateToUri therefore never reports.
            if (!Uri.TryCreate(e.Uri, UriKind.Absolute, out Uri target) || target == Uri)
            {
                return;
            }

            string status = ReadStatus(HttpUtility.ParseQueryString(target.Query));
            if (status != null)
            {
                // The return page itself is not shown: the host closes on the outcome.
                e.Cancel = true;
                Report(status);
            }
        }

        private void WebBrowser_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            string message = e.WebMessageAsJson;
            string status = null;
            // A bare JSON string such as "Signed" is the status itself. In an object, the first
            // string value under "event" or "status" is used, with keys matched
            // case-insensitively, e.g. {"Status":"declined"}.
            JToken token = JToken.Parse(message);
            if (token.Type == JTokenType.String)
            {
                status = token.Value<string>();
            }
            else if (token is JObject obj)
            {
                foreach (string key in StatusKeys)
                {
                    if (obj.TryGetValue(key, StringComparison.OrdinalIgnoreCase, out JToken value) && value.Type == JTokenType.String)
                    {
                        status = value.Value<string>();
                        break;
                    }
                }
            }

            if (!string.IsNullOrEmpty(status))
            {
                Report(status);
            }
        }

        private static string ReadStatus(NameValueCollection query)
        {
            foreach (string key in StatusKeys)
            {
                string value = query[key];
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
            }

            return null;
        }

        /// <summary>Each navigation reports its outcome once.</summary>
        private void Report(string status)
        {
            if (_reported)
            {
                return;
            }

            _reported = true;
            // Lowercased, so "Signed" and "SIGNED" both arrive as "signed".
            OnDigisignEventHandler?.Invoke(this, new DigisignEventArgs(status.ToLowerInvariant()));
        }
    }
}
