/*
 * Drives a column-configuration toolbar group for one SfMultiSortGrid: a combo of saved search
 * configurations, buttons for the configuration dialog, and optional filter and grouping toggles.
 * The configurations come from the session, filtered by the current config key. The selection can
 * be remembered per module key in the user's settings, and the remembered one is listed and
 * selected first. Changing the selection, through the combo or through the dialog's reply, goes
 * through the CurrentConfig setter, which raises SelectedConfigChanged. A one-shot _runSearch flag
 * tells handlers whether to search. The filter and grouping toggles switch the grid's features
 * directly and clear its filters or grouping when turned off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;

namespace welvolor.dalnetix.Client.Win.App.Controls.Toolbars;

/// <summary>
/// Configures how the columns of a <see cref="SfMultiSortGrid"/> are displayed: selects and
/// persists column configurations, toggles filtering and grouping by those columns.
/// Targets <see cref="SfMultiSortGrid"/> exclusively.
/// </summary>
public class WpfColumnConfigToolbar
{
    public const string Key = "tbColumnConfig";

    private const string LabelKey = "tbColumnConfig_Columns_Label";
    private const string ComboKey = "tbColumnConfig_ColumnsCombo";
    private const string SettingsKey = "tbColumnConfig_ShowConfigDialog";
    private const string SaveKey = "tbColumnConfig_CreateNewConfig";
    private const string GroupButtonKey = "tbColumnConfig_Groupping";
    private const string FilterButtonKey = "tbColumnConfig_Filtering";

    private readonly SfMultiSortGrid _grid;
    private readonly string _moduleKey;
    private readonly ToolbarItem _combo;
    private readonly ToolbarItem _settingsButton;
    private readonly ToolbarItem _saveButton;
    private readonly ToolbarItem? _filterButton;
    private readonly ToolbarItem? _groupButton;
    /// <summary>
    /// Identifies this toolbar's dialog, so completion messages for other dialogs are ignored.
    /// </summary>
    private readonly DialogToken _token = new();

    private SearchConfigVO.ConfigKey _configKey;
    private List<SearchConfigVO> _gridConfigList;
    private SearchConfigVO? _currentConfig;
    /// <summary>
    /// One-shot flag carried into the next SelectedConfigChanged event and cleared by the setter
    /// right after it.
    /// </summary>
    private bool _runSearch;
    /// <summary>
    /// False while the combo is refilled in code, so Combo_SelectionChanged does not treat the
    /// refill as a user choice and persist it.
    /// </summary>
    private bool _monitorChanges = true;

    public WpfColumnConfigToolbar(WpfToolbarHost host, SearchConfigVO.ConfigKey configKey, bool allowGroupping, bool allowFilter, SfMultiSortGrid grid, int band, int bandIndex, string? moduleKey = null) :
        this(host.AddGroup(Key, SharedStringsHelper.Text(Key, "Columns"), band, bandIndex), configKey, allowGroupping, allowFilter, grid, moduleKey)
    {
    }

    /// <summary>
    /// Adds the group to the host's first band, after the groups the host already has.
    /// </summary>
    public WpfColumnConfigToolbar(WpfToolbarHost host, SearchConfigVO.ConfigKey configKey, bool allowGroupping, bool allowFilter, SfMultiSortGrid grid, string? moduleKey = null) :
        this(host, configKey, allowGroupping, allowFilter, grid, 0, host.Groups.Count, moduleKey)
    {
    }

    /// <summary>
    /// Builds a group that is not added to any host; the caller places Group itself.
    /// </summary>
    public WpfColumnConfigToolbar(SearchConfigVO.ConfigKey configKey, bool allowGroupping, bool allowFilter, SfMultiSortGrid grid, string? moduleKey = null) :
        this(new ToolbarGroup(Key, SharedStringsHelper.Text(Key, "Columns")), configKey, allowGroupping, allowFilter, grid, moduleKey)
    {
    }

    private WpfColumnConfigToolbar(ToolbarGroup group, SearchConfigVO.ConfigKey configKey, bool allowGroupping, bool allowFilter, SfMultiSortGrid grid, string? moduleKey)
    {
        _grid = grid;
        _configKey = configKey;
        _moduleKey = moduleKey;

        Group = group;
        Group.AddLabel(LabelKey, SharedStringsHelper.Text(LabelKey, "Columns:"));
        _combo = Group.AddCombo(ComboKey, 140);
        _settingsButton = Group.AddButton(SettingsKey, SharedStringsHelper.Text(SettingsKey, "Config"), "Settings.png", ToolbarDisplay.ImageOnly);
        _saveButton = Group.AddButton(SaveKey, SharedStringsHelper.Text(SaveKey, "Save config"), "Save.png", ToolbarDisplay.ImageOnly);
        if (allowFilter)
            _filterButton = Group.AddToggle(FilterButtonKey, SharedStringsHelper.Text(FilterButtonKey, "Filters"), "Filter.png", ToolbarDisplay.ImageAndText);
        if (allowGroupping)
            _groupButton = Group.AddToggle(GroupButtonKey, SharedStringsHelper.Text(GroupButtonKey, "Group by"), "Group.png", ToolbarDisplay.ImageAndText);

        // Runs before the event handlers below are attached, so the initial fill raises no combo
        // events here.
        InitializeToolbar();

        _combo.SelectionChanged += Combo_SelectionChanged;
        _settingsButton.Click += (_, _) => ShowConfigDialog(false);
        _saveButton.Click += (_, _) => ShowConfigDialog(true);
        if (_filterButton != null)
            _filterButton.Click += FilterButton_Click;
        if (_groupButton != null)
            _groupButton.Click += GroupButton_Click;
    }

    public ToolbarGroup Group { get; }
    public ToolbarItem Combo => _combo;
    public ToolbarItem SettingsButton => _settingsButton;
    public ToolbarItem SaveButton => _saveButton;

    public event EventHandler<SelectedConfigChangedEventArgs>? SelectedConfigChanged;
    public event EventHandler<CheckedEventArgs>? FilteringChanged;
    public event EventHandler<CheckedEventArgs>? GrouppingChanged;
    public event EventHandler<GridConfigCustomizationEventArgs>? CustomizationRequested;

    public SearchConfigVO? CurrentConfig
    {
        get => _currentConfig;
        set
        {
            var previous = _currentConfig;
            _currentConfig = value;
            // IsVisualSubset compares the new config with the previous one and is false when the
            // new value is null. Without subscribers, the event is skipped but _runSearch is still
            // cleared.
            if (SelectedConfigChanged != null)
                SelectedConfigChanged.Invoke(this, new SelectedConfigChangedEventArgs(value, _runSearch) { IsVisualSubset = value?.IsVisualSubset(previous) ?? false });
            _runSearch = false;
        }
    }

    public bool FilteringEnabled
    {
        get => _filterButton?.IsChecked ?? false;
        set { if (_filterButton != null) _filterButton.IsChecked = value; }
    }

    public bool GrouppingEnabled
    {
        get => _groupButton?.IsChecked ?? false;
        set { if (_groupButton != null) _groupButton.IsChecked = value; }
    }

    public bool FilteringVisible
    {
        get => _filterButton?.IsVisible ?? false;
        set { if (_filterButton != null) _filterButton.IsVisible = value; }
    }

    public bool GrouppingVisible
    {
        get => _groupButton?.IsVisible ?? false;
        set { if (_groupButton != null) _groupButton.IsVisible = value; }
    }

    public bool RunSearchAfterSearchConfigChangeInCombo { get; set; }

    public void SwitchConfigKey(SearchConfigVO.ConfigKey configKey)
    {
        if (_configKey == configKey) return;
        _configKey = configKey;
        InitializeToolbar();
    }

    #region Toolbar initialization

    /// <summary>
    /// Throws ArgumentOutOfRangeException for keys not mapped to a section. It throws before the
    /// config list or selection change, so a failed SwitchConfigKey leaves the new key stored but
    /// the old configs in place.
    /// </summary>
    private void InitializeToolbar()
    {
        SectionType configureButtonAccessTypeAllowed = _configKey switch
        {
            SearchConfigVO.ConfigKey.Debt or SearchConfigVO.ConfigKey.DebtOb => SectionType.FIN_DE_D,
            SearchConfigVO.ConfigKey.Finance => SectionType.FIN_DC,
            SearchConfigVO.ConfigKey.Contract => SectionType.CONT_CON,
            SearchConfigVO.ConfigKey.Task => SectionType.WKF1NW_CTN,
            SearchConfigVO.ConfigKey.Cron or SearchConfigVO.ConfigKey.Chron => SectionType.GEBU_CHRON,
            SearchConfigVO.ConfigKey.Image => SectionType.ANFR_IM,
            SearchConfigVO.ConfigKey.Subscription => SectionType.BEST_AGENT,
            SearchConfigVO.ConfigKey.TransferOrder => SectionType.TO_TOR_N,
            SearchConfigVO.ConfigKey.BillingMonitor => SectionType.WKF1NW_BM,
            _ => throw new ArgumentOutOfRangeException(nameof(_configKey))
        };

        _gridConfigList = AppSession.Instance.SearchConfigs.Where(cfg => cfg.CfgKey == _configKey).ToList();

        _monitorChanges = false;
        // Selecting the first ordered config raises SelectedConfigChanged even during
        // initialisation, with _runSearch as left by any earlier step.
        CurrentConfig = OrderedConfigs().FirstOrDefault();
        FillCombo();
        _monitorChanges = true;

        // Both the settings and save buttons appear only when the user holds the CS action on the
        // section mapped above.
        bool allowEdit = AppSession.Instance.IsUserInRole(configureButtonAccessTypeAllowed, ActionType.CS);
        _settingsButton.IsVisible = allowEdit;
        _saveButton.IsVisible = allowEdit;
    }

    /// <summary>
    /// The remembered config comes first, then higher Priority, then Caption. For example, with a
    /// remembered id matching config "B" and priorities A=5, C=5, D=9, the order is B, D, A, C.
    /// Without a module key the id is Guid.Empty, so normally no config is promoted.
    /// </summary>
    private IEnumerable<SearchConfigVO> OrderedConfigs()
    {
        var configId = LoadCurrentConfigForModuleKey();
        return _gridConfigList
            .OrderBy(c => c.Id == configId ? 0 : 1)
            .ThenByDescending(c => c.Priority)
            .ThenBy(c => c.Caption);
    }

    private void FillCombo()
    {
        _combo.ComboItems.Clear();
        foreach (SearchConfigVO config in OrderedConfigs())
            _combo.ComboItems.Add(new ToolbarComboItem(config, config.Caption));

        // Selects by matching the item's value against CurrentConfig; if none matches, the combo
        // shows no selection.
        _combo.SelectedComboItem = _combo.ComboItems.FirstOrDefault(i => Equals(i.Value, CurrentConfig));
    }

    /// <summary>
    /// For example, key Debt with module key "M1" gives the settings key "Debt_M1".
    /// </summary>
    private string ExtraDataKey => $"{_configKey}_{_moduleKey}";

    private Guid LoadCurrentConfigForModuleKey()
    {
        Guid result = Guid.Empty;
        // A missing or unparsable setting leaves Guid.Empty, because TryParse sets the output to
        // Guid.Empty on failure.
        if (!string.IsNullOrEmpty(_moduleKey))
            Guid.TryParse(AppSession.Instance.WinClientUserSetting.GetWinClientUserSettingOrNull(ExtraDataKey), out result);

        return result;
    }

    private void SaveCurrentConfigForModuleKey()
    {
        // Without a module key nothing is persisted, matching LoadCurrentConfigForModuleKey.
        if (string.IsNullOrEmpty(_moduleKey)) return;

        WinClientUserSettingBO userSettings = AppSession.Instance.WinClientUserSetting;
        userSettings.UpdateWinClientUserSetting(ExtraDataKey, CurrentConfig!.Id.ToString());
        userSettings.SaveDirty(AppSession.Instance.DataOwnerUser.Values);
    }
    #endregion
    #region Event handling

    private void Combo_SelectionChanged(object? sender, EventArgs e)
    {
        // Ignores code-driven refills and selections whose value is not a SearchConfigVO.
        if (_monitorChanges is false || _combo.SelectedValue is not SearchConfigVO newConfig) return;

        // A search is requested only when the owner has opted in through
        // RunSearchAfterSearchConfigChangeInCombo.
        if (RunSearchAfterSearchConfigChangeInCombo)
            _runSearch = true;

        CurrentConfig = newConfig;
        SaveCurrentConfigForModuleKey();
    }

    /// <summary>
    /// Owners may fill in the customization arguments through CustomizationRequested before they
    /// are passed to the dialog. The two parameter arrays differ only in that the grid is included
    /// when a new config is being created.
    /// </summary>
    private void ShowConfigDialog(bool createNew)
    {
        _runSearch = false;
        var customizationEventArgs = new GridConfigCustomizationEventArgs();
        CustomizationRequested?.Invoke(this, customizationEventArgs);

        // The completion handler is attached only for the duration of the DemandFormDisplay call,
        // so it sees completion messages raised during that call.
        GuiRequestor.Instance.OnDialogCompletedMessageHandler += Instance_OnDialogCompletedMessageHandler;
        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.GridConfigFRM,
            createNew && _grid != null
                ? new object[] { _gridConfigList, _configKey, false, _token, CurrentConfig!, _grid, customizationEventArgs }
                : new object[] { _gridConfigList, _configKey, false, _token, CurrentConfig!, customizationEventArgs });
        GuiRequestor.Instance.OnDialogCompletedMessageHandler -= Instance_OnDialogCompletedMessageHandler;
        // Refills the combo with change monitoring off, so the refill does not save a selection a
        // second time.
        UpdateGridConfigMenu();
    }

    public void UpdateGridConfigMenu()
    {
        _monitorChanges = false;
        FillCombo();
        _monitorChanges = true;
    }

    private void Instance_OnDialogCompletedMessageHandler(object? sender, DialogCompletedEventArgs e)
    {
        // Replies to other dialogs are ignored by comparing tokens.
        if (e.Token != _token)
            return;

        // The first bool in the returned parameters says whether to search. If no config is
        // returned, CurrentConfig becomes null and nothing is saved.
        _runSearch = e.Parameters.OfType<bool>().FirstOrDefault();
        CurrentConfig = e.Parameters.FirstOrDefault(p => p is SearchConfigVO) as SearchConfigVO;
        if (CurrentConfig != null)
            SaveCurrentConfigForModuleKey();
    }

    private void FilterButton_Click(object? sender, EventArgs e)
    {
        bool showFilter = _filterButton!.IsChecked;
        // Turning filtering off also clears the existing filters, so rows are not left filtered
        // with no visible way to change it.
        _grid.AllowFiltering = showFilter;
        if (!showFilter)
            _grid.ClearFilters();

        FilteringChanged?.Invoke(this, new CheckedEventArgs { Checked = showFilter });
    }

    private void GroupButton_Click(object? sender, EventArgs e)
    {
        bool showGroupDropArea = _groupButton!.IsChecked;
        // Hiding the group drop area also removes the current grouping, for the same reason.
        _grid.ShowGroupDropArea = showGroupDropArea;
        if (!showGroupDropArea)
            _grid.ClearGrouping();

        GrouppingChanged?.Invoke(this, new CheckedEventArgs { Checked = showGroupDropArea });
    }
    #endregion
}
