#if WINDOWS

using System;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.Base.Services;

public class GuiRequestor
{
    private SynchronizationContext _uiContext;

    public void SetSynchronizationContext()
    {
        _uiContext = SynchronizationContext.Current;
    }

    public SynchronizationContext SynchronizationContext
    {
        get { return _uiContext; }
    }

    private GuiRequestor()
    {
    }

    public enum FormTypes : byte
    {
        AboutFRM = 0,
        ActivityReportFRM = 1,
        AdminFRM = 2,

        CloseDayFRM = 3,
        DynamicFieldsFRM = 4,
        HomePageFRM = 5,
        InstitutionChangeRequestFRM = 6,
        InstitutionDetailFRM = 7,
        InstitutionUnitDetailFRM = 8,
        OrgStructureFRM = 9,
        PersonChangeRequestFRM = 10,
        PersonDetailFRM = 11,
        PlanEventMultiFRM = 14,
        PlannerFRM = 15,
        SynchronizatorFRM = 16,
        SystemReportFRM = 17,
        Finance_ExpenseDiary_EntryFRM = 18,
        PlanEventMultiDayFRM = 19,
        Finance_Contract_ContractListFRM = 20,
        Finance_Contract_ContractFRM = 21,
        ExportedContractsFRM = 23,
        MarkTopClientsFRM = 24,
        ProfilesMultiEditorFRM = 25,
        ProfileSelectorFRM = 26,
        SalesData_PrintChartFRM = 28,
        SalesData_RegionFRM = 29,
        SalesData_MainFRM = 30,
        UpdateRequestsFRM = 31,
        UserUpdateRequestFRM = 32,
        CostCenterUpdateRequestFRM = 33,

        TeritoryManagementFRM = 34,
        TeritoryManagementReportFRM = 36,
        RSReportManagerFRM = 37,
        RSReportFRM = 38,



        PlanEventMultiDoubleVisitFRM = 39,
        PlanGeneralEventFRM = 40,
        WarehouseFRM = 41,
        MainSearchFRM = 43,
        ConfirmCloseDaysFRM = 42,
        TasksFRM = 44,
        SalesDataProductPriceListFRM = 45,
        LogisticsReportFRM = 46,
        MainUpdateRequestFRM = 47,
        TrackingSystemFRM = 48,
        UserProfilesHistoryFRM = 49,
        TransferOrderListFRM = 50,
        TransferOrderDetailFRM = 51,
        TrackingEntryFRM = 52,
        BudgetFRM = 53,
        DynamicFieldHistoryFRM = 54,
        UpdateRequestTypeSelectorFRM = 55,
        UpdateRequestDetailFRM = 56,
        WarehouseTransferFRM = 57,
        ChangeMultiStatesFRM = 58,
        TMDetailFRM = 59,
        CoFieldHistoryFRM = 60,
        GridConfigFRM = 61,
        ContactInfoEdit = 62,
        EventManagement = 63,
        BackgroundSynchronization = 64,
        CustomFieldMultiChangeFRM = 65,
        GraphicPopupPickerFRM = 66,
        ClmPresentationFRM = 67,
        CallCenterDashboard = 68,
        BudgetAnalysis = 69,
        PortfolioManager = 70,
        Offers = 71,
        ConsultingModule = 72,
        ProductBatch = 75,
        PersonOnlineEdit = 76,
        ClmPresentationNewFRM = 77,
        PersonOnlineEditCallCenter = 78,
        GrossToNetListFRM = 79,
        GrossToNetDetail = 80,
        ListSelector = 81,
        IssueListFRM = 82,
        IssueDetail = 83,
        CustomReport = 84,
        SyteviaPersonOnlineEdit = 85,
        PasswordChange = 86,
        DeliveriesList = 87,
        TransferOrderVoucherDetail = 88,
        G2NDiscountMultiAssessment = 89,
        Media = 90,
        Messages = 91,
        Support = 92,
        CertificateSelector = 93,
        CertificatePassword = 94,
        DigisignWebView2 = 95,
        ShowLoginFrm = 96,
        StyledMessageBox = 97,
        BIManagement = 98,
        ShowEFormDetails = 99,
        PersonDataBrowse = 100,
        DialogBrowseInstitution = 101,
        TargetGroups = 102,
        DynamicFieldsGroupSelector = 110,
        None = byte.MaxValue,
        PersonAndAddress = 111,
        MultiEditProfilesList = 112,
        PersonDetail1 = 113,
        InstDetail1 = 114,
        BrowsePersModal = 115,
        FrmCarMaintenance = 116,
        OrderSearchContracts = 140
    }

    public enum CtrlDisplayTypes : byte
    {
        ActivityReportSummary = 0,
        NoteEditor = 1,
        NoteLister = 2,
        StdQnrSelector = 3,
        EDExpenseDetail = 4,
        NonExistingProductSelect = 5, //SalesData
        ContractCommissionDetail = 6, //contracts
        TextEditor = 7,
        ComboBox = 8,
        PersInstSelectorGrid = 9,
        None = 10,
        CCurrPicker = 11,
        PersonAndInstitutionTextDatabase = 12
    }

    public enum ActionTypes : byte
    {
        RefreshCache = 0,
        AutoUpdate = 1,
        SynchronizeDataWithServer = 2,
        OpenConnection = 3,
        CloseConnection = 4,
        DataDeploymentConfirmation = 5,
        WebReport = 6,
        AutoSynchronizeDataWithServer = 7,
        AutoRestart = 8,
        AutoRestartNoMessage = 9,
        Logout = 10,
        None = 11,
    }

    public enum ProgressTypes : byte
    {
        ShowBusy = 0,
        HideBusy = 1,
        None = 2
    }

    public class FormDisplayDemandedEventArgs : EventArgs
    {
        private FormTypes _formType;

        private object[] _params;

        public FormTypes FormType
        {
            get { return _formType; }
        }

        public object[] Parameters
        {
            get { return _params; }
        }

        public FormDisplayDemandedEventArgs(FormTypes pForm, params object[] pParameters)
        {
            _formType = pForm;
            _params = pParameters;
        }
    }

    public class ActionDemandedEventArgs : EventArgs
    {
        private ActionTypes _actionType;

        private object[] _params;

        public ActionTypes ActionType
        {
            get { return _actionType; }
        }

        public object[] Parameters
        {
            get { return _params; }
        }

        public ActionDemandedEventArgs(ActionTypes pAction, params object[] pParameters)
        {
            _actionType = pAction;
            _params = pParameters;
        }
    }

    public class ProgressDemandedEventArgs : EventArgs
    {
        private ProgressTypes _progressType;

        private object[] _params;

        public ProgressTypes ProgressType
        {
            get { return _progressType; }
        }

        public object[] Parameters
        {
            get { return _params; }
        }

        public ProgressDemandedEventArgs(ProgressTypes pProgress, params object[] pParameters)
        {
            _progressType = pProgress;
            _params = pParameters;
        }
    }

    public class CtrlDisplayDemandedEventArgs : EventArgs
    {
        private CtrlDisplayTypes _ctrlDisplayType;
        private object[] _params;

        public CtrlDisplayTypes CtrlDisplayType
        {
            get { return _ctrlDisplayType; }
        }

        public object[] Parameters
        {
            get { return _params; }
        }

        public CtrlDisplayDemandedEventArgs(CtrlDisplayTypes pCtrlDisplay, params object[] pParameters)
        {
            _ctrlDisplayType = pCtrlDisplay;
            _params = pParameters;
        }
    }

    public class DialogCompletedEventArgs : EventArgs
    {
        private DialogResult _dlgRes;

        private object[] _params;

        private DialogToken _token;

        public DialogResult DialogResult
        {
            get { return _dlgRes; }
        }

        public object[] Parameters
        {
            get { return _params; }
        }

        public DialogToken Token
        {
            get { return _token; }
        }

        public DialogCompletedEventArgs(DialogResult pResult, DialogToken pToken, params object[] pParameters)
        {
            _dlgRes = pResult;
            _params = pParameters;
            _token = pToken;
        }
    }

    public enum DialogCompletedNotifyType
    {
        DialogCompleted,
        DialogCompletedExt,
        DialogCompletedExtReturningPersonWithDetailsCVO,
        RepeatOnOKCancelStayLast,
        SingleItem
    }

    public class DialogToken
    {
        private Guid _id = Guid.NewGuid();
        public Guid Id { get { return _id; } }
    }

    public class DialogListener
    {
        private DialogResult _dlgRes;
        public DialogResult DialogResult { get { return _dlgRes; } set { _dlgRes = value; } }

        public object[] Parameters { get; set; }

        public DialogToken Token { get; set; }

        public DialogCompletedEventHandler EventHandler { get; set; }
        public DialogCompletedEventHandler EventExtHandler { get; set; }

        public void NewToken()
        {
            Token = new DialogToken();
        }
    }

    public delegate void FormDisplayDemandedEventHandler(object sender, FormDisplayDemandedEventArgs e);

    public delegate void ActionDemandedEventHandler(object sender, ActionDemandedEventArgs e);

    public delegate void CtrlDisplayDemandedEventHandler(object sender, CtrlDisplayDemandedEventArgs e);

    public delegate void DialogCompletedEventHandler(object sender, DialogCompletedEventArgs e);

    public event GuiRequestor.FormDisplayDemandedEventHandler OnFormDisplayDemandedMessageHandler;

    protected void OnFormDisplayDemanded(FormDisplayDemandedEventArgs e)
    {
        if (OnFormDisplayDemandedMessageHandler != null)
        {
            _uiContext.Send(new SendOrPostCallback(obj => OnFormDisplayDemandedMessageHandler(this, e)), null);
        }
    }

    public event GuiRequestor.ActionDemandedEventHandler OnActionDemandedMessageHandler;

    protected void OnActionDemanded(ActionDemandedEventArgs e)
    {
        if (OnActionDemandedMessageHandler != null)
        {
            _uiContext.Send(new SendOrPostCallback(obj => OnActionDemandedMessageHandler(this, e)), null);
        }
    }

    public event EventHandler<ProgressDemandedEventArgs> ProgressDemanded;

    public event CtrlDisplayDemandedEventHandler OnCtrlDisplayDemandedMessageHandler;

    protected void OnCtrlDisplayDemanded(CtrlDisplayDemandedEventArgs e)
    {
        if (OnCtrlDisplayDemandedMessageHandler != null)
        {
            _uiContext.Send(new SendOrPostCallback(obj => OnCtrlDisplayDemandedMessageHandler(this, e)), null);
        }
    }

    public event DialogCompletedEventHandler OnDialogCompletedMessageHandler;

    protected void OnDialogCompleted(DialogCompletedEventArgs e)
    {
        if (OnDialogCompletedMessageHandler != null)
        {
            //he who handles gui, gives gui (this is gui request is sent back via gui, that's why SendOrPostCallback is not needed)

            OnDialogCompletedMessageHandler(this, e);
        }
    }

    public event DialogCompletedEventHandler OnDialogCompletedExtMessageHandler;

    protected void OnDialogCompletedExt(DialogCompletedEventArgs e)
    {
        if (OnDialogCompletedExtMessageHandler != null)
        {
            //he who handles gui, gives gui (this is gui request is sent back via gui, that's why SendOrPostCallback is not needed)

            OnDialogCompletedExtMessageHandler(this, e);
        }
    }

    public static readonly GuiRequestor Instance = new GuiRequestor();

    public void DemandFormDisplay(FormTypes pForm, params object[] pParameters)
    {
        OnFormDisplayDemanded(new FormDisplayDemandedEventArgs(pForm, pParameters));
    }

    public void DemandAction(ActionTypes pAction)
    {
        OnActionDemanded(new ActionDemandedEventArgs(pAction, null));
    }

    public void DemandCtrlDisplay(CtrlDisplayTypes pCtrlDisplay, params object[] pParameters)
    {
        OnCtrlDisplayDemanded(new CtrlDisplayDemandedEventArgs(pCtrlDisplay, pParameters));
    }

    public void NotifyDialogCompleted(DialogResult pResult, DialogToken pToken, params object[] pParameters)
    {
        OnDialogCompleted(new DialogCompletedEventArgs(pResult, pToken, pParameters));
    }

    public void NotifyDialogCompletedExt(DialogResult pResult, DialogToken pToken, params object[] pParameters)
    {
        OnDialogCompletedExt(new DialogCompletedEventArgs(pResult, pToken, pParameters));
    }

    public void DemandProgress(ProgressTypes pProgress)
    {
        if (ProgressDemanded != null)
        {
            ProgressDemanded(this, new ProgressDemandedEventArgs(pProgress, null));
        }
    }

    public void DemandEventHandler<TEventArgs>(EventHandler<TEventArgs> eventHandler, TEventArgs e)
    {
        if (eventHandler != null)
        {
            _uiContext.Send(new SendOrPostCallback(obj => eventHandler(this, e)), null);
        }
    }

    public void DemandActionInvoke(Action action)
    {
        if (action != null)
        {
            _uiContext.Send(new SendOrPostCallback(obj => action()), null);
        }
    }
}
#endif
