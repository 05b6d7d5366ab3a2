/*
 * Reads and writes sales-data search criteria for the page it is built with. The constructor hands
 * FillSearch to the page as its LegacySearch delegate, and hooks LoadSearch to the page's
 * SearchOptimized event and to the grid's saved-filter selection. FillSearch turns the control
 * states into a SalesDataSearchDto, and LoadSearch does the reverse. The _updating flag suppresses
 * the org-structure prompt while LoadSearch or the async org-unit and rep loading changes the
 * combos. Checking one of the two org-analysis checkboxes clears the other. It can also replace
 * the product and geo-unit selections with ones derived from the chosen org unit or rep.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using ReactiveUI;
using System.Reactive.Linq;
using welvolor.dalnetix.Client.Win.App.Controls.SalesData;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.App.Controls.Logistics;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.SearchObjects;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Shared;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Forms.Controls;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using TelsaVio.Core.Values;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Core.Objects;

using StaticLists = TelsaVio.Core.Objects.StaticLists;
using static TelsaVio.Client.Win.Base.Services.UserFilterToolbar;
namespace TelsaVio.Client.Win.App.Forms.Search.SalesData;

public partial class SalesDataLegacyHeader : UserControl
{
    /// <summary>
    /// Key handed to LegacyHeaderStyle.LoadResources during setup.
    /// </summary>
    private const string FormKey = "TelsaVio.Client.Win.App.Forms.Search.SalesDataSearchFRM";

    /// <summary>
    /// Owning page; supplies GridViewModel, Grid, DataCheck, IsBusy and SearchAsync.
    /// </summary>
    private readonly SalesDataPage _page;

    /// <summary>
    /// True only while a search started from the Top Clients button runs; FillSearch reads it to
    /// set TargetGroupView to Filter.
    /// </summary>
    private bool _onlyTopClients;

    /// <summary>
    /// Set while combos or org-analysis checkboxes are changed in code, so
    /// UpdateSelectorBasedOnOrgAnalysis returns early instead of prompting and overwriting
    /// selections.
    /// </summary>
    private bool _updating;

    /// <summary>
    /// Re-entry guard for SearchTypeCTRL1_TypeSet, which writes SelectedTypes back into the control
    /// that raised the event.
    /// </summary>
    private bool _institutionTypeSetting;

    public SalesDataLegacyHeader(SalesDataPage page)
    {
        _page = page;
        InitializeComponent();
        // In the designer only the layout is built; the runtime wiring below needs the page and
        // session.
        if (DesignMode) return;

        InitializeControls();
        _page.LegacySearch = FillSearch;
        // When the page raises SearchOptimized, the controls are reloaded from the adjusted dto.
        _page.SearchOptimized += delegate(object? _, SalesDataSearchDto search)
        {
            LoadSearch(search);
        };
        // WhenAnyValue emits the current value on subscribe, so this overrides the hide done at
        // the end of InitializeControls and then follows CanPlanVisits.
        _page.WhenAnyValue(p => p.CanPlanVisits).Subscribe(v => schMonthViewMain.Visible = v);
        // FilterChanged loads a chosen saved filter into the controls; SaveRequest stores the
        // current controls into it.
        _page.Grid.RegisterFilterEvents(FilterChanged, SaveRequest);
        _page.Grid.TopClientsChanged += delegate { RefreshTopClientsCount(); };
    }

    private SalesDataViewModel ViewModel => _page.GridViewModel;

    /// <summary>
    /// Order matters here: the period defaults are set before RefreshData, and texts are copied
    /// between controls only after localizeControl has translated the originals.
    /// </summary>
    private void InitializeControls()
    {
        timeSelectorCTRL1.PreselectDateRange = ViewModel.ModuleSetting.PreselectDateRange;
        LegacyHeaderStyle.LoadResources(this, FormKey);

        // Set before RefreshData so the refresh uses the configured preselection and period count.
        timeSelectorCTRL1.DefaultSelectedPeriodCount = AppSession.Instance.GetModuleSetting<SalesDataModuleSetting>().DefaultSelectedPeriodCount;
        timeSelectorCTRL1.RefreshData(false);

        AppBaseForm.localizeControl(this);
        // The second tab's buttons and the discount banner copy their localized text from the
        // Basic tab controls, so the texts on all three tabs match.
        ultraLabel2.Text = lblBannerSearchSD.Text;
        // Tab captions are looked up by key, passing the designer caption along.
        tabManager.Tabs["tabBasic"].Text = SharedStringsHelper.Text("panBasic", tabManager.Tabs["tabBasic"].Text);
        tabManager.Tabs["tabExtended"].Text = SharedStringsHelper.Text("pnlExtended", tabManager.Tabs["tabExtended"].Text);
        tabManager.Tabs["tabSalesDiscount"].Text = SharedStringsHelper.Text("tabSalesDiscount", tabManager.Tabs["tabSalesDiscount"].Text);
        btnReset1.Text = cmdBasicReset.Text;
        btnSearch1.Text = cmdRunSearch.Text;
        grpPlans.Text = SharedStringsHelper.Text("chkPlan", "Plans");

        //Wholesaler
        var task = wholesalerSelectorCTRL.RefreshData(false);
        // Preselected distributors can only be matched once the wholesaler list has loaded, so the
        // selection runs as a continuation on the UI synchronization context; LogExceptions wraps
        // that continuation task.
        if (ViewModel.ModuleSetting.PreselectedDistributor.Any())
        {
            AsyncHelper.LogExceptions(task
                .ContinueWith(_ =>
                {
                    // Keeps the distributors whose Key appears in PreselectedDistributor and
                    // switches grouping to Distributor.
                    wholesalerSelectorCTRL.Selected = DistributorBO.List()
                        .FindAll(p => ViewModel.ModuleSetting.PreselectedDistributor.Contains(p.Key));
                    wholesalerSelectorCTRL.Grouping = SalesDataWarehouseGrouping.Distributor;
                }, TaskScheduler.FromCurrentSynchronizationContext()));
        }

        productSelectorCTRL.RefreshData(false);
        locationSelectCTRL1.RefreshData(false);

        // SalesDiscountInSearch decides whether the discount checkbox shows and whether
        // DiscountAllwaysOn applies; without it the box is unchecked and hidden. Checking it fires
        // cbShowSalesDiscount_CheckedChanged, which swaps the period types.
        var salesDiscountRight = AppSession.Instance.IsUserInRole(SectionType.SalesData, ActionType.SalesDiscountInSearch);
        cbShowSalesDiscount.Checked = salesDiscountRight && ViewModel.ModuleSetting.DiscountAllwaysOn;
        cbShowSalesDiscount.Visible = salesDiscountRight;
        tabManager.Tabs["tabSalesDiscount"].Visible = AppSession.Instance.IsUserInRole(SectionType.SalesData, ActionType.SearchSalesDiscount);

        txtInstitutionSearch.NullText = Strings.InstitutionFullSearchTooltip;
        // Shown only when both institution-related data and replaced pharmacies are configured.
        chkMergeReplacedPharmacies.Visible = ViewModel.ModuleSetting.ShowInstitutionRelated && ViewModel.ModuleSetting.IsReplacedPharmaciesConfigured;

        // A failure in schedule or target-group setup is shown to the user, and the remaining
        // setup still runs.
        try
        {
            schMonthViewMain.RegisterDoubleClickEvent((_, _) =>
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlannerFRM);
            });
            schMonthViewMain.Schedule = (ScheduleGUIO)AppSession.Instance.CurrentSchedule;
            schMonthViewMain.refreshData();

            LoadTargetGroups();
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }

        // Hidden here; the CanPlanVisits subscription in the constructor decides the final
        // visibility.
        schMonthViewMain.Visible = false;

        if (ViewModel.ModuleSetting.FilterInstitutionTypes)
        {
            searchTypeCTRL1.setFilter();
        }
        else
        {
            searchTypeCTRL1.Visible = false;
        }

        // Hidden types are the states available by right whose Id is not in ToFilterStates.
        // Example: by right {1,2,3}, configured {2} gives HiddenTypes [1,3], and SelectAll then
        // selects the rest.
        if (ViewModel.ModuleSetting.ShowTOStates)
        {
            var states = ViewModel.ModuleSetting.ToFilterStates.ToList();
            toStateCtrl.HiddenTypes = AppSession.Instance.TransferOrderStatesByRight.Where(t => !states.Contains(t.Id)).Select(t => t.Id).ToList();
            toStateCtrl.SelectAll();
        }
        else
        {
            toStateCtrl.Visible = false;
        }


        // LoadTargetGroups may already have hidden these two controls when no target groups exist.
        if (!ViewModel.ModuleSetting.ShowInstitutionRelated)
        {
            cmdSearchTopClients.Visible = false;
            cmbTargetGroups.Visible = false;
        }
        // Zero-sales option is shown when either setting allows it.
        chkShowInstitutionWithoutSales.Visible = ViewModel.ModuleSetting.ShowInstitutionRelated || ViewModel.ModuleSetting.ShowZeroSales;

        dataCheck.ViewModel = _page.DataCheck;

        InitializePlans();

        // Fills the org-unit and rep combos in the background; until then both hold no items.
        LoadOrgUnitsAsync();
    }

    /// <summary>
    /// Skip(1) drops the value WhenAnyValue emits at once. The first later change to not busy then
    /// shows the plans a single time, because of Take(1).
    /// </summary>
    private void InitializePlans()
    {
        grpPlans.Visible = false;
        _page.WhenAnyValue(p => p.IsBusy).Skip(1).Where(busy => !busy).Take(1).Subscribe(_ => ShowPlans());
    }

    private void ShowPlans()
    {
        // The plan group stays hidden when the view model has no plans.
        grpPlans.Visible = ViewModel.AvailablePlan != null;
        if (ViewModel.AvailablePlan == null)
        {
            return;
        }

        // Options are rebuilt with None first and checked, then one per plan type present.
        // Example: plans of types District and User give None, District, User.
        optPlan.Items.Clear();
        optPlan.Items.Add(SalesDataPlanType.None, SharedStringsHelper.Text("rbNoPlan", "Without plan"));
        optPlan.CheckedIndex = 0;
        if (ViewModel.AvailablePlan.Any(p => p.PlanType == SalesDataPlanType.Institution))
        {
            optPlan.Items.Add(SalesDataPlanType.Institution, SharedStringsHelper.Text("rbInstitutionPlan", "Institution plan"));
        }

        if (ViewModel.AvailablePlan.Any(p => p.PlanType == SalesDataPlanType.District))
        {
            optPlan.Items.Add(SalesDataPlanType.District, SharedStringsHelper.Text("rbDistrictPlan", "District plan"));
        }

        if (ViewModel.AvailablePlan.Any(p => p.PlanType == SalesDataPlanType.User))
        {
            optPlan.Items.Add(SalesDataPlanType.User, SharedStringsHelper.Text("rbUserPlan", "User plan"));
        }
    }

    /// <summary>
    /// Fills the target-group combo from the session and reselects the session's saved group by Id.
    /// With no data, the combo and the Top Clients button are hidden.
    /// </summary>
    private void LoadTargetGroups()
    {
        var targetGroups = AppSession.Instance.TargetGroupList;
        //if none of this things exist then there is no data on targetgroups
        if (targetGroups == null || targetGroups.Count == 0)
        {
            cmbTargetGroups.Visible = false;
            cmdSearchTopClients.Visible = false;
            return;
        }

        var selectedTargetGroup = AppSession.Instance.SelectedTargetGroup;

        cmbTargetGroups.Items.Clear();
        // Stays -1 when no saved group matches, which leaves the combo without a selection.
        var index = -1;
        for (var i = 0; i < targetGroups.Count; i++)
        {
            cmbTargetGroups.Items.Add(new ValueListItem(targetGroups[i], targetGroups[i].DisplayName));
            if ((selectedTargetGroup != null) && targetGroups[i].Id.Equals(selectedTargetGroup.Id))
            {
                index = i;
            }
        }

        cmbTargetGroups.DisplayMember = "DisplayName";
        cmbTargetGroups.ValueMember = "Id";

        cmbTargetGroups.SelectedIndex = index;
    }

    /// <summary>
    /// Without a selected target group nothing is counted. Otherwise the count runs in the
    /// background and is appended to the button caption, e.g. a count of 42 gives "&lt;caption&gt;
    /// (42)".
    /// </summary>
    private void RefreshTopClientsCount()
    {
        if (cmbTargetGroups.SelectedItem == null)
        {
            return;
        }

        var group = (DynFldItemVO)cmbTargetGroups.SelectedItem.DataValue;
        AsyncHelper.RunAsync(
            () => DynFldItemBO.getInstitutionWithVDLInTargetGroupCount(AppSession.Instance.DataOwnerUser.Values, group),
            count => cmdSearchTopClients.Text = $"{SharedStringsHelper.Text("cmdTopClients", cmdSearchTopClients.Text)} ({count})"
        );
    }

    /// <summary>
    /// The session keeps the chosen group only when the item holds a DynFldItemVO, but the count is
    /// refreshed in any case.
    /// </summary>
    private void cmbTargetGroups_SelectionChanged(object sender, EventArgs e)
    {
        if (cmbTargetGroups.SelectedItem?.DataValue is DynFldItemVO group) AppSession.Instance.SelectedTargetGroup = group;
        RefreshTopClientsCount();
    }

    /// <summary>
    /// When the grid has no current filter, a new SalesDataUserFilter is created, its search is
    /// loaded, and it becomes the current filter.
    /// </summary>
    private void FilterChanged(object sender, EventArgs e)
    {
        if (_page.Grid.CurrentFilter == null)
        {
            var filter = new SalesDataUserFilter();
            LoadSearch(filter.SalesDataSearch);
            _page.Grid.CurrentFilter = filter;
        }
        else
        {
            LoadSearch(_page.Grid.CurrentFilter.SalesDataSearch);
        }
    }

    /// <summary>
    /// Creates the filter if none is current, applies the name and default flag from the event,
    /// then snapshots the controls through FillSearch.
    /// </summary>
    private void SaveRequest(object sender, SaveRequestEventArgs e)
    {
        var filterCtrl = _page.Grid;

        filterCtrl.CurrentFilter ??= new SalesDataUserFilter();

        var filter = _page.Grid.CurrentFilter;
        filter!.IsDefault = e.IsDefault;
        filter!.Name = e.NewName;

        filter.SalesDataSearch = FillSearch();
    }

    /// <summary>
    /// Shared by both Search buttons and the Top Clients button; the sender tells them apart. The
    /// flag is reset in finally, so later searches never inherit it, even when the search fails.
    /// </summary>
    private async void cmdRunSearch_Click(object sender, EventArgs e)
    {
        _onlyTopClients = sender == cmdSearchTopClients;
        try
        {
            await _page.SearchAsync();
        }
        finally
        {
            _onlyTopClients = false;
        }
    }

    /// <summary>
    /// The target group and top-clients view, plan, org unit or rep, and TO states are added after
    /// the initializer.
    /// </summary>
    private SalesDataSearchDto FillSearch()
    {
        var search = new SalesDataSearchDto
        {
            GeoUnits = locationSelectCTRL1.Selected.Select(g => g.Id).ToList(),
            GroupByTerritory = SalesDataTerritoryType.GeoUnit,
            GroupByForm = productSelectorCTRL.Grouping == LogisticsSearchVO.ProductGrouping.Brand
                ? SalesDataFormType.Brand
                : SalesDataFormType.None,
            Products = productSelectorCTRL.Selected,
            ShowInstitutionWithoutSales = chkShowInstitutionWithoutSales.Checked,
            FullText = txtInstitutionSearch.Text,
            MergeReplacedInstitutions = chkMergeReplacedPharmacies.Checked
        };

        // TargetGroupId is sent whenever a group is selected, but Filter view only for a Top
        // Clients search.
        if (cmbTargetGroups.SelectedItem != null)
        {
            search.TargetGroupId = ((DynFldItemVO)cmbTargetGroups.SelectedItem.DataValue).Id;
        }

        if (_onlyTopClients)
        {
            search.TargetGroupView = SalesDataTargetGroupViewType.Filter;
        }

        search.Distributors = wholesalerSelectorCTRL.Selected.Select(d => d.Id).ToList();
        search.DistributorGrouping = wholesalerSelectorCTRL.Grouping;
        search.InstitutionTypes = ViewModel.SelectedInstitutionTypes;
        search.ShowDiscount = cbShowSalesDiscount.Checked;

        // None when no option is checked, e.g. while the plans group has never been filled.
        search.Plan = optPlan.CheckedItem != null
            ? (SalesDataPlanType)optPlan.CheckedItem.DataValue
            : SalesDataPlanType.None;

        search.GroupPeriod = timeSelectorCTRL1.PeriodType;
        // Only one form of the period is sent: the date bounds for a range, otherwise the Ids of
        // the selected periods.
        if (search.IsRange)
        {
            search.DateFrom = timeSelectorCTRL1.DateFrom;
            search.DateTo = timeSelectorCTRL1.DateTo;
        }
        else
        {
            search.SelectedPeriods = timeSelectorCTRL1.Selected.Select(p => p.Id).ToList();
        }

        search.NegativeSales = chkNegativeSales.Checked;

        // At most one checkbox is checked, because the checkbox handler clears the other. The
        // placeholder items hold null, so the type pattern skips them and neither Id is set.
        if (chboxShowAreasRelation.Checked && cmbOrgUnits.SelectedItem?.DataValue is IValueObject ou)
        {
            search.SelectedOrgUnit = ou.Id;
        }
        else if (chboxShowRepsRelations.Checked && cmbReps.SelectedItem?.DataValue is IValueObject rep)
        {
            search.SelectedUser = rep.Id;
        }

        search.TOStates = toStateCtrl.SelectedTypes.Cast<IValueObject>().Select(t => t.Id).ToList();
        return search;
    }

    /// <summary>
    /// Locations are reset even when search is null. Target group and the Top Clients flag are not
    /// restored.
    /// </summary>
    private void LoadSearch(SalesDataSearchDto? search)
    {
        locationSelectCTRL1.ResetAll();
        if (search == null) return;

        // Geo units are applied only when the list is non-null and non-empty; otherwise the
        // selector stays reset.
        if (search.GeoUnits is { Count: > 0 })
        {
            locationSelectCTRL1.Selected = search.GeoUnits.Select(id => new GeoUnitVO(id)).ToList();
        }

        // Brand maps back to Brand, and any other form type maps to Product grouping.
        productSelectorCTRL.Grouping = search.GroupByForm == SalesDataFormType.Brand
            ? LogisticsSearchVO.ProductGrouping.Brand
            : LogisticsSearchVO.ProductGrouping.Product;
        productSelectorCTRL.Selected = search.Products;

        wholesalerSelectorCTRL.Selected = search.Distributors.Select(id => new DistributorVO(id)).ToList();

        // A null InstitutionTypes keeps the current type selection.
        if (search.InstitutionTypes != null)
        {
            ViewModel.SelectedInstitutionTypes = search.InstitutionTypes;
            searchTypeCTRL1.SelectedTypes = ViewModel.SelectedInstitutionTypesArray;
        }

        chkShowInstitutionWithoutSales.Checked = search.ShowInstitutionWithoutSales;
        // Mirrors the setup rule: discount also stays on when it is always on and the user has the
        // right.
        cbShowSalesDiscount.Checked = search.ShowDiscount
            || (ViewModel.ModuleSetting.DiscountAllwaysOn && AppSession.Instance.IsUserInRole(SectionType.SalesData, ActionType.SalesDiscountInSearch));
        chkMergeReplacedPharmacies.Checked = search.MergeReplacedInstitutions;

        // Becomes null when the saved plan type is not among the current options.
        optPlan.CheckedItem = optPlan.Items
            .Cast<ValueListItem>()
            .FirstOrDefault(i => search.Plan.Equals(i.DataValue));

        timeSelectorCTRL1.PeriodType = search.GroupPeriod;
        // Selected periods are always restored; the date bounds only for a range.
        timeSelectorCTRL1.Selected = search.SelectedPeriods.Select(id => new PeriodVO(id)).ToList();
        if (search.IsRange)
        {
            timeSelectorCTRL1.DateFrom = search.DateFrom;
            timeSelectorCTRL1.DateTo = search.DateTo;
        }

        chkNegativeSales.Checked = search.NegativeSales;
        txtInstitutionSearch.Text = search.FullText;

        // Suppress org structure based selector updates
        _updating = true;

        // Restore org structure choice to type or rep
        if (search.SelectedOrgUnit != null)
        {
            // Checking raises the checkbox handler, which clears the other box and enables this
            // combo; the selector update it triggers returns early because _updating is set.
            chboxShowAreasRelation.Checked = true;
            cmbOrgUnits.SelectedItem = cmbOrgUnits.Items
                .Cast<ValueListItem>()
                .FirstOrDefault(i => i.DataValue != null && search.SelectedOrgUnit.Value.Equals(((IValueObject)i.DataValue).Id));
            // An unknown saved unit falls back to index 0, the placeholder with null value, which
            // FillSearch then ignores.
            if (cmbOrgUnits.SelectedItem == null && cmbOrgUnits.Items.Count > 0)
            {
                cmbOrgUnits.SelectedIndex = 0;
            }
        }
        else if (search.SelectedUser != null)
        {
            chboxShowRepsRelations.Checked = true;
            cmbReps.SelectedItem = cmbReps.Items
                .Cast<ValueListItem>()
                .FirstOrDefault(i => i.DataValue != null && search.SelectedUser.Value.Equals(((IValueObject)i.DataValue).Id));
            if (cmbReps.SelectedItem == null && cmbReps.Items.Count > 0)
            {
                cmbReps.SelectedIndex = 0;
            }
        }
        else
        {
            chboxShowAreasRelation.Checked = false;
            chboxShowRepsRelations.Checked = false;
        }

        // Null TOStates gives an empty selection, not all states.
        toStateCtrl.SelectedTypes = search.TOStates == null ? [] : new ArrayList(search.TOStates.Select(id => new TOtemplateInstanceStateTypeVO(id)).ToArray());

        _updating = false;
    }

    /// <summary>
    /// Stores the user's types in the view model, then shows the view model's array form; the guard
    /// stops the write-back from re-entering.
    /// </summary>
    private void SearchTypeCTRL1_TypeSet(object? sender, EventArgs e)
    {
        if (_institutionTypeSetting) return;
        _institutionTypeSetting = true;
        ViewModel.SelectedInstitutionTypes = searchTypeCTRL1.SelectedTypes.Cast<InstitutionTypeVO>().Select(vo => vo.Id).ToList();
        searchTypeCTRL1.SelectedTypes = ViewModel.SelectedInstitutionTypesArray;
        _institutionTypeSetting = false;
    }

    /// <summary>
    /// Plan, discount, merge, full text and target group are not reset. Unchecking the org boxes
    /// disables their combos through the checkbox handler.
    /// </summary>
    private void cmdBasicReset_Click(object sender, EventArgs e)
    {
        locationSelectCTRL1.ResetAll();
        productSelectorCTRL.ResetAll();
        wholesalerSelectorCTRL.ResetAll();
        timeSelectorCTRL1.ResetAll();
        toStateCtrl.SelectAll();
        chkNegativeSales.Checked = false;
        chkShowInstitutionWithoutSales.Checked = false;
        chboxShowAreasRelation.Checked = false;
        chboxShowRepsRelations.Checked = false;
    }

    /// <summary>
    /// Discount searches offer their own set of period types.
    /// </summary>
    private void cbShowSalesDiscount_CheckedChanged(object sender, EventArgs e)
    {
        timeSelectorCTRL1.PeriodTypes = cbShowSalesDiscount.Checked
            ? ViewModel.ModuleSetting.DiscountPeriodTypes
            : ViewModel.ModuleSetting.PeriodTypes;
    }

    /// <summary>
    /// Background part: gathers the user's org units and all descendants, sorted by name and
    /// deduplicated. It also gathers the reps sharing any of those units and loads their geo units,
    /// which the selector update reads later.
    /// </summary>
    private void LoadOrgUnitsAsync()
    {
        AsyncHelper.RunAsync(() =>
        {
            var orgUnits = new List<OrgUnitVO>();
            foreach (BEOrgUnitVO ou in AppSession.Instance.DataOwnerUser.Values.Person.OrgUnits)
            {
                orgUnits.Add(ou.OrgUnit);
                orgUnits.AddRange(AddChildUnits(ou.OrgUnit));
            }
            orgUnits = [.. orgUnits.OrderBy(ou => ou.OrgUnitName).Distinct()];

            var reps = PersonBO.listAllRepresentatives()
                .Where(r => r.OrgUnits.Cast<BEOrgUnitVO>().Any(ou => orgUnits.Any(oou => oou.Id == ou.OrgUnit.Id)))!
                .OrderBy(r => r.SortName).ToList();
            foreach (var rep in reps) new PersonBO(rep).loadGeoUnits();

            return (orgUnits, reps);
        }, result =>
        {
            // Each combo starts with a null-valued placeholder at index 0; _updating keeps
            // selecting it from prompting the user.
            _updating = true;
            // Load representatives
            cmbReps.Items.Add(null, Strings.txtSelectREP);
            foreach (var rep in result.reps)
            {
                cmbReps.Items.Add(rep, rep.SortName);
            }
            if (cmbReps.Items.Count > 0 && cmbReps.SelectedIndex < 0)
            {
                cmbReps.SelectedIndex = 0;
            }


            cmbOrgUnits.Items.Add(null, Strings.txtChooseOrgUnit);
            foreach (var ou in result.orgUnits)
            {
                cmbOrgUnits.Items.Add(ou, ou.DisplayName);
            }
            if (cmbOrgUnits.Items.Count > 0 && cmbOrgUnits.SelectedIndex < 0)
            {
                cmbOrgUnits.SelectedIndex = 0;
            }
            _updating = false;
        });
    }

    /// <summary>
    /// Depth-first over tree entries that are not new and whose parent equals ou, yielding each
    /// child before its descendants. Example: A→B and B→C give B, then C.
    /// </summary>
    private static IEnumerable<OrgUnitVO> AddChildUnits(OrgUnitVO? ou)
    {
        if (ou is null) yield break;

        foreach (var tree in StaticLists.OrgUnitSL.Instance.Tree.Where(t => !t.IsNew && ou.Equals(t.Parent)))
        {
            yield return tree.Child;
            foreach (var child in AddChildUnits(tree.Child))
            {
                yield return child;
            }
        }
    }

    /// <summary>
    /// Shared by both checkboxes. The other box is cleared with its handler detached so that
    /// handler does not run again, and each combo's Enabled follows its box.
    /// </summary>
    private void chboxShowAreasRelations_CheckedChanged(object sender, EventArgs e)
    {
        // Turn off the other checkbox, which turns off reps/areas connection to the selector
        var chkBox = (UltraCheckEditor)sender;
        if (chkBox == chboxShowAreasRelation)
        {
            if (chboxShowRepsRelations.Checked)
            {
                // this prevents triggering UltraCheckEditor's CheckedChanged-event
                chboxShowRepsRelations.CheckedChanged -= chboxShowAreasRelations_CheckedChanged;
                chboxShowRepsRelations.Checked = false;
                chboxShowRepsRelations.CheckedChanged += chboxShowAreasRelations_CheckedChanged;
                cmbReps.Enabled = false;
            }

            cmbOrgUnits.Enabled = chkBox.Checked;
        }
        else
        {
            if (chboxShowAreasRelation.Checked)
            {
                // this prevents triggering UltraCheckEditor's CheckedChanged-event
                chboxShowAreasRelation.CheckedChanged -= chboxShowAreasRelations_CheckedChanged;
                chboxShowAreasRelation.Checked = false;
                chboxShowAreasRelation.CheckedChanged += chboxShowAreasRelations_CheckedChanged;
                cmbOrgUnits.Enabled = false;
            }

            cmbReps.Enabled = chkBox.Checked;
        }
        UpdateSelectorBasedOnOrgAnalysis();
    }

    private void CmbOrgAnalysis_SelectionChanged(object sender, EventArgs e)
    {
        UpdateSelectorBasedOnOrgAnalysis();
    }

    /// <summary>
    /// Returns early while _updating, or when neither checked box has a non-placeholder selection;
    /// &amp;&amp; binds tighter than ||.
    /// </summary>
    private void UpdateSelectorBasedOnOrgAnalysis()
    {
        if (_updating || (!chboxShowAreasRelation.Checked || cmbOrgUnits.SelectedItem?.DataValue == null)
            && (!chboxShowRepsRelations.Checked || cmbReps.SelectedItem?.DataValue == null)) return;

        // Buttons map to Yes for both, OK for products, Retry for geo units, and No for neither.
        // Any result but Cancel stores the "don't ask" answer, and later calls then reuse the last
        // flags without asking.
        if (!ViewModel.DontShowOrgStructureUpdateSelector)
        {
            var result = StyledDialog.ShowWithCheckbox(
                this, Strings.SalesData_frmCaption, Strings.msgOrgStructureSelectionChanged, StyledDialogImage.Information, Strings.cbDontAskUntilRestart, out var checkboxAnswer,
                new StyledDialogButton(Strings.txtProductsAndGeounits, DialogResult.Yes, true),
                new StyledDialogButton(Strings.txtProdutcs, DialogResult.OK),
                new StyledDialogButton(Strings.txtGeounits, DialogResult.Retry),
                new StyledDialogButton(Strings.txtNoThanks, DialogResult.No)
            );
            if (result != DialogResult.Cancel)
            {
                ViewModel.DontShowOrgStructureUpdateSelector = checkboxAnswer;
            }

            ViewModel.UpdateGeounitsOnOrgStructureChange = result == DialogResult.Yes || result == DialogResult.Retry;
            ViewModel.UpdateProductsOnOrgStructureChange = result == DialogResult.Yes || result == DialogResult.OK;
        }

        if (!ViewModel.UpdateProductsOnOrgStructureChange && !ViewModel.UpdateGeounitsOnOrgStructureChange) return;

        List<OrgUnitVO>? selectedOrgUnits;
        List<PersonVO>? selectedReps;
        // In org-unit mode the start set is the chosen unit; in rep mode it is the rep's own org
        // units.
        if (chboxShowAreasRelation.Checked)
        {
            selectedOrgUnits = new List<OrgUnitVO>() { (OrgUnitVO)cmbOrgUnits.SelectedItem!.DataValue };
            selectedReps = null;
        }
        else
        {
            var rep = (PersonVO)cmbReps.SelectedItem!.DataValue;
            selectedReps = [rep];
            selectedOrgUnits = rep.OrgUnits.Cast<BEOrgUnitVO>().Select(beou => beou.OrgUnit).ToList();
        }

        // add all nested org units
        var newUnitFound = true;
        // Repeats until a pass adds nothing. Example: [A] with A→B and B→C adds B, then C, then
        // stops. ToList snapshots each pass so the list can grow while it is walked.
        while (newUnitFound)
        {
            newUnitFound = false;
            foreach (var orgUnitTree in selectedOrgUnits.SelectMany(ou =>
                         StaticLists.OrgUnitSL.Instance.Tree.Where(t => ou.Equals(t.Parent))).ToList())
            {
                if (!selectedOrgUnits.Contains(orgUnitTree.Child))
                {
                    newUnitFound = true;
                    selectedOrgUnits.Add(orgUnitTree.Child);
                }
            }
        }

        // check if there is a promo product group that is associated with this org unit node and use its promo products 
        if (ViewModel.UpdateProductsOnOrgStructureChange)
        {
            // Products are replaced with the promo products for all collected org-unit Ids and the
            // configured promo group types.
            var salesDataService = Locator.Get<ISalesDataService>("SalesDataService");
            productSelectorCTRL.Selected = salesDataService.GetPromoProductsForOrgUnits(
                selectedOrgUnits.Select(ou => ou.Id),
                ViewModel.ModuleSetting.PromoProductGroupTypes);
        }

        // also updates geounits
        if (ViewModel.UpdateGeounitsOnOrgStructureChange)
        {
            if (chboxShowAreasRelation.Checked)
            {
                // In org-unit mode the reps are those combo entries whose org units intersect the
                // collected set; the null placeholder is skipped.
                selectedReps = cmbReps.Items.Cast<ValueListItem>()
                    .Select(vli => (PersonVO)vli.DataValue).Where(p =>
                        p != null && p.OrgUnits.Cast<BEOrgUnitVO>().Any(beou =>
                            selectedOrgUnits.Contains(beou.OrgUnit))).ToList();
            }

            // Geo units become the distinct union of those reps' geo units.
            locationSelectCTRL1.Selected = selectedReps.SelectMany(p => p.GeoUnits.Cast<BEGeoUnitVO>().Select(bg => bg.GeoUnit)).Distinct().ToList();
        }
    }
}
