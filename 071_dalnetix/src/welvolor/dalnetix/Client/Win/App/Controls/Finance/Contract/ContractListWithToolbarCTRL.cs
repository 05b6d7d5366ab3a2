/*
 * Wraps a contract grid with a toolbar, builds its buttons at construction and runs contract
 * searches on demand. The constructor stores the clone and state-machine flags before building the
 * UI, because InitializeComponents reads them to decide which buttons to add. Toolbar clicks are
 * routed in tbmMain_ToolClick, either to the grid's own actions, to RefreshData, or to
 * ExecuteFSMcommand for state-shift buttons. RefreshData builds a ContractSearchVO from the filter
 * properties, the session's roles and the permitted states, runs ContractBO.search and fills the
 * grid. The column-config toolbar supplies the current configuration that drives both the searched
 * columns and the grid layout, and picking a new configuration can itself trigger a refresh.
 */
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Client.Win.Base.Services;
using AppBaseUserControl = TelsaVio.Client.Win.Base.Services.AppBaseUserControl;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Values.SearchObjects;
using Infragistics.Win.UltraWinToolbars;
using Dalnetix.Contract.Service.Contract.Dto;
using TelsaVio.Core.Objects.Finance;
using welvolor.dalnetix.Core.Values.SearchConfig;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract;

public partial class ContractListWithToolbarCTRL : AppBaseUserControl
{
    /// <summary>
    /// Created only in InitializeComponents, which returns early in design mode, so RefreshData and
    /// the grouping and filtering handlers expect it to be non-null at run time.
    /// </summary>
    private ColumnConfigToolbar _contractConfigToolbar;
    /// <summary>
    /// Both flags default to true and are overwritten by the constructor before the toolbar is
    /// built.
    /// </summary>
    private bool _DisplayFSMButtons = true;
    private bool _DisplayCloneButton = true;
    private string _moduleKey;

    /// <summary>
    /// Passed to ContractBO.search as the supplier filter, and to the contract form opened by a
    /// CREATE_NEW state shift.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IValueObject FilterSupplier { get; set; }


    /// <summary>
    /// When set, the search is restricted to this single owner; when null, owners are derived from
    /// the session user's roles in RefreshData.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public UserVO FilterOwnerUser { get; set; }

    /// <summary>
    /// ParentContract used in Search on ContractRelations
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ContractVO FilterParentContract { get; set; }

    /// <summary>
    /// Read only while the toolbar is built, so changing it after construction does not add or
    /// remove the state-shift buttons.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool DisplayFSMButtons
    {
        get
        {
            return this._DisplayFSMButtons;
        }
        set
        {
            this._DisplayFSMButtons = value;
        }
    }


    /// <summary>
    /// Like DisplayFSMButtons, this only matters while the toolbar is built; setting it later
    /// leaves the Clone button as it is.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool DisplayCloneButton
    {
        get
        {
            return this._DisplayCloneButton;
        }
        set
        {
            this._DisplayCloneButton = value;
        }
    }

    /// <summary>
    /// Set to the row count of the first result table after a successful search; it keeps its old
    /// value when the search throws.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int RowCount { get; set; }

    /// <summary>
    /// The flags must be assigned before InitializeComponents runs, since that method reads them to
    /// decide which buttons to create.
    /// </summary>
    public ContractListWithToolbarCTRL(bool ShowCloneButton, bool ShowFSMButtons, string moduleKey)
    {
        DisplayCloneButton = ShowCloneButton;
        DisplayFSMButtons = ShowFSMButtons;
        _moduleKey = moduleKey;
        InitializeComponent();
        InitializeComponents();
    }

    public ContractListWithToolbarCTRL(string moduleKey): this(true, true, moduleKey)
    {
    }

    /// <summary>
    /// Adds the base buttons, the column-config tools and one button per state shift, then loads
    /// the state colours. It runs once, from the constructor.
    /// </summary>
    private void InitializeComponents()
    {
        if (base.IsDesignMode) return;
      
        this.tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
        // 'base' Toolbar
        UltraToolbar tlbBase = this.tbmMain.Toolbars["tbBase"];
        addMenuItem(this.tbmMain, tlbBase, "tbData_ShowContractDetail", "Show Contract Detail...", ImageListFRM.Instance.ilstGetIndexFromName("Preview.png"));
        if (DisplayCloneButton)
        {
            addMenuItem(this.tbmMain, tlbBase, "tbData_Clone", "Clone", ImageListFRM.Instance.ilstGetIndexFromName("Clone.png"));
        }
        // The Export button appears only for users with the export right on contracts.
        if (AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.ExportToExcel))
        {
            addMenuItem(this.tbmMain, tlbBase, "tbData_ExportGridToExcel", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
        }
        addMenuItem(this.tbmMain, tlbBase, "tbData_Search", "Search", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));
        // The config toolbar places its own tools on tbmMain; clicks on keys starting with
        // "tbColumnConfig" are skipped in tbmMain_ToolClick.
        this._contractConfigToolbar = new ColumnConfigToolbar(this.tbmMain, SearchConfigVO.ConfigKey.Contract, true, true, null, null, _moduleKey);
        this._contractConfigToolbar.SelectedConfigChanged += ContractConfigToolbarOnSelectedConfigChanged;
        this._contractConfigToolbar.FilteringChanged += ContractConfigToolbarOnFilteringChanged;
        this._contractConfigToolbar.GrouppingChanged += ContractConfigToolbarOnGrouppingChanged;
        // Filtering is switched on while its toggle stays hidden.
        this._contractConfigToolbar.FilteringEnabled = true;
        this._contractConfigToolbar.FilteringVisible = false;
        if (this.DisplayFSMButtons)
        {
            // Shifts are requested for a null state. Each one becomes a button keyed "tbData_FSM_"
            // plus the shift key, and the shift is kept in SharedProps.Tag so the click handler
            // can get it back.
            foreach (StateShiftVO shift in AppSession.Instance.StateMachine.GetShiftsForSectionAndState(SectionType.Contracts, null))
            {
                UltraToolbar tlbBase2 = this.tbmMain.Toolbars["tbBase"];
                ButtonTool button = new ButtonTool("tbData_FSM_" + shift.Key)
                {
                    SharedProps =
                    {
                        Caption =
                            Seltevan.Common.Utils.LocalizationHelper.Instance.getResString(this, "tbData_FSM_" + shift.Key, base.LocalizeKey(shift.Key, shift.Name)),
                        AppearancesSmall =
                        {
                            Appearance =
                            {
                                Image = ImageListFRM.Instance.ilstGetIndexFromName(shift.IconName)
                            }
                        },
                        Tag = shift
                    }
                };
                // The tool is registered on the manager first and then placed on the base toolbar.
                this.tbmMain.Tools.Add(button);
                tlbBase2.Tools.Add(button);
            }
        }
        // Replaces the state colours loaded from the designer resources with those from the
        // contract module settings.
        contractListCTRL1.StateColorsDictionary =
            AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>().StateColorDictionary;
    }

    /// <summary>
    /// Sends the new grouping state together with the toolbar's current filtering state, so the
    /// grid always receives both values.
    /// </summary>
    private void ContractConfigToolbarOnGrouppingChanged(object sender, CheckedEventArgs checkedEventArgs)
    {
        this.contractListCTRL1.DoGrouping(_contractConfigToolbar.FilteringEnabled, checkedEventArgs.Checked);
    }

    private void ContractConfigToolbarOnFilteringChanged(object sender, CheckedEventArgs checkedEventArgs)
    {
        this.contractListCTRL1.DoFiltering(checkedEventArgs.Checked, _contractConfigToolbar.GrouppingEnabled);
    }

    private void ContractConfigToolbarOnSelectedConfigChanged(object sender,
        SelectedConfigChangedEventArgs selectedConfigChangedEventArgs)
    {
        // When RunSearch is false the new configuration is neither applied to the grid nor
        // searched.
        if (selectedConfigChangedEventArgs.RunSearch)
        {
            contractListCTRL1.applyGridConfig(
                contractListCTRL1.GrdData,
                selectedConfigChangedEventArgs.SelectedConfig);
            RefreshData();
        }
    }

    private void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
    {
        // These tools belong to the column-config toolbar and are not handled here.
        if (e.Tool.Key.StartsWith("tbColumnConfig")) return;
        switch (e.Tool.Key)
        {
            case "tbData_ShowContractDetail":
                contractListCTRL1.ShowCurrentContract();
                break;
            case "tbData_Clone":
                contractListCTRL1.CloneContract(null, false);
                break;
            case "tbData_ExportGridToExcel":
                contractListCTRL1.ExportGridToExcel();
                break;
            case "tbData_Search":
                RefreshData();
                break;
            default:
                // State-shift buttons carry their StateShiftVO in SharedProps.Tag; a null tag is
                // ignored by ExecuteFSMcommand.
                if (e.Tool.Key.StartsWith("tbData_FSM_"))
                {
                    ExecuteFSMcommand(e.Tool.SharedProps.Tag as StateShiftVO);
                }
                else
                {
                    AppMessageBox.Show(e.Tool.Tag + " - not implemented yet!");
                }
                break;
        }
    }

    /// <summary>
    /// The outer finally always restores the cursor and hides the busy indicator. An
    /// InvalidArgumentException is shown with a localized message and the grid counter is still
    /// refreshed. Any other exception goes to showErrorMessage and skips the counter refresh.
    /// </summary>
    public void RefreshData()
    {
        DataSet contractds = new DataSet();
        try
        {
            // Primary and secondary currencies for today are set on the grid before the search and
            // fill.
            contractListCTRL1.PriCur = CurrencyBO.getPrimaryCurrencyForDate(DateTime.Today);
            contractListCTRL1.SecCur = CurrencyBO.getSecondaryCurrencyForDate(DateTime.Today);
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
            this.Cursor = Cursors.WaitCursor;
            try
            {
              
                // Every column list passed to the search comes from the current column
                // configuration.
                SearchConfigBO searchConfig = new SearchConfigBO(_contractConfigToolbar.CurrentConfig);
                List<string> contractColumnList = searchConfig.getContractColumnList();
                List<string> coFieldsColumnList = searchConfig.getCoFieldsColumnList();
                List<string> coFieldsParentColumnList = searchConfig.getCoFieldsParentColumnList();
                List<string> coStatesColumnList = searchConfig.getCoStatesColumnList();
                List<string> personfromDatabaseColumnList = searchConfig.getPersonfromDatabaseColumnList();
                List<string> dynFldColumnList = searchConfig.getDynFldColumnList();

                PersonSearchVO personSearch = new PersonSearchWinClientVO();
                InstitutionSearchVO instSearch = new InstitutionSearchWinClientVO();
                ContractSearchVO coSearch = new ContractSearchVO();
                if (FilterOwnerUser != null)
                {
                    coSearch.Owners = new List<UserVO> { FilterOwnerUser };
                }
                else
                {
                    // With no explicit owner, the owners are the data-owner users reachable
                    // through the session user's roles that allow viewing data-owner data.
                    List<RoleVO> roles = AppSession.Instance.DataOwnerUser.FindRole(
                        ApplicationType.WinClient, SectionType.Contracts,
                        ActionType.ViewDataOwnerData, ApplicationInstanceType.None);
                    coSearch.Owners = DataOwnersBO.ListDataOwnerUsersForRole(roles,
                        AppSession.Instance.DataOwnerUser.Values);
                }

                coSearch.ParentContract = FilterParentContract;
                coSearch.UserId = AppSession.Instance.DataOwnerUser.Values.Id;

                // Only states the user has rights to are searched, minus any whose type key is in
                // the module's excluded list; with three permitted states and one excluded key,
                // two states are sent.
                ArrayList statesList = new ArrayList();
                foreach (CoStateTypeVO stat in AppSession.Instance.ContractStatesByRight)
                {
                    if (!AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>().CoStatesExcludedOnActivityReport.Contains(stat
                            .TypeKey))
                    {
                        statesList.Add(stat);
                    }
                }

                coSearch.States = statesList;
                coSearch.SortByChangeDate = true;
                bool filterByTag = AppSession.Instance.FilterByTag;
                contractds = ContractBO.search(personSearch, instSearch, coSearch, FilterSupplier, false,
                                               contractColumnList, coFieldsColumnList, DateTime.Today,
                                               coStatesColumnList,
                                               searchConfig.getCoCostCentersColumnList(),
                                               AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>()
                                                   .ParentContractDisplayNameQuery,
                                               coFieldsParentColumnList,
                                               personfromDatabaseColumnList,
                                               dynFldColumnList,
                                               filterByTag
                    );
                // The grid is filled with the same configuration that supplied the column lists.
                contractListCTRL1.FillSearchedContractsValues(contractds, _contractConfigToolbar.CurrentConfig);
                this.RowCount = contractds.Tables[0].Rows.Count;
            }
            catch (InvalidArgumentException ex)
            {
                AppMessageBox.Show(Seltevan.Common.Utils.LocalizationHelper.Instance.getResString(this, ex.ParamName, "Argument too long!"), ex.ParamName);
            }
            contractListCTRL1.GridCounter.RefreshLabels();
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
        finally
        {
            this.Cursor = Cursors.Default;
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
        }
    }

    /// <summary>
    /// ShiftActionKey is split on '|' and the commands run in order. For example,
    /// "CREATE_NEW|CLONEBYRIGHTS" first opens a new-contract dialog and then clones the current
    /// contract. Tokens that match neither case are ignored, and a null shift does nothing.
    /// </summary>
    private void ExecuteFSMcommand(StateShiftVO shift)
    {
        if (shift == null) return;

        string[] commands = shift.ShiftActionKey.Split('|');
        foreach (string s in commands)
        {
            switch (s)
            {
                case "CREATE_NEW":
                    Dictionary<string, object> parameters = new Dictionary<string, object> { { "ShowAsDialog", true } };
                    // The dialog receives the supplier filter and the shift, so the new contract
                    // is started from this shift.
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Finance_Contract_ContractFRM, parameters, FilterSupplier,shift);
                    break;
                case "CLONEBYRIGHTS":
                    contractListCTRL1.CloneContract(shift, true);
                    break;
            }
        }
    }

    private void tbmMain_ToolbarModified(object sender, ToolbarModifiedEventArgs e)
    {
        // Saves the layout whenever a toolbar is moved or changed, so the positions can be
        // restored later.
        base.saveToolbarPositions(this.tbmMain, e);
    }

}
