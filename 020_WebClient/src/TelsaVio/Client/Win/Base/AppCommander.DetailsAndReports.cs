/*
 * Opens the application's detail, search, report and admin screens on request. Each fdisp method
 * takes an untyped object[] and picks out its inputs by runtime type. It then either reuses an
 * open document, found through Shell or DocumentHost by report filter or entity Id, or creates a
 * new form. The form is shown as a docked document or as a modal dialog, and several dialog paths
 * report back through GuiRequestor.Instance with the caller's DialogToken. Most methods wrap their
 * work in pdispDefault(true) and a finally that calls pdispDefault(false), and show any exception
 * through AppSession.showErrorMessage instead of letting it propagate.
 */
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.App.Forms.Requests;
using dalnetix.Client.Presentation.Shell;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.Base.Forms.Reports;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Notification;
using TelsaVio.Client.Win.App.Forms;
using TelsaVio.Client.Win.App.Forms.Activity;
using TelsaVio.Client.Win.App.Forms.Details;
using TelsaVio.Client.Win.App.Forms.Reports;
using TelsaVio.Client.Win.App.Forms.Search;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Forms.Admin;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.CombinedVOs;
using TelsaVio.Core.Values.Report;
using static TelsaVio.Core.Values.UpdateRequestVO;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.Base
{
    public partial class AppCommander
    {
        /// <summary>
        /// Opens the WPF reports view for a filter string, or refreshes the one already open for
        /// that filter. The first CultureInfo in pParams becomes the culture and the first
        /// non-empty string becomes the filter. The restore name is "ReportsView|" plus the filter,
        /// so each distinct filter gets its own document, and a second request with the same filter
        /// reuses the first.
        /// </summary>
        private void fdispRSReportManager(object[] pParams)
        {
            try {
                pdispDefault(true);
                // OfType skips null entries and entries of other types, and the ?. operator turns
                // a null pParams into a null culture and a null filter.
                CultureInfo? currentCulture = pParams?.OfType<CultureInfo>().FirstOrDefault();
                string? reportFilter = pParams?.OfType<string>().FirstOrDefault(static s => !string.IsNullOrEmpty(s));
                // With no usable string, the general reports filter is used, so the restore name
                // becomes "ReportsView|" followed by this default.
                reportFilter ??= "ApplicationType.WinClient,SectionType.Reports,ActionType.View,ApplicationInstanceType.Other";

                // Check extant document, setting it as the active Shell document if necessary, and then bringing it to the front
                string restoreName = $"ReportsView|{reportFilter}";
                // If Shell is null the lookup yields null, and a new view is built as if no
                // document matched.
                WpfDocument? exiDocument = Shell?.Documents.OfType<WpfDocument>().FirstOrDefault(d => d.RestoreName == restoreName);
                if (exiDocument != null) {
                    (exiDocument.View.DataContext as ReportsViewModel)?.Refresh();
                    ShowDocument(exiDocument);
                    return;
                }

                // New report manager
                ReportsView reportsView = new();
                // The theme is applied to the view before its DataContext is set and before it is
                // shown.
                welvolor.dalnetix.Shared.WpfStyleHelper.ApplyColorTheme(reportsView, "/dalnetix.Client.Win.Wpf;component/Themes/AppTheme", false);

                // Decide on title
                string title = reportFilter == "ApplicationType.WinClient,SectionType.ExpenseDiary,ActionType.ViewReport"
                    ? LocalizeKey("mnuReports_ExpenseDiary", "Expense Diary Analysis")
                    : reportFilter == "ApplicationType.WinClient,SectionType.Planner,ActionType.ViewReport"
                        ? LocalizeKey("mnuReports_Planner", "Planner Analysis")
                        : reportFilter == "ApplicationType.WinClient,SectionType.Warehouse,ActionType.ViewReport"
                            ? LocalizeKey("mnuReports_Warehouse", "Warehouse Analysis")
                            : Strings.Reports_Title;

                // Initialize the view model
                ReportsViewModel wpfViewModel = new();
                reportsView.DataContext = wpfViewModel;
                // The view model receives the filter first and the culture second. The culture is
                // null when the caller passed none.
                wpfViewModel.InitializeData([reportFilter, currentCulture!]);

                // The title comes from an exact string comparison of the filter. The expense
                // diary, planner and warehouse report filters get localized titles, and any other
                // filter, including the default, gets Strings.Reports_Title.
                ShowDocument(new WpfDocument(reportsView, title, restoreName));
            }
            catch (Exception ex2) {
                // Errors from view creation or data initialization end here, and no document is
                // shown.
                AppSession.showErrorMessage(ex2);
            }
            finally {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Shows a report form for an RSReportVO, either as a reused document or as a modal dialog.
        /// Parameters are matched with GetType().Equals, so only exact runtime types count and
        /// subclasses are ignored. Null entries are skipped, and a later entry of the same type
        /// replaces an earlier one. Unlike its siblings, this method does not call pdispDefault.
        /// </summary>
        private async Task fdispRSReport(object[] pParams)
        {
            try {
                bool showAsDialog = false;
                DialogToken? dlgToken = null;
                RSReportVO? pReport = null;
                CultureInfo? pCultureInfo = null;
                if (pParams != null && pParams.Length != 0) {
                    foreach (object pParam in pParams) {
                        if (pParam != null) {
                            if (pParam.GetType().Equals(typeof(bool))) showAsDialog = (bool)pParam;
                            if (pParam.GetType().Equals(typeof(DialogToken))) dlgToken = (DialogToken)pParam;
                            if (pParam.GetType().Equals(typeof(RSReportVO))) pReport = (RSReportVO)pParam;
                            if (pParam.GetType().Equals(typeof(CultureInfo))) pCultureInfo = (CultureInfo)pParam;
                        }
                    }
                }

                // check extant form 
                RSReportFRM frm = getFormFromArrayMDI(typeof(RSReportFRM)) as RSReportFRM;
                // Outside dialog mode, an open report form is reused unless both it and the request
                // carry a report and their keys differ. A request with no report, or a form with none
                // yet, reuses the open form and overwrites its report below, possibly with null.
                if (frm == null || showAsDialog || (frm.Report != null && pReport != null && frm.Report.ReportKey != pReport.ReportKey)) {
                    // Dialog mode always builds a new form, so a modal report never takes over a
                    // form that is open as a document.
                    frm = new RSReportFRM();
                }

                // Report and culture are set before RefreshData so the data load uses them. On a
                // reused form this replaces the previous values.
                frm.Report = pReport;
                frm.CultureInfo = pCultureInfo;

                // RefreshData is awaited before anything is shown. If it throws, the catch below
                // reports the error and the form is neither shown nor notified.
                await frm.RefreshData();

                if (showAsDialog) {
                    // Blocks until the modal closes, then disposes the form and notifies the
                    // caller's token with the result and no return object. The token is null when
                    // the caller passed none.
                    DialogResult result = frm.ShowDialog();
                    frm.Dispose();
                    GuiRequestor.Instance.NotifyDialogCompleted(result, dlgToken, null);
                }
                else {
                    // In document mode the form stays open and undisposed, so a later request can
                    // find it again through getFormFromArrayMDI.
                    ShowDocument(frm);
                }
            }
            catch (Exception ex2) {
                // Because the method returns a Task, exceptions thrown after the await are caught
                // here as well.
                AppSession.showErrorMessage(ex2);
            }
        }
        /// <summary>
        /// Shows a person's detail form, reusing an open form for the same person unless a dialog
        /// is requested. Every branch tests each parameter with GetType(), so a null entry raises a
        /// NullReferenceException that ends in the catch. A PersonWithDetailsCVO entry is cast to
        /// PersonVO and wrapped in a new PersonBO.
        /// </summary>
        private void fdispPersonDetail(object[] pParams)
        {
            try {
                pdispDefault(true);
                bool showAsDialog = false;
                // With no person parameter an empty PersonBO is used, and its Id feeds the tag
                // check and the restore descriptor.
                PersonBO pPerson = new PersonBO();
                if (pParams != null && pParams.Length != 0) {
                    foreach (object pParam in pParams) {
                        if (pParam.GetType().Equals(typeof(bool))) {
                            showAsDialog = (bool)pParam;
                        }
                        if (pParam.GetType().Equals(typeof(PersonBO))) {
                            pPerson = (PersonBO)pParam;
                        }
                        if (pParam.GetType().Equals(typeof(PersonVO))) {
                            pPerson = new((PersonVO)pParam);
                        }
                        if (pParam.GetType().Equals(typeof(PersonWithDetailsCVO))) {
                            pPerson = new((PersonVO)pParam);
                        }
                    }
                }
                // When tag filtering is on and the person is outside the user's tags, nothing is
                // shown and no message appears. The finally still clears the busy state.
                if (AppSession.Instance.FilterByTag && !AppSession.Instance.IsPersonInUserTags(pPerson.Values.Id)) {
                    return;
                }
                object personDetailFrm = null;
                // The !showAsDialog test makes every iteration fail in dialog mode, so a modal
                // always gets a new form.
                foreach (PersonDetailFRM openForm in DocumentHost.DocumentsOf<PersonDetailFRM>()) {
                    if (!showAsDialog && openForm.Person.Values.IsIdEqual(pPerson.Values)) { 
                            personDetailFrm = openForm;
                            break; }
                }
                if (personDetailFrm == null) personDetailFrm = new PersonDetailFRM();
                if (showAsDialog) {
                    // The busy state is cleared before the modal opens, because ShowDialog blocks
                    // until the user closes it.
                    pdispDefault(false);
                    ((PersonDetailFRM)personDetailFrm).Visible = false;
                    ((PersonDetailFRM)personDetailFrm).Person = pPerson;
                    ((PersonDetailFRM)personDetailFrm).WindowState = FormWindowState.Normal;
                    ((PersonDetailFRM)personDetailFrm).StartPosition = FormStartPosition.CenterScreen;
                    ((PersonDetailFRM)personDetailFrm).BringToFront();
                    ((PersonDetailFRM)personDetailFrm).ShowDialog();
                } else {
                    ((PersonDetailFRM)personDetailFrm).Person = pPerson;
                    // Person is assigned even to a reused form, so its object is replaced. The
                    // restore descriptor pairs the form name with the person's Id.
                    ShowDocument((PersonDetailFRM)personDetailFrm, RestoreDescriptor.Detail("PersonDetailFRM", pPerson.Values.Id));
                }
            }
            catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
            finally {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Shows an institution's detail form, optionally as a modal, and can pass it a sales data
        /// search setting. The else-if chain matches each parameter to at most one branch. The `is`
        /// patterns also accept subclasses of SalesDataSearchDto, while the BO and VO branches
        /// require exact types.
        /// </summary>
        private void fdispInstitutionDetail(object[] pParams)
        {
            try {
                pdispDefault(true);
                InstitutionBO pInstitution = new InstitutionBO();
                SalesDataSearchDto pSalesDataSearch = null;
                bool pShowAsDialog = false;
                if (pParams != null && pParams.Length != 0) {
                    foreach (object pParam in pParams) {
                        if (pParam.GetType().Equals(typeof(InstitutionBO))) {
                            pInstitution = (InstitutionBO)pParam;
                        } else if (pParam.GetType().Equals(typeof(InstitutionVO))) {
                            pInstitution = new((InstitutionVO)pParam);
                        } else if (pParam is SalesDataSearchDto salesDataSearchDto) {
                            pSalesDataSearch = salesDataSearchDto;
                        } else if (pParam is bool value) {
                            pShowAsDialog = value;
                        }
                    }
                }
                // The same silent tag-filter exit as for persons, checked here against institution
                // tags.
                if (AppSession.Instance.FilterByTag && !AppSession.Instance.IsInstitutionInUserTags(pInstitution.Values.Id)) {
                    return;
                }

                // Determine whether this institution is already open
                InstitutionDetailFRM frmPInstDetail = pShowAsDialog ? null : DocumentHost.DocumentsOf<InstitutionDetailFRM>().FirstOrDefault(f => f.Institution.Values.IsIdEqual(pInstitution.Values));

                // Institution not open - open it now
                if (frmPInstDetail == null) {
                    // Only a newly created form receives pInstitution. A reused form keeps its own
                    // Institution object, which matches the request by Id.
                    frmPInstDetail = new();
                    frmPInstDetail.Institution = pInstitution;
                }

                // The search setting goes to new and reused forms alike, but only when one was
                // passed. Otherwise a reused form keeps whatever it had.
                if (pSalesDataSearch != null) {
                    frmPInstDetail.SalesDataSearchConfig = pSalesDataSearch;
                }

                // In this path pdispDefault(false) is not called before the modal. The busy state
                // therefore stays set until the dialog closes and the finally runs.
                if (pShowAsDialog) {
                    frmPInstDetail.Visible = false;
                    frmPInstDetail.WindowState = FormWindowState.Normal;
                    frmPInstDetail.StartPosition = FormStartPosition.CenterScreen;
                    frmPInstDetail.BringToFront();
                    frmPInstDetail.ShowDialog();
                } else {
                    // The restore Id is read from the form's own Institution, which for a reused
                    // form is the open institution with the same Id.
                    ShowDocument(frmPInstDetail, RestoreDescriptor.Detail("InstitutionDetailFRM", frmPInstDetail.Institution.Values.Id));
                }
            }
            catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
            finally {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Shows an institution unit detail form as a document, always without dialog mode. Both
        /// type checks run for every parameter, so a later unit parameter overrides an earlier one.
        /// </summary>
        private void fdispInstitutionUnitDetail(object[] pParams)
        {
            try {
                pdispDefault(true);
                InstitutionUnitBO pInstitutionUnit = new InstitutionUnitBO();

                if (pParams != null && pParams.Length != 0) {
                    foreach (object pParam in pParams) {
                        if (pParam.GetType().Equals(typeof(InstitutionUnitBO))) {
                            pInstitutionUnit = (InstitutionUnitBO)pParam;
                        }
                        if (pParam.GetType().Equals(typeof(InstitutionUnitVO))) {
                            pInstitutionUnit = new((InstitutionUnitVO)pParam);
                        }
                    }
                }

                // Determine whether this institution unit detail form already exists
                InstitutionUnitDetailFRM frmPInstUnitDetail = null;
                // Scans the open unit detail documents for one whose unit has the same Id as the
                // request.
                foreach (InstitutionUnitDetailFRM f in DocumentHost.DocumentsOf<InstitutionUnitDetailFRM>()) {
                    if (f.InstitutionUnit.Values.IsIdEqual(pInstitutionUnit.Values)) {
                        frmPInstUnitDetail = f;
                        break;
                    }
                }

                // Institution unit not open - open it now
                if (frmPInstUnitDetail == null) {
                    // A new form is created only when no match is open. A reused form keeps its
                    // existing InstitutionUnit.
                    frmPInstUnitDetail = new() {
                        InstitutionUnit = pInstitutionUnit
                    };
                }

                // The restore Id comes from the requested unit, which equals the reused form's by
                // Id.
                ShowDocument(frmPInstUnitDetail, RestoreDescriptor.Detail("InstitutionUnitDetailFRM", pInstitutionUnit.Values.Id));
            }
            catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
            finally {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Opens a new activity report form as a modal each time, with no reuse and no completion
        /// notification. Schedule, activity and questionnaire are assigned to the form as they are
        /// found. Any that are absent keep the form's own defaults.
        /// </summary>
        private void fdispActivityReport(object[] pParams)
        {
            try {
                pdispDefault(true);

                ActivityReportFRM frmPActReport = new();

                if (pParams != null && pParams.Length != 0) {
                    foreach (object pParam in pParams) {
                        if (pParam.GetType().Equals(typeof(ScheduleGUIO))) {
                            frmPActReport.Schedule = (ScheduleGUIO)pParam;
                        }
                        if (pParam.GetType().Equals(typeof(ActivityVO))) {
                            frmPActReport.Activity = (ActivityVO)pParam;
                        }
                        if (pParam.GetType().Equals(typeof(StdQuestionaireBO))) {
                            frmPActReport.Questionaire = (StdQuestionaireBO)pParam;
                        }
                    }
                }

                frmPActReport.StartPosition = FormStartPosition.CenterParent;
                // Clearing the busy state before ShowDialog keeps it off while the modal is open.
                // The finally repeats the call after the dialog closes.
                pdispDefault(false);
                frmPActReport.ShowDialog();
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here explicitly.
                frmPActReport.Dispose();
            }
            catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
            finally {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Opens the main search, either as a document or as a modal that returns its selection
        /// through GuiRequestor. A string parameter is converted into a filter option, and the last
        /// option-bearing entry wins. The notify type decides what is returned and how. Null
        /// entries fail every `is` test and are skipped.
        /// </summary>
        private void fdispMainSearch(object[] pParams)
        {
            try {
                pdispDefault(true);
                bool pShowAsDialog = false;
                App.Forms.Search.MainSearchModule.SearchFilterOption pSearchFilterOption = App.Forms.Search.MainSearchModule.SearchFilterOption.NotSpecified;
                DialogToken pDialogToken = null;
                GuiRequestor.DialogCompletedNotifyType dialogCompletedNotifyType = DialogCompletedNotifyType.DialogCompleted;

                if (pParams != null) {
                    foreach (object pParam in pParams) {
                        if (pParam is bool value) {
                            pShowAsDialog = value;
                        } else if (pParam is App.Forms.Search.MainSearchModule.SearchFilterOption option) {
                            pSearchFilterOption = option;
                        } else if (pParam is string) {
                            pSearchFilterOption = App.Forms.Search.MainSearchModule.getSearchFilterOptionFromString((string)pParam);
                        } else if (pParam is DialogToken) {
                            pDialogToken = (DialogToken)pParam;
                        } else if (pParam is GuiRequestor.DialogCompletedNotifyType) {
                            dialogCompletedNotifyType = (GuiRequestor.DialogCompletedNotifyType)pParam;
                        }
                    }
                }

                App.Forms.Search.MainSearchModule frmMainSearch = new(pSearchFilterOption);

                if (pShowAsDialog) {
                    pdispDefault(false);
                    frmMainSearch.SetInitialFocus();
                    // Focus is set before ShowDialog because the call blocks until the search
                    // closes.
                    DialogResult result = frmMainSearch.ShowDialog(null, true);

                    IBusinessObject returnObject = null;
                    ArrayList returnObjects = [];
                    // Selections are read only on OK. For any other result the caller is still
                    // notified, with a null object or an empty list.
                    if (result.Equals(DialogResult.OK)) {
                        if (dialogCompletedNotifyType == DialogCompletedNotifyType.DialogCompleted) {
                            // The single-object mode returns the selected person if there is one.
                            // Otherwise it returns the selected institution, which may also be
                            // null.
                            if (frmMainSearch.SelectedPerson != null) {
                                returnObject = frmMainSearch.SelectedPerson;
                            } else {
                                returnObject = frmMainSearch.SelectedInstitution;
                            }
                        } else if (dialogCompletedNotifyType == DialogCompletedNotifyType.DialogCompletedExt) {
                            // The Ext mode tests the single SelectedPerson to choose between the
                            // person list and the institution list.
                            if (frmMainSearch.SelectedPerson != null) {
                                returnObjects = frmMainSearch.SelectedPersons;
                            } else {
                                returnObjects = frmMainSearch.SelectedInstitutions;
                            }
                        } else if (dialogCompletedNotifyType == DialogCompletedNotifyType.DialogCompletedExtReturningPersonWithDetailsCVO) {
                            // This mode returns the form's SelectedObjects list regardless of
                            // whether persons or institutions were chosen.
                            returnObjects = frmMainSearch.SelectedObjects;
                        }
                    }

                    // The results were already read into locals, so the form is disposed before
                    // anyone is notified.
                    frmMainSearch.Dispose();

                    // Exactly one notification is sent for each of the three notify types, and
                    // both Ext types use NotifyDialogCompletedExt with the list. Any other notify
                    // value sends nothing.
                    if (dialogCompletedNotifyType == DialogCompletedNotifyType.DialogCompleted) {
                        GuiRequestor.Instance.NotifyDialogCompleted(result, pDialogToken, returnObject);
                    }

                    if (dialogCompletedNotifyType == DialogCompletedNotifyType.DialogCompletedExt) {
                        GuiRequestor.Instance.NotifyDialogCompletedExt(result, pDialogToken, returnObjects);
                    }

                    if (dialogCompletedNotifyType == DialogCompletedNotifyType.DialogCompletedExtReturningPersonWithDetailsCVO) {
                        GuiRequestor.Instance.NotifyDialogCompletedExt(result, pDialogToken, returnObjects);
                    }
                } else {
                    // In document mode focus is set after ShowDocument, once the form is
                    // displayed, and the form stays open.
                    ShowDocument(frmMainSearch);
                    frmMainSearch.SetInitialFocus();
                }
            }
            catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
            finally {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Shows the general event planning dialog and returns the edited activity to the caller's
        /// token. Null entries are skipped. A ScheduleGUIO parameter also supplies the form's
        /// CalendarInfo, and a later duplicate of any type replaces an earlier one.
        /// </summary>
        private void fdispPlanGeneralEvent(object[] pParams)
        {
            try {
                pdispDefault(true);

                PlanGeneralEventFRM frmPlanGeneralEvent = new PlanGeneralEventFRM();

                DialogToken pDialogToken = null;

                if (pParams != null && pParams.Length != 0) {
                    foreach (object pParam in pParams) {
                        if (pParam != null) {
                            if (pParam.GetType().Equals(typeof(ActivityVO))) {
                                frmPlanGeneralEvent.Activity = (ActivityVO)pParam;
                            }
                            if (pParam.GetType().Equals(typeof(DialogToken))) {
                                pDialogToken = (DialogToken)pParam;
                            }
                            if (pParam.GetType().Equals(typeof(ScheduleGUIO))) {
                                frmPlanGeneralEvent.ScheduleGUIO = (ScheduleGUIO)pParam;
                                frmPlanGeneralEvent.CalendarInfo = ((ScheduleGUIO)pParam).CalendarInfo;
                            }
                            if (pParam.GetType().Equals(typeof(ActivityDisplayOptions))) {
                                frmPlanGeneralEvent.ActivityDisplayOptions = (ActivityDisplayOptions)pParam;
                            }
                        }
                    }
                }

                // Data is loaded after all properties are set, because refreshData reads the
                // activity, schedule and display options assigned above.
                frmPlanGeneralEvent.refreshData();

                frmPlanGeneralEvent.StartPosition = FormStartPosition.CenterParent;

                pdispDefault(false);

                DialogResult lDlgResult = DialogResult.None;

                // If the form's DialogResult is Abort after refreshData, the dialog is never
                // shown. lDlgResult then stays None, and None is what gets notified.
                if (frmPlanGeneralEvent.DialogResult != DialogResult.Abort) {
                    lDlgResult = frmPlanGeneralEvent.ShowDialog();
                }

                ActivityVO pActivity = null;

                // Only an OK result returns the activity. Every other result, None included,
                // notifies with a null activity.
                if (lDlgResult.Equals(DialogResult.OK)) {
                    pActivity = frmPlanGeneralEvent.Activity;
                }
                frmPlanGeneralEvent.Dispose();

                // The token is null when the caller passed none, and the notification is sent
                // anyway.
                GuiRequestor.Instance.NotifyDialogCompleted(lDlgResult, pDialogToken, pActivity);
            }
            catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
            finally {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Shows the close-day dialog for a schedule day and returns the day on OK. Parameters are
        /// type-tested without a null check, so a null entry ends in the catch before the dialog
        /// opens.
        /// </summary>
        private void fdispCloseDay(object[] pParams)
        {
            try {
                pdispDefault(true);

                CloseDayFRM frmCloseDay = new();

                DialogToken pDialogToken = null;

                if (pParams != null && pParams.Length != 0) {
                    foreach (object pParam in pParams) {
                        if (pParam.GetType().Equals(typeof(ScheduleDayBO))) {
                            frmCloseDay.ScheduleDay = (ScheduleDayBO)pParam;
                        }
                        if (pParam.GetType().Equals(typeof(DialogToken))) {
                            pDialogToken = (DialogToken)pParam;
                        }
                    }
                }

                // Lets the dialog be relative to the docking container. FormStartPosition.CenterScreen will use the full screen, ignoring the floating container of the "PlannerModuleDocked", so the Buttons "Save" and "Exit" will be not visible in some cases.
                frmCloseDay.StartPosition = FormStartPosition.CenterParent;

                pdispDefault(false);
                // Blocks until the user closes the dialog. The busy state was cleared just before,
                // so it is not shown during the modal.
                DialogResult lDlgResult = frmCloseDay.ShowDialog();

                ScheduleDayBO pScheduleDay = null;

                if (lDlgResult.Equals(DialogResult.OK)) {
                    // The form's ScheduleDay is read back on OK, after any edits made in the
                    // dialog.
                    pScheduleDay = frmCloseDay.ScheduleDay;
                }

                frmCloseDay.Dispose();

                // Cancel or close notifies with a null day, and the token may be null when none
                // was passed.
                GuiRequestor.Instance.NotifyDialogCompleted(lDlgResult, pDialogToken, pScheduleDay);
            }
            catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
            finally {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Asks the user to choose an update request type, then opens the request detail dialog for
        /// the chosen type and the given institutions and persons. A DialogToken entry is matched
        /// but not kept, and this method sends no completion notification.
        /// </summary>
        private void fdispUpdateRequestTypeSelector(object[] pParams)
        {
            try {
                pdispDefault(true);

                UpdateRequestTypeSelectorFRM frmUpdateRequestTypeSelector = new();

                List<InstitutionBO> pInstitutionsList = new();
                List<PersonBO> pPersonsList = new();

                if (pParams != null && pParams.Length != 0) {
                    foreach (object pParam in pParams) {
                        if (pParam != null) {
                            // The exact-type test accepts only a List<InstitutionBO>. An array or
                            // any other collection of institutions falls through every branch. The
                            // same holds for the person list.
                            if (pParam.GetType().Equals(typeof(List<InstitutionBO>))) {
                                pInstitutionsList = (List<InstitutionBO>)pParam;
                            }
                            if (pParam.GetType().Equals(typeof(List<PersonBO>))) {
                                pPersonsList = (List<PersonBO>)pParam;
                            }
                            if (pParam.GetType().Equals(typeof(List<UpdateRequestAction>))) {
                                frmUpdateRequestTypeSelector.PassedURTypes = (List<UpdateRequestAction>)pParam;
                            }
                            if (pParam.GetType().Equals(typeof(DialogToken))) {
                                _ = (DialogToken)pParam;
                            }
                        }
                    }
                }

                frmUpdateRequestTypeSelector.StartPosition = FormStartPosition.CenterParent;
                // RefreshData runs after PassedURTypes is set, so the selector is built from the
                // passed types.
                frmUpdateRequestTypeSelector.RefreshData();

                pdispDefault(false);

                DialogResult lSelectUrTypeResult = frmUpdateRequestTypeSelector.ShowDialog();
                if (lSelectUrTypeResult.Equals(DialogResult.OK)) {
                    // The lists default to empty, so the detail dialog always receives non-null
                    // lists. The call is synchronous and runs while the selector is still
                    // undisposed. The detail method matches its inputs by type, so their order in
                    // the array does not matter.
                    fdispUpdateRequestDetail([frmUpdateRequestTypeSelector.SelectedURType, pInstitutionsList, pPersonsList]);
                }

                frmUpdateRequestTypeSelector.Dispose();
            }
            catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
            finally {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Opens the update request detail dialog for new or existing requests. An UpdateRequestBO
        /// supplies both the request and its action. Parameters are applied in order, so an
        /// UpdateRequestAction placed after the BO overrides the BO's action, and one placed before
        /// it is overridden.
        /// </summary>
        private void fdispUpdateRequestDetail(object[] pParams)
        {
            try {
                pdispDefault(true);
                UpdateRequestDetailFRM frmUpdateRequestDetail = new();
                if (pParams != null && pParams.Length != 0) {
                    foreach (object pParam in pParams) {
                        if (pParam != null) {
                            if (pParam.GetType().Equals(typeof(List<InstitutionBO>))) {
                                frmUpdateRequestDetail.Institutions = (List<InstitutionBO>)pParam;
                            }
                            if (pParam.GetType().Equals(typeof(List<PersonBO>))) {
                                frmUpdateRequestDetail.Persons = (List<PersonBO>)pParam;
                            }
                            if (pParam is UpdateRequestAction action) {
                                frmUpdateRequestDetail.SelectedURType = action;
                            }
                            if (pParam is UpdateRequestBO updateRequestBO) {
                                frmUpdateRequestDetail.UpdateRequest = updateRequestBO;
                                frmUpdateRequestDetail.SelectedURType = updateRequestBO.Values.Action;
                            }
                        }
                    }
                }

                frmUpdateRequestDetail.StartPosition = FormStartPosition.CenterParent;

                // The form loads its data only after institutions, persons, the request and its
                // type are all set.
                frmUpdateRequestDetail.RefreshData();

                pdispDefault(false);

                // The dialog result is not read, and no completion notification is sent.
                frmUpdateRequestDetail.ShowDialog();

                frmUpdateRequestDetail.Dispose();
            }
            catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
            finally {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Shows the admin dialog. pParams is not read, and the token passed to
        /// NotifyDialogCompleted is created here rather than taken from the caller.
        /// </summary>
        private void fdispAdmin(object[] pParams)
        {
            try {
                pdispDefault(true);

                AdminFRM frmAdmin = new AdminFRM();
                DialogToken pDialogToken = new DialogToken();

                frmAdmin.StartPosition = FormStartPosition.CenterParent;
                pdispDefault(false);
                DialogResult lDlgResult = frmAdmin.ShowDialog();
                frmAdmin.Dispose();
                // Notification happens after Dispose, with the dialog's result and no return
                // object.
                GuiRequestor.Instance.NotifyDialogCompleted(lDlgResult, pDialogToken);
            }
            catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
            finally {
                pdispDefault(false);
            }
        }

        /// <summary>
        /// Shows the About window modally, owned by MainWindow. Only the finally touches
        /// pdispDefault, and it calls it with false.
        /// </summary>
        private void fdispAbout()
        {
            try {
                welvolor.dalnetix.Client.Win.Base.Forms.AboutWindow.ShowDialog(MainWindow);
            }
            catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
            finally {
                pdispDefault(false);
            }
        }
    }
}
