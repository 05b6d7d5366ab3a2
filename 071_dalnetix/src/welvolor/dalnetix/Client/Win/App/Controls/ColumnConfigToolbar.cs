/*
 * Builds and drives a toolbar that lets the user pick a saved column configuration for a grid,
 * open the configuration dialog, and optionally toggle grouping and filtering on either an
 * UltraGrid or an SfMultiSortGrid. InitializeToolbar loads the session configs that match the
 * config key, picks the current one (preferring the id remembered for the module key), and fills
 * the combo. Combo changes and dialog completions both go through the CurrentConfig setter, which
 * raises SelectedConfigChanged and then clears the one-shot _runSearch flag. _monitorChanges is
 * lowered while the combo is filled in code, so that selections made in code are not treated as
 * user choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    public class ColumnConfigToolbar : ToolbarBase
    {
        /// <summary>
        /// Prefix shared by every tool key of this toolbar; ToolbarManager_ToolClick uses it to
        /// ignore clicks on tools that belong to other toolbars in the same manager.
        /// </summary>
        public const string ColumnConfigPrefix = "tbColumnConfig";
        private const string m_keyConfigLabel = ColumnConfigPrefix + "_Columns_Label";
        private const string m_keyConfigCombo = ColumnConfigPrefix + "_ColumnsCombo";
        private const string m_keyConfigSettings = ColumnConfigPrefix + "_ShowConfigDialog";
        private const string m_keyConfigSave = ColumnConfigPrefix + "_CreateNewConfig";

        private const string GroupButtonKey = ColumnConfigPrefix + "_Groupping";
        private const string FilterButtonKey = ColumnConfigPrefix + "_Filtering";

        /// <summary>
        /// When false, ToolbarManager_ToolValueChanged ignores combo changes; it is lowered only
        /// while the combo's list or selection is being set in code.
        /// </summary>
        private bool _monitorChanges = true;
        /// <summary>
        /// One-shot flag passed as RunSearch in the next SelectedConfigChanged; the CurrentConfig
        /// setter clears it after raising the event.
        /// </summary>
        private bool _runSearch = false;

        private readonly Infragistics.Win.UltraWinGrid.UltraGrid _grid;
        /// <summary>
        /// At most one of _grid and _sfGrid is set, depending on which constructor ran; the
        /// grouping and filtering handlers check _sfGrid first.
        /// </summary>
        private readonly SfMultiSortGrid _sfGrid;
        private readonly GridCounterCTRL _gridCounter;
        private SearchConfigVO _currentConfig;
        private readonly StateButtonTool _filterButton;
        private readonly StateButtonTool _groupButton;
        private SearchConfigVO.ConfigKey _configKey;
        /// <summary>
        /// Session configs whose CfgKey equals _configKey; rebuilt each time InitializeToolbar runs
        /// and handed to the config dialog.
        /// </summary>
        private List<SearchConfigVO> GridConfigList { get; set; }

        /// <summary>Fires when the selected config changes</summary>
        public event EventHandler<SelectedConfigChangedEventArgs> SelectedConfigChanged;
        /// <summary>Fires when the Filtering property of this toolbar changes</summary>
        public event EventHandler<CheckedEventArgs> FilteringChanged;
        /// <summary>Fires when the Grouping property of this toolbar changes</summary>
        public event EventHandler<CheckedEventArgs> GrouppingChanged;
        /// <summary>Fires when the Gird Config customization should be handled again.</summary>
        public event EventHandler<GridConfigCustomizationEventArgs> CustomizationRequested;

        /// <summary>The currently selected config</summary>
        public SearchConfigVO CurrentConfig
        {
            get => _currentConfig;
            set
            {
                // The previous value is kept so IsVisualSubset can compare it with the new config.
                // The event fires even when the same or a null config is assigned, and
                // IsVisualSubset is false for null.
                var prevConfig = _currentConfig;
                _currentConfig = value;
                if (SelectedConfigChanged != null)
                {
                    var evArgs = new SelectedConfigChangedEventArgs(value, _runSearch)
                    {
                        IsVisualSubset = value?.IsVisualSubset(prevConfig) == true
                    };
                    SelectedConfigChanged(this, evArgs);
                }

                // Clearing here makes a requested search apply to exactly one change, whether or
                // not anyone listens.
                _runSearch = false;
            }
        }

        private TelsaVio.Core.Values.IValueObject OwnerObject { get; set; }
        /// <summary>Determines if the Filtering button is checked</summary>
        public bool FilteringEnabled
        {
            get => _filterButton != null && _filterButton.Checked;
            set
            {
                // Does nothing when the toolbar was built without the filter button or the state
                // already matches. Setting Checked here does not raise FilteringChanged, which is
                // raised only from a tool click, so this class does not reconfigure the grid.
                if (_filterButton is null || _filterButton.Checked == value)
                {
                    return;
                }

                _filterButton.Checked = value;
            }
        }
        /// <summary>Determines if the Filtering button is visible</summary>
        public bool FilteringVisible
        {
            get => _filterButton != null && _filterButton.SharedProps.Visible;
            set
        {
                if (_filterButton is null || _filterButton.SharedProps.Visible == value)
                {
                    return;
                }

                _filterButton.SharedProps.Visible = value;
            }
        }
        /// <summary>Determines if the Grouping button is checked</summary>
        public bool GrouppingEnabled
        {
            get => _groupButton != null && _groupButton.Checked;
            set
            {
                // Same rules as FilteringEnabled: no button or an unchanged value returns early,
                // and GrouppingChanged is not raised from here.
                if (_groupButton is null || _groupButton.Checked == value)
                {
                    return;
                }

                _groupButton.Checked = value;
            }
        }
        /// <summary>Determines if the Grouping button is visible</summary>
        public bool GrouppingVisible
        {
            get => _groupButton != null && _groupButton.SharedProps.Visible;
            set
            {
                if (_groupButton is null || _groupButton.SharedProps.Visible == value)
                {
                    return;
                }

                _groupButton.SharedProps.Visible = value;
            }
        }

        /// <summary>Determines if the "Columns:" label is visible in the toolbar</summary>
        public bool ColumnLabelVisible
        {
            // Guarded with Exists so the property reads false, and writes are ignored, when the
            // label tool is not there.
            get => Tools.Exists(m_keyConfigLabel)
                   && Tools[m_keyConfigLabel].SharedProps.Visible;
            set
            {
                if (!Tools.Exists(m_keyConfigLabel))
                {
                    return;
                }

                Tools[m_keyConfigLabel].SharedProps.Visible = value;
            }
        }

        /// <summary>Determines if the change in combo boxes should cause a re-search</summary>
        public bool RunSearchAfterSearchConfigChangeInCombo { get; set; }

        /// <summary>
        /// InitializeToolbar runs before the toolbar is added to the manager. The optional filter
        /// and group buttons are appended afterwards, and each is wired to this toolbar's own event
        /// so clicks reconfigure the attached grid. Without a moduleKey the chosen config is
        /// neither restored nor saved.
        /// </summary>
        public ColumnConfigToolbar(UltraToolbarsManager tbManager
            , SearchConfigVO.ConfigKey configKey, bool allowGroupping = false, bool allowFilter = false
            , UltraGrid grid = null, GridCounterCTRL gridCounter = null, string moduleKey = null)
            : base(ColumnConfigPrefix, tbManager)
        {
            _grid = grid;
            _gridCounter = gridCounter;
            _configKey = configKey;
            _moduleKey = moduleKey;
            InitializeToolbar();

            tbManager.Toolbars.Add(this);

            if (allowFilter)
            {
                _filterButton = CommonGuiServices.addStateButton(tbManager
                    , this, FilterButtonKey, "Filters", ImageListFRM.Instance.ilstGetIndexFromName(
                        "Filter.png"));

                FilteringChanged += ConfigToolbarOnFilteringChanged;
            }

            if (allowGroupping)
            {
                _groupButton = CommonGuiServices.addStateButton(tbManager
                    , this, GroupButtonKey, "Group by", ImageListFRM.Instance.ilstGetIndexFromName(
                        "Group.png"));

                GrouppingChanged += ConfigToolbarOnGrouppingChanged;
            }
        }

        /// <summary>
        /// Variant for an SfMultiSortGrid. It chains with no UltraGrid and no counter, then stores
        /// the grid, so the grouping and filtering handlers take the SfMultiSortGrid branch.
        /// </summary>
        public ColumnConfigToolbar(UltraToolbarsManager tbManager
            , SearchConfigVO.ConfigKey configKey, bool allowGroupping, bool allowFilter
            , SfMultiSortGrid grid, string moduleKey = null)
            : this(tbManager, configKey, allowGroupping, allowFilter, null, null, moduleKey)
        {
            _sfGrid = grid;
        }

        /// <summary>
        /// Created once per toolbar; dialog completion messages that carry another token are
        /// ignored.
        /// </summary>
        private readonly TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken _token =
            new TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogToken();

        private void InitializeToolbar()
        {
            SectionType sectionType;
            // Maps the config key to an owner value object and to the section used for the
            // permission check. Any key not listed throws, so adding a ConfigKey value needs a
            // case here.
            switch (_configKey)
            {
                case SearchConfigVO.ConfigKey.Person:
                    OwnerObject = new PersonVO();
                    sectionType = SectionType.Contacts;
                    break;
                case SearchConfigVO.ConfigKey.Institution:
                    OwnerObject = new InstitutionVO();
                    sectionType = SectionType.Contacts;
                    break;
                case SearchConfigVO.ConfigKey.InstitutionTenderSearchConfigs:
                    OwnerObject = new InstitutionVO();
                    sectionType = SectionType.Tenders;
                    break;
                case SearchConfigVO.ConfigKey.InstitutionSalesSearchConfigs:
                    OwnerObject = new InstitutionVO();
                    sectionType = SectionType.Sales;
                    break;
                case SearchConfigVO.ConfigKey.InstitutionAutomotiveSearchConfigs:
                    OwnerObject = new InstitutionVO();
                    sectionType = SectionType.Automotive;
                    break;
                case SearchConfigVO.ConfigKey.Contract:
                    OwnerObject = new TelsaVio.Core.Values.Finance.Contract.ContractVO();
                    sectionType = SectionType.Contracts;
                    break;
                case SearchConfigVO.ConfigKey.ContractAutomotiveSearchConfigs:
                    OwnerObject = new TelsaVio.Core.Values.Finance.Contract.ContractVO();
                    sectionType = SectionType.Contracts;
                    break;
                case SearchConfigVO.ConfigKey.InstitutionCreditSearchConfigs:
                    OwnerObject = new InstitutionVO();
                    sectionType = SectionType.Credits;
                    break;
                case SearchConfigVO.ConfigKey.InstitutionPowerOfAttorneySearchConfigs:
                    OwnerObject = new InstitutionVO();
                    sectionType = SectionType.PowersOfAttorney;
                    break;
                case SearchConfigVO.ConfigKey.InstitutionEmployeeSearchConfigs:
                    OwnerObject = new InstitutionVO();
                    sectionType = SectionType.Employees;
                    break;
                case SearchConfigVO.ConfigKey.ProductPrices:
                    OwnerObject = new welvolor.dalnetix.Core.Values.ProductPriceVO();
                    sectionType = SectionType.ProductPrices;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("pConfigKey");
            }

            // ToList copies the filtered configs, so later changes to the session list are not
            // seen until InitializeToolbar runs again.
            GridConfigList =
                TelsaVio.Client.Win.Base.Services.AppSession.Instance.SearchConfigs.Where(
                    cfg => cfg.CfgKey == _configKey).ToList();
            // Lowered before the combo is created or refilled, so the selection made in code is
            // not handled as a user change.
            _monitorChanges = false;
            var configId = loadCurrentConfigForModuleKey();
            // Orders by saved id first, then higher Priority, then Caption. For example, configs A
            // (Priority 1) and B (Priority 5) with A's id saved give A; with no saved match, B
            // wins. An empty list gives null.
            CurrentConfig = GridConfigList
                .OrderBy(c => c.Id == configId ? 0 : 1)
                .ThenByDescending(c => c.Priority)
                .ThenBy(c => c.Caption)
                .FirstOrDefault();
            if (!Tools.Exists(m_keyConfigLabel))
            {
                CommonGuiServices.addLabelItem(this, m_keyConfigLabel, "Columns:", false);
            }

            // Built after CurrentConfig is set, because CreateConfigList marks the item equal to
            // CurrentConfig as selected.
            var list = CreateConfigList();
            // The Exists checks let SwitchConfigKey rerun this method without adding duplicate
            // tools; an existing combo just receives the new list and selection.
            if (!Tools.Exists(m_keyConfigCombo))
            {
                CommonGuiServices.addMenuComboBox(ToolbarManager, this, m_keyConfigCombo, list, 100).SelectedItem =
                    list.SelectedItem;
            }
            else
            {
                var ctrl = (ComboBoxTool)Tools[m_keyConfigCombo];
                ctrl.ValueList = list;
                ctrl.SelectedItem = list.SelectedItem;
            }

            _monitorChanges = true;
            //Check Permissions
            if (TelsaVio.Client.Win.Base.Services.AppSession.Instance.IsUserInRole(
                sectionType, ActionType.DefineGridConfigurations))
            {
                if (!Tools.Exists(m_keyConfigSettings))
                {
                    CommonGuiServices.addMenuItem(ToolbarManager, this, m_keyConfigSettings, "Config",
                        ImageListFRM.Instance.ilstGetIndexFromName("Settings.png")).SharedProps.DisplayStyle =
                        Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
                }

                if (!Tools.Exists(m_keyConfigSave))
                {
                    CommonGuiServices.addMenuItem(ToolbarManager, this, m_keyConfigSave, "Save config",
                        ImageListFRM.Instance.ilstGetIndexFromName("Save.png")).SharedProps.DisplayStyle =
                        Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
                }
            }
        }

        private string _moduleKey;
        /// <summary>
        /// Setting name for the remembered config; for example, key Person and module "Search" give
        /// "Person_Search".
        /// </summary>
        private string ExtraDataKey => $"{_configKey}_{_moduleKey}";

        /// <summary>
        /// Returns the id stored for this module key. With no module key, or stored text that does
        /// not parse, the id stays Guid.Empty.
        /// </summary>
        private Guid loadCurrentConfigForModuleKey()
        {
            Guid guid = Guid.Empty;
            if (!string.IsNullOrEmpty(_moduleKey))
            {
                Guid.TryParse(
                    TelsaVio.Client.Win.Base.Services.AppSession
                        .Instance.WinClientUserSetting.GetWinClientUserSettingOrNull(
                            ExtraDataKey),
                    out guid);
            }

            return guid;
        }

        /// <summary>
        /// Uses the same ordering as InitializeToolbar, so the combo order matches the initial
        /// pick. The item whose config equals CurrentConfig becomes SelectedItem; none is selected
        /// when CurrentConfig is null or not in the list.
        /// </summary>
        private ValueList CreateConfigList()
        {
            var list = new ValueList();
            var configId = loadCurrentConfigForModuleKey();
            foreach (var config in GridConfigList
                .OrderBy(c => c.Id == configId ? 0 : 1)
                .ThenByDescending(c => c.Priority)
                .ThenBy(c => c.Caption))
            {
                var item = list.ValueListItems.Add(config, config.Caption);
                if (config.Equals(CurrentConfig))
                {
                    list.SelectedItem = item;
                }
            }

            return list;
        }

        protected override void ToolbarManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Several toolbars can share one manager, so clicks on tools whose keys lack this
            // toolbar's prefix are left to others.
            if (!e.Tool.Key.StartsWith(this.Key))
            {
                return;
            }

            // Group and filter events carry the state button's current Checked value. Combo
            // selections are handled in ToolbarManager_ToolValueChanged instead, hence the bare
            // break.
            switch (e.Tool.Key)
            {
                case m_keyConfigLabel: //Static label, does nothing
                    return;
                case m_keyConfigSettings:
                    ShowConfigDialog(false);
                    return;
                case m_keyConfigSave:
                    ShowConfigDialog(true);
                    return;
                case GroupButtonKey:
                    GrouppingChanged?.Invoke(this, new CheckedEventArgs { Checked = _groupButton.Checked });
                    return;
                case FilterButtonKey:
                    FilteringChanged?.Invoke(this, new CheckedEventArgs { Checked = _filterButton.Checked });
                    return;
                case m_keyConfigCombo:
                    break;
                default:
                    AppMessageBox.Show(e.Tool.Key + " - not implemented yet!");
                    break;
            }
        }

        protected override void ToolbarManager_ToolValueChanged(object sender, ToolEventArgs e)
        {
            if (!_monitorChanges)
            {
                return;
            }

            if (e.Tool.Key == m_keyConfigCombo)
            {
                // Requests a search only if the owner opted in; the CurrentConfig setter consumes
                // the flag.
                if (RunSearchAfterSearchConfigChangeInCombo)
                {
                    _runSearch = true;
                }

                // Combo items hold SearchConfigVO objects as DataValue, as built by
                // CreateConfigList.
                CurrentConfig = (SearchConfigVO)((ValueListItem)((ComboBoxTool)e.Tool).ValueList.SelectedItem).DataValue;
                saveCurrentConfigForModuleKey();
            }
        }

        private void saveCurrentConfigForModuleKey()
        {
            if (!string.IsNullOrEmpty(_moduleKey))
            {
                var userSetting = TelsaVio.Client.Win.Base.Services.AppSession.Instance.WinClientUserSetting;
                // Stores the id as text under ExtraDataKey and writes the changed settings at
                // once; skipped when there is no module key.
                userSetting.UpdateWinClientUserSetting(ExtraDataKey, CurrentConfig.Id.ToString());
                userSetting.SaveDirty(TelsaVio.Client.Win.Base.Services.AppSession.Instance.DataOwnerUser.Values);
            }
        }

        /// <summary>
        /// Nothing to do when the parent form is shown; setup already happens in the constructor.
        /// </summary>
        public override void ParentForm_Shown(object sender, EventArgs e)
        {
        }

        private void ShowConfigDialog(bool pCreateNew)
        {
            // Cleared first, so a search is requested only if the dialog's completion message asks
            // for one.
            _runSearch = false;
            var customizationEventArgs = new GridConfigCustomizationEventArgs();
            // Listeners can fill in the args before the dialog opens; the same args object is then
            // passed to the dialog.
            CustomizationRequested?.Invoke(this, customizationEventArgs);
            TelsaVio.Client.Win.Base.Services.GuiRequestor.Instance.OnDialogCompletedMessageHandler
                += Instance_OnDialogCompletedMessageHandler;
            // Whichever grid is attached, or null when neither is.
            object grid = (object)_grid ?? _sfGrid;

            // The grid is passed only for Save config, and only when a grid is attached; otherwise
            // Save config opens the dialog with the same arguments as Config.
            TelsaVio.Client.Win.Base.Services.GuiRequestor.Instance.DemandFormDisplay(
                TelsaVio.Client.Win.Base.Services.GuiRequestor.FormTypes.GridConfigFRM
                , pCreateNew && grid != null
                    ? new object[]
                    {
                        GridConfigList, _configKey, false, _token,
                        CurrentConfig, grid, customizationEventArgs
                    }
                    : new object[]
                    {
                        GridConfigList, _configKey, false, _token,
                        CurrentConfig, customizationEventArgs
                    }); //Show it!
            // Detached as soon as the display call returns, so completion messages arriving later
            // are not handled by this toolbar.
            TelsaVio.Client.Win.Base.Services.GuiRequestor.Instance.OnDialogCompletedMessageHandler
                -= Instance_OnDialogCompletedMessageHandler;

            // Rebuilds the combo from GridConfigList and CurrentConfig, with change monitoring
            // off.
            updateGridConfigMenu();
        }

        private void Instance_OnDialogCompletedMessageHandler(object sender
            , TelsaVio.Client.Win.Base.Services.GuiRequestor.DialogCompletedEventArgs e)
        {
            if (e.Token != _token)
            {
                return;
            }

            // The first bool parameter decides whether the coming change triggers a search; it is
            // false when none is present.
            _runSearch = e.Parameters.Where(p => p is bool).Cast<bool>().FirstOrDefault();
            // Null when the message carries no config, which still raises SelectedConfigChanged
            // with a null config; only a non-null config is saved.
            CurrentConfig = e.Parameters.FirstOrDefault(p => p is SearchConfigVO) as SearchConfigVO;
            if (CurrentConfig != null)
            {
                saveCurrentConfigForModuleKey();
            }
        }

        /// <summary>
        /// Casts the combo tool directly, relying on InitializeToolbar having created it.
        /// Monitoring is off while the list and selection are replaced.
        /// </summary>
        public void updateGridConfigMenu()
        {
            var config = (ComboBoxTool)Tools[m_keyConfigCombo];
            _monitorChanges = false;
            config.ValueList = CreateConfigList();
            config.SelectedItem = config.ValueList.SelectedItem;
            _monitorChanges = true;
        }

        /// <summary>
        /// Reruns the full setup for the new key: owner object, config list, current config
        /// (raising SelectedConfigChanged) and the combo.
        /// </summary>
        public void SwitchConfigKey(SearchConfigVO.ConfigKey configKey)
        {
            if (_configKey == configKey)
            {
                return;
            }
            _configKey = configKey;
            InitializeToolbar();
        }

        #region Messaging methods & other methods

        /// <summary>
        /// The SfMultiSortGrid branch shows or hides the group drop area and clears grouping when
        /// unchecked. The UltraGrid branch switches AllowGroupBy and the view style.
        /// </summary>
        private void ConfigToolbarOnGrouppingChanged(object sender, CheckedEventArgs checkedEventArgs)
        {
            if (_sfGrid != null)
            {
                _sfGrid.ShowGroupDropArea = checkedEventArgs.Checked;
                if (!checkedEventArgs.Checked)
                {
                    _sfGrid.ClearGrouping();
                }
                return;
            }

            if (_grid is null)
            {
                return;
            }

            _grid.DisplayLayout.Override.AllowGroupBy = checkedEventArgs.Checked
                ? DefaultableBoolean.True
                : DefaultableBoolean.False;
            if (checkedEventArgs.Checked)
            {
                _grid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            }
            else
            {
                _grid.DisplayLayout.ViewStyleBand = ViewStyleBand.Vertical;
                // Clearing each band's sorted columns also drops the group-by columns, since
                // UltraGrid keeps them in that collection.
                foreach (UltraGridBand band in _grid.DisplayLayout.Bands)
                {
                    band.SortedColumns.Clear();
                }
            }

            // The counter is refreshed because grouping changes the rows shown.
            if (_gridCounter != null)
            {
                _gridCounter.RefreshLabels();
            }
        }

        /// <summary>
        /// Mirrors the grouping handler: the SfMultiSortGrid is handled first, and the UltraGrid
        /// path is used only when no SfMultiSortGrid is attached.
        /// </summary>
        private void ConfigToolbarOnFilteringChanged(object sender, CheckedEventArgs checkedEventArgs)
        {
            if (_sfGrid != null)
            {
                _sfGrid.AllowFiltering = checkedEventArgs.Checked;
                if (!checkedEventArgs.Checked)
                {
                    _sfGrid.ClearFilters();
                }
                return;
            }

            if (_grid is null)
            {
                return;
            }

            _grid.DisplayLayout.Override.AllowRowFiltering = checkedEventArgs.Checked
                ? DefaultableBoolean.True
                : DefaultableBoolean.False;

            // Turning filtering off also removes existing column filters, so rows hidden by them
            // show again.
            if (!checkedEventArgs.Checked)
            {
                foreach (UltraGridBand band in _grid.DisplayLayout.Bands)
                {
                    band.ColumnFilters.ClearAllFilters();
                }
            }

            if (_gridCounter != null)
            {
                _gridCounter.RefreshLabels();
            }
        }

        #endregion Messaging methods & other methods
    }

    /// <summary>
    /// Passed with SelectedConfigChanged; SelectedConfig and RunSearch are fixed at construction.
    /// </summary>
    public class SelectedConfigChangedEventArgs : EventArgs
    {
        public SearchConfigVO SelectedConfig { get; private set; }
        public bool RunSearch { get; private set; }
        /// <summary>
        /// Starts true; handlers may set it together with ValidationError.
        /// </summary>
        public bool IsValid { get; set; }
        public string ValidationError { get; set; }
        public bool IsVisualSubset { get; set; }

        public SelectedConfigChangedEventArgs(SearchConfigVO selectedConfig, bool runSearch)
        {
            SelectedConfig = selectedConfig;
            RunSearch = runSearch;
            IsValid = true;
        }
    }

    public class CheckedEventArgs : EventArgs
    {
        public bool Checked { get; set; }
    }
}
