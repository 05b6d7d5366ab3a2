/*
 * Windows Forms editor for one contract. Each constructor wraps the passed ContractVO in a
 * ContractBO: an existing contract is reloaded, a temporary clone gets its potential sign date
 * from the cloned contract, and a new contract gets its type, product, owner and initial state. It
 * then calls InitializeComponents and refreshData. refreshData reads the shared _contract to fill
 * the header, the signer and rep combos, the type combo, the dated state timeline, the currencies,
 * amounts and notes, and the toolbars. Tabs that are not visible get flagged for a later refresh.
 * The flags _isChanging and comboChanging are raised while refreshData writes to controls, and the
 * MS property fetches the contract module settings once and keeps them.
 */
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract;
using welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using Dalnetix.Contract.Service.Contract;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Controls;
using TelsaVio.Client.Win.App.Controls.Finance.Contract;
using TelsaVio.Client.Win.App.Controls.Listers;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.Contract;
using Infragistics.Win;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
    public partial class ContractFRM : AppBaseForm, IObjectSelector
    {
        #region fields
        private PictureBox pictureBox1;
        private ImprovedPanelCTRL panCommands;
        private Infragistics.Win.Misc.UltraButton cmdClose;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private ImprovedPanelCTRL panBody;
        private Splitter splitter2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private ImprovedPanelCTRL panel5;
        private ImprovedPanelCTRL panel6;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panBody_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panBody_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panBody_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panBody_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmModuleLinks;
        private ImageList ilstToolbar;
        private IContainer components;
        private Infragistics.Win.Misc.UltraLabel lblState;
        private Infragistics.Win.Misc.UltraLabel lblContractNumber;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbRep;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdData;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ToolTipManager;
        /// <summary>
        /// Business object for the contract being edited, created in the constructor. The Contract
        /// property and every refresh step read its Values.
        /// </summary>
        private TelsaVio.Core.Objects.Finance.Contract.ContractBO _contract = null;
        private Infragistics.Win.Misc.UltraLabel lblTotal;
        private Infragistics.Win.Misc.UltraLabel lblTotalNum;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabMain;
        private NoteListerCTRL noteLister;
        private Infragistics.Win.Misc.UltraLabel lblContract;
        private Infragistics.Win.Misc.UltraLabel lblSupplier;
        private Infragistics.Win.Misc.UltraLabel lblRole;
        private Infragistics.Win.Misc.UltraLabel lblRep1;
        private Infragistics.Win.Misc.UltraLabel lblBum1;
        private ImprovedPanelCTRL panAmount;
        private ImprovedPanelCTRL panStatus;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor lstSupplierPicker;
        /// <summary>
        /// Starts as an empty entry and is replaced in the constructor by the contract's first
        /// display entry when there is one.
        /// </summary>
        private TelsaVio.Core.Values.Finance.Contract.CoEntryVO _coEntryVO = new TelsaVio.Core.Values.Finance.Contract.CoEntryVO();
        /// <summary>
        /// True only while refreshData writes the supplier text, so code that reacts to that combo
        /// can tell the change came from the form.
        /// </summary>
        private bool comboChanging = false;
        Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabHistory;
        ChangeLogCTRL ChangeLogCTRL;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
        private TelsaVio.Client.Win.App.Controls.Finance.Contract.ContractAmountCZCTRL    contractAmountCZCTRL1;
        /// <summary>
        /// Set from the constructor. When true, the contract is not reloaded, and its potential
        /// sign date comes from _clonnedContract.
        /// </summary>
        private bool _temporaryClone = false;
        private bool _CloneByRights = false;
        private TelsaVio.Core.Values.Finance.Contract.ContractVO _clonnedContract = null;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor lstSigners;
        private TelsaVio.Core.Values.Finance.CurrencyVO _priCur;
        private TelsaVio.Core.Values.Finance.CurrencyVO _secCur;
        private ImprovedTableLayoutPanelCTRL tlpGeneral;
        private Infragistics.Win.Misc.UltraLabel lblType;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor lstCoType;
        private TableLayoutPanel tlpStatus;
        private TableLayoutPanel tlpHeader;
        private ImprovedPanelCTRL panAmountSKBottom;
        private ImprovedPanelCTRL panProposedAmBotom;
        private ImprovedPanelCTRL panAmountsBottom;
        private Infragistics.Win.Misc.UltraLabel lblSignerPosition;
        /// <summary>
        /// Date used to choose the primary and secondary currency. It is the signature date, or the
        /// created date when no signature date is set (DateTime.MinValue).
        /// </summary>
        private DateTime _date;
        private Infragistics.Win.Misc.UltraLabel lblContractState;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbRoles;
        private bool _canEditByRole;
        /// <summary>
        /// Raised near the start of refreshData's load and lowered after the parent-contract text
        /// is set.
        /// </summary>
        private bool _isChanging;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbm_amounts;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseForm_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseForm_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseForm_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseForm_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl7;
        private Infragistics.Win.Misc.UltraLabel lblParentContract;
        private Panel panContractFamily;
        private bool saveDemanded = false;
        private bool _attachmentSaveDemanded = false;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbParent;
        private System.Windows.Forms.Timer timParentContract;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl8;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdTrialQuest;
        private BindingSource bsTrials;
        private Infragistics.Win.Misc.UltraButton btnRemoveQuest;
        private Infragistics.Win.Misc.UltraLabel lblManufacturer;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor lstManufacturer;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor lstCoProduct;
        private Infragistics.Win.Misc.UltraLabel lblCoProduct;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl9;
        private Panel panel1;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panel1_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmAttachment;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panel1_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panel1_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _panel1_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
        private ContractListWithToolbarCTRL familyList;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl10;
        private bool isAttachmentLoaded = false;
        private ContractCommissionWithToolbarCTRL contractListWithToolbarCTRL1;
        private AttachmentCTRL attachmentCTRL1;
        private ContractToolbar _contractToolbar;
        private StateMachineToolbar _stateMachineToolbar;
        private bool _loadingAttachments;
        /// <summary>
        /// Backing cache for MS, filled on first read.
        /// </summary>
        private Dalnetix.Contract.Service.Contract.Dto.ContractModuleSettingDto _MS;
        private Guid originalContractTypeId;
        private string lastExporttedFile;

        public Dalnetix.Contract.Service.Contract.Dto.ContractModuleSettingDto MS
        {
            get
            {
                // Settings are fetched from ContractService only on the first read, and later
                // reads return the same instance. If GetSetting returns null, the next read asks
                // the service again.
                if (_MS == null)
                {
                    _MS = ContractService.GetSetting();
                }

                return _MS;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string MandatoryStyleSetName { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CoTypeVO SelectedCoType
        {
            get
            {
                // Returns the Tag of the selected item cast to CoTypeVO, or null when nothing is
                // selected.
                return (CoTypeVO)lstCoType.SelectedItem?.Tag;
            }
            set
            {
                try
                {
                    // A null value selects the first entry in the combo instead of clearing the
                    // selection.
                    if (lstCoType == null || value == null)
                    {
                        lstCoType.SelectedIndex = 0;
                        return;
                    }

                    // The type is added to the combo if missing before matching, so the lookup
                    // below normally finds it. Matching compares each item's Guid DataValue with
                    // value.Id, not object references.
                    EnsureCoTypeIsInCombo(value);
                    foreach (ValueListItem item in lstCoType.Items)
                    {
                        if (((Guid)item.DataValue).Equals(value.Id))
                        {
                            lstCoType.SelectedItem = item;
                            return;
                        }
                    }

                    // Reached only when no item's Guid equals value.Id, and then falls back to the
                    // first entry.
                    lstCoType.SelectedIndex = 0;
                }
                catch (Exception ex)
                {
                    // Errors while selecting are shown to the user and not rethrown, so callers
                    // continue with whatever selection is left.
                    AppSession.showErrorMessage(ex);
                }
            }
        }

        #endregion
        #region GUI form methods
        /// <summary>
        /// Kontruktor za novi ugovor
        /// </summary>
        /// <param name="cVO"></param>
        public ContractFRM(ContractVO cVO, StateShiftVO pShift)
            : this(cVO, false, null, pShift, false, null,null,"","","")
        {
        }

        /// <summary>
        /// Kontruktor za kopiju ugovora
        /// </summary>
        /// <param name="cVO"></param>
        public ContractFRM(ContractVO cVO, StateShiftVO pShift,CoTypeVO coType,ProductVO? product,string description_0, string description_1, string description_2, ContractVO? parentContract = null)
            : this(cVO, false, null, pShift, false, coType,product,description_0, description_1, description_2,parentContract)
        {
        }

        /// <summary>
        /// Set when refreshData runs while the history tab is not selected, marking that the change
        /// log has not been reloaded.
        /// </summary>
        private bool _historyRefreshPending = true;
        /// <summary>
        /// Set when refreshData runs while the contract-family tab is not selected. In that case
        /// only the family count is refreshed.
        /// </summary>
        private bool _familyRefreshPending = true;
        private DataSet _personsDS = new DataSet("Persons");
        private List<ControlCoField> _addedControls = new List<ControlCoField>();
        private List<welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldValueVO> coFldValList = new List<welvolor.dalnetix.Core.Values.Finance.Contract.CoFieldValueVO>();
        private List<welvolor.dalnetix.Core.Values.Finance.Contract.CoGroupboxVisibilityVO> _groupboxes = new List<welvolor.dalnetix.Core.Values.Finance.Contract.CoGroupboxVisibilityVO>();
        private bool firstRun = true;
        private DialogListener _browsePersonDL = new DialogListener();
        private DialogListener _browseInstDL = new DialogListener();

        /// <summary>
        /// Kontruktor za novi ugovor i za koriegovanje ugovora (Temporary clone)
        /// </summary>
        /// <param name="cVO"></param>
        /// <param name="temporaryClone"></param>
        /// <param name="pClonnedContract"></param>
        public ContractFRM(ContractVO cVO, bool temporaryClone, ContractVO pClonnedContract, StateShiftVO pShift, bool cloneByRights = false, CoTypeVO? coType = null, ProductVO? product = null, string description_0 = "", string description_1 = "", string description_2 = "", ContractVO? parentContract = null)
        {
            // Controls are created before the design-mode check, so the designer still gets the
            // full layout.
            InitializeComponent();

            // In design mode the constructor stops here, so no contract is built and no service or
            // session is touched.
            if (IsDesignMode)
                return;

            if (cVO != null && cVO.Type != null)
            {
                // Keeps the type id as passed in by the caller, before any reload or type change
                // can replace it.
                originalContractTypeId = cVO.Type.Id;
            }
            this._temporaryClone = temporaryClone;
            this._clonnedContract = pClonnedContract;
            _CloneByRights = cloneByRights;

            try
            {
                // CreatedDate is set to now on the wrapped values. For a new contract this date
                // later picks the candidate signers and, without a signature date, the currency
                // date.
                this._contract = new ContractBO(cVO);
                _contract.Values.CreatedDate = System.DateTime.Now;
                // ako je ugovor koji se dobilo samo ID, uradi se nov select
                if (cVO != null)
                {
                    // A temporary clone is not re-read from storage, and _clonnedContract must be
                    // non-null on this path. Otherwise find() reloads the contract, since the
                    // caller may have passed only an id.
                    if (this._temporaryClone)
                        this._contract.PotentialSignDate = this._clonnedContract.SignatureDate;
                    else
                        this._contract.find();
                }
                else
                {
                    // New contract path: the optional type and product are applied, the owner
                    // becomes the session's data-owner user, and the contract moves to
                    // pShift.StateTo. pShift must be non-null here. SetDirty marks the values as
                    // changed.
                    if (coType != null) this._contract.Values.Type = coType;
                    if (product != null) this._contract.Values.Product = product;
                    this._contract.Values.Owner = AppSession.Instance.DataOwnerUser.Values;
                    this._contract.changeState(pShift.StateTo, AppSession.Instance.CurrentUser.Values);
                    this._contract.Values.SetDirty();
                }

                // Only the first display entry is kept. With no entries, the empty CoEntryVO from
                // the field initializer remains.
                if (this._contract.Values.DisplayEntries.Count > 0)
                    this._coEntryVO = (CoEntryVO)this._contract.Values.DisplayEntries[0];

                // Covers a first display entry that is itself null, so later code always has an
                // entry object.
                if (this._coEntryVO == null)
                    this._coEntryVO = new CoEntryVO();
                // A passed description overwrites the loaded one only when it is not empty, so a
                // constructor that passes "" keeps the stored descriptions.
                if (!string.IsNullOrEmpty(description_0)) this._contract.Values.Description0 = description_0;
                if (!string.IsNullOrEmpty(description_1)) this._contract.Values.Description1 = description_1;
                if (!string.IsNullOrEmpty(description_2)) this._contract.Values.Description2 = description_2;
                // A passed parent contract is used only when the contract has none of its own, so
                // a loaded parent is never replaced.
                if (this._contract.Values.ParentContract == null)
                    this._contract.Values.ParentContract = parentContract;

                //set tap controller
                InitializeComponents();
                //fill form with data
                refreshData();
            }
            catch (Exception ex)
            {
                // Construction errors are shown rather than thrown, so the form still opens with
                // whatever state it reached.
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Resolves true without a server call for a new contract or when the CheckOnlineOnOpen
        /// setting is off. For example, an existing contract with the setting on gets its result
        /// from ContractMultiChangeStateViewModel.CheckActualOnServer.
        /// </summary>
        public async Task<bool> CheckActualOnServer()
        {
            bool checkOnServer = _contract.Values.IsNew || !MS.CheckOnlineOnOpen;

            if (!checkOnServer)
            {
                checkOnServer = await ContractMultiChangeStateViewModel.CheckActualOnServer(_contract);
            }

            return checkOnServer;
        }


        /// <summary>
        /// Exposes the values of the edited contract, not a copy of the business object.
        /// </summary>
        public TelsaVio.Core.Values.Finance.Contract.ContractVO Contract
        {
            get
            {
                return _contract.Values;
            }
        }

        /// <summary>
        /// Disposes the designer's component container when disposing is true, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reloads every visible part of the form from _contract. Layout and drawing of tlpGeneral
        /// are suspended for the whole refresh and resumed after the try block, so the rows do not
        /// repaint one by one. It is called at the end of construction.
        /// </summary>
        public void refreshData()
        {
            tlpGeneral.SuspendLayout();
            tlpGeneral.SuspendDrawing();

            try
            {
                if (this._contract == null)
                    return;

                // The type combo is rebuilt before SelectedCoType is set further down, so the
                // lookup runs against current items.
                RepopulateTypeCombo();
                _isChanging = true;
                this._contract.ensureLoaded();

                // Notes are disabled for an unsaved contract.
                noteLister.Enabled = !_contract.Values.IsNew;

                lblContractNumber.Text = _contract.Values.DisplayNumber;
                // Fills the rep combo only on the first refresh, because HandleRepSelector returns
                // when items exist.
                HandleRepSelector();
                lblState.Text = this._contract.Values.State.DisplayName;


                // With no signator chosen, the combo lists every candidate signer for the owner on
                // the created date and preselects the first one, if any. With a signator set, only
                // that signer is shown and its position is written to the label.
                if (this._contract.Values.Signator == null)
                {
                        ArrayList signers = welvolor.dalnetix.Core.Objects.Finance.Contract.ContractSignerBO
                            .loadContractSigners(_contract.Values.Owner, _contract.Values.CreatedDate);
                        lstSigners.Items.Clear();
                        foreach (welvolor.dalnetix.Core.Values.Finance.Contract.ContractSignerVO cs_VO in signers)
                        {
                            // The print-name override is switched on before PrintName is read for
                            // the item text.
                            cs_VO.Person.IsPrintNameOverriden = true;
                            ValueListItem item = lstSigners.Items.Add(cs_VO, cs_VO.Person.PrintName);
                            item.Tag = cs_VO;
                        }
                        if (signers.Count > 0)
                        {
                            lstSigners.SelectedIndex = 0;
                        }
                }
                else
                {
                    lstSigners.Items.Clear();
                    welvolor.dalnetix.Core.Values.Finance.Contract.ContractSignerVO csCurrent = _contract.Values.Signator;
                    csCurrent.Person.IsPrintNameOverriden = true;
                    ValueListItem item = lstSigners.Items.Add(csCurrent, csCurrent.Person.PrintName);
                    item.Tag = csCurrent;
                    lstSigners.SelectedIndex = 0;
                    lblSignerPosition.Text = csCurrent.ContractSignerPosition;
                }

                comboChanging = true;
                this.lstSupplierPicker.Text = this._contract.Values.Supplier;
                comboChanging = false;


                // The selection handler is detached while the type is set from the contract, so
                // this assignment does not trigger it. It is called once explicitly near the end
                // of the refresh.
                this.lstCoType.SelectionChanged -= lstCoType_SelectionChanged;
                this.SelectedCoType = _contract.Values.Type;

                // A contract without a type takes the combo's resulting selection, which the
                // setter makes the first entry.
                if(this._contract.Values.Type is null)
                    this._contract.Values.Type = this.SelectedCoType;

                this.lstCoType.SelectionChanged += lstCoType_SelectionChanged;

                if (this._contract.Values.Person != null) this._contract.Values.Person.IsPrintNameOverriden = true;

                // Rebuilds the state timeline using only states with a real date. They are ordered
                // by date, then by creation time, and each label shows its day offset from the
                // earliest date. Example: earliest on 3 March and a state on 10 March gives 7.
                tlpStatus.Controls.Clear();
                createLabelHistoryHeader();
                int StateCounter = 0;
                if (_contract.Values.States.Any(x => x.Date != DateTime.MinValue))
                {
                    DateTime prvi_datum = _contract.Values.States.Where(x => x.Date != DateTime.MinValue).Select(x => x.Date).Min();
                    foreach (CoStateVO stateVO in _contract.Values.States.Where(x => x.Date != DateTime.MinValue).OrderBy(p => p.Date).ThenBy(x => x.CreatedDate))
                    {
                        StateCounter++;
                        int br_dana = stateVO.Date.Date.Subtract(prvi_datum.Date).Days;
                        setLabelHistory(stateVO.State?.TypeName ?? stateVO.Id.ToString(),
                            stateVO.Date, br_dana);
                    }
                }
                // The status tab title gets the number of dated states. With three dated states,
                // the localized title is followed by "(3)".
                tabMain.Tabs["tabStatus"].Text = LocalizationHelper.Instance.getResString(this, "tabStatus", tabMain.Tabs["tabStatus"].Text) + " (" + StateCounter.ToString() + ")";

                // A signature date of DateTime.MinValue counts as unsigned, and the created date
                // is used instead.
                _date = this._contract.Values.SignatureDate == DateTime.MinValue ? this._contract.Values.CreatedDate : this._contract.Values.SignatureDate;
                _priCur = CurrencyBO.getPrimaryCurrencyForDate(_date);
                _secCur = CurrencyBO.getSecondaryCurrencyForDate(_date);

                initializeItemsDS();
                refreshDataAmount();
                refreshNotes();
                // The change log is reloaded only when its tab is showing. Otherwise the pending
                // flag records that it is stale.
                if (tabMain.SelectedTab.Key == "tabHistory")
                {
                    refreshChangeLog();
                }
                else
                {
                    _historyRefreshPending = true;
                }

                // The contract family is fully refreshed only when its tab is showing. Otherwise
                // only the count is updated and the pending flag is set.
                if (tabMain.SelectedTab.Key == "tabContractFamily")
                {
                    refreshFamily();
                }
                else
                {
                    RefreshFamilyCount();
                    _familyRefreshPending = true;
                }

                hideContractNumberLabelByCoType();
                LoadNextStates();
                // The rights result is passed straight to LoadAttachment, which decides attachment
                // handling from it.
                var loadRightsResult = LoadRights();


                LoadAttachment(loadRightsResult);
                // Runs the type selection handler by hand, because it was detached while the type
                // was assigned.
                lstCoType_SelectionChanged(this.lstCoType, new EventArgs());

                cmbParent.Text = ContractBO
                    .GetParentContractDisplayName(_contract, MS);

                _isChanging = false;

                //just set this if it's not set, otherwise it would reload (doesn't change anything w/o new contract though)
                if (contractListWithToolbarCTRL1 != null)
                {
                    if (contractListWithToolbarCTRL1.ThisContract == null)
                    {
                        contractListWithToolbarCTRL1.CommissionsForContract = this.Contract;
                    }

                    contractListWithToolbarCTRL1.RefreshAfterSettingContract();
                }

                HandleChildrenCreationToolbar();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }

            tlpGeneral.ResumeDrawing();
            tlpGeneral.ResumeLayout(true);
        }

        /// <summary>
        /// Shows the create-child toolbar only when the settings list a parent/child type pair
        /// whose key equals the current contract type's key. The toolbar is created and added to
        /// tbmModuleLinks once, later calls only update its ParentContract, and for other types an
        /// existing toolbar is hidden.
        /// </summary>
        private void HandleChildrenCreationToolbar()
        {
            if (MS.ParentChildTypePairs != null && MS.ParentChildTypePairs.Any(x => x.Key == Contract.Type?.TypeKey))
            {
                if (_contractToolbar == null)
                {
                    _contractToolbar = new ContractToolbar(tbmModuleLinks, this,
                        ContractToolbar.ContractToolbarType.CreateNewOnly, false,
                        AppSession.Instance.GetModuleSettingDto<Dalnetix.Contract.Service.Contract.Dto.ContractModuleSettingDto>().HiddenContractToolbarButtons, false,
                        true);
                    _contractToolbar.Visible = true;
                    _contractToolbar.DockedColumn = 100;

                    _contractToolbar.ParentContract = _contract.Values;

                    tbmModuleLinks.Toolbars.Add(_contractToolbar);
                }
                else
                {
                    _contractToolbar.ParentContract = _contract.Values;
                }
            }
            else
            {
                if (_contractToolbar != null)
                {
                    _contractToolbar.Visible = false;
                }
            }
        }

        /// <summary>
        /// Fills the rep combo once, because it returns when items already exist.
        /// </summary>
        private void HandleRepSelector()
        {
            if (cmbRep.Items.Count > 0)
            {
                return;
            }
            // Users with the SetOwner right get an enabled combo. The current owner is listed and
            // selected first, followed by the users of each org unit of the data-owner user's
            // person. Other users get a disabled combo holding only the owner.
            if (AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.SetOwner))
            {
                cmbRep.Enabled = true;
                var usrList = new List<UserVO> { };

                cmbRep.Items.Add(_contract.Values.Owner, _contract.Values.Owner.DisplayName);
                usrList.Add(_contract.Values.Owner);
                cmbRep.SelectedIndex = cmbRep.Items.Count - 1;

                foreach (BEOrgUnitVO xBEOU in AppSession.Instance.DataOwnerUser.Values.Person.OrgUnits)
                {
                    // usrList grows as users are added, so a user who belongs to several org
                    // units, or equals the owner, is listed once. The check depends on UserVO
                    // equality.
                    foreach (UserVO users in UserBO.listForBU(xBEOU.OrgUnit).Where(user => !usrList.Contains(user)).Distinct())
                    {
                        cmbRep.Items.Add(users, users.DisplayName ?? "");
                        usrList.Add(users);
                    }
                }
            }
            else
            {
                cmbRep.Enabled = false;
                cmbRep.Items.Add(_contract.Values.Owner, _contract.Values.Owner.DisplayName);
                cmbRep.SelectedIndex = 0;
            }
        }
        #endregion
    }
}
