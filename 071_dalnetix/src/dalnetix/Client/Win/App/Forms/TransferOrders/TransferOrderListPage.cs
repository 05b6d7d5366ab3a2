/*
 * Shows transfer orders in a grid and, when the module setting enables it, in a pivot table,
 * driven by a set of filter view models and toolbar buttons. The constructor builds the grid,
 * toolbars and filters. LoadDataAsync fills the period, product and distributor lists in the
 * background, fills the template and FSM type lists, and then completes _loaded. Search reads
 * every filter, calls TOtemplateInstanceBO.Search, colours profitability, binds the DataSet,
 * applies the column configuration and conditions, and rebuilds the pivot source. The _loading
 * counter marks changes made by code, so that only user edits clear the chosen saved filter.
 * OnTool dispatches button keys to detail forms, exports, the import, state switching and profile
 * editing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Forms.Search.SalesData;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using dalnetix.Client.Presentation.SalesData;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Smart.Views.Details;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Client.Presentation.Details;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.TOrder.Service.Contract.Exception;
using Dalnetix.TOrder.Service.Contract.Imports;
using Dalnetix.WinClient.Controls.TransferOrder;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using welvolor.dalnetix.Client.Win.App.Forms.TransferOrders;
using welvolor.dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Values.TransferOrders;
using welvolor.dalnetix.Exporter;
using welvolor.dalnetix.Shared;
using Infragistics.Olap;
using Infragistics.Olap.FlatData;
using ReactiveUI;

namespace dalnetix.Client.Win.App.Forms.TransferOrders
{
    /// <summary>
    /// Exposes grid data to other views: SelectedTO and SelectedTOs read the order id from the
    /// ID_0651 column, and ObjectSelectorValue, the IObjectSelector member, returns the institution
    /// of the active row.
    /// </summary>
    public sealed class TransferOrderListPage : ModulePage, IObjectSelector
    {
        /// <summary>
        /// Toolbar keys: InitializeToolbar registers a button under each key, and OnTool switches
        /// on the same strings, so a changed value must be changed in both places.
        /// </summary>
        public const string ShowDetail = "tbData_ShowTODetail";
        public const string ShowInstitutionDetail = "tbData_InstitutionDetal";
        public const string Refresh = "tbData_Refresh";
        public const string ExportGrid = "tbData_ExportGridToExcel";
        public const string ExportItems = "tbData_TO_ExportItems";
        public const string ExportJde = "tbData_ExportJDE";
        public const string ExportOracle = "tbData_ExportByContentProducer";
        public const string ExportDistributor = "tbData_ExportDistributor";
        public const string ImportDistributor = "tbData_ImportFromDistributor";
        public const string ExportClient = "tbData_ExportClient";
        public const string SwitchStates = "tbData_SwitchStateMultiTO";
        public const string MultiProfile = "tbData_MultiProfile";
        public const string GridView = "toolGridView";
        public const string PivotView = "txtPivotTable";
        public const string ShowVouchers = "tbData_ShowVoucherDetail";
        public const string VoucherHistory = "tbData_Narcotics";
        /// <summary>
        /// The combo under this key lists print templates for the active row's template.
        /// SetPrintTemplateFromActiveRow fills it and the ExportItems button reads it. It exists
        /// only when export rights and the ExportItems setting are both present.
        /// </summary>
        private const string TemplateCombo = "tbMain_cmbExportTemplate";

        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<TransferOrderListPage>();
        /// <summary>
        /// Numeric columns named here get no sum row in ApplyGridFormat, because a total of them
        /// would be meaningless.
        /// </summary>
        private static readonly string[] NotSummedColumns = { "TOTAL_DISCOUNT_PERCENTIL", "PAYMENTDUEDATE_0651", "PARENT_TONUMBER", "INSTITUTION_VDL" };

        private readonly WpfStateMachineToolbar _stateMachine;
        private readonly WpfColumnConfigToolbar _configToolbar;
        /// <summary>
        /// Holds the period and filter-change subscriptions created in the constructor; Dispose
        /// releases them.
        /// </summary>
        private readonly IDisposable _subscriptions;
        /// <summary>
        /// Created only when PivotEnabled is set. ShowPivot is reached only through the GridView
        /// and PivotView buttons, which exist under the same setting.
        /// </summary>
        private readonly ElementHost _pivotHost;
        /// <summary>
        /// Set again on every search: it is true only when the setting asks for colouring and the
        /// result has a PROFITABILITY_0651 column.
        /// </summary>
        private bool _colorProfitability;
        /// <summary>
        /// Counts nested sections in which code changes filters; the change subscription ignores
        /// events while it is above zero. A counter is used because these sections nest:
        /// ResetConditions raises it to 1, its call to RepopulateFsmTypes raises it to 2, and the
        /// count only returns to 0 after the outer finally runs.
        /// </summary>
        private int _loading;
        private TOChoice _selectedTargetGroup;
        private string _orderNumber;
        private string _distributorNumber;
        private bool _onlyActiveTemplates;
        private bool _groupByInstitutions;
        private bool _showAllProducts;
        private bool _showAreaColumns;
        private OrgUnitVO _selectedOrgUnit;
        private bool _isPivotShown;
        private readonly TransferOrdersModuleSetting _ms = AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>();
        /// <summary>
        /// Maps period id to PeriodVO for periods that have data. It is filled in LoadDataAsync and
        /// stays empty until then, so SelectedPeriods returns nothing before loading.
        /// </summary>
        private Dictionary<Guid, PeriodVO> _periods = new Dictionary<Guid, PeriodVO>();
        /// <summary>
        /// Completed at the end of LoadDataAsync, so ShowInstitution can wait until the filters are
        /// populated before searching. TrySetResult keeps a second completion from throwing.
        /// </summary>
        private readonly TaskCompletionSource _loaded = new TaskCompletionSource();
        /// <summary>
        /// Holds the colour for each row of the current result table. ColorProfitability clears and
        /// refills it on every search, and the column colour callback from ApplyGridFormat reads it
        /// per row.
        /// </summary>
        private readonly Dictionary<DataRow, Color> _profitabilityColors = new Dictionary<DataRow, Color>();
        /// <summary>
        /// Comparison conditions that come only from a loaded saved search. They are sent with the
        /// search and then turned into grid column filters.
        /// </summary>
        private List<ConditionItem> _conditions = new List<ConditionItem>();
        /// <summary>
        /// Makes ShowPivot apply the pivot customization only the first time the pivot is shown.
        /// </summary>
        private bool _firstPivotShow = true;

        public TransferOrderListPage(IWin32Window owner)
            : base(owner, SharedStringsHelper.Text("TransferOrders", "Transfer Orders"))
        {
            Grid = new ModuleGridCTRL { Dock = DockStyle.Fill };
            Grid.Grid.AllowEditing = false;
            Grid.Grid.HeaderTooltipMessage = Strings.toolHoldShiftForMultiSort;
            Grid.Grid.Grid.GroupCaptionTextFormat = "{Key}: {ItemsCount}";
            // Double-clicking a row opens the order detail, except when the page is used as a
            // dialog.
            Grid.Grid.DoubleClickRow += (_, _) =>
            {
                if (!IsDialog)
                {
                    ShowTransferOrderDetail();
                }
            };
            // Each row change refills the export template combo with templates that match the new
            // row's transfer order template.
            Grid.Grid.AfterRowActivate += (_, _) => SetPrintTemplateFromActiveRow();
            Grid.ToolClicked += (_, key) => OnTool(key);

            _stateMachine = new WpfStateMachineToolbar(SectionType.TransferOrders, Grid.Toolbars, 0, 0);
            // A state shift requested on the toolbar is applied to the order in the active row.
            _stateMachine.StateShiftRequested += (_, e) =>
                AppSession.Instance.StateMachine.ExecuteStateShift(new TOtemplateInstanceBO(SelectedTO), e.Shift);

            InitializeToolbar();

            _configToolbar = new WpfColumnConfigToolbar(Grid.Toolbars, SearchConfigVO.ConfigKey.TransferOrder, true, true, Grid.Grid, 1, 3, null)
            {
                FilteringEnabled = true,
                FilteringVisible = false
            };
            // A configuration change reformats the grid and searches again only when the event
            // asks for it. The pivot handler registered below runs on every change, whatever
            // RunSearch says.
            _configToolbar.SelectedConfigChanged += (_, e) =>
            {
                if (!e.RunSearch)
                {
                    return;
                }
                ApplyGridFormat(e.SelectedConfig);
                Search(false);
            };

            // The contract toolbar attaches itself to Grid.Toolbars and is not stored. It appears
            // only for users with contract rights.
            if (AppSession.Instance.HasRightsForContracts())
            {
                new WpfContractToolbar(Grid.Toolbars, this, ContractToolbar.ContractToolbarType.SearchOnly, false,
                    AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>().HiddenContractToolbarButtons, 1, 4);
            }
            // Runs after every toolbar of the page has been added, so the saved positions can be
            // applied to all of them.
            Grid.Toolbars.LoadPositions("TransferOrderListFRM", false);

            // Body stacks the grid and the pivot host, both docked to fill. ShowPivot switches
            // between them with Visible and BringToFront.
            Body = new Panel { Dock = DockStyle.Fill };
            Body.Controls.Add(Grid);

            if (_ms.PivotEnabled)
            {
                _pivotHost = new ElementHost { Dock = DockStyle.Fill, Visible = false };
                // If the pivot control cannot be built, the error is shown and the host is still
                // added without a child. ExportGrid therefore checks that Child is a PivotTable
                // before exporting it.
                try
                {
                    _pivotHost.Child = new PivotTable { DataContext = this };
                }
                catch (Exception ex)
                {
                    AppSession.showErrorMessage(ex);
                }
                Body.Controls.Add(_pivotHost);

                // When the column configuration is saved, the current pivot layout is stored with
                // it. This only happens once a search has produced a pivot source.
                _configToolbar.CustomizationRequested += (_, e) =>
                {
                    if (PivotDataSource != null)
                    {
                        e.PivotTableCustomization = PivotDataSource.SaveCustomizations();
                    }
                };
                _configToolbar.SelectedConfigChanged += (_, e) => LoadPivotCustomization(e.SelectedConfig);
            }

            Period = new PeriodFilterViewModel(null);
            Owners = new UserFilter(SharedStringsHelper.Text("TO_CreatedBy", "Created by"), owner, UserFilter.AllowedFor(SectionType.TransferOrders), null);

            States = new ChecklistFilter(SharedStringsHelper.Text("TO_State", "State"), false);
            List<TOtemplateInstanceStateTypeVO> states = AppSession.Instance.TransferOrderStatesByRight;
            // Every state the user's rights allow is loaded and also passed as the initial checked
            // set. Captions use the key "TO_" plus the upper-case type name, so a type named
            // "Draft" looks up "TO_DRAFT" and falls back to "Draft".
            States.Load(states, s => s.Id, s => SharedStringsHelper.Text("TO_" + s.TypeName.ToUpper(), s.TypeName), states);

            // The template and FSM type lists start empty. RepopulateTemplates and
            // RepopulateFsmTypes fill them after LoadDataAsync and again on each period change.
            Templates = new ChecklistFilter(SharedStringsHelper.Text("grpTemplate", "Template"), false);
            FsmTypes = new ChecklistFilter(SharedStringsHelper.Text("grpFSMType", "Type"), false);
            Products = new ChecklistFilter(Label("grpProducts", "Products"), true);
            Distributors = new ChecklistFilter(Label("grpWholesalers", "Distributors"), false);

            OrgUnits = OrgUnitSL.Instance.Lines.Cast<OrgUnitVO>().ToList();
            // A missing session list is treated as empty, which makes HasTargetGroups false.
            TargetGroups = (AppSession.Instance.TargetGroupList ?? new List<DynFldItemVO>())
                .Select(t => new TOChoice(t.Id, t.DisplayName, t))
                .ToList();
            // The session's current target group is preselected. When no entry has its id, the
            // selection is null.
            _selectedTargetGroup = TargetGroups.FirstOrDefault(t => t.Id == AppSession.Instance.SelectedTargetGroup?.Id);

            CanFilterActiveTemplates = _ms.ShowOnlyActiveTemplatesCheckboxOnTOList;
            // The only-active-templates filter starts on only when the checkbox is offered and the
            // module setting has it checked by default.
            _onlyActiveTemplates = CanFilterActiveTemplates && _ms.CheckedOnlyActivetemplatesCheckboxOnTOList;

            // Applying a saved filter loads its stored TOSearch into the controls. Saving fills
            // the filter from BuildSearch, so Load and BuildSearch must stay mirror images of each
            // other.
            SavedFilters = new SavedFiltersModel(owner, () => new TransferOrdersUserFilter(), TransferOrdersUserFilter.CreateTransferOrdersFilter, null);
            SavedFilters.Applied += (_, filter) => Load(((TransferOrdersUserFilter)filter).TOSearch);
            SavedFilters.Filling += (_, filter) => ((TransferOrdersUserFilter)filter).TOSearch = BuildSearch();

            Institution = new InstitutionFilter(owner);

            SearchCommand = ReactiveCommand.Create(() => Search(false));
            SearchTopClientsCommand = ReactiveCommand.Create(() => Search(true));
            ResetCommand = ReactiveCommand.Create(ResetConditions);
            ResetFilterCommand = ReactiveCommand.Create<string>(ResetFilter);

            // The owner filter starts with the current data owner user, as it does again after
            // ResetConditions.
            Owners.SetUsers([AppSession.Instance.DataOwnerUser.Values]);

            // Template and FSM type lists depend on the period through IsInPeriod, so they are
            // rebuilt on each period change.
            _subscriptions = new CompositeDisposable(
                Period.SelectionChanged.Subscribe(_ =>
                {
                    RepopulateTemplates();
                    RepopulateFsmTypes();
                }),
                Observable.Merge(
                        Changed
                            .Where(e => e.PropertyName is not (nameof(PivotDataSource) or nameof(IsPivotShown)))
                            .Select(_ => Unit.Default),
                        Period.SelectionChanged,
                        Owners.Changed.Select(_ => Unit.Default),
                        Institution.Changed.Select(_ => Unit.Default),
                        States.Tree.SelectionChanged,
                        Templates.Tree.SelectionChanged,
                        FsmTypes.Tree.SelectionChanged,
                        Products.Tree.SelectionChanged,
                        Distributors.Tree.SelectionChanged)
                    .Where(_ => _loading == 0)
                    .Subscribe(_ => SavedFilters.Clear()));
        }

        /// <summary>
        /// Adds buttons to the command toolbar according to rights and module settings. canExport
        /// controls every export button except ExportOracle, which depends only on the import
        /// right, and VoucherHistory, which depends on the voucher right. Each key is handled in
        /// OnTool.
        /// </summary>
        private void InitializeToolbar()
        {
            bool canExport = AppSession.Instance.IsUserInRole(SectionType.TransferOrders, ActionType.Export);
            ToolbarGroup group = Grid.AddToolbar("tlb_Commands", 1, 0, null);

            Grid.AddButton(group, ShowDetail, "Show Transfer Order Detail", "Preview.png", null);
            if (AppSession.Instance.IsUserInRole(SectionType.TransferOrders, ActionType.ShowInstitutionDetail))
            {
                Grid.AddButton(group, ShowInstitutionDetail, "Show institution detail", "institution.png", null);
            }
            Grid.AddButton(group, Refresh, "Refresh", "Refresh.png", null);
            if (canExport)
            {
                Grid.AddButton(group, ExportGrid, "Export Grid", "Export.png", null);
            }
            if (canExport && _ms.ExportItems)
            {
                // The combo is added before the ExportItems button and stays empty until a row is
                // activated.
                Grid.AddCombo(group, TemplateCombo, 150d);
                Grid.AddButton(group, ExportItems, "Export to Template", "Export.png", null);
            }
            if (_ms.ExportItemsJDE && canExport && AppSession.Instance.IsUserInRole(SectionType.TransferOrders, ActionType.ExportJDE))
            {
                Grid.AddButton(group, ExportJde, "Export JDE", "Export.png", null);
            }
            if (_ms.ShowSwitchStateOnList && AppSession.Instance.IsUserInRole(SectionType.TransferOrders, ActionType.MultiStateSwitch))
            {
                Grid.AddButton(group, SwitchStates, "Switch states", "Ok.png", null);
            }
            if (canExport)
            {
                if (AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.WinClient, SectionType.TransferOrders, ActionType.ExportToClient))
                {
                    Grid.AddButton(group, ExportClient, "Export to Institution", "Export2.png", null);
                }
                if (AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.WinClient, SectionType.TransferOrders, ActionType.ExportToDistributor))
                {
                    Grid.AddButton(group, ExportDistributor, "Export to Distributor", "Export.png", null);
                }
            }
            if (AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.WinClient, SectionType.TransferOrders, ActionType.ImportFromDistrib))
            {
                Grid.AddButton(group, ImportDistributor, "Import from Distributor", "Upload.png", null);
                Grid.AddButton(group, ExportOracle, "Export ORACLE", "Export.png", null);
            }
            if (_ms.ShowMultiProfiles && AppSession.Instance.IsUserInRole(SectionType.TransferOrders, ActionType.MultiProfiles))
            {
                Grid.AddButton(group, MultiProfile, "Multi-Profiles", "Profil_multi.png", null);
            }
            if (_ms.PivotEnabled)
            {
                // Only the button for switching to the other view is visible. The grid is shown
                // first, so GridView starts hidden and ShowPivot swaps the two.
                Grid.AddButton(group, GridView, "Grid", "Table.png", null).IsVisible = false;
                Grid.AddButton(group, PivotView, "Pivot table", "pivot_table.png", null);
            }
            if (AppSession.Instance.IsUserInRole(SectionType.TransferOrders, ActionType.CanSeeVouchers))
            {
                Grid.AddButton(group, ShowVouchers, "Show Vouchr Detail", "Preview.png", null);
                Grid.AddButton(group, VoucherHistory, "Voucher History Export", "Export.png", null);
            }
        }

        public Panel Body { get; }

        public ModuleGridCTRL Grid { get; }

        public event EventHandler ReadingFilters;

        public SavedFiltersModel SavedFilters { get; }

        public PeriodFilterViewModel Period { get; }

        public UserFilter Owners { get; }

        public ChecklistFilter States { get; }

        public InstitutionFilter Institution { get; }

        public ChecklistFilter Templates { get; }

        public ChecklistFilter FsmTypes { get; }

        public ChecklistFilter Products { get; }

        public ChecklistFilter Distributors { get; }

        public IReadOnlyList<OrgUnitVO> OrgUnits { get; }

        public IReadOnlyList<TOChoice> TargetGroups { get; }

        /// <summary>
        /// False when the session had no target group list or the list was empty.
        /// </summary>
        public bool HasTargetGroups => TargetGroups.Count > 0;

        public TOChoice SelectedTargetGroup
        {
            get => _selectedTargetGroup;
            set => this.RaiseAndSetIfChanged(ref _selectedTargetGroup, value);
        }

        public bool IsClientInTestMode { get; set; }

        public ReactiveCommand<Unit, Unit> SearchCommand { get; }

        public ReactiveCommand<Unit, Unit> SearchTopClientsCommand { get; }

        public ReactiveCommand<Unit, Unit> ResetCommand { get; }

        public ReactiveCommand<string, Unit> ResetFilterCommand { get; }

        /// <summary>
        /// Normalises a label by trimming spaces and trailing colons, for example "Products: "
        /// becomes "Products:" and then "Products".
        /// </summary>
        private static string Label(string key, string fallback) =>
            SharedStringsHelper.Text(key, fallback).Trim().TrimEnd(':').Trim();

        /// <summary>
        /// Removes trailing dots, spaces and ellipses, so "Run search…" becomes "Run search".
        /// </summary>
        public static string SearchText => Strings.cmdRunSearch.TrimEnd('.', ' ', '…');

        public static string ResetText => SharedStringsHelper.Text("cmdReset", "Reset");

        public static string PeriodLabel => Label("txtPeriod", "Period");

        public static string OrderNumberLabel => Label("grpOrderNumber", "Order number");

        public static string DistributorNumberLabel => Label("grpDistributorNumber", "Distributor number");

        public static string OnlyActiveTemplatesText => Label("chkOnlyActiveTemplates", "Only active templates");

        public static string GroupByInstitutionsText => Label("chkGroupByInstitutions", "Group by institutions");

        public static string ShowAllProductsText => Label("chkbShowAllProducts", "Show all products");

        public static string ShowAreaColumnsText => Label("chboxShowAreasRelations", "Show AREA columns for OrgUnit");

        public static string OptionsLabel => Strings.SalesData_Options;

        public static string TopClientsLabel => Label("cmdTopClients", "Target group");

        public string OrderNumber
        {
            get => _orderNumber;
            set => this.RaiseAndSetIfChanged(ref _orderNumber, value);
        }

        /// <summary>
        /// OptionsCount counts a non-empty distributor number, so it is raised together with this
        /// property.
        /// </summary>
        public string DistributorNumber
        {
            get => _distributorNumber;
            set
            {
                this.RaiseAndSetIfChanged(ref _distributorNumber, value);
                this.RaisePropertyChanged(nameof(OptionsCount));
            }
        }

        public bool CanFilterActiveTemplates { get; }

        /// <summary>
        /// The template list is rebuilt on every assignment, including one that does not change the
        /// value. ResetConditions relies on this to rebuild the list after the period is reset.
        /// </summary>
        public bool OnlyActiveTemplates
        {
            get => _onlyActiveTemplates;
            set
            {
                this.RaiseAndSetIfChanged(ref _onlyActiveTemplates, value);
                RepopulateTemplates();
            }
        }

        public bool GroupByInstitutions
        {
            get => _groupByInstitutions;
            set => SetOption(ref _groupByInstitutions, value);
        }

        public bool ShowAllProducts
        {
            get => _showAllProducts;
            set => SetOption(ref _showAllProducts, value);
        }

        /// <summary>
        /// Turning area columns on selects the first org unit; turning them off clears the
        /// selection. This assignment runs even when the flag is unchanged.
        /// </summary>
        public bool ShowAreaColumns
        {
            get => _showAreaColumns;
            set
            {
                SetOption(ref _showAreaColumns, value);
                SelectedOrgUnit = value ? OrgUnits.FirstOrDefault() : null;
            }
        }

        public OrgUnitVO SelectedOrgUnit
        {
            get => _selectedOrgUnit;
            set => this.RaiseAndSetIfChanged(ref _selectedOrgUnit, value);
        }

        /// <summary>
        /// Sets an option flag and raises change events for it and for OptionsCount, but only when
        /// the value actually changes. CallerMemberName supplies the name of the calling property.
        /// </summary>
        private void SetOption(ref bool field, bool value, [CallerMemberName] string name = null)
        {
            if (field == value)
            {
                return;
            }
            field = value;
            this.RaisePropertyChanged(name);
            this.RaisePropertyChanged(nameof(OptionsCount));
        }

        /// <summary>
        /// Number of active options. For example, GroupByInstitutions on with DistributorNumber
        /// "123" gives 1 + 0 + 0 + 1 = 2.
        /// </summary>
        public int OptionsCount =>
            (GroupByInstitutions ? 1 : 0)
            + (ShowAllProducts ? 1 : 0)
            + (ShowAreaColumns ? 1 : 0)
            + (!string.IsNullOrEmpty(DistributorNumber) ? 1 : 0);

        /// <summary>
        /// Rebuilds the template list, sorted by name and limited to templates valid in the period
        /// when OnlyActiveTemplates is set. The checked ids are saved before Load and restored
        /// after it, so the user's choice survives the rebuild. _loading keeps the reload from
        /// clearing the saved filter.
        /// </summary>
        private void RepopulateTemplates()
        {
            List<Guid> checkedIds = Templates.Tree.GetCheckedIds();
            List<TOtemplateVO> templates = AppSession.Instance.TransferOrderTemplates
                .Where(t => !OnlyActiveTemplates || IsInPeriod(t))
                .OrderBy(t => t.Name)
                .ToList();

            _loading++;
            try
            {
                Templates.Load(templates, t => t.Id, t => t.Name, Array.Empty<TOtemplateVO>());
                Templates.Tree.SetCheckedIds(checkedIds);
            }
            finally
            {
                _loading--;
            }
        }

        /// <summary>
        /// Lists the distinct FSM types of templates valid in the period, looked up through the
        /// static list. Unknown types are dropped. This list is always limited by period, whether
        /// or not OnlyActiveTemplates is set.
        /// </summary>
        private void RepopulateFsmTypes()
        {
            List<Guid> checkedIds = FsmTypes.Tree.GetCheckedIds();
            List<TOtemplateFSMTypeVO> types = AppSession.Instance.TransferOrderTemplates
                .Where(IsInPeriod)
                .Select(t => TOTemplateFSMTypeSL.Instance.getItemById(t.TOtemplateFSMType.Id))
                .Where(t => t != null)
                .Distinct()
                .OrderBy(t => t.TypeName)
                .ToList();

            // When nothing was checked, the checked set defaults to the FSM types assigned to the
            // current user as of today.
            if (checkedIds.Count == 0)
            {
                checkedIds = TypeAssignmentBO.GetAssignedTypesByUserAndKey(AppSession.Instance.DataOwnerUser.Values, TypeVO.TypeGroup.TOTemplateFSMType, DateTime.Today, DateTime.Today)
                    .Select(t => t.Id)
                    .ToList();
            }

            _loading++;
            try
            {
                FsmTypes.Load(types, t => t.Id, t => t.TypeName, Array.Empty<TOtemplateFSMTypeVO>());
                FsmTypes.Tree.SetCheckedIds(checkedIds);
            }
            finally
            {
                _loading--;
            }
        }

        /// <summary>
        /// Tests whether a template's validity overlaps the chosen period, with both ends
        /// inclusive. In range mode, a template valid 1–31 March overlaps 15 March–10 April,
        /// because 1 March ≤ 10 April and 15 March ≤ 31 March. In list mode any one selected period
        /// must overlap, so no template passes when no period is selected.
        /// </summary>
        private bool IsInPeriod(TOtemplateVO template)
        {
            if (!Period.IsRange)
            {
                return SelectedPeriods.Any(p => template.ValidFrom <= p.DateTo.Date && template.ValidTo >= p.DateFrom.Date);
            }
            return template.ValidFrom <= DateTo.Date && DateFrom.Date <= template.ValidTo;
        }

        /// <summary>
        /// An open start date is treated as DateTime.MinValue and an open end date as
        /// DateTime.MaxValue, which makes the range unbounded on that side.
        /// </summary>
        private DateTime DateFrom => Period.DateFrom ?? DateTime.MinValue;

        private DateTime DateTo => Period.DateTo ?? DateTime.MaxValue;

        /// <summary>
        /// Converts selected period ids to PeriodVOs, dropping ids that _periods does not know.
        /// </summary>
        private List<PeriodVO> SelectedPeriods =>
            Period.GetSelectedPeriods()
                .Where(_periods.ContainsKey)
                .Select(id => _periods[id])
                .ToList();

        /// <summary>
        /// Walks the whole product tree and returns the brands among the nodes checked exactly
        /// true. A partly checked node, or a checked product that is not a brand, is skipped.
        /// </summary>
        private List<ProductBrandVO> SelectedBrands
        {
            get
            {
                Dictionary<Guid, ProductBrandVO> brands = ProductBrandSL.Instance.List.ToDictionary(b => b.Id);
                return Products.Tree.Roots
                    .SelectMany(r => r.DescendantsAndSelf())
                    .Where(n => n.IsChecked == true && brands.ContainsKey(n.Id))
                    .Select(n => brands[n.Id])
                    .Distinct()
                    .ToList();
            }
        }

        /// <summary>
        /// A null distributor list is treated as empty. Checked ids without a matching distributor
        /// are dropped.
        /// </summary>
        private List<DistributorVO> SelectedDistributors
        {
            get
            {
                Dictionary<Guid, DistributorVO> all = DistributorSL.Instance.List?.ToDictionary(d => d.Id)
                    ?? new Dictionary<Guid, DistributorVO>();
                return Distributors.Tree.GetCheckedIds()
                    .Where(all.ContainsKey)
                    .Select(id => all[id])
                    .ToList();
            }
        }

        /// <summary>
        /// Built as an ArrayList because both BuildSearch and the server search take the states in
        /// that form.
        /// </summary>
        private ArrayList SelectedStates => new ArrayList(States.GetChecked<TypeVO>());

        /// <summary>
        /// Restores the default filters: the current user as owner, every state checked, no
        /// institution, and cleared trees, options and numbers. OnlyActiveTemplates is set last, so
        /// its setter rebuilds templates against the period that was just reset.
        /// </summary>
        private void ResetConditions()
        {
            _loading++;
            try
            {
                Owners.SetUsers([AppSession.Instance.DataOwnerUser.Values]);
                States.Tree.CheckAll();
                Period.Reset();
                Institution.Institution = null;
                Institution.IsVisible = true;
                Templates.Tree.SetCheckedIds(null);
                Products.Reset();
                Distributors.Reset();
                _conditions = new List<ConditionItem>();
                GroupByInstitutions = ShowAllProducts = ShowAreaColumns = false;
                OrderNumber = DistributorNumber = null;
                FsmTypes.Tree.SetCheckedIds(null);
                RepopulateFsmTypes();
                OnlyActiveTemplates = true;
            }
            finally
            {
                _loading--;
            }
            // Called outside the _loading section because the subscription ignores changes made
            // inside it, so the saved filter is cleared explicitly here.
            SavedFilters.Clear();
        }

        /// <summary>
        /// Only the "Options" key resets anything, namely the option flags and the distributor
        /// number. Every key, including one it does not recognise, clears the saved-filter
        /// selection.
        /// </summary>
        private void ResetFilter(string key)
        {
            _loading++;
            try
            {
                if (key == "Options")
                {
                    GroupByInstitutions = ShowAllProducts = ShowAreaColumns = false;
                    DistributorNumber = null;
                }
            }
            finally
            {
                _loading--;
            }
            SavedFilters.Clear();
        }

        internal void LoadSearch(TOSearchVO search)
        {
            Load(search);
        }

        /// <summary>
        /// Clears all filters and then applies a stored search. A null search leaves everything
        /// cleared, and the finally block still lowers _loading after the early return.
        /// GroupByInstitutions is neither cleared nor loaded here.
        /// </summary>
        private void Load(TOSearchVO search)
        {
            _loading++;
            try
            {
                Products.Reset();
                Templates.Tree.SetCheckedIds(null);
                Owners.Reset();
                States.Tree.SetCheckedIds(null);
                Period.Reset();
                Institution.Institution = null;
                Distributors.Reset();
                _conditions = new List<ConditionItem>();
                ShowAllProducts = ShowAreaColumns = false;
                FsmTypes.Tree.SetCheckedIds(null);
                OrderNumber = DistributorNumber = null;

                if (search == null)
                {
                    return;
                }

                // Brand ids are checked in the same tree as product ids. Brands may be null in a
                // stored search.
                List<Guid> productIds = search.Products.Select(p => p.Id).ToList();
                if (search.Brands != null)
                {
                    productIds.AddRange(search.Brands.Select(b => b.Id));
                }
                Products.Tree.SetCheckedIds(productIds);

                // The conditions are cloned, so later edits do not change the stored search.
                _conditions = search.Conditions.Select(c => c.Clone()).ToList();
                Templates.SetChecked(search.Templates, t => t.Id);
                Owners.SetUsers(search.Owners);
                States.Tree.SetCheckedIds(search.States.Cast<TypeVO>().Select(s => s.Id));

                // The period type is set before the dates or the period selection that depend on
                // it.
                Period.PeriodType = search.GroupPeriod;
                if (search.IsRange)
                {
                    Period.DateFrom = search.DateFrom;
                    Period.DateTo = search.DateTo;
                }
                else
                {
                    Period.SetSelectedPeriods(search.SelectedPeriods.Select(p => p.Id));
                }

                Institution.Institution = search.Institution?.Clone();
                Distributors.Tree.SetCheckedIds(search.Distributors.Select(d => d.Id));
                ShowAllProducts = search.ShowEmptyProducts;
                ShowAreaColumns = search.ShowAreaRelations;
                // If the stored org unit is not in the list, the current selection is kept.
                SelectedOrgUnit = OrgUnits.FirstOrDefault(o => o.Equals(search.OrgUnit)) ?? SelectedOrgUnit;
                FsmTypes.Tree.SetCheckedIds(search.FSMTypes.Select(t => t.Id));
                DistributorNumber = search.DistributorNumber;
                OrderNumber = search.OrderNumber;
            }
            finally
            {
                _loading--;
            }
        }

        /// <summary>
        /// Packs the filters into a TOSearchVO for saving, mirroring Load. Every checked product
        /// tree id, brand nodes included, goes into Products. Open dates become MinValue or
        /// MaxValue, and null numbers become "". Selected periods are stored only in list mode.
        /// </summary>
        private TOSearchVO BuildSearch()
        {
            TOSearchVO search = new TOSearchVO
            {
                Products = Products.Tree.GetCheckedIds().Distinct().Select(id => new ProductVO(id)).ToList(),
                Conditions = _conditions.ToList(),
                Templates = Templates.GetChecked<TOtemplateVO>(),
                Owners = Owners.Users.ToList(),
                States = SelectedStates,
                GroupPeriod = Period.PeriodType,
                DateFrom = DateFrom,
                DateTo = DateTo,
                Institution = Institution.Institution,
                Distributors = SelectedDistributors,
                ShowEmptyProducts = ShowAllProducts,
                OrgUnit = SelectedOrgUnit,
                ShowAreaRelations = ShowAreaColumns,
                FSMTypes = FsmTypes.GetChecked<TOtemplateFSMTypeVO>(),
                DistributorNumber = DistributorNumber ?? "",
                OrderNumber = OrderNumber ?? ""
            };
            if (!Period.IsRange)
            {
                search.SelectedPeriods = SelectedPeriods;
            }
            return search;
        }

        /// <summary>
        /// Restricts the page to one institution and hides the institution filter. It also resets
        /// the owners, clears the state checks and sets the caption. It then waits for _loaded
        /// before searching, so a call made while LoadDataAsync is still running does not search
        /// with empty filters.
        /// </summary>
        public async void ShowInstitution(InstitutionVO institution)
        {
            new InstitutionBO(institution).ensureLoaded();
            _loading++;
            try
            {
                Institution.Institution = institution;
                Institution.IsVisible = false;
                Owners.Reset();
                States.Tree.SetCheckedIds(null);
            }
            finally
            {
                _loading--;
            }
            Caption = institution.DisplayName + " - " + SharedStringsHelper.Text("TransferOrders", "Transfer Orders");
            await _loaded.Task;
            Search(false);
        }

        /// <summary>
        /// ReadingFilters lets listeners push pending control values into the filters before they
        /// are read. A top-clients search first switches the grid to the first transfer order
        /// configuration marked for target group search, when one exists.
        /// </summary>
        public void Search(bool topClients)
        {
            ReadingFilters?.Invoke(this, EventArgs.Empty);
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
            try
            {
                if (topClients)
                {
                    SearchConfigVO config = AppSession.Instance.SearchConfigs
                        .FirstOrDefault(c => c.IsForTGSearchOnly && c.CfgKey == SearchConfigVO.ConfigKey.TransferOrder);
                    if (config != null)
                    {
                        _configToolbar.CurrentConfig = config;
                        _configToolbar.UpdateGridConfigMenu();
                    }
                }

                // With no template checked, the search covers every template in the session.
                List<TOtemplateVO> templates = Templates.GetChecked<TOtemplateVO>();
                if (templates.Count == 0)
                {
                    templates = AppSession.Instance.TransferOrderTemplates;
                }

                // Empty owners mean every allowed user. Dates are sent only in range mode;
                // otherwise the full MinValue–MaxValue span is sent with the selected periods. A
                // missing target group becomes Guid.Empty, and empty numbers become null.
                DataSet data = TOtemplateInstanceBO.Search(
                    Owners.IsEmpty ? Owners.AllowedUsers : Owners.Users.ToList(),
                    SelectedStates,
                    Period.IsRange ? DateFrom : DateTime.MinValue,
                    Period.IsRange ? DateTo : DateTime.MaxValue,
                    Institution.Institution,
                    topClients,
                    (SelectedTargetGroup?.Value as DynFldItemVO)?.Id ?? Guid.Empty,
                    _conditions,
                    SelectedBrands,
                    templates,
                    _configToolbar.CurrentConfig,
                    SelectedDistributors,
                    Period.IsRange ? null : SelectedPeriods,
                    ShowAllProducts,
                    Products.Tree.GetCheckedIds().Distinct().Select(id => new ProductVO(id)).ToList(),
                    SelectedOrgUnit,
                    FsmTypes.GetChecked<TOtemplateFSMTypeVO>(),
                    _ms.UseNewSearchMethod,
                    string.IsNullOrEmpty(DistributorNumber) ? null : DistributorNumber,
                    AppSession.Instance.DataOwnerUser.Values.Id,
                    string.IsNullOrEmpty(OrderNumber) ? null : OrderNumber,
                    AppSession.Instance.FilterByTag);

                // Must be set before ColorProfitability, which returns early when it is false.
                _colorProfitability = _ms.ProfitabilityDisplayColorInSearch && data.Tables[0].Columns.Contains("PROFITABILITY_0651");
                ColorProfitability(data.Tables[0]);
                Grid.Grid.DataSource = data;
                // Grouping starts off. ApplyGridFormat turns it on when the configuration groups
                // columns, and ApplyConditionsAsFilters turns it on for institution grouping, so
                // this order must be kept.
                _configToolbar.GrouppingEnabled = false;
                ApplyGridFormat(_configToolbar.CurrentConfig);
                ApplyConditionsAsFilters();

                if (_ms.PivotEnabled)
                {
                    // The pivot source is rebuilt from each result. PivotDataSource is an
                    // auto-property, so the change is raised here by hand.
                    PivotDataSource = PrepareCube(data.Tables[0], _configToolbar.CurrentConfig);
                    this.RaisePropertyChanged(nameof(PivotDataSource));
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown instead of being thrown. The finally block
                // always refreshes the counter and hides the busy indicator.
                Log.Error(ex, "The search of the transfer orders failed");
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                Grid.Counter.RefreshLabels();
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }
        }

        public FlatDataSource PivotDataSource { get; private set; }

        public bool IsPivotShown
        {
            get => _isPivotShown;
            private set => this.RaiseAndSetIfChanged(ref _isPivotShown, value);
        }

        /// <summary>
        /// Applies the layout stored in the configuration to the current pivot source. It does
        /// nothing before the first search, or when there is no configuration or the stored layout
        /// is blank.
        /// </summary>
        private void LoadPivotCustomization(SearchConfigVO config)
        {
            if (PivotDataSource == null || config == null || string.IsNullOrWhiteSpace(config.PivotTableConfiguration))
            {
                return;
            }
            PivotTableHelper.LoadCustomizationsSafe(PivotDataSource, config.PivotTableConfiguration);
            this.RaisePropertyChanged(nameof(PivotDataSource));
        }

        /// <summary>
        /// Switches between grid and pivot and shows only the button for the other view. The first
        /// time the pivot is shown, the current configuration's layout is applied, covering results
        /// loaded before the pivot was ever visible.
        /// </summary>
        private void ShowPivot(bool show)
        {
            IsPivotShown = show;
            Grid.SetToolVisible(GridView, show);
            Grid.SetToolVisible(PivotView, !show);
            _pivotHost.Visible = show;
            _pivotHost.BringToFront();
            if (show && _firstPivotShow)
            {
                _firstPivotShow = false;
                LoadPivotCustomization(_configToolbar.CurrentConfig);
            }
        }

        /// <summary>
        /// Builds the pivot source from the result table. The two fixed hierarchies and one
        /// hierarchy per visible dynamic-field column all end in institutionName: the first visible
        /// of the three institution name columns in the configuration, or null when none is
        /// visible. The array passed last lists the measure columns.
        /// </summary>
        private static FlatDataSource PrepareCube(DataTable data, SearchConfigVO config)
        {
            string institutionName = config.Fields
                .Where(f => !f.Hidden && new[] { "INSTITUTION_NAME", "INSTITUTION_PRINTNAME", "INSTITUTION_SORTNAME" }.Contains(f.Key))
                .Select(f => f.Key)
                .FirstOrDefault();

            List<string[]> hierarchies = new List<string[]>
            {
                new[] { "NAME_0100", "NAME_0090", "NAME_0110", institutionName },
                new[] { "NAME_5010", "FSM_TYPE", "NAME_0650" }
            };
            hierarchies.AddRange(config.Fields
                .Where(f => !f.Hidden && f.DynFldItem != null)
                .Select(f => new[] { f.Key, "SORTNAME_0010", "NAME_0110", institutionName }));

            return PivotTableHelper.BuildPivotTableDataSource(data, config, hierarchies, new[]
            {
                "SUM_PRODUCT", "TOTAL_NETTO", "TOTAL_REAL_NETTO", "TOTAL_DISCOUNT", "SUM_PRESENT", "SUM_DISCOUNT",
                "SUM_PRODUCT_FILTERED", "TOTAL_NETTO_FILTERED", "TOTAL_REAL_NETTO_FILTERED", "TOTAL_DISCOUNT_FILTERED",
                "PIECES_PRODUCT_COUNT", "FREE_PIECES_PRODUCT_COUNT", "TOTAL_PIECES", "PIECES_PRESENT_COUNT",
                "TOTAL_PIECES_FILTERED", "TOTAL_FREEPIECES_FILTERED", "DISCOUNT_BY_FREE_PIECES", "TOTAL_FACTURAL",
                "TOTAL_PIECES_PRICE_DISC_FIDEL", "TOTAL_STOREDDISCOUNT", "TOTAL_NETTO_STORED_DISC", "TOTAL_CASHDISCOUNTONLY",
                "TOTAL_NETTO_ALL", "TOTAL_DISCOUNT_ALL", "TOTAL_FACTURATO_ACT_IT", "TOTAL_DISCOUNT_STORED_FALLBACK",
                "APPLIEDDISCOUNT_0651", "RETURN_VALUE", "RETURN_PIECES", "RETURN_DISCOUNT", "PIECES2", "PIECES3", "PIECES4"
            });
        }

        /// <summary>
        /// Turns the conditions into grid column filters. Existing filters are cleared only when
        /// there are conditions. Only "&gt;", "&lt;" and "=" are mapped; other operators are
        /// skipped, and only ConditionValue1 is used.
        /// </summary>
        private void ApplyConditionsAsFilters()
        {
            SfMultiSortGrid grid = Grid.Grid;
            if (_conditions.Count > 0)
            {
                grid.ClearFilters();
                foreach (ConditionItem condition in _conditions)
                {
                    Syncfusion.Data.FilterType? filterType = condition.Condition switch
                    {
                        ">" => Syncfusion.Data.FilterType.GreaterThan,
                        "<" => Syncfusion.Data.FilterType.LessThan,
                        "=" => Syncfusion.Data.FilterType.Equals,
                        _ => null
                    };
                    if (filterType.HasValue)
                    {
                        grid.AddColumnFilter(condition.ItemKey, filterType.Value, condition.ConditionValue1);
                    }
                }
            }
            // Institution grouping needs the ID_0012 column. It groups by INSTITUTION_NAME when
            // that column exists, otherwise by the id, and turns grouping on in the configuration
            // toolbar.
            if (GroupByInstitutions && grid.ColumnExists("ID_0012"))
            {
                _configToolbar.GrouppingEnabled = true;
                grid.ShowGroupDropArea = true;
                grid.GroupBy(grid.ColumnExists("INSTITUTION_NAME") ? "INSTITUTION_NAME" : "ID_0012");
            }
            Grid.Counter.RefreshLabels();
        }

        /// <summary>
        /// Applies the column configuration, number formats, sums, area columns, profitability
        /// display and caption translations to the bound table. It returns without doing anything
        /// before the first result is bound.
        /// </summary>
        private void ApplyGridFormat(SearchConfigVO config)
        {
            SfMultiSortGrid grid = Grid.Grid;
            if (grid.DataSource is not DataSet { Tables.Count: > 0 } dataSet)
            {
                return;
            }
            DataTable table = dataSet.Tables[0];

            SfGridConfig.ApplyConfig(grid, config);
            _configToolbar.GrouppingEnabled = grid.Grid.GroupColumnDescriptions.Count > 0;

            foreach (DataColumn column in table.Columns)
            {
                if (column.ColumnName == "INSTITUTION_VDL")
                {
                    continue;
                }
                // TOSTATE_ columns keep the general "G" format, while TOSTATE_DAY_ columns fall
                // through to the type rules. For example, an int column "TOSTATE_X" gets "G" and
                // an int column "TOSTATE_DAY_X" gets "N0".
                if (column.ColumnName.StartsWith("TOSTATE_") && !column.ColumnName.StartsWith("TOSTATE_DAY_"))
                {
                    grid.SetColumnFormat(column.ColumnName, "G");
                }
                else if (column.DataType == typeof(int))
                {
                    grid.SetColumnFormat(column.ColumnName, "N0");
                }
                else if (column.DataType == typeof(double) || column.DataType == typeof(decimal))
                {
                    grid.SetColumnFormat(column.ColumnName, "N2");
                }
            }

            foreach (string hidden in _ms.HiddenColumnsInSearch)
            {
                grid.SetColumnVisible(hidden, false);
            }

            // Sums are rebuilt from scratch for each table. The two profitability columns get
            // computed summaries, and the other numeric columns are summed.
            grid.ClearSummaries();
            foreach (DataColumn column in table.Columns)
            {
                string name = column.ColumnName;
                if (NotSummedColumns.Contains(name))
                {
                    continue;
                }
                bool hasProfitData = table.Columns.Contains("PROFIT_0653") && table.Columns.Contains("TOTAL_REAL_NETTO");
                if (name == "PROFITABILITY_VALUES_0651")
                {
                    if (hasProfitData)
                    {
                        // The summary is a weighted ratio, not an average of row percentages. Rows
                        // with profit 10 on netto 100 and profit 30 on netto 100 give 40 / 200 =
                        // 0.2.
                        grid.AddCustomSummary(name, rows => Profitability(rows), "N2");
                    }
                }
                else if (name == "PROFITABILITY_0651" && hasProfitData)
                {
                    // The summary cell shows the text of the colour band matching the group ratio,
                    // evaluated for today with no FSM type filter.
                    grid.AddCustomSummary(name, rows => ProfitabilityColor(Profitability(rows), DateTime.Today, null)?.Text, null);
                }
                else if (column.DataType == typeof(int))
                {
                    grid.AddSummary(name, SfGridSummaryKind.Sum, "N0", true);
                }
                else if (column.DataType == typeof(double) || column.DataType == typeof(decimal))
                {
                    grid.AddSummary(name, SfGridSummaryKind.Sum, "N2", true);
                }
            }

            // Columns whose names match, ignoring case, a child org unit's display name are shown
            // and tinted, so area figures stand out.
            if (ShowAreaColumns && SelectedOrgUnit != null)
            {
                List<string> areaNames = new OrgUnitBO(SelectedOrgUnit).getChildOrgUnits(false)
                    .Cast<OrgUnitVO>()
                    .Select(o => o.DisplayName.ToUpper())
                    .ToList();
                foreach (DataColumn column in table.Columns)
                {
                    if (areaNames.Contains(column.ColumnName.ToUpper()))
                    {
                        grid.SetColumnVisible(column.ColumnName, true);
                        grid.SetColumnBackColor(column.ColumnName, Color.LightYellow);
                    }
                }
            }

            if (_colorProfitability)
            {
                // Each PROFITABILITY_0651 cell is coloured from _profitabilityColors. Rows without
                // an entry get Color.Empty.
                grid.SetColumnBackColorByRow("PROFITABILITY_0651", row =>
                {
                    DataRow dataRow = (row as DataRowView)?.Row;
                    if (dataRow == null || !_profitabilityColors.TryGetValue(dataRow, out Color color))
                    {
                        return Color.Empty;
                    }
                    return color;
                });
            }

            if (grid.GetColumn("PROFITABILITY_0651")?.IsHidden == false)
            {
                // The profitability value and profit columns are shown next to the profitability
                // column. This happens only when that column is visible and either numbers are not
                // hidden by the setting or the user has the view right.
                if (!_ms.ProfitabilityHideNumberInSearch || AppSession.Instance.IsUserInRole(SectionType.TransferOrders, ActionType.ViewProfitability))
                {
                    grid.SetColumnVisible("PROFITABILITY_VALUES_0651", true);
                    grid.SetColumnVisible("PROFIT_0653", true);
                    grid.SetColumnCaption("PROFITABILITY_VALUES_0651", SharedStringsHelper.Text("TO_GRD_ProfitabilityVal", "Profitability %"));
                    grid.SetColumnCaption("PROFIT_0653", SharedStringsHelper.Text("TO_GRD_Profit", "Profit"));
                    int position = grid.Columns.IndexOf(grid.GetColumn("PROFITABILITY_0651"));
                    grid.SetColumnPosition("PROFITABILITY_VALUES_0651", position);
                    grid.SetColumnPosition("PROFIT_0653", position);
                }
            }

            if (_ms.SearchColumnTranslations == null)
            {
                return;
            }
            // Captions are matched on the first two letters of the culture, for example "de-DE"
            // gives "de".
            string language = ClientWinCFG.AppCulture.Substring(0, 2);
            foreach (SearchColumnTranslation translation in _ms.SearchColumnTranslations.Where(t => t.Language == language))
            {
                grid.SetColumnCaption(translation.Key, translation.Value);
            }
        }

        /// <summary>
        /// Fills _profitabilityColors and replaces each parsable PROFITABILITY_0651 value with its
        /// band text. It uses the row's DATE_0651 when that is a DateTime, otherwise today, and the
        /// row's FSM type key when that column exists. Rows that cannot be parsed, or that match no
        /// band, keep their value and get no colour.
        /// </summary>
        private void ColorProfitability(DataTable table)
        {
            _profitabilityColors.Clear();
            if (!_colorProfitability)
            {
                return;
            }
            foreach (DataRow row in table.Rows)
            {
                if (!decimal.TryParse(row["PROFITABILITY_0651"].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal profitability))
                {
                    continue;
                }
                DateTime date = table.Columns.Contains("DATE_0651") && row["DATE_0651"] is DateTime orderDate
                    ? orderDate.Date
                    : DateTime.Today;
                string fsmTypeKey = table.Columns.Contains("FSM_TYPE_KEY") ? row["FSM_TYPE_KEY"].ToString() : null;
                TODetailProfitabilityColorSetting setting = ProfitabilityColor(profitability, date, fsmTypeKey);
                if (setting != null)
                {
                    _profitabilityColors[row] = setting.ProfitabilityColor;
                    row["PROFITABILITY_0651"] = setting.Text;
                }
            }
            // Accepts the rewritten cells, so they are not left as pending row changes in the
            // bound table.
            table.AcceptChanges();
        }

        /// <summary>
        /// Sums PROFIT_0653 and TOTAL_REAL_NETTO over the given rows, with DBNull counted as 0 and
        /// non-DataRowView items ignored. It returns profit / netto, or 0 when netto is not
        /// positive, which also avoids dividing by zero.
        /// </summary>
        private static decimal Profitability(IEnumerable<object> rows)
        {
            decimal profit = 0m;
            decimal netto = 0m;
            foreach (DataRow row in rows.OfType<DataRowView>().Select(r => r.Row))
            {
                profit += row["PROFIT_0653"] is DBNull ? 0m : Convert.ToDecimal(row["PROFIT_0653"]);
                netto += row["TOTAL_REAL_NETTO"] is DBNull ? 0m : Convert.ToDecimal(row["TOTAL_REAL_NETTO"]);
            }
            return netto > 0m ? profit / netto : 0m;
        }

        /// <summary>
        /// Returns the first band whose level range and validity dates include the value, both ends
        /// inclusive, so list order decides between overlapping bands. The value is rounded to
        /// three places away from zero: 0.12349 becomes 0.123 and 0.1235 becomes 0.124. A null FSM
        /// type key matches every band, and a band with an empty key matches every type.
        /// </summary>
        private TODetailProfitabilityColorSetting ProfitabilityColor(decimal profit, DateTime date, string fsmTypeKey)
        {
            decimal rounded = decimal.Round(profit, 3, MidpointRounding.AwayFromZero);
            return _ms.ProfitabilityColorsByFSMType.FirstOrDefault(p =>
                (fsmTypeKey == null || p.FSMTypeKey == fsmTypeKey || string.IsNullOrEmpty(p.FSMTypeKey))
                && p.LevelFrom <= rounded
                && p.LevelTo >= rounded
                && p.ValidFrom <= date
                && p.ValidTo >= date);
        }

        /// <summary>
        /// Reads the order id from the ID_0651 cell text and returns a VO holding only that id.
        /// Callers call EnsureLoaded when they need the rest.
        /// </summary>
        private TOtemplateInstanceVO OrderOf(object row)
        {
            if (row == null || !Guid.TryParse(Grid.Grid.GetCellText(row, "ID_0651"), out Guid id))
            {
                return null;
            }
            return new TOtemplateInstanceVO(id);
        }

        public TOtemplateInstanceVO SelectedTO => OrderOf(Grid.Grid.ActiveRow);

        /// <summary>
        /// Orders of the selected rows, or only the active row's order when no row is selected. The
        /// list is empty when neither gives an id.
        /// </summary>
        public List<TOtemplateInstanceVO> SelectedTOs
        {
            get
            {
                List<TOtemplateInstanceVO> orders = Grid.Grid.SelectedRows
                    .Select(OrderOf)
                    .Where(o => o != null)
                    .ToList();
                if (orders.Count == 0)
                {
                    TOtemplateInstanceVO active = SelectedTO;
                    if (active != null)
                    {
                        orders.Add(active);
                    }
                }
                return orders;
            }
        }

        /// <summary>
        /// Null unless the ID_0012 cell holds a Guid value.
        /// </summary>
        private InstitutionVO InstitutionOfActiveRow =>
            Grid.Grid.GetCellValue(Grid.Grid.ActiveRow, "ID_0012") is Guid id ? new InstitutionVO(id) : null;

        public object ObjectSelectorValue => InstitutionOfActiveRow;

        /// <summary>
        /// Dispatches a toolbar key. Exceptions thrown synchronously are shown to the user, and
        /// unknown keys are ignored.
        /// </summary>
        private void OnTool(string key)
        {
            try
            {
                switch (key)
                {
                    case ShowDetail:
                        ShowTransferOrderDetail();
                        break;
                    case Refresh:
                        Search(false);
                        break;
                    case ShowInstitutionDetail:
                        {
                            InstitutionVO institution = InstitutionOfActiveRow;
                            if (institution == null)
                            {
                                break;
                            }
                            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, new object[] { institution });
                            break;
                        }
                    case ExportGrid:
                        // With the pivot visible, the export covers the pivot and uses the visible
                        // field keys of the current configuration; otherwise the grid is exported.
                        if (IsPivotShown && _pivotHost?.Child is PivotTable pivot)
                        {
                            pivot.ExportToExcel(_configToolbar.CurrentConfig.Fields
                                .Where(f => !f.Hidden)
                                .Select(f => f.Key)
                                .ToList());
                            break;
                        }
                        Grid.Grid.ExportToExcel(null);
                        break;
                    case ExportItems:
                        // The template comes from the combo and is null when nothing is selected
                        // there.
                        if (SelectedTOs.Count <= 0)
                        {
                            break;
                        }
                        TOdetailCTRL.ExportItemsUsingExporter(OrdersToExportToTemplate(), Grid.Tool(TemplateCombo)?.SelectedValue as PrintTemplateVO);
                        break;
                    case ExportJde:
                        ExportToJde();
                        break;
                    case ExportOracle:
                        ExportByContentProducer();
                        break;
                    case ExportDistributor:
                        ExportToDistributor();
                        break;
                    case ImportDistributor:
                        // The import awaits dialogs and the save, so its exceptions go to
                        // LogExceptions and not to this catch block.
                        AsyncHelper.LogExceptions(ImportFromDistributorAsync());
                        break;
                    case ExportClient:
                        if (SelectedTOs.Count <= 0)
                        {
                            break;
                        }
                        TOExporterToTemplate.SendExportToInstitution(SelectedTOs, _ms);
                        break;
                    case SwitchStates:
                        SwitchStateMulti();
                        break;
                    case MultiProfile:
                        ShowMultiProfileEdit();
                        break;
                    case GridView:
                        ShowPivot(false);
                        break;
                    case PivotView:
                        ShowPivot(true);
                        break;
                    case ShowVouchers:
                        {
                            TOtemplateInstanceVO order = SelectedTO;
                            if (order == null)
                            {
                                break;
                            }
                            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TransferOrderVoucherDetail, new object[] { order.Id });
                            break;
                        }
                    case VoucherHistory:
                        ExportVoucherHistory();
                        break;
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens the detail of the active row's order after loading it completely. A parent order
        /// is loaded too, with its product values computed using the top-product highlight
        /// settings, so the detail form receives both.
        /// </summary>
        private void ShowTransferOrderDetail()
        {
            if (SelectedTO == null)
            {
                return;
            }
            TOtemplateInstanceBO order = new TOtemplateInstanceBO(SelectedTO);
            order.EnsureLoaded(true, true, true);
            if (order.Values.ParentInstance != null)
            {
                order.ParentInstanceBO = new TOtemplateInstanceBO(order.Values.ParentInstance);
                order.ParentInstanceBO.EnsureLoaded(true, true, true);
                order.ParentInstanceBO.TOvaluesProducts = TOValueBO.GetProductItemsWithValuesForTOinstance(
                    order.ParentInstanceBO.Values,
                    order.ParentInstanceBO.Values.Date,
                    _ms.HighlightTopProducts,
                    _ms.HighlightTopProductsCount,
                    order.ParentInstanceBO.Values.Institution);
            }
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TransferOrderDetailFRM, new object[] { order });
        }

        /// <summary>
        /// Rebuilds the print template combo for the active row's transfer order template. Nothing
        /// happens without the combo or a Guid in ID_0650_TOTEMPLATE. The previous choice is kept
        /// when a template with the same id is still offered; otherwise the first item is chosen.
        /// </summary>
        private void SetPrintTemplateFromActiveRow()
        {
            ToolbarItem combo = Grid.Tool(TemplateCombo);
            if (combo == null || Grid.Grid.GetCellValue(Grid.Grid.ActiveRow, "ID_0650_TOTEMPLATE") is not Guid templateId)
            {
                return;
            }

            PrintTemplateVO selected = combo.SelectedValue as PrintTemplateVO;
            combo.ComboItems.Clear();
            foreach (PrintTemplateVO template in PrintTemplateBO.FindTemplatesForTOTemplate(templateId) ?? new List<PrintTemplateVO>())
            {
                combo.ComboItems.Add(new ToolbarComboItem(template, template.Name, false));
            }
            if (combo.ComboItems.Count == 0)
            {
                return;
            }
            combo.SelectedComboItem = combo.ComboItems.FirstOrDefault(i => selected != null && ((PrintTemplateVO)i.Value).Id == selected.Id)
                ?? combo.ComboItems[0];
        }

        /// <summary>
        /// Loads every selected order and keeps only those that share the active row's template,
        /// because one print template serves one transfer order template.
        /// </summary>
        private List<TOtemplateInstanceVO> OrdersToExportToTemplate()
        {
            Guid templateId = Guid.Empty;
            List<TOtemplateInstanceVO> orders = new List<TOtemplateInstanceVO>();
            foreach (TOtemplateInstanceVO order in SelectedTOs)
            {
                new TOtemplateInstanceBO(order).EnsureLoaded(false, false, false);
                orders.Add(order);
                if (order.Id == SelectedTO?.Id)
                {
                    templateId = order.TOtemplate.Id;
                }
            }
            return orders.Where(o => o.TOtemplate.Id == templateId).ToList();
        }

        /// <summary>
        /// Loads every selected order and keeps those whose state TypeKey equals shiftFrom.
        /// </summary>
        private List<TOtemplateInstanceVO> OrdersToExport(string shiftFrom)
        {
            List<TOtemplateInstanceVO> orders = SelectedTOs;
            foreach (TOtemplateInstanceVO order in orders)
            {
                new TOtemplateInstanceBO(order).EnsureLoaded(false, false, false);
            }
            return orders.Where(o => o.State.TypeKey == shiftFrom).ToList();
        }

        private static string ExportFailedText =>
            SharedStringsHelper.Text("msgExportFailed", "System is unable to export selected items.");

        /// <summary>
        /// Creates the exporter named by the ExporterType setting, with the type name matched
        /// case-insensitively, and exports orders in the configured start state. An empty path
        /// shows a warning and ends the export; partial failures add a warning before the path is
        /// shown. The finally block re-runs the search in every case, even after an error.
        /// </summary>
        private void ExportToJde()
        {
            if (SelectedTOs.Count == 0)
            {
                return;
            }
            try
            {
                if (string.IsNullOrEmpty(_ms.ExporterType))
                {
                    throw new Exception("Exporter type is not initialized.");
                }
                IExport<TOtemplateInstanceVO> exporter = Activator.CreateInstance(Type.GetType(_ms.ExporterType, true, true)) as IExport<TOtemplateInstanceVO>;
                string path = exporter.Export(OrdersToExport(_ms.ExportItemsJDEShiftFrom), out IEnumerable<TOtemplateInstanceVO> failed, IsClientInTestMode);
                if (string.IsNullOrEmpty(path))
                {
                    AppMessageBox.Show(ExportFailedText, "Export", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (failed != null && failed.Any())
                {
                    AppMessageBox.Show(SharedStringsHelper.Text("msgExportFailedItems", "Some selected items cannot be exported."), "Export", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                AppMessageBox.Show(string.Format(SharedStringsHelper.Text("msgExportTo", "Exported to: {0}"), path), "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                AppMessageBox.Show(ExportFailedText, "Export", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                Search(false);
            }
        }

        /// <summary>
        /// Has the server produce file content for the selected order ids, writes it as an XML file
        /// named by the current time in the export folder, and reports the path. When ExportFolder
        /// is null, a fixed drive root is used. No search follows.
        /// </summary>
        private void ExportByContentProducer()
        {
            if (SelectedTOs.Count == 0)
            {
                return;
            }
            try
            {
                if (string.IsNullOrEmpty(_ms.ExporterContentProducerType))
                {
                    throw new Exception("Exporter type is not initialized.");
                }
                string content = ServerProxy.Instance.GenerateFileContentByExportProvider(_ms.ExporterContentProducerType, SelectedTOs.Select(o => o.Id).ToList());
                string path = Path.Combine(AppSession.Instance.SystemInfo.Values.ExportFolder ?? "D:\\", DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss") + ".xml");
                File.WriteAllText(path, content + Environment.NewLine);
                AppMessageBox.Show(string.Format(SharedStringsHelper.Text("msgExportTo", "Exported to: {0}"), path), "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                AppMessageBox.Show(ExportFailedText, "Export", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Requires an active row, then exports every selected order. Orders are skipped when their
        /// state or FSM type is not configured, when they are already exported, or when the user is
        /// not their data owner under the first ExportToDistributor role. Each remaining order is
        /// written with its positive-value products, marked exported, saved and e-mailed. The
        /// e-mail address is empty when there is no distributor address.
        /// </summary>
        private void ExportToDistributor()
        {
            if (SelectedTO == null)
            {
                return;
            }
            try
            {
                PrintTemplateVO template = PrintTemplateBO.FindTemplatesByName(_ms.DistributorExportTemplateName).FirstOrDefault();
                RoleDefinitionVO role = AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.WinClient, SectionType.TransferOrders, ActionType.ExportToDistributor)[0].Definition;
                foreach (TOtemplateInstanceVO order in SelectedTOs)
                {
                    TOtemplateInstanceBO instance = new TOtemplateInstanceBO(order);
                    instance.EnsureLoaded(true, true, true);
                    if (!_ms.DistributorExportStates.Contains(instance.Values.State.TypeKey)
                        || !_ms.DistributorExportTypes.Contains(instance.Values.TOtemplate.TOtemplateFSMType.TypeKey)
                        || instance.Values.Exported
                        || !RoleBO.IsUserADataOwnerForRole(role, instance.Values.Owner, AppSession.Instance.DataOwnerUser.Values))
                    {
                        continue;
                    }

                    instance.TOvaluesProducts = TOValueBO.GetProductItemsWithValuesForTOinstance(instance.Values, instance.Values.Date, false, 0, (InstitutionVO)null);
                    List<TOdetailCTRL.TOValueForGrid> items = instance.TOvaluesProducts?
                        .Where(p => p.Value > 0)
                        .Select(p => new TOdetailCTRL.TOValueForGrid(p, instance.Values.TOtemplate, instance.Values.MotivationType))
                        .ToList() ?? new List<TOdetailCTRL.TOValueForGrid>();

                    string file = TOExporterToTemplate.ExportSyncfusionExcel(instance.Values, items, template, true, false, instance.Values.TONumber);
                    // An order whose file could not be written is not marked exported, so a later
                    // run can try it again.
                    if (string.IsNullOrEmpty(file))
                    {
                        continue;
                    }
                    instance.Values.Exported = true;
                    instance.Values.ExportedDate = DateTime.Now;
                    instance.Save(AppSession.Instance.CurrentUser.Values);
                    OutlookUtil.SendEmail(instance.HasDistributorAddress ? instance.Values.Distributor.Institution.Address.EmailWork : "", file, _ms.DistributorExportEmailSubject);
                }
            }
            catch (Exception ex)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msgExportFailed", "System is unable to export selected item."), "Export", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                Search(false);
            }
        }

        /// <summary>
        /// Imports orders from an .xlsx file through the provider named in the settings. An invalid
        /// result shows its distinct errors and stops. Otherwise the user confirms with counts, for
        /// example 3 orders with 2, 5 and 1 items give "3 orders with 8 product lines". A
        /// TemplateException gets its own message, while other errors reach the caller's
        /// LogExceptions.
        /// </summary>
        private async Task ImportFromDistributorAsync()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog
            {
                Filter = Strings.ExcelSheets + "|*.xlsx"
            };
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            IOrdersImportProvider provider = Locator.Get<IOrdersImportProvider>(_ms.ImportOrdersProvider);
            OrderImportResult result = provider.Import(dialog.FileName);
            if (!result.IsValid)
            {
                StyledMessageBoxFRM.Show(
                    SharedStringsHelper.Text("MSGBOX_Warning", "Warning"),
                    SharedStringsHelper.Text("TO_MSGBOX_ErrorImport", "There were errors during the import process:") + Environment.NewLine
                        + string.Join(Environment.NewLine, result.ErrorMessages.Distinct()),
                    StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                    StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation,
                    null, false, false, null, null);
                return;
            }

            string infoTitle = SharedStringsHelper.Text("MSGBOX_Info", "Info");
            string question = $"Do you want to import {result.Orders.Count} orders with {result.Orders.SelectMany(o => o.Items).Count()} product lines in total?";
            if (StyledMessageBoxFRM.Show(infoTitle, question, StyledMessageBoxFRM.StyledMessageBoxButton.YesNo, StyledMessageBoxFRM.StyledMessageBoxImage.QuestionMark, null, false, false, null, null) != DialogResult.Yes)
            {
                return;
            }

            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
            try
            {
                await provider.SaveOrders(result.Orders, new Progress<int>());
                StyledMessageBoxFRM.Show(SharedStringsHelper.Text("MSGBOX_Info", "Info"), "All orders were imported.", StyledMessageBoxFRM.StyledMessageBoxButton.Ok, StyledMessageBoxFRM.StyledMessageBoxImage.Ok, null, false, false, null, null);
            }
            catch (TemplateException ex)
            {
                StyledMessageBoxFRM.Show(SharedStringsHelper.Text("MSGBOX_Warning", "Warning"), "Error in import: Template " + ex.TemplateName + " is missing product " + ex.ProductName, StyledMessageBoxFRM.StyledMessageBoxButton.Ok, StyledMessageBoxFRM.StyledMessageBoxImage.Denied, null, false, false, null, null);
            }
            finally
            {
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }
        }

        /// <summary>
        /// Exports voucher history for the distinct selected order ids. A null path ends the method
        /// without saving or opening anything.
        /// </summary>
        private void ExportVoucherHistory()
        {
            List<Guid> ids = SelectedTOs.Select(o => o.Id).Distinct().ToList();
            if (ids.Count == 0)
            {
                return;
            }
            string path = new VoucherHistoryExporter().Export(ids);
            if (path == null)
            {
                return;
            }
            CommonGuiServices.SaveToHiddenFolder(path);
            CommonGuiServices.OpenFile(path);
        }

        /// <summary>
        /// Passes the selected ids, visible columns and current data set to the multi-state dialog,
        /// so the dialog can show the same rows and columns.
        /// </summary>
        private void SwitchStateMulti()
        {
            List<TOtemplateInstanceVO> orders = SelectedTOs;
            if (orders.Count == 0)
            {
                return;
            }
            TransferOrderMultiChangeStateViewModel viewModel = new TransferOrderMultiChangeStateViewModel
            {
                PassedIds = orders.Select(o => o.Id).ToList(),
                PassedColumns = Grid.Grid.GetVisibleColumns(),
                PassedDataSet = (DataSet)Grid.Grid.DataSource
            };
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ChangeMultiStatesFRM, new object[] { viewModel });
        }

        /// <summary>
        /// Collects institutions from the selected rows, or from the active row when none is
        /// selected, and opens them in the profiles manager. Selections of more than 300 rows need
        /// confirmation first. Rows without a Guid in ID_0012_INSTITUTION are skipped, and the name
        /// comes from whichever institution name column exists.
        /// </summary>
        private void ShowMultiProfileEdit()
        {
            SfMultiSortGrid grid = Grid.Grid;
            if (grid.SelectedRowCount > 300
                && AppMessageBox.Show(
                    string.Format(SharedStringsHelper.Text("msgTooManyProfiles", "You have requested to edit {0} records. Handling such a large amount of data can take some time. Are you sure you want to continue?"), grid.SelectedRowCount),
                    "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                return;
            }

            IList<object> rows = grid.SelectedRows;
            if (rows.Count == 0 && grid.ActiveRow != null)
            {
                rows = new List<object> { grid.ActiveRow };
            }

            ValueObjectList institutions = new ValueObjectList();
            foreach (object row in rows)
            {
                if (!Guid.TryParse(grid.GetCellText(row, "ID_0012_INSTITUTION"), out Guid id))
                {
                    continue;
                }
                InstitutionVO institution = new InstitutionVO(id);
                if (grid.ColumnExists("INSTITUTION_NAME"))
                {
                    institution.CompanyName = grid.GetCellText(row, "INSTITUTION_NAME");
                }
                else if (grid.ColumnExists("INSTITUTION_NAME_0651"))
                {
                    institution.CompanyName = grid.GetCellText(row, "INSTITUTION_NAME_0651");
                }
                institutions.Add(institution);
            }

            ProfilesManager.Instance.InstitutionsProfiles.Add(institutions);
            ProfilesManager.Instance.Show(false, new InstitutionVO());
        }

        /// <summary>
        /// Starts loading saved filters, then runs the backend queries on a pool thread. The
        /// results are applied to the filters under _loading. Templates and FSM types can only be
        /// filled after _periods exists, and _loaded is completed only once the saved filters have
        /// loaded too.
        /// </summary>
        protected override async Task LoadDataAsync()
        {
            Task saved = SavedFilters.LoadAsync();
            var (periods, salesPeriods, periodTypes, products, distributors) = await Task.Run(() =>
            {
                SalesDataFilterBackend backend = new SalesDataFilterBackend();
                return (
                    SalesDataBO.ListPeriodsWithData(),
                    backend.GetPeriods(),
                    backend.GetPeriodTypes(AppSession.Instance.GetModuleSetting<SalesDataModuleSetting>().PeriodTypes),
                    backend.GetProducts(),
                    backend.GetDistributors());
            });

            _loading++;
            try
            {
                _periods = periods.ToDictionary(p => p.Id);
                Period.Load(salesPeriods, periodTypes, true, 1);
                Products.LoadTree(products, Array.Empty<Guid>());
                Distributors.LoadTree(distributors, Array.Empty<Guid>());
            }
            finally
            {
                _loading--;
            }

            RepopulateTemplates();
            RepopulateFsmTypes();
            await saved;
            _loaded.TrySetResult();
        }

        /// <summary>
        /// Refreshes the state machine toolbar for the given form without waiting; errors are
        /// logged.
        /// </summary>
        public void Initialize(string formName)
        {
            AsyncHelper.LogExceptions(_stateMachine.RefreshAsync(null, null, null, formName, null));
        }

        /// <summary>
        /// Releases the subscriptions, which detaches the handlers that clear saved filters and
        /// rebuild lists on period changes.
        /// </summary>
        public override void Dispose()
        {
            _subscriptions.Dispose();
        }
    }
}
