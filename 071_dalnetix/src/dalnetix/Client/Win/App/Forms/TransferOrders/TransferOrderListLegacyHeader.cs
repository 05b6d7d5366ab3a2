/*
 * Builds the search criteria panel above the transfer order list and connects it to a
 * TransferOrderListPage. When the page raises ReadingFilters, WriteToPage copies every control
 * into a TOSearchVO and hands it to the page. Saved user filters go the other way: LoadSearch
 * clears every control and then fills them from a stored TOSearchVO. The template and
 * template-subtype lists are rebuilt whenever the period or the active-only checkbox changes,
 * because both depend on IsInPeriod. The constructor must call InitializeComponent before anything
 * else, since every later step reads the controls it creates.
 */
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchObjects;
using dalnetix.Client.Win.App.Controls.Logistics;
using dalnetix.Client.Smart.Shared;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelsaVio.Client.Win.App.Forms.Controls;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;

namespace dalnetix.Client.Win.App.Forms.TransferOrders
{
    /// <summary>
    /// Header control hosted by a TransferOrderListPage. The page passes itself in, and the header
    /// calls back into it for searches and filter hand-over.
    /// </summary>
    public class TransferOrderListLegacyHeader : UserControl
    {
        /// <summary>
        /// Key passed to LegacyHeaderStyle.LoadResources to pick this header's localized resources.
        /// </summary>
        private const string FormKey = "dalnetix.Client.Win.App.Forms.TransferOrders.TransferOrderListFRM";
        /// <summary>
        /// Owning page. It receives the search built here, runs searches, and provides the grid
        /// toolbar that hosts the user filter.
        /// </summary>
        private readonly TransferOrderListPage _page;
        /// <summary>
        /// Toolbar for named user filters, attached to the page grid in the constructor.
        /// </summary>
        private readonly WpfUserFilterToolbar _userFilter;

        private IContainer components;
        private ImprovedPanelCTRL panTop;
        private UltraLabel lblMainCaption;
        private UltraPictureBox picLogo;
        private UltraButton btnSearch;
        private SearchTypeCTRL searchType;
        private SearchUserCTRL searchUser;
        private UltraGroupBox grpInstitution;
        private PersInstQuickSelectorCTRL persInstQuickSelectorCTRL1;
        private UltraButton btnSearchTopClients;
        private UltraGroupBox grpConditions;
        private UltraComboEditor cmbTargetGroups;
        private UltraTabControl tabMain;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private UltraTabPageControl ultraTabPageControl2;
        private ProductSelectorCTRL productSelectorCTRL1;
        private UltraGroupBox grpTemplate;
        private UltraGroupBox grpDistributorNumber;
        private UltraGroupBox grpOrderNumber;
        private UltraGroupBox grpFSMType;
        private MultiSelectComboCTRL multiTOTemplate;
        private MultiSelectComboCTRL multiFSMTypes;
        private ConditionBuilderCTRL conditionBuilder;
        private TableLayoutPanel tableLayoutPanel1;
        private UltraTabPageControl ultraTabPageControl1;
        private ImprovedPanelCTRL panTopRight;
        private ImprovedPanelCTRL panExtended;
        private UltraCheckEditor chkGroupByInstitutions;
        private UltraButton cmdBasicReset;
        private ImprovedPanelCTRL panTopLeft;
        private ImprovedPanelCTRL panTabLine;
        private UltraTabPageControl ultraTabPageControl3;
        private WholesalerSelectorCTRL wholesalerSelector;
        private ImprovedPanelCTRL panConditions;
        private UltraCheckEditor chkOnlyActiveTemplates;
        private UltraTextEditor teDistributorNumber;
        private UltraTextEditor teOrderNumber;
        private PeriodSelectorCTRL periodSelector;
        private UltraCheckEditor chkbShowAllProducts;
        private UltraComboEditor cmbOrgUnits;
        private UltraCheckEditor chboxShowAreasRelations;

        /// <summary>
        /// Module setting read once, when the control is created. Its checkbox flags drive the
        /// visibility and default state of chkOnlyActiveTemplates, both here and in
        /// cmdBasicReset_Click.
        /// </summary>
        readonly welvolor.dalnetix.Core.Values.TransferOrder.TransferOrdersModuleSetting _ms
            = AppSession.Instance.GetModuleSetting<welvolor.dalnetix.Core.Values.TransferOrder.TransferOrdersModuleSetting>();

        public TransferOrderListLegacyHeader(TransferOrderListPage page)
        {
            _page = page;
            InitializeComponent();

            //Library design-ban nem toltheti be az AppSession / ResourceHelper-t, ezert mindent Designertol elrejtunk
            if (DesignMode)
                return;

            // Rejtett (legacy) tab inicializacios atallitasa
            tabMain.Tabs["tab_conditions"].Visible = false;

            // Nemzetkoziesites (viselkedes)
            LegacyHeaderStyle.LoadResources(this, FormKey);
            AppBaseForm.localizeControl(this);

            searchUser.SetDefault();
            searchType.SelectAll();
            periodSelector.RefreshData(false);
            lblMainCaption.Text = Seltevan.Common.Utils.SharedStringsHelper.Text("TransferOrders", "Transfer Orders");

            LoadTargetGroups();
            // The active-only checkbox appears only when the module setting enables it.
            chkOnlyActiveTemplates.Visible = _ms.ShowOnlyActiveTemplatesCheckboxOnTOList;
            // The checkbox starts checked only if it is shown and the setting asks for it. A
            // hidden checkbox therefore never filters the templates.
            chkOnlyActiveTemplates.Checked = _ms.ShowOnlyActiveTemplatesCheckboxOnTOList && _ms.CheckedOnlyActivetemplatesCheckboxOnTOList;
            // The group box shrinks to 45 when the checkbox row is hidden and is 65 with it.
            grpTemplate.Height = _ms.ShowOnlyActiveTemplatesCheckboxOnTOList ? 65 : 45;

            // Builds the template list explicitly, because the line above raises CheckedChanged
            // only if it actually changed the value.
            RepopulateTemplates();
            RepopulateFSMTypes();
            tabMain.Tabs["tab_basic"].Text = Seltevan.Common.Utils.SharedStringsHelper.Text("TO_tab_basic", "Basic search conditions");
            tabMain.Tabs["tab_extended"].Text = Seltevan.Common.Utils.SharedStringsHelper.Text("TO_tab_extended", "Extended search conditions");
            tabMain.Tabs["tab_conditions"].Text = Seltevan.Common.Utils.SharedStringsHelper.Text("TO_tab_conditions", "Conditions");
            productSelectorCTRL1.RefreshData(true);
            wholesalerSelector.RefreshData(false);

            // Applies whatever RedStyle holds at construction time to the Top Clients button.
            btnSearchTopClients.StyleSetName = RedStyle;
            // The conditions tab reuses the extended tab's background image.
            panConditions.BackgroundImage = panExtended.BackgroundImage;
            periodSelector.PeriodType = SalesPeriodType.NotSpecified;
            periodSelector.SetDefaultDates();
            LoadOrgUnits();


            // The page raises ReadingFilters before it reads its filter state, so this pushes the
            // current control values in first.
            _page.ReadingFilters += (_, _) => WriteToPage();
            // Hosts the user filter buttons in the grid's "tbColumnConfig" toolbar group, using
            // the transfer order filter type.
            _userFilter = new WpfUserFilterToolbar(_page.Grid.Toolbars.Group("tbColumnConfig"), UserFilterToolbar.FilterType.UserFilterTransferOrders);
            // If the current filter is missing or is not a TransferOrdersUserFilter, null is
            // passed, and LoadSearch then just clears every control.
            _userFilter.OnFilterChangedMessageHandler += (_, _) => LoadSearch((_userFilter.CurrentFilter as TransferOrdersUserFilter)?.TOSearch);
            // Saving writes the current control values into the filter object (see
            // UserFilter_SaveRequest).
            _userFilter.OnSaveRequestMessageHandler += UserFilter_SaveRequest;
        }

        /// <summary>
        /// Not serialized by the designer. The value must be set by code before construction
        /// finishes to have any effect in the constructor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RedStyle { get; set; }

        /// <summary>
        /// Pins the search to one institution. It loads the institution's data, selects it and
        /// disables the selector so the user cannot change it, then resets the user and type
        /// pickers. cmdBasicReset_Click re-enables the selector.
        /// </summary>
        public void ShowInstitution(InstitutionVO institution)
        {
            new InstitutionBO(institution).ensureLoaded();
            persInstQuickSelectorCTRL1.SelectedItem = institution;
            persInstQuickSelectorCTRL1.Enabled = false;
            searchUser.Reset();
            searchType.Reset();
        }

        /// <summary>
        /// Enter starts a normal search from any child control. Returning true marks the key as
        /// handled, so base processing is skipped.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                _page.Search(false);
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Passes false for a normal search. btnSearchTopClients_Click passes true for the Top
        /// Clients search.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            _page.Search(false);
        }

        private void btnSearchTopClients_Click(object sender, EventArgs e)
        {
            _page.Search(true);
        }

        /// <summary>
        /// Besides the search object, copies two checkbox flags and the target group into the page.
        /// The group is matched by Id against the page's own TargetGroups list, so no selection or
        /// no match gives null.
        /// </summary>
        private void WriteToPage()
        {
            _page.OnlyActiveTemplates = chkOnlyActiveTemplates.Checked;
            _page.GroupByInstitutions = chkGroupByInstitutions.Checked;
            _page.SelectedTargetGroup = _page.TargetGroups.FirstOrDefault(t => t.Id == (cmbTargetGroups.SelectedItem?.DataValue as DynFldItemVO)?.Id);
            _page.LoadSearch(FillSearch());
        }

        /// <summary>
        /// Snapshots all controls into a new search object. Brands and products are de-duplicated.
        /// States is cloned so later edits in searchType do not change the returned object.
        /// </summary>
        private welvolor.dalnetix.Core.Values.TransferOrders.TOSearchVO FillSearch()
        {
            var search = new welvolor.dalnetix.Core.Values.TransferOrders.TOSearchVO
            {
                Brands = productSelectorCTRL1.SelectedBrands.Distinct().ToList(),
                Products = productSelectorCTRL1.Selected.Distinct().Select(id => new ProductVO(id)).ToList(),
                Conditions = conditionBuilder.Conditions.ToList(),
                Templates = multiTOTemplate.SelectedValueMembers.Cast<welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO>().ToList(),
                Owners = searchUser.Representatives.ToList(),
                States = (System.Collections.ArrayList)searchType.SelectedTypes.Clone(),
                GroupPeriod = periodSelector.PeriodType,
                DateFrom = periodSelector.DateFrom,
                DateTo = periodSelector.DateTo,
                Institution = persInstQuickSelectorCTRL1.SelectedItem as InstitutionVO,
                Distributors = wholesalerSelector.Selected,
                ShowEmptyProducts = chkbShowAllProducts.Checked,
                OrgUnit = cmbOrgUnits.SelectedItem?.DataValue as OrgUnitVO,
                ShowAreaRelations = chboxShowAreasRelations.Checked,
                FSMTypes = multiFSMTypes.SelectedValueMembers.Cast<welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO>().ToList(),
                DistributorNumber = teDistributorNumber.Text,
                OrderNumber = teOrderNumber.Text
            };

            // SelectedPeriods is filled only when a period type is chosen. With NotSpecified, only
            // DateFrom and DateTo carry the range.
            if (periodSelector.PeriodType != SalesPeriodType.NotSpecified)
                search.SelectedPeriods = periodSelector.Selected;
            return search;
        }

        /// <summary>
        /// Resets every control first, so fields not set by the stored search do not keep earlier
        /// values. The active-only, group-by-institution and target group controls are neither
        /// reset nor restored here.
        /// </summary>
        private void LoadSearch(welvolor.dalnetix.Core.Values.TransferOrders.TOSearchVO search)
        {
            productSelectorCTRL1.ResetAll();
            conditionBuilder.Reset();
            multiTOTemplate.Reset();
            searchUser.Reset();
            searchType.Reset();
            periodSelector.ResetAll();
            persInstQuickSelectorCTRL1.Reset();
            wholesalerSelector.ResetAll();
            chkbShowAllProducts.Checked = false;
            chboxShowAreasRelations.Checked = false;
            cmbOrgUnits.SelectedIndex = -1;
            multiFSMTypes.Reset();
            teDistributorNumber.Text = string.Empty;
            teOrderNumber.Text = string.Empty;

            // A null search leaves the panel fully cleared.
            if (search is null)
                return;

            if (search.Brands != null)
                productSelectorCTRL1.SelectedBrands = new List<ProductBrandVO>(search.Brands);

            productSelectorCTRL1.Selected = search.Products.Select(p => p.Id).ToList();
            // Conditions are cloned so that editing the builder does not modify the stored
            // filter's list.
            conditionBuilder.Conditions = search.Conditions.Select(x => x.Clone()).ToList();
            conditionBuilder.RefreshData();

            multiTOTemplate.SelectedValueMembers = new List<welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO>(search.Templates);
            multiTOTemplate.RefreshData();
            searchUser.Representatives = search.Owners.ToList();
            searchType.SelectedTypes = (System.Collections.ArrayList)search.States.Clone();
            // PeriodType is set before Selected so the selector knows which kind of periods it is
            // receiving.
            periodSelector.PeriodType = search.GroupPeriod;
            periodSelector.Selected = search.SelectedPeriods;
            persInstQuickSelectorCTRL1.SelectedItem = search.Institution?.Clone();
            wholesalerSelector.Selected = search.Distributors;
            chkbShowAllProducts.Checked = search.ShowEmptyProducts;
            chboxShowAreasRelations.Checked = search.ShowAreaRelations;
            // The org unit is restored by Equals against the combo items. A stored unit that is no
            // longer listed leaves the combo without a selection.
            cmbOrgUnits.SelectedItem = cmbOrgUnits.Items.Cast<ValueListItem>().FirstOrDefault(i => (((OrgUnitVO)i.DataValue)).Equals(search.OrgUnit));
            multiFSMTypes.SelectedValueMembers = new List<welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO>(search.FSMTypes);
            multiFSMTypes.RefreshData();
            teDistributorNumber.Text = search.DistributorNumber;
            teOrderNumber.Text = search.OrderNumber;
        }

        /// <summary>
        /// Creates a filter object when none is current, then overwrites its default flag, name and
        /// search with the current panel state.
        /// </summary>
        private void UserFilter_SaveRequest(object sender, UserFilterToolbar.SaveRequestEventArgs e)
        {
            _userFilter.CurrentFilter ??= new TransferOrdersUserFilter();
            var filter = (TransferOrdersUserFilter)_userFilter.CurrentFilter;
            filter.IsDefault = e.IsDefault;
            filter.Name = e.NewName;
            filter.TOSearch = FillSearch();
        }

        /// <summary>
        /// Fills the target group combo from the session list, treating a null list as empty, and
        /// preselects the session's selected group by Id. For example, with items of Id 3, 7 and 9
        /// and selected Id 7, selectedIndex becomes 1. With no match it stays -1, meaning no
        /// selection.
        /// </summary>
        private void LoadTargetGroups()
        {
            var items = AppSession.Instance.TargetGroupList ?? new List<DynFldItemVO>();
            var selected = AppSession.Instance.SelectedTargetGroup;
            cmbTargetGroups.Items.Clear();
            int selectedIndex = -1;
            for (int n = 0; n < items.Count; n++)
            {
                cmbTargetGroups.Items.Add(new ValueListItem(items[n], items[n].DisplayName));
                if (selected != null && items[n].Id.Equals(selected.Id))
                    selectedIndex = n;
            }
            cmbTargetGroups.DisplayMember = "DisplayName";
            cmbTargetGroups.ValueMember = "Id";
            cmbTargetGroups.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Restores the same defaults as the constructor and re-enables the institution selector
        /// that ShowInstitution may have disabled.
        /// </summary>
        private void cmdBasicReset_Click(object sender, EventArgs e)
        {
            searchUser.SetDefault();
            searchType.SelectAll();
            periodSelector.ResetAll();
            persInstQuickSelectorCTRL1.Reset();
            persInstQuickSelectorCTRL1.Enabled = true;
            multiTOTemplate.Reset();
            productSelectorCTRL1.ResetAll();
            chkGroupByInstitutions.Checked = false;
            conditionBuilder.Reset();
            wholesalerSelector.ResetAll();
            multiFSMTypes.Reset();
            // multiFSMTypes was just reset, so its selection is empty and RepopulateFSMTypes
            // applies the user's assigned default types.
            RepopulateFSMTypes();
            // Changing this also rebuilds the template list through its change handler.
            chkOnlyActiveTemplates.Checked = _ms.ShowOnlyActiveTemplatesCheckboxOnTOList && _ms.CheckedOnlyActivetemplatesCheckboxOnTOList;
            periodSelector.PeriodType = SalesPeriodType.NotSpecified;
            periodSelector.SetDefaultDates();
            chkbShowAllProducts.Checked = false;
            chboxShowAreasRelations.Checked = false;
            teDistributorNumber.Text = string.Empty;
            teOrderNumber.Text = string.Empty;
        }

        private void chkOnlyActiveTemplates_CheckedChanged(object sender, EventArgs e)
        {
            RepopulateTemplates();
        }

        /// <summary>
        /// Both lists depend on the selected period through IsInPeriod, so both are rebuilt.
        /// </summary>
        private void periodSelectorCTRL1_SelectionChanged(object sender, EventArgs e)
        {
            RepopulateTemplates();
            RepopulateFSMTypes();
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the template passes if either test holds. The
        /// first test applies only with NotSpecified: the validity span must overlap the
        /// DateFrom..DateTo range, with ends inclusive. For example, a template valid from day 10
        /// to day 20 against a range of day 15 to day 30 passes, since 10 ≤ 30 and 15 ≤ 20. The
        /// second test passes if the template overlaps any selected period.
        /// </summary>
        private bool IsInPeriod(welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO template)
        {
            return periodSelector.PeriodType == SalesPeriodType.NotSpecified &&
                   template.ValidFrom <= periodSelector.DateTo.Date &&
                   periodSelector.DateFrom.Date <= template.ValidTo ||
                   periodSelector.Selected.Any(x => template.ValidFrom <= x.DateTo.Date && template.ValidTo >= x.DateFrom.Date);
        }

        /// <summary>
        /// Keeps the previous selection, rebuilds the source sorted by Name, and keeps only the
        /// previously selected templates still in the new source. With the checkbox off, every
        /// session template is listed.
        /// </summary>
        private void RepopulateTemplates()
        {
            var selected = multiTOTemplate.SelectedValueMembers;
            multiTOTemplate.DataSource = AppSession.Instance.TransferOrderTemplates
                .Where(t => !chkOnlyActiveTemplates.Checked || IsInPeriod(t))
                .OrderBy(t => t.Name).ToList();
            multiTOTemplate.SelectedValueMembers = selected.Cast<welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO>().Where(t => multiTOTemplate.DataSource.Contains(t)).ToList();
            multiTOTemplate.DisplayMember = nameof(welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO.Name);
            multiTOTemplate.RefreshData();
        }

        /// <summary>
        /// Lists the distinct template subtypes of the templates in the period. The period filter
        /// applies here whether or not the active-only checkbox is checked. Each subtype is mapped
        /// to the static list entry with the same Id before Distinct removes duplicates.
        /// </summary>
        private void RepopulateFSMTypes()
        {
            var selected = multiFSMTypes.SelectedValueMembers;

            multiFSMTypes.DataSource = AppSession.Instance.TransferOrderTemplates
                .Where(IsInPeriod)
                .Select(t => welvolor.dalnetix.Core.Objects.StaticLists.TOTemplateFSMTypeSL.Instance.getItemById(t.TOtemplateFSMType.Id))
                .Distinct()
                .OrderBy(t => t.TypeName).ToList();

            // With an empty selection, including one the user cleared by hand, the selection falls
            // back to the subtypes assigned to the data owner user for today. Only the assigned
            // types present in the new list are selected.
            if (selected.Count == 0)
            {
                // itt azt csinaltuk, hogy az alapbol kivalasztottunk statusokat.
                var assignedTypes =
                    TypeAssignmentBO.GetAssignedTypesByUserAndKey(
                        AppSession.Instance.DataOwnerUser.Values,
                        TelsaVio.Core.Values.TypeVO.TypeGroup.TOTemplateFSMType,
                        DateTime.Today, DateTime.Today);
                multiFSMTypes.SelectedValueMembers = assignedTypes.Cast<welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO>()
                    .Where(t => multiFSMTypes.DataSource.Contains(t)).ToList();
            }
            else
            {
                // Otherwise the previous selection is kept, minus any subtype that dropped out of
                // the list.
                multiFSMTypes.SelectedValueMembers = selected.Cast<welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO>()
                    .Where(t => multiFSMTypes.DataSource.Contains(t)).ToList();
            }

            multiFSMTypes.DisplayMember = nameof(welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TypeName);
            multiFSMTypes.RefreshData();
        }

        /// <summary>
        /// The org unit combo is enabled only while the checkbox is on. Checking selects the first
        /// unit, and unchecking clears the selection. If the combo has no items, only the enabled
        /// state changes.
        /// </summary>
        private void chboxShowAreasRelations_CheckedChanged(object sender, EventArgs e)
        {
            cmbOrgUnits.Enabled = chboxShowAreasRelations.Checked;

            if (cmbOrgUnits.Items.Count == 0)
                return;

            if (chboxShowAreasRelations.Checked)
                cmbOrgUnits.SelectedIndex = 0;
            else
            {
                cmbOrgUnits.SelectedIndex = -1;
                cmbOrgUnits.SelectedItem = null;
            }
        }

        /// <summary>
        /// Fills the combo from the static org unit list without selecting anything. The combo
        /// starts disabled until chboxShowAreasRelations is checked.
        /// </summary>
        private void LoadOrgUnits()
        {
            cmbOrgUnits.Items.Clear();
            foreach (OrgUnitVO item in OrgUnitSL.Instance.Lines)
            {
                cmbOrgUnits.Items.Add(new ValueListItem(item, item.DisplayName));
            }

            cmbOrgUnits.DisplayMember = "DisplayName";
            cmbOrgUnits.ValueMember = "Id";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and subscribes the click, CheckedChanged and
        /// SelectionChanged handlers. It also adds the tabs under the keys "tab_basic",
        /// "tab_extended" and "tab_conditions", which the constructor looks up.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TransferOrderListLegacyHeader));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            UltraTab ultraTab1 = new UltraTab();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            UltraTab ultraTab2 = new UltraTab();
            UltraTab ultraTab3 = new UltraTab();
            ultraTabPageControl1 = new UltraTabPageControl();
            panTopLeft = new ImprovedPanelCTRL(components);
            periodSelector = new PeriodSelectorCTRL();
            lblMainCaption = new UltraLabel();
            grpTemplate = new UltraGroupBox();
            teDistributorNumber = new UltraTextEditor();
            teOrderNumber = new UltraTextEditor();
            grpDistributorNumber = new UltraGroupBox();
            grpOrderNumber = new UltraGroupBox();
            grpFSMType = new UltraGroupBox();
            chkOnlyActiveTemplates = new UltraCheckEditor();
            multiTOTemplate = new MultiSelectComboCTRL();
            multiFSMTypes = new MultiSelectComboCTRL();
            picLogo = new UltraPictureBox();
            grpInstitution = new UltraGroupBox();
            persInstQuickSelectorCTRL1 = new PersInstQuickSelectorCTRL();
            searchUser = new SearchUserCTRL();
            searchType = new SearchTypeCTRL();
            ultraTabPageControl2 = new UltraTabPageControl();
            panExtended = new ImprovedPanelCTRL(components);
            chkbShowAllProducts = new UltraCheckEditor();
            wholesalerSelector = new WholesalerSelectorCTRL();
            chkGroupByInstitutions = new UltraCheckEditor();
            productSelectorCTRL1 = new ProductSelectorCTRL();
            cmbOrgUnits = new UltraComboEditor();
            chboxShowAreasRelations = new UltraCheckEditor();
            ultraTabPageControl3 = new UltraTabPageControl();
            panConditions = new ImprovedPanelCTRL(components);
            grpConditions = new UltraGroupBox();
            conditionBuilder = new ConditionBuilderCTRL();
            panTop = new ImprovedPanelCTRL(components);
            panTopRight = new ImprovedPanelCTRL(components);
            cmdBasicReset = new UltraButton();
            cmbTargetGroups = new UltraComboEditor();
            btnSearch = new UltraButton();
            btnSearchTopClients = new UltraButton();
            panTabLine = new ImprovedPanelCTRL(components);
            tabMain = new UltraTabControl();
            ultraTabSharedControlsPage1 = new UltraTabSharedControlsPage();
            tableLayoutPanel1 = new TableLayoutPanel();
            ultraTabPageControl1.SuspendLayout();
            panTopLeft.SuspendLayout();
            ((ISupportInitialize)grpTemplate).BeginInit();
            grpTemplate.SuspendLayout();
            ((ISupportInitialize)grpDistributorNumber).BeginInit();
            grpDistributorNumber.SuspendLayout();
            ((ISupportInitialize)grpOrderNumber).BeginInit();
            grpOrderNumber.SuspendLayout();
            ((ISupportInitialize)chkOnlyActiveTemplates).BeginInit();
            ((ISupportInitialize)grpInstitution).BeginInit();
            grpInstitution.SuspendLayout();
            ultraTabPageControl2.SuspendLayout();
            panExtended.SuspendLayout();
            ((ISupportInitialize)chkbShowAllProducts).BeginInit();
            ((ISupportInitialize)chkGroupByInstitutions).BeginInit();
            ((ISupportInitialize)cmbOrgUnits).BeginInit();
            ((ISupportInitialize)chboxShowAreasRelations).BeginInit();
            ultraTabPageControl3.SuspendLayout();
            panConditions.SuspendLayout();
            ((ISupportInitialize)grpConditions).BeginInit();
            grpConditions.SuspendLayout();
            panTop.SuspendLayout();
            panTopRight.SuspendLayout();
            ((ISupportInitialize)cmbTargetGroups).BeginInit();
            ((ISupportInitialize)tabMain).BeginInit();
            tabMain.SuspendLayout();
            SuspendLayout();
            //
            // ultraTabPageControl1
            //
            ultraTabPageControl1.Controls.Add(panTopLeft);
            ultraTabPageControl1.Location = new Point(1, 23);
            ultraTabPageControl1.Margin = new System.Windows.Forms.Padding(0);
            ultraTabPageControl1.Name = "ultraTabPageControl1";
            ultraTabPageControl1.Size = new Size(835, 174);
            //
            // panTopLeft
            //
            panTopLeft.BackgroundImageLayout = ImageLayout.Stretch;
            panTopLeft.Controls.Add(periodSelector);
            panTopLeft.Controls.Add(lblMainCaption);
            panTopLeft.Controls.Add(grpTemplate);
            panTopLeft.Controls.Add(picLogo);
            panTopLeft.Controls.Add(grpInstitution);
            panTopLeft.Controls.Add(searchUser);
            panTopLeft.Controls.Add(searchType);
            panTopLeft.Controls.Add(grpDistributorNumber);
            panTopLeft.Controls.Add(grpOrderNumber);
            panTopLeft.Dock = DockStyle.Fill;
            panTopLeft.Location = new Point(0, 0);
            panTopLeft.Name = "panTopLeft";
            panTopLeft.Size = new Size(835, 174);
            panTopLeft.TabIndex = 10;
            //
            // periodSelector
            //
            periodSelector.BackColor = Color.Transparent;
            periodSelector.DateFrom = new DateTime(0L);
            periodSelector.DateTo = new DateTime(9999, 12, 31, 0, 0, 0, 0);
            periodSelector.IGStyleSetName = "";
            periodSelector.Location = new Point(597, 6);
            periodSelector.Name = "periodSelectorCTRL1";
            periodSelector.Selected = (List<PeriodVO>)resources.GetObject("periodSelectorCTRL1.Selected");
            periodSelector.ShowAllPeriodsUntilNow = true;
            periodSelector.Size = new Size(235, 164);
            periodSelector.TabIndex = 10;
            periodSelector.SelectionChanged += periodSelectorCTRL1_SelectionChanged;
            //
            // lblMainCaption
            //
            lblMainCaption.Location = new Point(70, 31);
            lblMainCaption.Name = "lblMainCaption";
            lblMainCaption.Size = new Size(140, 61);
            lblMainCaption.TabIndex = 1;
            lblMainCaption.Text = "Transfer Orders";
            //
            // grpTemplate
            //
            grpTemplate.Controls.Add(chkOnlyActiveTemplates);
            grpTemplate.Controls.Add(multiTOTemplate);
            grpTemplate.Location = new Point(320, 105);
            grpTemplate.Name = "grpTemplate";
            grpTemplate.Size = new Size(271, 65);
            grpTemplate.TabIndex = 9;
            grpTemplate.Text = "Transfer orders template";
            //
            // grpDistributorNumber
            //
            grpDistributorNumber.Controls.Add(teDistributorNumber);
            grpDistributorNumber.Location = new Point(14, 148);
            grpDistributorNumber.Name = "grpDistributorNumber";
            grpDistributorNumber.Size = new Size(280, 42);
            grpDistributorNumber.TabIndex = 9;
            grpDistributorNumber.Text = "Distributor Number";
            //
            // teDistributorNumber
            //
            teDistributorNumber.Dock = DockStyle.Fill;
            teDistributorNumber.Location = new Point(320, 148);
            teDistributorNumber.Margin = new System.Windows.Forms.Padding(2);
            teDistributorNumber.Multiline = false;
            teDistributorNumber.Name = "teDistributorNumber";
            teDistributorNumber.Size = new Size(230, 22);
            teDistributorNumber.TabIndex = 6;
            //
            // grpOrderNumber
            //
            grpOrderNumber.Controls.Add(teOrderNumber);
            grpOrderNumber.Location = new Point(320, 148);
            grpOrderNumber.Name = "grpOrderNumber";
            grpOrderNumber.Size = new Size(271, 42);
            grpOrderNumber.TabIndex = 9;
            grpOrderNumber.Text = "Order Number";
            //
            // teOrderNumber
            //
            teOrderNumber.Dock = DockStyle.Fill;
            teOrderNumber.Location = new Point(2, 17);
            teOrderNumber.Margin = new System.Windows.Forms.Padding(2);
            teOrderNumber.Multiline = false;
            teOrderNumber.Name = "teOrderNumber";
            teOrderNumber.Size = new Size(268, 22);
            teOrderNumber.TabIndex = 6;
            //
            // chkOnlyActiveTemplates
            //
            chkOnlyActiveTemplates.Location = new Point(3, 42);
            chkOnlyActiveTemplates.Name = "chkOnlyActiveTemplates";
            chkOnlyActiveTemplates.Size = new Size(394, 20);
            chkOnlyActiveTemplates.TabIndex = 10;
            chkOnlyActiveTemplates.Text = "Show only active templates";
            chkOnlyActiveTemplates.CheckedChanged += chkOnlyActiveTemplates_CheckedChanged;
            //
            // multiTOTemplate
            //
            multiTOTemplate.AllowMultiSelect = true;
            multiTOTemplate.DataSource = null;
            multiTOTemplate.DisplayMember = "";
            multiTOTemplate.Dock = DockStyle.Fill;
            multiTOTemplate.IGStyleSetName = "";
            multiTOTemplate.Location = new Point(3, 17);
            multiTOTemplate.MultiLine = false;
            multiTOTemplate.Name = "multiTOTemplate";
            multiTOTemplate.SelectedValueMembers = (System.Collections.IList)resources.GetObject("multiTOTemplate.SelectedValueMembers");
            multiTOTemplate.Separator = ";";
            multiTOTemplate.Size = new Size(284, 45);
            multiTOTemplate.TabIndex = 8;
            //
            // picLogo
            //
            picLogo.AutoSize = true;
            picLogo.BackColor = Color.Transparent;
            picLogo.BorderShadowColor = Color.Empty;
            picLogo.Image = resources.GetObject("picLogo.Image");
            picLogo.Location = new Point(20, 20);
            picLogo.Name = "picLogo";
            picLogo.Size = new Size(70, 70);
            picLogo.TabIndex = 0;
            //
            // grpInstitution
            //
            grpInstitution.Controls.Add(persInstQuickSelectorCTRL1);
            grpInstitution.Location = new Point(14, 105);
            grpInstitution.Name = "grpInstitution";
            grpInstitution.Size = new Size(305, 45);
            grpInstitution.TabIndex = 7;
            grpInstitution.Text = "Institution";
            //
            // persInstQuickSelectorCTRL1
            //
            persInstQuickSelectorCTRL1.Dock = DockStyle.Fill;
            persInstQuickSelectorCTRL1.FilterOnlyInTG = false;
            persInstQuickSelectorCTRL1.SearchAlsoInactive = true;
            persInstQuickSelectorCTRL1.IGStyleSetName = "";
            persInstQuickSelectorCTRL1.InstitutionButtonVisible = true;
            persInstQuickSelectorCTRL1.Location = new Point(3, 17);
            persInstQuickSelectorCTRL1.Name = "persInstQuickSelectorCTRL1";
            persInstQuickSelectorCTRL1.PersonButtonVisible = false;
            persInstQuickSelectorCTRL1.SelectedItem = null;
            persInstQuickSelectorCTRL1.SelectorType = PersInstQuickSelectorCTRL.QuickSelectorType.Institution;
            persInstQuickSelectorCTRL1.Size = new Size(275, 26);
            persInstQuickSelectorCTRL1.TabIndex = 6;
            //
            // searchUser
            //
            searchUser.AllowedUsers = null;
            searchUser.BackColor = Color.Transparent;
            searchUser.IGStyleSetName = "";
            searchUser.Location = new Point(205, 6);
            searchUser.MaxSelectedUsers = int.MaxValue;
            searchUser.Name = "searchUserCTRL1";
            searchUser.Representatives = new List<UserVO>();
            searchUser.SelectedOrgUnits = null;
            searchUser.ShowChecked = false;
            searchUser.ShowVisible = false;
            searchUser.Size = new Size(200, 99);
            searchUser.TabIndex = 3;
            searchUser.Type = UserTypeEnum.TransferOrder;
            //
            // searchType
            //
            searchType.BackColor = Color.Transparent;
            searchType.IGStyleSetName = "";
            searchType.Location = new Point(400, 6);
            searchType.Name = "searchTypeCTRL1";
            searchType.SelectedTypes = (System.Collections.ArrayList)resources.GetObject("searchTypeCTRL1.SelectedTypes");
            searchType.Size = new Size(200, 99);
            searchType.TabIndex = 4;
            searchType.Type = TypeTypeEnum.TransferOrder;
            //
            // ultraTabPageControl2
            //
            ultraTabPageControl2.Controls.Add(panExtended);
            ultraTabPageControl2.Location = new Point(-10000, -10000);
            ultraTabPageControl2.Name = "ultraTabPageControl2";
            ultraTabPageControl2.Size = new Size(835, 174);
            //
            // panExtended
            //
            panExtended.BackgroundImageLayout = ImageLayout.Stretch;
            panExtended.Controls.Add(chkbShowAllProducts);
            panExtended.Controls.Add(wholesalerSelector);
            panExtended.Controls.Add(chkGroupByInstitutions);
            panExtended.Controls.Add(productSelectorCTRL1);
            panExtended.Controls.Add(cmbOrgUnits);
            panExtended.Controls.Add(chboxShowAreasRelations);
            panExtended.Controls.Add(grpFSMType);
            panExtended.Dock = DockStyle.Fill;
            panExtended.Location = new Point(0, 0);
            panExtended.Name = "panExtended";
            panExtended.Size = new Size(835, 184);
            panExtended.TabIndex = 11;
            //
            // grpFSMType
            //
            grpFSMType.Controls.Add(multiFSMTypes);
            grpFSMType.Location = new Point(536, 25);
            grpFSMType.Name = "grpFSMType";
            grpFSMType.Size = new Size(211, 40);
            grpFSMType.TabIndex = 9;
            grpFSMType.Text = "Template subtype";
            //
            // multiFSMTypes
            //
            multiFSMTypes.AllowMultiSelect = true;
            multiFSMTypes.DataSource = null;
            multiFSMTypes.DisplayMember = "";
            multiFSMTypes.Dock = DockStyle.Fill;
            multiFSMTypes.IGStyleSetName = "";
            multiFSMTypes.Location = new Point(3, 17);
            multiFSMTypes.MultiLine = false;
            multiFSMTypes.Name = "multiFSMTypes";
            multiFSMTypes.Separator = ";";
            multiFSMTypes.Size = new Size(284, 45);
            multiFSMTypes.TabIndex = 8;
            //
            // chkbShowAllProducts
            //
            chkbShowAllProducts.Location = new Point(536, 134);
            chkbShowAllProducts.Name = "chkbShowAllProducts";
            chkbShowAllProducts.Size = new Size(299, 16);
            chkbShowAllProducts.TabIndex = 13;
            chkbShowAllProducts.Text = "Show also empty products";
            //
            // wholesalerSelector
            //
            wholesalerSelector.BackColor = Color.Transparent;
            wholesalerSelector.EnableGrouping = false;
            wholesalerSelector.Grouping = default(SalesDataWarehouseGrouping);
            wholesalerSelector.IGStyleSetName = "";
            wholesalerSelector.Location = new Point(2, 8);
            wholesalerSelector.Name = "wholesalerSelector";
            wholesalerSelector.Size = new Size(264, 163);
            wholesalerSelector.TabIndex = 12;
            //
            // chkGroupByInstitutions
            //
            chkGroupByInstitutions.Location = new Point(536, 158);
            chkGroupByInstitutions.Name = "chkGroupByInstitutions";
            chkGroupByInstitutions.Size = new Size(299, 16);
            chkGroupByInstitutions.TabIndex = 11;
            chkGroupByInstitutions.Text = "Group by Institutions";
            //
            // productSelectorCTRL1
            //
            productSelectorCTRL1.BackColor = Color.Transparent;
            productSelectorCTRL1.EnableGroupByBrand = false;
            productSelectorCTRL1.EnableGroupByProduct = false;
            productSelectorCTRL1.Grouping = LogisticsSearchVO.ProductGrouping.Product;
            productSelectorCTRL1.IGStyleSetName = "";
            productSelectorCTRL1.Location = new Point(272, 8);
            productSelectorCTRL1.Name = "productSelectorCTRL1";
            productSelectorCTRL1.ShowOnlyBrands = false;
            productSelectorCTRL1.Size = new Size(254, 163);
            productSelectorCTRL1.TabIndex = 10;
            //
            // cmbOrgUnits
            //
            cmbOrgUnits.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            cmbOrgUnits.Enabled = false;
            cmbOrgUnits.Location = new Point(536, 99);
            cmbOrgUnits.Name = "cmbOrgUnits";
            cmbOrgUnits.Size = new Size(211, 22);
            cmbOrgUnits.TabIndex = 18;
            //
            // chboxShowAreasRelations
            //
            chboxShowAreasRelations.Location = new Point(536, 73);
            chboxShowAreasRelations.Name = "chboxShowAreasRelations";
            chboxShowAreasRelations.Size = new Size(211, 25);
            chboxShowAreasRelations.TabIndex = 17;
            chboxShowAreasRelations.Text = "Show AREA colums for OrgUnit";
            chboxShowAreasRelations.CheckedChanged += chboxShowAreasRelations_CheckedChanged;
            //
            // ultraTabPageControl3
            //
            ultraTabPageControl3.Controls.Add(panConditions);
            ultraTabPageControl3.Location = new Point(-10000, -10000);
            ultraTabPageControl3.Name = "ultraTabPageControl3";
            ultraTabPageControl3.Size = new Size(835, 174);
            //
            // panConditions
            //
            panConditions.BackgroundImageLayout = ImageLayout.Stretch;
            panConditions.Controls.Add(grpConditions);
            panConditions.Dock = DockStyle.Fill;
            panConditions.Location = new Point(0, 0);
            panConditions.Name = "panConditions";
            panConditions.Size = new Size(835, 174);
            panConditions.TabIndex = 10;
            //
            // grpConditions
            //
            grpConditions.Controls.Add(conditionBuilder);
            grpConditions.Dock = DockStyle.Left;
            grpConditions.Location = new Point(0, 0);
            grpConditions.Name = "grpConditions";
            grpConditions.Size = new Size(622, 174);
            grpConditions.TabIndex = 9;
            grpConditions.Text = "Conditions";
            //
            // conditionBuilder
            //
            conditionBuilder.ApllyAllConditionsAsAND = false;
            conditionBuilder.AvailableConditionList = (List<string>)resources.GetObject("conditionBuilder.AvailableConditionList");
            conditionBuilder.AvailableItemList = (Dictionary<string, string>)resources.GetObject("conditionBuilder.AvailableItemList");
            conditionBuilder.AvailableValuesForItem = null;
            conditionBuilder.Dock = DockStyle.Fill;
            conditionBuilder.IGStyleSetName = "";
            conditionBuilder.Location = new Point(3, 17);
            conditionBuilder.Name = "conditionBuilder";
            conditionBuilder.SelectedCondition = null;
            conditionBuilder.Size = new Size(616, 154);
            conditionBuilder.TabIndex = 0;
            //
            // panTop
            //
            panTop.BackgroundImageLayout = ImageLayout.Stretch;
            panTop.Controls.Add(panTopRight);
            panTop.Controls.Add(panTabLine);
            panTop.Controls.Add(tabMain);
            panTop.Dock = DockStyle.Fill;
            panTop.Location = new Point(0, 0);
            panTop.Name = "panTop";
            panTop.Size = new Size(1008, 217);
            panTop.TabIndex = 0;
            //
            // panTopRight
            //
            panTopRight.BackgroundImageLayout = ImageLayout.Stretch;
            panTopRight.Controls.Add(cmdBasicReset);
            panTopRight.Controls.Add(cmbTargetGroups);
            panTopRight.Controls.Add(btnSearch);
            panTopRight.Controls.Add(btnSearchTopClients);
            panTopRight.Dock = DockStyle.Fill;
            panTopRight.Location = new Point(839, 24);
            panTopRight.Name = "panTopRight";
            panTopRight.Size = new Size(169, 176);
            panTopRight.TabIndex = 22;
            //
            // cmdBasicReset
            //
            cmdBasicReset.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdBasicReset.Location = new Point(9, 7);
            cmdBasicReset.Name = "cmdBasicReset";
            cmdBasicReset.Size = new Size(150, 33);
            cmdBasicReset.TabIndex = 19;
            cmdBasicReset.Text = "Reset";
            cmdBasicReset.Click += cmdBasicReset_Click;
            //
            // cmbTargetGroups
            //
            cmbTargetGroups.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmbTargetGroups.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            cmbTargetGroups.Location = new Point(11, 44);
            cmbTargetGroups.Name = "cmbTargetGroups";
            cmbTargetGroups.Size = new Size(146, 22);
            cmbTargetGroups.TabIndex = 18;
            //
            // btnSearch
            //
            btnSearch.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnSearch.Location = new Point(9, 116);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new Size(150, 50);
            btnSearch.TabIndex = 2;
            btnSearch.Text = "Search";
            btnSearch.Click += btnSearch_Click;
            //
            // btnSearchTopClients
            //
            btnSearchTopClients.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnSearchTopClients.Location = new Point(9, 70);
            btnSearchTopClients.Name = "btnSearchTopClients";
            btnSearchTopClients.Size = new Size(150, 33);
            btnSearchTopClients.TabIndex = 8;
            btnSearchTopClients.Text = "Top Clients";
            btnSearchTopClients.Click += btnSearchTopClients_Click;
            //
            // panTabLine
            //
            panTabLine.BackgroundImageLayout = ImageLayout.Stretch;
            panTabLine.Dock = DockStyle.Top;
            panTabLine.Location = new Point(839, 0);
            panTabLine.Name = "panTabLine";
            panTabLine.Size = new Size(169, 25);
            panTabLine.TabIndex = 31;
            //
            // tabMain
            //
            appearance1.BackColor = Color.Transparent;
            tabMain.ClientAreaAppearance = appearance1;
            tabMain.Controls.Add(ultraTabSharedControlsPage1);
            tabMain.Controls.Add(ultraTabPageControl1);
            tabMain.Controls.Add(ultraTabPageControl2);
            tabMain.Controls.Add(ultraTabPageControl3);
            tabMain.Dock = DockStyle.Left;
            tabMain.Location = new Point(0, 0);
            tabMain.Margin = new System.Windows.Forms.Padding(0);
            tabMain.Name = "tabMain";
            tabMain.SharedControlsPage = ultraTabSharedControlsPage1;
            tabMain.Size = new Size(839, 200);
            tabMain.TabIndex = 20;
            appearance2.BackColor = Color.White;
            ultraTab1.Appearance = appearance2;
            ultraTab1.Key = "tab_basic";
            ultraTab1.TabPage = ultraTabPageControl1;
            ultraTab1.Text = "Basic";
            ultraTab2.Key = "tab_extended";
            ultraTab2.TabPage = ultraTabPageControl2;
            ultraTab2.Text = "Extended";
            ultraTab3.Key = "tab_conditions";
            ultraTab3.TabPage = ultraTabPageControl3;
            ultraTab3.Text = "Conditions";
            tabMain.Tabs.AddRange(new UltraTab[] { ultraTab1, ultraTab2, ultraTab3 });
            //
            // ultraTabSharedControlsPage1
            //
            ultraTabSharedControlsPage1.Location = new Point(-10000, -10000);
            ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            ultraTabSharedControlsPage1.Size = new Size(835, 174);
            //
            // tableLayoutPanel1
            //
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(774, 174);
            tableLayoutPanel1.TabIndex = 10;
            //
            // TransferOrderListLegacyHeader
            //
            Size = new Size(1008, 217);
            Controls.Add(panTop);
            Name = "TransferOrderListLegacyHeader";
            ultraTabPageControl1.ResumeLayout(false);
            panTopLeft.ResumeLayout(false);
            panTopLeft.PerformLayout();
            ((ISupportInitialize)grpTemplate).EndInit();
            grpTemplate.ResumeLayout(false);
            ((ISupportInitialize)grpDistributorNumber).EndInit();
            grpDistributorNumber.ResumeLayout(false);
            ((ISupportInitialize)grpOrderNumber).EndInit();
            grpOrderNumber.ResumeLayout(false);
            ((ISupportInitialize)chkOnlyActiveTemplates).EndInit();
            ((ISupportInitialize)grpInstitution).EndInit();
            grpInstitution.ResumeLayout(false);
            ultraTabPageControl2.ResumeLayout(false);
            panExtended.ResumeLayout(false);
            panExtended.PerformLayout();
            ((ISupportInitialize)chkbShowAllProducts).EndInit();
            ((ISupportInitialize)chkGroupByInstitutions).EndInit();
            ((ISupportInitialize)cmbOrgUnits).EndInit();
            ((ISupportInitialize)chboxShowAreasRelations).EndInit();
            ultraTabPageControl3.ResumeLayout(false);
            panConditions.ResumeLayout(false);
            ((ISupportInitialize)grpConditions).EndInit();
            grpConditions.ResumeLayout(false);
            panTop.ResumeLayout(false);
            panTopRight.ResumeLayout(false);
            panTopRight.PerformLayout();
            ((ISupportInitialize)cmbTargetGroups).EndInit();
            ((ISupportInitialize)tabMain).EndInit();
            tabMain.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
