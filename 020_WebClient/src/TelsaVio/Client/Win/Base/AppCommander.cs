/*
 * Coordinates the Windows client's startup: wiring GUI request events, setting up culture, Spring
 * and unit-of-work scope, registering startup checks, driving the splash window, and running the
 * login loop. fdispLogin is the centre. It picks among domain login, a remembered single sign-on
 * session, an auto-restart token and the interactive login screen. It then runs every route
 * through the same post-authentication path: result processing, database-owner validation,
 * impersonation, security context setup and an online check of the DisableLogin role. The static
 * helpers share the stored SSO session and MobileProxy state, so the order in which they set or
 * clear proxy credentials matters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App;
using welvolor.dalnetix.Client.Win.App.Objects;
using dalnetix.Client.Win.App.Controls.Tracking;
using welvolor.dalnetix.Client.Win.App.Services;
using welvolor.dalnetix.Client.Win.Base;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.TransferOrders;
using Welvolor.Dalnetix.Common;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Security.Service.Contract;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.Base.Forms.Login;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Presentation.Synchronization;
using dalnetix.Client.Win.App.Objects;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Core.Values;
using WinClient.Core;
using Welvolor.Spring;
using Spring.Context;

namespace TelsaVio.Client.Win.Base
{
    public partial class AppCommander
    {

        /// <summary>
        /// Subscribes the instance to GuiRequestor form, action, control and progress requests,
        /// shortcut form requests and WebView2 clicks, so these events reach this object for as
        /// long as it lives.
        /// </summary>
        private AppCommander()
        {
            // Each GuiRequestor event is routed to a handler method of this class with the
            // matching name.
            GuiRequestor.Instance.OnFormDisplayDemandedMessageHandler += GuiRequestor_FormDisplayDemanded;
            GuiRequestor.Instance.OnActionDemandedMessageHandler += GuiRequestor_ActionDemanded;
            GuiRequestor.Instance.OnCtrlDisplayDemandedMessageHandler += GuiRequestor_CtrlDisplayDemanded;
            GuiRequestor.Instance.ProgressDemanded += GuiRequestor_ProgressDemanded;
            ShortcutHandler.FormRequested += ShortcutHandler_FormRequested;
            
            // Links clicked in embedded WebView2 content arrive here as an action plus parameters
            // and are turned into detail forms or downloads.
            GlobalEvents.Instance.WebView2Clicked += GlobalEventsOnWebView2Clicked;
        }

        /// <summary>
        /// Handles only clicks that carry an "Id" parameter; clicks without it and actions other
        /// than the five listed do nothing. The Id text is parsed with new Guid, which throws
        /// FormatException for text that is not in GUID form.
        /// </summary>
        private void GlobalEventsOnWebView2Clicked(object sender, WebView2ClickedEventArgs e)
        {
            if (e.Parameters.TryGetValue("Id", out var id))
            {
                switch (e.Action)
                {
                    case "eform":
                        // The contract business object is loaded, but the form request is given
                        // the reference VO plus ShowAsDialog = false, so the details open
                        // non-modally.
                        var eformReferenceVo = new ContractVO(new Guid(id));
                        var contractBo = new ContractBO(eformReferenceVo);
                        contractBo.ensureLoaded();
                        var param = new Dictionary<string, object>
                        {
                            ["ShowAsDialog"] = false
                        };
                        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ShowEFormDetails, eformReferenceVo, param);
                        break;
                    case "person":
                        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, new PersonVO(new Guid(id)));
                        break;
                    case "institution":
                        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, new InstitutionVO(new Guid(id)));
                        break;
                    case "order":
                        // An order is loaded with EnsureLoaded(true, true, true) before display,
                        // and its parent instance is loaded the same way when one exists.
                        var instanceBo = new TOtemplateInstanceBO(new TOtemplateInstanceVO(new Guid(id)));
                        instanceBo.EnsureLoaded(true, true, true);
                        // Only an order with a parent instance gets the parent's product values
                        // computed. A top-level order is shown without them.
                        if (instanceBo.Values.ParentInstance != null)
                        {
                            // The transfer-order module setting supplies the highlight flag and
                            // the count of top products used when the parent's product values are
                            // built.
                            var setting = AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>();

                            instanceBo.ParentInstanceBO = new TOtemplateInstanceBO(instanceBo.Values.ParentInstance);
                            instanceBo.ParentInstanceBO.EnsureLoaded(true, true, true);
                            
                            // Product items with values are computed for the parent at the
                            // parent's own date and institution and stored on ParentInstanceBO
                            // before the detail form is requested.
                            instanceBo.ParentInstanceBO.TOvaluesProducts =
                                welvolor.dalnetix.Core.Objects.TransferOrders.TOValueBO.GetProductItemsWithValuesForTOinstance(
                                    instanceBo.ParentInstanceBO.Values,
                                    instanceBo.ParentInstanceBO.Values.Date, setting.HighlightTopProducts, setting.HighlightTopProductsCount, instanceBo.ParentInstanceBO.Values.Institution);
                        }

                        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TransferOrderDetailFRM, instanceBo);
                        break;
                    case "attachment":
                        // The suffix passed to the download starts as the raw Id text and is
                        // replaced by the stored file name only when the binary info returns a
                        // non-empty name.
                        var suffix = id;
                        var binaryInfo = welvolor.dalnetix.Client.Win.App.Services.UserProfileServices.GetBinaryFileInfo(new Guid(id));
                        if (!string.IsNullOrEmpty(binaryInfo?.FileName))
                        {
                            suffix = binaryInfo?.FileName;
                        }

                        // The download runs asynchronously. Its progress is reported through
                        // upService_BinaryDataOperationProgressChanged for each progress change.
                        welvolor.dalnetix.Client.Win.App.Services.UserProfileServices.DownloadFileAsync(new Guid(id), suffix, true, upService_BinaryDataOperationProgressChanged);
                        break;
                }
            }
        }
        
        /// <summary>
        /// Turns a download progress event into a percentage notification keyed by the file path,
        /// showing the file name and PercentComplete.
        /// </summary>
        private void upService_BinaryDataOperationProgressChanged(object sender, welvolor.dalnetix.Client.Win.App.Services.UserProfileServices.BinaryDataOperationProgressChangedEventArgs e)
        {
            Action updateFileProgressInvoker = delegate ()
            {
                PercentageProgressNotification.Notify(new PercentageProgressNotification.ProgressChangedEventArgs(e.FilePath,
                    Strings.txtPercentingProgressNotification,
                    Path.GetFileName(e.FilePath), e.PercentComplete));
            };

            // The notification is wrapped in a delegate and handed to
            // GuiRequestor.DemandActionInvoke rather than raised directly inside the progress
            // callback.
            GuiRequestor.Instance.DemandActionInvoke(updateFileProgressInvoker);

        }

        private welvolor.dalnetix.Client.Win.Base.Forms.Login.LoginWindow _startupWindow;
        private welvolor.dalnetix.Client.Win.Base.Forms.Login.LoginViewModel _startupVm;

        public ShellHost Shell { get; private set; }

        /// <summary>
        /// Exposes the shell as the owner window for dialogs. It is null until Shell has been
        /// assigned.
        /// </summary>
        public IWin32Window MainWindow
        {
            get { return Shell; }
        }

        /// <summary>
        /// The culture is set before Spring is started. The async-local storage and the
        /// AsyncLocalUnitOfWorkScope are then installed, so later unit-of-work lookups resolve per
        /// async flow.
        /// </summary>
        public void Initialize()
        {
            try
            {
                AppCultureProvider.AppCulture = ClientWinCFG.AppCulture;
                WinClient.Core.ApplicationContext.InitSpringOnly<welvolor.dalnetix.Client.Win.Base.Config.SpringFluentConfig>();
                AsyncLocalStorage.Set();
                IUnitOfWorkScope.Instance = new AsyncLocalUnitOfWorkScope();

                // AppTester.RunAsync is started without awaiting, so Initialize returns while it
                // may still be running.
                AppTester.RunAsync();
            }
            catch (Exception ex)
            {
                // Failures are logged to Trace and as fatal to Serilog but not rethrown, so the
                // caller goes on with startup even when Spring did not initialize.
                Trace.TraceError(ex.ToString());
                Serilog.Log.Fatal(ex, "Unable to initialize Spring");
            }
        }

        /// <summary>
        /// Must run after login, because it dereferences DataOwnerUser.Values to build the current
        /// schedule before reports are initialized.
        /// </summary>
        public void InitializeAppSession()
        {
            AppSession.Instance.CurrentSchedule = new ScheduleGUIO(AppSession.Instance.DataOwnerUser.Values, true);
            AppSession.Instance.InitializeReports();
        }

        /// <summary>
        /// Registers every startup checker on OnAppStartupCheckEvent, fires the check, and then
        /// adjusts the shell. Each call adds another subscription of every checker, so each extra
        /// call makes every check run once more.
        /// </summary>
        public void StartupCheck()
        {
            try
            {
                // AppStartupChecker.Sequence combines the expense diary and tracking diary
                // checkers into one handler, in that order, instead of subscribing them
                // separately.
                AppStartupChecker.Instance.OnAppStartupCheckEvent +=
                    AppStartupChecker.Sequence(
                        ExpenseDiaryAppStartupChecker.Instance.OnAppStartupCheckEvent,
                        TrackingDiaryAppStartupChecker.OnAppStartupCheckEvent);

                AppStartupChecker.Instance.OnAppStartupCheckEvent +=
                    TrackingSystemChecker.OnAppStartupCheckEvent;

                AppStartupChecker.Instance.OnAppStartupCheckEvent +=
                    NewContractsAppStartupChecker.OnAppStartupCheckEvent;

                AppStartupChecker.Instance.OnAppStartupCheckEvent +=
                    UpdateRequestAppStartupChecker.Instance.OnAppStartupCheckEvent;

                AppStartupChecker.Instance.OnAppStartupCheckEvent +=
                    DoubleVisitsAppStartupChecker.Instance.OnAppStartupCheckEvent;

                AppStartupChecker.Instance.OnAppStartupCheckEvent +=
                    SyncAppStartupChecker.OnAppStartupCheckEvent;

                AppStartupChecker.Instance.OnAppStartupCheckEvent +=
                    CarServiceAppStartupChecker.OnAppStartupCheckEvent;

                AppStartupChecker.Instance.OnAppStartupCheckEvent +=
                    ActivityUpdateRequestChecker.Instance.OnAppStartupCheckEvent;

                AppStartupChecker.Instance.OnAppStartupCheckEvent +=
                    ActivityStatesChecker.Instance.OnAppStartupCheckEvent;

                AppStartupChecker.Instance.OnAppStartupCheckEvent +=
                    OrderAppStartupChecker.OnAppStartupCheckEvent;

                // The two warehouse checks ignore the event argument and are wrapped in lambdas to
                // fit the handler signature.
                AppStartupChecker.Instance.OnAppStartupCheckEvent +=
                    _ => WarehouseTransactionNotification.CheckWFCTransactions();

                AppStartupChecker.Instance.OnAppStartupCheckEvent +=
                    _ => WarehouseTransactionDistributionNotification.CheckDaysOnStock();

                // With a shell present, Check is queued with BeginInvoke and runs later on the
                // shell's UI thread, after this method has finished. Without a shell it runs
                // synchronously right here.
                if (Shell != null)
                    Shell.BeginInvoke(new Action(AppStartupChecker.Instance.Check));
                else
                    AppStartupChecker.Instance.Check();

                Shell?.ShowCompany();

                // On a test server the shell is told the mobile web URL and the home page switches
                // to its test-server display.
                if (AppSession.Instance.IsTest)
                {
                    Shell?.HandleTestServer(AppSession.Instance.MobileWebUrl);
                    getHomePageFRM().updateDisplayForTestServer();
                }


                // Dynamic profile recalculation start and end are reported through the refresh
                // notification for the rest of the session.
                AppSession.Instance.DynamicProfilesRecalculateStarted +=
                    DynamicProfilesRefreshNotification.OnRefreshStartedEvent;
                AppSession.Instance.DynamicProfilesRecalculateFinished +=
                    DynamicProfilesRefreshNotification.OnRefreshEndedEvent;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }


            // These three calls sit outside the try block, so the session reload, application test
            // and auto-update run even when registering the checkers threw.
            AppSession.Instance.ReloadAsync();

            ApplicationTest.Run();
            AutoVersionUpdater.Run();
        }

        /// <summary>
        /// Opens the startup window unless the configuration hides the splash. Errors are shown to
        /// the user instead of being thrown.
        /// </summary>
        public void fdispAppSplash()
        {
            if (ClientWinCFG.HideSplash)
                return;

            try
            {
                EnsureStartupWindow();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Closes the startup window. Like the other splash helpers, it reports failures through
        /// showErrorMessage and never throws.
        /// </summary>
        public void fkillAppSplash()
        {
            try
            {
                CloseStartupWindow();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Passes a status message to the startup window, for example a progress text during
        /// loading.
        /// </summary>
        public void fupdAppSplash(string pMessage)
        {
            try
            {
                UpdateStartupStatus(pMessage);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Displays the main login screen and handles the complete login flow.
        /// </summary>
        /// <param name="shiftHeldAtLaunch">True when SHIFT was held while the client was starting up – skips domain login and remembered-SSO login too.</param>
        public async Task<bool> fdispLogin(bool shiftHeldAtLaunch = false)
        {
            // Loops until a login route completes both authentication and all post-login checks,
            // returning true. It returns false when the login screen gives no result, when login
            // is disabled, when the online role check fails, or on any exception. A failed
            // authentication or validation just starts the next iteration with domain login
            // already switched off.
            string loginName = string.Empty;
            bool domainLogin = true;
            bool loginCompleted = false;
            bool viaSso = false;
            bool viaRememberedSso = false;
            // SHIFT is checked both from the argument and from the keys held right now. Either one
            // forces the login form and suppresses domain login.
            bool showLoginForm = shiftHeldAtLaunch || (Control.ModifierKeys & Keys.Shift) != 0;
            // Holding SHIFT during a client restart behaves like holding it at the launch point.
            bool rememberedSsoTried = showLoginForm;
            // Stays Guid.Empty unless the login screen or a restart token supplies a user to
            // impersonate.
            System.Guid impersonatedUserId = System.Guid.Empty;
            PasswordExpiryVO passwordExpiry = null;

            //autorestart hack
            string userToken = AppSession.Instance.SystemInfo.Values.AutoRestartToken;
            // A non-empty auto-restart token is consumed once: the stored key is cleared right
            // away, so a later launch will not reuse it.
            bool logonAfterRestart = !string.IsNullOrEmpty(userToken);
            if (logonAfterRestart)
                SystemInfoBO.updateValueForKey("AUTORESTART_TOKEN", null);
            // The value "LOGOUT" is not a credential. It turns off restart login and forces the
            // login form without trying the remembered SSO session.
            if (userToken == "LOGOUT")
            {
                logonAfterRestart = false;
                showLoginForm = true;
                rememberedSsoTried = true;
            }

            // Marks that all initialization is complete and user interaction begins
            try
            {
                // When the emergency setting asks for it, export folder cleanup is queued as a
                // startup task before the loop starts.
                if (Dalnetix.Core.ServiceLocator.Locator.Get<ISecurityService>("SecurityService").GetEmergencySetting().CleanupExportFolderOnStartup)
                    AddStartupTasks(RecoveryService.CleanupExportFolderAsync());
                PerfMonAuditor.EndMeasureAppStart();
                // Iteration example without SHIFT or a token: first domain login; if that fails,
                // the remembered SSO session; if that fails too, the login screen on the same
                // pass.
                while (!loginCompleted)
                {
                    viaSso = false;
                    viaRememberedSso = false;
                    LoginResult loginResult;
                    // Domain login runs only on the first pass and only when the form is not
                    // forced. The flag is cleared before the attempt, so a failure falls through
                    // to the other routes.
                    if (domainLogin && !showLoginForm)
                    {
                        // Set this flag so the loop won't retry domain login again after failed
                        domainLogin = false;

                        // On failure, continue restarts the loop. Because domainLogin is now
                        // false, the next pass takes the else branch.
                        if (!DomainLogin(WindowsIdentity.GetCurrent().Name, ref loginName, ref passwordExpiry))
                            continue;

                        // This flag later keeps UpdateRememberedSsoLogin from clearing the stored
                        // SSO session.
                        AppSession.Instance.CurrentUserLoggedByDomain = true;
                        loginResult = LoginResult.LoggedSuccessfully;
                    }
                    else
                    {
                        // Clear the flag so if the loop goes back here again the next time, the user agent will show
                        // instead of a prompting the user to retry.
                        domainLogin = false;
                        string pwdHash;

                        // Remembered SSO session first: if the stored Inception ID session (or refresh token) is
                        // still valid, enter the client without any UI. Otherwise the login form opens as usual.
                        if (!rememberedSsoTried && !logonAfterRestart)
                        {
                            rememberedSsoTried = true;
                            // A remembered login skips the form entirely. Its password expiry is
                            // looked up with the server expiry type and jumps straight to result
                            // processing.
                            var rememberedLogin = await TryRememberedSsoLoginAsync();
                            if (rememberedLogin != null)
                            {
                                loginName = rememberedLogin;
                                viaSso = true;
                                viaRememberedSso = true;
                                passwordExpiry =
                                    PasswordPolicyBO.CurrentPasswordPolicy.GetPasswordExpiryForLogin(loginName,
                                        TelsaVio.Core.Objects.StaticLists.PasswordExpiryTypeSL.Server);
                                loginResult = LoginResult.LoggedSuccessfully;
                                goto afterAuthentication;
                            }
                        }

                        //restart application hack
                        if (logonAfterRestart)
                        {
                            try
                            {
                                // The decoded token is split on '|' into expiry, login, password
                                // hash and an optional impersonated user id, in that order.
                                var tokenBlob = welvolor.dalnetix.Common.Utils.Cryptography.Cipher.DecodeText(userToken);
                                var items = tokenBlob.Split('|');
                                // Fewer than three fields means the token cannot be used. The flag
                                // is cleared and the loop continues to the next route, here the
                                // login screen.
                                if (items.Length < 3)
                                {
                                    logonAfterRestart = false;
                                    continue;
                                }

                                DateTime expiryDateTime;
                                // The expiry is parsed with the invariant culture first, then with
                                // the current culture. If both fail, expiryDateTime stays
                                // DateTime.MinValue, which is always before now, so the token
                                // counts as expired.
                                if (!DateTime.TryParse(items[0], System.Globalization.CultureInfo.InvariantCulture,
                                        System.Globalization.DateTimeStyles.None, out expiryDateTime))
                                    DateTime.TryParse(items[0], out expiryDateTime);

                                // An expired token is dropped in the same way as a malformed one.
                                if (expiryDateTime < DateTime.Now)
                                {
                                    logonAfterRestart = false;
                                    continue;
                                }
                                var login = items[1];
                                var passwdHash = items[2];

                                var impersonatedUserIdString = items.Length > 3 ? items[3] : string.Empty;
                                var impersonatedUserIdResult = System.Guid.Empty;
                                // A fourth field that is not valid GUID text is ignored by the
                                // empty catch, and impersonation stays Guid.Empty.
                                if (impersonatedUserIdString.Length > 0)
                                {
                                    try
                                    {
                                        impersonatedUserIdResult = new System.Guid(impersonatedUserIdString);
                                    }
                                    catch { }
                                }

                                // After this branch the login name and hash go to
                                // LoginOnlineOffline below, which supplies both the login result
                                // and the password expiry.
                                loginName = login;
                                pwdHash = passwdHash;
                                impersonatedUserId = impersonatedUserIdResult;
                                logonAfterRestart = false;
                            }
                            catch
                            {
                                logonAfterRestart = false;
                                continue;
                            }
                        }
                        else
                        {
                            // The login screen does its own authentication and returns login,
                            // impersonated id, SSO flag and password expiry. No value means the
                            // user left it, and fdispLogin returns false.
                            var loginScreenResult = await ShowLoginScreenAsync();
                            if (!loginScreenResult.HasValue)
                                return false;
                            (loginName, impersonatedUserId, viaSso, passwordExpiry) = loginScreenResult.Value;
                            loginResult = LoginResult.LoggedSuccessfully;
                            goto afterAuthentication;
                        }

                        (loginResult, passwordExpiry, _) = await LoginOnlineOffline(loginName, pwdHash);
                    }

                    // All routes meet here. Password expiry is passed as null for SSO logins, so
                    // no expiry handling applies to them.
                    afterAuthentication:

                    var isLoggedIn = await ProcessLoginResultAsync(loginName, loginResult, viaSso ? null : passwordExpiry);
                    // The database owner is checked only when the client runs against a local
                    // database. With RunAgainstServerDb, this check is skipped.
                    if (isLoggedIn && (AppSession.RunAgainstServerDb || await ValidateDbOwnerAsync(impersonatedUserId)))
                    {
                        (bool impersonated, impersonatedUserId) = await ImpersonateUserAsync(impersonatedUserId);
                        // If impersonation did not succeed, loginCompleted stays false and the
                        // loop tries again.
                        if (impersonated)
                        {
                            // The export folder cleanup is started again here, once the
                            // impersonation has happened, without awaiting it.
                            if (Dalnetix.Core.ServiceLocator.Locator.Get<ISecurityService>("SecurityService").GetEmergencySetting().CleanupExportFolderOnStartup)
                                RecoveryService.CleanupExportFolderAsync();
                            // The proxy gets the data owner's login and password hash, which after
                            // impersonation may differ from the name typed at login.
                            MobileProxy.SetCredentials(AppSession.Instance.DataOwnerUser.Values.LoginName,
                                AppSession.Instance.DataOwnerUser.Values.PasswordHash, false);
                            try
                            {
                                // SSO users get a security context built from the login name only.
                                // Everyone else also passes the password hash. Failures in either
                                // case are logged and login continues.
                                if (viaSso)
                                {
                                    // No domain login exists for Inception ID users – skip SSO impersonation and
                                    // initialize the security context with the login name only.
                                    WinClient.Core.ApplicationContext.InitSecurity(AppSession.Instance.DataOwnerUser.Values
                                        .LoginName);
                                }
                                else
                                {
                                    WinClient.Core.ApplicationContext.InitSecurity(AppSession.Instance.DataOwnerUser.Values
                                        .LoginName, AppSession.Instance.DataOwnerUser.Values.PasswordHash, true);
                                }
                            }
                            catch (Exception ex)
                            {
                                Serilog.Log.ForContext(typeof(AppCommander)).Error(ex, "Security initialization failed");
                            }

                            // After a password login, a stale Inception ID session is dropped.
                            UpdateRememberedSsoLogin(viaSso, viaRememberedSso);

                            // The signed-in user is set before the role check below, so it happens
                            // even when that check then refuses the login.
                            SetStartupSignedInUser();

                            // online server validation
                            if (AppSession.Instance.IsUserInRole(SectionType.Login, ActionType.DisableLogin))
                            {
                                   
                                try
                                {
                                    // A local DisableLogin role is confirmed online for the
                                    // WinClient and the WebClient application type. Only a
                                    // positive server answer blocks the login.
                                    if (IsUserInRoleOnline(ApplicationType.WinClient,
                                            SectionType.Login,
                                            ActionType.DisableLogin,
                                            ApplicationType.WebClient))
                                    {
                                        // A blocked user gets a warning and fdispLogin returns
                                        // false instead of looping back to the login form.
                                        StyledMessageBoxFRM.Show(Strings.MSG_Warning, Strings.msgWinClientLoginDisabled, StyledMessageBoxFRM.StyledMessageBoxButton.Ok, StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
                                        return false;
                                    }
                                    else
                                    {
                                        loginCompleted = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // If the online check throws, the login is refused as well:
                                    // the failure is logged with the login name and the user is
                                    // warned.
                                    Serilog.Log.Error(ex,
                                        "Proxy.IsUserInRole({Login},WinClient,Login,DisableLogin) failed",
                                        AppSession.Instance.DataOwnerUser.Values.LoginName);
                                    StyledMessageBoxFRM.Show(Strings.MSG_Warning, Strings.msgWinClientLoginDisabledOnlineCheckFailed, StyledMessageBoxFRM.StyledMessageBoxButton.Ok, StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
                                    return false;
                                }
                            }
                            else
                            {
                                // Users without the local DisableLogin role are accepted without
                                // asking the server.
                                loginCompleted = true;

                            }
                        }
                    }
                        
                }

                // Reached only after loginCompleted was set. Every other exit returns false from
                // within the loop.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception that escapes the login flow is shown to the user and counts as a
                // failed login.
                AppSession.showErrorMessage(ex);
                return false;
            }
        }

        /// <summary>
        /// Asks the server whether the user has the role for either application type and returns
        /// true if one of them matches. A missing proxy yields false, which the caller treats as
        /// not disabled; exceptions reach the caller.
        /// </summary>
        private bool IsUserInRoleOnline(ApplicationType applicationType,
            SectionType sectionType,
            ActionType actionType,
            ApplicationType additionalApplicationType)
        {
            try
            {
                // pdispDefault(true) is undone in the finally block, so pdispDefault(false) runs
                // even when a REST call throws.
                pdispDefault(true);
                var proxy = BaseServerProxy.GetProxy();
                if (proxy == null)
                {
                    return false;
                }
               
                // The queries are built from enum names, for example
                // "WinClient.Login.DisableLogin" and "WebClient.Login.DisableLogin".
                string query1 = $"{applicationType}.{sectionType}.{actionType}";
                string query2 = $"{additionalApplicationType}.{sectionType}.{actionType}";
                bool main = proxy.CallRestService<bool>(
                    "Account/IsInRole",
                    new WebClient.Mobile.Queries.StringQuery
                    { Text = query1 });
                // The || operator short-circuits, so the second REST call is made only when the
                // first returns false.
                return main || proxy.CallRestService<bool>(
                    "Account/IsInRole",
                    new WebClient.Mobile.Queries.StringQuery
                    { Text = query2 });
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Attempts to log in with the Inception ID session stored from a previous sign-in, without any UI.
        /// </summary>
        /// <returns>The login name of the remembered user, or null when no (valid) remembered session exists.</returns>
        private static async Task<string> TryRememberedSsoLoginAsync()
        {
            // The attach is best effort – when attaching failed, the load below finds nothing and the
            // login form goes ahead as before.
            SsoLocalSession.Attach();
            // No stored session, a session without refresh token, or an impersonation session all
            // lead to null and so to the normal login form.
            var session = SsoLocalSession.TryLoad();
            if (session == null || string.IsNullOrEmpty(session.RefreshToken) || session.Impersonation)
                return null;

            // The remembered user is not in the local database.
            if (!AppSession.Instance.CurrentUser.findByLogin(session.Login))
            {
                // The remembered login must exist in the local user table. findByLogin also
                // selects it as the current user for the steps below.
                Serilog.Log.ForContext(typeof(AppCommander))
                    .Information("Remembered Inception ID user {Login} is not in the local DB", session.Login);
                return null;
            }

            // An expired access token is not handed to the proxy.
            MobileProxy.SetSsoSession(session.Login, session.IsExpired ? null : session.AccessToken);

            // Ceiling on the whole remembered-login probe.
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(10));
            // The whole probe shares one 10-second token. A result of true counts as success,
            // while false or null does not.
            var ok = await MobileProxy.RefreshTokenAsync(cts.Token) == true;
            if (!ok && session.IsExpired)
            {
                // The proxy token is gone, too – renew it directly with the refresh token Inception ID issued.
                ok = await InceptionIdSessionTokenAsync(cts.Token) != null;
            }

            // Example: a session whose access token has not expired is accepted even if the server
            // refresh failed. An expired one needs one of the two refreshes to succeed.
            if (ok || !session.IsExpired)
            {
                // The current user is fully loaded before the login name is handed back for result
                // processing.
                AppSession.Instance.CurrentUser.ensureLoaded(true, true);
                return session.Login;
            }

            // Neither the server session nor the refresh could be renewed – back to the login screen.
            Serilog.Log.ForContext(typeof(AppCommander))
                .Information("Remembered Inception ID session of {Login} could not be renewed", session.Login);
            // On failure the SSO state on the proxy is cleared, so the later password login does
            // not carry the stale token.
            MobileProxy.ClearSsoSession();
            return null;

        }

        /// <summary>
        /// Renews the remembered Inception ID session with the stored refresh token and hands the new access token
        /// to the proxy. Null when no valid session exists.
        /// </summary>
        private static async Task<string> InceptionIdSessionTokenAsync(CancellationToken cancellationToken)
        {
            // Reloads the stored session instead of taking it as a parameter. A missing session or
            // refresh token gives null without any network call.
            var session = SsoLocalSession.TryLoad();
            if (session?.RefreshToken == null)
                return null;

            // A failed refresh returns null and leaves the stored session and proxy untouched.
            var refresh = await InceptionIdSignIn.RefreshAsync(session.RefreshToken, cancellationToken);
            if (!refresh.Success)
                return null;

            // The refreshed tokens are stored together with the login and enrollment code, and the
            // new access token goes to the proxy, so both stay in step.
            SsoLocalSession.Remember(session.Login, session.EnrollmentCode, refresh);
            MobileProxy.SetSsoSession(session.Login, refresh.AccessToken);
            return refresh.AccessToken;
        }

        /// <summary>
        /// Removes the remembered Inception ID session after a password login, so that it is not used at the next
        /// launch. Single sign-on and domain logins leave it as it is.
        /// Never throws – a failure here only means the file will not be used at the next launch.
        /// </summary>
        private static void UpdateRememberedSsoLogin(bool viaSso, bool viaRememberedSso)
        {
            // Any exception is logged as a warning and swallowed, so a failure here never blocks a
            // completed login.
            try
            {
                // SSO, remembered SSO and domain logins keep the stored session. Only a password
                // login reaches the clearing below.
                if (viaSso || viaRememberedSso || AppSession.Instance.CurrentUserLoggedByDomain)
                {
                    return;
                }

                // Password login: a stale Inception ID session must not be used at the next launch.
                SsoLocalSession.Clear(false);
                MobileProxy.ClearSsoSession();
            }
            catch (Exception ex)
            {
                Serilog.Log.ForContext(typeof(AppCommander))
                    .Warning(ex, "Updating the remembered Inception ID login failed");
            }
        }

        /// <summary>
        /// Checks a login against the server and maps the outcome to Success, Rejected or
        /// Unreachable. It sets the proxy credentials as a side effect, and on success it stores
        /// the password hash locally.
        /// </summary>
        private async Task<OnlineLoginOutcome> LoginOnline(string loginName, string pwdHash)
        {
            Serilog.Log.Information("Login failed, trying logon against server");
            try
            {
                // Pass the credentials explicitly to the proxy.
                MobileProxy.SetCredentials(loginName, pwdHash, false);
                // A proxy that cannot be created is treated as a rejected login, not as an
                // unreachable server.
                var proxy = await MobileProxy.Create();
                if (proxy is null)
                    return OnlineLoginOutcome.Rejected;

                // Updating the password policy for this user is the call that actually reaches the
                // server. An AuthenticationException from it means the credentials were refused.
                await PasswordPolicyBO.updateFromServer(proxy, new UserVO { LoginName = loginName });
            }
            catch (AuthenticationException)
            {
                // Wrong username or password: the server is reachable, login denied.
                return OnlineLoginOutcome.Rejected;
            }
            catch (Exception ex)
            {
                Serilog.Log.ForContext(typeof(AppCommander))
                    .Warning(ex, "Can't verify account against server");
                return OnlineLoginOutcome.Unreachable;
            }

            // The server acknowledged the user – reload the user and store the password hash locally.
            try
            {
                // After the server accepted the credentials, the local user is selected, reloaded
                // and given the verified hash. A failure in these local steps also counts as
                // Rejected.
                AppSession.Instance.CurrentUser.findByLogin(loginName);
                AppSession.Instance.CurrentUser.ensureLoaded(true, true);
                AppSession.Instance.CurrentUser.setPwdHash(pwdHash , AppSession.Instance.CurrentUser.Values);
                return OnlineLoginOutcome.Success;
            }
            catch (Exception ex2)
            {
                Serilog.Log.ForContext(typeof(AppCommander)).Error(ex2, "Can't verify account against server");
                return OnlineLoginOutcome.Rejected;
            }
        }

        
        /// <summary>
        /// Applies the culture from the user's WinClient settings only when it differs from the
        /// current thread culture.
        /// </summary>
        public static void SwitchCultureByUserPreferences()
        {
            CultureInfo cultureInfo = AppSession.Instance.WinClientUserSetting.AppCulture;

            // Equal cultures end the method early, so the localization helper and the configured
            // culture are not touched again.
            if (System.Threading.Thread.CurrentThread.CurrentCulture.Equals(cultureInfo))
                return;

            // The culture is handed to the localization helper and saved to the configuration by
            // name, for example "de-DE".
            LocalizationHelper.Instance.Culture = cultureInfo;
            ClientWinCFG.AppCulture = cultureInfo.Name;
        }
    }
}
