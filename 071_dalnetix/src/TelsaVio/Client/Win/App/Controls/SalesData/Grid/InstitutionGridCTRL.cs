/*
 * Grid for institution-level sales data, built on BaseGridCTRL. During initialization it decides
 * once whether discounts are shown: either the module setting forces them on, or the user has the
 * view right on the discount override button. Before each refresh it writes that flag into the
 * search VO and records whether rows are grouped by brand. After the base refresh it shows the
 * distributor column for warehouse grouping and the product column for any grouping other than
 * brand. TimeDevelopment tells callers whether the last refresh was the plain one (false) or the
 * pivoted one (true).
 */
using System.ComponentModel;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using dalnetix.Client.Win.Base.Services;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Syncfusion.UI.Xaml.Grid;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;

namespace TelsaVio.Client.Win.App.Controls.SalesData.Grid
{
	public class InstitutionGridCTRL : BaseGridCTRL
	{
		#region components
		private System.ComponentModel.IContainer components;
		#endregion

		/// <summary>
		/// Fixed at initialization; a change in role or module setting is not picked up until the
		/// control is created again.
		/// </summary>
		private bool _showDiscount;

	    public bool TimeDevelopment { get; private set; }

		#region ctor
		public InstitutionGridCTRL() : base() { InitializeComponent(); }
		#endregion

		protected override void InitializeComponents()
		{
			// In design mode neither the base setup nor the role lookups run.
			if (IsDesignMode) return;
			base.InitializeComponents();
			HideConfigToolbar();

			_showDiscount = AppSession.Instance.GetModuleSetting<SalesDataModuleSetting>().DiscountAllwaysOn || AppSession
								.Instance.IsUserInRole(SectionType.ToolbarRibbonMenu_UsrBtnDiscountOverride, ActionType.View);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.grdSalesData.Size = new System.Drawing.Size(672, 158);
			// 
			// InstitutionGridCTRL
			// 
			this.Name = "InstitutionGridCTRL";
			this.ResumeLayout(false);

		}
		#endregion

        public override async System.Threading.Tasks.Task refreshData()
		{
			// The search VO carries the discount flag into the base refresh, so it has to be set
			// before the await.
			ViewModel.SearchVO.ShowDiscount = _showDiscount;
            TimeDevelopment = false;
			// Set before the base refresh so the column toggling below uses the current grouping.
			_brandsGrouping = ViewModel.SearchVO.GroupByForm == Dalnetix.Common.Service.Contract.Dto.SalesData.SalesDataFormType.Brand;
			
            await base.refreshData();

			// Show the Distributor column if data grouped by Warehouse
			if(ViewModel.SearchVO.DistributorGrouping == Dalnetix.Common.Service.Contract.Dto.SalesData.SalesDataWarehouseGrouping.Warehouse)
			{
				// These columns are only switched on here and never hidden; the base refresh
				// controls their default visibility.
				grdSalesData.SetColumnVisible("DISTR_NAME", true);
				grdSalesData.SetColumnCaption("DISTR_NAME", LocalizeKey("txtDistributor", "Distributor"));
			}

			// Show the Product column unless data grouped by Brand
			if(!_brandsGrouping)
			{
				grdSalesData.SetColumnVisible("NAME_0600_PRODUCT", true);
				grdSalesData.SetColumnCaption("NAME_0600_PRODUCT", LocalizeKey("toolChartGroupingProducts", "Products"));
			}
        }

        public override void refreshPivotedData()
		{
			// Set before the base call, so a caller reading TimeDevelopment during the pivoted
			// refresh already sees true.
			TimeDevelopment = true;
			base.refreshPivotedData();
		}
	}
}
