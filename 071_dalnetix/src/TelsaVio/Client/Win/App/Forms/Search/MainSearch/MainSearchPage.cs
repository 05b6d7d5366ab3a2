/*
 * Searches either persons or institutions and shows the results in a grid, with toolbar actions on
 * the rows the user picks. The constructor wires the grid, the filters, the saved filters and the
 * commands. Search raises ReadingFilters and then builds the search value objects from Filters and
 * from page state: the chosen owners, the target group and the inactive toggles. It checks the
 * visit dates, runs PersonBO.search or InstitutionBO.search and then applies the grid
 * configuration. The same owner list and target group also drive the top-clients count, which is
 * computed in the background. SwitchKind swaps the page between the two kinds, and Dispose must
 * remove the page from the global and GuiRequestor events it joined.
 */
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Client.Win.SharedStrings.Resources;
using dalnetix.Client.Smart.Shared;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.CombinedVOs;
using TelsaVio.Core.Values.Report;
using TelsaVio.Core.Values.SearchObjects;
using TelsaVio.Shared;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Forms.UserSelector;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Values.SearchObjects;
using welvolor.dalnetix.Shared;
using DynFldItemVO = TelsaVio.Core.Values.DynFldItemVO;
using Serilog;
using ReactiveUI;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.App.Forms.Search.MainSearch
{
    public sealed partial class MainSearchPage : ModulePage, IObjectSelector
    {
        /// <summary>
        /// Used only when a search fails, to record the exception together with the kind being
        /// searched.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<MainSearchPage>();

        // Clears the selected saved filter whenever a filter changes; removed again in Dispose.
        private readonly IDisposable _subscriptions;

        // The visibility toggles of the owner-selection dialog, remembered for as long
        // as the page lives and carried from one opening of the dialog to the next.
        private bool _showInactiveUsers;
        /// <summary>
        /// Besides the dialog, both toggles also go into BuildVisitSearch. Applying a saved filter
        /// that has a visit search overwrites them.
        /// </summary>
        private bool _showInactiveOrgUnits;

        // Whether the grid rows are coloured by the days since the last visit.
        private bool _colorRowsByLastVisit;

        // Set while a configuration is applied, so the column moves it causes are not
        // written back into the configuration; only a real move by the user is.
        private bool _applyingConfig;

        // The visits built for the drag in progress, held until DoDragDrop returns.
        private List<ActivityBO> _draggedVisits;

        /// <summary>
        /// Backing field of IsPerson. The constructor sets it directly; every later change goes
        /// through SwitchKind, which first stores the checked types under the old value.
        /// </summary>
        private bool _isPerson;

        /// <summary>
        /// A field initializer, so it is already set when the constructor body passes
        /// ShowTargetGroups to the toolbars. It is read once per page, so a later change of the
        /// setting only affects pages created afterwards.
        /// </summary>
        private readonly bool _hideTopClients = HideTopClients();

        /// <summary>
        /// The checked types per kind, keyed by IsPerson (true for persons). Both keys are seeded
        /// in the constructor, so SwitchKind always finds an entry, and switching back restores
        /// what the user had checked for that kind.
        /// </summary>
        private readonly Dictionary<bool, List<TypeVO>> _typesByKind = new();

        // Target groups offered for counting and searching top clients.
        public IReadOnlyList<TargetGroupOption> TargetGroups { get; private set; } = Array.Empty<TargetGroupOption>();

        // The meaning of the row colours, one item per last-visit range that has a text.
        public IReadOnlyList<LegendItem> Legend { get; private set; } = Array.Empty<LegendItem>();

        /// <summary>
        /// The order matters: Grid exists before PlanVisits, which takes Grid.Grid. Filters exists
        /// before the SavedFilters handlers and before ResetOwners, which reaches
        /// RefreshTopClientsCount and reads Filters.
        /// </summary>
        public MainSearchPage(IWin32Window owner, bool isPerson, bool canSwitchKind) : base(owner, null)
        {
            // Only stored and exposed here; no code in this class reads it.
            CanSwitchKind = canSwitchKind;
            _isPerson = isPerson;
            Grid = new() { Dock = DockStyle.Fill };
            // In a dialog a double click confirms the selection; otherwise it opens the detail
            // form (see OnDoubleClick).
            Grid.Grid.DoubleClickRow += (_, _) => OnDoubleClick();
            Grid.Grid.InitializeRow += Grid_InitializeRow;
            Grid.Grid.SelectionDrag += Grid_SelectionDrag;
            Grid.Grid.AfterColPosChanged += Grid_AfterColPosChanged;
            // Tool clicks go through Run, so an exception from any tool ends as an error message
            // instead of leaving the event handler.
            Grid.ToolClicked += (_, key) => Run(() => OnTool(key));
            Grid.InitializeToolbars(this, isPerson, ShowTargetGroups);
            Grid.Toolbars.LoadPositions("MainSearchFRM", false);
            // Depending on the event arguments, a new config either reruns the whole search or
            // only reapplies the visual layout.
            Grid.ConfigToolbar.SelectedConfigChanged += ConfigToolbar_SelectedConfigChanged;
            Grid.EnableSegmentation(isPerson);
            // Row tools stay off while there are no results. Search turns them on, and SwitchKind
            // turns them off again when it empties the grid.
            Grid.EnableRowTools(false);
            Grid.ShowPicture();

            // The callback returns _draggedVisits, which is set only while Grid_SelectionDrag's
            // DoDragDrop is running. Outside a drag it yields null.
            PlanVisits = new PlanVisitsModel(() => _draggedVisits, Grid.Grid);

            Filters = new(owner);
            // Only the preferred types that the module settings allow are kept for each kind (see
            // PreferredTypes).
            _typesByKind[true] = PreferredTypes<PersonTypeVO>(LocalPersonTypeSLFilteredByModuleSettings.List.Cast<TypeVO>());
            _typesByKind[false] = PreferredTypes<InstitutionTypeVO>(InstitutionTypeSLFilteredByModuleSettings.List.Cast<TypeVO>());
            // The filters start with the checked types of the kind the page was opened with.
            Filters.SetType(isPerson, _typesByKind[isPerson]);

            // SavedFiltersModel is deliberately generic; the page supplies the
            // search-specific pieces: how to read the filters now, what to re-create
            // for a saved one and which saved filters fit this kind of the page.
            SavedFilters = new(
                owner,
                () => new SearchUserFilter(),
                SearchUserFilter.CreateSearchUserFilter,
                filter => filter is SearchUserFilter searchFilter
                          && (IsPerson
                              ? searchFilter.BaseUserSearch is PersonSearchVO
                              : searchFilter.BaseUserSearch is InstitutionSearchVO));
            // Applying a saved filter restores the filters, the target group, the owners and the
            // inactive toggles (see ApplySavedFilter).
            SavedFilters.Applied += (_, filter) => ApplySavedFilter((SearchUserFilter)filter);
            // Saving runs the same steps as Search: ReadingFilters first, then the filter is
            // filled from Filters plus the visit and target searches built from page state. Owners
            // and toggles are saved along with it.
            SavedFilters.Filling += (_, filter) =>
            {
                ReadingFilters?.Invoke(this, EventArgs.Empty);
                Filters.Fill((SearchUserFilter)filter, BuildVisitSearch(), BuildTargetSearch());
            };

            // A reset filter no longer matches the saved one, so the selection of the saved filter
            // is dropped.
            Filters.FilterReset += (_, _) => SavedFilters.Clear();

            // The two search commands differ only in searchTopClients. With it set, the back end
            // is asked for top clients, the rows are coloured and the target value columns may be
            // shown.
            SearchCommand = ReactiveCommand.Create(() => Search());
            SearchTopClientsCommand = ReactiveCommand.Create(() => Search(searchTopClients: true));
            ResetCommand = ReactiveCommand.Create(ResetAll);
            // The owner dialog's result replaces the owners, recounts the top clients and
            // deselects the saved filter.
            ChooseOwnersCommand = ReactiveCommand.Create(() => AfterClick.Run(ChooseOwners));
            // A ReactiveCommand only runs once its Execute observable is subscribed, so the
            // Subscribe call is what actually resets the chip's filter.
            ResetChipCommand = ReactiveCommand.Create<string>(key => Filters.ResetFilterCommand.Execute(key).Subscribe());

            // The target groups are loaded before ResetOwners, so the count that ResetOwners
            // starts already sees the restored target group.
            LoadTargetGroups();
            // The owner list is still empty here, so the data owner becomes the only owner.
            ResetOwners();
            UpdateCaption();

            // Any change away from the saved filter deselects it.
            _subscriptions = Filters.FilterChanged.Subscribe(_ => SavedFilters.Clear());

            // Removed again in Dispose, so the global event does not keep the page alive.
            if (AppSession.Instance.GetModuleSetting<ProfilesModuleSetting>().UseDynamicCalculatedProfiles)
                GlobalEvents.Instance.OnDynamicProfilesRecalculatedMessageHandler += GlobalEvents_OnDynamicProfilesRecalculatedMessageHandler;
        }

        /// <summary>
        /// The filter data and the saved filters load at the same time. The count is refreshed only
        /// after both have finished; if either fails, WhenAll rethrows and the refresh is skipped.
        /// </summary>
        protected override async Task LoadDataAsync()
        {
            await Task.WhenAll(Filters.LoadAsync(), SavedFilters.LoadAsync());
            RefreshTopClientsCount();
        }

        /// <summary>
        /// Keeps the org unit's preferred types that are of type T and appear among the available
        /// ones, in the preferred list's order. For example, preferred [A person, B institution, C
        /// person] with available persons [C, D] gives [C]. With no preferred list the result is
        /// empty.
        /// </summary>
        private static List<TypeVO> PreferredTypes<T>(IEnumerable<TypeVO> available) where T : TypeVO
        {
            var availableList = available.ToList();
            // A missing preferred list is treated as an empty one, not as an error.
            return (AppSession.Instance.OrgUnitPreferredTypes ?? new List<TypeVO>())
                .OfType<T>().Cast<TypeVO>().Where(availableList.Contains).ToList();
        }

        public MainSearchFilters Filters { get; }

        /// <summary>
        /// Raised before Filters is read, both by Search and when the current filters are saved.
        /// </summary>
        public event EventHandler ReadingFilters;
        /// <summary>
        /// Carries the applied saved filter, or null after ResetAll.
        /// </summary>
        public event EventHandler<SearchUserFilter> FiltersApplied;

        // The saved filters of this search that fit the current kind.
        public SavedFiltersModel SavedFilters { get; }

        // Planning of visits from rows dragged out of the grid.
        public PlanVisitsModel PlanVisits { get; }

        public MainSearchGridCTRL Grid { get; }

        public ReactiveCommand<Unit, Unit> SearchCommand { get; }
        public ReactiveCommand<Unit, Unit> SearchTopClientsCommand { get; }
        public ReactiveCommand<Unit, Unit> ResetCommand { get; }
        public ReactiveCommand<Unit, Unit> ChooseOwnersCommand { get; }
        public ReactiveCommand<string, Unit> ResetChipCommand { get; }

        /// <summary>
        /// Only the person check in CanSelect honours this; an institution must always be selected.
        /// </summary>
        public bool AllowEmptySelection { get; set; }

        /// <summary>Whether the user may switch between persons and institutions.</summary>
        public bool CanSwitchKind { get; }

        /// <summary>Whether the page searches persons or institutions; setting it
        /// switches the kind.</summary>
        public bool IsPerson
        {
            get => _isPerson;
            set
            {
                // Setting the same kind again does nothing, so no reload or grid reset happens.
                if (_isPerson == value) return;
                SwitchKind(value);
            }
        }

        public bool IsInstitution => !IsPerson;

        /// <summary>Index of the selected kind tab: 0 for persons, 1 for institutions.</summary>
        public int KindIndex
        {
            get => IsPerson ? 0 : 1;
            // Any index other than 0 selects institutions.
            set => IsPerson = value == 0;
        }

        // Captions of the kind tabs, in the order of KindIndex.
        public static IReadOnlyList<string> Kinds => new[] { PersonsText, InstitutionsText };

        public static string PersonsText => SharedStringsHelper.Text("rbPerson", "Person");
        public static string InstitutionsText => SharedStringsHelper.Text("rbInstitution", "Institution");
        // The resource text ends in an ellipsis, which is trimmed off.
        public static string SearchText => Strings.cmdRunSearch.TrimEnd('.', ' ', '…');
        public static string ResetText => SharedStringsHelper.Text("cmdReset", "Reset");
        public static string NameAddressText => Strings.MainSearch_NameAddress;
        public static string VisitsText => SharedStringsHelper.Text("panVisit", "Visit");
        public static string AdvancedText => Strings.SalesData_AdvancedFilters;

        private void SwitchKind(bool isPerson)
        {
            // This must happen before _isPerson changes, because the key is the old kind: the old
            // kind's checked types are saved, then the new kind's are restored.
            _typesByKind[_isPerson] = Filters.Types.GetChecked<TypeVO>();
            _isPerson = isPerson;

            Filters.SetType(isPerson, _typesByKind[isPerson]);
            // Names typed for one kind are not carried over to the other.
            Filters.FirstName = null;
            Filters.LastName = null;
            Grid.ApplyType(isPerson);

            // The saved-filter predicate reads IsPerson, which already holds the new kind here, so
            // the reload brings the new kind's filters.
            SavedFilters.Clear();
            // Both loads start without being awaited; their failures only go to
            // AsyncHelper.LogExceptions.
            AsyncHelper.LogExceptions(SavedFilters.LoadAsync());
            AsyncHelper.LogExceptions(Filters.LoadTypeDataAsync());
            Grid.EnableRowTools(false);
            // Dropping the other kind's results keeps the selection helpers from reading rows that
            // lack this kind's id columns.
            Grid.Grid.DataSource = null;
            Grid.Counter.RefreshLabels();
            ShowLegend(false);
            // The count depends on the kind, so it is recomputed.
            RefreshTopClientsCount();
            UpdateCaption();

            // All three properties derive from _isPerson, so each is announced.
            this.RaisePropertyChanged(nameof(IsPerson));
            this.RaisePropertyChanged(nameof(IsInstitution));
            this.RaisePropertyChanged(nameof(KindIndex));
        }

        /// <summary>
        /// The caption follows the kind and is updated on every switch.
        /// </summary>
        private void UpdateCaption()
            => Caption = IsPerson
                ? SharedStringsHelper.Text("PersonSearch_frmCaption", "Search in Persons")
                : SharedStringsHelper.Text("InstitutionSearch_frmCaption", "Search in Institutions");

        // A flag whose value is "should the feature be hidden". Non-zero hides it.
        private static bool HideTopClients()
            => SystemInfoBO.findValue("SEARCH_HIDE_TOP_CLIENTS") is { } setting
               && int.TryParse(setting.Value, out var hide)
               && hide != 0;

        /// <summary>
        /// Needs the feature not to be hidden and at least one target group in the session.
        /// </summary>
        private bool ShowTargetGroups =>
            !_hideTopClients && (AppSession.Instance.TargetGroupList?.Count ?? 0) > 0;

        public bool HasTargetGroups => TargetGroups.Count > 0;

        /// <summary>Choosing the owners needs the right to set the data owner in the search.</summary>
        public bool CanChooseOwners =>
            HasTargetGroups
            && AppSession.Instance.IsUserInRole(SectionType.Search, ActionType.SetOwner);

        public TargetGroupOption SelectedTargetGroup
        {
            get => _selectedTargetGroup;
            set
            {
                // The steps run in this order: notify, store a non-null group in the session, then
                // recount. Clearing the selection leaves the session's group untouched, and a
                // recount happens even when the value did not change.
                _ = this.RaiseAndSetIfChanged(ref _selectedTargetGroup, value);
                // The chosen group is kept in AppSession as well.
                if (value?.Value != null) AppSession.Instance.SelectedTargetGroup = value.Value;
                RefreshTopClientsCount();
            }
        }
        private TargetGroupOption _selectedTargetGroup;

        /// <summary>
        /// Null while no target group is selected. Otherwise it is filled in later by the
        /// background count.
        /// </summary>
        public int? TopClientsCount
        {
            get => _topClientsCount;
            private set => this.RaiseAndSetIfChanged(ref _topClientsCount, value);
        }
        private int? _topClientsCount;

        /// <summary>
        /// Example: owners "ann" and "bob" give "ann; bob".
        /// </summary>
        public string OwnersText => string.Join("; ", _owners.Select(u => u.UserName));

        /// <summary>
        /// Also called after marking top clients, to rebuild the options. The previous selection is
        /// matched by Id, so it survives the rebuild. When the feature is hidden, the lists keep
        /// their current content.
        /// </summary>
        private void LoadTargetGroups()
        {
            if (!ShowTargetGroups)
                return;

            var selected = AppSession.Instance.SelectedTargetGroup;
            TargetGroups = AppSession.Instance.TargetGroupList
                .Select(t => new TargetGroupOption(t, t.DisplayName))
                .ToList();
            this.RaisePropertyChanged(nameof(TargetGroups));
            this.RaisePropertyChanged(nameof(HasTargetGroups));
            this.RaisePropertyChanged(nameof(CanChooseOwners));
            // assigned to the field, so the stored group is not written back
            // and nothing is counted by the assignment itself
            _selectedTargetGroup = TargetGroups.FirstOrDefault(t => selected != null && t.Value.Id == selected.Id);
            this.RaisePropertyChanged(nameof(SelectedTargetGroup));
        }

        // The owners whose top clients are counted and searched.
        private List<UserVO> _owners = new();

        /// <summary>
        /// Falls back to the data owner only when no owner is chosen, so the list holds at least
        /// one entry afterwards. It always announces OwnersText and recounts.
        /// </summary>
        private void ResetOwners()
        {
            if (_owners.Count == 0)
                _owners.Add(AppSession.Instance.DataOwnerUser.Values);

            this.RaisePropertyChanged(nameof(OwnersText));
            RefreshTopClientsCount();
        }

        /// <summary>
        /// The dialog offers only the users that the data owner's SetOwner role allows, requires at
        /// least one to be picked, and starts from the current owners and toggles.
        /// </summary>
        private void ChooseOwners()
        {
            var roles = AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.WinClient, SectionType.Search, ActionType.SetOwner);
            var result = UserSelectorDialog.Show(
                Owner,
                new UserSelectorOptions
                {
                    MinSelected = 1,
                    AllowedUsers = DataOwnersBO.ListDataOwnerUsersForRole(
                        roles,
                        AppSession.Instance.DataOwnerUser.Values
                    ),
                    SelectedUsers = _owners,
                    ShowInactiveUsers = _showInactiveUsers,
                    ShowInactiveOrgUnits = _showInactiveOrgUnits
                }
            );
            // A null result means the dialog was cancelled; the owners and toggles stay as they
            // were.
            if (result == null)
                return;

            _showInactiveUsers = result.ShowInactiveUsers;
            _showInactiveOrgUnits = result.ShowInactiveOrgUnits;
            // Copied into a new list, so the page does not keep the dialog's collection.
            _owners = result.Users.ToList();
            ResetOwners();
            // The owners are part of a saved filter's target search, so a change deselects it.
            SavedFilters.Clear();
        }

        /// <summary>
        /// Counts the clients of the selected target group for the chosen owners in the background.
        /// When ShowAlsoInactive is on, a second count with the other flag argument is added. For
        /// example, 40 from the first call and 5 from the second give 45.
        /// </summary>
        internal void RefreshTopClientsCount()
        {
            var target = SelectedTargetGroup?.Value;
            if (target == null)
            {
                TopClientsCount = null;
                return;
            }

            // The kind, the inactive flag and a copy of the owners are captured here, so the
            // background work does not read page state. Clearing or replacing _owners meanwhile
            // does not affect a count that is already running.
            var isPerson = IsPerson;
            var alsoInactive = Filters?.ShowAlsoInactive ?? false;
            var owners = _owners.ToList();
            AsyncHelper.RunAsync(
                () =>
                {
                    IValueObject values = isPerson ? new PersonVO() : new InstitutionVO();
                    // The empty value object only tells the call which kind to count.
                    var count = DynFldItemBO.getNumberOfValuesForUser("1", owners, target, values);
                    if (alsoInactive)
                        count += DynFldItemBO.getNumberOfValuesForUser("0", owners, target, values);
                    return count;
                },
                // A second selection or kind switch may have happened while counting.
                count =>
                {
                    // The count is kept only if the target group and the kind are still the ones
                    // it was started for.
                    if (SelectedTargetGroup?.Value == target && IsPerson == isPerson)
                        TopClientsCount = count;
                });
        }

        /// <summary>
        /// The visit search carries the owner dialog's inactive toggles along with the filter
        /// values.
        /// </summary>
        internal VisitSearchVO BuildVisitSearch() =>
            Filters.ToVisitSearch(_showInactiveUsers, _showInactiveOrgUnits);

        // The chosen owners of the target group search.
        internal TargetSearchVO BuildTargetSearch()
        {
            // The chosen owners are passed by id and user name. The fallback passes the data
            // owner's id with its person's sort name.
            var owners = _owners.Count > 0
                ? _owners.Select(u => new TargetSearchVO.TGOwnerInfo(u.Id, u.UserName)).ToList()
                // Without chosen owners the data owner stands in.
                : new List<TargetSearchVO.TGOwnerInfo> { new(AppSession.Instance.DataOwnerUser.Values.Id, AppSession.Instance.DataOwnerUser.Values.Person.SortName) };
            // With no target group selected, null is passed as the target.
            return Filters.ToTargetSearch(SelectedTargetGroup?.Value, owners);
        }

        /// <summary>
        /// True when no colour-range filter is set but some other visit criterion is. For example,
        /// a note "x" with no colour filters needs dates, while a green filter alone does not.
        /// </summary>
        private static bool RequiresVisitDates(VisitSearchVO visits) =>
            !visits.FilterGreenDaysFromLastVisit && !visits.FilterRedDaysFromLastVisit && !visits.FilterBlueDaysFromLastVisit &&
            (visits.Note.Length > 0 || visits.VisitedBy.Count > 0 || visits.SearchLastVisitName ||
             visits.SearchLastVisitDate || visits.SearchFrequencyCount || visits.SearchNotVisited ||
             visits.FreqConditionText.Length > 0);

        private void Search(bool searchTopClients = false, bool runSegmentation = false)
        {
            // Values are collected once, before anything is read.
            ReadingFilters?.Invoke(this, EventArgs.Empty);

            var visits = BuildVisitSearch();
            // A From at DateTime.MinValue or a To at or after 9998-01-01 counts as an open end,
            // which this kind of visit search refuses.
            if (RequiresVisitDates(visits) && (visits.From == DateTime.MinValue || visits.To >= new DateTime(9998, 01, 01)))
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msgEnterVisitDates", "Please enter a visit date."), Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The row tools are enabled before the search runs and stay on even if it fails.
            Grid.EnableRowTools(true);

            // The busy indicator is shown here and hidden in the finally below, whatever happens
            // in between.
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);

            try
            {
                // The profile, target and message searches are built once and shared by the column
                // list, the search call and the grid config.
                var itemValues = Filters.ToProfileSearch();
                var targets = BuildTargetSearch();
                var messages = Filters.ToMessageSearch();

                // Only the person search takes this object; the institution search has no
                // segmentation argument.
                var runSegmentation_ = new SegmentationSearchVO { RunSegmentation = runSegmentation };

                // The column list is built from the current config plus the selected profiles, so
                // it must come after ToProfileSearch.
                var columns = ColumnList(itemValues.ItemValueRelationVOs);

                var owner = AppSession.Instance.DataOwnerUser.Values;
                var filterByTag = AppSession.Instance.FilterByTag;

                // The inner try handles only InvalidArgumentException. Even then the code carries
                // on to the grid config and the counter, while the outer catch handles every other
                // failure.
                try
                {
                    var searchData = IsPerson
                        ? PersonBO.search(columns, (PersonSearchVO)Filters.ToPersonSearch(), itemValues, visits, targets, messages, runSegmentation_, searchTopClients, owner, !Filters.ShowAllAddresses, Filters.SelectedOrgUnit, filterByTag)
                        : InstitutionBO.search(columns, Filters.ToInstitutionSearch(), itemValues, visits, targets, messages, searchTopClients, owner, Filters.SelectedOrgUnit, filterByTag);

                    // A false result only triggers the warning; the data is still shown.
                    if (!GridConfig_new.ChangeColumnTypes(searchData.Tables[0], (SearchConfigVO)null))
                        AppMessageBox.Show(
                            SharedStringsHelper.Text(
                                "grdWrongValues",
                                "Profile columns contain wrong values. They will be replaced by default value (-1 or 1.1.1970 for dates)."),
                            Caption,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                    Grid.HidePicture();
                    Grid.Grid.DataSource = searchData;
                }
                catch (InvalidArgumentException ex)
                {
                    // ParamName serves both as the text's resource key and as the message caption.
                    AppMessageBox.Show(SharedStringsHelper.Text(ex.ParamName, "Argument too long!"), ex.ParamName);
                }

                // This also runs after an InvalidArgumentException, when the grid still holds the
                // previous results.
                ApplyGridConfig(itemValues.ItemValueRelationVOs, searchTopClients);

                Grid.Counter.RefreshLabels();
            }
            catch (Exception e)
            {
                // The page must keep running - a failed search ends here rather than in the
                // page's caller, and the report is the only trace apart from the log.
                Log.Error(e, "The search of the {Kind} failed", IsPerson ? "persons" : "institutions");
                AppSession.showErrorMessage(e);
            }
            finally
            {
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }
        }

        // The config's columns, the per-kind keys and the selected profile columns;
        // the per-kind keys are only appended when missing, so a saved config keeps its
        // column order with the profiles added at the end.
        private List<string> ColumnList(IEnumerable<DynFldItemVO.ItemValueRelation> profiles)
        {
            // Example for persons: config columns [PERSON_SORTNAME, CITY] get PERSON_ID and
            // WORKPLACE_ID appended, and a profile with id X then adds "CONDITION_DF_X". The
            // config's column order is kept.
            var columns = new SearchConfigBO(Grid.ConfigToolbar.CurrentConfig).getColumnList();
            var defaults = IsPerson
                ? new[] { "PERSON_ID", "PERSON_SORTNAME", "WORKPLACE_ID" }
                : new[] { "INSTITUTION_ID", "INSTITUTION_SORTNAME" };
            columns.AddRange(defaults.Where(c => !columns.Contains(c)));
            foreach (var profile in profiles)
                if (!columns.Contains(profile.DynFldItem.Id.ToString()))
                    columns.Add("CONDITION_DF_" + profile.DynFldItem.Id.ToString());
            return columns;
        }

        /// <summary>
        /// The filters reset first. The owners are emptied so that ResetOwners refills them with
        /// the data owner alone and recounts. FiltersApplied then reports null, meaning no saved
        /// filter.
        /// </summary>
        private void ResetAll()
        {
            Filters.ResetAll();
            _owners.Clear();
            ResetOwners();
            SavedFilters.Clear();
            FiltersApplied?.Invoke(this, null);
        }

        /// <summary>
        /// Filters.Load restores the filter values; the page-owned parts of the search are restored
        /// after it.
        /// </summary>
        internal void ApplySavedFilter(SearchUserFilter filter)
        {
            Filters.Load(filter);

            // The saved target group and its owners come back too.
            if (filter.TargetSearch is { } target)
            {
                // The saved group is matched by id among the current options. If it is not among
                // them, the current selection stays, but the saved owners still replace the chosen
                // ones.
                var selected = TargetGroups.FirstOrDefault(t => t.Value.Id == target.CycleTarget);
                if (selected != null)
                    SelectedTargetGroup = selected;
                // The owners are rebuilt with only their id and user name, which is all that
                // OwnersText and BuildTargetSearch read.
                _owners = target.TGOwners.Select(o => new UserVO(o.UserId) { UserName = o.UserName }).ToList();
            }
            if (filter.VisitSearch is { } visits)
            {
                _showInactiveUsers = visits.ShowInactiveUsers;
                _showInactiveOrgUnits = visits.ShowInactiveOrgUnits;
            }
            // If the saved target had no owners, this falls back to the data owner. It announces
            // OwnersText and recounts either way.
            ResetOwners();

            FiltersApplied?.Invoke(this, filter);
        }

        private SfMultiSortGrid DataGrid => Grid.Grid;

        private void ConfigToolbar_SelectedConfigChanged(object sender, SelectedConfigChangedEventArgs e)
        {
            // A visual-only change reapplies the layout with no profile columns and without the
            // top-clients flag, so the row colouring then depends only on FilterByColor.
            if (e.RunSearch)
                Search();
            else if (e.IsVisualSubset)
                ApplyGridConfig(Array.Empty<DynFldItemVO.ItemValueRelation>(), false);
        }

        /// <summary>
        /// _applyingConfig stays set for the whole application, including the profile columns, and
        /// the finally clears it even when applying throws.
        /// </summary>
        private void ApplyGridConfig(IEnumerable<DynFldItemVO.ItemValueRelation> profiles, bool searchTopClients)
        {
            _applyingConfig = true;
            try
            {
                ApplyGridConfig(searchTopClients);
                foreach (var profile in profiles)
                    ShowColumn("DF_" + profile.DynFldItem.Id.ToString(), profile.DynFldItem.Caption, Color.PaleGreen);
            }
            finally
            {
                _applyingConfig = false;
            }
        }

        // Columns and their order, width, format and group/filter state, handed to the shared
        // config reader, followed by the columns the search itself adds.
        private void ApplyGridConfig(bool searchTopClients)
        {
            // With no config, nothing changes, including the row colouring and the legend.
            var config = Grid.ConfigToolbar.CurrentConfig;
            if (config == null)
                return;

            SfGridConfig.ApplyConfig(DataGrid, config);

            // Grouping and filtering are switched on only when the applied config actually groups
            // or filters columns.
            Grid.ConfigToolbar.GrouppingEnabled = DataGrid.Grid.GroupColumnDescriptions.Count > 0;
            Grid.ConfigToolbar.FilteringEnabled = DataGrid.Columns.Any(c => c.FilterPredicates.Count > 0);
            DataGrid.ShowGroupDropArea = Grid.ConfigToolbar.GrouppingEnabled;
            DataGrid.AllowFiltering = Grid.ConfigToolbar.FilteringEnabled;

            // The Areas option highlights the columns of the child org units.
            if (Filters.ShowAreaColumns && Filters.SelectedOrgUnit != null)
            {
                var areas = new OrgUnitBO(Filters.SelectedOrgUnit).getChildOrgUnits(false).Cast<OrgUnitVO>()
                    .Select(o => o.DisplayName.ToUpper()).ToList();
                foreach (var key in DataGrid.Columns.Select(c => c.MappingName)
                    .Where(k => areas.Contains(k.ToUpper())).ToList())
                    ShowColumn(key, backColor: Color.LightYellow);
            }

            // These columns are shown only if the search returned them; ShowColumn skips missing
            // ones.
            ShowColumn("user_activity_frequency", SharedStringsHelper.Text("UserActivityFrequency", "Estimated frequency"));
            ShowColumn("visit_count", SharedStringsHelper.Text("VisitCount", "Visit count"), Color.LightPink);
            // The target value columns need both a top-clients search and inactive clients.
            if (searchTopClients && Filters.ShowAlsoInactive)
            {
                ShowColumn("target_value", SharedStringsHelper.Text("TargetValue", "Target value"));
                ShowColumn("target_value_changeuser", SharedStringsHelper.Text("TargetValueChangeUser", "Target value change user"));
                ShowColumn("target_value_changedate", SharedStringsHelper.Text("TargetValueChangeDate", "Target value change date"));
            }

            if (Filters.VisitDate.ShowColumn)
                ShowColumn("last_visit_date", SharedStringsHelper.Text("LastVisitDate", "Last visit"), Color.LightPink);
            if (!Filters.ActivityTypes.IsEmpty)
                ShowColumn("last_visit_type", SharedStringsHelper.Text("LastVisitType", "Last visit type"), Color.LightPink);
            if (Filters.VisitedBy.ShowColumn)
            {
                ShowColumn("rep_NAME", SharedStringsHelper.Text("VisitedBy", "Visited by"), Color.LightPink);
                ShowColumn("org_unit", SharedStringsHelper.Text("OrgUnit", "Org. Unit"), Color.LightPink);
            }

            // The flag is set before the rows are refreshed, because Grid_InitializeRow reads it
            // for each row.
            _colorRowsByLastVisit = searchTopClients || Filters.FilterByColor;
            DataGrid.RefreshRowAppearance();

            ShowLegend(_colorRowsByLastVisit);

            DataGrid.SetColumnVisible("TARGETED", true);
        }

        /// <summary>
        /// A missing column is skipped silently, a null caption keeps the current caption, and the
        /// default colour (Color.Empty) keeps the current background.
        /// </summary>
        private void ShowColumn(string key, string caption = null, Color backColor = default)
        {
            if (!DataGrid.ColumnExists(key))
                return;

            DataGrid.SetColumnVisible(key, true);
            if (caption != null)
                DataGrid.SetColumnCaption(key, caption);
            if (!backColor.IsEmpty)
                DataGrid.SetColumnBackColor(key, backColor);
        }

        // A colour given by its name or in HTML notation.
        private static Color ColorOf(string name)
        {
            // Examples: "Red" gives the known colour, "#FF8800" is read as HTML notation, and null
            // or an empty string gives Color.Empty.
            if (string.IsNullOrEmpty(name))
                return Color.Empty;
            var known = Color.FromName(name);
            // FromName returns a colour whose IsKnownColor is false for a name it does not know,
            // so anything else is handed to the HTML parser.
            return known.IsKnownColor ? known : ColorTranslator.FromHtml(name);
        }

        private void Grid_InitializeRow(object sender, SfGridInitializeRowEventArgs e)
        {
            // Without colouring, each row keeps its default background.
            if (!_colorRowsByLastVisit)
                return;

            // The colour comes from the row's own cell. A DBNull cell leaves the row's default
            // background.
            if (DataGrid.GetCellValue(e.Row, "days_from_last_visit_color") is object color && color != DBNull.Value)
                e.BackColor = ColorOf(color.ToString());
        }

        /// <summary>
        /// A move while the configuration is being applied leaves the layout just as it is -
        /// only the user's own change of where a column sits does.
        /// </summary>
        private void Grid_AfterColPosChanged(object sender, EventArgs e)
        {
            // Only moves outside ApplyGridConfig are written into the current config, for the
            // current user.
            if (!_applyingConfig)
                SfGridConfig.UpdateConfig(DataGrid, Grid.ConfigToolbar.CurrentConfig, AppSession.Instance.CurrentUser.Values);
        }

        // One legend item per last-visit range that has a text.
        private void ShowLegend(bool show)
        {
            // Converts the GDI colour into a WPF brush. Freezing makes it immutable so it can be
            // used from any thread, and Color.Empty gives a fully transparent brush.
            LegendItem Item(LastVisitRange range)
            {
                var c = ColorOf(range.Color);
                var brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B));
                brush.Freeze();
                return new LegendItem(brush, range.Text);
            }

            // The items come in the order green, blue, red. Ranges that are null or have no text
            // are left out, and hiding the legend empties it.
            Legend = show
                ? new[] { Filters.GreenRange, Filters.BlueRange, Filters.RedRange }
                    .Where(r => !string.IsNullOrEmpty(r?.Text))
                    .Select(Item)
                    .ToList()
                : new List<LegendItem>();
            this.RaisePropertyChanged(nameof(Legend));
        }

        private void GlobalEvents_OnDynamicProfilesRecalculatedMessageHandler(object sender, DynamicProfilesRecalculatedEventArgs e)
        {
            // The event may arrive after the grid is gone or before its handle exists, and
            // BeginInvoke needs a live handle to marshal the update onto the UI thread.
            if (Grid.IsDisposed || !Grid.IsHandleCreated)
                return;

            _ = Grid.BeginInvoke(() => RefreshDynamicProfiles(e));
        }

        /// <summary>
        /// Updates the cells of the dynamic profiles that were recalculated - rows are matched by
        /// the page's own entity id column rather than among the selected rows, so a recalculation
        /// reaches the whole grid rather than only the part the user has highlighted.
        /// </summary>
        private void RefreshDynamicProfiles(DynamicProfilesRecalculatedEventArgs e)
        {
            // Only a DataSet with at least one table is updated; any other data source is ignored.
            if (DataGrid.DataSource is not DataSet { Tables.Count: > 0 } dataSet)
                return;
            var data = dataSet.Tables[0];

            var idColumn = IsPerson ? "PERSON_ID" : "INSTITUTION_ID";

            foreach (var changed in e.ChangedProfiles)
            {
                // The profile's result column is "DF_" plus its id, matched case-insensitively. A
                // profile not shown in the grid is skipped.
                var column = data.Columns
                    .Cast<DataColumn>()
                    .FirstOrDefault(c => string.Equals(c.ColumnName, "DF_" + changed.DynFldItem.Id.ToString(), StringComparison.OrdinalIgnoreCase));
                if (column == null)
                    continue;

                // Only the first row whose id cell is a Guid equal to the owner's id is updated.
                var row = data.Rows
                    .Cast<DataRow>()
                    .FirstOrDefault(r => r[idColumn] is Guid guid && guid.Equals(changed.Owner.Id));
                if (row != null)
                    row[column] = changed.Value;
            }
        }

        #region Selection
        // A malformed cell gives null instead of throwing inside an event handler.
        private static Guid? GuidOf(string text) => Guid.TryParse(text, out var id) ? id : null;

        // Returns null for rows whose columns do not hold a valid id.
        private InstitutionBO InstitutionOf(object row) =>
            GuidOf(DataGrid.GetCellText(row, "INSTITUTION_ID")) is { } institutionId
                ? new(institutionId)
                : null;

        // Returns null for rows whose columns do not hold a valid pair.
        private PersonBO PersonOf(object row) =>
            GuidOf(DataGrid.GetCellText(row, "PERSON_ID")) is { } personId
            && GuidOf(DataGrid.GetCellText(row, "WORKPLACE_ID")) is { } workplaceId
                ? new(personId, workplaceId)
                : null;

        /// <summary>
        /// Null on the persons page, or when there is no active row or its id cell is not a Guid.
        /// </summary>
        public InstitutionBO SelectedInstitution =>
            IsPerson || DataGrid.ActiveRow == null ? null : InstitutionOf(DataGrid.ActiveRow);

        public PersonBO SelectedPerson =>
            IsInstitution || DataGrid.ActiveRow == null ? null : PersonOf(DataGrid.ActiveRow);

        // With no row selected, the active row acts as the selection.
        private IEnumerable<object> SelectedRows => DataGrid.SelectedRowCount > 0
            ? DataGrid.SelectedRows
            : DataGrid.ActiveRow != null ? new List<object> { DataGrid.ActiveRow } : new List<object>();

        /// <summary>
        /// Rows whose ids do not parse are dropped, so the count can be lower than the number of
        /// selected rows.
        /// </summary>
        public ArrayList SelectedInstitutions =>
            new(IsInstitution
                ? SelectedRows.Select(InstitutionOf).Where(i => i != null).ToArray()
                : Array.Empty<InstitutionBO>());

        public ArrayList SelectedPersons =>
            new(IsPerson ? SelectedRows.Select(PersonOf).Where(p => p != null).ToArray() : Array.Empty<PersonBO>());

        // Value objects rebuilt from the columns of the selected rows.
        public ValueObjectList SelectedObjects
        {
            // This reads only DataGrid.SelectedRows, without the active-row fallback of
            // SelectedRows, and only rows that are DataRowView. Rows that fail to convert are
            // skipped after their error is shown.
            get
            {
                var visits = new ValueObjectList();
                foreach (var row in DataGrid.SelectedRows.OfType<DataRowView>())
                {
                    IValueObject values = IsPerson ? PersonValuesOf(row) : InstitutionValuesOf(row);
                    if (values != null)
                        visits.Add(values);
                }
                return visits;
            }
        }

        /// <summary>
        /// Only one of the two can be non-null, because each selection property returns null for
        /// the other kind.
        /// </summary>
        public object ObjectSelectorValue =>
            (object)SelectedPerson?.Values ?? SelectedInstitution?.Values;

        #region Columns builders
        /// <summary>
        /// A PERSON_ID cell holding DBNull makes the Guid cast throw. The catch shows the error and
        /// null is returned, so one bad row does not stop the others.
        /// </summary>
        private static PersonWithDetailsCVO PersonValuesOf(DataRowView row)
        {
            try
            {
                var person = new PersonWithDetailsCVO((Guid)row["PERSON_ID"])
                {
                    Workplace = new()
                    {
                        Address = new() { GeoUnit = new() },
                        Specialization1 = new()
                    }
                };

                foreach (DataColumn column in row.Row.Table.Columns)
                {
                    // Convert.ToString turns a DBNull cell into an empty string, so empty columns
                    // overwrite the defaults with "".
                    var value = Convert.ToString(row[column.ColumnName]);
                    switch (column.ColumnName)
                    {
                        case "PERSON_FNAME": person.FirstName = value; break;
                        case "PERSON_LNAME": person.LastName = value; break;
                        case "PERSON_PRINTNAME": person.PrintName = value; break;
                        case "PERSON_SORTNAME": person.SortName = value; break;

                        case "ADDRESS_SORTNAME": person.Workplace.Address.SortName = value; break;
                        case "ADDRESS_PRINTNAME": person.Workplace.Address.PrintName = value; break;
                        case "GEOUNIT_NAME": person.Workplace.Address.GeoUnit.GeoUnitName = value; break;
                        case "CONTACTINFO_CITY": person.Workplace.Address.City = value; break;
                        // A valid Guid here replaces the empty placeholder specialization with the
                        // item from SpecializationSL.
                        case "ID_1001_01":
                            if (GuidOf(value) is { } specializationId)
                                person.Workplace.Specialization1 = SpecializationSL.Instance.getItemById(specializationId);
                            break;
                        case "SPECIALIZATION1_NAME":
                            // The name is written only into the placeholder. Column order
                            // therefore matters: a name column read before the id column is lost
                            // when the id replaces the placeholder.
                            if (person.Workplace.Specialization1.IsNew)
                                person.Workplace.Specialization1.SpecializationName = value;
                            break;
                    }
                }

                return person;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }

            return null;
        }

        private static InstitutionVO InstitutionValuesOf(DataRowView row)
        {
            try
            {
                // As for persons, a DBNull INSTITUTION_ID throws and leads to the catch below.
                var institution = new InstitutionVO((Guid)row["INSTITUTION_ID"])
                {
                    Address = new() { GeoUnit = new() }
                };

                foreach (DataColumn column in row.Row.Table.Columns)
                {
                    var value = Convert.ToString(row[column.ColumnName]);
                    switch (column.ColumnName)
                    {
                        case "INSTITUTION_NAME": institution.CompanyName = value; break;
                        case "INSTITUTION_PRINTNAME": institution.PrintName = value; break;
                        case "INSTITUTION_SORTNAME": institution.SortName = value; break;

                        case "ADDRESS_SORTNAME": institution.Address.SortName = value; break;
                        case "ADDRESS_PRINTNAME": institution.Address.PrintName = value; break;
                        case "GEOUNIT_NAME": institution.Address.GeoUnit.GeoUnitName = value; break;
                        case "CONTACTINFO_CITY": institution.Address.City = value; break;
                        case "INSTTYPE_ID":
                            // The cell text is handed to the type list's lookup, and its result
                            // replaces the type.
                            institution.Type = DramerexTypeSL<InstitutionTypeVO>.Instance.GetItemById(new(value));
                            break;
                    }
                }

                return institution;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Shows the error and returns false when the current kind has no valid active row. The
        /// person check can be lifted with AllowEmptySelection.
        /// </summary>
        public bool CanSelect()
        {
            if (IsPerson && !AllowEmptySelection && SelectedPerson == null)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msgSelPerson", "Select person from the list first, please."), "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (IsInstitution && SelectedInstitution == null)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msgSelInstFromList", "Select institution from the list first, please."), "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// On a normal page this opens the detail form; in a dialog it closes with OK, but only
        /// when CanSelect agrees.
        /// </summary>
        private void OnDoubleClick()
        {
            if (!IsDialog)
                ShowDetail();
            else if (CanSelect())
                Close(DialogResult.OK);
        }
        #endregion

        /// <summary>
        /// Wraps the tool actions so that any exception is shown to the user and stops there.
        /// </summary>
        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// A key not listed here is ignored.
        /// </summary>
        private void OnTool(string key)
        {
            switch (key)
            {
                case "tbData_ShowDetail": ShowDetail(); break;
                case "tbData_ShowDynFields": ShowDynFields(); break;
                case "tbData_PlanActivity": PlanActivity(); break;
                case "tbData_NewContactReport": NewContactReport(); break;
                case "tbData_Export": DataGrid.ExportToExcel(null); break;
                case "tbData_UpdateRequest": ShowUpdateRequest(); break;
                case "tbKPD_MarkAsTop1": ShowMarkTopClients(); break;
                case "tbData_MultiProfile": ShowMultiProfileEdit(); break;
                case "tbData_TMDetail": ShowTMDetail(); break;
                case "tbSegmentator_BasicSearch": RunSegmentation(searchTopClients: false); break;
                case "tbSegmentator_TargetGroupSearch": RunSegmentation(searchTopClients: true); break;
                case "tbTemplates_cmdTemplateExport":
                    // The template export needs at least one row and a chosen template; otherwise
                    // nothing happens.
                    if (DataGrid.RowCount > 0 && Grid.SelectedTemplate is { } template)
                        DataGrid.ExportToExcel(template);
                    break;
                case "tbData_Email":
                    if (IsInstitution)
                        OutlookUtil.SendEmail(SelectedInstitutions.Cast<InstitutionBO>().ToList());
                    else
                        OutlookUtil.SendEmail(SelectedPersons.Cast<PersonBO>().ToList());
                    break;
                case "tbData_ConsultingModule": StartConsultingModule(); break;
                case "tbData_ContactInfoEdit": ShowContactInfoEdit(); break;
                case "tbData_PersonOnlineEdit": ShowPersonOnlineEdit(GuiRequestor.FormTypes.PersonOnlineEdit); break;
                case "tbData_SyteviaPersonOnlineEdit": ShowPersonOnlineEdit(GuiRequestor.FormTypes.SyteviaPersonOnlineEdit); break;
            }
        }

        /// <summary>
        /// Nothing happens without a valid active row of the current kind.
        /// </summary>
        private void ShowDetail()
        {
            if (IsPerson && SelectedPerson is { } person)
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, person);
            else if (IsInstitution && SelectedInstitution is { } institution)
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, institution);
        }

        private void ShowDynFields()
        {
            if (IsPerson && SelectedPerson is { } person)
            {
                // The person is loaded before the form opens, because the business object built
                // from the row holds only its ids.
                person.ensureLoaded(false, false);
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, person);
            }
            else if (IsInstitution && SelectedInstitution is { } institution)
            {
                institution.ensureLoaded();
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, institution);
            }
        }

        private static ScheduleGUIO Schedule => (ScheduleGUIO)AppSession.Instance.CurrentSchedule;

        /// <summary>
        /// Uses the selection with the active-row fallback and refuses an empty one with a message.
        /// </summary>
        public void PlanActivity()
        {
            var selection = IsPerson ? SelectedPersons : SelectedInstitutions;
            if (selection.Count == 0)
            {
                AppMessageBox.Show(IsPerson ? SharedStringsHelper.Text("msgSelPerson", "Select persons from the list first, please") : SharedStringsHelper.Text("msgSelInstFromList", "Select institutions from the list first, please"), "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Schedule.DisplayPlanEventMultiDialog(selection.Cast<object>().ToList());
        }

        /// <summary>
        /// The customer is loaded first, then a visit is created on the first open day. The planner
        /// question is asked only if that creation reported success.
        /// </summary>
        private void NewContactReport()
        {
            IBusinessObject customer;
            if (IsPerson)
            {
                if (SelectedPerson is not { } person)
                {
                    AppMessageBox.Show(SharedStringsHelper.Text("msgSelPerson", "Select persons from the list first, please"), "Error");
                    return;
                }

                person.ensureLoaded(false, false);
                customer = person;
            }
            else
            {
                if (SelectedInstitution is not { } institution)
                {
                    AppMessageBox.Show(SharedStringsHelper.Text("msgSelInstFromList", "Select institution from the list please!"), "Error");
                    return;
                }

                institution.ensureLoaded();
                customer = institution;
            }

            if (!Schedule.createNewActivityForFirstOpenDay(customer, true))
                return;

            if (AppMessageBox.Show(SharedStringsHelper.Text("msgShowPlanner", "Do you want to view the Planner now?"), SharedStringsHelper.Text("capQuestion", "Question"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlannerFRM);
        }

        /// <summary>Opens the update request type selector for the selected persons or institutions.</summary>
        private void ShowUpdateRequest()
        {
            // An empty selection opens nothing and shows no message.
            if (IsPerson)
            {
                var persons = SelectedPersons.Cast<PersonBO>().ToList();
                if (persons.Count > 0)
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.UpdateRequestTypeSelectorFRM, persons);
            }
            else
            {
                var institutions = SelectedInstitutions.Cast<InstitutionBO>().ToList();
                if (institutions.Count > 0)
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.UpdateRequestTypeSelectorFRM, institutions);
            }
        }

        /// <summary>
        /// The form receives the value object, not the business object.
        /// </summary>
        private void ShowTMDetail()
        {
            if (IsPerson && SelectedPerson is { } person)
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TMDetailFRM, person.Values);
            else if (IsInstitution && SelectedInstitution is { } institution)
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TMDetailFRM, institution.Values);
        }

        // More than 300 selected records need a confirmation first.
        public bool ShowMultiProfileEdit()
        {
            // Counts only the explicitly selected rows. For example, 301 rows ask for
            // confirmation, while 300 go ahead, and answering No returns false.
            if (DataGrid.SelectedRowCount > 300
                && AppMessageBox.Show(string.Format(SharedStringsHelper.Text("msgTooManyProfiles", "You have requested to edit {0} records. Handling such a large amount of data can take some time. Are you sure you want to continue?"), DataGrid.SelectedRowCount), "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                return false;

            // The busy indicator covers the building of the value objects. The finally hides it
            // even if that throws, and the profiles window opens only afterwards.
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
            IValueObject record;
            try
            {
                // Rows that fail to convert show an error each and are left out of the list.
                var values = SelectedObjects;
                if (IsPerson)
                {
                    ProfilesManager.Instance.PersonsProfiles.Add(values);
                    // The new empty record only tells the profiles window which kind to show.
                    record = new PersonVO();
                }
                else
                {
                    ProfilesManager.Instance.InstitutionsProfiles.Add(values);
                    record = new InstitutionVO();
                }
            }
            finally
            {
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }

            ProfilesManager.Instance.Show(false, record);
            return true;
        }

        private void ShowMarkTopClients()
        {
            // The handler is attached before the form is requested, so its completion cannot be
            // missed. It is detached again in the handler itself and in Dispose.
            GuiRequestor.Instance.OnDialogCompletedMessageHandler += MarkTopClients_DialogCompleted;
            GuiRequestor.Instance.DemandFormDisplay(
                GuiRequestor.FormTypes.MarkTopClientsFRM,
                IsPerson ? SelectedPersons : SelectedInstitutions,
                _owners.Distinct().ToList());
        }

        // The target groups and the counter are refreshed only when the dialog was confirmed.
        private void MarkTopClients_DialogCompleted(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            // The handler detaches itself first, so each subscription reacts to just one
            // completion reported by GuiRequestor, even when it returns early.
            GuiRequestor.Instance.OnDialogCompletedMessageHandler -= MarkTopClients_DialogCompleted;

            if (e.DialogResult != DialogResult.OK)
                return;

            // Marking can change the target groups, so the options are rebuilt and the count is
            // refreshed.
            LoadTargetGroups();
            RefreshTopClientsCount();
        }

        private void RunSegmentation(bool searchTopClients)
        {
            // The same search with segmentation switched on, followed by the segmentation report.
            Search(searchTopClients, runSegmentation: true);

            var rdl = AppSession.Instance.SystemInfo.Values.SegementatorRDL;
            // The report is looked up by the RDL from the system info. When none is found, a
            // message naming that RDL is shown instead.
            var report = AppSession.Instance.getLocalRSReportByRDL(rdl);
            if (report == null)
                AppMessageBox.Show(string.Format(SharedStringsHelper.Text("msgReportNotFound", "Report {0} not found."), rdl), SharedStringsHelper.Text("capError", "Error"));
            else
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.RSReportFRM, AppSession.Instance.ReportManager, report, LocalizationHelper.Instance.Culture);
        }

        private void StartConsultingModule()
        {
            var retirementCaption = SharedStringsHelper.Text("mnuConsulting_RiskAndPensions", "Makléř");
            var retirementIcon = ImageListFRM.GetIcon(ImageListFRM.Icons.Makler);
            object customer;
            // The module opens only for a valid active row of the current kind; otherwise nothing
            // happens.
            if (IsPerson && SelectedPerson is { } person)
            {
                person.ensureLoaded(true, true, false);
                customer = person;
            }
            else if (IsInstitution && SelectedInstitution is { } institution)
            {
                institution.ensureLoaded();
                customer = institution;
            }
            else
            {
                return;
            }

            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ConsultingModule, retirementCaption, customer, retirementIcon);
        }

        private void ShowContactInfoEdit()
        {
            // A person is passed as the business object, while an institution is passed as its
            // value object.
            if (IsPerson && SelectedPerson is { } person)
            {
                person.ensureLoaded(true, true);
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ContactInfoEdit, person);
            }
            else if (IsInstitution && SelectedInstitution is { } institution)
            {
                institution.ensureLoaded();
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ContactInfoEdit, institution.Values);
            }
        }

        /// <summary>
        /// Without a selected person, including on the institutions page, the form opens with no
        /// person.
        /// </summary>
        private void ShowPersonOnlineEdit(GuiRequestor.FormTypes form)
        {
            if (IsPerson && SelectedPerson is { } person)
            {
                person.ensureLoaded(true, true);
                GuiRequestor.Instance.DemandFormDisplay(form, person);
            }
            else
            {
                GuiRequestor.Instance.DemandFormDisplay(form);
            }
        }

        /// <summary>
        /// Turns the selected customers into new visits of the selected schedule day and
        /// drags them out of the grid.
        /// </summary>
        private void Grid_SelectionDrag(object sender, CancelEventArgs e)
        {
            // An empty selection shows a message and no drag starts.
            var selection = IsPerson ? SelectedPersons : SelectedInstitutions;
            if (selection.Count == 0)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msgNoRowsSelectedMaybeGrouping", "No rows selected, probably you are trying DRAG when is used GROUPING."), Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            List<ActivityBO> visits = new();

            foreach (IBusinessObject selected in selection)
            {
                ActivityVO activityData = new()
                {
                    Type = selected is PersonBO ? ActivityTypeSL.Instance.getDefaultActivityType(AppSession.Instance.SystemInfo.Values.DefaultActivityType, AppSession.Instance.DataOwnerUser) : ActivityTypeSL.Instance.getInstitutionVisit(),
                    ScheduleDay = Schedule.SelectedScheduleDay.Values,
                    DateFrom = Schedule.SelectedScheduleDay.Values.Date,
                    Owner = AppSession.Instance.DataOwnerUser.Values,
                    ReferencedObject = selected.ValuesVO
                };

                // Values up to 3 are cast to both time-range enums, and the start and end times
                // come from TimeRangeBO. Larger values fall back to Morning without setting any
                // start or end time.
                if (AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange <= 3)
                {
                    activityData.TimeRange = (ActivityVO.ActivityTimeRangeType)AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange;
                    TimeRangeBO timeForTimeRange = new((TimeRangeBO.TimeRangeType)AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange);
                    activityData.TimeStart = timeForTimeRange.TimeStart;
                    activityData.TimeEnd = timeForTimeRange.TimeEnd;
                }
                else
                {
                    activityData.TimeRange = ActivityVO.ActivityTimeRangeType.Morning;
                }

                // Each visit is filled from its customer, so the dragged list holds complete
                // activities.
                ActivityBO newActivity = new(activityData);

                if (selected is PersonBO user)
                    newActivity.updateActivityValues(user);
                else
                    newActivity.updateActivityValues((InstitutionBO)selected);

                visits.Add(newActivity);
            }

            // The list is exposed to PlanVisits only for the duration of the drag. The finally
            // clears it once DoDragDrop returns or throws.
            _draggedVisits = visits;
            try
            {
                DataGrid.DoDragDrop(visits, DragDropEffects.Move);
            }
            finally
            {
                _draggedVisits = null;
            }
        }

        /// <summary>
        /// The page removes itself from all three event sources it may have joined, so none of them
        /// keeps it alive after it closes.
        /// </summary>
        public override void Dispose()
        {
            _subscriptions.Dispose();
            // Removing a handler that was never added has no effect, so this is fine even when
            // dynamic profiles are off.
            GlobalEvents.Instance.OnDynamicProfilesRecalculatedMessageHandler -= GlobalEvents_OnDynamicProfilesRecalculatedMessageHandler;

            // The dialog subscription runs to its end once a selection is made; the page may
            // well be closed at a moment when it has not been - tear it down here too.
            GuiRequestor.Instance.OnDialogCompletedMessageHandler -= MarkTopClients_DialogCompleted;
        }
    }
}
