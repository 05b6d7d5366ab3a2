/*
 * Runs a contract list page: it builds a grid toolbar from workflow shifts and right-gated
 * buttons, keeps a reactive filter model (person, institution and number text, submitters,
 * signature date, states, types, BUM and custom-field conditions), and turns that model into a
 * ContractSearchVO that Search passes to ContractBO.search to fill the grid. Toolbar clicks go
 * through OnTool to handlers that act on the grid's current or selected contracts. The _loading
 * counter is shared state: filter changes made while it is above zero leave the chosen saved
 * filter alone, while user edits clear it. ShowSupplier fixes the page to one person or
 * institution, which changes the reset defaults, the search scope and how new contracts are
 * created.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract;
using welvolor.dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Values.StateMachine;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core;
using dalnetix.Client.Smart.Shared;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Shared;
using ReactiveUI;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
    /// <summary>
    /// A module page whose public filter properties and commands drive the search panels, and whose
    /// Grid hosts the contract list and its toolbars; Dispose must run to release the filter
    /// subscription.
    /// </summary>
    public sealed class ContractListPage : ModulePage
    {
        #region Button keys

        /// <summary>
        /// These keys name the toolbar tools: Grid.AddButton creates tools under them, OnTool's
        /// switch matches clicks on them, and the configured hidden-button list is compared against
        /// them, so changing a value affects all three places.
        /// </summary>
        public const string ShowContractDetail = "tbData_ShowContractDetail";
        public const string Clone = "tbData_Clone";
        public const string ExportGrid = "tbData_ExportGridToExcel";
        public const string ExportReport = "tbData_ExportReportToExcel";
        public const string ExportToAccountant = "tbData_ExportToAccountant";
        public const string Refresh = "tbData_Refresh";
        public const string TMDetail = "tbData_TMDetail";
        public const string UpdateRequest = "tbData_UpdateRequest";
        public const string PersInstDetail = "tbData_PersInstDetail";
        public const string ShowDynFields = "tbData_ShowDynFields";
        public const string SwitchStates = "tbData_SwitchStateMulti";
        public const string CustomFieldBulkChange = "tbData_CustomFieldBulkChange";
        public const string ShowOrders = "tbData_ShowOrders";

        /// <summary>
        /// Prepended to a shift key to form its button key, e.g. shift key "X" gives
        /// "tbData_FSM_X"; OnTool's default branch recognises shift buttons by this prefix together
        /// with the StateShiftVO in the tool's Tag.
        /// </summary>
        private const string ShiftPrefix = "tbData_FSM_";
        /// <summary>
        /// Key of the year combo that OnTool reads when the report export button is clicked.
        /// </summary>
        private const string ReportYearCombo = "tbData_ExportReportCmb";

        #endregion

        #region Fields

        /// <summary>
        /// The column-configuration toolbar; its CurrentConfig decides which columns Search
        /// requests and how the list is filled.
        /// </summary>
        private readonly WpfColumnConfigToolbar _configToolbar;
        private readonly ContractListCTRL _list;
        /// <summary>
        /// Resolved once at construction; GetSetting() is called again at each use, so every check
        /// reads whatever the service returns at that moment.
        /// </summary>
        private readonly IContractService _service = ServiceLocator.Locator.Get<IContractService>("ContractService");
        /// <summary>
        /// Module settings read once per page: hidden buttons, BUM and contract-number visibility,
        /// and the parent display-name query used by Search.
        /// </summary>
        private readonly ContractModuleSettingDto _setting = AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>();
        /// <summary>
        /// The single merged subscription built at the end of the constructor; disposed in Dispose.
        /// </summary>
        private readonly IDisposable _subscriptions;
        /// <summary>
        /// Set to today by each Search and used for the currency lookup, the search call and the
        /// report export, so an export uses the same date as the search that produced its amounts.
        /// </summary>
        private DateTime _date = DateTime.Today;
        /// <summary>
        /// Null until ShowSupplier runs; once set it scopes the search, keeps typed supplier fields
        /// through resets and loads, stops the current-user preselection, and makes CreateContract
        /// open a dialog for it.
        /// </summary>
        private IValueObject? _supplier;
        /// <summary>
        /// Primary and secondary currencies for _date, filled by Search; the report export reads
        /// them right after its own Search(true) call.
        /// </summary>
        private CurrencyVO? _priCur;
        private CurrencyVO? _secCur;
        /// <summary>
        /// While above zero, the subscription built at the end of the constructor ignores filter
        /// changes, so programmatic resets and loads keep the selected saved filter; every
        /// increment is paired with a decrement in a finally block.
        /// </summary>
        private int _loading;

        #endregion

        #region Construction

        public ContractListPage(IWin32Window owner)
            : base(owner, SharedStringsHelper.Text("ContractList_frmCaption", "Contracts"))
        {
            // The contract list control, with the state-to-colour map from the contract service
            // settings.
            _list = new ContractListCTRL
            {
                StateColorsDictionary = _service.GetSetting().StateColorDictionary,
            };
            // Each selection change re-evaluates which supplier tools apply.
            _list.OnSelectedChangedMessageHandler += (_, _) => ContractChanged();

            // The grid with its toolbars fills the page.
            Grid = new ModuleGridCTRL(_list, _list.GrdData, _list.GridCounter)
            {
                Dock = DockStyle.Fill,
            };
            // Every toolbar click, including workflow shift buttons and the year combo key,
            // arrives as its tool key.
            Grid.ToolClicked += (_, key) => OnTool(key);

            // The data toolbar at position 0,0 hosts all buttons; the configuration toolbar is
            // placed at 1,1 below.
            var data = Grid.AddToolbar("tBarData", 0, 0)!;

            // The section's workflow (FSM) transitions go first, then the
            // classic buttons, then the create and clone shifts.
            var hiddenShifts = _setting.HiddenContractToolbarButtons;
            // Section shifts with no starting state; the hidden list here holds raw shift keys,
            // not the prefixed button keys.
            foreach (var shift in AppSession.Instance.StateMachine.GetShiftsForSectionAndState(SectionType.Contracts, null)
                                            .Where(s => !hiddenShifts.Contains(s.Key)))
                AddShiftButton(data, shift);

            // Calling this between the two shift loops fixes the button order: section shifts,
            // fixed buttons, then create and clone shifts.
            InitializeToolbar(data);

            // A shift returned by both the create and the clone query, or already added above,
            // gets only one button because AddShiftButton skips existing keys, so the first
            // position wins.
            foreach (var shift in
                     AppSession.Instance.StateMachine.GetShiftsForRoleDefinition(
                         ApplicationType.InSTORE, ActionType.Create, SectionType.Contracts)
                     .Concat(AppSession.Instance.StateMachine.GetShiftsForRoleDefinition(
                         ApplicationType.InSTORE, ActionType.Clone, SectionType.Contracts)))
                AddShiftButton(data, shift);

            // Supplier tools stay disabled until a contract is selected (see ContractChanged).
            EnableSupplierTools(false);

            // The configuration toolbar works on the list's grid and starts with filtering enabled
            // but its filtering control hidden.
            _configToolbar = new WpfColumnConfigToolbar(Grid.Toolbars, SearchConfigVO.ConfigKey.Contract, true, true, _list.GrdData,
                                                        1, 1, "ContractListFRM")
                {
                    FilteringEnabled = true,
                    FilteringVisible = false,
                };
            // Both handlers pass the current filtering and grouping flags together, so either
            // toggle re-applies both settings.
            _configToolbar.FilteringChanged += (_, _) => _list.DoFiltering(_configToolbar.FilteringEnabled, _configToolbar.GrouppingEnabled);
            _configToolbar.GrouppingChanged += (_, _) => _list.DoGrouping(_configToolbar.FilteringEnabled, _configToolbar.GrouppingEnabled);
            // A newly chosen column configuration is applied only when the event asks for a
            // search, and the query reruns only if the grid already holds data, so switching
            // configurations before the first search does not query.
            _configToolbar.SelectedConfigChanged += (_, e) =>
                {
                    if (!e.RunSearch) return;
                    _list.applyGridConfig(_list.GrdData, e.SelectedConfig);
                    if (_list.GrdData?.DataSource is not null)
                        Search(false);
                };
            // Restores saved toolbar positions once both toolbars exist.
            Grid.Toolbars.LoadPositions("ContractListFRM");
            // The picture stays until the first Search hides it in its finally block.
            Grid.ShowPicture();

            // Reactive search filters.
            Owners = new UserFilter(SharedStringsHelper.Text("Submitter", "Submitter"), owner,
                                    UserFilter.AllowedFor(SectionType.Contracts));
            // Signature date range; ResetConditions and ShowSupplier may set it to the current
            // year.
            SignatureDate = new DateRangeFilter(SharedStringsHelper.Text("txtSigned", "Signed"));

            // The caption key falls back to a second key and then to "Contract State".
            States = new ChecklistFilter(SharedStringsHelper.Text("grpBox.TextState",
                                         SharedStringsHelper.Text("grpBoxTextState", "Contract State")));
            // Keys whose default-selection value is false; e.g. with a map {A: true, B: false}
            // this list holds only "B", so a state whose TypeKey is "B" is listed but starts
            // unchecked.
            var disabled = _service.GetSetting().ContractTypesDefaultSelection
                                   .Where(s => !s.Value).Select(s => s.Key).ToList();
            // States the user has rights for, nulls removed and ordered by SortNo.
            var shown = AppSession.Instance.ContractStatesByRight.Where(s => s is not null)!
                                   .OrderBy(s => s.SortNo).ToList();
            // Arguments are the items, their id, their localized label (key "CO_STATE_" plus
            // TypeKey, falling back to the display name) and the items checked initially.
            States.Load(shown, s => s.Id,
                        s => SharedStringsHelper.Text("CO_STATE_" + s.TypeKey, s.DisplayName),
                        shown.Where(s => !disabled.Contains(s.TypeKey)));

            Types = new ChecklistFilter(SharedStringsHelper.Text("grpBox.Text", "Contract Type"));
            // Contract types available to the data owner user; every listed type starts checked.
            var types = CoTypeInGroupBO.ListForUser(AppSession.Instance.DataOwnerUser.Values, false)
                                       .Where(t => t is not null).ToList();
            Types.Load(types, t => t.Id, t => t.DisplayName, types);

            // The fields offered in the condition editor; Load also resolves saved conditions
            // against the same list.
            CustomFields = COFieldSL.Instance.List;

            // The factory creates an empty contract filter, the converter rebuilds one from stored
            // data; Applied pushes a chosen filter's search into the panels and Filling stores the
            // current BuildSearch result into the filter being saved.
            SavedFilters = new SavedFiltersModel(owner, () => new ContractUserFilter(),
                                                 s => ContractUserFilter.CreateContractUserFilter(s));
            SavedFilters.Applied += (_, filter) => Load(((ContractUserFilter)filter).ContractSearch);
            SavedFilters.Filling += (_, filter) => ((ContractUserFilter)filter).ContractSearch = BuildSearch();

            // Runs a normal grid search and discards the returned DataSet.
            SearchCommand = ReactiveCommand.Create(() => { Search(false); });
            // Load(null) only resets every panel to its defaults.
            ResetCommand = ReactiveCommand.Create(() => Load(null));
            ResetFilterCommand = ReactiveCommand.Create<string>(ResetFilter);

            // Custom field conditions.
            AddConditionCommand = ReactiveCommand.Create(
                AddCondition, this.WhenAnyValue(p => p.NewConditionField).Select(f => f is not null));
            // AddConditionCommand above can execute only while NewConditionField is set; removing
            // a condition here does not clear the selected saved filter, because collection
            // changes are not part of the subscription below.
            RemoveConditionCommand = ReactiveCommand.Create<CustomFieldCondition>(c => Conditions.Remove(c));
            // Applies the defaults at construction, before _subscriptions exists and before the
            // BUM options are loaded.
            ResetConditions();

            // Opening the page drops any pending new-contract notifications.
            NotificationManager.Instance.RemoveNotifications(typeof(NewContractsNotification));

            // Any filter change made by the user deselects the saved filter: page property changes
            // (except picking a condition field, which does not alter the filter), submitter and
            // date changes, and state or type tick changes; changes made while _loading is above
            // zero are ignored.
            _subscriptions = Changed.Where(e => e.PropertyName != nameof(NewConditionField))
                                    .Select(_ => Unit.Default)
                                    .Merge(Owners.Changed.Select(_ => Unit.Default))
                                    .Merge(SignatureDate.Changed.Select(_ => Unit.Default))
                                    .Merge(States.Tree.SelectionChanged)
                                    .Merge(Types.Tree.SelectionChanged)
                                    .Where(_ => _loading == 0)
                                    .Subscribe(_ => SavedFilters.Clear());
        }

        /// <summary>
        /// The classic button bar: contract detail / clone, grid and report
        /// export, the accountant exporter, refresh, the supplier tools
        /// (person/institution detail, TM detail, update request,
        /// profiles), state switching, the multi checked-custom-field
        /// change and the order list. Hidden configured keys, the
        /// configured clone/switch gates and the right rules all apply.
        /// </summary>
        private void InitializeToolbar(ToolbarGroup data)
        {
            // Only the AddButton calls given this list consult it; ExportReport's year combo also
            // checks it directly.
            var hidden = _setting.HiddenToolbarButtons;

            // 1) Show contract detail.
            Grid.AddButton(data, ShowContractDetail, "Show Contract Detail...", "Preview.png", hidden);

            // 2) Clone.
            if (!_service.GetSetting().HideCloneButton)
                Grid.AddButton(data, Clone, "Clone", "Clone.png");

            // 3/4) Export grid + export contract report, with the year
            //      combo its criteria use.
            if (AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.Export))
            {
                // Grid export and report export are added only for users with the export right.
                Grid.AddButton(data, ExportGrid, "Export", "Export.png");

                Grid.AddButton(data, ExportReport, "Report Export", "Export2.png", hidden);
                if (!hidden.Contains(ExportReport))
                {
                    // The combo offers four years around today: for year Y the items are Y-2, Y-1,
                    // Y and Y+1, so index 2 is Y; without the combo OnTool finds no year and the
                    // report export does nothing.
                    var filter = Grid.AddCombo(data, ReportYearCombo, 70);
                    for (var year = DateTime.Today.Year - 2; year <= DateTime.Today.Year + 1; year++)
                        filter.ComboItems.Add(new ToolbarComboItem(year, year.ToString()));
                    filter.SelectedComboItem = filter.ComboItems[2]; // current year
                }
            }

            // 5) Export to accountant.
            if (AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.Create))
                Grid.AddButton(data, ExportToAccountant, "Export to Accountant", "export_acc_NS.png");

            // 6) Refresh.
            Grid.AddButton(data, Refresh, "Refresh", "Refresh.png", hidden);

            // 7) TM detail.
            if (AppSession.Instance.IsUserInRole(SectionType.BasicData, ActionType.TEMPORARY))
                Grid.AddButton(data, TMDetail, "TM Detail", "TM_detail.png");

            // 8) Person/institution update request.
            Grid.AddButton(data, UpdateRequest, "Request Update", hidden: hidden);

            // 9) Full person/institution detail.
            Grid.AddButton(data, PersInstDetail, "Person/Institution", hidden: hidden);

            // 10) Profile dynamic fields.
            Grid.AddButton(data, ShowDynFields, "Profile", hidden: hidden);

            // Sets the person captions and icons as the initial look once those three buttons
            // exist; Set inside it skips any hidden button.
            ApplySupplierKind(true);

            // 11) Switch states of selected contracts.
            if (_service.GetSetting().ShowSwitchStateOnContractList)
                Grid.AddButton(data, SwitchStates, "Switch states", "Bulk_States.png");

            // 12) Change checked custom fields of multiple contracts.
            if (AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.ChangeMultipleCF))
                Grid.AddButton(data, CustomFieldBulkChange, "Change Multi CF", "Bulk_CustomFields.png");

            // 13) Order list of the supplier (institutions only, enabled
            //     when an institution's contract is selected).
            if (AppSession.Instance.IsUserInRole(SectionType.ORDER, ActionType.View))
            {
                // The orders button starts disabled; ContractChanged enables it only for a
                // contract whose supplier is not a person.
                Grid.AddButton(data, ShowOrders, "Show Orders", "Contract.png");
                Grid.SetToolEnabled(ShowOrders, false);
            }
        }

        /// <summary>Adds one workflow shift button (text, tooltip, icon),
        /// skipping buttons another toolbar already created.</summary>
        private void AddShiftButton(ToolbarGroup toolbar, StateShiftVO shift)
        {
            // Returning here keeps one button per key when the same shift comes from more than one
            // query.
            var key = ShiftPrefix + shift.Key;
            if (Grid.Tool(key) is not null)
                return;

            // Caption lookup falls back from the prefixed key to the raw shift key and then to the
            // shift name; the shift is stored in Tag so OnTool can run it.
            toolbar.AddButton(key, SharedStringsHelper.Text(key, SharedStringsHelper.Text(shift.Key, shift.Name)),
                              shift.IconName, ToolbarDisplay.ImageAndText).Tag = shift;
        }

        #endregion

        #region Interface

        /// <summary>The shared grid/toolbar/counter aggregate.</summary>
        public ModuleGridCTRL Grid { get; }

        /// <summary>
        /// Builds the <see cref="ContractSearchVO"/> instead of the
        /// reactive filters when set.
        /// </summary>
        public Func<ContractSearchVO?>? LegacySearch { get; set; }
        /// <summary>
        /// Saved user filters: applying one loads its search into the panels, and any manual filter
        /// change clears the selection.
        /// </summary>
        public SavedFiltersModel SavedFilters { get; }
        public UserFilter Owners { get; }
        public DateRangeFilter SignatureDate { get; }
        public ChecklistFilter States { get; }
        public ChecklistFilter Types { get; }

        /// <summary>
        /// Empty until LoadDataAsync finishes, so a saved BUM chosen earlier cannot be matched by
        /// Load.
        /// </summary>
        private IReadOnlyList<BumOption> _bums = Array.Empty<BumOption>();

        /// <summary>
        /// The BUM (customer) options for the person-supplier filter: the
        /// distinct persons returned by the BUM search, filled off the UI
        /// thread.
        /// </summary>
        public IReadOnlyList<BumOption> Bums
        {
            get => _bums;
            private set => this.RaiseAndSetIfChanged(ref _bums, value);
        }

        /// <summary>
        /// Starts loading saved filters, builds the BUM options on a worker thread meanwhile, then
        /// waits for both.
        /// </summary>
        protected override async Task LoadDataAsync()
        {
            // Not awaited yet, so the saved-filter load overlaps the BUM query.
            var saved = SavedFilters.LoadAsync();
            // Persons are made distinct by id; IsPrintNameOverriden is set on each before its
            // PrintName is taken as the option text.
            Bums = await Task.Run(() => PersonBO.listBum().Cast<PersonVO>().DistinctBy(p => p.Id)
                                                .Select(p => { p.IsPrintNameOverriden = true; return new BumOption(p, p.PrintName); }).ToList());
            // Awaited last so a failure in either task surfaces from this method.
            await saved;
        }

        public ReactiveCommand<Unit, Unit> SearchCommand { get; }
        public ReactiveCommand<Unit, Unit> ResetCommand { get; }
        public ReactiveCommand<string, Unit> ResetFilterCommand { get; }

        /// <summary>A localized label without its trailing colon.</summary>
        private static string Label(string key, string fallback)
            => SharedStringsHelper.Text(key, fallback).Trim().TrimEnd(':').Trim();

        /// <summary>
        /// Trailing dots, spaces and ellipses are trimmed, e.g. "Run search..." becomes "Run
        /// search".
        /// </summary>
        public static string SearchText => dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdRunSearch
                                                 .TrimEnd('.', ' ', '…');
        public static string ResetText => SharedStringsHelper.Text("cmdReset", "Reset");

        /// <summary>
        /// Labels drop the trailing colon of the shared texts, e.g. "Person: " becomes "Person".
        /// </summary>
        public static string PersonLabel => Label("rbPerson", "Person");
        public static string InstitutionLabel => Label("rbInstitution", "Institution");
        public static string ContractNumberLabel => Label("lblContrNo", "Contract number");
        public static string BumLabel => Label("lblBUM", "BUM");
        public static string FirstNameLabel => Label("lblFName", "First Name");
        public static string LastNameLabel => Label("lblLName", "Last Name");
        public static string TitleLabel => Label("lblTitle", "Title");
        public static string InstitutionNameLabel => Label("lblInstName", "Name");
        public static string StreetLabel => Label("lblStreet", "Street");
        public static string CityLabel => Label("lblCity", "City");
        public static string CustomFieldsLabel => Label("grpCustomFields", "Custom fields");

        /// <summary>
        /// Inverted settings flags that let the panels show or hide the BUM and contract-number
        /// filters.
        /// </summary>
        public bool ShowBum => !_setting.HideBUM;
        public bool ShowContractNumber => !_setting.HideContractNumber;

        /// <summary>The contracts selected in the grid.</summary>
        public List<ContractVO> SelectedContracts => _list.SelectedContracts;

        /// <summary>
        /// Backing fields for the typed filter texts; set them only through SetText so the
        /// summaries update.
        /// </summary>
        private string? _personFirstName;
        private string? _personLastName;
        private string? _personTitle;
        private string? _institutionName;
        private string? _institutionStreet;
        private string? _institutionCity;

        /// <summary>Sets a typed filter text, raising the derived
        /// summaries and default flags.</summary>
        private void SetText(ref string? field, string? value,
                             [System.Runtime.CompilerServices.CallerMemberName] string? name = null)
        {
            // Plain string comparison: setting the same text raises nothing, but null and "" count
            // as different.
            if (field == value) return;
            field = value;
            // The name comes from the calling property, e.g. "PersonFirstName".
            this.RaisePropertyChanged(name);
            // All six summary and default flags are raised whatever field changed, since one
            // setter can flip any panel's summary.
            foreach (var derived in new[] { "PersonSummary", "InstitutionSummary", "NumberSummary",
                                            "IsPersonDefault", "IsInstitutionDefault", "IsNumberDefault" })
                this.RaisePropertyChanged(derived);
        }

        /// <summary>
        /// Each setter goes through SetText, so every change also raises the summaries and, outside
        /// _loading, clears the saved filter.
        /// </summary>
        public string? PersonFirstName { get => _personFirstName; set => SetText(ref _personFirstName, value); }
        public string? PersonLastName { get => _personLastName; set => SetText(ref _personLastName, value); }
        public string? PersonTitle { get => _personTitle; set => SetText(ref _personTitle, value); }
        public string? InstitutionName { get => _institutionName; set => SetText(ref _institutionName, value); }
        public string? InstitutionStreet { get => _institutionStreet; set => SetText(ref _institutionStreet, value); }
        public string? InstitutionCity { get => _institutionCity; set => SetText(ref _institutionCity, value); }
        /// <summary>
        /// The three parts of a contract number, copied to and from ContractNum[0..2] of the
        /// search.
        /// </summary>
        private string? _number0;
        private string? _number1;
        private string? _number2;

        public string? Number0 { get => _number0; set => SetText(ref _number0, value); }
        public string? Number1 { get => _number1; set => SetText(ref _number1, value); }
        public string? Number2 { get => _number2; set => SetText(ref _number2, value); }

        /// <summary>
        /// Drops null or whitespace-only values and joins the rest with single spaces; e.g. ("A",
        /// null, " ", "B") gives "A B", and all-blank input gives null.
        /// </summary>
        private static string? Join(params string?[] values)
        {
            var parts = values.Where(v => !string.IsNullOrWhiteSpace(v)).ToList();
            return parts.Count == 0 ? null : string.Join(" ", parts);
        }

        /// <summary>The person filter's trimmed typed text, or null.</summary>
        public string? PersonSummary => Join(PersonTitle, PersonFirstName, PersonLastName);
        /// <summary>
        /// Institution name, street and city joined the same way; null when all are blank.
        /// </summary>
        public string? InstitutionSummary => Join(InstitutionName, InstitutionStreet, InstitutionCity);

        /// <summary>The contract number parts joined by "/"; null with
        /// all parts blank.</summary>
        public string? NumberSummary => !string.IsNullOrWhiteSpace(Number0) || !string.IsNullOrWhiteSpace(Number1)
                                        || !string.IsNullOrWhiteSpace(Number2) ? $"{Number0}/{Number1}/{Number2}" : null;

        /// <summary>True when the typed filter is off.</summary>
        public bool IsPersonDefault => PersonSummary is null;
        public bool IsInstitutionDefault => InstitutionSummary is null;
        /// <summary>
        /// NumberSummary keeps empty slots, e.g. only Number1 = "5" gives "/5/", and is null only
        /// when all three parts are blank, which makes IsNumberDefault true.
        /// </summary>
        public bool IsNumberDefault => NumberSummary is null;

        /// <summary>
        /// Derived from the runtime type of _supplier; because _supplier is a plain field,
        /// ShowSupplier raises both properties itself.
        /// </summary>
        public bool IsPersonFixed => _supplier is PersonVO;
        public bool IsInstitutionFixed => _supplier is InstitutionVO;

        /// <summary>
        /// Backing field of the BUM filter; null means no BUM filter.
        /// </summary>
        private BumOption? _selectedBum;

        /// <summary>The selected BUM customer option, or null = no BUM
        /// filter.</summary>
        public BumOption? SelectedBum
        {
            get => _selectedBum;
            set
            {
                // IsBumDefault is raised on every set, even when the value did not change.
                this.RaiseAndSetIfChanged(ref _selectedBum, value);
                this.RaisePropertyChanged(nameof(IsBumDefault));
            }
        }

        /// <summary>
        /// Also true when an option is selected but carries no person.
        /// </summary>
        public bool IsBumDefault => SelectedBum?.Person is null;

        /// <summary>The custom fields eligible for a condition.</summary>
        public IReadOnlyList<CoFieldVO> CustomFields { get; }

        /// <summary>The custom field conditions (combined with AND).</summary>
        public ObservableCollection<CustomFieldCondition> Conditions { get; } = new();

        /// <summary>
        /// Backing field of the field picker; AddConditionCommand's can-execute state follows it.
        /// </summary>
        private CoFieldVO? _newConditionField;

        /// <summary>The field picked in the condition editor, or null.</summary>
        public CoFieldVO? NewConditionField
        {
            get => _newConditionField;
            set => this.RaiseAndSetIfChanged(ref _newConditionField, value);
        }

        /// <summary>
        /// Executable only while NewConditionField is not null.
        /// </summary>
        public ReactiveCommand<Unit, Unit> AddConditionCommand { get; }
        public ReactiveCommand<CustomFieldCondition, Unit> RemoveConditionCommand { get; }

        private void AddCondition()
        {
            // New conditions start as "=" with an empty value; the null-forgiving operator leans
            // on the command's gate, which only allows execution with a field chosen.
            Conditions.Add(new CustomFieldCondition(new CoFieldValueCondition("=", "", NewConditionField!)));
            // Clearing the picker disables the add command again until another field is chosen.
            NewConditionField = null;
            // Needed because collection changes do not reach the clearing subscription.
            SavedFilters.Clear(); // the quick search no longer matches the filter
        }

        /// <summary>The classic reset button: everything back to the
        /// search defaults.</summary>
        private void ResetConditions()
        {
            // Guards the whole reset so none of the following changes deselects the saved filter.
            _loading++;
            try
            {
                // With a fixed supplier its own text fields survive the reset.
                if (!IsPersonFixed)
                    PersonFirstName = PersonLastName = PersonTitle = null;
                if (!IsInstitutionFixed)
                    InstitutionName = InstitutionStreet = InstitutionCity = null;
                Number0 = Number1 = Number2 = null;
                SelectedBum = null;
                Owners.Reset();
                // The current user is preselected as submitter only when the user lacks the
                // show-all-users right, the setting does not forbid it, and no supplier is fixed.
                if (!AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.SHOW_ALL_USERS)
                    && !_service.GetSetting().DoNotPreselectCurrentUserAsSearchUser
                    && _supplier is null)
                    Owners.SetUsers(new[] { AppSession.Instance.DataOwnerUser.Values });
                SignatureDate.Reset();
                // Restricted to the current year when the setting is on and either no supplier is
                // fixed or the per-supplier setting also allows it.
                if (_service.GetSetting().FilterSignatureDateByCurrentYear
                    && (_supplier is null || _service.GetSetting().FilterSignatureDateByCurrentYearBySingleRefBE))
                    SignatureDate.SetCurrentYear();
                States.Reset();
                Types.Reset();
                Conditions.Clear();
            }
            finally
            {
                // Decremented in finally so an exception cannot leave _loading above zero and
                // silence the clearing subscription.
                _loading--;
            }
        }

        /// <summary>Clears one search panel's filter.</summary>
        private void ResetFilter(string? key)
        {
            // Clears one panel under the _loading guard; an unknown or null key changes nothing,
            // but the saved filter is still cleared.
            _loading++;
            try
            {
                switch (key)
                {
                    case "Person":
                        PersonFirstName = PersonLastName = PersonTitle = null;
                        break;
                    case "Institution":
                        InstitutionName = InstitutionStreet = InstitutionCity = null;
                        break;
                    case "Number":
                        Number0 = Number1 = Number2 = null;
                        break;
                    case "CustomFields":
                        Conditions.Clear();
                        break;
                    case "Bum":
                        SelectedBum = null;
                        break;
                }
            }
            finally
            {
                _loading--;
            }
            // Done explicitly after the guard is released, because the subscription ignored the
            // changes made while _loading was raised.
            SavedFilters.Clear(); // the quick search no longer matches the filter
        }

        /// <summary>Loads a <see cref="ContractSearchVO"/> into the panels
        /// (restoring a saved user filter); fields without a matching
        /// target stay cleared.</summary>
        private void Load(ContractSearchVO? search)
        {
            // Defaults come first so any field the search leaves out ends at its reset value; a
            // null search therefore means a plain reset.
            ResetConditions();
            if (search is null)
                return;

            _loading++;
            try
            {
                // With a fixed supplier the typed supplier fields keep its values instead of the
                // saved ones.
                if (_supplier is null)
                {
                    PersonFirstName = search.PersonSearch_FirstName;
                    PersonLastName = search.PersonSearch_LastName;
                    PersonTitle = search.PersonSearch_Title;
                    InstitutionName = search.InstitutionSearch_InstitutionName;
                    InstitutionStreet = search.InstitutionSearch_AddressLine1;
                    InstitutionCity = search.InstitutionSearch_AddressCity;
                }
                // The search is expected to carry three contract-number parts.
                Number0 = search.ContractNum[0];
                Number1 = search.ContractNum[1];
                Number2 = search.ContractNum[2];
                // The BUM is matched by person id against the loaded options; if the options are
                // not loaded yet or the person is missing, no BUM is selected.
                SelectedBum = search.Bu is null
                                  ? null
                                  : Bums.FirstOrDefault(b => b.Person?.Id == search.Bu.Id);
                // These overwrite the reset defaults, including the current-user preselection and
                // the current-year date range.
                Owners.SetUsers(search.Owners);
                Owners.SetOrgUnits(search.SelectedOrgUnits);
                SignatureDate.Set(search.SignedFrom, search.SignedTo);
                // Null lists count as empty and entries that are not TypeVO are skipped.
                States.SetChecked((search.States ?? new System.Collections.ArrayList()).OfType<TypeVO>(), s => s.Id);
                Types.SetChecked((search.Types ?? new System.Collections.ArrayList()).OfType<TypeVO>(), t => t.Id);
                // Conditions whose field is not among the known custom fields are dropped;
                // GetOperator turns the stored compare type back into the relation text
                // BuildSearch started from.
                foreach (var condition in search.CoFieldConditions ?? new List<welvolor.dalnetix.Core.Values.QueryBuilder.ColumnCondition>())
                {
                    var field = COFieldSL.Instance.List.FirstOrDefault(f => f.Id == condition.ReferenceId);
                    if (field is not null)
                        Conditions.Add(new CustomFieldCondition(new CoFieldValueCondition(
                                           welvolor.dalnetix.Core.Values.QueryBuilder.ColumnCondition.GetOperator(condition.CompareType),
                                           condition.Value, field)));
                }
            }
            finally
            {
                // Restores the counter even when loading a saved filter throws.
                _loading--;
            }
        }

        /// <summary>
        /// Turns the panel state into the query object used by Search and by saved filters.
        /// </summary>
        private ContractSearchVO BuildSearch()
        {
            // A replacement search overrides the reactive model's query
            // wholesale.
            if (LegacySearch is not null)
                return LegacySearch()!;

            // Blank text fields are sent as empty strings, never as null.
            var search = new ContractSearchVO
                         {
                             PersonSearch_FirstName = PersonFirstName ?? "",
                             PersonSearch_LastName = PersonLastName ?? "",
                             PersonSearch_Title = PersonTitle ?? "",
                             InstitutionSearch_InstitutionName = InstitutionName ?? "",
                             InstitutionSearch_AddressLine1 = InstitutionStreet ?? "",
                             InstitutionSearch_AddressCity = InstitutionCity ?? "",
                             Bu = SelectedBum?.Person,
                         };
            // No selection matches every allowed submitter; the selected
            // users are taken distinct by id.
            search.Owners = Owners.IsEmpty
                               ? Owners.AllowedUsers
                               : Owners.Users.DistinctBy(u => u.Id)
                                       .Select(u => u.Clone())
                                       .ToList();
            // Org units always come from the submitter filter, whether or not users are selected.
            search.SelectedOrgUnits = Owners.OrgUnits;
            search.SignedFrom = SignatureDate.From;
            search.SignedTo = SignatureDate.To;
            // The searching user is the data owner user, not necessarily the logged-in one.
            search.UserId = AppSession.Instance.DataOwnerUser.Values.Id;

            // All custom-field conditions must match together.
            search.AndFieldsCondition = true;
            // One column condition per panel condition, carrying the field's id and data type,
            // with the relation mapped to a compare type.
            search.CoFieldConditions = Conditions.Select(c => new welvolor.dalnetix.Core.Values.QueryBuilder.ColumnCondition
                                                             {
                                                                 // Multi-value conditions target the label rows
                                                                 ColumnName = c.IsMultiValue ? "LABEL" : "VALUE",
                                                                 CompareType = welvolor.dalnetix.Core.Values.QueryBuilder.ColumnCondition.GetOperator(c.Relation),
                                                                 DataType = c.Condition.CFValue.COField.Type,
                                                                 ReferenceId = c.Condition.CFValue.COField.Id,
                                                                 Value = c.Value,
                                                             })
                                         .ToList();

            // Blank number parts become empty strings.
            search.ContractNum[0] = Number0 ?? "";
            search.ContractNum[1] = Number1 ?? "";
            search.ContractNum[2] = Number2 ?? "";

            // Nothing ticked means every state the user has rights for, ordered by SortNo and
            // resolved through CoStateTypeSL with unresolved ids dropped, rather than no states at
            // all.
            search.States = States.IsEmpty
                                ? new System.Collections.ArrayList(AppSession.Instance.StateMachine.StateRights.Keys
                                                                           .OrderBy(s => s.SortNo)
                                                                           .Select(s => CoStateTypeSL.Instance.getItemById(s.Id))
                                                                           .Where(s => s is not null).ToArray())
                                : new System.Collections.ArrayList(States.GetChecked<TypeVO>());
            // Likewise, no ticked type means every type available to the data owner user.
            search.Types = Types.IsEmpty
                               ? new System.Collections.ArrayList(CoTypeInGroupBO.ListForUser(AppSession.Instance.DataOwnerUser.Values, false))
                               : new System.Collections.ArrayList(Types.GetChecked<TypeVO>());
            // The same object feeds the grid search and a saved filter's stored search.
            return search;
        }

        /// <summary>
        /// Fixes the page to one supplier (person or institution): its
        /// filter fields and the caption follow it, then the search runs.
        /// </summary>
        public void ShowSupplier(IValueObject supplier)
        {
            // Set before the guard so the fixed flags and later resets already see the supplier.
            _supplier = supplier;
            _loading++;
            try
            {
                if (supplier is PersonVO person)
                {
                    // The supplier is loaded before its fields are read; only person or
                    // institution suppliers fill fields and caption, any other supplier only
                    // resets the submitter and date filters.
                    new PersonBO(person).ensureLoaded(false, false, false);
                    PersonFirstName = person.FirstName;
                    PersonLastName = person.LastName;
                    PersonTitle = person.TitleBefore;
                    Caption = $"{person.DisplayName} - {SharedStringsHelper.Text("ContractList_frmCaption", "Contracts")}";
                }
                else if (supplier is InstitutionVO institution)
                {
                    new InstitutionBO(institution).ensureLoaded();
                    InstitutionName = institution.DisplayName;
                    InstitutionStreet = institution.Address.AddressLine1;
                    InstitutionCity = institution.Address.City;
                    Caption = $"{institution.DisplayName} - {SharedStringsHelper.Text("ContractList_frmCaption", "Contracts")}";
                }
                // Numbers, BUM, states, types and conditions keep their current values; only the
                // submitter and date filters return to their unfixed state.
                Owners.Reset(); // the supplier show resets the submitter filter
                SignatureDate.Reset();
                // Unlike ResetConditions, the current-year range here needs both settings on.
                if (_service.GetSetting().FilterSignatureDateByCurrentYear
                    && _service.GetSetting().FilterSignatureDateByCurrentYearBySingleRefBE)
                    SignatureDate.SetCurrentYear();
            }
            finally
            {
                _loading--;
            }
            // Raised after the guard so panels bound to these flags update once the fields are
            // set.
            this.RaisePropertyChanged(nameof(IsPersonFixed));
            this.RaisePropertyChanged(nameof(IsInstitutionFixed));
            // Searches right away with the supplier passed to ContractBO.search.
            Search(false);
        }

        #endregion

        /// <summary>
        /// Runs the search: the panel filters, the date dependent
        /// currencies and the grid fill; with <paramref name="amountsOnly"/>
        /// the found data set is returned instead of filling the grid.
        /// </summary>
        public DataSet? Search(bool amountsOnly)
        {
            // Stays an empty DataSet unless an amounts-only search succeeds.
            var result = new DataSet();
            _date = DateTime.Today;
            // The busy indicator is paired with the HideBusy call in finally, so it is hidden on
            // every path.
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
            try
            {
                // Currencies are fetched for today and handed to the list before any fill so its
                // amount columns use them.
                _priCur = CurrencyBO.getPrimaryCurrencyForDate(_date);
                _secCur = CurrencyBO.getSecondaryCurrencyForDate(_date);
                _list.PriCur = _priCur;
                _list.SecCur = _secCur;
                // With LegacySearch set, its result replaces the panel query, including the text
                // fields copied below.
                var search = BuildSearch();
                // Person and institution criteria are passed to ContractBO.search as separate
                // search objects, copied from the built search.
                var personSearch = new PersonSearchWinClientVO
                                   {
                                       FirstName = search.PersonSearch_FirstName,
                                       LastName = search.PersonSearch_LastName,
                                       Title = search.PersonSearch_Title,
                                   };
                var instSearch = new InstitutionSearchWinClientVO
                                 {
                                     InstitutionName = search.InstitutionSearch_InstitutionName,
                                     AddressLine1 = search.InstitutionSearch_AddressLine1,
                                     City = search.InstitutionSearch_AddressCity,
                                 };
                try
                {
                    // The current column configuration decides which contract, custom-field,
                    // state, cost-centre, parent, person and dynamic-field columns are requested.
                    var searchConfig = new SearchConfigBO(_configToolbar.CurrentConfig);
                    var data = ContractBO.search(personSearch,
                                                 instSearch,
                                                 search,
                                                 _supplier,
                                                 amountsOnly,
                                                 searchConfig.getContractColumnList(),
                                                 searchConfig.getCoFieldsColumnList(),
                                                 _date,
                                                 searchConfig.getCoStatesColumnList(),
                                                 searchConfig.getCoCostCentersColumnList(),
                                                 _setting.ParentContractDisplayNameQuery,
                                                 searchConfig.getCoFieldsParentColumnList(),
                                                 searchConfig.getPersonfromDatabaseColumnList(),
                                                 searchConfig.getDynFldColumnList(),
                                                 AppSession.Instance.FilterByTag);
                    // An amounts-only search hands its data to the caller and leaves the grid as
                    // it was.
                    if (amountsOnly)
                        result = data;
                    else
                        _list.FillSearchedContractsValues(data, _configToolbar.CurrentConfig);
                }
                catch (InvalidArgumentException ex)
                {
                    // A too-long argument is reported with its parameter name as both the text key
                    // and the title, and the counter below is still refreshed.
                    AppMessageBox.Show(SharedStringsHelper.Text(ex.ParamName, "Argument too long!"), ex.ParamName);
                }

                // Runs only when no other exception occurred.
                _list.GridCounter.RefreshLabels();
            }
            catch (Exception ex)
            {
                // Any other failure is logged and shown; the busy indicator and picture are still
                // removed in finally.
                Log.Error(ex, "The search of the contracts failed");
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                // Hides the placeholder picture shown at construction, whatever the outcome.
                Grid.HidePicture();
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }

            // Callers reading the result get an empty DataSet, not null, after a failure or a grid
            // search.
            return result;
        }

        #region Selection handling

        /// <summary>The selected contract as a loaded business object
        /// (null without selection).</summary>
        private ContractBO? CurrentContract()
        {
            // Builds and loads a fresh business object on each call, so every handler using it
            // reloads the contract.
            var vo = _list.getCurrentContract(false);
            if (vo is null)
                return null;

            var contract = new ContractBO(vo);
            contract.ensureLoaded();
            return contract;
        }

        /// <summary>Reacts to a contract selection change: person and
        /// institution dependent tools follow the selected supplier.</summary>
        private void ContractChanged()
        {
            // Without a selection the tools keep the state the previous selection left.
            if (CurrentContract() is not { } contract)
                return;

            // Any supplier that is not a person gets the institution captions.
            var person = contract.Values.BeSupplier is PersonVO;
            ApplySupplierKind(person);
            // The orders tool applies to institutions only.
            Grid.SetToolEnabled(ShowOrders, !person);
            // Enabled only after a contract with a loaded supplier is found.
            EnableSupplierTools(true);
        }

        /// <summary>Toggles the person/institution dependent captions and
        /// icons of the affected toolbar buttons.</summary>
        private void ApplySupplierKind(bool isPerson)
        {
            // Tools that were never added (hidden or not allowed) are skipped.
            void Set(string key, string captionKey, string caption, string image)
            {
                if (Grid.Tool(key) is not { } tool)
                    return;
                tool.Caption = SharedStringsHelper.Text(captionKey, caption);
                tool.ImageName = image;
            }

            if (isPerson)
            {
                Set(PersInstDetail, "tbMain_PersonDetail", "Person Detail", "User.png");
                Set(UpdateRequest, "tbmModuleLinks_UpdateRequestPerson", "Person Update Request", "User_updateRequest.png");
                Set(ShowDynFields, "tbmModuleLinks_PersonProfiles", "Person profiles", "User_profil.png");
            }
            else
            {
                Set(PersInstDetail, "tbMain_InstDetail", "Institution Detail", "Institution.png");
                Set(UpdateRequest, "tbmModuleLinks_UpdateRequestInstitution", "Institution Update Request", "Institution_updateRequest.png");
                Set(ShowDynFields, "tbmModuleLinks_InstitutionProfiles", "Institution profiles", "Institution_profil.png");
            }
        }

        /// <summary>The supplier tools need a selected contract.</summary>
        private void EnableSupplierTools(bool enable)
        {
            // Some of these tools may be absent because of rights or the hidden list.
            foreach (var key in new[] { PersInstDetail, TMDetail, UpdateRequest, ShowDynFields })
                Grid.SetToolEnabled(key, enable);
        }

        #endregion

        #region Logic

        /// <summary>
        /// Any exception from a handler is caught here and shown, so a failed action does not
        /// escape the click event.
        /// </summary>
        private void OnTool(string key)
        {
            try
            {
                switch (key)
                {
                    case ShowContractDetail:
                        _list.ShowCurrentContract();
                        break;
                    case Clone:
                        // Clones the current contract without a shift.
                        _list.CloneContract(null, false);
                        break;
                    case ExportGrid:
                        _list.ExportGridToExcel();
                        break;
                    case ExportReport:
                        // Runs only when the year combo exists and holds an int; the amounts come
                        // from a fresh Search(true) with the current filters.
                        if (Grid.Tool(ReportYearCombo)?.SelectedValue is int year)
                        {
                            var amounts = Search(true);
                            new ContractReportExport(_priCur!, _secCur!, _date, _service, _configToolbar.CurrentConfig).Export(amounts, year);
                        }
                        break;
                    case Refresh:
                        Search(false);
                        break;
                    case PersInstDetail:
                        ShowSupplierDetail();
                        break;
                    case TMDetail:
                        ShowTMDetail();
                        break;
                    case UpdateRequest:
                        ShowUpdateRequest();
                        break;
                    case ShowDynFields:
                        ShowProfiles();
                        break;
                    case SwitchStates:
                        SwitchStateMulti();
                        break;
                    case ExportToAccountant:
                        ExportContractsToAccountant();
                        break;
                    case CustomFieldBulkChange:
                        ChangeCustomFields();
                        break;
                    // When the current supplier is not an institution this case does not match,
                    // and the default branch ignores the key because it lacks the shift prefix.
                    case ShowOrders when CurrentContract()?.Values.BeSupplier is InstitutionVO institution:
                        var instBO = new InstitutionBO(institution);
                        instBO.ensureLoaded();
                        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TransferOrderListFRM, false, instBO.Values);
                        break;
                    default:
                        // Shift buttons are identified by prefix and the StateShiftVO stored in
                        // their Tag; other unknown keys do nothing.
                        if (key.StartsWith(ShiftPrefix) && Grid.Tool(key)?.Tag is StateShiftVO shift)
                            ExecuteShift(shift);
                        break;
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>Shows the selected contract's person or institution
        /// detail page.</summary>
        private void ShowSupplierDetail()
        {
            // Nothing opens when no contract is selected or its supplier is of another type.
            switch (CurrentContract()?.Values.BeSupplier)
            {
                case PersonVO person:
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, person);
                    break;
                case InstitutionVO institution:
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, institution);
                    break;
            }
        }

        /// <summary>Shows the selected supplier's TM details page.</summary>
        private void ShowTMDetail()
        {
            // Both supplier kinds open the same form, with the supplier passed as argument.
            switch (CurrentContract()?.Values.BeSupplier)
            {
                case PersonVO person:
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TMDetailFRM, person);
                    break;
                case InstitutionVO institution:
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TMDetailFRM, institution);
                    break;
            }
        }

        /// <summary>Shows the profile dynamic fields page of the selected
        /// contract's supplier.</summary>
        private void ShowProfiles()
        {
            // The supplier is loaded before its business object is passed to the dynamic-fields
            // form.
            switch (CurrentContract()?.Values.BeSupplier)
            {
                case PersonVO person:
                    var personBO = new PersonBO(person);
                    personBO.ensureLoaded(false, false, false);
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, personBO);
                    break;
                case InstitutionVO institution:
                    var instBO = new InstitutionBO(institution);
                    instBO.ensureLoaded();
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, instBO);
                    break;
            }
        }

        /// <summary>Opens the update request page for the selected
        /// contract's supplier with its update actions; a person's first
        /// workplace is preselected.</summary>
        private void ShowUpdateRequest()
        {
            switch (CurrentContract()?.Values.BeSupplier)
            {
                case PersonVO person:
                    var personBO = new PersonBO(person);
                    // The first workplace returned is preselected when the person has any;
                    // otherwise the person goes without one.
                    var workplaces = personBO.ListAllWorkplaces(false);
                    if (workplaces is { Count: > 0 })
                        personBO.Workplace = new WorkplaceBO(workplaces[0]);
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.UpdateRequestTypeSelectorFRM, new List<PersonBO> { personBO }, new List<UpdateRequestVO.UpdateRequestAction>
                                                                                                               {
                                                                                                                   UpdateRequestVO.UpdateRequestAction.ModifyPersonParametres,
                                                                                                                   UpdateRequestVO.UpdateRequestAction.PersonFunction,
                                                                                                                   UpdateRequestVO.UpdateRequestAction.ChangeWorkplace,
                                                                                                                   UpdateRequestVO.UpdateRequestAction.PersonDynFlds,
                                                                                                               });
                    break;
                case InstitutionVO institution:
                    // Institutions get their own set of update actions and no workplace step.
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.UpdateRequestTypeSelectorFRM, new List<InstitutionBO> { new InstitutionBO(institution) }, new List<UpdateRequestVO.UpdateRequestAction>
                                                                                                                     {
                                                                                                                         UpdateRequestVO.UpdateRequestAction.ModifyInstitutionParametres,
                                                                                                                         UpdateRequestVO.UpdateRequestAction.InstitutionChamberLegalStatus,
                                                                                                                         UpdateRequestVO.UpdateRequestAction.InstitutionLegalCommitteeData,
                                                                                                                         UpdateRequestVO.UpdateRequestAction.InstitutionRelatedPersons,
                                                                                                                         UpdateRequestVO.UpdateRequestAction.InstitutionBankMap,
                                                                                                                         UpdateRequestVO.UpdateRequestAction.InstitutionDynFlds,
                                                                                                                         UpdateRequestVO.UpdateRequestAction.InstitutionEmailAddress,
                                                                                                                     });
                    break;
            }
        }

        /// <summary>Opens the bulk state change page with the selected
        /// contracts' ids and the page's current visible columns/data.</summary>
        private void SwitchStateMulti()
        {
            // An empty selection returns silently.
            var selected = SelectedContracts;
            if (selected is null || selected.Count == 0)
                return;

            // The form receives the selected ids plus the grid's visible columns and its
            // DataSource cast to DataSet.
            var parameters = new ContractMultiChangeStateViewModel()
                             {
                                 PassedIds = selected.Select(c => c.Id).ToList(),
                                 PassedColumns = _list.GrdData.GetVisibleColumns(),
                                 PassedDataSet = (DataSet)_list.GrdData.DataSource,
                             };
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ChangeMultiStatesFRM, parameters);
        }

        /// <summary>Opens the multi-contract custom field change page.</summary>
        private void ChangeCustomFields()
        {
            // Unlike SwitchStateMulti, an empty selection here shows an error message.
            var ids = SelectedContracts;
            if (ids is null || ids.Count == 0)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msgNoContractsSelected", "You have to select some contracts first."), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Passes the same ids, visible columns and data set as the state switch form, as
            // separate arguments.
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.CustomFieldMultiChangeFRM, ids.Select(c => c.Id).ToList(), _list.GrdData.GetVisibleColumns(), (DataSet)_list.GrdData.DataSource);
        }

        /// <summary>The exporter's own failed-export text.</summary>
        private static string ExportFailedText => SharedStringsHelper.Text("msgExportFailed", "System is unable to export selected items.");

        /// <summary>Exports the selected contracts through the configured
        /// accountant exporter type.</summary>
        private void ExportContractsToAccountant()
        {
            // Exports the selected contracts with an exporter type named in the settings,
            // reporting the file or the failure.
            var selected = SelectedContracts;
            if (selected is null || selected.Count == 0) return;
            try
            {
                // An empty type name throws so the catch below reports a failed export.
                var exporterType = _service.GetSetting().AccountantExporterType;
                if (string.IsNullOrEmpty(exporterType))
                    throw new Exception("Exporter type is not initialized.");
                // The type is resolved by name ignoring case and throws if not found; an instance
                // that is not IExport<ContractVO> becomes null and the Export call below then
                // throws into the same catch.
                var exporter = Activator.CreateInstance(Type.GetType(exporterType, true, true)!) as welvolor.dalnetix.Exporter.IExport<ContractVO>;

                // The exporter needs the owners' cost centers loaded.
                foreach (var contractVO in selected)
                {
                    // Each selected contract is looked up and its owner's cost centres loaded
                    // before the exporter runs.
                    var contract = new ContractBO(contractVO);
                    contract.find();
                    new UserBO(contract.Values.Owner).EnsureCostCenterLoaded();
                }

                // The exporter receives the selected value objects as they are.
                var file = exporter!.Export(selected, out var failedToExport);
                // An empty file name counts as a failed export and ends here with a warning.
                if (string.IsNullOrEmpty(file))
                {
                    AppMessageBox.Show(ExportFailedText, "Export", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Partial failures only add a warning; the success message with the file still
                // follows.
                if (failedToExport is not null && failedToExport.Any())
                {
                    AppMessageBox.Show(SharedStringsHelper.Text("msgExportFailedItems", "Some selected items cannot be exported."), "Export",
                                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                AppMessageBox.Show(string.Format(SharedStringsHelper.Text("msgExportTo", "Exported to: {0}"), file), "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Any exception shows the generic failure text and then the error details.
                AppMessageBox.Show(ExportFailedText, "Export", MessageBoxButtons.OK, MessageBoxIcon.Error);
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>Executes the actions of a workflow shift button.</summary>
        private void ExecuteShift(StateShiftVO shift)
        {
            // Actions run in order, e.g. "CREATE_NEW|IMPORT_FROM_ACCOUNT" creates first and then
            // imports; unknown actions are ignored.
            foreach (var action in shift.ShiftActionKey.Split('|'))
            {
                // Only the import can stop the remaining actions, by returning false.
                var proceed = true;
                switch (action)
                {
                    case "CREATE_NEW":
                        CreateContract(shift);
                        break;
                    case "IMPORT_FROM_ACCOUNT":
                        proceed = ImportPayments(shift);
                        break;
                    case "CLONEBYRIGHTS":
                        _list.CloneContract(shift, true);
                        break;
                }
                if (!proceed)
                    break;
            }
        }

        /// <summary>Opens the contract page for a new contract of the
        /// shift: as a dialog for the fixed supplier, the standalone form
        /// otherwise.</summary>
        private void CreateContract(StateShiftVO shift)
        {
            // With a fixed supplier the contract form is requested through GuiRequestor for that
            // supplier and shown as a dialog.
            if (_supplier is not null)
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Finance_Contract_ContractFRM, _supplier, shift, new Dictionary<string, object?> { ["ShowAsDialog"] = true });
                return;
            }
            // Without a supplier a new contract form is built for the shift; it is shown modally
            // only if its construction did not already set Abort.
            var form = new ContractFRM((ContractVO?)null, shift);
            if (form.DialogResult != DialogResult.Abort)
                form.ShowDialog(Owner);
        }

        // Changes the state of the contracts listed in an Excel file
        // ("VS" contract number, value date).
        private static bool ImportPayments(StateShiftVO shift)
        {
            // Changes the state of the contracts listed in the returned data set, row by row, and
            // returns whether later shift actions may run.
            try
            {
                var data = CommonGuiServices.DataSetFromExcel();
                // A cancelled or empty import yields null and stops the remaining shift actions.
                if (data is null)
                    return false;
                // State changes and saves are made as the logged-in user, not the data owner user.
                var user = (UserVO)AppSession.Instance.CurrentUser.ValuesVO;
                foreach (DataRow row in data.Rows)
                {
                    var contract = new ContractBO();
                    // Rows without a "VS" value or whose number matches no contract are skipped.
                    if (row["VS"] is not null && !Convert.IsDBNull(row["VS"]) && contract.findByNumber(row["VS"].ToString()))
                    {
                        contract.ensureLoaded();
                        // Only contracts currently in the shift's start state change; each is
                        // saved at once, so an exception in a later row leaves earlier rows saved
                        // and returns false.
                        if (contract.Values.State.Id.Equals(shift.StateFrom!.Id))
                        {
                            contract.changeState(shift.StateTo!, user, (DateTime)row["Dat#valuty"]);
                            contract.save(user, AppSession.Instance.IsImpersonating);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Releases the filter subscription so saved-filter clearing stops with the page.
        /// </summary>
        public override void Dispose()
        {
            _subscriptions.Dispose();
        }

        /// <summary>
        /// Used by Search to log failed searches under this page's context.
        /// </summary>
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<ContractListPage>();
    }
}
