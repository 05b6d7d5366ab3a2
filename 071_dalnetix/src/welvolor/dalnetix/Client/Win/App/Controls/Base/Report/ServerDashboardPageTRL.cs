/*
 * Shows a dashboard page that the server renders, inside an embedded WebView2 browser. RefreshData
 * first makes sure the browser is ready, then loads the page at once or leaves that to the first
 * Resize, whichever happens second. Both paths check the _firstResize and _reportInitialized flags
 * under _initLock, so the first load happens exactly once. LoadData maps a local folder to a
 * virtual host named after the report key, downloads the rendered HTML into that folder and
 * navigates to it. If no proxy can be created, it shows an inline message instead.
 */
using System.IO;
using System.Text.Json;
using System.Reflection;
using Welvolor.Dalnetix.Common;
using welvolor.dalnetix.Core.Values.Report;
using welvolor.dalnetix.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services;
using Microsoft.Web.WebView2.Core;
using Serilog;

namespace welvolor.dalnetix.Client.Win.App.Controls.Base.Report
{
    public class ServerDashboardPageTRL : Microsoft.Web.WebView2.WinForms.WebView2
    {
        public string MobileWebUrl { get; private set; }

        public StandardReportVO Report { get; private set; }

        public Guid UserId { get; private set; }

        public Guid ClientId { get; private set; }

        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<ServerDashboardPageTRL>();

        /// <summary>
        /// Set by InitializeInternal, so the browser settings are applied only on the first
        /// refresh.
        /// </summary>
        private bool _initialized = false;
        private bool _reportInitialized = false;
        private readonly System.Windows.Forms.Timer _autoRefreshTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Stays true until the first Resize event, which is the point where the control is docked
        /// and can load.
        /// </summary>
        private bool _firstResize = true;
        /// <summary>
        /// Guards _firstResize and _reportInitialized, so RefreshData and OnResize agree on which
        /// of them performs the first load.
        /// </summary>
        private readonly object _initLock = new object();

        public ServerDashboardPageTRL(string mobileWebUrl, StandardReportVO report, Guid userId, Guid clientId)
        {
            MobileWebUrl = mobileWebUrl;
            Report = report;
            UserId = userId;
            ClientId = clientId;
            this.Resize += OnResize;
        }

        public async Task RefreshData()
        {
            // CoreWebView2 must exist before LoadData uses it, so initialization is awaited first.
            await InitializeWebBrowser();

            PerfMonAuditor.StartMeasure(PerfMonAuditor.AuditActionType.Report, Report.Key);

            lock (this._initLock)
            {
                this._reportInitialized = true;
                // Resize will trigger report loading because it allways fires and it fires after the web browser is docked
                if (this._firstResize)
                    return;
            }

            // Reached only when the first Resize has already passed, so no handler is left to
            // trigger the load.
            LoadData();
        }

        private async void OnResize(object sender, EventArgs e)
        {
            lock (this._initLock)
            {
                // Later resizes do nothing here; only the first one can start the deferred load.
                if (this._firstResize)
                {
                    this._firstResize = false;
                    if (this._reportInitialized)
                        this.LoadData();
                }
            }
        }

        private async void LoadData()
        {
            var localReportHtmlFolderPath = AppSession.Instance.Reports.LocalReportHtmlFolder;
            // A relative folder is resolved against the directory of the executing assembly, e.g.
            // "Reports" beside C:\App\x.dll becomes C:\App\Reports.
            if (!Path.IsPathRooted(localReportHtmlFolderPath))
            {
                localReportHtmlFolderPath = Path.Combine(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!,
                    localReportHtmlFolderPath);
            }

            // Each report gets its own subfolder named by its key, e.g. key "sales" gives
            // C:\App\Reports\sales.
            var reportFolder = Path.GetFullPath(Path.Combine(localReportHtmlFolderPath, Report.Key));
            if (!Directory.Exists(reportFolder))
            {
                Directory.CreateDirectory(reportFolder);
            }

            CoreWebView2.SetVirtualHostNameToFolderMapping(Report.Key, reportFolder,
                CoreWebView2HostResourceAccessKind.Allow);

            var tmpFile = Path.Combine(reportFolder, "index.html");

            var proxy = await MobileProxy.Create();
            if (proxy != null)
            {
                // The server lists which external parameters the report accepts; only UserId and
                // ClientId are forwarded, and only when they appear in that list.
                var supportedExternalParameters =
                    await proxy.CallRestServiceAsync<List<string>>("Dashboard/GetProviderSupportedExternalParameters", Report.Key);

                var externalParameters = new Dictionary<string, object>();

                if (supportedExternalParameters != null)
                {
                    if (supportedExternalParameters.Contains("UserId"))
                        externalParameters["UserId"] = UserId;
                    if (supportedExternalParameters.Contains("ClientId"))
                        externalParameters["ClientId"] = ClientId;
                }

                // Asks the server to render the page with the chosen parameters, passing
                // index.html inside the report folder as the target path.
                await proxy.DownloadData("Dashboard/RenderDashboardPage", new RenderDashboardPageQuery
                {
                    ReportKey = Report.Key,
                    Parameters = externalParameters
                }, tmpFile, System.Net.Http.HttpMethod.Post
                );

                // Runs after the download is awaited, so the mapped host serves the freshly
                // written index.html.
                CoreWebView2.Navigate($"https://{Report.Key}/index.html");
            }
            else
            {
                CoreWebView2.NavigateToString(
                    $"<html><body><p>Could not load data from {MobileWebUrl} for report {Report.Key}</p><body><html>");
            }
        }

        private async Task InitializeWebBrowser()
        {
            // Progress is forwarded to the app's notification only while EnsureAsync runs, and the
            // handler is removed again afterwards.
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
        }

        private void InstanceOnWebView2InitializationProgressChanged(object? sender,
            WebView2Initializer.WebView2InitializationProgressChangedEventArgs e)
        {
            global::dalnetix.Client.Win.App.Objects.WebView2InitializationNotification.Notify(e);
        }

        private void InitializeInternal()
        {
            if (ModifierKeys != System.Windows.Forms.Keys.Shift) // for testing
            {
                CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
                CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            }

            _initialized = true;
        }
    }
}
