/*
 * Runs a territory search for a chosen search configuration and shows the resulting DataTable in a
 * Syncfusion grid. The grid lets users edit profile and cycle-plan cells, tracks each edited cell
 * and saves those cells back. The constructor picks the mode, configuration and filters. RunSearch
 * then calls DoSearch, which builds the DataSet, binds it through Bind and styles the grid in
 * ApplyGridConfig. Shared state ties these together: the DataSet (tables "Data", "Modified",
 * "Config"), the _modified set mirrored into the "Modified" table, and the _editable map that
 * ApplyGridConfig fills and that CanEdit and Data_ColumnChanged read. A timer writes the DataSet
 * to an XML backup while edits are unsaved, and RestoreBackup reloads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.SearchConfig;
using dalnetix.Client.Presentation.SalesData;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core.Dto;
using Dalnetix.CyclePlan.Contract;
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.CyclePlan.Contract.ET;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.CombinedVOs;
using WinClient.Core;
using ReactiveUI;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Helpers;
using Syncfusion.UI.Xaml.ScrollAxis;

namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement;

/// <summary>
/// The Territory Management page.
/// Runs the TM search with its filters, configures the <see cref="TMGridCTRL"/>
/// and handles editing, saving and the data actions.
/// </summary>
public sealed class TMPage : ModulePage, IObjectSelector
{
    private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<TMPage>();

    /// <summary>
    /// Back color for any cell whose (row Id, column) pair is in _modified. CellColor checks this
    /// first, so an edited cell shows this color even in a column that is editable by row.
    /// </summary>
    private static readonly Color ModifiedColor = Color.Wheat;
    /// <summary>
    /// Used only for cells of columns whose editability depends on another column of the same row,
    /// and only when CanEdit allows that row. Columns that are always editable keep the default
    /// color.
    /// </summary>
    private static readonly Color EditableByRowColor = Color.FromArgb(224, 178, 235);

    /// <summary>
    /// File holding the last unsaved territory management data.
    /// </summary>
    private const string BackupFile = "TM_dataRestore.xml";

    /// <summary>
    /// True when the page was opened with a given configuration. Filters are then hidden
    /// (HasFilters), profile editing stays as set at construction, and RestoreBackup does nothing.
    /// </summary>
    private readonly bool _fixedConfig;
    /// <summary>
    /// Holds the SelectedConfig subscription made in the constructor. Dispose releases it.
    /// </summary>
    private readonly IDisposable _subscriptions;
    /// <summary>
    /// Holds the tables "Modified", "Config" and, after a search, "Data". It is null before the
    /// first search and after ClearResult. The same DataSet is written to and read back from the
    /// backup file.
    /// </summary>
    private DataSet _ds;
    /// <summary>
    /// Table bound to the grid. It is normally the "Data" table of _ds. In District mode with
    /// grouping it is a separate grouped table, so Data_ColumnChanged is not attached and edits
    /// there are not tracked.
    /// </summary>
    private DataTable _shown;
    /// <summary>
    /// Rebuilt for each search and restore from the selected configuration. It adds the calculated
    /// columns to the data table and recalculates a row after a change.
    /// </summary>
    private TMFormulaEvaluator _formulas;
    /// <summary>
    /// Starts true only for representative users without a given configuration. DoSearch and
    /// RestoreBackup set it true whenever no configuration was given. ApplyGridConfig ignores it in
    /// District mode.
    /// </summary>
    private bool _allowProfileEdit;
    private TMModeOption _mode;
    private TMConfigOption _selectedConfig;
    private string _periodText;
    private TMTargetGroupOption _selectedTargetGroup;
    private bool _onlyWithExpense;
    private bool _onlyWithContract;
    private bool _noEmptyRows;
    private bool _showRepresentativeColumn;
    /// <summary>
    /// Non-null only while Grid_SelectionDrag runs DoDragDrop. PlanVisitsModel reads it through the
    /// lambda given in the constructor.
    /// </summary>
    private List<ActivityBO> _draggedVisits;
    /// <summary>
    /// Packaged installs keep the backup under the package's local data folder; other installs keep
    /// it next to the executable.
    /// </summary>
    private readonly string _backupPath = PackageInfo.IsPackaged
        ? Path.Combine(PackageInfo.LocalDataRoot, BackupFile)
        : Path.Combine(Application.StartupPath, BackupFile);
    /// <summary>
    /// WinForms timer, so WriteBackup runs on the UI thread and does not race with edits to _ds.
    /// </summary>
    private readonly System.Windows.Forms.Timer _backupTimer = new System.Windows.Forms.Timer();
    /// <summary>
    /// Maps each editable column to the name of the row column whose value "1" allows editing, or
    /// to null when the column is editable in every row. ApplyGridConfig clears and rebuilds it.
    /// </summary>
    private readonly Dictionary<string, string> _editable = new Dictionary<string, string>();
    /// <summary>
    /// One entry per edited cell as (row Id, column name). Because this is a set, repeated edits of
    /// the same cell add only one row to the "Modified" table.
    /// </summary>
    private readonly HashSet<(Guid, string)> _modified = new HashSet<(Guid, string)>();
    /// <summary>
    /// Cleared while code writes to the data table itself (formula columns, recalculation, profile
    /// refresh). This keeps those writes from being recorded as user edits and from re-entering
    /// Data_ColumnChanged.
    /// </summary>
    private bool _monitorChanges = true;
    /// <summary>
    /// Whether AddSummaries runs. DoSearch sets it from the row-count threshold, and the
    /// "tbData_Summaries" tool overrides it.
    /// </summary>
    private bool _showSummaries = true;
    private IReadOnlyList<TMConfigOption> _configs = Array.Empty<TMConfigOption>();
    private List<UserVO> _users = new List<UserVO>();

    /// <summary>
    /// A non-null fixedConfig locks the page to that one configuration. Otherwise mode,
    /// configurations, target groups and representatives are loaded from the session.
    /// </summary>
    public TMPage(IWin32Window owner, string caption, SearchConfigOrgUnitVO fixedConfig = null) : base(owner, caption)
    {
        _fixedConfig = fixedConfig is not null;
        SpringObjectAttribute.InjectObject(this);
        // Loads the data owner's person so that Person.Type is available in the next line.
        new PersonBO(AppSession.Instance.DataOwnerUser.Values.Person).ensureLoaded(false, false, false);
        _allowProfileEdit = !_fixedConfig && AppSession.Instance.DataOwnerUser.Values.Person.Type.IsRepresentative;

        Grid = new TMGridCTRL { Dock = DockStyle.Fill };
        Grid.ToolClicked += Grid_ToolClicked;
        // Double-clicking a row opens the same detail form as the "tbData_TMDetail" tool.
        Grid.Grid.DoubleClickRow += (_, _) => ShowTMDetail();
        Grid.Grid.InitializeRow += Grid_InitializeRow;
        // Grid configuration is re-applied each time the grid raises InitializeLayout, not only
        // after a search.
        Grid.Grid.InitializeLayout += (_, _) => ApplyGridConfig();
        Grid.Grid.SelectionDrag += Grid_SelectionDrag;
        Grid.Grid.Grid.EditTrigger = EditTrigger.OnTap;
        Grid.Grid.Grid.CurrentCellBeginEdit += Grid_CurrentCellBeginEdit;
        Grid.Grid.Grid.CurrentCellEndEdit += Grid_CurrentCellEndEdit;
        Grid.Grid.Grid.PreviewKeyDown += Grid_PreviewKeyDown;
        InitializeTools();

        // The lambda is read when a drop happens, so the model sees the list built by the drag
        // that is in progress.
        PlanVisits = new PlanVisitsModel(() => _draggedVisits, Grid);
        if (AppSession.Instance.HasRightsForContracts())
        {
            // Created only for users with contract rights; otherwise ContractToolbar stays null.
            ContractToolbar = new WpfContractToolbar(Grid.Toolbars, this, welvolor.dalnetix.Client.Win.App.Controls.ContractToolbar.ContractToolbarType.All, false, new List<string>(), 0, 3);
        }
        // Toolbar positions are loaded after the optional contract toolbar is added, so that
        // toolbar takes part in the saved layout.
        Grid.Toolbars.LoadPositions("TMGridCTRL", true);

        // Person and Institution modes appear only when the session has configurations for them.
        // District is always added, so Modes is never empty and Modes[0] is always valid.
        Modes = new[]
        {
            AppSession.Instance.TMGridConfigsPerson.Count > 0 ? new TMModeOption(TMMode.Person, SharedStringsHelper.Text("rbPerson", "Person")) : null,
            AppSession.Instance.TMGridConfigsInstitution.Count > 0 ? new TMModeOption(TMMode.Institution, SharedStringsHelper.Text("rbInstitution", "Institution")) : null,
            new TMModeOption(TMMode.District, SharedStringsHelper.Text("rbDistrict", "District"))
        }.Where(m => m != null).ToList();

        Representatives = new CheckTreeViewModel(false);
        Search = ReactiveCommand.Create(RunSearch);

        if (_fixedConfig)
        {
            // Uses the mode matching the given configuration's key. Any key other than Person or
            // Institution maps to District.
            _mode = Modes.FirstOrDefault(m => m.Mode == ModeOf(fixedConfig.Config.CfgKey)) ?? Modes[0];
            Configs = new[] { new TMConfigOption(fixedConfig, fixedConfig.Config.Caption) };
            _selectedConfig = Configs[0];
            // SelectedConfig was set through its field, which raises no change, so the
            // configuration defaults are applied here directly.
            ApplySelectedConfig();
        }
        else
        {
            // The preferred configuration key only picks the starting mode. If that mode is not
            // available, the first one in Modes is used.
            SearchConfigVO.ConfigKey preferred = TMDetailCTRL.GetTypeFromParametrization();
            _mode = Modes.FirstOrDefault(m => m.Mode == ModeOf(preferred)) ?? Modes[0];
            LoadConfigs();
            LoadTargetGroups();
            LoadRepresentatives();
        }

        UpdateModeTools();
        Grid.ShowPicture();
        ResetFilterCommand = ReactiveCommand.Create<string>(ResetFilter);
        // After this subscription, every change of SelectedConfig resets the period text, the
        // three option checkboxes and the Print tool to the new configuration's values.
        _subscriptions = this.WhenAnyValue(p => p.SelectedConfig).Subscribe(_ => ApplySelectedConfig());

        // The setting is given in seconds. For example, the default "60" gives a 60000 ms
        // interval.
        _backupTimer.Interval = Convert.ToInt32(ApplicationHelper.getAppConfigSetting("TM_SAVE_INTERVAL_SEC", "60")) * 1000;
        _backupTimer.Tick += (_, _) => WriteBackup();
        _backupTimer.Start();
    }

    /// <summary>
    /// The grid control of the page.
    /// </summary>
    public TMGridCTRL Grid { get; }

    /// <summary>
    /// Toolbar for the contracts of the selected person or institution.
    /// Null when the user has no rights for contracts.
    /// </summary>
    public WpfContractToolbar ContractToolbar { get; }

    /// <summary>
    /// Filled by SpringObjectAttribute.InjectObject in the constructor. Save uses it for cycle-plan
    /// items.
    /// </summary>
    [SpringObject("CyclePlanService")]
    public ICyclePlanService CyclePlanService { get; set; }

    public bool HasFilters => !_fixedConfig;

    public IReadOnlyList<TMModeOption> Modes { get; }

    public TMModeOption Mode
    {
        get => _mode;
        // The change is ignored for null or the current mode, and also when the user cancels the
        // save prompt. Otherwise configurations are reloaded and the grid is cleared, because the
        // old result belongs to the previous mode.
        set
        {
            if (value == null || value == _mode || !ConfirmLeaveChanges())
            {
                return;
            }
            this.RaiseAndSetIfChanged(ref _mode, value);
            this.RaisePropertyChanged(nameof(IsDistrict));
            UpdateModeTools();
            LoadConfigs();
            ClearResult();
        }
    }

    public bool IsDistrict => Mode?.Mode == TMMode.District;

    /// <summary>
    /// In Person and Institution modes the key follows the mode. District lists configurations from
    /// both lists, so there the selected configuration's own key decides, or Unknown when nothing
    /// is selected.
    /// </summary>
    private SearchConfigVO.ConfigKey ConfigKey => Mode.Mode switch
    {
        TMMode.Person => SearchConfigVO.ConfigKey.Person,
        TMMode.Institution => SearchConfigVO.ConfigKey.Institution,
        _ => SelectedConfig?.Value.Config.CfgKey ?? SearchConfigVO.ConfigKey.Unknown
    };

    private static TMMode ModeOf(SearchConfigVO.ConfigKey key) => key switch
    {
        SearchConfigVO.ConfigKey.Person => TMMode.Person,
        SearchConfigVO.ConfigKey.Institution => TMMode.Institution,
        _ => TMMode.District
    };

    public IReadOnlyList<TMConfigOption> Configs
    {
        get => _configs;
        private set => this.RaiseAndSetIfChanged(ref _configs, value);
    }

    public TMConfigOption SelectedConfig
    {
        get => _selectedConfig;
        set => this.RaiseAndSetIfChanged(ref _selectedConfig, value);
    }

    public string PeriodText
    {
        get => _periodText;
        private set => this.RaiseAndSetIfChanged(ref _periodText, value);
    }

    /// <summary>
    /// The first entry is always the "no value" option with a null Value; LoadTargetGroups builds
    /// it that way.
    /// </summary>
    public IReadOnlyList<TMTargetGroupOption> TargetGroups { get; private set; } = Array.Empty<TMTargetGroupOption>();

    public TMTargetGroupOption SelectedTargetGroup
    {
        get => _selectedTargetGroup;
        // Only a real target group is stored in the session, where LoadTargetGroups preselects it
        // next time. Picking the empty option leaves the session value unchanged.
        set
        {
            this.RaiseAndSetIfChanged(ref _selectedTargetGroup, value);
            this.RaisePropertyChanged(nameof(IsTargetGroupDefault));
            if (value?.Value is not null)
            {
                AppSession.Instance.SelectedTargetGroup = value.Value;
            }
        }
    }

    /// <summary>
    /// More than one, because the first entry is the empty placeholder.
    /// </summary>
    public bool HasTargetGroups => TargetGroups.Count > 1;

    public bool IsTargetGroupDefault => SelectedTargetGroup?.Value is null;

    public bool OnlyWithExpense
    {
        get => _onlyWithExpense;
        set
        {
            // Each option setter also raises OptionsCount and IsOptionsDefault, since both are
            // computed from the three flags.
            this.RaiseAndSetIfChanged(ref _onlyWithExpense, value);
            this.RaisePropertyChanged(nameof(OptionsCount));
            this.RaisePropertyChanged(nameof(IsOptionsDefault));
        }
    }

    public bool OnlyWithContract
    {
        get => _onlyWithContract;
        set
        {
            this.RaiseAndSetIfChanged(ref _onlyWithContract, value);
            this.RaisePropertyChanged(nameof(OptionsCount));
            this.RaisePropertyChanged(nameof(IsOptionsDefault));
        }
    }

    public bool NoEmptyRows
    {
        get => _noEmptyRows;
        set
        {
            this.RaiseAndSetIfChanged(ref _noEmptyRows, value);
            this.RaisePropertyChanged(nameof(OptionsCount));
            this.RaisePropertyChanged(nameof(IsOptionsDefault));
        }
    }

    public bool IsOptionsDefault => !OptionsCount.HasValue;

    /// <summary>
    /// Counts the checked options and returns null instead of 0, which IsOptionsDefault relies on.
    /// For example, expense and no-empty-rows checked gives 2; nothing checked gives null.
    /// </summary>
    public int? OptionsCount
    {
        get
        {
            int count = (OnlyWithExpense ? 1 : 0) + (OnlyWithContract ? 1 : 0) + (NoEmptyRows ? 1 : 0);
            return count != 0 ? count : null;
        }
    }

    public CheckTreeViewModel Representatives { get; }

    public bool CanChooseRepresentatives { get; private set; }

    public bool ShowRepresentativeColumn
    {
        get => _showRepresentativeColumn;
        set => this.RaiseAndSetIfChanged(ref _showRepresentativeColumn, value);
    }

    internal IReadOnlyList<UserVO> RepresentativeUsers => _users;

    public ReactiveCommand<Unit, Unit> Search { get; }

    public ReactiveCommand<string, Unit> ResetFilterCommand { get; }

    /// <summary>
    /// The parameter is the filter name bound to the reset command. Unknown names do nothing.
    /// Resetting the target group picks the empty first entry.
    /// </summary>
    private void ResetFilter(string filter)
    {
        switch (filter)
        {
            case "Representatives":
                Representatives.Reset();
                break;
            case "TargetGroup":
                SelectedTargetGroup = TargetGroups.FirstOrDefault();
                break;
            case "Options":
                OnlyWithExpense = false;
                OnlyWithContract = false;
                NoEmptyRows = false;
                break;
        }
    }

    /// <summary>
    /// Drops surrounding whitespace and any trailing colon from the shared label text.
    /// </summary>
    public static string TargetGroupLabel => Strings.lblTargetGroup.Trim().TrimEnd(':');

    public static string RepresentativesLabel => Strings.txtRepresentative;

    public static string OptionsLabel => Strings.SalesData_Options;

    public static string OnlyWithExpenseText => SharedStringsHelper.Text("chkAllPersonWithExpense", "only with expense");

    public static string OnlyWithContractText => SharedStringsHelper.Text("cbContractsOnly", "only with contract");

    public static string NoEmptyRowsText => SharedStringsHelper.Text("chkNoEmptyRows", "no empty rows");

    /// <summary>
    /// Removes trailing dots, spaces and ellipsis from the button text.
    /// </summary>
    public static string SearchText => Strings.cmdRunSearch.TrimEnd('.', ' ', '…');

    /// <summary>
    /// District mode merges the person and institution lists. Sorting by caption happens before
    /// Distinct by id, and Distinct keeps the first occurrence, so the list stays in caption order.
    /// Print versions are shown in square brackets.
    /// </summary>
    private void LoadConfigs()
    {
        List<SearchConfigOrgUnitVO> configs = Mode.Mode switch
        {
            TMMode.Person => new List<SearchConfigOrgUnitVO>(AppSession.Instance.TMGridConfigsPerson),
            TMMode.Institution => new List<SearchConfigOrgUnitVO>(AppSession.Instance.TMGridConfigsInstitution),
            _ => AppSession.Instance.TMGridConfigsPerson.Concat(AppSession.Instance.TMGridConfigsInstitution).ToList()
        };
        configs.Sort(new SearchConfigOrgUnitVO.ConfigCaptionComparer());
        Configs = configs
            .Distinct(new SearchConfigOrgUnitVO.ConfigIdComparer())
            .Select(c => new TMConfigOption(c, c.Config.VersionForPrint ? "[" + c.Config.Caption + "]" : c.Config.Caption))
            .ToList();
        // Selecting the first configuration sets the defaults through the subscription once it
        // exists. When no configuration exists, SelectedConfig is null and the user is told the
        // module cannot be loaded.
        SelectedConfig = Configs.FirstOrDefault();
        if (SelectedConfig == null)
        {
            AppMessageBox.Show(SharedStringsHelper.Text("msgNoConfig", "You have no config for Territory Management in system. Module cannot be loaded!"));
        }
    }

    private void ApplySelectedConfig()
    {
        SearchConfigVO config = SelectedConfig?.Value.Config;
        if (config is null)
        {
            PeriodText = null;
            return;
        }
        // Shows the period name followed by its start and end dates in short date format, in
        // parentheses. There is no text when the configuration has no period.
        PeriodText = config.Period is null
            ? null
            : string.Format("{0} ({1:d} - {2:d})", config.Period.Name, config.Period.DateFrom, config.Period.DateTo);
        OnlyWithExpense = config.ShowAllExpenses;
        OnlyWithContract = config.ShowAllContracts;
        NoEmptyRows = config.NoEmptyRows;
        Grid.SetToolEnabled("Print", config.VersionForPrint);
    }

    /// <summary>
    /// Writes the _selectedTargetGroup field directly, so restoring the preselection raises no
    /// change and does not write back to the session.
    /// </summary>
    private void LoadTargetGroups()
    {
        DynFldItemVO selected = AppSession.Instance.SelectedTargetGroup;
        TargetGroups = new[] { new TMTargetGroupOption((DynFldItemVO)null, Strings.msgNoValue) }
            .Concat(AppSession.Instance.TargetGroupList.Select(t => new TMTargetGroupOption(t, t.DisplayName)))
            .ToList();
        // A stored group is preselected only if an entry with the same Id still exists; otherwise
        // the empty first entry is used.
        _selectedTargetGroup = TargetGroups.FirstOrDefault(t => t.Value is not null && selected is not null && t.Value.Id.Equals(selected.Id))
            ?? TargetGroups[0];
    }

    /// <summary>
    /// Lists data-owner users who may view this section. With fewer than two users nothing is
    /// loaded, CanChooseRepresentatives stays false, and SearchedUsers then uses only the current
    /// user.
    /// </summary>
    private void LoadRepresentatives()
    {
        List<UserVO> users = DataOwnersBO.ListDataOwnerUsersForRole(
            AppSession.Instance.FindUserRoles(SectionType.TerritoryManagement, ActionType.View),
            AppSession.Instance.DataOwnerUser.Values);
        if (users.Count < 2)
        {
            return;
        }

        List<Guid> personTypes = AppSession.Instance.GetModuleSetting<TerritoryManagementModuleSetting>().DataOfPersonTypes;
        // When the module setting names no person types, the first person type marked as
        // representative is used. If none exists, the list stays empty and every user is filtered
        // out.
        if (!personTypes.Any())
        {
            PersonTypeVO representativeType = DramerexTypeSL<PersonTypeVO, DramerexTypeSL<PersonTypeVO>>.Instance.List.FirstOrDefault(t => t.IsRepresentative);
            if (representativeType is not null)
            {
                personTypes.Add(representativeType.Id);
            }
        }

        // Users whose person has no type are loaded first, including deactivated persons. Those
        // still without a type after loading are removed by the next line.
        foreach (UserVO user in users.Where(u => u.Person.Type is null))
        {
            new PersonBO(user.Person, false).ensureLoadedDeactivated();
        }
        users.RemoveAll(u => u.Person.Type is null || !personTypes.Contains(u.Person.Type.Id));

        _users = users;
        CanChooseRepresentatives = users.Count > 0;
        Guid me = AppSession.Instance.DataOwnerUser.Values.Id;
        // The current user is checked by default only if they are among the listed
        // representatives.
        Representatives.HasDefaults = users.Any(u => u.Id == me);
        Representatives.Load(
            users.OrderBy(u => u.UserName, StringComparer.CurrentCultureIgnoreCase).Select(u => new FilterNodeData(u.Id, u.UserName, true)),
            users.Any(u => u.Id == me) ? new[] { me } : Array.Empty<Guid>());
    }

    /// <summary>
    /// Keeps only checked ids that belong to loaded users. If none remain, including when
    /// representatives cannot be chosen, the search runs for the current data owner alone, so the
    /// user list is never empty.
    /// </summary>
    private List<UserVO> SearchedUsers()
    {
        List<Guid> ids = CanChooseRepresentatives ? Representatives.GetCheckedIds() : new List<Guid>();
        List<UserVO> users = _users.Where(u => ids.Contains(u.Id)).ToList();
        if (users.Count <= 0)
        {
            return new List<UserVO> { AppSession.Instance.DataOwnerUser.Values };
        }
        return users;
    }

    private void InitializeTools()
    {
        Grid.SetToolVisible("Print", AppSession.Instance.IsUserInRole(SectionType.TerritoryManagement, ActionType.Print));
        Grid.SetToolVisible("tbKPD_MarkAsTop1", AppSession.Instance.IsUserInRole(SectionType.KPD, ActionType.Edit));
        Grid.SetToolVisible("tbData_Export", AppSession.Instance.IsUserInRole(SectionType.TerritoryManagement, ActionType.Export));
        Grid.SetToolVisible("tbData_Report", AppSession.Instance.IsUserInRole(SectionType.TerritoryManagement, ActionType.ViewReport));

        // The two cycle-plan approval tools are both shown and enabled only for users who may
        // approve cycle plans.
        bool canApprove = AppSession.Instance.IsUserInRole(SectionType.TerritoryManagement, ActionType.ApproveCyclePlan);
        foreach (string tool in new[] { "tbCyclePlan_ShowOnlyProposedItems", "tbCyclePlan_ApproveCyclePlan" })
        {
            Grid.SetToolVisible(tool, canApprove);
            Grid.SetToolEnabled(tool, canApprove);
        }
        Grid.UpdateCyclePlanToolbar();
        // Summaries start checked; DoSearch later sets this state from the row count.
        Grid.SetChecked("tbData_Summaries", true);
    }

    private void UpdateModeTools()
    {
        bool notDistrict = !IsDistrict;
        // The detail tool icon is set per mode. The icon only matters outside District, because
        // the next loop hides the tool in District mode.
        Grid.SetToolImage("tbData_ShowDetail", Mode.Mode == TMMode.Person ? "User.png" : "Institution.png");
        foreach (string tool in new[] { "tbData_ShowDetail", "tbData_ShowDynFields", "tbData_MultiProfile", "tbData_TMDetail" })
        {
            Grid.SetToolVisible(tool, notDistrict);
        }
        // Activity planning also needs the user not to hold the "no activity planning" role.
        Grid.SetToolVisible("tbData_PlanActivity", notDistrict && !AppSession.Instance.IsUserInRole(SectionType.Activity, ActionType.NoActivityPlanning));
    }

    /// <summary>
    /// Dispatches toolbar keys. Any exception from a tool is shown to the user instead of leaving
    /// this handler; unknown keys do nothing.
    /// </summary>
    private void Grid_ToolClicked(object sender, string key)
    {
        try
        {
            switch (key)
            {
                case "Save":
                    Save();
                    break;
                case "tbData_ShowDetail":
                    if (SelectedPerson is not null)
                    {
                        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, new object[] { SelectedPerson });
                    }
                    else if (SelectedInstitution is not null)
                    {
                        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, new object[] { SelectedInstitution });
                    }
                    break;
                case "tbData_ShowDynFields":
                    ShowProfiles();
                    break;
                case "tbData_TMDetail":
                    ShowTMDetail();
                    break;
                case "tbData_MultiProfile":
                    ShowMultiProfileEdit();
                    break;
                case "tbData_PlanActivity":
                    PlanActivity();
                    break;
                case "tbKPD_MarkAsTop1":
                    ShowMarkTopClients();
                    break;
                case "Print":
                    Print();
                    break;
                case "tbData_Export":
                    Grid.Grid.ExportToExcel(null);
                    break;
                case "tbData_Report":
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TeritoryManagementReportFRM);
                    break;
                case "tbTools_Grouping":
                    // The group drop area follows the checked state of the tool. Turning it off
                    // also removes any grouping already applied.
                    Grid.Grid.ShowGroupDropArea = Grid.IsChecked("tbTools_Grouping");
                    if (!Grid.Grid.ShowGroupDropArea)
                    {
                        Grid.Grid.ClearGrouping();
                    }
                    break;
                case "tbData_Summaries":
                    _showSummaries = Grid.IsChecked("tbData_Summaries");
                    ApplyGridConfig();
                    break;
                case "tbCyclePlan_ShowOnlyProposedItems":
                    // DoSearch reads this tool's checked state when calling TMSearch, so toggling
                    // it runs the search again. RunSearch checks still apply and it may ask to
                    // save.
                    RunSearch();
                    break;
                case "tbCyclePlan_ApproveCyclePlan":
                    ApproveCyclePlan();
                    break;
            }
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
    }

    private DataRow ActiveRow => Grid.Grid.ActiveDataRow;

    /// <summary>
    /// Falls back to the active row when nothing is selected, so tools act on the row under the
    /// cursor.
    /// </summary>
    private List<DataRow> SelectedRows
    {
        get
        {
            List<DataRow> rows = Grid.Grid.SelectedDataRows.ToList();
            if (rows.Count == 0 && ActiveRow != null)
            {
                rows.Add(ActiveRow);
            }
            return rows;
        }
    }

    /// <summary>
    /// Returns null for a null row, a table without an "Id" column, or a value that is not a Guid,
    /// for example DBNull.
    /// </summary>
    private static Guid? IdOf(DataRow row)
    {
        if (row != null && row.Table.Columns.Contains("Id") && row["Id"] is Guid id)
        {
            return id;
        }
        return null;
    }

    private PersonVO SelectedPerson
    {
        get
        {
            // Only a Person configuration yields a person; the value object carries just the row's
            // Id.
            if (ConfigKey == SearchConfigVO.ConfigKey.Person && IdOf(ActiveRow) is Guid id)
            {
                return new PersonVO(id);
            }
            return null;
        }
    }

    private InstitutionVO SelectedInstitution
    {
        get
        {
            if (ConfigKey == SearchConfigVO.ConfigKey.Institution && IdOf(ActiveRow) is Guid id)
            {
                return new InstitutionVO(id);
            }
            return null;
        }
    }

    private List<PersonBO> SelectedPersons
    {
        get
        {
            if (ConfigKey != SearchConfigVO.ConfigKey.Person)
            {
                return null;
            }
            // Person rows must also have a "WORKPLACE_ID" column, because each PersonBO is built
            // with its workplace. Returns null, not an empty list, when no row qualifies, and
            // callers test for null.
            List<DataRow> rows = SelectedRows.Where(r => IdOf(r).HasValue && r.Table.Columns.Contains("WORKPLACE_ID")).ToList();
            if (rows.Count != 0)
            {
                return rows.Select(r => new PersonBO(IdOf(r).Value, (Guid)r["WORKPLACE_ID"])).ToList();
            }
            return null;
        }
    }

    private List<InstitutionBO> SelectedInstitutions
    {
        get
        {
            if (ConfigKey != SearchConfigVO.ConfigKey.Institution)
            {
                return null;
            }
            List<DataRow> rows = SelectedRows.Where(r => IdOf(r).HasValue).ToList();
            if (rows.Count != 0)
            {
                return rows.Select(r => new InstitutionBO(IdOf(r).Value)).ToList();
            }
            return null;
        }
    }

    /// <summary>
    /// Returns the person if there is one, otherwise the institution, and null when the active row
    /// has neither.
    /// </summary>
    public object ObjectSelectorValue
    {
        get
        {
            object value = SelectedPerson;
            return value ?? SelectedInstitution;
        }
    }

    /// <summary>
    /// Runs the search directly, without RunSearch's checkbox rule and save prompt.
    /// </summary>
    public void SearchFixed()
    {
        DoSearch();
    }

    private void RunSearch()
    {
        if (SelectedConfig == null)
        {
            return;
        }
        // At least one option or a target group must be chosen before the search runs. For
        // example, with all three options off and no target group, the error is shown and nothing
        // is searched.
        if (!OnlyWithContract && SelectedTargetGroup?.Value is null && !OnlyWithExpense && !NoEmptyRows)
        {
            AppMessageBox.Show(SharedStringsHelper.Text("msgSelectAtLeastOneCheckbox", "Select at least one checkbox"), Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        if (ConfirmLeaveChanges())
        {
            DoSearch();
        }
    }

    private void DoSearch()
    {
        // Expects SelectedConfig to be set; callers check it before calling.
        SearchConfigVO config = SelectedConfig.Value.Config;
        // Commits any cell still being edited before the data set is replaced.
        EndEdit();
        GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
        try
        {
            // A new data set empties the tracked edits. Callers that go through RunSearch have
            // already asked whether to save them.
            CreateDataSet();
            // The current filter values are written onto the configuration object that
            // SearchConfigBO wraps for TMSearch.
            config.ShowAllExpenses = OnlyWithExpense;
            config.NoEmptyRows = NoEmptyRows;
            config.ShowAllContracts = OnlyWithContract;
            config.ShowRep = ShowRepresentativeColumn;
            config.TargetGroupOnly = SelectedTargetGroup?.Value is not null;
            if (config.TargetGroupOnly)
            {
                config.TargetGroup = SelectedTargetGroup.Value;
            }
            if (!_fixedConfig)
            {
                _allowProfileEdit = true;
            }

            var cfgBO = new SearchConfigBO(config);
            DataSet result = cfgBO.TMSearch(SearchedUsers(), (IValueObject)null, IsDistrict, Grid.IsChecked("tbCyclePlan_ShowOnlyProposedItems"));
            // The first result table is taken out of its DataSet because a DataTable can belong to
            // only one DataSet. It is renamed "Data", the name that Bind, Save, the backup and
            // RefreshDynamicProfiles look up.
            DataTable table = result.Tables[0];
            result.Tables.Remove(table);
            table.TableName = "Data";
            // If the column types cannot all be converted, the user is warned and the search goes
            // on with the replaced default values.
            if (!GridConfig_new.ChangeColumnTypes(table, config))
            {
                AppMessageBox.Show(SharedStringsHelper.Text("grdWrongValues", "Profile columns contain wrong values. They will be replaced by default value (-1 or 1.1.1970 for dates)."), Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            _formulas = new TMFormulaEvaluator(config);
            _monitorChanges = false;
            _formulas.AddColumns(table);
            _monitorChanges = true;
            _ds.Tables.Add(table);
            _shown = table;

            // District results are grouped by representative (when that column is shown) and by
            // the parish column that matches the configuration key. For example, an Institution
            // configuration with the representative column gives TG_OWNER then CONTACTINFO_PARISH.
            // The grouped table replaces _shown.
            if (IsDistrict)
            {
                var groupColumns = new List<string>();
                if (cfgBO.Values.ShowRep)
                {
                    groupColumns.Add("TG_OWNER");
                }
                if (cfgBO.Values.CfgKey == SearchConfigVO.ConfigKey.Person)
                {
                    groupColumns.Add("ADDRESS_PARISH");
                }
                else if (cfgBO.Values.CfgKey == SearchConfigVO.ConfigKey.Institution)
                {
                    groupColumns.Add("CONTACTINFO_PARISH");
                }
                if (groupColumns.Count > 0)
                {
                    _shown = TMDetailCTRL.GroupDataTable(table, cfgBO, groupColumns);
                }
            }

            Bind();
            // Summaries are on only up to the system row-count threshold. For example, with a
            // threshold of 500, a 800-row result starts with summaries off.
            _showSummaries = Grid.Grid.RowCount <= AppSession.Instance.SystemInfo.Values.TM_ShowSummaryBasedOnRowCount;
            Grid.SetChecked("tbData_Summaries", _showSummaries);
            ApplyGridConfig();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Territory management search failed");
            AppSession.showErrorMessage(ex);
        }
        finally
        {
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
        }
    }

    /// <summary>
    /// Detaches the handler from the old "Data" table before dropping it. The "Config" table stores
    /// the selected configuration id, which RestoreBackup uses to find the configuration again.
    /// </summary>
    private void CreateDataSet()
    {
        if (_ds?.Tables.Contains("Data") ?? false)
        {
            _ds.Tables["Data"].ColumnChanged -= Data_ColumnChanged;
        }
        _ds = new DataSet();

        var modified = new DataTable("Modified");
        modified.Columns.Add("RowId", typeof(Guid));
        modified.Columns.Add("ColName", typeof(string));
        _ds.Tables.Add(modified);

        var config = new DataTable("Config");
        config.Columns.Add("Id", typeof(Guid));
        config.Rows.Add(SelectedConfig.Value.Id);
        _ds.Tables.Add(config);

        _modified.Clear();
        this.RaisePropertyChanged(nameof(IsModified));
    }

    private void Bind()
    {
        Grid.HidePicture();
        Grid.Grid.DataSource = _shown;
        // The change handler is attached only when the bound table is the tracked "Data" table,
        // not a grouped District table.
        if (_shown == _ds.Tables["Data"])
        {
            _shown.ColumnChanged += Data_ColumnChanged;
        }
    }

    /// <summary>
    /// Detaches the handler, drops all data and tracked edits, and raises IsModified so listeners
    /// see the cleared state.
    /// </summary>
    private void ClearResult()
    {
        if (_ds?.Tables.Contains("Data") ?? false)
        {
            _ds.Tables["Data"].ColumnChanged -= Data_ColumnChanged;
        }
        _ds = null;
        _shown = null;
        _modified.Clear();
        this.RaisePropertyChanged(nameof(IsModified));
        Grid.Grid.DataSource = null;
    }

    /// <summary>
    /// Rebuilds formats, editors, summaries, editability and header colors from the selected
    /// configuration. It runs after each search, restore and print and on grid layout. _editable is
    /// cleared and refilled by the column loop and ApplyCyclePlanColumns before colors and
    /// AllowEditing are applied from it, so that order must stay.
    /// </summary>
    private void ApplyGridConfig()
    {
        if (_shown == null || SelectedConfig == null)
        {
            return;
        }
        SfMultiSortGrid grid = Grid.Grid;
        SearchConfigVO config = SelectedConfig.Value.Config;
        var cfgBO = new SearchConfigBO(config);
        bool canEditProfiles = _allowProfileEdit && !IsDistrict;

        SfGridConfig.ApplyConfig(grid, config);
        grid.ClearSummaries();
        _editable.Clear();

        foreach (GridColumn column in grid.Columns.Where(c => !c.IsHidden).ToList())
        {
            string key = column.MappingName;
            SearchConfigFieldVO field = cfgBO.getFieldByKey(key);
            // Calculated columns only get a format by data type and are never editable.
            if (field is SearchConfigCalcFieldVO)
            {
                SetFormat(key);
            }
            else if (field?.DynFldItem is not null)
            {
                // A profile column is editable when profile editing is allowed and the field
                // either allows edit or names a column that controls editability per row.
                bool editable = canEditProfiles && (field.AllowEdit || !string.IsNullOrEmpty(field.EditabilityBasedOn));
                if (editable)
                {
                    // The editability expression has column numbers replaced and square brackets
                    // removed; CanEdit then uses the result as a column name of the row.
                    _editable[key] = string.IsNullOrEmpty(field.EditabilityBasedOn)
                        ? null
                        : cfgBO.ReplaceColumnNumbers(field.EditabilityBasedOn, false).Replace("[", "").Replace("]", "");
                }
                PrepareProfileColumn(field.DynFldItem, key, editable);
            }
            else
            {
                SetFormat(key);
            }
        }

        ApplyCyclePlanColumns(cfgBO, canEditProfiles);
        ShowExtraColumns(cfgBO);
        if (_showSummaries)
        {
            AddSummaries(cfgBO);
        }
        // Sorting by ROWTYPE keeps rows of the same type together.
        if (grid.ColumnExists("ROWTYPE"))
        {
            grid.SortBy("ROWTYPE", ListSortDirection.Ascending, false);
        }

        foreach ((string key, string basedOn) in _editable)
        {
            // Cell colors are computed per row through CellColor, so changes to _modified show up
            // when the grid refreshes row appearance.
            grid.SetColumnBackColorByRow(key, item => item is DataRowView view ? CellColor(view.Row, key, basedOn) : Color.Empty);
            GridColumn column = grid.GetColumn(key);
            if (column is not null)
            {
                column.AllowEditing = true;
            }
        }
        // Every column not in _editable is read-only, and the grid as a whole allows editing only
        // when at least one editable column exists.
        foreach (GridColumn column in grid.Columns.Where(c => !_editable.ContainsKey(c.MappingName)))
        {
            column.AllowEditing = false;
        }
        grid.AllowEditing = _editable.Count > 0;

        ApplyHeaderColors(cfgBO);
        grid.RefreshRowAppearance();
    }

    /// <summary>
    /// Colors headers by column kind. Cycle-plan columns are checked first (red when editable, pink
    /// otherwise), then calculated columns (green), then profile columns (yellow), and all others
    /// use dark gray.
    /// </summary>
    private void ApplyHeaderColors(SearchConfigBO cfgBO)
    {
        SfMultiSortGrid grid = Grid.Grid;
        var cyclePlanKeys = new HashSet<string>(cfgBO.getCyclePlanColumnList().Select(f => f.Key));
        foreach (GridColumn column in grid.Columns.Where(c => !c.IsHidden).ToList())
        {
            string key = column.MappingName;
            bool editable = _editable.ContainsKey(key);
            SearchConfigFieldVO field = cfgBO.getFieldByKey(key);
            if (cyclePlanKeys.Contains(key))
            {
                grid.SetColumnHeaderColors(key, editable ? Color.Red : Color.Pink, Color.LightGray, Color.White, editable);
            }
            else if (field is SearchConfigCalcFieldVO)
            {
                grid.SetColumnHeaderColors(key, Color.Green, Color.LightGreen, Color.White, false);
            }
            else if (field?.DynFldItem is not null)
            {
                grid.SetColumnHeaderColors(key, Color.Yellow, Color.LightYellow, Color.Black, editable);
            }
            else
            {
                grid.SetColumnHeaderColors(key, Color.FromArgb(64, 64, 64), Color.LightGray, Color.White, false);
            }
        }
    }

    /// <summary>
    /// Integer types get "N0", floating and decimal types get "N2", and DateTime gets the short
    /// date "d". Other types keep their format, and keys missing from the bound table are ignored.
    /// </summary>
    private void SetFormat(string key)
    {
        if (!_shown.Columns.Contains(key))
        {
            return;
        }
        Type type = _shown.Columns[key].DataType;
        if (type == typeof(int) || type == typeof(long) || type == typeof(short))
        {
            Grid.Grid.SetColumnFormat(key, "N0");
            return;
        }
        if (type == typeof(double) || type == typeof(decimal) || type == typeof(float))
        {
            Grid.Grid.SetColumnFormat(key, "N2");
            return;
        }
        if (type == typeof(DateTime))
        {
            Grid.Grid.SetColumnFormat(key, "d");
        }
    }

    /// <summary>
    /// Read-only profile columns only get a display format. Editable ones have their format cleared
    /// and are swapped for a typed editor column; value types without a case keep the default
    /// column.
    /// </summary>
    private void PrepareProfileColumn(DynFldItemVO profile, string key, bool editable)
    {
        if (!editable)
        {
            switch (profile.ValueType)
            {
                case DynFldItemVO.DynFldValueType.WholeNumber:
                    Grid.Grid.SetColumnFormat(key, "#,##0.#");
                    break;
                case DynFldItemVO.DynFldValueType.DecimalNumber:
                    Grid.Grid.SetColumnFormat(key, "N2");
                    break;
                case DynFldItemVO.DynFldValueType.Date:
                    Grid.Grid.SetColumnFormat(key, "d");
                    break;
            }
            return;
        }

        Grid.Grid.SetColumnFormat(key, null);
        switch (profile.ValueType)
        {
            case DynFldItemVO.DynFldValueType.DropDown:
                ReplaceColumn(key, new GridComboBoxColumn
                {
                    ItemsSource = profile.getListValues().Cast<object>().ToList(),
                    StaysOpenOnEdit = true
                });
                break;
            case DynFldItemVO.DynFldValueType.MultiValue:
                ReplaceColumn(key, MultiValueColumn(key, profile.getListValues().Cast<object>().Select(v => v?.ToString()).ToList()));
                break;
            case DynFldItemVO.DynFldValueType.WholeNumber:
                ReplaceColumn(key, new GridNumericColumn { NumberDecimalDigits = 0 });
                break;
            case DynFldItemVO.DynFldValueType.DecimalNumber:
                ReplaceColumn(key, new GridNumericColumn { NumberDecimalDigits = 2 });
                break;
            case DynFldItemVO.DynFldValueType.Date:
                ReplaceColumn(key, new GridDateTimeColumn
                {
                    Pattern = Syncfusion.Windows.Shared.DateTimePattern.LongDate,
                    AllowNullValue = true
                });
                break;
        }
    }

    /// <summary>
    /// The display template binds a TextBlock to the row by the indexer path "[key]". The editor
    /// binds two-way with a PropertyChanged trigger, so each change is written back at once instead
    /// of only when focus leaves.
    /// </summary>
    private static GridColumn MultiValueColumn(string key, IList<string> values)
    {
        var display = new System.Windows.FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
        display.SetBinding(System.Windows.Controls.TextBlock.TextProperty, new System.Windows.Data.Binding("[" + key + "]"));
        display.SetValue(System.Windows.FrameworkElement.MarginProperty, new System.Windows.Thickness(4, 0, 4, 0));
        display.SetValue(System.Windows.FrameworkElement.VerticalAlignmentProperty, System.Windows.VerticalAlignment.Center);
        display.SetValue(System.Windows.Controls.TextBlock.TextTrimmingProperty, System.Windows.TextTrimming.CharacterEllipsis);

        var editor = new System.Windows.FrameworkElementFactory(typeof(TMMultiValueEditor));
        editor.SetValue(TMMultiValueEditor.ItemsProperty, values);
        editor.SetBinding(TMMultiValueEditor.ValueProperty, new System.Windows.Data.Binding("[" + key + "]")
        {
            Mode = System.Windows.Data.BindingMode.TwoWay,
            UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
        });

        return new GridTemplateColumn
        {
            CellTemplate = new System.Windows.DataTemplate { VisualTree = display },
            EditTemplate = new System.Windows.DataTemplate { VisualTree = editor }
        };
    }

    /// <summary>
    /// Copies header, width and visibility from the existing column and puts the new one at the
    /// same index, so the column keeps its place. Does nothing when no column maps to the key.
    /// </summary>
    private void ReplaceColumn(string key, GridColumn column)
    {
        var columns = Grid.Grid.Grid.Columns;
        GridColumn old = columns.FirstOrDefault(c => c.MappingName == key);
        if (old is null)
        {
            return;
        }
        column.MappingName = key;
        column.HeaderText = old.HeaderText;
        column.Width = old.Width;
        column.IsHidden = old.IsHidden;
        columns[columns.IndexOf(old)] = column;
    }

    /// <summary>
    /// Captions are set for every cycle-plan column present, and CPI_CHANGEDATE shows date and
    /// time. Editors and approval depend on the first bound row only, so every row is treated as
    /// having that row's plan state.
    /// </summary>
    private void ApplyCyclePlanColumns(SearchConfigBO cfgBO, bool editable)
    {
        SfMultiSortGrid grid = Grid.Grid;
        List<SearchConfigFieldVO> fields = cfgBO.getCyclePlanColumnList().Where(f => grid.ColumnExists(f.Key)).ToList();
        foreach (SearchConfigFieldVO field in fields)
        {
            grid.SetColumnCaption(field.Key, field.Caption);
            if (field.Key == "CPI_CHANGEDATE")
            {
                grid.SetColumnFormat(field.Key, "g");
            }
        }
        if (fields.Count == 0 || IsDistrict || _shown.Rows.Count == 0)
        {
            return;
        }

        DataRow first = _shown.Rows[0];
        // The plan counts as open only when CPI_PLAN_OPEN exists and holds boolean true; DBNull or
        // a missing column means closed.
        bool planOpen = first.Table.Columns.Contains("CPI_PLAN_OPEN") && first["CPI_PLAN_OPEN"] is bool open && open;
        Grid.SetToolEnabled("tbCyclePlan_ApproveCyclePlan", planOpen && AppSession.Instance.IsUserInRole(SectionType.TerritoryManagement, ActionType.ApproveCyclePlan));
        if (!planOpen || !editable || !AppSession.Instance.IsUserInRole(SectionType.TerritoryManagement, ActionType.ApproveCyclePlan))
        {
            return;
        }

        foreach (SearchConfigFieldVO field in fields.Where(f => f.Key is "CPI_PROPOSED_RATING" or "CPI_PROPOSED_FREQ" or "CPI_NOTE" or "CPI_ITEM_STATUS_NAME"))
        {
            // The column is marked editable before its editor is chosen. If the rating id is
            // missing, the column stays editable with its default editor, and CPI_NOTE always
            // keeps the default text column.
            _editable[field.Key] = null;
            switch (field.Key)
            {
                case "CPI_PROPOSED_RATING":
                    // The proposed rating uses the editor of the rating's dynamic field, loaded
                    // from the id in the first row.
                    if (first["CPI_RATING_ID"] is DBNull || !Guid.TryParse(first["CPI_RATING_ID"].ToString(), out Guid ratingId))
                    {
                        continue;
                    }
                    var rating = new DynFldItemVO(ratingId);
                    new DynFldItemBO(rating).ensureLoaded();
                    PrepareProfileColumn(rating, field.Key, true);
                    break;
                case "CPI_ITEM_STATUS_NAME":
                    // Status keys are separated by "|". Each becomes a pair of the key and its
                    // localized "status" text, falling back to the key itself. For example, "A|B"
                    // gives two items; the combo shows Value and stores Key.
                    string statusKeys = first["CPI_ITEM_STATUS_KEYS"] is DBNull ? "" : first["CPI_ITEM_STATUS_KEYS"].ToString();
                    ReplaceColumn(field.Key, new GridComboBoxColumn
                    {
                        ItemsSource = statusKeys.Split('|').Select(k => new KeyValuePair<string, string>(k, SharedStringsHelper.Text("status" + k, k))).ToList(),
                        DisplayMemberPath = "Value",
                        SelectedValuePath = "Key",
                        StaysOpenOnEdit = true
                    });
                    break;
                case "CPI_PROPOSED_FREQ":
                    // The proposed frequency takes whole numbers from 0 to 99.
                    grid.SetColumnFormat(field.Key, null);
                    ReplaceColumn(field.Key, new GridNumericColumn
                    {
                        NumberDecimalDigits = 0,
                        MinValue = 0,
                        MaxValue = 99
                    });
                    break;
            }
        }
    }

    private void ShowExtraColumns(SearchConfigBO cfgBO)
    {
        SfMultiSortGrid grid = Grid.Grid;
        SearchConfigVO config = cfgBO.Values;

        // Shows and captions a column that exists. With onlyOutsideConfig it does so only when the
        // configuration does not already list that key as a visible field, so configured captions
        // are kept.
        void ShowColumn(string key, string captionKey, string caption, string format = null, bool onlyOutsideConfig = false)
        {
            if (!grid.ColumnExists(key) || onlyOutsideConfig && config.Fields.Any(f => !f.Hidden && f.Key == key))
            {
                return;
            }
            if (format != null)
            {
                grid.SetColumnFormat(key, format);
            }
            grid.SetColumnVisible(key, true);
            grid.SetColumnCaption(key, SharedStringsHelper.Text(captionKey, caption));
        }

        ShowColumn("TG_OWNER", "txtRepresentative", "Representative", onlyOutsideConfig: true);
        ShowColumn("ACTIVE_0011", "txtValidAddress", "Address is Valid", onlyOutsideConfig: true);
        ShowColumn("CHAIN_NAME", "txtChainName", "Chain Name", onlyOutsideConfig: true);

        if (grid.ColumnExists("FREQUENCY"))
        {
            grid.SetColumnCaption("FREQUENCY", SharedStringsHelper.Text("colFREQUENCY", "Visit freq"));
        }
        if (grid.ColumnExists("DELTA"))
        {
            grid.SetColumnCaption("DELTA", SharedStringsHelper.Text("colDELTA", "Delta freq"));
        }
        if (grid.ColumnExists("ESTIMATE"))
        {
            grid.SetColumnCaption("ESTIMATE", SharedStringsHelper.Text("colESTIMATE", "Visit estim"));
        }
        if (grid.ColumnExists("LASTVISIT"))
        {
            grid.SetColumnFormat("LASTVISIT", "d");
            grid.SetColumnCaption("LASTVISIT", SharedStringsHelper.Text("colLASTVISIT", "Last visited"));
        }
        if (grid.ColumnExists("SINCE_LAST_VISIT"))
        {
            grid.SetColumnCaption("SINCE_LAST_VISIT", SharedStringsHelper.Text("colSINCE_LAST_VISIT", "Since last visit"));
        }

        if (IsDistrict)
        {
            // In District mode the parish column is forced visible and moved to the first
            // position. ADDRESS_PARISH is preferred over CONTACTINFO_PARISH.
            string parish = grid.ColumnExists("ADDRESS_PARISH") ? "ADDRESS_PARISH"
                : grid.ColumnExists("CONTACTINFO_PARISH") ? "CONTACTINFO_PARISH"
                : null;
            if (parish != null)
            {
                grid.SetColumnVisible(parish, true);
                grid.SetColumnPosition(parish, 0);
            }
        }
    }

    private void AddSummaries(SearchConfigBO cfgBO)
    {
        // Wraps text in single quotes, which .NET numeric formats treat as a literal, and removes
        // apostrophes inside it. For example, "Sum=" becomes "'Sum='" and the format becomes
        // "'Sum='#,##0.00".
        static string Quoted(string text) => "'" + text.Replace("'", "") + "'";

        SfMultiSortGrid grid = Grid.Grid;
        string sumPrefix = Quoted(SharedStringsHelper.Text("grdSummarySum", "Sum") + "=");
        string countPrefix = Quoted(SharedStringsHelper.Text("grdSummaryCount", "Count") + "=");

        foreach (GridColumn column in grid.Columns.Where(c => !c.IsHidden).ToList())
        {
            string key = column.MappingName;
            if (!_shown.Columns.Contains(key))
            {
                continue;
            }
            Type type = _shown.Columns[key].DataType;
            SearchConfigFieldVO field = cfgBO.getFieldByKey(key);
            // Decimal and double columns sum with two decimals and int columns sum without
            // decimals. Other numeric types such as long get no summary.
            if (type == typeof(decimal) || type == typeof(double))
            {
                grid.AddSummary(key, SfGridSummaryKind.Sum, sumPrefix + "#,##0.00", true);
            }
            else if (type == typeof(int))
            {
                grid.AddSummary(key, SfGridSummaryKind.Sum, sumPrefix + "#,##0", true);
            }
            else if (type == typeof(string) || type == typeof(DateTime))
            {
                // Text and date columns get a count only when they are calculated or profile
                // columns.
                if (!(field is SearchConfigCalcFieldVO) && field?.DynFldItem is null)
                {
                    continue;
                }
                grid.AddCustomSummary(key, rows => rows.Count(r =>
                {
                    object value = grid.GetCellValue(r, key);
                    // Counts only cells that are neither null, DBNull nor an empty string.
                    return value != null && !(value is DBNull) && !(value is string text && text.Length == 0);
                }), countPrefix + "#,##0");
            }
        }
    }

    public bool IsModified => _modified.Count > 0;

    /// <summary>
    /// A cell is editable only if its column is in _editable and its row is not an EXPENSE row (any
    /// letter case). When the column depends on another column, that column must exist and read
    /// exactly "1". For example, "0" or DBNull, which reads as "", blocks editing.
    /// </summary>
    private bool CanEdit(DataRow row, string key)
    {
        if (!_editable.TryGetValue(key, out string basedOn))
        {
            return false;
        }
        if (row.Table.Columns.Contains("ROWTYPE") && string.Equals(row["ROWTYPE"]?.ToString(), "EXPENSE", StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }
        if (basedOn != null)
        {
            return row.Table.Columns.Contains(basedOn) && row[basedOn]?.ToString() == "1";
        }
        return true;
    }

    /// <summary>
    /// The modified color takes precedence. The editable-by-row color is used only for columns with
    /// a controlling column and rows that CanEdit allows; all else gets no color.
    /// </summary>
    private Color CellColor(DataRow row, string key, string basedOn)
    {
        if (IdOf(row) is Guid id && _modified.Contains((id, key)))
        {
            return ModifiedColor;
        }
        if (basedOn == null || !CanEdit(row, key))
        {
            return Color.Empty;
        }
        return EditableByRowColor;
    }

    private void Grid_CurrentCellBeginEdit(object sender, CurrentCellBeginEditEventArgs e)
    {
        var view = SelectionHelper.GetRecordAtRowIndex(Grid.Grid.Grid, e.RowColumnIndex.RowIndex) as DataRowView;
        // Editing is cancelled for positions that do not hold a DataRowView, such as group or
        // summary rows, and for cells that CanEdit refuses.
        e.Cancel = view == null || e.Column is null || !CanEdit(view.Row, e.Column.MappingName);
    }

    private void Grid_CurrentCellEndEdit(object sender, CurrentCellEndEditEventArgs e)
    {
        // Writes the finished edit into the DataRow, where Data_ColumnChanged can record it.
        GridHelper.UpdateDataRow(Grid.Grid.Grid, e.RowColumnIndex.RowIndex);
    }

    /// <summary>
    /// Enter with no modifier starts editing the current cell, or commits it and moves down to the
    /// next data row in the same column. Rows that are not DataRowView records are skipped.
    /// </summary>
    private void Grid_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        if (e.Key != System.Windows.Input.Key.Enter || System.Windows.Input.Keyboard.Modifiers != System.Windows.Input.ModifierKeys.None)
        {
            return;
        }
        // Walks up the visual tree from the key source. If any open combo box is found, Enter is
        // left to it so it can pick its item.
        for (var element = e.OriginalSource as System.Windows.DependencyObject; element is not null; element = System.Windows.Media.VisualTreeHelper.GetParent(element))
        {
            if (element is System.Windows.Controls.ComboBox comboBox && comboBox.IsDropDownOpen)
            {
                return;
            }
        }

        SfDataGrid dataGrid = Grid.Grid.Grid;
        var cellManager = dataGrid.SelectionController?.CurrentCellManager;
        RowColumnIndex current = cellManager?.CurrentRowColumnIndex ?? RowColumnIndex.Empty;
        if (cellManager?.CurrentCell is null || current.RowIndex < 0 || current.ColumnIndex < 0)
        {
            return;
        }

        e.Handled = true;
        if (!cellManager.CurrentCell.IsEditing)
        {
            cellManager.BeginEdit();
            return;
        }
        cellManager.EndEdit(true);

        int lastRow = SelectionHelper.GetLastDataRowIndex(dataGrid);
        int nextRow = current.RowIndex + 1;
        while (nextRow <= lastRow && !(SelectionHelper.GetRecordAtRowIndex(dataGrid, nextRow) is DataRowView))
        {
            nextRow++;
        }
        if (nextRow <= lastRow)
        {
            dataGrid.MoveCurrentCell(new RowColumnIndex(nextRow, current.ColumnIndex), true);
            cellManager.BeginEdit();
            return;
        }
        // After the last data row, editing moves one column to the right in the same row. At the
        // last column nothing moves.
        if (current.ColumnIndex < SelectionHelper.GetLastColumnIndex(dataGrid, System.Windows.FlowDirection.LeftToRight))
        {
            dataGrid.MoveCurrentCell(new RowColumnIndex(current.RowIndex, current.ColumnIndex + 1), true);
            cellManager.BeginEdit();
        }
    }

    /// <summary>
    /// Handles user edits of the tracked "Data" table. The flag blocks re-entry while Calculate
    /// writes formula results into the same row. Formulas are recalculated only when a
    /// non-calculated column changed.
    /// </summary>
    private void Data_ColumnChanged(object sender, DataColumnChangeEventArgs e)
    {
        if (!_monitorChanges)
        {
            return;
        }
        _monitorChanges = false;
        try
        {
            string key = e.Column.ColumnName;
            if (_formulas != null && !_formulas.IsCalculated(key))
            {
                _formulas.Calculate(e.Row);
            }
            // A change is recorded only for editable columns of rows with a Guid Id, and only the
            // first time for each cell. The "Modified" table is kept in step with the set so that
            // Save and the backup see it.
            if (_editable.ContainsKey(key) && IdOf(e.Row) is Guid id && _modified.Add((id, key)))
            {
                _ds.Tables["Modified"].Rows.Add(id, key);
                this.RaisePropertyChanged(nameof(IsModified));
            }
        }
        finally
        {
            _monitorChanges = true;
        }
    }

    /// <summary>
    /// Any exception while committing the current cell is logged at debug level and swallowed, so
    /// callers go on with saving or searching.
    /// </summary>
    private void EndEdit()
    {
        try
        {
            Grid.Grid.Grid.SelectionController?.CurrentCellManager?.EndEdit(true);
        }
        catch (Exception ex)
        {
            Log.Debug(ex, "Unable to end the edit of the cell");
        }
    }

    private void Grid_InitializeRow(object sender, SfGridInitializeRowEventArgs e)
    {
        DataRow row = e.DataRow;
        if (row == null || SelectedConfig == null)
        {
            return;
        }
        // The configured column holds a color name. Only names that Color.FromName recognizes
        // change the back color; others are ignored.
        string colorColumn = SelectedConfig.Value.Config.ColumnDefiningRowColor;
        if (!string.IsNullOrEmpty(colorColumn) && row.Table.Columns.Contains(colorColumn) && !(row[colorColumn] is DBNull))
        {
            Color color = Color.FromName(row[colorColumn].ToString());
            if (color.IsKnownColor)
            {
                e.BackColor = color;
            }
        }
        // EXPENSE rows, which CanEdit also blocks, are drawn with gray text.
        if (row.Table.Columns.Contains("ROWTYPE") && string.Equals(row["ROWTYPE"]?.ToString(), "EXPENSE", StringComparison.OrdinalIgnoreCase))
        {
            e.ForeColor = Color.DarkGray;
        }
    }

    /// <summary>
    /// Sets every grid row whose status equals the "requires approval" value to the "approved"
    /// value. These writes count as edits through Data_ColumnChanged only when the status column is
    /// in _editable.
    /// </summary>
    private void ApproveCyclePlan()
    {
        if (_shown == null || !_shown.Columns.Contains("CPI_ITEM_STATUS_NAME"))
        {
            return;
        }
        TerritoryManagementModuleSetting settings = AppSession.Instance.GetModuleSetting<TerritoryManagementModuleSetting>();
        EndEdit();
        foreach (DataRow row in Grid.Grid.Rows.OfType<DataRowView>().Select(v => v.Row))
        {
            if (Equals(row["CPI_ITEM_STATUS_NAME"], settings.CyclePlanItemStatusREQUIRES_APPROVAL))
            {
                row["CPI_ITEM_STATUS_NAME"] = settings.CyclePlanItemStatusAPPROVED;
            }
        }
        Grid.Grid.RefreshView();
    }

    /// <summary>
    /// Returns true when nothing is modified. On Yes it saves and returns true; on No it returns
    /// true and keeps the edits in place; on Cancel it returns false and callers stop.
    /// </summary>
    public bool ConfirmLeaveChanges()
    {
        EndEdit();
        if (!IsModified)
        {
            return true;
        }
        DialogResult answer = StyledDialog.AskSave(Owner,
            SharedStringsHelper.Text("gridModified", "Data in grid were modified!"),
            SharedStringsHelper.Text("confirmSave", "Do you want to save your work?"));
        if (answer == DialogResult.Cancel)
        {
            return false;
        }
        if (answer == DialogResult.Yes)
        {
            Save();
        }
        return true;
    }

    /// <summary>
    /// Goes through the "Modified" table and finds each data row by Id. Columns starting with "DF_"
    /// are saved as one dynamic field value, and columns starting with "CPI_" are saved as
    /// cycle-plan items. If an exception occurs, the error is shown and both modification lists
    /// stay as they were.
    /// </summary>
    public void Save()
    {
        EndEdit();
        if (!IsModified)
        {
            return;
        }
        try
        {
            DataTable data = _ds.Tables["Data"];
            TerritoryManagementModuleSetting settings = AppSession.Instance.GetModuleSetting<TerritoryManagementModuleSetting>();
            var savedItems = new HashSet<Guid>();

            foreach (DataRow modified in _ds.Tables["Modified"].Rows)
            {
                string colName = modified["ColName"].ToString();
                Guid rowId = (Guid)modified["RowId"];
                DataRow[] rows = data.Select("Id='" + rowId.ToString() + "'");
                if (rows.Length == 0)
                {
                    continue;
                }

                if (colName.StartsWith("DF_"))
                {
                    object value = rows[0][colName];
                    // Values are turned into culture-independent text: dates as "yyyy-MM-dd", and
                    // double and decimal in invariant culture.
                    string text = value switch
                    {
                        DateTime date => date.ToString("yyyy-MM-dd"),
                        double number => number.ToString(CultureInfo.InvariantCulture),
                        decimal amount => amount.ToString(CultureInfo.InvariantCulture),
                        _ => value.ToString()
                    };
                    // The dynamic field id is the column name after its three-character "DF_"
                    // prefix.
                    DynFldGroupBO.saveSingleValue(rowId, new Guid(colName.Substring(3)), text, AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
                }

                if (colName.StartsWith("CPI_"))
                {
                    foreach (DataRow row in rows)
                    {
                        var itemId = new Guid(row["CPI_USER_CYCLE_PLAN_ITEM_ID"].ToString());
                        // Each whole row is sent once. If CPI_NOTE and CPI_PROPOSED_FREQ were both
                        // edited on one row, that gives two "Modified" entries but only one
                        // EditItemPlan call carrying both values.
                        if (!savedItems.Add(itemId))
                        {
                            continue;
                        }
                        string status = row["CPI_ITEM_STATUS_NAME"].ToString();
                        var item = new CyclePlanItemDto
                        {
                            ItemStatus = PlanItemStatus.Updated,
                            Id = itemId,
                            ProposedFreq = row["CPI_PROPOSED_FREQ"] is DBNull ? null : (decimal?)Convert.ToDecimal(row["CPI_PROPOSED_FREQ"]),
                            ProposedRating = row["CPI_PROPOSED_RATING"] is DBNull ? null : (string)row["CPI_PROPOSED_RATING"],
                            Note = row["CPI_NOTE"] is DBNull ? null : (string)row["CPI_NOTE"],
                            RatingId = new Guid(row["CPI_RATING_ID"].ToString()),
                            Status = (OrderedKeyNameDto)(status == settings.CyclePlanItemStatusAPPROVED ? CyclePlanItemStatus.Approved
                                : status == settings.CyclePlanItemStatusREQUIRES_APPROVAL ? CyclePlanItemStatus.RequiresApproval
                                : status == settings.CyclePlanItemStatusAUTO_APPROVED ? CyclePlanItemStatus.AutoApproved
                                : null),
                            Target = new CyclePlanTargetDto
                            {
                                Id = rowId,
                                Type = ConfigKey == SearchConfigVO.ConfigKey.Person ? PlanType.Person : PlanType.Institution
                            }
                        };
                        CyclePlanService.EditItemPlan(new Guid(row["CPI_USER_CYCLE_PLAN_ID"].ToString()), new List<CyclePlanItemDto> { item });
                    }
                }
            }

            _ds.Tables["Modified"].Clear();
            _modified.Clear();
            this.RaisePropertyChanged(nameof(IsModified));
            Grid.Grid.RefreshView();
            // Other open views are told that dynamic profiles changed. This page handles that in
            // RefreshDynamicProfiles.
            AppSession.Instance.RefreshDynamicProfiles();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Unable to save the territory management changes");
            AppSession.showErrorMessage(ex);
        }
    }

    /// <summary>
    /// Writes the whole DataSet with schema only while edits exist, so the configuration id and the
    /// "Modified" rows are stored along with the data. Write errors are logged and ignored.
    /// </summary>
    private void WriteBackup()
    {
        try
        {
            if (IsModified)
            {
                _ds.WriteXml(_backupPath, XmlWriteMode.WriteSchema);
            }
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "Unable to write the territory management backup");
        }
    }

    public void DeleteBackup()
    {
        try
        {
            // File.Delete does not throw when the file is absent; other failures are logged as
            // warnings.
            File.Delete(_backupPath);
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "Unable to delete the territory management backup");
        }
    }

    /// <summary>
    /// Offers to load the backup. Any answer other than Yes deletes the file. On Yes the
    /// configuration saved in the backup is looked up across all modes, and the page is rebuilt
    /// from the stored data with its tracked edits.
    /// </summary>
    public void RestoreBackup()
    {
        if (_fixedConfig || !File.Exists(_backupPath))
        {
            return;
        }
        if (AppMessageBox.Show(
                SharedStringsHelper.Text("restoreBackupQuestion", "Backup file with TM data was found. Do you want to restore this file? Otherwise backup file will be deleted"),
                SharedStringsHelper.Text("backupFound", "Backup file found"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
        {
            DeleteBackup();
            return;
        }

        try
        {
            var backup = new DataSet();
            backup.ReadXml(_backupPath, XmlReadMode.ReadSchema);
            Guid configId = (Guid)backup.Tables["Config"].Rows[0]["Id"];

            // Modes are searched in their list order, so a configuration present in both a
            // specific mode and District resolves to the specific mode. When nothing matches, the
            // default tuple has a null configuration and the restore stops.
            var found = Modes
                .SelectMany(m => ConfigsOf(m.Mode).Select(c => (m, c)))
                .FirstOrDefault(x => x.c.Value.Id == configId);
            if (found.Item2 == null)
            {
                return;
            }

            // Setting the field directly skips the Mode setter's save prompt and ClearResult; the
            // change notifications and tool updates are then raised by hand.
            _mode = found.Item1;
            this.RaisePropertyChanged(nameof(Mode));
            this.RaisePropertyChanged(nameof(IsDistrict));
            UpdateModeTools();
            LoadConfigs();
            SelectedConfig = Configs.FirstOrDefault(c => c.Value.Id == configId);

            _ds = backup;
            _formulas = new TMFormulaEvaluator(SelectedConfig.Value.Config);
            _shown = _ds.Tables["Data"];
            // Change tracking is off while formula columns are added to the restored table, and
            // _modified is refilled from the restored "Modified" rows so IsModified and Save see
            // the earlier edits.
            _monitorChanges = false;
            _formulas.AddColumns(_shown);
            _monitorChanges = true;
            foreach (DataRow row in _ds.Tables["Modified"].Rows)
            {
                _modified.Add(((Guid)row["RowId"], row["ColName"].ToString()));
            }
            _allowProfileEdit = true;
            this.RaisePropertyChanged(nameof(IsModified));
            Bind();
            ApplyGridConfig();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Unable to restore the territory management backup");
            AppSession.showErrorMessage(ex);
        }
    }

    /// <summary>
    /// Builds options for a mode without sorting, de-duplication or bracketed captions;
    /// RestoreBackup uses it only to find a configuration by id.
    /// </summary>
    private List<TMConfigOption> ConfigsOf(TMMode mode)
    {
        List<SearchConfigOrgUnitVO> configs = mode switch
        {
            TMMode.Person => AppSession.Instance.TMGridConfigsPerson,
            TMMode.Institution => AppSession.Instance.TMGridConfigsInstitution,
            _ => AppSession.Instance.TMGridConfigsPerson.Concat(AppSession.Instance.TMGridConfigsInstitution).ToList()
        };
        return configs.Select(c => new TMConfigOption(c, c.Config.Caption)).ToList();
    }

    /// <summary>
    /// Opens the dynamic-fields form for the active person, or else the active institution, after
    /// loading it fully. With neither, nothing happens.
    /// </summary>
    private void ShowProfiles()
    {
        if (SelectedPerson is not null)
        {
            var person = new PersonBO(SelectedPerson);
            person.ensureLoaded(false, false, false);
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, new object[] { person });
            return;
        }
        if (SelectedInstitution is not null)
        {
            var institution = new InstitutionBO(SelectedInstitution);
            institution.ensureLoaded();
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, new object[] { institution });
        }
    }

    private void ShowTMDetail()
    {
        if (SelectedPerson is not null)
        {
            var person = new PersonBO(SelectedPerson);
            person.ensureLoaded(false, false, false);
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TMDetailFRM, new object[] { person.Values });
            return;
        }
        if (SelectedInstitution is not null)
        {
            var institution = new InstitutionBO(SelectedInstitution);
            institution.ensureLoaded();
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TMDetailFRM, new object[] { institution.Values });
        }
    }

    private void PlanActivity()
    {
        // Person configurations need selected person rows with a workplace, and Institution
        // configurations need selected institution rows. Otherwise an error is shown and no form
        // opens.
        ArrayList selected = null;
        if (ConfigKey == SearchConfigVO.ConfigKey.Person)
        {
            if (SelectedPersons == null)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msgSelPerson", "Select persons from the list first, please"), "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            selected = new ArrayList(SelectedPersons);
        }
        else if (ConfigKey == SearchConfigVO.ConfigKey.Institution)
        {
            if (SelectedInstitutions == null)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msgSelInstFromList", "Select institutions from the list first, please"), "Problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            selected = new ArrayList(SelectedInstitutions);
        }
        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlanEventMultiFRM, new object[] { selected });
    }

    private void ShowMarkTopClients()
    {
        // Any configuration key other than Person uses the selected institutions. A null selection
        // is passed as an empty list, together with the users the search ran for.
        ICollection selected = ConfigKey != SearchConfigVO.ConfigKey.Person ? (ICollection)SelectedInstitutions : SelectedPersons;
        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.MarkTopClientsFRM,
            new object[] { selected == null ? new ArrayList() : new ArrayList(selected), SearchedUsers() });
    }

    private void ShowMultiProfileEdit()
    {
        int count = SelectedRows.Count;
        // Selections of more than 300 rows ask for confirmation first. For example, 301 rows shows
        // the warning, and No cancels.
        if (count > 300 && AppMessageBox.Show(
                string.Format(SharedStringsHelper.Text("msgTooManyProfiles", "You have requested to edit {0} records. Handling such a large amount of data can take some time. Are you sure you want to continue?"), count),
                "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
        {
            return;
        }

        GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
        try
        {
            var profiles = new ValueObjectList();
            // Institutions are checked first. Since the selection properties depend on the
            // configuration key, only one branch yields a list.
            List<InstitutionBO> institutions = SelectedInstitutions;
            if (institutions != null)
            {
                foreach (InstitutionBO institution in institutions)
                {
                    institution.ensureLoaded();
                    profiles.Add(institution.Values);
                }
                ProfilesManager.Instance.InstitutionsProfiles.Add(profiles);
                // The busy indicator is hidden before the profiles manager is shown; the finally
                // block hides it again on every path.
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
                ProfilesManager.Instance.Show(false, new InstitutionVO());
                return;
            }

            List<PersonBO> persons = SelectedPersons;
            if (persons != null)
            {
                foreach (PersonBO person in persons)
                {
                    // Each person is reloaded into a value object with details, and its workplace
                    // values are attached before it is handed to the profiles manager.
                    var details = new PersonWithDetailsCVO(person.Values.Id);
                    person.Values = details;
                    person.ensureLoaded(true, false, false);
                    details.Workplace = person.Workplace.Values;
                    profiles.Add(details);
                }
                ProfilesManager.Instance.PersonsProfiles.Add(profiles);
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
                ProfilesManager.Instance.Show(false, new PersonVO());
            }
        }
        finally
        {
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
        }
    }

    /// <summary>
    /// Asks to save, searches when no data is shown, and stops if there is still nothing. Print
    /// names replace headers for the preview, and ApplyGridConfig in the finally block restores the
    /// normal captions.
    /// </summary>
    private void Print()
    {
        if (!ConfirmLeaveChanges())
        {
            return;
        }
        if (_shown == null)
        {
            DoSearch();
        }
        if (_shown == null)
        {
            return;
        }

        var cfgBO = new SearchConfigBO(SelectedConfig.Value.Config);
        foreach (GridColumn column in Grid.Grid.Columns.Where(c => !c.IsHidden))
        {
            SearchConfigFieldVO field = cfgBO.getFieldByKey(column.MappingName);
            if (field is not null && !string.IsNullOrEmpty(field.PrintName))
            {
                column.HeaderText = field.PrintName;
            }
        }

        try
        {
            SfDataGrid dataGrid = Grid.Grid.Grid;
            dataGrid.PrintSettings.PrintPageOrientation = PrintOrientation.Landscape;
            dataGrid.PrintSettings.AllowColumnWidthFitToPrintPage = true;
            dataGrid.ShowPrintPreview();
        }
        finally
        {
            ApplyGridConfig();
        }
    }

    /// <summary>
    /// Copies profile values changed elsewhere into the "Data" table, outside District mode.
    /// Tracking is off, so these copies are not counted as edits; formulas are recalculated
    /// directly instead.
    /// </summary>
    public void RefreshDynamicProfiles(DynamicProfilesRecalculatedEventArgs e)
    {
        if (IsDistrict || _ds?.Tables.Contains("Data") != true)
        {
            return;
        }
        DataTable data = _ds.Tables["Data"];
        _monitorChanges = false;
        try
        {
            foreach (DynFldItemVO.ItemValue changed in e.ChangedProfiles)
            {
                // Columns are named "DF_" plus the field id in upper case and are matched ignoring
                // case. Only the first row with the owner's Id is updated.
                string key = "DF_" + changed.DynFldItem.Id.ToString().ToUpper();
                DataColumn column = data.Columns.Cast<DataColumn>().FirstOrDefault(c => string.Equals(c.ColumnName, key, StringComparison.OrdinalIgnoreCase));
                if (column == null)
                {
                    continue;
                }
                foreach (DataRow row in data.Rows)
                {
                    if (IdOf(row) == changed.Owner.Id)
                    {
                        try
                        {
                            row[column] = (object)changed.Value ?? DBNull.Value;
                            _formulas?.Calculate(row);
                        }
                        catch (Exception ex)
                        {
                            Log.Debug(ex, "Unable to show the recalculated profile {Key}", key);
                        }
                        break;
                    }
                }
            }
        }
        finally
        {
            _monitorChanges = true;
        }
    }

    public PlanVisitsModel PlanVisits { get; }

    /// <summary>
    /// Casts the session's current schedule through object to the schedule view type.
    /// </summary>
    private static ScheduleGUIO Schedule => (ScheduleGUIO)(object)AppSession.Instance.CurrentSchedule;

    /// <summary>
    /// Builds one visit per selected row with an Id, outside District mode, and starts a copy drag
    /// with them. Persons get the default activity type and their row's workplace; institutions get
    /// the institution visit type.
    /// </summary>
    private void Grid_SelectionDrag(object sender, CancelEventArgs e)
    {
        if (IsDistrict)
        {
            return;
        }
        List<DataRow> rows = SelectedRows.Where(r => IdOf(r).HasValue).ToList();
        if (rows.Count == 0)
        {
            return;
        }

        var visits = new List<ActivityBO>();
        foreach (DataRow row in rows)
        {
            var activity = new ActivityVO();
            BaseVO target;
            if (ConfigKey == SearchConfigVO.ConfigKey.Person)
            {
                activity.Type = TelsaVio.Core.Objects.StaticLists.ActivityTypeSL.Instance.getDefaultActivityType(AppSession.Instance.SystemInfo.Values.DefaultActivityType, AppSession.Instance.DataOwnerUser);
                target = new PersonVO(IdOf(row).Value);
            }
            else
            {
                activity.Type = TelsaVio.Core.Objects.StaticLists.ActivityTypeSL.Instance.getInstitutionVisit();
                target = new InstitutionVO(IdOf(row).Value);
            }
            activity.ReferencedObject = (IValueObject)target;
            activity.ScheduleDay = Schedule.SelectedScheduleDay.Values;

            // Setting values up to 3 are cast to both range enums and give the start and end
            // times. Larger values set a custom range with no times.
            if (AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange <= 3)
            {
                activity.TimeRange = (ActivityVO.ActivityTimeRangeType)(byte)AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange;
                var timeRange = new TimeRangeBO((TimeRangeBO.TimeRangeType)(byte)AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange);
                activity.TimeStart = timeRange.TimeStart;
                activity.TimeEnd = timeRange.TimeEnd;
            }
            else
            {
                activity.TimeRange = ActivityVO.ActivityTimeRangeType.Custom;
            }
            // Every visit is dated to the schedule day selected in the session and owned by the
            // data owner user.
            activity.DateFrom = Schedule.SelectedScheduleDay.Values.Date;
            activity.Owner = (IValueObject)AppSession.Instance.DataOwnerUser.Values;

            var visit = new ActivityBO(activity);
            if (ConfigKey == SearchConfigVO.ConfigKey.Person)
            {
                var person = new PersonBO((PersonVO)target) { Workplace = new WorkplaceBO((Guid)row["WORKPLACE_ID"]) };
                visit.updateActivityValues(person);
            }
            else
            {
                visit.updateActivityValues(new InstitutionBO((InstitutionVO)target));
            }
            visits.Add(new ActivityBO(activity));
        }

        _draggedVisits = visits;
        // _draggedVisits is reset in finally, so PlanVisitsModel never sees a stale list after the
        // drag ends or throws.
        try
        {
            Grid.DoDragDrop(visits, DragDropEffects.Copy);
        }
        finally
        {
            _draggedVisits = null;
        }
    }

    /// <summary>
    /// Stops and disposes the backup timer, releases the configuration subscription, and detaches
    /// the data change handler.
    /// </summary>
    public override void Dispose()
    {
        _backupTimer.Stop();
        _backupTimer.Dispose();
        _subscriptions.Dispose();
        if (_ds?.Tables.Contains("Data") ?? false)
        {
            _ds.Tables["Data"].ColumnChanged -= Data_ColumnChanged;
        }
    }
}
