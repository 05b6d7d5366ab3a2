/*
 * Shows sales search results in a Windows Forms grid, with an optional WPF pivot table in the same
 * area, plus toolbars for switching views, exporting, and acting on the selected institution or
 * person. Assigning a non-null ViewModel runs InitializeComponents, which builds the toolbars,
 * picks the starting view and wires pivot customization. refreshData then runs the view model
 * search, binds the result, applies column configuration, formats and summaries, and settles the
 * view. changeViewTo is where the grid and pivot panels are swapped and tool visibility is set,
 * and it writes the effective mode back to ViewModel.ViewMode. Row actions turn grid rows into
 * institutions through the INSTITUTION_ID column, and person actions use SelectedPerson, which is
 * recomputed on each selection change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using welvolor.dalnetix.Client.Win.App.Controls.SalesData;
using welvolor.dalnetix.Client.Win.Base.Controls;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using static TelsaVio.Client.Win.Base.Services.UserFilterToolbar;
using welvolor.dalnetix.Core.Objects.G2NDiscount;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Win.SharedStrings.Resources;
using dalnetix.Client.Smart.Views.Details;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.G2NDiscount;
using welvolor.dalnetix.Core.Values.SearchConfig;
using System.Threading.Tasks;
using TelsaVio.Client.Win.App.Controls.SalesData.Grid;

namespace TelsaVio.Client.Win.App.Controls.SalesData
{
    public partial class BaseGridCTRL : AppBaseUserControl, welvolor.dalnetix.Client.Win.Base.Services.IObjectSelector
    {
        private ImprovedPanelCTRL SalesDataGridCTRL_Fill_Panel;
        protected WpfToolbarHost Toolbars;
        private System.ComponentModel.IContainer components;
        private ImprovedPanelCTRL pnlGrid;
        private System.Windows.Forms.Label lblGridInfoFound;
        /// <summary>
        /// Protected so derived controls can work with the same grid that the search results,
        /// formats and summaries are applied to.
        /// </summary>
        protected SfMultiSortGrid grdSalesData;
        private SfGridCounterCTRL GridCounterCTRL1;

        /// <summary>
        /// Set from the grid row count after each search or pivot refresh, and drives whether the
        /// control is enabled.
        /// </summary>
        public int RowCount { get; private set; }
        private bool _showPharmapa = true;

        public event EventHandler FullScreenRequested;
        /// <summary>
        /// Columns whose cells get an OrangeRed back colour through NegativeValueColor when their
        /// value is below zero; applied last in applyGridConfig.
        /// </summary>
        private static readonly string[] ColoredColumns = { "DISCOUNT_5000", "COUNT_5000", "VOLUME_5000" };

        /// <summary>
        /// Label columns of the pivoted table; every other column counts as a value column and gets
        /// the numeric format in refreshPivotedData.
        /// </summary>
        private static readonly string[] PivotTextColumns =
        {
            "ID_0600", "SUKL_0600_PRODUCT", "ID_0601", "NAME_0600", "NAME_0601",
            "NAME_5010", "DISTR_NAME", "DISTR_ID"
        };

        /// <summary>
        /// Label columns for the time-development export, adding two more columns to the pivot list
        /// so they are not switched to currency format during export.
        /// </summary>
        private static readonly string[] PivotExportTextColumns =
        {
            "ID_0600", "SUKL_0600_PRODUCT", "ID_0601", "NAME_0600", "NAME_0601",
            "NAME_5010", "DISTR_NAME", "DISTR_ID", "LOK_5000", "VDL_0012_INSTITUTION"
        };

        /// <summary>
        /// Listener whose token is renewed before each opening of the target group editor and
        /// passed to that form.
        /// </summary>
        private readonly GuiRequestor.DialogListener _MarkTopClientsDL = new GuiRequestor.DialogListener();
        /// <summary>
        /// Hidden from designer serialization. The setter ignores null, so assigning null keeps the
        /// previous model, and every non-null assignment runs InitializeComponents again, including
        /// toolbar creation.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public SalesDataViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                if (value == null)
                    return;
                _viewModel = value;
                InitializeComponents();
            }
        }

        /// <summary>
        /// Builds a new InstitutionBO from the active row on every read, so callers that need to
        /// load and then pass the same object must store it in a local first; null when no row is
        /// active or the row has no usable institution.
        /// </summary>
        private InstitutionBO SelectedInstitution
        {
            get
            {
                if (grdSalesData.ActiveRow == null)
                    return null;
                return getInstitutionFromRow(grdSalesData.ActiveRow);
            }
        }

        /// <summary>
        /// Written only by GridAfterSelectChange and read by the person toolbar actions.
        /// </summary>
        private PersonBO SelectedPerson { get; set; }

        /// <summary>
        /// Does nothing unless person detail is enabled in the module settings. Otherwise it looks
        /// up a person by the text of the active row's INFO2_5000 cell; no active row, a missing
        /// column or blank text give null. Every item of the person toolbar is then enabled only
        /// when a person was found.
        /// </summary>
        private void GridAfterSelectChange(object sender, EventArgs e)
        {
            if (!ViewModel.ModuleSetting.ShowPersonDetail)
                return;
            if (grdSalesData.ActiveRow == null || !ViewModel.Data.Columns.Contains("INFO2_5000"))
            {
                SelectedPerson = null;
            }
            else
            {
                var idNo = grdSalesData.GetCellText(grdSalesData.ActiveRow, "INFO2_5000");
                if (string.IsNullOrWhiteSpace(idNo))
                {
                    SelectedPerson = null;
                }
                else
                {
                    var person = PersonBO.findByIdNo(idNo, (string)null, (string)null);
                    // A lookup that finds nothing leaves SelectedPerson null; a found person is
                    // wrapped in a new PersonBO.
                    SelectedPerson = person == null ? null : new PersonBO(person);
                }
            }
            // The group is present here because InitializeToolbars adds it under the same
            // ShowPersonDetail setting checked at the top.
            foreach (ToolbarItem item in Toolbars.Group("tbarPerson").Items)
                item.IsEnabled = SelectedPerson != null;
        }

        /// <summary>
        /// Builds only the controls; everything that needs the view model waits until ViewModel is
        /// assigned.
        /// </summary>
        public BaseGridCTRL()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid panel and the pivot host both fill the same panel; only one is visible at a
        /// time, switched by changeViewTo, and the pivot host starts hidden. The control itself
        /// starts disabled until a refresh returns rows.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            GridCounterCTRL1 = new SfGridCounterCTRL();
            Toolbars = new WpfToolbarHost();
            SalesDataGridCTRL_Fill_Panel = new ImprovedPanelCTRL(components);
            pnlGrid = new ImprovedPanelCTRL(components);
            grdSalesData = new SfMultiSortGrid();
            pivotContainer = new System.Windows.Forms.Integration.ElementHost();
            lblGridInfoFound = new System.Windows.Forms.Label();
            SalesDataGridCTRL_Fill_Panel.SuspendLayout();
            pnlGrid.SuspendLayout();
            SuspendLayout();
            // 
            // GridCounterCTRL1
            // 
            GridCounterCTRL1.BackColor = System.Drawing.Color.Transparent;
            GridCounterCTRL1.Dock = DockStyle.Bottom;
            GridCounterCTRL1.Location = new System.Drawing.Point(0, 158);
            GridCounterCTRL1.Name = "GridCounterCTRL1";
            GridCounterCTRL1.Size = new System.Drawing.Size(672, 21);
            GridCounterCTRL1.TabIndex = 34;
            // 
            // Toolbars
            // 
            Toolbars.Dock = DockStyle.Top;
            Toolbars.Name = "Toolbars";
            Toolbars.ToolClick += Toolbars_ToolClick;
            // 
            // SalesDataGridCTRL_Fill_Panel
            // 
            SalesDataGridCTRL_Fill_Panel.Controls.Add(pnlGrid);
            SalesDataGridCTRL_Fill_Panel.Controls.Add(pivotContainer);
            SalesDataGridCTRL_Fill_Panel.Cursor = Cursors.Default;
            SalesDataGridCTRL_Fill_Panel.Dock = DockStyle.Fill;
            SalesDataGridCTRL_Fill_Panel.Location = new System.Drawing.Point(0, 54);
            SalesDataGridCTRL_Fill_Panel.Name = "SalesDataGridCTRL_Fill_Panel";
            SalesDataGridCTRL_Fill_Panel.Size = new System.Drawing.Size(672, 179);
            SalesDataGridCTRL_Fill_Panel.TabIndex = 0;
            // 
            // pnlGrid
            // 
            pnlGrid.Controls.Add(grdSalesData);
            pnlGrid.Controls.Add(GridCounterCTRL1);
            pnlGrid.Dock = DockStyle.Fill;
            pnlGrid.Location = new System.Drawing.Point(0, 0);
            pnlGrid.Name = "pnlGrid";
            pnlGrid.Size = new System.Drawing.Size(672, 179);
            pnlGrid.TabIndex = 34;
            // 
            // grdSalesData
            // 
            grdSalesData.Cursor = Cursors.Default;
            grdSalesData.Dock = DockStyle.Fill;
            grdSalesData.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            grdSalesData.HeaderTooltipMessage = null;
            grdSalesData.Location = new System.Drawing.Point(0, 0);
            grdSalesData.Name = "grdSalesData";
            grdSalesData.Size = new System.Drawing.Size(672, 158);
            grdSalesData.TabIndex = 35;
            grdSalesData.AfterSelectChange += GridAfterSelectChange;
            grdSalesData.LinkClicked += g2nColumn_LinkClicked;
            // 
            // pivotContainer
            // 
            pivotContainer.Dock = DockStyle.Fill;
            pivotContainer.Location = new System.Drawing.Point(0, 0);
            pivotContainer.Name = "pivotContainer";
            pivotContainer.Size = new System.Drawing.Size(672, 179);
            pivotContainer.TabIndex = 36;
            pivotContainer.Text = "elementHost1";
            pivotContainer.Visible = false;
            // 
            // lblGridInfoFound
            // 
            lblGridInfoFound.Location = new System.Drawing.Point(0, 0);
            lblGridInfoFound.Name = "lblGridInfoFound";
            lblGridInfoFound.Size = new System.Drawing.Size(100, 23);
            lblGridInfoFound.TabIndex = 0;
            // 
            // BaseGridCTRL
            // 
            Controls.Add(SalesDataGridCTRL_Fill_Panel);
            Controls.Add(Toolbars);
            Enabled = false;
            Name = "BaseGridCTRL";
            Size = new System.Drawing.Size(672, 233);
            SalesDataGridCTRL_Fill_Panel.ResumeLayout(false);
            pnlGrid.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Skipped in design mode. The order matters: toolbars must exist before their saved
        /// positions are loaded and before changeViewTo sets tool visibility, and cfgToolbar,
        /// created in InitializeToolbars, must exist before the pivot handlers are attached to it.
        /// A failure to create the pivot table is shown to the user, but the customization handlers
        /// are still wired.
        /// </summary>
        protected virtual void InitializeComponents()
        {
            if (IsDesignMode)
                return;
            grdSalesData.HeaderTooltipMessage = Strings.toolHoldShiftForMultiSort;
            grdSalesData.GroupByBoxPrompt = LocalizationHelper.Instance.getResString(this, "GridGroupByBoxPrompt", grdSalesData.GroupByBoxPrompt);
            GridCounterCTRL1.AsociatedGrid = grdSalesData;
            InitializeToolbars();
            Toolbars.LoadPositions(GetType().Name, true);
            changeViewTo(ViewModel.ViewMode);
            if (ViewModel.PivotEnabled)
            {
                try
                {
                    pivotContainer.Child = new PivotTable {DataContext = ViewModel};
                }
                catch (Exception ex)
                {
                    AppSession.showErrorMessage(ex);
                }
                cfgToolbar.CustomizationRequested += ViewModel.FillPivotTableCustomization;
                cfgToolbar.SelectedConfigChanged += ViewModel.LoadPivotTableCustomization;
            }
        }
        private void AssignDataSource(DataTable data)
        {
            grdSalesData.DataSource = data;
        }

        /// <summary>
        /// Search errors are shown to the user and not rethrown, so an awaiting caller never sees
        /// them. Grid view is forced before the search when institutions without sales are
        /// requested, because the pivot view is not offered in that mode.
        /// </summary>
        public virtual async System.Threading.Tasks.Task refreshData()
        {
            try
            {
                if (ViewModel.SearchVO.ShowInstitutionWithoutSales && ViewModel.ViewMode != GridCTRLView.Grid)
                {
                    ViewModel.ViewMode = GridCTRLView.Grid;
                    changeViewTo(ViewModel.ViewMode);
                }
                await ViewModel.Search();
                AssignDataSource(ViewModel.Data);
                RowCount = grdSalesData.RowCount;
				applyGridConfig();
                // Activating the last row gives SelectedInstitution and the single-row actions a
                // target right after a search.
                var lRows = grdSalesData.Rows;
				if (lRows.Count > 0)
					grdSalesData.ActiveRow = lRows[lRows.Count - 1];
                // For example, a search returning no rows while in pivot mode sets ViewMode to
                // Grid and leaves the control disabled.
                if (RowCount == 0 || ViewModel.SearchVO.ShowInstitutionWithoutSales)
                    ViewModel.ViewMode = GridCTRLView.Grid;
                Enabled = RowCount > 0;
                changeViewTo(ViewModel.ViewMode);
                GridCounterCTRL1.RefreshLabels();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Per-cell colour callback for ColoredColumns: -3.5 gives OrangeRed, while 0, null, DBNull
        /// or a value that cannot be converted to decimal give Color.Empty, meaning no colour.
        /// </summary>
        private static Color NegativeValueColor(object value)
        {
            if (value == null || value is DBNull)
                return Color.Empty;
            try
            {
                return Convert.ToDecimal(value) < 0m ? Color.OrangeRed : Color.Empty;
            }
            catch
            {
                return Color.Empty;
            }
        }

        /// <summary>
        /// Shows the view model's pivoted table in the ordinary grid, not in the WPF pivot, and
        /// always ends in Grid view. Export is offered only when rows exist and the user has the
        /// export role.
        /// </summary>
        public virtual void refreshPivotedData()
        {
            try
            {
                grdSalesData.ClearSummaries();
                AssignDataSource(ViewModel.GetPivotTable());
                grdSalesData.SetColumnVisible("ID_0600", false);
                grdSalesData.SetColumnVisible("SUKL_0600_PRODUCT", false);
                grdSalesData.SetColumnVisible("ID_0601", false);
                grdSalesData.SetColumnVisible("DISTR_ID", false);
                // Prefers NAME_5010, falls back to DISTR_NAME, and yields null when neither column
                // exists.
                var distrColumn = grdSalesData.ColumnExists("NAME_5010") ? "NAME_5010"
                                        : grdSalesData.ColumnExists("DISTR_NAME") ? "DISTR_NAME" : null;
                if (distrColumn != null)
                {
                    // The distributor column is shown only when DistributorGrouping is non-zero.
                    grdSalesData.SetColumnVisible(distrColumn, ViewModel.SearchVO.DistributorGrouping != 0);
                    grdSalesData.SetColumnCaption(distrColumn, LocalizeKey("txtDistributor", "Distributor"));
                }
                grdSalesData.SetColumnCaption("NAME_0600", LocalizeKey("product_name", "Product"));
                grdSalesData.SetColumnCaption("NAME_0601", LocalizeKey("brand_name", "Brand"));
                // With a distributor column the order is distributor 1, NAME_0601 2, NAME_0600 3;
                // without one, NAME_0601 takes 1 and NAME_0600 takes 2.
                var position = 1;
                if (distrColumn != null)
                    grdSalesData.SetColumnPosition(distrColumn, position++);
                grdSalesData.SetColumnPosition("NAME_0601", position++);
                grdSalesData.SetColumnPosition("NAME_0600", position++);
                grdSalesData.SetColumnWidth("NAME_0600", 300);
                grdSalesData.SetColumnWidth("NAME_0601", 150);
                // Price results get two decimals and anything else gets whole numbers, applied to
                // every value column.
                var format = ViewModel.SearchVO.CountOrPrice == "Price" ? "0.00" : "0";
                foreach (var column in PivotValueColumns(PivotTextColumns))
                    grdSalesData.SetColumnFormat(column, format);
                RowCount = grdSalesData.RowCount;
                Enabled = RowCount > 0;
                changeViewTo(GridCTRLView.Grid);
                SetToolVisible("ExcelExport", Enabled && AppSession.Instance.IsUserInRole(SectionType.SalesData, ActionType.ExportToExcel));
                GridCounterCTRL1.RefreshLabels();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Returns the mapping names of all grid columns not in the given label list, in grid
        /// column order.
        /// </summary>
        private List<string> PivotValueColumns(string[] textColumns)
        {
            return grdSalesData.Columns.Select(c => c.MappingName)
                .Where(key => !textColumns.Contains(key))
                .ToList();
        }

        /// <summary>
        /// True when at least one of the four columns exists and is visible; a missing column
        /// yields null, which does not equal false and so does not count. Gates the pivot button in
        /// grid view.
        /// </summary>
        private bool ValidSummaryDataLoaded()
        {
            var summaryColumns = new[] { "VOLUME_5000", "COUNT_5000", "DISTRIBUTOR_VOLUME_5000", "PIECESINPKG_0600" };
            return summaryColumns.Any(col => grdSalesData.GetColumn(col)?.IsHidden == false);
        }

        /// <summary>
        /// The discount field's Hidden flag is synced with ShowDiscount before the configuration is
        /// applied. Org unit columns are forced visible after the configuration, so they override
        /// it, and summaries and formats follow on top of the applied layout.
        /// </summary>
        public virtual void applyGridConfig()
        {
            var discountField = ViewModel.Config.Fields.FirstOrDefault(f => f.Key == "DISCOUNT_5000");
            if (discountField != null)
                discountField.Hidden = !ViewModel.SearchVO.ShowDiscount;
            SfGridConfig.ApplyConfig(grdSalesData, ViewModel.Config);
            if (ViewModel.SearchVO.SelectedOrgUnit != null)
            {
                // Columns whose mapping name matches a child org unit's display name, compared
                // upper-cased, are shown and tinted light yellow.
                var childOrgs = new OrgUnitBO(new OrgUnitVO(ViewModel.SearchVO.SelectedOrgUnit.Value)).getChildOrgUnits(false).Cast<OrgUnitVO>();
                var names = childOrgs.Select(org => org.DisplayName.ToUpper()).ToList();
                foreach (var column in grdSalesData.Columns.Select(c => c.MappingName).Where(k => names.Contains(k.ToUpper())).ToList())
                {
                    grdSalesData.SetColumnVisible(column, true);
                    grdSalesData.SetColumnBackColor(column, Color.LightYellow);
                }
            }
            DisplaySummaries();
            // Grouping is enabled only when the applied configuration produced group descriptions,
            // and the group drop area follows that flag.
            cfgToolbar.GrouppingEnabled = grdSalesData.Grid.GroupColumnDescriptions.Count > 0;
            cfgToolbar.FilteringEnabled = true;
            grdSalesData.AllowFiltering = true;
            grdSalesData.ShowGroupDropArea = cfgToolbar.GrouppingEnabled;
            // The column names are copied to a list before the loop. NAME_0680 becomes an HTML
            // link column and sets _g2nLinks. Counts get n0, plan performance gets p0, and percent
            // columns get p2. G2N columns, meaning a TOSTATE_ prefix or a field in G2NTypesGroup,
            // get n2 and a sum summary, and double columns get n2 only.
            foreach (var key in grdSalesData.Columns.Select(c => c.MappingName).ToList())
            {
                switch (key)
                {
                    case "NAME_0680":
                        grdSalesData.SetColumnHtmlLinks(key);
                        _g2nLinks = true;
                        break;
                    case "COUNT_5000":
                    case "AMOUNT_0603":
					case "PIECESINPKG_0600":
                    case "MonthlyPackages":
                        grdSalesData.SetColumnFormat(key, "n0");
                        break;
                    case "PlanVolumePerformance":
                        grdSalesData.SetColumnFormat(key, "p0");
                        break;
                    default:
                        if (SalesDataViewModel.PercentColumns.Contains(key))
                        {
                            grdSalesData.SetColumnFormat(key, "p2");
                            break;
                        }
                        var field = ViewModel.Config.Fields.FirstOrDefault(f => f.Key == key);
                        var isG2N = key.StartsWith("TOSTATE_") || field?.Group.Key == "G2NTypesGroup";
                        if (isG2N || SalesDataViewModel.DoubleColumns.Contains(key))
                            grdSalesData.SetColumnFormat(key, "n2");
                        if (isG2N)
                            CreateSummary(key, "n2");
                        break;
                }
            }
            foreach (var column in ColoredColumns)
                grdSalesData.SetColumnBackColor(column, NegativeValueColor);
        }

        /// <summary>
        /// Opens the gross-to-net detail form for an existing discount whose id is the link
        /// reference; an empty reference does nothing, and text that is not a Guid makes the Guid
        /// constructor throw.
        /// </summary>
        private void g2nColumn_LinkClicked(object sender, SfGridLinkEventArgs e)
        {
            if (string.IsNullOrEmpty(e.LinkRef))
                return;
            var discount = new G2NDiscountBO(new G2NDiscountVO(new System.Guid(e.LinkRef))) { RequestedNew = false };
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.GrossToNetDetail, discount);
        }

        /// <summary>
        /// Columns absent from the current result are skipped, so the fixed lists can be used with
        /// any result shape; the format is upper-cased, so n2 becomes N2.
        /// </summary>
        private void CreateSummary(string column, string format)
        {
            if (grdSalesData.ColumnExists(column))
                grdSalesData.AddSummary(column, SfGridSummaryKind.Sum, format.ToUpperInvariant(), true);
        }

        private void DisplaySummaries()
        {
            // Existing summaries are cleared first, so each call starts from this list; the G2N
            // summaries from applyGridConfig are added after it.
            grdSalesData.ClearSummaries();

            CreateSummary("COUNT_5000", "n0");
            CreateSummary("VOLUME_5000", "n2");
            CreateSummary("DISTRIBUTOR_VOLUME_5000", "n2");
            CreateSummary("DISCOUNT_5000", "n2");
            CreateSummary("AMOUNT_0603", "n0");
            CreateSummary("COST_0603", "n2");
            CreateSummary("TO_SD_DISCOUNT", "n2");
            CreateSummary("TO_TOTALDISCOUNT", "n2");
            CreateSummary("TO_TOTALVOLUME", "n2");
            CreateSummary("TO_APPLIED1", "n2");
            CreateSummary("TO_APPLIED2", "n2");
            CreateSummary("PIECESINPKG_0600", "n0");
            CreateSummary("MonthlyPackages", "n0");
            CreateSummary("CurrentPriceVolume", "n2");
            CreateSummary("GM_MTP_net", "n2");
            CreateSummary("CostPrice", "n2");
            CreateSummary("CostPriceValue", "n2");
            CreateSummary("CustomPriceValue", "n2");
            CreateSummary("CostPriceValueDynamic", "n2");
        }

        /// <summary>
        /// Makes the pivot customization load only on the first switch to pivot view.
        /// </summary>
        private bool _firstPivotShow = true;
        /// <summary>
        /// A pivot request falls back to grid when the pivot is disabled. Grid view offers the
        /// pivot button only when a summary column is visible, the pivot is enabled and
        /// institutions without sales are not shown. Pivot view prepares the pivot data before
        /// making the host visible, and offers the online OLAP toggle only when an OLAP source is
        /// set and the user has that role.
        /// </summary>
        private void changeViewTo(GridCTRLView view)
        {
            if (view == GridCTRLView.PivotTable && !ViewModel.PivotEnabled)
                view = GridCTRLView.Grid;
            ViewModel.ViewMode = view;
            switch (view)
            {
                case GridCTRLView.Grid:
                    pnlGrid.Visible = true;
                    pivotContainer.Visible = false;
                    SetToolVisible("TableView", false);
                    SetToolVisible("PivotTableView", ValidSummaryDataLoaded() && ViewModel.PivotEnabled && !ViewModel.SearchVO.ShowInstitutionWithoutSales);
                    UpdateExportTools();
                    cfgToolbar.GrouppingVisible = true;
                    cfgToolbar.FilteringVisible = false;
                    SetToolVisible("pivotOnline", false);
                    break;
                case GridCTRLView.PivotTable:
                    pnlGrid.Visible = false;
                    ViewModel.EnsurePivotTablePrepared();
                    pivotContainer.Visible = true;
                    SetToolVisible("TableView", true);
                    SetToolVisible("pivotOnline", !string.IsNullOrWhiteSpace(ViewModel.ModuleSetting.OlapSource) && AppSession.Instance.IsUserInRole(SectionType.SalesData, ActionType.OnlineOlap));
                    SetToolVisible("PivotTableView", false);
					UpdateExportTools();
                    cfgToolbar.GrouppingVisible = false;
                    cfgToolbar.FilteringVisible = false;
                    if (_firstPivotShow)
                    {
                        _firstPivotShow = false;
                        // Loads the customization for the current configuration once, with the
                        // flag passed as false.
                        ViewModel.LoadPivotTableCustomization(this, new SelectedConfigChangedEventArgs(ViewModel.Config, false));
                    }
                    break;
            }
        }

        /// <summary>
        /// Dispatches toolbar clicks by item key. Export tries, in order: the pivot export with all
        /// non-hidden configured fields, the time-development export for an InstitutionGridCTRL, a
        /// chosen template whose id is not Guid.Empty, and finally the plain grid export.
        /// </summary>
        private void Toolbars_ToolClick(object sender, ToolbarItemEventArgs e)
        {
            switch (e.Key)
            {
                case "TableView":
                    changeViewTo(GridCTRLView.Grid);
                    break;
                case "PivotTableView":
                    changeViewTo(GridCTRLView.PivotTable);
                    break;
                case "ExcelExport":
                    if (ViewModel.ViewMode == GridCTRLView.PivotTable)
                    {
                        ((PivotTable)pivotContainer.Child).ExportToExcel(
                            ViewModel.Config.Fields.Where(x => !x.Hidden).Select(x => x.Key).ToList());
                        return;
                    }
                    else if (this is InstitutionGridCTRL && ((InstitutionGridCTRL)this).TimeDevelopment)
                    {
                        try
                        {
                            ExportTimeDevelopmentToExcel();
                        }
                        catch (Exception exc)
                        {
                            AppSession.showErrorMessage(exc);
                        }
                    }
                    else if (_printTemplateCombo?.SelectedValue is Guid templateId && templateId != Guid.Empty)
                    {
                        ViewModel.ExportToTemplate(templateId);
                    }
                    else
                    {
                        grdSalesData.ExportToExcel();
                    }
                    break;
                case "TG_Editor":
                    AddInstitutionsToTG();
                    break;
                case "pivotOnline":
                    // The toggle's checked state is copied to the view model.
                    ViewModel.ShowOnlineOlap = e.Item.IsChecked;
                    break;
                case "tbData_ShowDetail":
                    showObjectDetails();
                    break;
                case "tbData_ShowDynFieldsInst":
                    showObjectDynFields();
                    break;
                case "tbData_PlanActivity":
                    planActivity();
                    break;
                case "tbData_NewContactReport":
                    newContactReport();
                    break;
                case "tbData_UpdateRequest":
                    showUpdateRequest();
                    break;
                case "tbData_MultiProfile":
                    showMultiProfileEdit();
                    break;
                case "tbData_TM":
                    showTerritoryManagement();
                    break;
                case "tbData_TMDetail":
                    ShowTMDetail();
                    break;
                case "tbData_ShowPersonDetail":
                    ShowPersonDetails();
                    break;
                case "tbData_ShowDynFieldsPers":
                    ShowPersonDynFields();
                    break;
            }
        }

        /// <summary>
        /// The institution group appears only when the view model asks for it, and the target group
        /// and TM detail buttons only with their roles, so later SetToolVisible calls on those keys
        /// may have no effect. Person buttons start disabled until a person is selected. The
        /// template combo and export button are created together, and only when export is enabled
        /// system-wide and allowed for the user; otherwise _printTemplateCombo stays null.
        /// </summary>
        private void InitializeToolbars()
        {
            var tbarData = Toolbars.AddGroup("SalesDataGrid", LocalizeKey("SalesDataGrid", "Sales Data Toolbar"), 0, 0);
            tbarData.AddButton("TableView",
                                LocalizeKey("toolGridView", "Grid"),
                                "Table.png", ToolbarDisplay.ImageAndText);
            tbarData.AddButton("PivotTableView",
                                LocalizeKey("txtPivotTable", "Pivot table"),
                                "pivot_table.png", ToolbarDisplay.ImageAndText);

			tbarData.AddToggle("pivotOnline",
				LocalizeKey("pivotOnline", "Online OLAP"), null, ToolbarDisplay.ImageAndText);

			if (ViewModel.ShowInstitutionDetailToolbars)
            {
                var tbarInstitution = Toolbars.AddGroup("tbarInstitution", LocalizeKey("tbarInstitution", "Institution"),
                                                0, 1);
                AddButton(tbarInstitution, "tbData_ShowDetail", "Show detail...", "Institution.png");
                AddButton(tbarInstitution, "tbData_ShowDynFieldsInst", "Institution Profile", "Institution_profil.png");
                AddButton(tbarInstitution, "tbData_PlanActivity", "Plan Activity", "Visit_new.png");
                AddButton(tbarInstitution, "tbData_NewContactReport", "Contact Report", "ContactReport.png");
                AddButton(tbarInstitution, "tbData_MultiProfile", "Multi-Profiles", "Profil_multi.png");
                AddButton(tbarInstitution, "tbData_UpdateRequest", "Request Update", "Institution_updateRequest.png");
                if (AppSession.Instance.IsUserInRole(SectionType.InstitutionBaseMapTop, ActionType.View))
                    AddButton(tbarInstitution, "TG_Editor", LocalizeKey("tbKPD_MarkAsTop1", "Target group editor"), "TargetGroup.png");
				if (AppSession.Instance.IsUserInRole(SectionType.TerritoryManagement, ActionType.Edit))
					AddButton(tbarInstitution, "tbData_TMDetail", "TM Detail", "TM_detail.png");
            }

			if (ViewModel.ModuleSetting.ShowPersonDetail)
			{
				var tbarPerson = Toolbars.AddGroup("tbarPerson", LocalizeKey("tbarPerson", "Person"),
												0, 2);
				AddButton(tbarPerson, "tbData_ShowPersonDetail", "Show person detail...", "User.png").IsEnabled = false;
				AddButton(tbarPerson, "tbData_ShowDynFieldsPers", "Person Profile", "User_profil.png").IsEnabled = false;
			}

			if (AppSession.Instance.SystemInfo.Values.EnableExport && AppSession.Instance.IsUserInRole(SectionType.SalesData, ActionType.ExportToExcel))
			{
				_printTemplateCombo = tbarData.AddCombo("tbData_cmbPrintTemplate", 150);
				tbarData.AddButton("ExcelExport",
									LocalizeKey("tbData_Export", "Export"),
									"Export.png", ToolbarDisplay.ImageAndText);
			}

			// Column configuration toolbar for the sales data configuration key, bound to the
			// grid.
			cfgToolbar = new WpfColumnConfigToolbar(
                Toolbars, SearchConfigVO.ConfigKey.SalesData, true, true, grdSalesData, 1, 0, null);

            var tbarFilter = Toolbars.AddGroup("tbarFilter", LocalizeKey("tbarFilter", "Filter"), 1, 1);
            _filterToolbar = new WpfUserFilterToolbar(tbarFilter, FilterType.UserFilterSalesData);
        }

        /// <summary>
        /// Keys that were never created are ignored, so callers need not repeat the role and
        /// setting checks from InitializeToolbars.
        /// </summary>
        protected void SetToolVisible(string key, bool visible)
        {
            var item = Toolbars.Item(key);
            if (item != null)
                item.IsVisible = visible;
        }

        /// <summary>
        /// The caption is looked up in shared strings by the button key, with the given text as the
        /// default.
        /// </summary>
        private static ToolbarItem AddButton(ToolbarGroup toolbar, string key, string caption, string image)
        {
            return toolbar.AddButton(key, SharedStringsHelper.Text(key, caption), image, ToolbarDisplay.ImageAndText);
        }

        protected WpfColumnConfigToolbar cfgToolbar;
        protected bool _brandsGrouping;
        protected WpfUserFilterToolbar _filterToolbar;
        /// <summary>
        /// Set when the NAME_0680 link column is configured in applyGridConfig.
        /// </summary>
        protected bool _g2nLinks;
        private SalesDataViewModel _viewModel;
        private System.Windows.Forms.Integration.ElementHost pivotContainer;
        private ToolbarItem _printTemplateCombo;

        /// <summary>
        /// Returns early when the export button does not exist, which also means the combo was not
        /// created, since both are added together. The combo is shown only when data is loaded and
        /// it holds at least one template.
        /// </summary>
        private void UpdateExportTools()
        {
            if (Toolbars.Item("ExcelExport") == null)
                return;

            SetToolVisible("ExcelExport", ViewModel.Data != null);
            _printTemplateCombo.IsVisible = ViewModel.Data != null && _printTemplateCombo.ComboItems.Count > 0;
        }

        /// <summary>
        /// Replaces all template entries and selects the first one; does nothing when the combo was
        /// not created.
        /// </summary>
        protected void SetPrintTemplates(IEnumerable<ToolbarComboItem> templates)
        {
            if (_printTemplateCombo == null)
                return;

            _printTemplateCombo.ComboItems.Clear();
            foreach (var item in templates)
                _printTemplateCombo.ComboItems.Add(item);
            _printTemplateCombo.SelectedComboItem = _printTemplateCombo.ComboItems.FirstOrDefault();
        }

        public void HideFilterToolbar()
        {
            var group = Toolbars.Group("tbarFilter");
            if (group != null)
                group.IsVisible = false;
        }

        /// <summary>
        /// Has no effect when the target group button was not created.
        /// </summary>
        public void hideTGEditor()
        {
            SetToolVisible("TG_Editor", false);
        }

        private void showObjectDetails()
        {
            if (SelectedInstitution != null)
            {
                // The current search settings are passed along with the institution.
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, SelectedInstitution, ViewModel.SearchVO);
            }
        }

        private void showObjectDynFields()
        {
            if (SelectedInstitution != null)
            {
                // Stored first because each read of SelectedInstitution creates a new object; the
                // loaded instance is the one passed to the form.
                var lInst = SelectedInstitution;
                lInst.ensureLoaded();
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, lInst);
            }
        }
		private void ShowPersonDetails()
		{
			if (SelectedPerson != null)
			{
				GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, SelectedPerson);
			}
		}

		private void ShowPersonDynFields()
		{
			var lPerson = SelectedPerson;
			if (lPerson != null)
			{
				lPerson.ensureLoaded(false, false, false);
				GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, lPerson);
			}
		}

		private void planActivity()
        {
            try
            {
                // Works on all selected institutions and shows an error box when none can be
                // resolved.
                if (SelectedInstitutions.Count == 0)
                {
                    AppMessageBox.Show(Strings.msgSelInstFromList, Strings.Problem_lblCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlanEventMultiFRM, SelectedInstitutions);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void newContactReport()
        {
            try
            {
                // Uses only the active row, not the multi-selection.
                if (SelectedInstitution == null)
                {
                    AppMessageBox.Show(Strings.msgSelInstFromList, Strings.capError);
                    return;
                }
                var selectedInstitution = SelectedInstitution;
                selectedInstitution.ensureLoaded();
                Cursor = Cursors.WaitCursor;

                // The current schedule is cast to ScheduleGUIO; the planner question is asked only
                // when an activity was created.
                var created = ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).createNewActivityForFirstOpenDay(selectedInstitution, true);
                Cursor = Cursors.Default;
                if (!created)
                    return;

                if (AppMessageBox.Show(Strings.msgShowPlanner, Strings.capQuestion, MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlannerFRM);
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens the update request type selector for the selected institutions.
        /// </summary>
        private void showUpdateRequest()
        {
            var institutions = SelectedInstitutions;
            // Returns without a message when no institution is selected.
            if (institutions.Count == 0)
                return;
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.UpdateRequestTypeSelectorFRM, institutions);
        }

        private void showTerritoryManagement()
        {
            // Opens without any selection.
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TeritoryManagementFRM);
        }

        private void ShowTMDetail()
        {
            if (SelectedInstitution != null)
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TMDetailFRM, SelectedInstitution.Values);
        }

        private void showMultiProfileEdit()
        {
            try
            {
                // The threshold counts selected grid rows, not distinct institutions.
                if (grdSalesData.SelectedRowCount > 300)
                {
                    var result = AppMessageBox.Show(string.Format(LocalizeKey("msgTooManyProfiles",
                        "You have requested to edit {0} records. Handling such a large amount of data can take some time. Are you sure you want to continue?"),
                        grdSalesData.SelectedRowCount), "Warning", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning);

                    if (result.Equals(DialogResult.No))
                        return;
                }
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
                var profilesVOArray = new ValueObjectList();
                // Each institution is loaded and its Values are collected, and the list is handed
                // to ProfilesManager before it is shown.
                foreach (var item in SelectedInstitutions)
                {
                    item.ensureLoaded();
                    profilesVOArray.Add(item.Values);
                }
                ProfilesManager.Instance.InstitutionsProfiles.Add(profilesVOArray);
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
                ProfilesManager.Instance.Show(false, new InstitutionVO());
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Raised right after the target group editor is requested, whatever happens in that form.
        /// </summary>
        public event EventHandler TopClientsChanged;

        private void AddInstitutionsToTG()
        {
            _MarkTopClientsDL.NewToken();
            var lInst = new ArrayList(SelectedInstitutions);
            // The current data owner user is the only user passed to the editor.
            var lUsers = new List<UserVO> { AppSession.Instance.DataOwnerUser.Values };

            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.MarkTopClientsFRM, _MarkTopClientsDL.Token, lInst, lUsers);
            if (TopClientsChanged != null)
                TopClientsChanged(this, new EventArgs());
        }

        /// <summary>
        /// Selected rows are turned into institutions with duplicates removed by Id; with no
        /// selected rows the active row is used instead. For example, three selected rows of which
        /// two belong to one institution give two entries; an empty list means nothing usable was
        /// selected.
        /// </summary>
        protected List<InstitutionBO> SelectedInstitutions
        {
            get
            {
                var lInstitutions = new List<InstitutionBO>();
                foreach (var lRow in grdSalesData.SelectedRows)
                {
                    var bo = getInstitutionFromRow(lRow);
                    if (bo != null && !lInstitutions.Exists(i => i.Values.Id == bo.Values.Id))
                        lInstitutions.Add(bo);
                }
                if (grdSalesData.SelectedRowCount == 0 && grdSalesData.ActiveRow != null)
                {
                    var bo = getInstitutionFromRow(grdSalesData.ActiveRow);
                    if (bo != null && !lInstitutions.Exists(i => i.Values.Id == bo.Values.Id))
                        lInstitutions.Add(bo);
                }
                return lInstitutions;
            }
        }

        /// <summary>
        /// Returns null when the row is null, the INSTITUTION_ID column is missing, or a print name
        /// column is present and holds an empty string; a DBNull value is not a string and does not
        /// block the row. Any exception, such as unparsable id text, also returns null.
        /// </summary>
        protected InstitutionBO getInstitutionFromRow(object pRow)
        {
            try
            {
                if (pRow == null || !grdSalesData.ColumnExists("INSTITUTION_ID"))
                    return null;
                if (grdSalesData.ColumnExists("PRINTNAME_0012") &&
                            (grdSalesData.GetCellValue(pRow, "PRINTNAME_0012") as string) == "")
                    return null;
                if (grdSalesData.ColumnExists("INSTITUTION_PRINTNAME") &&
                            (grdSalesData.GetCellValue(pRow, "INSTITUTION_PRINTNAME") as string) == "")
                    return null;
                return new InstitutionBO(
                    (System.Guid)new System.ComponentModel.GuidConverter().ConvertFromString(
                        grdSalesData.GetCellText(pRow, "INSTITUTION_ID"))
                    );
            }
            catch
            {
                return null;
            }
        }

        public void AllowExport(bool allow)
        {
            // Allowing export still requires the export role.
            var visible = allow && AppSession.Instance.IsUserInRole(SectionType.SalesData, ActionType.ExportToExcel);
            SetToolVisible("ExcelExport", visible);
        }

        /// <summary>
        /// Count results are exported as they are. Otherwise value columns are switched to currency
        /// format for the export and then set back to "0.00", the format refreshPivotedData gives
        /// price results.
        /// </summary>
        private void ExportTimeDevelopmentToExcel()
        {
            if (ViewModel.SearchVO.CountOrPrice == "Count")
            {
                grdSalesData.ExportToExcel();
                return;
            }

            var pivotColumns = PivotValueColumns(PivotExportTextColumns);
            foreach (var column in pivotColumns)
                grdSalesData.SetColumnFormat(column, "C");
            grdSalesData.ExportToExcel();
            foreach (var column in pivotColumns)
                grdSalesData.SetColumnFormat(column, "0.00");
        }

        protected void HideConfigToolbar()
        {
            cfgToolbar.Group.IsVisible = false;
        }

        /// <summary>
        /// Subscribes the handler and immediately replays the current configuration, if any, so a
        /// late subscriber starts in step with the toolbar.
        /// </summary>
        public void RegistrerSelectedConfigChangedHandler(EventHandler<SelectedConfigChangedEventArgs> handler)
        {
            cfgToolbar.SelectedConfigChanged += handler;
            if (cfgToolbar.CurrentConfig != null)
                handler(this, new SelectedConfigChangedEventArgs(cfgToolbar.CurrentConfig, false));
        }

        /// <summary>
        /// Returns the Values of the active row's institution, or null when there is none.
        /// </summary>
        public object ObjectSelectorValue
        {
            get
            {
                if (SelectedInstitution == null)
                    return null;
                return SelectedInstitution.Values;
            }
        }
    }
}
