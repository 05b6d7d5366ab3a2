/*
 * Boots the Windows client: it picks or locks a database, derives company and country from the
 * catalog name, hooks SQL failure handlers, configures Serilog and then runs a WPF Application
 * whose dispatcher drives the rest of startup. Start must run first; it hands RunApp and
 * ConfigureLogger to AppConfiguration.StartApp, and RunApp queues StartInternal on the dispatcher
 * before calling Run. StartInternal shows the splash, updates the schema, initializes the session,
 * awaits login and opens the shell. Closing the shell ends the Application. The instance field
 * _appIsClosing and the static error-timestamp array are shared by every unhandled-exception hook,
 * so errors raised during teardown are ignored and repeated errors can shut the app down.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using Welvolor.Dalnetix.Common;
using PRIVONOR.Configuration;
using PRIVONOR.Configuration.Serilog;
using PRIVONOR.DbSchemaMigration;
using welvolor.Common.Utils;
using dalnetix.Client.Presentation.Store;
using welvolor.dalnetix.Client.Win.App.Forms.Base.Dialogs;
using welvolor.dalnetix.Client.Win.Base;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Forms.Login;
using dalnetix.Client.Win.Base.Interfaces;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Exporter;
using welvolor.dalnetix.Shared;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Client.Win.SharedStrings;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Shared;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using ReactiveUI;
using Serilog;
using Serilog.Debugging;
using Syncfusion.Licensing;
using Syncfusion.XlsIO;
using WinClient.Core;
using Application = System.Windows.Application;
using Infragistics.Win.AppStyling;
using TelsaVio.Client;
using Font = System.Drawing.Font;
using MessageBox = System.Windows.Forms.MessageBox;
using SqlHelper = TelsaVio.Data.Sql.SqlHelper;

namespace TelsaVio.Client.Win.Starter
{
    public class AppBase
    {
        /// <summary>
        /// Folder of the entry assembly; LoadCustomConfiguration and CurrentDomain_AssemblyResolve
        /// resolve their DLL paths against it.
        /// </summary>
        static readonly string AppDir;
        /// <summary>
        /// Guards _lastUnhandledErrors, because the exception hooks can fire on different threads.
        /// </summary>
        static readonly object UnhandledErrorsLock = new();

        /// <summary>
        /// Set only by EnsureWpfApplication and reused afterwards, so one Application object serves
        /// the environment picker, the splash and the shell.
        /// </summary>
        Application _wpfApplication;
        /// <summary>
        /// Times of recent unhandled errors; HandleUnhandledException prunes entries older than
        /// five minutes on each call.
        /// </summary>
        static DateTime[] _lastUnhandledErrors = Array.Empty<DateTime>();

        static AppBase()
        {
            AppDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        /// <summary>
        /// Set when the shell starts closing; from then on HandleUnhandledException and the
        /// AppDomain hook drop errors silently.
        /// </summary>
        bool _appIsClosing;
        public static bool ShiftHeldAtLaunch { get; set; }

        /// <summary>
        /// Bool handler on SqlConnector.ConnectionFailed; the result goes back to the raiser as the
        /// retry decision. The connection string is masked before it is logged.
        /// </summary>
        private static bool OnConnectionFailed(SqlException ex, string connectionString)
        {
            connectionString = ConnectionStringMasker.Sanitize(connectionString);
            BaseException.Log(ex, "Connection failed, connection string:" + connectionString);
            var retry = ErrorHandler.HandleOpenDbException(ex);
            if (!retry)
            {
                // Both failure handlers are detached before the process is killed, so nothing can
                // re-enter them with another retry prompt.
                SqlConnector.ConnectionFailed -= OnConnectionFailed;
                SqlHelper.ConnectionFailed -= OnSqlHelperConnectionFailed;
                ShowMessageAndKill();
            }

            return retry;
        }

        /// <summary>
        /// Kill ends the process at once, so no finally blocks, dispose calls or shutdown handlers
        /// run after it.
        /// </summary>
        private static void ShowMessageAndKill()
        {
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Same decision as OnConnectionFailed, but for SqlHelper, which reads the answer from
        /// args.Retry instead of a return value.
        /// </summary>
        private static void OnSqlHelperConnectionFailed(object sender, SqlHelper.ConnectionFailedHandlerEventArgs args)
        {
            BaseException.Log(args.SqlException,
                "SQL sever error occured, command:" + args.SqlCommand.CommandText);
            var retry = ErrorHandler.HandleOpenDbException(args.SqlException);
            if (!retry)
            {
                ShowMessageAndKill();
            }

            args.Retry = retry;
        }

        /// <summary>
        /// Entry point; whatever StartApp does with RunApp happens inside this call.
        /// </summary>
        public void Start()
        {
            AppConfiguration.AppName = "WinClient";
            AppConfiguration.Version = typeof(BaseException).Assembly.GetName().Version.ToString();

            // The picker path also builds the startup UI; the plain path only takes a per-database
            // lock. The slot is disposed when Start returns, so the lock lasts exactly as long as
            // this method.
            using var startupSlot = EnvironmentHost.IsPickerEnabled
                ? SelectEnvironment()
                : AcquireDatabaseLock();
            // A null slot means the user cancelled the picker or the database lock was refused,
            // and the app exits without further work.
            if (startupSlot == null) return;

            try
            {
                // The catalog name is split on '_': "Sales_CH" gives Company "sales" and Country
                // "ch", while "Sales" sets only Company.
                var builder = new SqlConnectionStringBuilder(SqlConnector.ConnectionString);
                var cat = builder.InitialCatalog.Split('_');

                AppConfiguration.Company = cat[0].ToLowerInvariant();
                if (cat.Length > 1)
                    AppConfiguration.Country = cat[1].ToLowerInvariant();
            }
            catch (Exception ex)
            {
                SelfLog.WriteLine("Unable to load customer configuration", ex);
            }

            // Handlers are attached only after a database was chosen, so failures during selection
            // are not routed here.
            SqlConnector.ConnectionFailed += OnConnectionFailed;
            SqlHelper.ConnectionFailed += OnSqlHelperConnectionFailed;
            ErrorHandler.ShowSqlServerDownDialog = SqlServerDownWindow.AskTryAgain;

            try
            {
                // If loading fails, ClientWinCFG.Settings keeps its prior value, and later code
                // such as ConfigureLogger and LoadCustomConfiguration reads that.
                ClientWinCFG.Settings = ModuleSettingBO.Load<ApplicationModuleSetting>();
            }
            catch (Exception ex)
            {
                SelfLog.WriteLine("Unable to get Application module settings", ex);
            }

            AppConfiguration.StartApp(RunApp, ConfigureLogger);
        }

        /// <summary>
        /// The out result tells why no lock was granted; only DatabaseInUse produces a message box,
        /// and other failures return null without a prompt.
        /// </summary>
        static IDisposable AcquireDatabaseLock()
        {
            var result = default(DatabaseLockResult);

            var lockSlot = SingleInstanceChecker.AcquireForDatabase(
                DataCFG.SqlServer, DataCFG.SqlDatabase, ActivateMainWindow, out result);

            if (lockSlot == null && result == DatabaseLockResult.DatabaseInUse)
                MessageBox.Show(
                    string.Format(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgDatabaseAlreadyOpen, DataCFG.SqlDatabase),
                    dalnetix.Client.Win.SharedStrings.Resources.Strings.Error_frmCaption,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

            return lockSlot;
        }

        /// <summary>
        /// The picker is a window, so the WPF application, culture and dispatcher context are
        /// prepared before it is shown.
        /// </summary>
        IDisposable SelectEnvironment()
        {
            InitializeStartupUi();

            var host = new EnvironmentHost(ActivateMainWindow);
            var selected = AppCommander.Instance.SelectEnvironmentInStartupWindow(host, EnvironmentHost.StartPicker);
            if (!selected)
            {
                // On cancel the lock the host may already hold is released and the splash closed;
                // null makes Start exit.
                host.DatabaseLock?.Dispose();
                AppCommander.Instance.fkillAppSplash();
                return null;
            }

            return host.DatabaseLock;
        }

        void InitializeStartupUi()
        {
            // A debug-only logger is installed only while none is configured, so picker messages
            // are not lost before ConfigureLogger runs.
            if (Log.Logger == Serilog.Core.Logger.None)
            {
                Log.Logger = new LoggerConfiguration().MinimumLevel.Debug()
                    .WriteTo.Debug()
                    .CreateLogger();
            }

            try
            {
                // Culture comes from StartupCulture, then from the "locale-key" app setting, then
                // falls back to "en-US"; an unknown name throws CultureNotFoundException, which is
                // logged and the previous culture kept.
                var locale = ClientWinCFG.StartupCulture
                    ?? ApplicationHelper.getAppConfigSetting("locale-key", "en-US");
                LocalizationHelper.Instance.Culture = new CultureInfo(locale);
            }
            catch (Exception ex)
            {
                SelfLog.WriteLine("Unable to set the culture: {0}", ex);
            }

            EnsureWpfApplication();
            // Gives this thread a dispatcher-based context so awaits and ReactiveUI bindings in
            // the picker return to the UI thread.
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext());
            ReactiveUI.DependencyResolverMixins.RegisterViewsForViewModels(Splat.Locator.CurrentMutable, typeof(StyledMessageBoxFRM).Assembly);
        }

        /// <summary>
        /// Idempotent: the first successful call creates or adopts the Application and later calls
        /// return early.
        /// </summary>
        void EnsureWpfApplication()
        {
            if (_wpfApplication != null)
            {
                return;
            }

            try
            {
                var sl = "YOUR-SYNCFUSION-LICENSE-KEY";
                SyncfusionLicenseProvider.RegisterLicense(sl);
                // WPF allows one Application per AppDomain, so an existing Application.Current is
                // reused rather than a second one created.
                _wpfApplication = System.Windows.Application.Current ?? new System.Windows.Application();
                // Explicit shutdown keeps Run alive while the picker and splash windows open and
                // close; the app ends only through a Shutdown call such as the one on
                // shell.Closed.
                _wpfApplication.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                WpfStyleHelper.ApplyTheme(false, false);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Callback given to the lock and environment host; before the shell exists it does
        /// nothing.
        /// </summary>
        static void ActivateMainWindow()
        {
            var shell = AppCommander.Instance.Shell;
            if (shell == null)
            {
                return;
            }

            // BeginInvoke marshals Activate onto the shell's UI thread, since the callback may be
            // raised on another thread.
            shell.BeginInvoke(shell.Activate);
        }

        Serilog.LoggerConfiguration ConfigureLogger(Serilog.LoggerConfiguration configuration)
        {
            // Each log event gets a "userid" property; it is Guid.Empty until a session with a
            // data owner exists.
            configuration = configuration.Enrich.WithFunc("userid",
                () => TelsaVio.Client.Win.Base.Services.AppSession.Instance?.DataOwnerUser?.Values?.Id ?? Guid.Empty);

            // Remove console sink
            var f = typeof(Serilog.LoggerConfiguration).GetField("_logEventSinks", BindingFlags.Instance | BindingFlags.NonPublic);
            // Reads Serilog's private sink list by reflection; the field name must exist in the
            // Serilog build in use, otherwise f is null and the next call throws.
            var sinks = (List<Serilog.Core.ILogEventSink>)f.GetValue(configuration);
            // Matching is by type name only, so every sink whose class is named ConsoleSink is
            // removed, whatever its namespace.
            sinks.RemoveAll(s => s.GetType().Name == "ConsoleSink");

            try
            {

                // A Live server type maps to "Production"; any other type maps to "Staging". On
                // failure EnvironmentName keeps its earlier value.
                AppConfiguration.EnvironmentName =
                    SystemInfoBO.GetServerConnectionType(
                        TelsaVio.Config.ClientWinCFG.Settings.SynchronizerUrl, null) ==
                    ApplicationInstanceType.Live
                        ? "Production"
                        : "Staging";
            }
            catch (Exception ex)
            {
                SelfLog.WriteLine("Can't initialize logger\n{0}", ex);
            }

            return configuration;
        }

        /// <summary>
        /// Called through StartApp; EnsureWpfApplication runs again here because the picker path
        /// may not have created the Application.
        /// </summary>
        void RunApp()
        {
            EnsureWpfApplication();
            WindowsFormsHost.EnableWindowsFormsInterop();

            // StartInternal is only queued; it runs once Run starts pumping the dispatcher, so all
            // startup work happens on the UI thread.
            _wpfApplication.Dispatcher.BeginInvoke(StartInternal);
            try
            {
                // Run blocks until Shutdown is called, from shell.Closed, a failed login or the
                // error limit in HandleUnhandledException.
                _wpfApplication.Run();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// async void so it can await the login dialog from the dispatcher queue; control returns
        /// to the message loop while login is open.
        /// </summary>
        private async void StartInternal()
        {
            welvolor.dalnetix.Client.Win.Base.Services.PerfMonAuditor.StartMeasureAppStart();
            // ReactiveUI's main scheduler is bound lazily to this thread's dispatcher context, and
            // any Rx pipeline error is posted back to it before HandleUnhandledException sees it.
            RxApp.MainThreadScheduler = new WaitForDispatcherScheduler(() => new SynchronizationContextScheduler(SynchronizationContext.Current));
            RxApp.DefaultExceptionHandler = Observer.Create<Exception>(ex => Scheduler.Schedule(RxApp.MainThreadScheduler, () => HandleUnhandledException(ex)));
            TelsaVio.Shared.ErrorHandler.SetUiContext(SynchronizationContext.Current);
            TelsaVio.Shared.ErrorHandler.ShowErrorDialog = ErrorDialog.Show;
            TelsaVio.Client.Win.Base.Services.MessageDialog.Handler = AppMessageBox.Show;

            try
            {
                WinFormStyleHelper.Instance.SetResxAssemblies(ClientWinCFG.ResourceAssemblyFolders);
            }
            catch (Exception)
            {

            }

            try
            {
                // A failure here is reported through ErrorHandler but does not stop startup; later
                // steps run with whatever culture is in effect.
                LocalizationHelper.Instance.Culture = new CultureInfo(ClientWinCFG.AppCulture);
                LocalizationHelper.Instance.ResourcesAssembly = Assembly.GetExecutingAssembly();

                SharedStringsHelper.Initialize(typeof(SharedStrings).Assembly, SharedStrings.getAlias);
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleException("Application start-up has failed", ex);
            }
            
            // Preloading is keyed on the UI culture, so it runs after the culture above has been
            // applied.
            AssemblyPreloader.Start(System.Globalization.CultureInfo.CurrentUICulture);

            EnsureWpfApplication();
            AppCommander.Instance.fdispAppSplash();

            AppCommander.Instance.fupdAppSplash(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgUpdatingDatabase);

            try
            {
                // WinForms thread errors, unobserved task errors and dispatcher errors all go to
                // HandleUnhandledException.
                System.Windows.Forms.Application.ThreadException += Application_ThreadException;
                System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
                Dispatcher.CurrentDispatcher.UnhandledException += Current_DispatcherUnhandledException;
            }
            catch { }

            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            try { AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException; } catch { }

            // Schema update is skipped for tunnel connections; a failed update shows
            // HandleUpdateError but startup continues afterwards.
            if (!EnvironmentHost.IsTunnel)
            {
                var updateResult = SchemaUpdater.Update(SqlConnector.SchemaConnectionString);

                if (!updateResult.Success)
                    HandleUpdateError(updateResult.Message);
            }

            ReactiveUI.DependencyResolverMixins.RegisterViewsForViewModels(
                Splat.Locator.CurrentMutable,
                typeof(StyledMessageBoxFRM).Assembly);

            ReactiveUI.DependencyResolverMixins.RegisterViewsForViewModels(
                Splat.Locator.CurrentMutable,
                typeof(welvolor.dalnetix.Client.Win.Base.Forms.UserSelector.UserSelectorWindow).Assembly);

            AppCommander.Instance.fupdAppSplash(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgCustomizingUserExperience);
            // Customer assemblies must be loaded before AppCommander.Initialize so types they
            // contain are available during initialization.
            LoadCustomConfiguration();

            AppCommander.Instance.fupdAppSplash(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgConnectingToSQLServer);

            try
            {
                AppCommander.Instance.fupdAppSplash(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgInitializingApp);
                // A failure in Initialize or in session setup is reported, and startup continues
                // to the login step.
                AppCommander.Instance.Initialize();

                AppSession.InitInstanceAppSession();
                // Export services get their file naming, encryption folder, data owner and user
                // name from the GUI layer; the two lambdas read AppSession.Instance at export
                // time, not now.
                CommonXlsServices.AddSeedToExportedFile = CommonGuiServices.AddSeedToExportedFile;
                CommonXlsServices.GetFilename = CommonGuiServices.GetFilename;
                CommonXlsServices.GetEncryptedDirectory = CommonGuiServices.getEncryptedDirectory;
                CommonXlsServices.GetDataOwner = () => AppSession.Instance.DataOwnerUser.Values;
                CommonXlsServices.GetCurrentUserName = () => AppSession.Instance.CurrentUserName;

            }
            catch (Exception ex)
            {
                ErrorHandler.HandleException("InitSession has failed", ex);
            }

            try
            {
                StyleManager.Load(ClientWinCFG.StyleLibraryFile);
            }
            catch (Exception ex)
            {
            }

            try
            {
                NotifyIconHelper.Instance.CloseNotifyIcon();
            }
            catch (Exception ex)
            {
            }

            try
            {
                AppCommander.Instance.fupdAppSplash(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgPreparingUserLogin);
                // Returns false when login does not succeed; the Application is shut down because
                // explicit shutdown mode would otherwise keep Run alive.
                if (!await AppCommander.Instance.fdispLogin(ShiftHeldAtLaunch))
                {
                    _wpfApplication.Shutdown();
                    return;
                }
                AppCommander.SwitchCultureByUserPreferences();
                // The subscription is added on each successful login pass and forwards to
                // OnProxyInitError.
                MobileProxy.InitError += async (o, ex) => await OnProxyInitError(o, ex);

                // Starts a timing for the post-login work; it ends after the home page and checks
                // finish, and the exception path does not end it.
                var afterLoginGuid = welvolor.dalnetix.Client.Win.Base.Services.PerfMonAuditor.StartMeasure(
                    welvolor.dalnetix.Client.Win.Base.Services.PerfMonAuditor.AuditActionType.Other,
                    "AfterLogin");
                AppCommander.Instance.fupdAppSplash(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgLoadingSystemSettings);
                GuiRequestor.Instance.SetSynchronizationContext();

                AppCommander.Instance.fupdAppSplash(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgLoadingCache);

                AppCommander.Instance.InitializeAppSession();
                InfragisticsTranslator.TranslateAll();

                AppCommander.Instance.fupdAppSplash(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgOpenHomePage);
                AppCommander.Instance.floadAppContainer();

                var shell = AppCommander.Instance.Shell;

                // Closing sets the flag before the shell tears down, so errors during teardown no
                // longer raise dialogs.
                shell.Closing += (_, _) => _appIsClosing = true;
                // Needed because of OnExplicitShutdown: without it the process would keep running
                // after the main window closes.
                shell.Closed += (_, _) => _wpfApplication.Shutdown();

                AppCommander.FinalizeStartup();

                // The shell is shown before the splash is removed, so no moment passes without a
                // visible window.
                shell.Show();
                AppCommander.Instance.fkillAppSplash();
                AppCommander.Instance.fdispHomePage();
                shell.RestoreLayout();
                AppCommander.Instance.StartupCheck();
                StoreIntegration.AfterStartup(EnvironmentHost.Current);

                SevenZip.SevenZipBase.SetLibraryPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "7zip", "7za.dll"));

                welvolor.dalnetix.Client.Win.Base.Services.PerfMonAuditor.EndMeasure(afterLoginGuid);
            }
            catch (Exception ex)
            {
                // Any failure after login closes the splash first so the error dialog is not
                // hidden behind it.
                AppCommander.Instance.fkillAppSplash();
                ErrorHandler.HandleException("Application start-up has failed", ex);
            }
        }

        /// <summary>
        /// Two independent steps with separate try blocks: a failure loading assemblies does not
        /// prevent the icon from being set.
        /// </summary>
        private static void LoadCustomConfiguration()
        {
            try
            {
                foreach (var srcFile in ClientWinCFG.Settings.LoadAssemblies)
                {
                    // Leading backslashes are trimmed, so "\Plugins\X.dll" becomes AppDir +
                    // "\Plugins\X.dll". An exception on any file stops the loop and later files
                    // are not loaded.
                    var file = AppDir + "\\" + srcFile.TrimStart('\\');
                    if (!File.Exists(file))
                    {
                        Log.Warning("Reuested DLL {File} not found", file);
                        continue;
                    }

                    // Loading from bytes keeps the DLL file unlocked on disk; the loaded assembly
                    // has no file location.
                    AppDomain.CurrentDomain.Load(File.ReadAllBytes(file));
                }
            }
            catch (Exception ex)
            {
                Log.ForContext<AppBase>().Error(ex, "Unable to load customer assemblies");
            }

            try
            {
                if(!string.IsNullOrEmpty(ClientWinCFG.Settings.Icon)) {
                    // The icon name picks an embedded resource; for example Icon "Blue" looks for
                    // "dalnetix.Client.Win.SharedResources.AppIcons.Blue.ico".
                    var resourceName = $"dalnetix.Client.Win.SharedResources.AppIcons.{ClientWinCFG.Settings.Icon}.ico";
                    // The icon resources are looked up in the assembly that contains ImageListFRM.
                    var assembly = typeof(ImageListFRM).Assembly;
                
                    if (!assembly.GetManifestResourceNames().Contains(resourceName))
                    {
                        Log.Warning("Unable to find icon resource {Name}", resourceName);
                    }
                    else
                    {
                        AppSession.Icon = new System.Drawing.Icon(assembly.GetManifestResourceStream(resourceName));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ForContext<AppBase>().Error(ex, "Unable to load customer app icon");
            }
        }

        async Task OnProxyInitError(object sender, Exception e)
        {
        }

        System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                var an = new AssemblyName(args.Name);
                var p = AppDir + "\\" + an.Name + ".dll";

                if (File.Exists(p))
                    return Assembly.LoadFrom(p);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Unable to load assembly: " + args.Name + Environment.NewLine + ex);
                Log.ForContext<AppBase>().Error(ex, "Unable to load assembly {Name}", args.Name);
            }

            // Null lets the runtime report its normal load failure.
            return null;
        }

        /// <summary>
        /// Honors _appIsClosing here too, because domain-level errors can arrive while the shell is
        /// closing.
        /// </summary>
        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (_appIsClosing)
            {
                return;
            }

            HandleUnhandledException((Exception) e.ExceptionObject);
        }

        void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
        }

        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
            // Marking it handled keeps the dispatcher running instead of terminating the
            // application.
            e.Handled = true;
        }

        private void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
        }

        /// <summary>
        /// Shows the error, falling back to a fatal log entry if the dialog itself throws, then
        /// counts it toward a five-minute limit.
        /// </summary>
        void HandleUnhandledException(Exception e)
        {
            if (_appIsClosing)
            {
                return;
            }

            try
            {
                AppSession.showErrorMessage(e);
            }
            catch
            {
                Log.ForContext<AppBase>().Fatal(e, "Unhandled exception");
            }

            // Trace from empty: errors one to five are recorded; a sixth within five minutes finds
            // five recent entries, which is more than four, and shuts the Application down.
            var interval = DateTime.Now.AddMinutes(-5);
            lock (UnhandledErrorsLock)
            {
                if (_lastUnhandledErrors.Where(x => x > interval).Count() > 4)
                {
                    Application.Current?.Shutdown();
                    return;
                }

                // Drops timestamps older than the window and appends the current one; Union also
                // removes a timestamp equal to one already stored.
                _lastUnhandledErrors = _lastUnhandledErrors.Where(x => x > interval).Union(new[] {DateTime.Now}).ToArray();
            }
        }

        /// <summary>
        /// Asks whether to report a failed schema update; only OK continues, and only an address
        /// containing '@' in "hotline-email" opens a mail draft.
        /// </summary>
        static void HandleUpdateError(string message)
        {
            var diag = AppMessageBox.Show(string.Format(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgVersionUpdateScriptFailed, message),
                            dalnetix.Client.Win.SharedStrings.Resources.Strings.Error_frmCaption, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Error);

            if (diag != System.Windows.Forms.DialogResult.OK)
                return;

            try
            {
                string email = ApplicationHelper.getAppConfigSetting("hotline-email", "");

                if (email.Contains('@'))
                    using (Process proc = new())
                    {
                        proc.EnableRaisingEvents = false;
                        // The subject and body are escaped into the mailto URI; a null message is
                        // replaced with "No info provided".
                        proc.StartInfo.FileName = "mailto:" + email + Uri.EscapeUriString("?subject=Dalnetix - Update Error&body=" + (message ?? "No info provided"));
                        proc.StartInfo.UseShellExecute = true;
                        //max length: https://support.microsoft.com/en-us/help/208427/maximum-url-length-is-2-083-characters-in-internet-explorer
                        if (proc.StartInfo.FileName.Length > 2000)
                            proc.StartInfo.FileName = proc.StartInfo.FileName.Substring(0, 2000);
                        // UseShellExecute lets the default mail handler open the mailto URI; the
                        // Process object is disposed right after Start, without waiting for it.
                        proc.Start();
                    }
            }
            catch (Exception ex)
            {
                // A failure to launch the mail handler is shown to the user with the exception
                // message.
                AppMessageBox.Show(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgErrorOccured + System.Environment.NewLine + ex.Message,
                                dalnetix.Client.Win.SharedStrings.Resources.Strings.Error_frmCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }
}
