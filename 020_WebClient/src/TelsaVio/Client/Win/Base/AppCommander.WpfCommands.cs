/*
 * Opens dialogs and documents for the application's command dispatch, and restarts or logs out the
 * client. Each opener receives an object[] of loosely typed parameters and picks out the values it
 * needs by runtime type, such as a GuiRequestor.DialogToken, a position, a parent form, a view
 * model or a business object. When a token was passed, the result goes back through
 * GuiRequestor.Instance. Most openers call pdispDefault(true) before building the UI and
 * pdispDefault(false) before showing it modally and again in finally, and they report exceptions
 * through AppSession.showErrorMessage instead of rethrowing. The restart path builds an encoded
 * token, stores it under the AUTORESTART_TOKEN SystemInfo key and then starts either the legacy
 * restarter or the packaged restart.
 */
using welvolor.dalnetix.Client.Win.App.Forms.Profiles;
using welvolor.dalnetix.Client.Win.AutoRestart;
using welvolor.dalnetix.Client.Win.Base;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Common.Utils.Cryptography;
using welvolor.dalnetix.Core.Objects.G2NDiscount;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Presentation.Update;
using dalnetix.Client.Win.App.Forms.TransferOrders;
using Dalnetix.Client.Win.GrossToNet;
using Dalnetix.Client.Win.Issues;
using Dalnetix.Client.Win.Issues.ViewModels;
using Dalnetix.Core.ServiceLocator;
using TelsaVio.Client.Win.App.Controls.ActRep;
using TelsaVio.Client.Win.Base.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ReactiveUI;
using Serilog;
using System;
using System.Collections;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;


namespace TelsaVio.Client.Win.Base
{
    public partial class AppCommander
    {
       #region Wpf commands
        /// <summary>
        /// Wraps a WPF control in a Window unless it already is one, initialises its view model and
        /// the control from the same parameters, sizes and places the window, and shows it modally
        /// over dialogParent or MainWindow. windowSize applies only when a new wrapper Window is
        /// created here; a control that is itself a Window keeps its own size, title and closing
        /// wiring.
        /// </summary>
        void ShowWpfDialog(System.Windows.Controls.Control control, object[] parameters, bool fullScreen = false, Size? windowSize = null)
        {
            try
            {
                // The measurement is ended just before the window is shown, so it covers
                // preparation and not the time the user spends in the dialog.
                var gMeasureGuid = PerfMonAuditor.StartMeasure(PerfMonAuditor.AuditActionType.Open, control.GetType().Name);

                // The first value of each kind wins and a missing kind gives null. A boxed
                // System.Drawing.Point also matches OfType<Point?>, so a plain Point in the
                // parameters supplies the position.
                var dialogToken = parameters.OfType<GuiRequestor.DialogToken>().FirstOrDefault();
                var position = parameters.OfType<System.Drawing.Point?>().FirstOrDefault();
                var dialogParent = parameters.OfType<Form>().FirstOrDefault();

                pdispDefault(true);

                // A view model that reports any code other than Ok stops the method before a
                // window exists. Its message is shown only when it is non-empty, so a failure with
                // an empty message closes silently.
                var dataViewModel = control.DataContext as BaseViewModel;
                if (dataViewModel != null)
                {
                    var err = dataViewModel.InitializeData(parameters);
                    if (err.Code != BaseViewModel.InitializeErrorInfo.ErrorCode.Ok)
                    {
                        if (!string.IsNullOrEmpty(err.Message))
                        {
                            AppMessageBox.Show(err.Message);
                        }
                        pdispDefault(false);
                        return;
                    }
                }
                else
                    dataViewModel = null;

                // The control is initialised after its view model, so it can rely on data the view
                // model has already loaded.
                if (control is IBaseControl)
                {
                    ((IBaseControl)control).Initialize(parameters);
                }

                var window = control as Window;
                if (window == null)
                {
                    window = new Window
                    {
                        DataContext = control.DataContext, Content = control
                    };

                    // The binding path "Title" resolves against the window's DataContext, which is
                    // the same object as the control's DataContext.
                    if (control.DataContext is ITitle)
                        window.SetBinding(Window.TitleProperty, "Title");

                    // Subscribing here passes the wrapper window's Closing event to the control,
                    // which only sees that event through this handler.
                    if (control is dalnetix.Client.Smart.Shared.IClosing)
                    {
                        window.Closing += ((dalnetix.Client.Smart.Shared.IClosing)control).OnClosing;
                    }

                    // Each dimension is capped at 90% of the work area. For example, a requested
                    // 2000x1200 on a 1920x1040 work area becomes 1728x936.
                    if (windowSize != null)
                    {
                        /// lets check if the size fits the screen
                        var screenSize = SystemParameters.WorkArea;
                        window.Width = Math.Min(windowSize.Value.Width, screenSize.Width * 0.9);
                        window.Height = Math.Min(windowSize.Value.Height, screenSize.Height * 0.9);
                    }
                }
                if (fullScreen)
                    window.WindowState = WindowState.Maximized;

               // An explicit point sets Left/Top directly. Without one, the window is centred on
               // its owner, and Left stays NaN, so EnsureVisible then returns at once.
               if (position != null)
               {
                    window.Top = position.Value.Y;
                    window.Left = position.Value.X;
               }
               else
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

               EnsureVisible(window);

                PerfMonAuditor.EndMeasure(gMeasureGuid);

                // The window is shown only while DialogResult is still null. pdispDefault(false)
                // runs first so that state is cleared while the modal dialog is open.
                if (window.DialogResult == null)
                {
                    pdispDefault(false);
                    // The owner is set through the interop handle of a WinForms form, so the WPF
                    // window stays above that form. It is then centred explicitly on that owner.
                    new System.Windows.Interop.WindowInteropHelper(window).Owner = welvolor.dalnetix.Client.Win.App.Themes.WindowOwner.TopLevelHandle(dialogParent ?? MainWindow);
                    TelsaVio.Client.Win.Base.Services.WpfWindowCentering.CenterOnInteropOwner(window);
                    window.ShowDialog();
                }
                // The caller is notified only when a token was passed and the dialog closed with
                // true. Cancel or false sends nothing. ReturnObject is null when the control had
                // no BaseViewModel.
                if (dialogToken != null)
                {
                    if (window.DialogResult != null)
                    {
                        if (window.DialogResult.Value)
                        {
                            GuiRequestor.Instance.NotifyDialogCompletedExt(DialogResult.OK, dialogToken, dataViewModel?.ReturnObject);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                // Runs after the early return on a failed InitializeData and after exceptions as
                // well.
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Keeps a WPF window within the working area of some screen.
        /// </summary>
        private static void EnsureVisible(Window win)
        {
            // Left is NaN until the window has been given an explicit position, and a NaN
            // rectangle cannot be tested against the screens.
            if (Double.IsNaN(win.Left))
                return; // the position has not been laid out yet, nothing to verify against the screens

            // The double coordinates are truncated to whole numbers for the WinForms Rectangle
            // used by Screen.
            System.Drawing.Rectangle windowRect = new System.Drawing.Rectangle((int)win.Left, (int)win.Top,
                (int)win.Width, (int)win.Height);

            // A window that lies fully inside the working area of any screen is left where it is.
            if (Screen.AllScreens.Any(s => s.WorkingArea.Contains(windowRect)))
                return;

            // Screen.GetWorkingArea(Rectangle) gives the working area of the screen holding the
            // largest part of the window, and that area becomes the target.
            var workingArea = Screen.GetWorkingArea(windowRect);

            // The right and bottom overflow is fixed first, then the left and top. On a 0..1920
            // area, a window at Left 1800 with Width 400 moves to 1520. A 2000-wide window at Left
            // 100 goes to -80 and then to 0, so a window wider than the area ends up aligned to
            // its left edge.
            win.Left += Math.Min(0, workingArea.Left + workingArea.Width - win.Left - win.Width);
            win.Left -= Math.Min(0, win.Left - workingArea.Left);
            win.Top += Math.Min(0, workingArea.Top + workingArea.Height - win.Top - win.Height);
            win.Top -= Math.Min(0, win.Top - workingArea.Top);
        }

        /// <summary>
        /// Shows the gross-to-net discount detail for the first G2NDiscountBO in the parameters.
        /// DiscountTypeUiResolver picks the view model for that discount.
        /// </summary>
        private void fdispGrossToNetDetailDialog(object[] parameters)
        {
            try
            {
                var dialogToken = parameters.OfType<GuiRequestor.DialogToken>().FirstOrDefault();

                pdispDefault(true);
                var dateTime = DateTime.Now;

                G2NDiscountBO b = parameters.OfType<G2NDiscountBO>().FirstOrDefault();
                // Both log entries use Warning level and carry the discount Id. The second one
                // adds the time spent resolving the view model and constructing the dialog,
                // measured from dateTime.
                Log.Warning($"G2N Discount Detail requested:{b.Values.Id}");

                var vm = DiscountTypeUiResolver.GetViewModel(b);
                // When no view model fits the discount, nothing is shown and the caller gets no
                // notification. finally still clears the pdispDefault state.
                if (vm == null)
                {
                    return;
                }

                DiscountDetail dg = new DiscountDetail(vm);
                Log.Warning($"G2N Discount Detail shown:{b.Values.Id} in {(DateTime.Now - dateTime).TotalMilliseconds} ms");
                if (dg.DialogResult == null)
                {
                    dg.Top = 48;
                    dg.WindowState = WindowState.Maximized;
                    pdispDefault(false);
                    dg.ShowDialog();
                }
                // Same rule as ShowWpfDialog: only a true DialogResult with a token sends the view
                // model's ReturnObject.
                if (dialogToken != null)
                {
                    if (dg.DialogResult != null)
                    {
                        if (dg.DialogResult.Value)
                        {
                            GuiRequestor.Instance.NotifyDialogCompletedExt(DialogResult.OK, dialogToken, vm.ReturnObject);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Shows an issue in IssueDetail using an IssueViewModel from the service locator. The view
        /// model is initialised with all parameters.
        /// </summary>
        private void fdispIssueDetailDialog(object[] parameters)
        {
            try
            {
                var dialogToken = parameters.OfType<GuiRequestor.DialogToken>().FirstOrDefault();

                pdispDefault(true);

                IssueViewModel issueVm = Locator.Get<IssueViewModel>();
                // The error info returned here is not consulted, so the dialog opens whatever
                // InitializeData reports.
                issueVm.InitializeData(parameters);

                IssueDetail dg = new IssueDetail(issueVm);
                if (dg.DialogResult == null)
                {
                    pdispDefault(false);
                    dg.ShowDialog();
                }
                if (dialogToken != null)
                {
                    if (dg.DialogResult != null)
                    {
                        if (dg.DialogResult.Value)
                        {
                            // The caller receives ReturnObject only when a token was passed and
                            // the dialog closed with true.
                            GuiRequestor.Instance.NotifyDialogCompletedExt(DialogResult.OK, dialogToken, issueVm.ReturnObject);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Opens the synchronisation window without blocking the caller. No token is read and
        /// pdispDefault is not touched.
        /// </summary>
        private void fdispSyncView(object[] parameters)
        {
            try
            {
                var syncView = new dalnetix.Client.Smart.Synchronization.SyncView();
                // With no Shell, the owner handle is zero and the window has no owner.
                new System.Windows.Interop.WindowInteropHelper(syncView).Owner = Shell?.Handle ?? IntPtr.Zero;
                // With null parameters, the view is shown without InitializeView.
                if (parameters != null)
                    syncView.InitializeView(parameters);

                // Observable.Start schedules ShowDialog on the ReactiveUI main-thread scheduler,
                // so this method can return before the modal loop begins.
                Observable.Start(() =>
                {
                    try
                    {
                        syncView.ShowDialog();
                    }
                    catch (System.InvalidOperationException)
                    {
                        // thrown by Window.ShowDialog() when the window is disposed (closed) while ShowDialog() is still executing
                    }
                }, RxApp.MainThreadScheduler);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Shows a WinForms picker at the mouse cursor and returns the chosen IValueObject to the
        /// token holder on OK.
        /// </summary>
        private void fdispGraphicPopupPickerFRM(object[] parameters)
        {
            try
            {
                //***** שליפת פרמטרים
                // דגלים
                GuiRequestor.DialogToken dialogToken = null;

                // יצירת הטופס
                GraphicPopupPickerFRM dialog = new GraphicPopupPickerFRM();

                // Parameters are sorted by runtime type, and a later value of the same kind
                // overwrites an earlier one. Every element of a collection must be an
                // IValueObject, or Cast throws and the error is shown. Null entries are skipped.
                foreach (object parameter in parameters)
                    if (parameter != null)
                    {
                        if (parameter is ICollection)
                            dialog.DisplayOptions = ((ICollection)parameter).Cast<IValueObject>().ToList();
                        else if (parameter is int)
                            dialog.ButtonSize = (int)parameter;
                        else if (parameter is string)
                            dialog.ImageNameProperty = (string)parameter;
                        else if (parameter is GuiRequestor.DialogToken)
                            dialogToken = (GuiRequestor.DialogToken)parameter;
                    }

                //***** רענון נתונים
                dialog.RefreshData();

                // מיקום ראשוני
                dialog.StartPosition = FormStartPosition.Manual;
                // Cursor.Position is in screen coordinates, which fits FormStartPosition.Manual.
                dialog.Location = Cursor.Position;

                dialog.BringToFront();

                // Only OK is reported, together with SelectedOption. The token may still be null
                // if none was passed.
                var dialogResult = dialog.ShowDialog(MainWindow);
                if (dialogResult.Equals(DialogResult.OK))
                {
                    // החזרת פריט שנבחר
                    IValueObject selectedObj = dialog.SelectedOption;
                    GuiRequestor.Instance.NotifyDialogCompletedExt(dialogResult, dialogToken, selectedObj);
                }

                dialog.Dispose();
            }
            catch (System.Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// With prompt false, or with automatic updating enabled, the restart runs at once.
        /// Otherwise the user is asked first.
        /// </summary>
        private void fdispAutoRestart(bool prompt)
        {
            try
            {
                if (!prompt || AutoVersionUpdater.AutoUpdateEnabled)
                {
                    AutoRestart();
                }
                else
                {
                    // The same condition chooses both the text and the buttons. If skipping is
                    // disabled in the module settings, or the current update is required, only an
                    // OK button appears, so declining is not offered.
                    DialogResult result = StyledMessageBoxFRM.Show(LocalizeKey("MSG_AutoRestart_Header", "Automatic Update"),
                        AppSession.Instance.GetModuleSetting<ApplicationModuleSetting>().VersionUpdate_DisableSkipOption || UpdateService.Current?.IsRequired == true
                        ? LocalizeKey("MSG_AutoRestart_ok_only", "The new version has been downloaded. To complete the update process the application will now restart itself.")
                        : LocalizeKey("MSG_AutoRestart", "CAUTION:  Automatic Update of the system is done. To complete the update process, press OK."),
                        AppSession.Instance.GetModuleSetting<ApplicationModuleSetting>().VersionUpdate_DisableSkipOption || UpdateService.Current?.IsRequired == true ? StyledMessageBoxFRM.StyledMessageBoxButton.Ok : StyledMessageBoxFRM.StyledMessageBoxButton.OkCancel,
                        StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation, MainWindow);

                    // Any answer other than OK or Yes postpones the restart rather than cancelling
                    // it.
                    if (result == DialogResult.OK || result == DialogResult.Yes)
                    {
                        AutoRestart();
                    }
                    else
                    {
                        // in 10 minutes fire autorestart
                        ThreadPool.QueueUserWorkItem(_ =>
                        {
                            // 600000 ms is 10 minutes, after which a thread-pool thread marshals
                            // AutoRestart onto Shell's UI thread. If Shell is null by then,
                            // nothing runs.
                            Thread.Sleep(600000);
                            Shell?.BeginInvoke((Action)AutoRestart);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Builds the restart token from the current user's login name, password hash and
        /// impersonated user id, using Guid.Empty when nobody is impersonated. The token is encoded
        /// with Cipher.EncodeText before it is handed on, and the restart result is ignored.
        /// </summary>
        private static void AutoRestart()
        {
            var user = AppSession.Instance.CurrentUser.Values;
            var impersonatedUserId = AppSession.Instance.IsImpersonating
                ? AppSession.Instance.ImpersonatedUser.Values.Id
                : Guid.Empty;

            RestartWithToken(Cipher.EncodeText(SystemInfoBO.CreateAutoRestartToken(user.LoginName, user.PasswordHash, impersonatedUserId)));
        }

        /// <summary>
        /// Restarts with the logout token. When no restart could be started, the application is closed.
        /// </summary>
        private static void fdispLogout()
        {
            // the remembered sign-in must not outlive the logout
            try
            {
                // Failures while clearing the remembered sign-in are only logged, so the logout
                // still goes on to restart.
                SsoLocalSession.Clear(waitForRevoke: true);
                Welvolor.Dalnetix.Common.MobileProxy.ClearSsoSession();
            }
            catch (Exception ex)
            {
                Log.ForContext<AppCommander>().Warning(ex, "Clearing the remembered Inception ID login on logout failed");
            }

            // The literal "LOGOUT" is stored under the same key in place of the encoded credential
            // token.
            if (!RestartWithToken("LOGOUT"))
            {
                Log.ForContext<AppCommander>().Warning("Logout could not restart through the loader, closing the application");
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Records the restart token under SystemInfo and starts a fresh instance, either the legacy auto
        /// restarter or, in a package, this very install.
        /// </summary>
        /// <returns><see langword="true"/> when the successor was started and the caller should let this one exit.</returns>
        private static bool RestartWithToken(string token)
        {
            // Packaged installs take their own restart path and never construct the legacy
            // AutoRestart.
            if (Seltevan.Common.Utils.PackageInfo.IsPackaged)
                return RestartPackaged(token);

            AutoRestart autoRestart = new AutoRestart(AutoRestartExceptionOccurredHandler);

            try
            {
                // The token is stored before the successor is launched, so it is already in place
                // when the new instance starts.
                SystemInfoBO.updateValueForKey("AUTORESTART_TOKEN", token);
                return autoRestart.Run();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return false;
            }
            finally
            {
                // The handler is detached whether Run returned or threw.
                autoRestart.ExceptionOccurred -= AutoRestartExceptionOccurredHandler;
            }
        }

        /// <summary>
        /// The packaged counterpart of the desktop restart. The token is recorded under the same SystemInfo key,
        /// a staged update is installed when there is one, otherwise the current version is started again after
        /// this one has exited.
        /// </summary>
        /// <returns><see langword="true"/> when a successor was started and the caller should exit.</returns>
        private static bool RestartPackaged(string token)
        {
            try
            {
                // The token is written first, so even the fallback restart of the current version
                // finds it.
                SystemInfoBO.updateValueForKey("AUTORESTART_TOKEN", token);

                // ToList copies the arguments, so adding "--db" does not change the source
                // sequence.
                var args = Seltevan.Common.Utils.PackageRestart.NextStartArguments?.ToList()
                    ?? Seltevan.Common.Utils.PackageRestart.ArgumentsOfThisInstance().ToList();

                // the database of this instance is passed on unless the successor's arguments are already set
                // or it runs against the server database
                if (Seltevan.Common.Utils.PackageRestart.NextStartArguments == null
                    && !AppSession.RunAgainstServerDb
                    && !args.Any(a => string.Equals(a, "--db", StringComparison.OrdinalIgnoreCase))
                    && !string.IsNullOrEmpty(DataCFG.SqlDatabase))
                {
                    args.Add("--db");
                    args.Add(DataCFG.SqlDatabase);
                }

                // The `is { }` pattern both null-checks and binds the current update.
                if (UpdateService.Current is { } update)
                {
                    try
                    {
                        // The asynchronous install runs on a thread-pool thread and is waited on
                        // there, so its continuations do not need the calling UI thread. A true
                        // result means the update took over the restart.
                        if (Task.Run(() => update.TryRestartIntoUpdate(Seltevan.Common.Utils.PackageRestart.Join(args))).GetAwaiter().GetResult())
                        {
                            return true;
                        }
                    }
                    catch (Exception updateEx)
                    {
                        // A failed install is not fatal: control falls through and restarts the
                        // current version.
                        Log.ForContext<AppCommander>().Error(updateEx, "Installing the staged update failed, restarting the current version");
                    }
                }

                // The successor is arranged to start after this process ends, and then the process
                // exits with code 0.
                Seltevan.Common.Utils.PackageRestart.StartAfterExit(args);
                Environment.Exit(0);
                return true;
            }
            catch (Exception ex)
            {
                // Only failures that occur before the exit reach here. The method then returns
                // false, and fdispLogout closes the application.
                Log.ForContext<AppCommander>().Error(ex, "Restart of the packaged application failed");
                AppSession.showErrorMessage(ex);
                return false;
            }
        }

        /// <summary>
        /// Logs the failures reported by the legacy restarter.
        /// </summary>
        private static void AutoRestartExceptionOccurredHandler(object sender, System.UnhandledExceptionEventArgs args)
        {
            // Only exceptions are logged. Any other payload in ExceptionObject is ignored.
            if (args.ExceptionObject is Exception ex)
            {
                Log.ForContext<AppCommander>().Error(ex, ex.Message);
            }
        }

        /// <summary>
        /// Creates a new T, wraps it in a WpfDocument and shows it as a document rather than a
        /// modal dialog. A string parameter becomes the title and a BaseViewModel parameter becomes
        /// the DataContext; for both, the last one wins.
        /// </summary>
        private void fdispWpf<T>(object[] parameters) where T : System.Windows.Controls.UserControl, new()
        {
            try
            {
                pdispDefault(true);
                var control = new T();
                var doc = new WpfDocument(control);
                if (parameters != null)
                {
                    foreach (var parameter in parameters)
                    {
                        if (parameter is string)
                            doc.Title = parameter as string;
                        else if (parameter is BaseViewModel)
                            control.DataContext = parameter as BaseViewModel;
                    }
                }
                BaseViewModel dataViewModel = control.DataContext as BaseViewModel;
                if (dataViewModel != null)
                {
                    // The view model gets all parameters, including itself and the title string. A
                    // non-Ok result stops the method before ShowDocument.
                    var err = dataViewModel.InitializeData(parameters);
                    if (err.Code != BaseViewModel.InitializeErrorInfo.ErrorCode.Ok)
                    {
                        if (!string.IsNullOrEmpty(err.Message))
                        {
                            AppMessageBox.Show(err.Message);
                        }
                        pdispDefault(false);
                        return;
                    }
                }
                ShowDocument(doc);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Shows a ReactiveUI view bound to a view model that is already prepared. InitializeData
        /// is not called here, so the caller must prepare viewModel.
        /// </summary>
        private void ShowReactiveWpf<TView, TViewModel>(TViewModel viewModel, string caption = null) where TView : ReactiveUserControl<TViewModel>, new() where TViewModel : class
        {
            try
            {
                pdispDefault(true);
                var view = new TView() { ViewModel = viewModel };
                ShowDocument(new WpfDocument(view, caption));
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }
        #endregion

        /// <summary>
        /// Shows the user-profile history grid. Only a parameter whose type is exactly
        /// UserProfileValueVO counts (a subclass does not), and the last one wins.
        /// </summary>
        private void fdispUserProfilesHistory(object[] pParams)
        {
            try
            {
                pdispDefault(true);
                UserProfilesHistoryFRM historyGridForm = new UserProfilesHistoryFRM();
                historyGridForm.StartPosition = FormStartPosition.CenterScreen;
                if (pParams != null && pParams.Length > 0)
                {
                    foreach (object o in pParams)
                    {
                        if (o != null && o.GetType().Equals(typeof(UserProfileValueVO)))
                        {
                            historyGridForm.UPValue = (UserProfileValueVO)o;
                        }
                    }
                }
                pdispDefault(false);
                historyGridForm.ShowDialog();
                // The form is disposed only after ShowDialog returns normally.
                historyGridForm.Dispose();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Opens the transfer-order list either modally or as a document. A bool chooses the mode,
        /// a token receives the modal result, and any IValueObject becomes the search expression;
        /// for each kind, the last one wins.
        /// </summary>
        private void fdispTransferOrderList(object[] pParams)
        {
            try
            {
                pdispDefault(true);

                bool showDialog = false;
                GuiRequestor.DialogToken dialogToken = null;

                IValueObject textSearchExpr = null;

                if (pParams != null && pParams.Length > 0)
                {
                    foreach (object o in pParams)
                    {
                        if (o != null)
                        {
                            if (o.GetType().Equals(typeof(bool)))
                            {
                                showDialog = (bool)o;
                            }
                            else if (o.GetType().Equals(typeof(GuiRequestor.DialogToken)))
                            {
                                dialogToken = (GuiRequestor.DialogToken)o;
                            }
                            else if (o is IValueObject valueObject)
                            {
                                textSearchExpr = valueObject;
                            }
                        }
                    }
                }

                TransferOrderListModule module = new TransferOrderListModule();
                if (textSearchExpr != null)
                {
                    // Initialize is called only when a search expression was passed.
                    module.Initialize(new object[] { textSearchExpr });
                }
                module.IsClientInTestMode = AppSession.Instance.IsTest;

                if (showDialog)
                {
                    pdispDefault(false);
                    // In the modal branch, every DialogResult is reported, not only OK, and the
                    // token may be null. Only this branch disposes the module.
                    DialogResult result = module.ShowDialog();
                    module.Dispose();
                    GuiRequestor.Instance.NotifyDialogCompleted(result, dialogToken);
                }
                else
                {
                    ShowDocument(module);
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Shows the dynamic-field history grid for a DynFldItemVO. The type must match exactly,
        /// and the last match wins.
        /// </summary>
        private void fdispDynamicFieldHistory(object[] pParams)
        {
            try
            {
                pdispDefault(true);
                DynamicFieldHistoryFRM historyGridForm = new DynamicFieldHistoryFRM();
                historyGridForm.StartPosition = FormStartPosition.CenterScreen;
                if (pParams != null && pParams.Length > 0)
                {
                    foreach (object o in pParams)
                    {
                        if (o != null && o.GetType().Equals(typeof(DynFldItemVO)))
                        {
                            historyGridForm.AccessListItem = (DynFldItemVO)o;
                        }
                    }
                }
                pdispDefault(false);
                historyGridForm.ShowDialog();
                historyGridForm.Dispose();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Shows the activity report summary inside a generic popup container. Each parameter is
        /// tested with `as` against both StdQnrResultBO and ActivityBO, so subclasses match too,
        /// and the last match of each kind wins.
        /// </summary>
        private void cdispActivityReportSummary(object[] pParams)
        {
            try
            {
                pdispDefault(true);
                ActivityReportSummaryCTRL ctrlActRep = new ActivityReportSummaryCTRL();
                if (pParams != null && pParams.Length > 0)
                {
                    foreach (object o in pParams)
                    {
                        StdQnrResultBO stdResult = o as StdQnrResultBO;
                        if (stdResult != null)
                            ctrlActRep.StdResult = stdResult;

                        ActivityBO activity=o as ActivityBO;
                        if(activity!=null)
                             ctrlActRep.Activity=activity;
                    }
                }

                PopupControlContainerFRM frmDialog = new PopupControlContainerFRM();
                frmDialog.StartPosition = FormStartPosition.CenterParent;
                frmDialog.Text = LocalizeKey("frmCapCRDet", "Contact Report Detail");
                frmDialog.DetailControl = ctrlActRep;
                frmDialog.ExternalInfo.Visible = false;
                // The container has a fixed size of 800x600 pixels and its ExternalInfo area is
                // hidden.
                frmDialog.Size = new System.Drawing.Size(800, 600);
                // The control loads its data before the modal dialog opens.
                ctrlActRep.refreshData(null);
                pdispDefault(false);
                frmDialog.ShowDialog();
                frmDialog.Dispose();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }
        
        /// <summary>
        /// Edits a note in a modal editor and reports the outcome to the token holder with the note
        /// passed back by reference.
        /// </summary>
        private void cdispNoteEditor(object[] pParams)
        {
            try
            {
                pdispDefault(true);

                NoteVO note = null;
                Form parentForm = null;
                GuiRequestor.DialogToken dialogToken = null;
                if (pParams != null && pParams.Length > 0)
                {
                    foreach (object o in pParams)
                    {
                        if (o.GetType().Equals(typeof(NoteVO)))
                        {
                            note = (NoteVO)o;
                        }
                        // Only an object whose runtime type is exactly Form becomes the parent. A
                        // derived form does not match.
                        if (o.GetType().Equals(typeof(Form)))
                        {
                            parentForm = (Form)o;
                        }
                        if (o.GetType().Equals(typeof(GuiRequestor.DialogToken)))
                        {
                            dialogToken = (GuiRequestor.DialogToken)o;
                        }
                    }
                }

                pdispDefault(false);
                System.Windows.Forms.DialogResult result = TelsaVio.Client.Win.App.Controls.Notes.NoteEditorCTRL.ShowDialog(ref note, parentForm);
                // Every DialogResult is forwarded, together with the note, which the editor may
                // have replaced through the ref argument.
                GuiRequestor.Instance.NotifyDialogCompleted(result, dialogToken, note);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }
    }
}
