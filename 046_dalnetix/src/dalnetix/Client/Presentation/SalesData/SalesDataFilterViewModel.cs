/*
 * Holds the state of an embeddable sales filter panel and converts it to a SalesDataSearchDto and
 * back. LoadAsync fetches settings, trees, periods, plans, team lists, target groups and saved
 * filters from the injected backend on a worker thread. It then fills the child CheckTreeViewModel
 * and PeriodFilterViewModel instances, with the _applying flag set so that the team and
 * target-group subscriptions skip the bulk writes. Constructor subscriptions keep the badge
 * summaries current, swap period granularities when the discount switch flips, and ask the host
 * through interactions before team-driven defaults, overwrites or deletes. ToSearchDto reads the
 * panel into a dto, Apply writes one back, and a saved filter is a named dto passed through both.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using welvolor.dalnetix.Shared;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;
using ReactiveUI;

namespace dalnetix.Client.Presentation.SalesData
{
    /// <summary>
    /// The embeddable sales filter panel. Counterpart of the legacy WinForms
    /// <c>FrSalesDataFilter</c> (the embedded form, not the standalone one):
    /// the panel body plus the Search / Reset actions.
    ///
    /// It is intentionally client-agnostic: every piece of data is
    /// fetched through the backend exactly as the WinForms filter did, and the
    /// composed <see cref="SalesDataSearchDto"/> is the artefact the hosting
    /// screen forwards to the sales-data backend (or, in the desktop, to the
    /// existing tile). This module creates no service clients of its own.
    /// </summary>
    public sealed class SalesDataFilterViewModel : BaseViewModel
    {
        /// <summary>
        /// The only source of data and persistence: every fetch, save, delete and count goes
        /// through it, and it also keeps the remembered target group id that LoadAsync reads and
        /// the target-group subscription writes.
        /// </summary>
        private readonly ISalesDataFilterBackend _backend;

        // Radio selection is wired via SelectedPlan rather than back-referenced
        // Plan.IsSelected: SelectedPlan is the single source of truth for the choice.
        private string _fullText;
        private PlanOption _selectedPlan;

        private bool _showDiscount;
        /// <summary>
        /// True while LoadAsync, ResetAll or Apply rewrite properties in bulk. The team and
        /// target-group subscriptions check it when a change arrives, so a bulk write neither asks
        /// the host about team defaults nor stores or recounts a target group.
        /// </summary>
        private bool _applying;
        private bool _showZeroSales;
        private bool _negativeSalesOnly;
        private bool _mergeReplacedPharmacies;
        private TeamFilterMode _teamMode;
        private TeamItem _selectedOrgUnit;
        private TeamItem _selectedRepresentative;
        /// <summary>
        /// The last answer that had DontAskAgain set; once stored, OnTeamChangedAsync reuses it
        /// instead of asking the host, for the lifetime of this view model.
        /// </summary>
        private TeamUpdateChoice _rememberedTeamUpdate;
        private TargetGroupItem _selectedTargetGroup;
        private bool _onlyTopClients;
        private int? _topClientsCount;
        /// <summary>
        /// Starts as an empty settings object so the visibility properties can be read before
        /// LoadAsync replaces it.
        /// </summary>
        private SalesDataFilterSettings _settings = new SalesDataFilterSettings();
        private IReadOnlyList<Guid> _defaultInstitutionTypes = Array.Empty<Guid>();
        private SavedFilter _selectedSavedFilter;
        private string _newFilterName;
        private string _saveFilterError;
        private bool _isLoaded;

        /// <summary>
        /// The optional today delegate goes unchanged to the period view model. The constructor
        /// only wires commands and subscriptions; nothing is fetched until LoadAsync is called.
        /// </summary>
        public SalesDataFilterViewModel(ISalesDataFilterBackend backend, Func<DateTime> today = null)
        {
            _backend = backend;
            Period = new PeriodFilterViewModel(today);

            // The body is empty, so executing it runs no logic here; the filter itself is read
            // through ToSearchDto.
            SearchCommand = ReactiveCommand.Create(() => { });
            ResetAllCommand = ReactiveCommand.Create(ResetAll);
            // Takes a section key string; ResetFilter lists the keys it understands.
            ResetFilterCommand = ReactiveCommand.Create<string>(ResetFilter);
            ClearTeamCommand = ReactiveCommand.Create(() => { TeamMode = TeamFilterMode.None; });
            ApplySavedFilterCommand = ReactiveCommand.Create<SavedFilter>(ApplySavedFilter);
            // Can execute only while NewFilterName contains a non-whitespace character;
            // SaveFilterAsync trims and checks again anyway.
            SaveFilterCommand = ReactiveCommand.CreateFromTask(
                SaveFilterAsync,
                this.WhenAnyValue(vm => vm.NewFilterName).Select(name => !string.IsNullOrWhiteSpace(name)));
            // Has no can-execute condition; DeleteSavedFilterAsync itself ignores null and general
            // filters.
            DeleteSavedFilterCommand = ReactiveCommand.CreateFromTask<SavedFilter>(DeleteSavedFilterAsync);

            // Keeps the "filters applied" badges in sync whenever a filter changes.
            Observable.Merge(
                    Period.SelectionChanged,
                    Districts.SelectionChanged,
                    Products.SelectionChanged,
                    Distributors.SelectionChanged,
                    InstitutionTypes.SelectionChanged,
                    TransferOrderStates.SelectionChanged)
                .Subscribe(_ => RaiseSummaries());

            // Discount switches the available period granularities.
            this.WhenAnyValue(vm => vm.ShowDiscount)
                .Skip(1)
                .Subscribe(_ =>
                {
                    // Skip(1) above drops the value WhenAnyValue emits on subscription, so only
                    // real changes reach here. UpdatePeriodTypes does nothing until IsLoaded, so
                    // the ShowDiscount assignment inside LoadAsync does not reload the types;
                    // Period.Load receives them directly.
                    UpdatePeriodTypes();
                    RaiseSummaries();
                });

            // Changing the mode or the selected team part refreshes the geography/
            // product defaults ("update filters").
            // Changes made while a filter is being applied are ignored.
            this.WhenAnyValue(vm => vm.TeamMode, vm => vm.SelectedOrgUnit, vm => vm.SelectedRepresentative)
                .Skip(1)
                .Where(_ => !_applying)
                .Subscribe(_ => PendingTeamUpdate = OnTeamChangedAsync());

            // Remember the pick, and re-count who the selection has.
            this.WhenAnyValue(vm => vm.SelectedTargetGroup)
                .Skip(1)
                .Where(_ => !_applying)
                .Subscribe(tg =>
                {
                    // A null group stores null in the backend.
                    _backend.SelectedTargetGroup = tg?.Id;
                    // The recount is not awaited; its task is handed to AsyncHelper.LogExceptions.
                    AsyncHelper.LogExceptions(RefreshTopClientsCountAsync());
                });

            // Keeps the team and advanced badges in sync with the option switches.
            this.WhenAnyValue(
                    vm => vm.ShowZeroSales,
                    vm => vm.NegativeSalesOnly,
                    vm => vm.MergeReplacedPharmacies,
                    vm => vm.SelectedPlan,
                    vm => vm.TeamMode)
                .Subscribe(_ => RaiseSummaries());
        }

        /// <summary>Free text search across the loaded data.</summary>
        public string FullText
        {
            get => _fullText;
            set => this.RaiseAndSetIfChanged(ref _fullText, value);
        }

        public PeriodFilterViewModel Period { get; }

        /// <summary>
        /// Districts and TransferOrderStates are loaded with every id checked, Products and
        /// InstitutionTypes with the backend defaults, and Distributors with the preselection from
        /// the settings.
        /// </summary>
        public CheckTreeViewModel Districts { get; } = new CheckTreeViewModel(countOnlyLeaves: false);
        public CheckTreeViewModel Products { get; } = new CheckTreeViewModel(countOnlyLeaves: true) { HasDefaults = true };
        public CheckTreeViewModel Distributors { get; } = new CheckTreeViewModel(countOnlyLeaves: false);
        public CheckTreeViewModel InstitutionTypes { get; } = new CheckTreeViewModel(countOnlyLeaves: false) { HasDefaults = true };
        public CheckTreeViewModel TransferOrderStates { get; } = new CheckTreeViewModel(countOnlyLeaves: false);

        public IReadOnlyList<PlanOption> Plans { get; private set; } = Array.Empty<PlanOption>();
        /// <summary>
        /// AdvancedCount counts the plan as applied whenever its Type is anything other than None.
        /// </summary>
        public PlanOption SelectedPlan
        {
            get => _selectedPlan;
            set => this.RaiseAndSetIfChanged(ref _selectedPlan, value);
        }

        public bool ShowDiscount
        {
            get => _showDiscount;
            set => this.RaiseAndSetIfChanged(ref _showDiscount, value);
        }

        public bool ShowZeroSales
        {
            get => _showZeroSales;
            set => this.RaiseAndSetIfChanged(ref _showZeroSales, value);
        }

        public bool NegativeSalesOnly
        {
            get => _negativeSalesOnly;
            set => this.RaiseAndSetIfChanged(ref _negativeSalesOnly, value);
        }

        public bool MergeReplacedPharmacies
        {
            get => _mergeReplacedPharmacies;
            set => this.RaiseAndSetIfChanged(ref _mergeReplacedPharmacies, value);
        }

        // Result grouping that is not edited on the panel itself but carried
        // through the filter dto.
        public SalesDataFormType GroupByForm { get; set; } = SalesDataFormType.Product;
        /// <summary>
        /// Left at the enum default unless LoadAsync finds preselected distributors or Apply copies
        /// it from a dto.
        /// </summary>
        public SalesDataWarehouseGrouping DistributorGrouping { get; set; }
        public IReadOnlyList<TeamItem> OrgUnits { get; private set; } = Array.Empty<TeamItem>();
        public IReadOnlyList<TeamItem> Representatives { get; private set; } = Array.Empty<TeamItem>();

        /// <summary>
        /// Raised when team defaults have to decide about updating the filters.
        /// The host answers with its modal (see <see cref="TeamUpdateChoice"/>).
        /// </summary>
        public Interaction<Unit, TeamUpdateChoice> AskTeamUpdate { get; }
            = new Interaction<Unit, TeamUpdateChoice>();

        /// <summary>
        /// The pending team defaults update, kept so it can be awaited.
        /// </summary>
        internal Task PendingTeamUpdate { get; private set; } = Task.CompletedTask;

        public TeamFilterMode TeamMode
        {
            get => _teamMode;
            set
            {
                // RaiseAndSetIfChanged notifies only TeamMode; the two radio properties are
                // computed from it, so they are raised here, even when the value did not change.
                this.RaiseAndSetIfChanged(ref _teamMode, value);
                RaisePropertyChanged(nameof(IsOrgUnitMode));
                RaisePropertyChanged(nameof(IsRepresentativeMode));
            }
        }

        public bool IsOrgUnitMode
        {
            get => TeamMode == TeamFilterMode.OrgUnit;
            // Setting false is ignored, so unchecking one radio button never clears the mode; the
            // other radio's true setter, ClearTeamCommand or a reset changes it.
            set { if (value) TeamMode = TeamFilterMode.OrgUnit; }
        }

        public bool IsRepresentativeMode
        {
            get => TeamMode == TeamFilterMode.Representative;
            set { if (value) TeamMode = TeamFilterMode.Representative; }
        }

        public TeamItem SelectedOrgUnit
        {
            get => _selectedOrgUnit;
            set => this.RaiseAndSetIfChanged(ref _selectedOrgUnit, value);
        }

        public TeamItem SelectedRepresentative
        {
            get => _selectedRepresentative;
            set => this.RaiseAndSetIfChanged(ref _selectedRepresentative, value);
        }

        /// <summary>
        /// Target groups are offered only in the institution context and only
        /// when there are any.
        /// </summary>
        public bool HasTargetGroups => ShowInstitutionRelated && TargetGroups.Count > 0;

        /// <summary>Target groups available for wholesale institution clients.</summary>
        public IReadOnlyList<TargetGroupItem> TargetGroups { get; private set; } = Array.Empty<TargetGroupItem>();

        /// <summary>User picks the group only when there are at least two of them.</summary>
        public bool CanChooseTargetGroup => TargetGroups.Count > 1;

        public TargetGroupItem SelectedTargetGroup
        {
            get => _selectedTargetGroup;
            set => this.RaiseAndSetIfChanged(ref _selectedTargetGroup, value);
        }

        public bool OnlyTopClients
        {
            get => _onlyTopClients;
            set => this.RaiseAndSetIfChanged(ref _onlyTopClients, value);
        }

        /// <summary>Number of institutions in the target group, or null while counting.</summary>
        public int? TopClientsCount
        {
            get => _topClientsCount;
            // Also set to null when no group is selected or the institution context is off.
            private set => this.RaiseAndSetIfChanged(ref _topClientsCount, value);
        }

        // ── Saved filters ─────────────────────────────────────────────────────

        /// <summary>Summaries of all filters the user can apply (personal and general).</summary>
        public IReadOnlyList<SavedFilter> SavedFilters { get; private set; } = Array.Empty<SavedFilter>();

        /// <summary>The filter the panel currently corresponds to, if any.</summary>
        public SavedFilter SelectedSavedFilter
        {
            get => _selectedSavedFilter;
            set
            {
                // HasSavedFilter and SavedFilterSummary are computed from this property, so they
                // are raised alongside it.
                this.RaiseAndSetIfChanged(ref _selectedSavedFilter, value);
                RaisePropertyChanged(nameof(SavedFilterSummary));
                RaisePropertyChanged(nameof(HasSavedFilter));
            }
        }

        public bool HasSavedFilter => SelectedSavedFilter != null;

        /// <summary>Name shown on the panel's summary when a saved filter is applied.</summary>
        public string SavedFilterSummary => SelectedSavedFilter?.Name;

        /// <summary>Name the user enters when saving the current selection.</summary>
        public string NewFilterName
        {
            get => _newFilterName;
            set
            {
                this.RaiseAndSetIfChanged(ref _newFilterName, value);
                // Runs on every assignment, including one with an unchanged value, so
                // ApplySavedFilter also clears a previous save error.
                SaveFilterError = null;
            }
        }

        /// <summary>Why the current name could not be saved; cleared as soon as the name changes.</summary>
        public string SaveFilterError
        {
            get => _saveFilterError;
            private set => this.RaiseAndSetIfChanged(ref _saveFilterError, value);
        }

        /// <summary>Hosts are asked before overwriting an existing filter.</summary>
        public Interaction<string, bool> ConfirmOverwriteFilter { get; } = new Interaction<string, bool>();

        /// <summary>Hosts are asked before deleting a filter.</summary>
        public Interaction<string, bool> ConfirmDeleteFilter { get; } = new Interaction<string, bool>();

        public ReactiveCommand<SavedFilter, Unit> ApplySavedFilterCommand { get; }
        public ReactiveCommand<Unit, Unit> SaveFilterCommand { get; }
        public ReactiveCommand<SavedFilter, Unit> DeleteSavedFilterCommand { get; }

        /// <summary>
        /// Null is ignored. Apply runs first and the selection is set afterwards, so the panel
        /// marks the filter as current only after its values are in place. General filters leave
        /// the save name empty, because saving under a general filter's name is refused; personal
        /// ones prefill it, so saving again overwrites after confirmation.
        /// </summary>
        private void ApplySavedFilter(SavedFilter filter)
        {
            if (filter == null)
            {
                return;
            }

            Apply(filter.Search);
            SelectedSavedFilter = filter;
            NewFilterName = filter.IsGeneral ? null : filter.Name;
        }

        private async Task SaveFilterAsync()
        {
            // Matching is on the trimmed name with ordinal, case-sensitive equality: "Q1 " is
            // saved as "Q1", and an existing "q1" is not treated as the same filter.
            var name = NewFilterName?.Trim();
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            var existing = SavedFilters.FirstOrDefault(f => f.Name == name);
            if (existing != null && existing.IsGeneral)
            {
                // A general filter with the same name cannot be overwritten; the error stays until
                // NewFilterName is assigned again.
                SaveFilterError = Strings.msg_readonly;
                return;
            }

            // ObserveOn makes the code after the await resume on the UI scheduler. A declined
            // overwrite returns with nothing changed.
            if (existing != null && !await ConfirmOverwriteFilter.Handle(name).ObserveOn(RxApp.MainThreadScheduler))
            {
                return;
            }

            // The backend receives the existing summary (or null for a new one) plus the current
            // panel as a dto. The returned summary replaces the old one by reference and is
            // appended at the end, so an overwritten filter moves to the end of the list.
            var saved = _backend.SaveFilter(existing, name, ToSearchDto());
            SavedFilters = SavedFilters.Where(f => !ReferenceEquals(f, existing)).Append(saved).ToList();
            // SavedFilters has a plain private setter, so its change notification is raised by
            // hand.
            RaisePropertyChanged(nameof(SavedFilters));
            SelectedSavedFilter = saved;
        }

        private async Task DeleteSavedFilterAsync(SavedFilter filter)
        {
            // General filters cannot be deleted, and nothing happens unless the host confirms.
            if (filter == null || filter.IsGeneral || !await ConfirmDeleteFilter.Handle(filter.Name).ObserveOn(RxApp.MainThreadScheduler))
            {
                return;
            }

            // Only the saved entry is removed; the panel keeps its current values.
            _backend.DeleteFilter(filter);
            SavedFilters = SavedFilters.Where(f => !ReferenceEquals(f, filter)).ToList();
            RaisePropertyChanged(nameof(SavedFilters));

            // The selection is cleared only when the deleted filter was the one currently applied.
            if (ReferenceEquals(SelectedSavedFilter, filter))
            {
                SelectedSavedFilter = null;
            }
        }

        // ── Option visibility ─────────────────────────────────────────────────

        public bool ShowInstitutionTypes => _settings.FilterInstitutionTypes;

        /// <summary>
        /// These visibility flags read _settings directly and are only raised at the end of
        /// LoadAsync, after _settings is replaced.
        /// </summary>
        public bool ShowTransferOrderStates => _settings.ShowTOStates;

        /// <summary>
        /// Drug stores for wholesale institution clients get netting and the
        /// target-group reduction (legacy <c>TopClientsBtn.Visible</c>).
        /// </summary>
        public bool ShowInstitutionRelated => _settings.ShowInstitutionRelated;

        /// <summary>
        /// The "sales with no turnover" option only means something for a list of
        /// institutions, so it follows the institution context (legacy
        /// <c>ShowResultsWithZeroSales.Visible</c>).
        /// </summary>
        public bool ShowZeroSalesOption => _settings.ShowInstitutionRelated || _settings.ShowZeroSales;

        public bool ShowMergeReplacedPharmaciesOption => _settings.ShowMergeReplacedPharmacies;

        /// <summary>Users without it see the time-based figures and nothing else.</summary>
        public bool ShowDiscountOption => _settings.ShowDiscountOption;

        /// <summary>
        /// A single plan leaves nothing to choose, so the selector appears only with two or more.
        /// </summary>
        public bool ShowPlans => Plans.Count > 1;

        /// <summary>
        /// The team section is offered when there is at least one org unit or one representative.
        /// </summary>
        public bool ShowTeam => OrgUnits.Count > 0 || Representatives.Count > 0;

        // ── Applied-filter summaries ──────────────────────────────────────────

        /// <summary>Name of the org unit or user narrowing the selection, when any.</summary>
        public string TeamSummary => TeamMode switch
        {
            TeamFilterMode.OrgUnit => SelectedOrgUnit?.Name,
            TeamFilterMode.Representative => SelectedRepresentative?.Name,
            _ => null
        };

        /// <summary>
        /// True whenever no team mode is active, regardless of which org unit or representative is
        /// selected.
        /// </summary>
        public bool IsTeamDefault => TeamMode == TeamFilterMode.None;

        /// <summary>How many of the advanced filters are applied on top of the default.</summary>
        public int AdvancedCount
        {
            get
            {
                // Each line adds at most one. Example: with the discount option visible,
                // DiscountByDefault false, ShowDiscount true, ShowZeroSales true and everything
                // else at default, the count is 2.
                var count = 0;
                // A tree counts only when its section is visible and it differs from its defaults.
                count += ShowInstitutionTypes && !InstitutionTypes.IsDefault ? 1 : 0;
                count += ShowTransferOrderStates && !TransferOrderStates.IsDefault ? 1 : 0;
                count += SelectedPlan != null && SelectedPlan.Type != SalesDataPlanType.None ? 1 : 0;
                // Discount counts when it differs from the user's default, not merely when it is
                // on.
                count += ShowDiscountOption && ShowDiscount != _settings.DiscountByDefault ? 1 : 0;
                count += ShowZeroSales ? 1 : 0;
                count += NegativeSalesOnly ? 1 : 0;
                count += MergeReplacedPharmacies ? 1 : 0;
                return count;
            }
        }

        /// <summary>
        /// Used as the advanced badge's default state; it is raised together with AdvancedCount in
        /// RaiseSummaries.
        /// </summary>
        public bool IsAdvancedDefault => AdvancedCount == 0;

        public ReactiveCommand<Unit, Unit> SearchCommand { get; }
        public ReactiveCommand<Unit, Unit> ResetAllCommand { get; }
        public ReactiveCommand<string, Unit> ResetFilterCommand { get; }
        public ReactiveCommand<Unit, Unit> ClearTeamCommand { get; }

        /// <summary>
        /// Becomes true once the filter data is loaded.
        /// </summary>
        public bool IsLoaded
        {
            get => _isLoaded;
            private set => this.RaiseAndSetIfChanged(ref _isLoaded, value);
        }

        /// <summary>
        /// Loads everything in one go. Legacy loaded every tree at once as well
        /// (<c>LoadInstitutionFilter</c>), so switches of the institution context
        /// don't have to hit the server.
        /// </summary>
        public async Task LoadAsync()
        {
            // SetIdle sits in the finally block, so it is called even if a backend call throws.
            SetBusy();
            try
            {
                // All fetches run one after another inside a single Task.Run and come back as a
                // named tuple; properties are only assigned after the await. If any fetch throws,
                // nothing is assigned, IsLoaded stays false and the exception reaches the caller.
                var data = await Task.Run(() => (
                    Settings: _backend.GetSettings(),
                    Districts: _backend.GetDistricts(),
                    Products: _backend.GetProducts(),
                    DefaultProducts: _backend.GetDefaultProducts(),
                    Distributors: _backend.GetDistributors(),
                    Periods: _backend.GetPeriods(),
                    InstitutionTypes: _backend.GetInstitutionTypes(),
                    DefaultInstitutionTypes: _backend.GetDefaultInstitutionTypes(),
                    TransferOrderStates: _backend.GetTransferOrderStates(),
                    Plans: _backend.GetPlans(),
                    OrgUnits: _backend.GetOrgUnits(),
                    Representatives: _backend.GetRepresentatives(),
                    TargetGroups: _backend.GetTargetGroups(),
                    SavedFilters: _backend.GetSavedFilters()));

                // Set before the assignments below so that selecting the first target group and
                // team items neither writes the group back to the backend, starts a recount, nor
                // asks about team defaults.
                _applying = true;
                try
                {
                    _settings = data.Settings;

                    Districts.Load(data.Districts, data.Districts.Select(d => d.Id));
                    Products.Load(data.Products, data.DefaultProducts);
                    Distributors.Load(data.Distributors, _settings.PreselectedDistributors);

                    // Preselected distributors switch the grouping to Distributor. With no
                    // preselection, the grouping keeps its current value.
                    if (_settings.PreselectedDistributors.Count > 0)
                    {
                        DistributorGrouping = SalesDataWarehouseGrouping.Distributor;
                    }

                    _defaultInstitutionTypes = data.DefaultInstitutionTypes;
                    InstitutionTypes.Load(data.InstitutionTypes, _defaultInstitutionTypes);
                    TransferOrderStates.Load(data.TransferOrderStates, data.TransferOrderStates.Select(s => s.Id));

                    SavedFilters = data.SavedFilters;

                    Plans = data.Plans;
                    // The first plan is the default; the "Advanced" reset and Apply fall back to
                    // the same entry.
                    SelectedPlan = Plans.FirstOrDefault();

                    OrgUnits = data.OrgUnits;
                    Representatives = data.Representatives;
                    // The first entries are selected even though TeamMode stays None, so switching
                    // a mode on immediately has a target.
                    SelectedOrgUnit = OrgUnits.FirstOrDefault();
                    SelectedRepresentative = Representatives.FirstOrDefault();

                    // Remember the pick; fall back to the first group when it is gone
                    // or not available for this user.
                    TargetGroups = data.TargetGroups;
                    var stored = _backend.SelectedTargetGroup;
                    // If the stored id matches no group or is null, the first group is used; with
                    // no groups the selection is null.
                    SelectedTargetGroup = TargetGroups.FirstOrDefault(t => t.Id == stored) ?? TargetGroups.FirstOrDefault();

                    // Set before Period.Load so CurrentPeriodTypes picks the discount or the plain
                    // list. Unlike the batch above, GetPeriodTypes runs on the current thread.
                    ShowDiscount = _settings.DiscountByDefault;
                    Period.Load(data.Periods, _backend.GetPeriodTypes(CurrentPeriodTypes), _settings.PreselectDateRange, _settings.DefaultSelectedPeriodCount);
                }
                finally
                {
                    // Cleared even when an assignment throws, so later user changes are not
                    // ignored.
                    _applying = false;
                }

                // These properties have plain setters or are computed from _settings, so they are
                // announced once here, after the flag is cleared.
                foreach (var property in new[]
                {
                    nameof(SavedFilters),
                    nameof(Plans), nameof(ShowPlans), nameof(OrgUnits), nameof(Representatives), nameof(ShowTeam),
                    nameof(TargetGroups), nameof(HasTargetGroups), nameof(CanChooseTargetGroup),
                    nameof(ShowInstitutionTypes), nameof(ShowTransferOrderStates),
                    nameof(ShowInstitutionRelated), nameof(ShowZeroSalesOption),
                    nameof(ShowMergeReplacedPharmaciesOption), nameof(ShowDiscountOption)
                })
                {
                    RaisePropertyChanged(property);
                }

                RaiseSummaries();
                // Set last, so UpdatePeriodTypes only starts acting on discount changes after the
                // period view model is loaded.
                IsLoaded = true;
            }
            finally
            {
                SetIdle();
            }

            // The subscription skipped the target group picked during load, so this is the first
            // count. It runs after SetIdle, and an exception here reaches the caller with the
            // panel already loaded.
            await RefreshTopClientsCountAsync();
        }

        // ── Actions ───────────────────────────────────────────────────────────

        private IReadOnlyList<string> CurrentPeriodTypes =>
            ShowDiscount ? _settings.DiscountPeriodTypes : _settings.PeriodTypes;

        /// <summary>
        /// Before load, a discount switch is only recorded; Period.Load receives the matching types
        /// then.
        /// </summary>
        private void UpdatePeriodTypes()
        {
            if (IsLoaded)
            {
                Period.SetTypes(_backend.GetPeriodTypes(CurrentPeriodTypes), false);
            }
        }

        /// <summary>Returns every filter to its default (legacy "Reset all filters").</summary>
        public void ResetAll()
        {
            // Holds _applying across all sections so the guarded subscriptions ignore the
            // intermediate changes. Each ResetFilter call raises the summaries, so they are raised
            // once per key.
            _applying = true;
            try
            {
                foreach (var key in new[] { "Period", "Districts", "Products", "Distributors", "Team", "Advanced", "SavedFilter" })
                {
                    ResetFilter(key);
                }

                // Free text and the top-clients switch belong to no section key, so only a full
                // reset clears them.
                FullText = null;
                OnlyTopClients = false;
            }
            finally
            {
                _applying = false;
            }
        }

        /// <summary>Resets a single filter section by key.</summary>
        public void ResetFilter(string key)
        {
            // An unknown key resets nothing but still raises the summaries. "SavedFilter" only
            // drops the current selection and leaves the panel values as they are.
            switch (key)
            {
                case "Period":
                    Period.Reset();
                    break;
                case "Districts":
                    Districts.Reset();
                    break;
                case "Products":
                    Products.Reset();
                    break;
                case "Distributors":
                    Distributors.Reset();
                    break;
                case "Team":
                    // Keeps SelectedOrgUnit and SelectedRepresentative, so turning a mode back on
                    // returns to the previous pick. Outside ResetAll the team subscription still
                    // fires, but OnTeamChangedAsync returns early because mode None yields no id.
                    TeamMode = TeamFilterMode.None;
                    break;
                case "SavedFilter":
                    SelectedSavedFilter = null;
                    break;
                case "Advanced":
                    InstitutionTypes.Reset();
                    TransferOrderStates.Reset();
                    SelectedPlan = Plans.FirstOrDefault();
                    // Restores the user's discount default rather than switching discount off, and
                    // selects the first plan as LoadAsync does.
                    ShowDiscount = _settings.DiscountByDefault;
                    ShowZeroSales = false;
                    NegativeSalesOnly = false;
                    MergeReplacedPharmacies = false;
                    break;
            }

            RaiseSummaries();
        }

        public async Task RefreshTopClientsCountAsync()
        {
            // The group is captured before the await. A reply is written only if the selection
            // still equals it: if the user picks A, then B, and A's count arrives after the
            // switch, it is discarded.
            var group = SelectedTargetGroup;
            if (group == null || !ShowInstitutionRelated)
            {
                TopClientsCount = null;
                return;
            }

            var count = await _backend.CountTopClientsAsync(group.Id);
            if (Equals(group, SelectedTargetGroup))
            {
                TopClientsCount = count;
            }
        }

        private async Task OnTeamChangedAsync()
        {
            // Only the id matching the active mode is taken. With mode None or nothing selected,
            // both are null and the method returns without asking the host.
            var orgUnitId = TeamMode == TeamFilterMode.OrgUnit ? SelectedOrgUnit?.Id : null;
            var representativeId = TeamMode == TeamFilterMode.Representative ? SelectedRepresentative?.Id : null;
            if (!orgUnitId.HasValue && !representativeId.HasValue)
            {
                return;
            }

            // A remembered choice skips the prompt, and then no await occurs before the backend
            // call. Otherwise the code resumes on the UI scheduler after the host answers.
            var update = _rememberedTeamUpdate ?? await AskTeamUpdate.Handle(Unit.Default).ObserveOn(RxApp.MainThreadScheduler);
            if (update == null)
            {
                return;
            }

            // The choice is remembered even when it updates neither tree, so later team changes
            // are then silently ignored.
            if (update.DontAskAgain)
            {
                _rememberedTeamUpdate = update;
            }

            if (!update.Products && !update.Districts)
            {
                return;
            }

            // Called synchronously; each tree listed in the answer has its checked ids replaced
            // with the team's selection.
            var selection = _backend.GetTeamSelection(orgUnitId, representativeId);

            if (update.Products)
            {
                Products.SetCheckedIds(selection.Products);
            }

            if (update.Districts)
            {
                Districts.SetCheckedIds(selection.Districts);
            }
        }

        /// <summary>
        /// Composes the filter structure used by the rest of the application.
        /// </summary>
        public SalesDataSearchDto ToSearchDto()
        {
            // Territory grouping is always District. Options whose sections are hidden are sent as
            // off: zero-sales and merge become false, institution types null, and transfer-order
            // states an empty list.
            var dto = new SalesDataSearchDto
            {
                GeoUnits = Districts.GetCheckedIds(),
                GroupByTerritory = SalesDataTerritoryType.District,
                GroupByForm = GroupByForm,
                Products = Products.GetCheckedIds(),
                ShowInstitutionWithoutSales = ShowZeroSalesOption && ShowZeroSales,
                FullText = FullText,
                MergeReplacedInstitutions = ShowMergeReplacedPharmaciesOption && MergeReplacedPharmacies,
                Distributors = Distributors.GetCheckedIds(),
                DistributorGrouping = DistributorGrouping,
                InstitutionTypes = ShowInstitutionTypes ? InstitutionTypes.GetCheckedIds() : null,
                ShowDiscount = ShowDiscount,
                Plan = SelectedPlan?.Type ?? SalesDataPlanType.None,
                GroupPeriod = Period.PeriodType,
                NegativeSales = NegativeSalesOnly,
                TOStates = ShowTransferOrderStates ? TransferOrderStates.GetCheckedIds() : new List<Guid>()
            };

            // The target group is sent only in the institution context. TargetGroupView is set
            // only when restricting to top clients; otherwise it keeps the dto's default.
            if (HasTargetGroups && SelectedTargetGroup != null)
            {
                dto.TargetGroupId = SelectedTargetGroup.Id;
                if (OnlyTopClients)
                {
                    dto.TargetGroupView = SalesDataTargetGroupViewType.Filter;
                }
            }

            // IsRange is read from the dto as filled so far. Range dtos get the two dates, where a
            // missing date becomes default(DateTime); otherwise the selected periods are sent.
            if (dto.IsRange)
            {
                dto.DateFrom = Period.DateFrom ?? default;
                dto.DateTo = Period.DateTo ?? default;
            }
            else
            {
                dto.SelectedPeriods = Period.GetSelectedPeriods();
            }

            // An org unit takes priority. With mode None, or no item selected, neither id is set.
            if (TeamMode == TeamFilterMode.OrgUnit && SelectedOrgUnit != null)
            {
                dto.SelectedOrgUnit = SelectedOrgUnit.Id;
            }
            else if (TeamMode == TeamFilterMode.Representative && SelectedRepresentative != null)
            {
                dto.SelectedUser = SelectedRepresentative.Id;
            }

            return dto;
        }

        /// <summary>
        /// Re-applies a previously composed filter structure onto the panel
        /// (WinForms <c>SetFilterObject</c>). Team defaults updates are
        /// suppressed: the filter already supplies the geography.
        /// </summary>
        public void Apply(SalesDataSearchDto dto)
        {
            _applying = true;
            try
            {
                // Runs before the null check, so even a null dto leaves every district checked;
                // the finally block still raises the summaries.
                Districts.CheckAll();

                if (dto == null)
                {
                    return;
                }

                // A null or empty GeoUnits list keeps all districts checked.
                if (dto.GeoUnits is { Count: > 0 })
                {
                    Districts.SetCheckedIds(dto.GeoUnits);
                }

                GroupByForm = dto.GroupByForm;

                Products.SetCheckedIds(dto.Products);
                Distributors.SetCheckedIds(dto.Distributors);
                DistributorGrouping = dto.DistributorGrouping;

                if (dto.InstitutionTypes != null)
                {
                    InstitutionTypes.SetCheckedIds(dto.InstitutionTypes);
                }

                ShowZeroSales = dto.ShowInstitutionWithoutSales;
                // The result is true if either the dto or the user's default asks for discount.
                // This flips the ShowDiscount subscription, which reloads the period types before
                // PeriodType is assigned below.
                ShowDiscount = dto.ShowDiscount || _settings.DiscountByDefault;
                MergeReplacedPharmacies = dto.MergeReplacedInstitutions;
                // A plan type not offered to this user falls back to the first plan.
                SelectedPlan = Plans.FirstOrDefault(p => p.Type == dto.Plan) ?? Plans.FirstOrDefault();

                Period.PeriodType = dto.GroupPeriod;
                if (dto.IsRange)
                {
                    // default(DateTime) is how ToSearchDto encodes a missing date, so it maps back
                    // to null.
                    Period.DateFrom = dto.DateFrom == default ? null : dto.DateFrom;
                    Period.DateTo = dto.DateTo == default ? null : dto.DateTo;
                }
                else
                {
                    Period.SetSelectedPeriods(dto.SelectedPeriods);
                }
                NegativeSalesOnly = dto.NegativeSales;
                FullText = dto.FullText;
                OnlyTopClients = dto.TargetGroupView == SalesDataTargetGroupViewType.Filter;

                // An id no longer in the list falls back to the first item, but the mode is still
                // switched on. If both ids are present, the org unit wins, matching ToSearchDto.
                if (dto.SelectedOrgUnit.HasValue)
                {
                    SelectedOrgUnit = OrgUnits.FirstOrDefault(o => o.Id == dto.SelectedOrgUnit.Value) ?? OrgUnits.FirstOrDefault();
                    TeamMode = TeamFilterMode.OrgUnit;
                }
                else if (dto.SelectedUser.HasValue)
                {
                    SelectedRepresentative = Representatives.FirstOrDefault(r => r.Id == dto.SelectedUser.Value) ?? Representatives.FirstOrDefault();
                    TeamMode = TeamFilterMode.Representative;
                }
                else
                {
                    TeamMode = TeamFilterMode.None;
                }

                TransferOrderStates.SetCheckedIds(dto.TOStates);
            }
            finally
            {
                // The flag is cleared first, so the raised summaries reflect the final state. The
                // target group selection is not touched by Apply.
                _applying = false;
                RaiseSummaries();
            }
        }

        /// <summary>
        /// These four properties are computed without backing fields, so their notifications are
        /// raised by hand whenever a filter changes.
        /// </summary>
        private void RaiseSummaries()
        {
            RaisePropertyChanged(nameof(TeamSummary));
            RaisePropertyChanged(nameof(IsTeamDefault));
            RaisePropertyChanged(nameof(AdvancedCount));
            RaisePropertyChanged(nameof(IsAdvancedDefault));
        }
    }
}
