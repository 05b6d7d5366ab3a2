/*
 * Main sales data grid. It extends BaseGridCTRL with an optional contract toolbar, an optional
 * transfer-order toolbar, a print-template combo, a double click that opens the institution
 * detail, dragging selected institutions as planned visits, and in-place updates of dynamic-field
 * columns. When the transfer-order toolbar asks for a state shift, the handler builds a
 * TOtemplateInstanceBO from the grid: the active row's institution, quantities summed per product
 * over the selected rows of that institution, the distributor's parent, and a date range taken
 * from the search. It then hands this object to the session's state machine. refreshData activates
 * the first row, and applyGridConfig relabels and sorts the period column according to the period
 * grouping.
 */
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using dalnetix.Client.Win.Base.Services;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Client.Win.App.Objects;
using Syncfusion.UI.Xaml.Grid;
using System;
using static TelsaVio.Client.Win.Base.Services.UserFilterToolbar;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;

namespace TelsaVio.Client.Win.App.Controls.SalesData.Grid
{
    public class MainGridCTRL : BaseGridCTRL
    {
        #region components
        private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Created only when the user has contract rights; null otherwise.
        /// </summary>
        private WpfContractToolbar _contractToolbar;
        /// <summary>
        /// Created only when the module setting allows creating transfer orders; null otherwise.
        /// </summary>
        private WpfStateMachineToolbar _transferOrderToolbar;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new SalesDataUserFilter CurrentFilter
        {
            // A direct cast, so a filter of another type held by _filterToolbar throws
            // InvalidCastException here.
            get { return (SalesDataUserFilter)_filterToolbar.CurrentFilter; }
            set
            {
                // In design mode the assignment is dropped and the toolbar keeps its filter.
                if (IsDesignMode) return;
                _filterToolbar.CurrentFilter = value; 
            }
        }

        #region ctor
        public MainGridCTRL()
            : base()
        {
            InitializeComponent();
            
        }
        #endregion

        #region Protected methods
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            // The base setup runs even in design mode; only the toolbar and right-dependent work
            // below is skipped.
            if (IsDesignMode) return;

            // Print templates are loaded only when the toolbar collection defines the template
            // combo.
            if (Toolbars.Item("tbData_cmbPrintTemplate") != null)
            {
                LoadPrintTemplates();
            }
            if (AppSession.Instance.HasRightsForContracts())
            {
                _contractToolbar = new WpfContractToolbar(Toolbars, this, welvolor.dalnetix.Client.Win.App.Controls.ContractToolbar.ContractToolbarType.All, false, new List<string>(), 0, 1);
                // CTLR zatial nie je v SalesData
                _contractToolbar.Group.IsHiddenByUser = true;
            }

            if(AppSession.Instance.GetModuleSetting<SalesDataModuleSetting>().CanCreateTransferOrder)
            {
                _transferOrderToolbar = new WpfStateMachineToolbar(SectionType.TransferOrders, Toolbars);
                _transferOrderToolbar.RefreshAsync(null, null, null, null, null);
                // Every state shift chosen on this toolbar goes through
                // _transferOrderToolbar_StateShiftRequested.
                _transferOrderToolbar.StateShiftRequested += _transferOrderToolbar_StateShiftRequested;
            }

            // Saved toolbar positions are reloaded only when at least one optional toolbar was
            // added, keyed by the runtime type name.
            if(_contractToolbar != null || _transferOrderToolbar != null) Toolbars.LoadPositions(GetType().Name, true);
        }

        private void _transferOrderToolbar_StateShiftRequested(object sender, StateShiftRequestedEventArgs e)
        {
            InstitutionVO institution = null;
            Dictionary<ProductVO, int> prefilledValues = null;
            DistributorVO parentDistributor = null;
            // Stays Guid.Empty when there is no active row or no INSTITUTION_ID column. In that
            // case the loop below only counts selected rows whose INSTITUTION_ID is itself
            // Guid.Empty.
            Guid instId = Guid.Empty;

            if(ViewModel.Data != null)
            {
                // Filter the selected rows
                DataView dv = new DataView(ViewModel.Data);
                if ((grdSalesData.ActiveRow != null) && grdSalesData.ColumnExists("INSTITUTION_ID"))
                {
                    instId = (Guid)grdSalesData.GetCellValue(grdSalesData.ActiveRow, "INSTITUTION_ID");
                    if (instId != Guid.Empty)
                    {
                        institution = new InstitutionVO(instId);
                        new InstitutionBO(institution).ensureLoaded();
                        dv.RowFilter = string.Format("INSTITUTION_ID = '{0}'", instId);
                    }
                }

                // dv.Table is the underlying DataTable, so this column check does not depend on
                // the row filter set above.
                if (dv.Table.Columns.Contains("COUNT_5000") && dv.Table.Columns.Contains("ID_0600"))
                {
                    prefilledValues = new Dictionary<ProductVO, int>();
                    foreach (var item in grdSalesData.SelectedRows)
                    {
                        // Only selected rows that belong to the active row's institution add to
                        // the prefill.
                        if ((Guid)grdSalesData.GetCellValue(item, "INSTITUTION_ID") == instId)
                        {
                            // get quantity
                            int val = 0;
                            object ocount = grdSalesData.GetCellValue(item, "COUNT_5000");
                            // A DBNull count adds 0. Otherwise the cell is unboxed as long, so the
                            // column must hold Int64 values.
                            if (!(ocount is DBNull)) val = Convert.ToInt32((long)ocount);

                            //get product
                            Guid prodId = (Guid)grdSalesData.GetCellValue(item, "ID_0600");
                            ProductVO product = ProductSL.Instance.getItemById(prodId);

                            // Add new key/value pair
                            if (prefilledValues.ContainsKey(product))
                            {
                                prefilledValues[product] += val;
                            }
                            else
                            {
                                prefilledValues.Add(product, val);
                            }
                        }
                    }
                }

                // Distributor prefill
                if ((grdSalesData.ActiveRow != null) && grdSalesData.ColumnExists("NAME_5010"))
                {
                    // The "as" cast yields null for DBNull or non-string cells, which skips the
                    // distributor prefill.
                    var distName = grdSalesData.GetCellValue(grdSalesData.ActiveRow, "NAME_5010") as string;
                    if (!string.IsNullOrEmpty(distName))
                    {
                        // The distributor is matched by display name, and the first match wins.
                        parentDistributor = welvolor.dalnetix.Core.Objects.StaticLists.DistributorSL.Instance.List.FirstOrDefault(p => p.Name == distName);
                        // Use the parent of the wholesaler as default value
                        if (parentDistributor?.Parent != null) parentDistributor = parentDistributor.Parent;
                    }
                }
            }

            TOtemplateInstanceBO instance = new TOtemplateInstanceBO();
            instance.PrefillInstitution = institution;
            instance.PrefillValues = prefilledValues;
            instance.PrefillDistributor = parentDistributor;
            // A date range takes precedence over selected periods. {0:d} is the short date pattern
            // of the current culture, giving text such as "1/1/2024 - 3/31/2024".
            if (ViewModel.SearchVO.IsRange)
            {
                instance.PrefillExternalId = string.Format("{0:d} - {1:d}", ViewModel.SearchVO.DateFrom, ViewModel.SearchVO.DateTo);
            }
            else if (ViewModel.SearchVO.SelectedPeriods.Any())
            {
                // The range spans from the earliest start to the latest end of the selected
                // periods known to PeriodBO.
                var per = PeriodBO.listPeriods().Where(p => ViewModel.SearchVO.SelectedPeriods.Contains(p.Id)).ToList();
                var dateMin = per.Min(p => p.DateFrom);
                var dateMax = per.Max(p => p.DateTo);
                instance.PrefillExternalId = string.Format("{0:d} - {1:d}", dateMin, dateMax);
            }

            // Any of institution, values or distributor may still be null here when the grid had
            // no data or no matching columns.
            AppSession.Instance.StateMachine.ExecuteStateShift(instance, e.Shift);
        }

        /// <summary>
        /// Each call adds another subscription, so calling it twice makes every handler run twice
        /// per event.
        /// </summary>
        public void RegisterFilterEvents(EventHandler filterChangedHandler, EventHandler<UserFilterToolbar.SaveRequestEventArgs> filterSaveHandler)
        {
            _filterToolbar.OnFilterChangedMessageHandler += filterChangedHandler;
            _filterToolbar.OnSaveRequestMessageHandler += filterSaveHandler;
        }
        #endregion

        protected override void Dispose( bool disposing )
        {
            if( disposing ) // Clean up any resources being used.
            {
                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // grdSalesData
            // 
            this.grdSalesData.Size = new System.Drawing.Size(672, 187);
            this.grdSalesData.SelectionDrag += new CancelEventHandler(grdSalesData_SelectionDrag);
            this.grdSalesData.DoubleClickRow += new EventHandler<SfGridRowEventArgs>(grdSalesData_DoubleClickRow);
            // 
            // MainGridCTRL
            // 
            this.Name = "MainGridCTRL";
            this.ResumeLayout(false);

        }
        #endregion

        public override async System.Threading.Tasks.Task refreshData()
        {
            // Grouping on the config toolbar is turned off before each refresh of this grid.
            cfgToolbar.GrouppingEnabled = false;
            _brandsGrouping = ViewModel.SearchVO.GroupByForm == Dalnetix.Common.Service.Contract.Dto.SalesData.SalesDataFormType.Brand;
            await base.refreshData();

            //Set first active row
            var rows = grdSalesData.Rows;

            // With no rows, no active row is set, and the previous ActiveRow is left as it is.
            if (rows.Count > 0)
            {
                grdSalesData.ActiveRow = rows[0];
            }
        }

        public override void applyGridConfig()
        {
            base.applyGridConfig();

            GridColumn periodColumn = grdSalesData.GetColumn("NAME_3800");
            if (periodColumn != null)
            {
                // Period groupings not listed here keep the header text the column already has.
                periodColumn.HeaderText = ViewModel.SearchVO.GroupPeriod switch
                {
                    Dalnetix.Common.Service.Contract.Dto.SalesData.SalesPeriodType.Week => LocalizeKey("week", "Week"),
                    Dalnetix.Common.Service.Contract.Dto.SalesData.SalesPeriodType.Month => LocalizeKey("month", "Month"),
                    Dalnetix.Common.Service.Contract.Dto.SalesData.SalesPeriodType.Quarter => LocalizeKey("quarter", "Quarter"),
                    Dalnetix.Common.Service.Contract.Dto.SalesData.SalesPeriodType.Cycle => LocalizeKey("cycle", "Cycle"),
                    Dalnetix.Common.Service.Contract.Dto.SalesData.SalesPeriodType.Year => LocalizeKey("year", "Year"),
                    _ => periodColumn.HeaderText,
                };
                // Rows are ordered ascending by the period name text after each config apply.
                grdSalesData.SortBy("NAME_3800", ListSortDirection.Ascending,true);
            }
        }

        #region Event handlers
        private void grdSalesData_DoubleClickRow(object sender, SfGridRowEventArgs e)
        {
            try
            {
                InstitutionBO institution = getInstitutionFromRow(e.Row);
                // Rows that do not resolve to an institution are ignored. Any exception while
                // opening the form is swallowed.
                if (institution == null) return;

                // The detail form receives both the institution values and the current search, so
                // it can show data for the same criteria.
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, new object[] { institution.Values, ViewModel.SearchVO });
            }
            catch (Exception) { }
        }

        private void grdSalesData_SelectionDrag(object sender, CancelEventArgs e)
        {
            // Pack selected objects in a collection      
            List<ActivityBO> collection = new List<ActivityBO>();
            // Each selected institution becomes an anytime institution visit on the schedule day
            // currently selected in the session schedule, owned by the data owner user. The cast
            // requires CurrentSchedule to be a ScheduleGUIO.
            foreach(var instBO in SelectedInstitutions)
            {
                var activityBO = new ActivityBO(new ActivityVO() {
                    Type = TelsaVio.Core.Objects.StaticLists.ActivityTypeSL.Instance.getInstitutionVisit(),
                    ScheduleDay = ((ScheduleGUIO)(AppSession.Instance.CurrentSchedule)).SelectedScheduleDay.Values,
                    TimeRange = ActivityVO.ActivityTimeRangeType.Anytime,
                    DateFrom = ((ScheduleGUIO)(AppSession.Instance.CurrentSchedule)).SelectedScheduleDay.Values.Date,
                    Owner = AppSession.Instance.DataOwnerUser.Values,
                    ReferencedObject = instBO.ValuesVO
                });
                activityBO.updateActivityValues(instBO);
                collection.Add(activityBO);
            }

            // DoDragDrop blocks until the drop finishes, so drop targets can read
            // DraggedActivities during the drop. The finally block clears it again even if the
            // drop throws.
            DraggedActivities = collection;
            try
            {
                DoDragDrop(collection, DragDropEffects.Copy);
            }
            finally
            {
                DraggedActivities = null;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ActivityBO> DraggedActivities
        {
            get; private set;
        }

        #endregion

        public void RefreshDynamicProfiles(List<DynFldItemVO.ItemValue> pChangedValues)
        {
            foreach (var changedItem in pChangedValues)
            {
                try
                {
                    //find appropriate column
                    DataTable table = grdSalesData.DataSource as DataTable;
                    // Dynamic-field columns are named "DF_" plus the field item id, compared
                    // without regard to case.
                    DataColumn dynColumn = table?.Columns.Cast<DataColumn>()
                        .FirstOrDefault(c => "DF_" + changedItem.DynFldItem.Id.ToString().ToUpper() == c.ColumnName.ToUpper());

                    // Values with no matching column, or a grid whose data source is not a
                    // DataTable, are skipped.
                    if (dynColumn == null) continue;

                    foreach (DataRow row in table.Rows)
                    {
                        // Only the first row of the owning institution is updated, because of the
                        // break.
                        if (((Guid)row["INSTITUTION_ID"]).Equals(changedItem.Owner.Id))
                        {
                            row[dynColumn] = changedItem.Value;
                            break;
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        private void LoadPrintTemplates()
        {
            // With no matching roles or no templates found, the combo is left unchanged.
            List<RoleVO> roles = AppSession.Instance.FindUserRoles(SectionType.PrintTemplate, ActionType.DisplayTemplateForInstitutionDetail);
            if (roles == null) return;

            List<PrintTemplateVO> templates = PrintTemplateBO.FindTemplatesForRoles(roles);
            if ((templates == null) || !templates.Any()) return;

            // An empty entry with Guid.Empty comes first, followed by the templates sorted by
            // name.
            SetPrintTemplates((new[] { new ToolbarComboItem(Guid.Empty, dalnetix.Client.Win.SharedStrings.Resources.Strings.EmptyBrackets, false) })
                .Concat(templates.OrderBy(t => t.Name).Select(t => new ToolbarComboItem(t.Id, t.Name, false))));
        }
    }
}
