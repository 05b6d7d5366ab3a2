using System.ComponentModel;
using System.Text.RegularExpressions;
using welvolor.dalnetix.Common.Utils.Cryptography;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Report;
using TelsaVio.Client.Win.Base.Services;
using Microsoft.Web.WebView2.Core;
using Serilog;
using CoreWebView2WebResourceResponseReceivedEventArgs = Microsoft.Web.WebView2.Core.CoreWebView2WebResourceResponseReceivedEventArgs;

namespace welvolor.dalnetix.Client.Win.App.Controls.Base.Report
{
    public class SsrsReportCTRL : Microsoft.Web.WebView2.WinForms.WebView2
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StandardReportVO Report { get; init; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CollapsedParameters { get; init; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HideToolbar { get; init; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid? DataOwnerUserId { get; init; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid ClientId { get; init; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime? SelectedDate { get; init; }

        private const string ToolbarExportClassName = "ToolbarExport";
        private const string ToolbarPrintClassName = "ToolbarPrint";

        bool _initialized = false;
        /// <summary>
        /// Filled in by RefreshData from the user's Reports role; WebViewModifyResponse reads it
        /// when deciding which toolbar items to hide.
        /// </summary>
        bool _showPrintButton;
        bool _showExportButton;
        bool _reportInitialized = false;
        /// <summary>
        /// Makes sure the response, request and filter handlers are attached only once, however
        /// many times RefreshData runs.
        /// </summary>
        bool _hooksAttached = false;
        private readonly System.Windows.Forms.Timer _autoRefreshTimer = new System.Windows.Forms.Timer();
        private bool _firstResize = true;

        private readonly object _initLock = new object();
        
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<SsrsReportCTRL>();

        public SsrsReportCTRL()
        {
            this.Resize += OnResize;
        }

        public async Task RefreshData()
        {
            await InitializeWebBrowser();

            // This runs after InitializeWebBrowser, so the flags are set only once the hook
            // attachment below has already been evaluated.
            _showPrintButton =
                AppSession.Instance.IsUserInRole(SectionType.Reports, ActionType.Print);
            _showExportButton =
                AppSession.Instance.IsUserInRole(SectionType.Reports, ActionType.Export);
            
            PerfMonAuditor.StartMeasure(PerfMonAuditor.AuditActionType.Report, Report.Key);

            // Same handshake with OnResize as in the dashboard page: whichever of the two runs
            // second performs the first load.
            lock (_initLock)
            {
                _reportInitialized = true;
                // Resize will trigger report loading because it allways fires and it fires after the web browser is docked
                if (_firstResize)
                    return;
            }

            LoadData();
        }

        private async void OnResize(object sender, EventArgs e)
        {
            lock (_initLock)
            {
                if (_firstResize)
                {
                    _firstResize = false;
                    if (_reportInitialized)
                        LoadData();
                }
            }
        }

        private void LoadData()
        {
            // Setting Source makes WebView2 navigate to the URL, so each call reloads the report.
            this.Source = new Uri(BuildReportUrl());
            
            // The Enabled check stops later loads from restarting the timer or adding another Tick
            // handler; AutorefreshTime is in seconds, e.g. 60 gives an interval of 60000 ms.
            if ((Report.AutorefreshTime != 0) && (!_autoRefreshTimer.Enabled))
            {
                _autoRefreshTimer.Interval = Report.AutorefreshTime * 1000;
                _autoRefreshTimer.Tick += AutoRefreshTimer_Tick;
                _autoRefreshTimer.Start();
            }
            
        }

        private async Task InitializeWebBrowser()
        {
            WebView2Initializer.Instance.WebView2InitializationProgressChanged +=
                InstanceOnWebView2InitializationProgressChanged;

            await WebView2Initializer.Instance.EnsureAsync(this, AppSession.Instance.DataOwnerUser.Values.Id,
                AppSession.Instance.DataOwnerUser.Values.UserName);

            if (!_initialized)
            {
                InitializeInternal();
            }

            WebView2Initializer.Instance.WebView2InitializationProgressChanged -=
                InstanceOnWebView2InitializationProgressChanged;
            
            // The hooks and the filter below are attached once, on the first refresh.
            if (_hooksAttached) return;
            _hooksAttached = true;

            // On the first call both role flags still hold their default false, because
            // RefreshData assigns them only after this method returns, so this condition is true
            // then.
            if (HideToolbar || !_showPrintButton || !_showExportButton)
            {
                CoreWebView2.WebResourceResponseReceived += WebViewModifyResponse;
            }
            
            CoreWebView2.WebResourceRequested += CoreWebView2OnWebResourceRequested;
            // Only requests that match this scheme pattern reach
            // CoreWebView2OnWebResourceRequested.
            CoreWebView2.AddWebResourceRequestedFilter("inceptioncrm://*", CoreWebView2WebResourceContext.All);
        }

        private void CoreWebView2OnWebResourceRequested(object? sender, CoreWebView2WebResourceRequestedEventArgs e)
        {
            var uri = new Uri(e.Request.Uri);
            var host = uri.Host;
            String id = null;
            String action = null;
            // Takes a word segment followed by a 36-character hex-and-dash id, e.g.
            // "/open/0f8fad5b-d9cb-469f-a165-70867728950e" gives action "open" and that id. If
            // nothing matches, both stay null, but the event is still raised with the host.
            var match = Regex.Match(uri.PathAndQuery, @"\/(?<action>\w+)\/(?<Id>[0123456789ABCDEFabcdef\-]{36})",
                RegexOptions.IgnoreCase);
            if (match.Success)
            {
                id = match.Groups["Id"].Value;
                action = match.Groups["action"].Value;
            }

            GlobalEvents.OnWebView2Clicked(this,
                new WebView2ClickedEventArgs(action, new Dictionary<String, String>
                {
                    { "Id", id }, { "action", action },{"host", host}
                }));
        }

        private async void WebViewModifyResponse(object? sender, CoreWebView2WebResourceResponseReceivedEventArgs e)
        {
            // Only successful GET loads of the report viewer page are handled; every other
            // response passes through unchanged.
            if (e.Response.StatusCode >= 400) return;
            if (e.Request.Method != "GET") return;
            if (!e.Request.Uri.Contains("/ReportServer/Pages/ReportViewer.aspx?",
                    StringComparison.InvariantCultureIgnoreCase)) return;
            try
            {
                // The scripts reach into the iframe with class "viewer", so they wait briefly for
                // its document; the script's own try/catch logs errors in the page console.
                await Task.Delay(200); // Small delay to let the report viewer page load
                {
                    if (!_showExportButton)
                    {
                        await ExecuteScriptAsync(
                            $@"try {{
                        var divsToHide = document.querySelector('iframe.viewer').contentWindow.document.getElementsByClassName('{ToolbarExportClassName}');
                        for(var i = 0; i < divsToHide.length; i++)
                        {{
                            divsToHide[i].style.display = ""none"";
                        }}
                }} catch (e) {{ console.log(e); }}");                            
                    }

                    if (!_showPrintButton)
                    {
                        await ExecuteScriptAsync(
                            $@"try {{
                        var divsToHide = document.querySelector('iframe.viewer').contentWindow.document.getElementsByClassName('{ToolbarPrintClassName}');
                        for(var i = 0; i < divsToHide.length; i++)
                        {{
                            divsToHide[i].style.display = ""none"";
                        }}
                }} catch (e) {{ console.log(e); }}");                            
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the delay or the script calls is logged and swallowed, because an
                // async void handler has no caller to rethrow to.
                Log.Error(ex, "Unable to modify response");
            }
        }

        private void InstanceOnWebView2InitializationProgressChanged(object? sender,
            WebView2Initializer.WebView2InitializationProgressChangedEventArgs e)
        {
            global::dalnetix.Client.Win.App.Objects.WebView2InitializationNotification.Notify(e);
        }

        private void InitializeInternal()
        {
            CoreWebView2.BasicAuthenticationRequested += CoreWebView2OnBasicAuthenticationRequested;

            if (ModifierKeys != System.Windows.Forms.Keys.Shift) // for testing
            {
                CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            }

            _initialized = true;
        }

        private void CoreWebView2OnBasicAuthenticationRequested(object? sender,
            CoreWebView2BasicAuthenticationRequestedEventArgs e)
        {
            Log.Debug("CoreWebView2OnBasicAuthenticationRequested");

          // The credentials are stored encoded on the report's RS settings and are decoded on
          // every authentication request.
          var user =    Cipher.DecodeText(Report.RSSetting.UserEncoded);
          var pwd =     Cipher.DecodeText(Report.RSSetting.PwdEncoded);
          var domain =  Cipher.DecodeText(Report.RSSetting.DomainEncoded);

          // The domain is prefixed with a backslash only when it is non-empty, e.g. domain "CORP"
          // and user "rs" give "CORP\rs", and an empty domain gives just "rs".
          e.Response.UserName = (!string.IsNullOrEmpty(domain) ? domain + "\\" : "") + user;
          e.Response.Password = pwd;
        }

        private string BuildReportUrl()
        {
            string url = Report.BuildReportUrl();
            // The template's {0} receives DataOwnerUserId, or the session's data owner id when
            // that is null. {1} receives SelectedDate formatted as yyyy-MM-dd, or ClientId when no
            // date is set.
            url = string.Format(url,
                DataOwnerUserId ?? AppSession.Instance.DataOwnerUser.Values.Id,
                SelectedDate?.ToString("yyyy-MM-dd") ?? (object)ClientId);

            // Only paginated reports get the collapsed-parameters and zoom options appended; the
            // other report types keep the formatted URL as it is.
            if (Report.Type.ReportType == ReportTypes.Paginated)
            {
                if (CollapsedParameters)
                {
                    url += "&rc:Parameters=Collapsed";
                }

                var zoomStr = Report.GetZoomForUrl();
                if (!string.IsNullOrEmpty(zoomStr))
                {
                    url += "&rc:Zoom=" + zoomStr;
                }
            }

            return url;
        }

        private void AutoRefreshTimer_Tick(object? sender, EventArgs e)
        {
            // FindForm returns null when the control is not placed on a form, and that null is
            // passed on unchanged.
            System.Windows.Forms.Form? f = this.FindForm();
            DocumentHost.IsActiveDocument(f);
        }
    }
}
