/*
 * Runs the login steps after credentials are entered and opens the application's main windows.
 * ShowLoginScreenAsync collects a login from the startup window. ProcessLoginResultAsync turns the
 * result into an error message or runs the post-login password-expiry check. ImpersonateUserAsync
 * and ValidateDbOwnerAsync then decide whose identity is used and who owns the database, reading
 * and writing shared state on AppSession.Instance and ClientWinCFG. The window-opening methods
 * bracket their work with pdispDefault(true) and pdispDefault(false), reuse an open form when
 * getFormFromArrayMDI finds one, and either show it modally and report back through GuiRequestor
 * or pass it to ShowDocument, which uses the shell set up by floadAppContainer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Login;
using dalnetix.Client.Win.App.Forms.SalesData;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Forms;
using TelsaVio.Client.Win.App.Forms.Activity;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Serilog;
using DialogToken = TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken;

namespace TelsaVio.Client.Win.Base
{
    public partial class AppCommander
    {
        /// <summary>
        /// Finds the user for the given domain name through the current user's LoginDomainName and
        /// returns false when there is none or it is still flagged IsNew; in that case both ref
        /// parameters are left as passed in. On success it sets loginName, loads that login's
        /// server-type password expiry record, resets it as after a successful login and saves it
        /// for the user.
        /// </summary>
        bool DomainLogin(string domainName, ref string loginName, ref PasswordExpiryVO passwordExpiry)
        {
            UserVO user;

            user = AppSession.Instance.CurrentUser.LoginDomainName(domainName);
            if (user == null || user.IsNew == true)
            {
                return false;
            }
            loginName = user.LoginName;
            passwordExpiry = PasswordPolicyBO.CurrentPasswordPolicy.GetPasswordExpiryForLogin(
                                                                                                 loginName
                                                                                               , TelsaVio.Core.Objects.StaticLists.PasswordExpiryTypeSL.Server
                                                                                             );
            // The reset must come before the save so that the stored record is the one with the
            // successful-login reset applied.
            PasswordPolicyBO.CurrentPasswordPolicy.ResetPasswordExpiryAfterSuccessfulLogin(passwordExpiry);
            PasswordPolicyBO.CurrentPasswordPolicy.savePasswordExpiry(passwordExpiry, user);
            return true;
        }

        /// <summary>
        /// Returns null when the startup window gives back no view model, otherwise the login name,
        /// the chosen impersonated user id, the SSO flag and the password expiry record.
        /// </summary>
        private async Task<(string LoginName, Guid ImpersonatedUserId, bool LoggedInViaSso, PasswordExpiryVO PasswordExpiry)?>
            ShowLoginScreenAsync()
        {
            string lastLoginName = null;
            // The stored database owner id is used to prefill the login field with the owner's
            // login name. The value must parse as a GUID, since the Guid constructor throws
            // FormatException for any other text and nothing here catches it.
            SystemInfoVO.ValuesData dbOwnerData = SystemInfoBO.findValue("DB_OWNER_ID");

            if (dbOwnerData != null && !string.IsNullOrEmpty(dbOwnerData.Value))
            {
                UserBO dbOwnerBo = new UserBO(new UserVO(new Guid(dbOwnerData.Value)));

                // If the owner record can't be loaded, lastLoginName stays null and the last logon
                // user from the client configuration is used instead.
                if (dbOwnerBo.ensureLoaded())
                {
                    lastLoginName = dbOwnerBo.Values.LoginName;
                }
            }

            LoginViewModel loginViewModel = await SignInInStartupWindowAsync(lastLoginName ?? ClientWinCFG.LastLogonUser);

            if (loginViewModel == null)
            {
                return null;
            }

            // Guid.Empty stands for no impersonation, and ImpersonateUserAsync returns at once for
            // it.
            return (loginViewModel.LoginName, loginViewModel.ImpersonatedUser?.Id ?? Guid.Empty, loginViewModel.LoggedInViaSso, loginViewModel.PasswordExpiry);
        }

        /// <summary>
        /// Returns false only when a failure message was shown. Any other result returns true,
        /// including results that have no message and aren't LoggedSuccessfully, and only
        /// LoggedSuccessfully triggers the post-login steps.
        /// </summary>
        private async Task<bool> ProcessLoginResultAsync(string loginName, LoginResult loginResult,
            PasswordExpiryVO passwordExpiry)
        {
            (string header, string text)? errorInfo = GetLoginFailureMessage(loginResult);

            if (errorInfo is { } info)
            {
                StyledMessageBoxFRM.Show(info.header, info.text, StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                    StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
                return false;
            }

            if (loginResult == LoginResult.LoggedSuccessfully)
            {
                await OnLoginSucceededAsync(loginName, passwordExpiry);
            }

            return true;
        }

        /// <summary>
        /// Maps the four failure results to a caption and text, each fetched from
        /// SharedStringsHelper by key with default text. Every other result maps to null, which
        /// ProcessLoginResultAsync takes as nothing to report.
        /// </summary>
        private static (string header, string text)? GetLoginFailureMessage(LoginResult loginResult)
        {
            switch (loginResult)
            {
                case LoginResult.BadPassword:
                    return (SharedStringsHelper.Text("InvalidUserNameOrPassword_frmCaption", "Invalid username or password"),
                        SharedStringsHelper.Text("txtInvalidUserNameOrPassword", "Username or password you've entered is not valid"));
                case LoginResult.PasswordExpired:
                    return (SharedStringsHelper.Text("PasswordExpired_frmCaption", "Password expired"),
                        SharedStringsHelper.Text("txtPasswordExpired", "Your password has expired. Please change it."));
                case LoginResult.TooMuchAttempts:
                    return (SharedStringsHelper.Text("TooMuchLoginAttempts_frmCaption", "Too much attempts"),
                        SharedStringsHelper.Text("txtTooMuchLoginAttempts", "Too much login attempts"));
                case LoginResult.AccountLockedOut:
                    return (SharedStringsHelper.Text("captionAccountLockedOut", "Account locked out"),
                        SharedStringsHelper.Text("txtAccountLockedOut", "Valid period of your account is over, your account has been locked out."));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Stores the login name as the last logon user before anything else, so it is kept even if
        /// the expiry check below throws.
        /// </summary>
        private async Task OnLoginSucceededAsync(string loginName, PasswordExpiryVO passwordExpiry)
        {
            ClientWinCFG.LastLogonUser = loginName;

            // The expiry warning runs only when all four conditions hold: an expiry record exists,
            // password login is enabled, the policy expires passwords and it warns before expiry.
            if (passwordExpiry != null && AppSession.Instance.PasswordLoginEnabled
                && PasswordPolicyBO.CurrentPasswordPolicy.Values.ExpirePasswords
                && PasswordPolicyBO.CurrentPasswordPolicy.Values.WarnBeforeExpiration)
            {
                int passwordDaysToExpire = PasswordPolicyBO.CurrentPasswordPolicy.DaysToExpiry(passwordExpiry);

                // The check is inclusive. With WarnBeforeExpirationInDays at 7, a value of 7, 5, 0
                // or a negative count shows the window, and 8 does not.
                if (passwordDaysToExpire <= PasswordPolicyBO.CurrentPasswordPolicy.Values.WarnBeforeExpirationInDays)
                {
                    string newPasswordHash = await ShowPasswordExpiryInStartupWindowAsync(
                        AppSession.Instance.CurrentUser.Values.LoginName, passwordDaysToExpire);

                    // A blank hash means no new password was set, so the session keeps the
                    // existing hash.
                    if (!string.IsNullOrWhiteSpace(newPasswordHash))
                    {
                        AppSession.Instance.CurrentUser.Values.PasswordHash = newPasswordHash;
                    }
                }
            }
        }

        /// <summary>
        /// Assigns an owner first when none is recorded, then compares the owner with the current
        /// user. A user who is not the owner passes when an impersonator is active and the
        /// impersonated id is the owner. A non-superuser is told they are not the owner and gets
        /// false. A superuser always gets true, but is notified and audited unless they are
        /// impersonating the owner.
        /// </summary>
        private async Task<bool> ValidateDbOwnerAsync(Guid impersonatedUserId)
        {
            await SetDbOwnerAsync(impersonatedUserId);

            if (AppSession.Instance.SystemInfo.getDbOwnerId()
                    .Equals(AppSession.Instance.CurrentUser.Values.Id) == false)
            {
                if (Welvolor.Dalnetix.Common.MobileProxy.CurrentImpersonator != null &&
                    impersonatedUserId.Equals(AppSession.Instance.SystemInfo.getDbOwnerId()))
                {
                    return true;
                }

                if (AppSession.Instance.IsSuperuser() == false)
                {
                    await ShowDatabaseOwnerInStartupWindowAsync(DatabaseOwnerKind.NotOwner);
                    return false;
                }

                //Inform, superuser logged in
                if (impersonatedUserId.Equals(Guid.Empty) ||
                    impersonatedUserId.Equals(AppSession.Instance.SystemInfo.getDbOwnerId()) == false)
                {
                    await ShowDatabaseOwnerInStartupWindowAsync(DatabaseOwnerKind.NotOwnerSuperUser);

                    string logMessage =
                        $"SuperUser successful login under own identity. Login Name {AppSession.Instance.CurrentUser.Values.LoginName} User Name {AppSession.Instance.CurrentUser.Values.UserName}";
                    SaveSuperUserLoginToAuditLog(logMessage);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns success with the same id when there is nothing to impersonate. With an active
        /// impersonator the user is loaded and set without confirmation. Otherwise only a superuser
        /// may impersonate, and only after confirming in the startup window. Every failure returns
        /// Guid.Empty so the caller does not carry on with the rejected id.
        /// </summary>
        private async Task<(bool Success, Guid ImpersonatedUserId)> ImpersonateUserAsync(Guid impersonatedUserId)
        {
            if (impersonatedUserId.Equals(Guid.Empty))
            {
                return (true, impersonatedUserId);
            }

            if (Welvolor.Dalnetix.Common.MobileProxy.CurrentImpersonator != null)
            {
                UserBO impersonatedUsr = new UserBO(new UserVO(impersonatedUserId));
                impersonatedUsr.ensureLoaded(true, true);

                // The person, or its type, is loaded when missing so the impersonated user held in
                // the session has that data.
                if (impersonatedUsr.Values.Person == null || impersonatedUsr.Values.Person.Type == null)
                {
                    impersonatedUsr.EnsurePersonLoaded();
                }

                AppSession.Instance.ImpersonatedUser = impersonatedUsr;
                string logMessage =
                    $"Inception ID impersonation. Login Name {AppSession.Instance.CurrentUser.Values.LoginName} User Name {AppSession.Instance.CurrentUser.Values.UserName} Impersonated Login Name {impersonatedUsr.Values.LoginName} Impersonated User Name {impersonatedUsr.Values.UserName}";
                // Each successful impersonation path writes an audit entry with both the real and
                // the impersonated identities.
                SaveSuperUserLoginToAuditLog(logMessage);

                return (true, impersonatedUserId);
            }

            if (AppSession.Instance.IsSuperuser() == false)
            {
                Log.ForContext<AppCommander>().Warning(
                    "User {Login} is not a superuser, cannot log in as {ImpersonatedUserId}",
                    AppSession.Instance.CurrentUser.Values.LoginName, impersonatedUserId);
                // Rejection is only logged as a warning here, and the caller decides what to show.
                return (false, Guid.Empty);
            }

            UserBO impersonatedUser = new UserBO(new UserVO(impersonatedUserId));
            impersonatedUser.ensureLoaded(true, true);

            // The confirmation shows the target's login and user name. Declining falls through to
            // the failure result at the end.
            bool confirmed = await ConfirmImpersonationInStartupWindowAsync(
                impersonatedUser.Values.LoginName, impersonatedUser.Values.UserName);

            if (confirmed)
            {
                if (impersonatedUser.Values.Person == null || impersonatedUser.Values.Person.Type == null)
                {
                    impersonatedUser.EnsurePersonLoaded();
                }

                AppSession.Instance.ImpersonatedUser = impersonatedUser;
                string logMessage =
                    $"SuperUser successful login under impersonated identity. Login Name {AppSession.Instance.CurrentUser.Values.LoginName} User Name {AppSession.Instance.CurrentUser.Values.UserName} Impersonated Login Name {impersonatedUser.Values.LoginName} Impersonated User Name {impersonatedUser.Values.UserName}";
                SaveSuperUserLoginToAuditLog(logMessage);

                return (true, impersonatedUserId);
            }

            return (false, Guid.Empty);
        }

        /// <summary>
        /// Acts only while no database owner is recorded. An active impersonator with a non-empty
        /// id makes the impersonated user the owner, and a non-superuser makes themselves the
        /// owner. A superuser is asked, and the second argument says whether an impersonated user
        /// is available as a choice. Any choice other than the two handled below leaves the owner
        /// unset.
        /// </summary>
        private async Task SetDbOwnerAsync(Guid impersonatedUserId)
        {
            if (AppSession.Instance.SystemInfo.getDbOwnerId().Equals(Guid.Empty))
            {
                if (Welvolor.Dalnetix.Common.MobileProxy.CurrentImpersonator != null &&
                    impersonatedUserId.Equals(Guid.Empty) == false)
                {
                    AppSession.Instance.SystemInfo.setDbOwnerId(impersonatedUserId);
                }
                else if (AppSession.Instance.IsSuperuser() == false)
                {
                    AppSession.Instance.SystemInfo.setDbOwnerId(AppSession.Instance.CurrentUser.Values.Id);
                }
                else
                {
                    DatabaseOwnerChoice choice = await ShowDatabaseOwnerInStartupWindowAsync(
                        DatabaseOwnerKind.SetOwner, !impersonatedUserId.Equals(Guid.Empty));

                    switch (choice)
                    {
                        case DatabaseOwnerChoice.LoggedInUser:
                            AppSession.Instance.SystemInfo.setDbOwnerId(AppSession.Instance.CurrentUser.Values.Id);
                            break;
                        case DatabaseOwnerChoice.ImpersonatedUser:
                            AppSession.Instance.SystemInfo.setDbOwnerId(impersonatedUserId);
                            break;
                    }
                }
            }
        }


        #region Document Host integration

        /// <summary>
        /// Routes a document to the shell, or shows it directly when there is no shell yet.
        /// </summary>
        private void ShowDocument(object document, dalnetix.Client.Presentation.Shell.RestoreDescriptor restore = null)
        {
            // Once a shell exists every document goes through it together with the optional
            // restore descriptor.
            if (Shell != null)
            {
                Shell.ShowDocument(document, restore);
                return;
            }

            //Fallback (no shell yet)
            if (document is Form formAsForm)
            {
                formAsForm.Show();
                formAsForm.BringToFront();
                return;
            }

            // Any other document is logged by type name and disposed if it is IDisposable, so a
            // caller must not use the object after passing it here without a shell.
            Log.ForContext<AppCommander>().Warning("{Document} can't be shown before the main window",
                document?.GetType().Name);
            (document as IDisposable)?.Dispose();
        }

        #endregion Document Host integration



        #region MDI FORM CALL METHODS

        /// <summary>
        /// Opens the login window in change-password-only mode, prefilled from the optional
        /// "LoginName" entry and parented to the shell's handle, or IntPtr.Zero when there is no
        /// shell. The result goes back through the same dictionary, and the method always completes
        /// synchronously.
        /// </summary>
        private Task fdispChangePassword(Dictionary<string, object> pDictionary)
        {
            try
            {
                pDictionary.TryGetValue("LoginName", out object LoginNameParam);

                pdispDefault(false);

                LoginWindowMode mode = LoginWindowMode.ChangePasswordOnly;
                string login = LoginNameParam as string;
                LoginViewModel loginViewModel = ShowLoginWindow(mode, login, Shell?.Handle ?? IntPtr.Zero);

                // The old "PasswordHash" entry is removed first, so no stale hash survives a
                // cancelled change and the Add below cannot throw for a duplicate key.
                pDictionary.Remove("PasswordHash");

                // The key is written only when a non-empty new hash came back. Its absence tells
                // the caller that nothing changed.
                if (!string.IsNullOrEmpty(loginViewModel?.NewPasswordHash))
                {
                    pDictionary.Add("PasswordHash", loginViewModel.NewPasswordHash);
                }
            }
            catch (Exception Excp)
            {
                AppSession.showErrorMessage(Excp);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Creates the shell and registers it as DocumentHost.Current. From then on ShowDocument
        /// routes through the shell instead of the fallback, so this must run before documents are
        /// expected to appear in the main window.
        /// </summary>
        public void floadAppContainer()
        {
            try
            {
                // Create the shell and install it as the document host.
                Shell = new ShellHost();
                DocumentHost.Current = Shell;
            }
            catch (Exception Excp)
            {
                AppSession.showErrorMessage(Excp);
            }
        }

        /// <summary>
        /// Reuses an open home page when one exists, so repeated calls never create a second
        /// instance. The finally block resets pdispDefault even when showing fails.
        /// </summary>
        public void fdispHomePage()
        {
            try
            {
                pdispDefault(true);
                HomePageFRM homePageFRM;

                object form = getFormFromArrayMDI(typeof(HomePageFRM));
                if (form == null)
                {
                    homePageFRM = new HomePageFRM();
                }
                else
                {
                    homePageFRM = (HomePageFRM)form;
                }

                ShowDocument(homePageFRM);
            }
            catch (Exception Excp)
            {
                AppSession.showErrorMessage(Excp);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Looks up the open home page without creating one, and returns null when none is open.
        /// </summary>
        private HomePageFRM getHomePageFRM()
        {
            object form = getFormFromArrayMDI(typeof(HomePageFRM));
            if (form == null)
            {
                return null;
            }

            return (HomePageFRM)form;
        }

        /// <summary>
        /// Only a newly created list is set to open maximized, while a reused one keeps its current
        /// window state. RunSearch runs on every call, so the list is reloaded before it is shown.
        /// </summary>
        private void fdispSalesDataProductPriceListFRM()
        {
            try
            {
                pdispDefault(true);

                SalesDataProductListFRM SalesDataProductListFRM;
                object formSalesDataProductListFRM = getFormFromArrayMDI(typeof(SalesDataProductListFRM));

                if (formSalesDataProductListFRM == null)
                {
                    SalesDataProductListFRM = new SalesDataProductListFRM();
                    SalesDataProductListFRM.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }
                else
                {
                    SalesDataProductListFRM = (SalesDataProductListFRM)formSalesDataProductListFRM;
                }

                SalesDataProductListFRM.RunSearch();
                ShowDocument(SalesDataProductListFRM);
            }
            catch (Exception Excp)
            {
                AppSession.showErrorMessage(Excp);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Reads its options from pParams by exact runtime type, so subclasses are not matched and
        /// a later argument of the same type replaces an earlier one. A null element makes GetType
        /// throw, and the catch block reports it.
        /// </summary>
        private async Task fdispOrgStructure(object[] pParams)
        {
            try
            {
                pdispDefault(true);

                bool ShowAsDialog = false;
                DialogToken dlgToken = null;

                UserVO SelectedUser = null;
                ActivityVO ActivityToShow = null;


                if (pParams != null && pParams.Length > 0)
                {
                    foreach (object param in pParams)
                    {
                        if (param.GetType().Equals(typeof(System.Boolean)))
                        {
                            ShowAsDialog = (System.Boolean)param;
                        }
                        if (param.GetType().Equals(typeof(DialogToken)))
                        {
                            dlgToken = (DialogToken)param;
                        }
                        if (param.GetType().Equals(typeof(UserVO)))
                        {
                            SelectedUser = (UserVO)param;
                        }
                        if (param.GetType().Equals(typeof(ActivityVO)))
                        {
                            ActivityToShow = (ActivityVO)param;
                        }
                    }
                }
                OrgStructureFRM FormToShow = (OrgStructureFRM)this.getFormFromArrayMDI(typeof(OrgStructureFRM));

                if (FormToShow == null)
                {
                    FormToShow = new OrgStructureFRM();
                }
                // Both values are assigned on every call, even when null, so a reused form drops
                // the activity and selection from an earlier call before RefreshData runs.
                FormToShow.ActivityToShow = ActivityToShow;
                FormToShow.SelectedObject = SelectedUser;
                await FormToShow.RefreshData();

                // In dialog mode the form is shown modally, disposed and then reported to
                // GuiRequestor with its result and the token, which is null if none was passed.
                // Otherwise the form stays open as a document.
                if (ShowAsDialog == true)
                {
                    pdispDefault(false);
                    System.Windows.Forms.DialogResult Result = FormToShow.ShowDialog();
                    FormToShow.Dispose();
                    GuiRequestor.Instance.NotifyDialogCompleted(Result, dlgToken, null);
                }
                else
                {
                    ShowDocument(FormToShow);
                }
            }
            catch (Exception Excp)
            {
                AppSession.showErrorMessage(Excp);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Reads pParams in one of two ways, chosen by the first element. When it is a bool, the
        /// bool, dialog token, tab name and activity are all read. Otherwise only the activity and
        /// tab name are read, so dialog mode and the token are ignored. For example, a bool true
        /// followed by a token and a tab name opens a modal dialog, while a tab name followed by an
        /// activity opens a document.
        /// </summary>
        private async Task fdispPlanner(object[] pParams)
        {
            try
            {
                pdispDefault(true);

                bool ShowAsDialog = false;
                DialogToken dlgToken = null;
                string selectedTab = "";
                ActivityVO act = null;

                if (pParams != null && pParams.Length > 0)
                {
                    if (pParams[0].GetType().Equals(typeof(System.Boolean)))
                    {
                        foreach (object param in pParams)
                        {
                            if (param.GetType().Equals(typeof(System.Boolean)))
                            {
                                ShowAsDialog = (System.Boolean)param;
                            }
                            if (param.GetType().Equals(typeof(DialogToken)))
                            {
                                dlgToken = (DialogToken)param;
                            }
                            if (param.GetType().Equals(typeof(System.String)))
                            {
                                selectedTab = (System.String)param;
                            }
                            if (param.GetType().Equals(typeof(ActivityVO)))
                            {
                                act = (ActivityVO)param;
                            }
                        }
                    }
                    else
                    {
                        foreach (object param in pParams)
                        {
                            if (param.GetType().Equals(typeof(ActivityVO)))
                            {
                                act = (ActivityVO)param;
                            }
                            if (param.GetType().Equals(typeof(System.String)))
                            {
                                selectedTab = (System.String)param;
                            }
                        }
                    }
                }

                // A new planner must have InitializeComponents awaited before use. A reused one is
                // switched back to the data owner so it starts from a known view.
                PlannerFRM plannerFRM = (PlannerFRM)this.getFormFromArrayMDI(typeof(PlannerFRM));
                if (plannerFRM == null)
                {
                    plannerFRM = new PlannerFRM();
                    await plannerFRM.InitializeComponents();
                }
                else
                {
                    plannerFRM.switchPlannerToDataOwner();
                }

                if (act != null)
                {
                    // An activity owned by the data owner shows the data owner's planner.
                    // Otherwise the owner combo is set to the activity's owner cast as UserVO,
                    // which is null for any other owner type. In both cases the schedule then
                    // moves to the activity's start date.
                    if (act.Owner.Id.Equals(AppSession.Instance.DataOwnerUser.Values.Id) == true)
                    {
                        plannerFRM.switchPlannerToDataOwner();
                    }
                    else
                    {
                        plannerFRM.SetPlannerOwnerCombo(act.Owner as UserVO);
                    }

                    plannerFRM.Schedule.SelectedDate = act.DateFrom;
                }

                // The planner scrolls to the top on every call, and a tab is selected only when a
                // non-empty name was given.
                plannerFRM.ScrollToTop();
                if (!String.IsNullOrEmpty(selectedTab))
                {
                    plannerFRM.SelectTab(selectedTab);
                }

                if (ShowAsDialog == true)
                {
                    pdispDefault(false);
                    System.Windows.Forms.DialogResult Result = plannerFRM.ShowDialog();
                    plannerFRM.Dispose();
                    GuiRequestor.Instance.NotifyDialogCompleted(Result, dlgToken, null);
                }
                else
                {
                    ShowDocument(plannerFRM);
                }
            }
            catch (Exception Excp)
            {
                AppSession.showErrorMessage(Excp);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Always creates a new form, because this window is only ever shown as a modal dialog.
        /// Null arguments are skipped in the scan. Any IList is cast element by element to
        /// IBusinessObject, which throws InvalidCastException if an element isn't one.
        /// </summary>
        private void fdispPlanEventMulti(object[] pParams)
        {
            try
            {
                pdispDefault(true);

                DialogToken dlgToken = null;
                PlanEventMultiFRM frm = new PlanEventMultiFRM();

                if (pParams != null && pParams.Length > 0)
                {
                    foreach (object param in pParams)
                    {
                        if (param != null)
                        {
                            if (param is IList)
                            {
                                frm.ObjectsArray = ((IList)param).Cast<IBusinessObject>().ToList();
                            }
                            else if (param.GetType().Equals(typeof(DialogToken)))
                            {
                                dlgToken = (DialogToken)param;
                            }
                        }
                    }

                    // Only the first argument is checked for the AutoShowAddNewPersons flag, and a
                    // bool in any other position is ignored.
                    if (pParams[0].GetType().Equals(typeof(bool)))
                    {
                        frm.AutoShowAddNewPersons = (bool)pParams[0];
                    }
                }

                frm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

                pdispDefault(false);

                System.Windows.Forms.DialogResult Result = frm.ShowDialog();
                frm.Dispose();

                GuiRequestor.Instance.NotifyDialogCompleted(Result, dlgToken, null);
            }
            catch (Exception Excp)
            {
                AppSession.showErrorMessage(Excp);
            }
            finally
            {
                pdispDefault(false);
            }
        }


        /// <summary>
        /// Matches the objects only as an exact ArrayList and the owners only as an exact List of
        /// UserVO, so other collection types are silently ignored. Like the other dialog openers,
        /// it disposes the form before notifying GuiRequestor.
        /// </summary>
        private void fdispMarkTopClients(object[] pParams)
        {
            try
            {
                pdispDefault(true);

                TelsaVio.Client.Win.App.Forms.Activity.MarkTopClientsFRM frm = new TelsaVio.Client.Win.App.Forms.Activity.MarkTopClientsFRM();
                DialogToken dlgToken = null;

                if (pParams != null && pParams.Length > 0)
                {
                    foreach (object param in pParams)
                    {
                        if (param.GetType().Equals(typeof(System.Collections.ArrayList)))
                        {
                            frm.ObjectsArray = (System.Collections.ArrayList)param;
                        }
                        if (param.GetType().Equals(typeof(DialogToken)))
                        {
                            dlgToken = ((DialogToken)param);
                        }
                        if (param.GetType().Equals(typeof(System.Collections.Generic.List<UserVO>)))
                        {
                            frm.SelectedTGOwners = (System.Collections.Generic.List<UserVO>)param;
                        }
                    }
                }

                frm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

                pdispDefault(false);

                System.Windows.Forms.DialogResult Result = frm.ShowDialog();
                frm.Dispose();

                GuiRequestor.Instance.NotifyDialogCompleted(Result, dlgToken);
            }
            catch (Exception Excp)
            {
                AppSession.showErrorMessage(Excp);
            }
            finally
            {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Ignores pParams and opens no window. It only shows a localized warning message box with
        /// the given default text.
        /// </summary>
        private void fdispPlanSpecialCampaign(object[] pParams)
        {
            StyledMessageBoxFRM.Show(
                pText: SharedStringsHelper.Text("CampaignPlanningReplacement_text",
                    "Za planiranje e-poste uporabite modul AKCIJE (Planer Akcij).\n" +
                    "Vam in vašim komercialistom kontaktiramo s klicem vnaprej, da se dogovorimo kdaj, kaj, koliko in kako tudi tele marketinška akcija.\n" +
                    "V kolikor klica ni - javite!"),
                pHeader: SharedStringsHelper.Text("CampaignPlanningReplacement_frmCaption", "Opozorilo : Telemarketinške akcije"),
                pButtons: StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                pImage: StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
        }

        #endregion

    }
}
