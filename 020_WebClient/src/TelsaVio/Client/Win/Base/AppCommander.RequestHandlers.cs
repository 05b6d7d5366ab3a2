/*
 * Receives the requests that screens raise through GuiRequestor and turns each one into a window,
 * a dialog, an embedded control or an application action. There are three handlers, one each for
 * forms, actions and controls, and each is a switch over the requested type that calls a display
 * helper. Most cases pass the event's Parameters array on unchanged. A few requests use a
 * Dictionary in that array as a two-way channel and write their answer back into it. The transfer
 * order detail request chooses at run time between a WPF dialog and a WinForms form based on the
 * module settings and the order's FSM type key.
 */
using PRIVONOR.Messaging;
using welvolor.dalnetix.Client.Win.App;
using welvolor.dalnetix.Client.Win.App.Forms;
using welvolor.dalnetix.Client.Win.App.Forms.Activity;
using welvolor.dalnetix.Client.Win.App.Forms.Base;
using welvolor.dalnetix.Client.Win.App.Forms.Details;
using welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract;
using welvolor.dalnetix.Client.Win.App.Forms.TransferOrders;
using dalnetix.Client.Win.App.Forms.Warehouse;
using dalnetix.Client.Win.App.Forms.TrackingSystem;
using welvolor.dalnetix.Client.Win.App.Media;
using welvolor.dalnetix.Client.Win.App.Objects;
using dalnetix.Client.Presentation.Details;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Win.Base.Interfaces;
using welvolor.dalnetix.Client.Win.Base.Forms;
using Infragistics.Win.UltraWinToolbars;
using Dalnetix.CallCenter.Views;
using Dalnetix.Client.Win.GrossToNet;
using Dalnetix.Client.Win.Issues;
using Dalnetix.Consulting.Views;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.WinClient.Controls.TransferOrder;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.TransferOrder;
using TelsaVio.Client.Win.Base.Forms;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedStrings.Resources;
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Forms;
using dalnetix.Client.Smart.Views.EventManagement;
using dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.Base;
using Infragistics.Win;
using ReactiveUI;
using dalnetix.Client.Smart.Views.Details;
using Dalnetix.Consulting.Views;
using System.Security.Cryptography.X509Certificates;
using System.Data.SqlClient;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Security.Cryptography;
using System.Text.Json;
using Dalnetix.Templates;
using Dalnetix.TOrder.Service;
using Dalnetix.Resources;
using Infragistics.Win.UltraWinEditors;

namespace TelsaVio.Client.Win.Base
{
    public partial class AppCommander
    {
        /// <summary>
        /// Screens raise this handler to ask for a window by form type. It is async void, so an
        /// exception thrown after an await is not returned to the raiser of the event. Most cases
        /// pass Parameters on unchanged.
        /// </summary>
        private async void GuiRequestor_FormDisplayDemanded(object sender, GuiRequestor.FormDisplayDemandedEventArgs e)
        {
            // Cases stacked under one body open the same screen. Only some cases are awaited, and
            // code after an await runs later than the code that raised the event. A type with no
            // case reaches default and gets the "not available" message.
            switch (e.FormType)
            {
                case GuiRequestor.FormTypes.HomePageFRM:
                    fdispHomePage();
                    break;

                case GuiRequestor.FormTypes.OrgStructureFRM:
                    await fdispOrgStructure(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.Media:
                    {
                        // An open MediaView document is brought forward instead of opening a
                        // second one. Only when none is found is a view model taken from Locator
                        // and a new reactive WPF view created with the media caption.
                        object o = FindDocument(typeof(MediaView));
                        if (o != null)
                        {
                            ShowDocument(o);
                            break;
                        }

                        var vm = Locator.Get<MediaViewModel>();
                        this.ShowReactiveWpf<MediaView, MediaViewModel>(vm, Strings.capMedia);
                        break;
                    }

                case GuiRequestor.FormTypes.PlannerFRM:
                    await fdispPlanner(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.PlanEventMultiFRM:
                    fdispPlanEventMulti(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.PersonDetailFRM:
                    fdispPersonDetail(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.InstitutionDetailFRM:
                    fdispInstitutionDetail(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.InstitutionUnitDetailFRM:
                    fdispInstitutionUnitDetail(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.DynamicFieldsFRM:
                    // The dynamic fields view is a WPF dialog opened with both flags false and a
                    // fixed size of 1100 by 720.
                    this.fdispWpfDialog<DynamicFieldView>(e.Parameters, false, false, new System.Windows.Size(1100, 720));
                    break;

                case GuiRequestor.FormTypes.ActivityReportFRM:
                    fdispActivityReport(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.PlanGeneralEventFRM:
                    fdispPlanGeneralEvent(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.CloseDayFRM:
                    fdispCloseDay(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.AdminFRM:
                    fdispAdmin(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.AboutFRM:
                    fdispAbout();
                    break;

                case GuiRequestor.FormTypes.Support:
                    this.fdispWpfDialog<SupportFRM>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.PlanEventMultiDayFRM:
                    fdispPlanEventMultiDay(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.PlanEventMultiDoubleVisitFRM:
                    fdispPlanEventMultiDoubleVisit(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.Finance_ExpenseDiary_EntryFRM:
                    fdispFinance_ExpenseDiary_EntryFRM(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.Finance_Contract_ContractListFRM:
                case GuiRequestor.FormTypes.OrderSearchContracts:
                    // Both the contract list request and the order contract search open the same
                    // contract list helper with unchanged parameters.
                    fdispFinance_Contract_ContractListFRM(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.Finance_Contract_ContractFRM:
                case GuiRequestor.FormTypes.ShowEFormDetails:
                    // A contract request and an e-form details request share the awaited contract
                    // helper.
                    await fdispFinance_Contract_ContractFRM(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.ExportedContractsFRM:
                    fdispExportedContractsFRM(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.MarkTopClientsFRM:
                    fdispMarkTopClients(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.ProfilesMultiEditorFRM:
                    fdispProfilesMultiEditor(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.ProfileSelectorFRM:
                    fdispProfileSelector(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.SalesData_MainFRM:
                    fdispSalesDataMain();
                    break;

                case GuiRequestor.FormTypes.UpdateRequestsFRM:
                    fdispUpdateRequests(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.TeritoryManagementFRM:
                    fdispTeritoryManagement(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.TeritoryManagementReportFRM:
                    fdispTeritoryManagementReport(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.RSReportManagerFRM:
                    fdispRSReportManager(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.CustomReport:
                    // Parameters is searched for a CustomReports value. If there is none, or
                    // Parameters is null, customReport stays null and the parameters are passed on
                    // unchanged.
                    var customReport = e.Parameters?.OfType<CustomReports>().FirstOrDefault();
                    // prmRep starts as the original array and is replaced only when a report view
                    // model is prepended below.
                    var prmRep = e.Parameters;
                    if (customReport.HasValue)
                    {
                        BaseReportViewModel repVm=null;
                        // WarehouseAnalysis is the only value mapped to a view model. Any other
                        // CustomReports value leaves repVm null, so the parameters stay as they
                        // were.
                        if(customReport.Value== CustomReports.WarehouseAnalysis)
                            repVm = new WarehouseReportViewModel();

                        if (repVm != null)
                            prmRep = new object[] { repVm }.Union(prmRep ?? Array.Empty<object>()).ToArray();
                    }
                    // CustomReportView is opened in every case. It receives either the untouched
                    // parameters or the array with the report view model at index 0.
                    this.fdispWpf<CustomReportView>(prmRep);
                    break;

                case GuiRequestor.FormTypes.RSReportFRM:
                    await fdispRSReport(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.MainSearchFRM:
                // The browse requests are the main search shown as a dialog of the kind they name.
                case GuiRequestor.FormTypes.DialogBrowseInstitution:
                case GuiRequestor.FormTypes.PersonDataBrowse:
                case GuiRequestor.FormTypes.PersonAndAddress:
                    fdispMainSearch(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.ConfirmCloseDaysFRM:
                    fdispConfirmCloseDays(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.WarehouseFRM:
                    // The warehouse form goes through the generic fdisp helper and not through the
                    // dialog variant used for the WarehouseTransferFRM case.
                    this.fdisp<WarehouseFRM>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.SalesDataProductPriceListFRM:
                    fdispSalesDataProductPriceListFRM();
                    break;

                case GuiRequestor.FormTypes.TrackingSystemFRM:
                    this.fdispWpfDialog<TrackingSystemFRM>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.UserProfilesHistoryFRM:
                    fdispUserProfilesHistory(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.TransferOrderListFRM:
                    fdispTransferOrderList(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.TransferOrderDetailFRM:
                    // Goes through the public ShowTransferOrderDetail, which decides between the
                    // WPF and the WinForms detail.
                    ShowTransferOrderDetail(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.TrackingEntryFRM:
                    this.fdisp<TrackingEntryFRM>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.DynamicFieldHistoryFRM:
                    fdispDynamicFieldHistory(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.UpdateRequestTypeSelectorFRM:
                    fdispUpdateRequestTypeSelector(e.Parameters);
                    break;
                case GuiRequestor.FormTypes.UpdateRequestDetailFRM:
                    fdispUpdateRequestDetail(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.WarehouseTransferFRM:
                    this.fdispDialog<WarehouseTransferFRM>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.ChangeMultiStatesFRM:
                    this.fdispDialog<welvolor.dalnetix.Client.Win.App.Forms.ChangeMultiStatesFRM>(e.Parameters);
                    break;
                case GuiRequestor.FormTypes.TMDetailFRM:
                case GuiRequestor.FormTypes.PersonChangeRequestFRM:
                case GuiRequestor.FormTypes.InstitutionChangeRequestFRM:
                    // These three request types open the same TMDetailFRM dialog. Nothing here
                    // tells them apart, so only the parameters can differ.
                    this.fdispDialog<TMDetailFRM>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.CoFieldHistoryFRM:
                    this.fdispDialog<CoFieldHistoryFRM>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.GridConfigFRM:
                    this.fdispDialog<GridConfigFRM>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.ContactInfoEdit:
                    // Unlike the other WPF cases, this one is keyed by the view model type through
                    // ShowWpfDialog rather than by a view type.
                    this.ShowWpfDialog<ContactInfoEditViewModel>(e.Parameters);
                    break;
                    
                case GuiRequestor.FormTypes.EventManagement:
                    this.fdispWpf<EventManagementView>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.SynchronizatorFRM:
                    fdispSyncView(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.CustomFieldMultiChangeFRM:
                    this.fdispDialog<CustomFieldMultiChangeFRM>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.GraphicPopupPickerFRM:
                    fdispGraphicPopupPickerFRM(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.ClmPresentationFRM:
                    this.fdispDialog<ClmPresentationFRM>(e.Parameters);
                    break;
                case GuiRequestor.FormTypes.ClmPresentationNewFRM:
                    this.fdispDialog<ClmPresentationNewFRM>(e.Parameters);
                    break;
                case GuiRequestor.FormTypes.CallCenterDashboard:
                    this.fdispWpf<CallCenterDashboard>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.BudgetAnalysis:
                    this.fdispWpf<BudgetAnalysis>(e.Parameters);
                    break;
                case GuiRequestor.FormTypes.PortfolioManager:
                    this.fdispWpf<PortfolioManager>(e.Parameters);
                    break;
                case GuiRequestor.FormTypes.Offers:
                    this.fdispWpf<Offers>(e.Parameters);
                    break;
                case GuiRequestor.FormTypes.ConsultingModule:
                    // Uses DisplayConsultingModule so that an already open consulting document is
                    // reinitialized and reused.
                    DisplayConsultingModule(e.Parameters);
                    break;
                case GuiRequestor.FormTypes.ProductBatch:
                    this.fdispDialog<ProductBatchFRM>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.PersonOnlineEdit:
                    this.fdispWpfDialog<PersonOnlineEdit>(e.Parameters);
                    break;
                    
                case GuiRequestor.FormTypes.SyteviaPersonOnlineEdit:
                    this.fdispWpfDialog<SyteviaPersonEdit>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.PersonOnlineEditCallCenter:
                    this.fdispWpfDialog<PersonOnlineEditCallCenter>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.GrossToNetListFRM:
                    // The gross-to-net list and the issue list open as modules through
                    // fdispModule. Their detail requests use dedicated dialog helpers.
                    this.fdispModule<GrossToNetListModule>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.GrossToNetDetail:
                    fdispGrossToNetDetailDialog(e.Parameters);
                    break;
                case GuiRequestor.FormTypes.ListSelector:
                    this.fdispWpfDialog<ListSelector>(e.Parameters);
                    break;
                case GuiRequestor.FormTypes.IssueListFRM:
                    this.fdispModule<IssueListModule>(e.Parameters);
                    break;
                case GuiRequestor.FormTypes.IssueDetail:
                    fdispIssueDetailDialog(e.Parameters);
                    break;
                case GuiRequestor.FormTypes.CertificateSelector:
                    this.fdispWpfDialog<CertificateSelector>(e.Parameters);
                    break;
                case GuiRequestor.FormTypes.CertificatePassword:
                    this.fdispWpfDialog<CertificatePassword>(e.Parameters);
                    break;

                case GuiRequestor.FormTypes.PasswordChange:
                    // The dictionary is the in/out channel for the password dialog. "LoginName"
                    // holds the string form of the first parameter, if there is one. The helper
                    // may add "PasswordHash".
                    var dict = new Dictionary<string, object>();
                    if (e.Parameters.Length != 0)
                    {
                        dict.Add("LoginName", e.Parameters[0].ToString());
                    }
                    await fdispChangePassword(dict);
                    // This runs only after fdispChangePassword completes. A non-null
                    // "PasswordHash" is then stored on the current user. A missing key or a null
                    // value leaves the user unchanged.
                    if (dict.ContainsKey("PasswordHash") && dict["PasswordHash"] != null)
                    {
                        AppSession.Instance.CurrentUser.setPwdHash(dict["PasswordHash"].ToString(), AppSession.Instance.CurrentUser.Values);
                    }
                    break;

                case GuiRequestor.FormTypes.DeliveriesList:
                    // The deliveries list, the voucher detail and the multi-assessment creator all
                    // pass true as the second argument of fdispWpfDialog.
                    this.fdispWpfDialog<DeliveriesList>(e.Parameters, true);
                    break;

                case GuiRequestor.FormTypes.TransferOrderVoucherDetail:
                    this.fdispWpfDialog<VoucherDetail>(e.Parameters, true);
                    break;
                    
                case GuiRequestor.FormTypes.G2NDiscountMultiAssessment:
                    this.fdispWpfDialog<MultiAssessmentCreator>(e.Parameters, true);
                    break;

                case GuiRequestor.FormTypes.ShowLoginFrm:
                    // The first parameter must be a Dictionary<string, object> holding
                    // "loginName". This case has no await, so the async void method writes
                    // "result" before control goes back to the raiser, and the raiser can read the
                    // answer right after raising the event.
                    Dictionary<string, object> value = e.Parameters[0] as Dictionary<string, object>;
                    value["result"]= ShowReauthenticateWindow(value["loginName"]?.ToString());
                    break;

                case GuiRequestor.FormTypes.StyledMessageBox:
                    // The dictionary must hold "caption", "text", "button" and "image". The last
                    // two are unboxed straight to the StyledMessageBoxFRM enums, so a value of
                    // another type throws InvalidCastException. The chosen result is written back
                    // under "result" synchronously, the same way as for the login window.
                    Dictionary<string, object> valueCaption = e.Parameters[0] as Dictionary<string, object>;
                    var captionTxt = valueCaption["caption"].ToString();
                    var messageTxt = valueCaption["text"].ToString();
                    var button = (StyledMessageBoxFRM.StyledMessageBoxButton)valueCaption["button"];
                    var image = (StyledMessageBoxFRM.StyledMessageBoxImage)valueCaption["image"];
                    
                    var result = StyledMessageBoxFRM.Show(captionTxt,messageTxt,button, image);
                    valueCaption["result"] = result;
                    break;
                case GuiRequestor.FormTypes.BIManagement:
                    // BIManagement is recognised but does nothing, so this request does not fall
                    // through to the "not available" message.
                    break;
                default:
                    // Reached by any FormType without a case above.
                    AppMessageBox.Show("Requested form is not available!");
                    break;
            }
        }

        /// <summary>
        /// Works out an FSM type key from the parameters and uses it to choose the WPF OrderDetail
        /// dialog or the WinForms TransferOrderDetailFRM. Sources are read in order: the template
        /// dictionary, the instance BO, the instance VO and then an explicit FSM type VO. A later
        /// source overwrites the key set by an earlier one. The BO, VO and FSM sources are
        /// consulted only when the forbidden list has entries.
        /// </summary>
        public void ShowTransferOrderDetail(object[] parameters)
        {
            string toTypeKey = null;
            var param = parameters?.OfType<Dictionary<string, string>>().FirstOrDefault();
            
            if (param != null && param.ContainsKey("TO_TEMPLATE"))
            {
                // "TO_TEMPLATE" holds a template Guid in string form. new Guid throws
                // FormatException for a malformed string. The template is loaded and its FSM type
                // key read even when the settings below never use it.
                var tempBo = new TOtemplateBO(new TOtemplateVO(new Guid(param["TO_TEMPLATE"])));
                tempBo.ensureLoaded();
                toTypeKey = tempBo.Values.TOtemplateFSMType.TypeKey;
            }

            // With ShowWpfFormForDetail off, control skips to the WinForms path at the end of the
            // method.
            if (AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().ShowWpfFormForDetail)
            {
                // A null or empty forbidden list means every order opens in the WPF dialog, and
                // the key is not needed.
                if (AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().WpfFormForbiddenForFSMTypes != null &&
                     AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().WpfFormForbiddenForFSMTypes.Count > 0)
                {
                    var boParam = parameters?.OfType<TOtemplateInstanceBO>().FirstOrDefault();
                    if (boParam != null)
                    {
                        // When EnsureLoaded reports success, the chain is navigated directly.
                        // Otherwise the null-conditional chain is used, which can set toTypeKey to
                        // null and discard a key taken from the template.
                        if (boParam.EnsureLoaded(ensureLoadedTOtemplate: true, ensureLoadedTOtemplateFSMType:true))
                        {
                            toTypeKey = boParam.Values.TOtemplate.TOtemplateFSMType.TypeKey;
                        }
                        else
                        {
                            toTypeKey = boParam.Values?.TOtemplate?.TOtemplateFSMType?.TypeKey;
                        }
                    }

                    var voParam = parameters?.OfType<TOtemplateInstanceVO>().FirstOrDefault();
                    if (voParam != null)
                    {
                        var bo = new TOtemplateInstanceBO(voParam);
                        // The return value of EnsureLoaded is ignored here, unlike in the BO
                        // branch, and the key is read directly.
                        bo.EnsureLoaded(ensureLoadedTOtemplate: true, ensureLoadedTOtemplateFSMType: true);
                        toTypeKey = bo.Values.TOtemplate.TOtemplateFSMType.TypeKey;
                    }

                    var fsmParam = parameters?.OfType<TOtemplateFSMTypeVO>().FirstOrDefault();
                    if (fsmParam != null)
                    {
                        // The FSM type VO is checked last, so an explicit type key wins over any
                        // key derived from a template or an instance.
                        toTypeKey = fsmParam.TypeKey;
                    }

                    // Keys in the forbidden list get the WinForms form and all others get WPF. For
                    // example, with the list { "A" } and an FSM type VO whose key is "A",
                    // fdispTransferOrderDetailInternal is used.
                    if (AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().WpfFormForbiddenForFSMTypes.Contains(toTypeKey))
                    {
                        fdispTransferOrderDetailInternal(parameters);
                    }
                    else
                    {
                        // The third argument comes from ShowDetailInFullScreen and is read from
                        // the module settings at the time of the call.
                        this.fdispWpfDialog<OrderDetail>(parameters, true, AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().ShowDetailInFullScreen);
                    }
                }
                else
                {
                    this.fdispWpfDialog<OrderDetail>(parameters, true, AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().ShowDetailInFullScreen);
                }

                // Returning here keeps the WinForms fallback below from running after a WPF dialog
                // has been chosen.
                return;
            }

            fdispTransferOrderDetailInternal(parameters);
        }

        /// <summary>
        /// Builds and shows the WinForms transfer order detail. AppSession.OpenedOrders keeps one
        /// window per order instance, and a form that sets its DialogResult to Abort during
        /// initialization is not shown. Any exception is reported through
        /// AppSession.showErrorMessage instead of reaching the caller.
        /// </summary>
        private void fdispTransferOrderDetailInternal(object[] parameters)
        {

            try
            {
                var ids = parameters?.OfType<TOtemplateInstanceBO>().FirstOrDefault();
                if (ids != null)
                {
                    // If the order's Id is already in OpenedOrders, the method returns without
                    // opening a second window. The Id is added before the form is built, so a
                    // failure after this point still leaves it recorded. Parameters without a
                    // TOtemplateInstanceBO skip this guard.
                    if (AppSession.Instance.OpenedOrders.Contains(ids.Values.Id))
                        return;

                    AppSession.Instance.OpenedOrders.Add(ids.Values.Id);
                }

                // The measurement covers only construction and InitializeForm and ends before the
                // form is shown, so time spent in the window is not included.
                var pdId = PerfMonAuditor.StartMeasure(PerfMonAuditor.AuditActionType.FormDisplay, typeof(TransferOrderDetailFRM).Name);

                // pdispDefault is called with true before the form is built and with false before
                // it is shown. The finally block calls it with false again, so the early return
                // and the error path also end with false.
                pdispDefault(true);

                var frm = new TransferOrderDetailFRM();

                // InitializeForm runs only when parameters is non-null. With null, the form is
                // shown uninitialized.
                if (parameters != null)
                    frm.InitializeForm(parameters);

                PerfMonAuditor.EndMeasure(pdId);
                // A DialogResult of Abort set during initialization means the form is never shown.
                if (frm.DialogResult != DialogResult.Abort)
                {
                    pdispDefault(false);
                    frm.BringToFront();
                    // Show returns at once and leaves the form open beside the main window.
                    // ShowDialog blocks this call until the form closes. Both make MainWindow the
                    // owner.
                    if (AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().ShowDetailNonModal)
                        frm.Show(this.MainWindow);
                    else
                        frm.ShowDialog(this.MainWindow);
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
        /// Opens the consulting view, or reuses an open one. For a reused view, the new parameters
        /// go to its BaseViewModel through InitializeData. A code other than Ok shows the message,
        /// if there is one, and returns without recalculating or showing the document. A
        /// DataContext that is not a BaseViewModel skips initialization but is still recalculated
        /// and shown.
        /// </summary>
        private void DisplayConsultingModule(object[] parameters)
        {
            var document = FindDocument(typeof(ConsultingControl)) as WpfDocument;
            if (document == null)
            {
                this.fdispWpf<ConsultingControl>(parameters);
                return;
            }

            var view = (ConsultingControl)document.View;
            var vm = view.DataContext as BaseViewModel;
            if (vm != null)
            {
                var initResult = vm.InitializeData(parameters);
                if (initResult.Code != BaseViewModel.InitializeErrorInfo.ErrorCode.Ok)
                {
                    if(!string.IsNullOrEmpty(initResult.Message))
                        AppMessageBox.Show(initResult.Message);
                    return;
                }
            }
            // Recalculate runs after the view model has taken the new parameters and before the
            // document is brought forward.
            view.Recalculate();    
            ShowDocument(document);
        }

        private void GuiRequestor_ActionDemanded(object sender, GuiRequestor.ActionDemandedEventArgs e)
        {
            // Dispatches non-visual actions such as synchronization, restart and logout. An
            // unknown ActionType shows the "not available" message instead of throwing.
            switch (e.ActionType)
            {
                // The manual and the automatic synchronization share the same handler and receive the same
                // parameters.
                case GuiRequestor.ActionTypes.SynchronizeDataWithServer:
                case GuiRequestor.ActionTypes.AutoSynchronizeDataWithServer:
                    fdispSyncView(e.Parameters);
                    break;
                // AutoRestart and AutoRestartNoMessage both go through fdispAutoRestart.
                // Only the flag passed differs: true asks the user first, false restarts
                // without asking.
                case GuiRequestor.ActionTypes.AutoRestart:
                    fdispAutoRestart(true);
                    break;
                case GuiRequestor.ActionTypes.AutoRestartNoMessage:
                    fdispAutoRestart(false);
                    break;
                // Logout takes no parameters, and any Parameters on the event are ignored.
                case GuiRequestor.ActionTypes.Logout:
                    fdispLogout();
                    break;
                default:
                    AppMessageBox.Show("Requested action is not available!");
                    break;
            }
        }

        /// <summary>
        /// Handles requests to show embedded controls rather than full windows. As with forms,
        /// Parameters are passed on unchanged.
        /// </summary>
        private void GuiRequestor_CtrlDisplayDemanded(object sender, GuiRequestor.CtrlDisplayDemandedEventArgs e)
        {
            // Each CtrlDisplayType maps to exactly one cdisp helper, and EDExpenseDetail maps to
            // cdispEDEntryDetail. A type without a case shows the "not available" message.
            switch (e.CtrlDisplayType)
            {
                case GuiRequestor.CtrlDisplayTypes.ActivityReportSummary:
                    cdispActivityReportSummary(e.Parameters);
                    break;

                case GuiRequestor.CtrlDisplayTypes.NoteEditor:
                    cdispNoteEditor(e.Parameters);
                    break;

                case GuiRequestor.CtrlDisplayTypes.TextEditor:
                    cdispTextEditor(e.Parameters);
                    break;

                case GuiRequestor.CtrlDisplayTypes.ComboBox:
                    cdispComboBox(e.Parameters);
                    break;

                case GuiRequestor.CtrlDisplayTypes.PersInstSelectorGrid:
                    cdispPersInstSelectorGrid(e.Parameters);
                    break;

                case GuiRequestor.CtrlDisplayTypes.StdQnrSelector:
                    cdispStdQnrSelector(e.Parameters);
                    break;

                case GuiRequestor.CtrlDisplayTypes.EDExpenseDetail:
                    cdispEDEntryDetail(e.Parameters);
                    break;

                case GuiRequestor.CtrlDisplayTypes.ContractCommissionDetail:
                    cdispContractCommissionDetail(e.Parameters);
                    break;

                default:
                    AppMessageBox.Show("Requested control display is not available!");
                    break;
            }
        }
    }
}
