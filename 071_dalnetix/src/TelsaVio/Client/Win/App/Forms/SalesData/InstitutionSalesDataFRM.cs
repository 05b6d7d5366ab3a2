/*
 * Hosts a sales-data panel for one institution, with a filter control on the top panel and an
 * institution grid filling the rest. The constructor builds the designer layout, then creates a
 * view model with a default search config, which the grid shares. Callers may push a search
 * through SearchVO, then call refreshControl with the institution. runSearch reads the filter,
 * rejects incomplete searches and asks the grid for either pivoted or plain data.
 */
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using TelsaVio.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.App.Controls.SalesData;
using TelsaVio.Client.Win.App.Controls.SalesData.Grid;
using TelsaVio.Core.Values.Finance.Contract;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.App.Forms.SalesData
{
    public class InstitutionSalesDataFRM : BaseSalesDataCTRL
    {
        private SalesDataFilterConfigFRM salesDataFilterConfigFRM1;
        private InstitutionGridCTRL institutionGridCTRL1;
        private IContainer components;

        /// <summary>
        /// Set once SearchVO has been assigned. While it is false, refreshControl resets the filter
        /// to its defaults on every call, so a pushed search survives only after SearchVO is set.
        /// </summary>
        private bool _configLoaded = false;

        /// <summary>
        /// ViewModel of the institution panel.
        /// </summary>
        private welvolor.dalnetix.Client.Win.App.Controls.SalesData.SalesDataViewModel ViewModel { get; set; }

        /// <summary>
        /// Write-only: hands the search to the filter control and marks the configuration as
        /// loaded. The attribute keeps the designer from serializing it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SalesDataSearchDto SearchVO
        {
            set
            {
                salesDataFilterConfigFRM1.SearchVO = value;

                _configLoaded = true;
            }
        }

        public InstitutionSalesDataFRM()
        {
            InitializeComponent();

            InitializeComponents();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.salesDataFilterConfigFRM1 = new SalesDataFilterConfigFRM();
            this.institutionGridCTRL1 = new InstitutionGridCTRL();

            this.pnlContent.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();

            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.institutionGridCTRL1);
            this.pnlContent.Size = new System.Drawing.Size(800, 304);
            this.pnlContent.Controls.SetChildIndex(this.pnlTop, 0);
            this.pnlContent.Controls.SetChildIndex(this.institutionGridCTRL1, 0);
            // 
            // pnlTop
            // 
            this.pnlTop.BackgroundImageLayout = ImageLayout.Stretch;
            this.pnlTop.Controls.Add(this.salesDataFilterConfigFRM1);
            this.pnlTop.Location = new System.Drawing.Point(0, 1);
            this.pnlTop.Size = new System.Drawing.Size(800, 152);
            this.pnlTop.Controls.SetChildIndex(this.cmdRunSearch, 0);
            this.pnlTop.Controls.SetChildIndex(this.salesDataFilterConfigFRM1, 0);
            // 
            // cmdRunSearch
            // 
            this.cmdRunSearch.Location = new System.Drawing.Point(699, 115);
            this.cmdRunSearch.Size = new System.Drawing.Size(83, 24);
            // 
            // salesDataFilterConfigFRM1
            // 
            this.salesDataFilterConfigFRM1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)| AnchorStyles.Left)));
            this.salesDataFilterConfigFRM1.BackColor = System.Drawing.Color.Transparent;
            this.salesDataFilterConfigFRM1.BackgroundImageLayout = ImageLayout.Stretch;
            this.salesDataFilterConfigFRM1.IGStyleSetName = "";
            this.salesDataFilterConfigFRM1.Location = new System.Drawing.Point(8, 8);
            this.salesDataFilterConfigFRM1.Name = "salesDataFilterConfigFRM1";
            this.salesDataFilterConfigFRM1.Size = new System.Drawing.Size(685, 138);
            this.salesDataFilterConfigFRM1.TabIndex = 5;
            // 
            // institutionGridCTRL1
            // 
            this.institutionGridCTRL1.Dock = DockStyle.Fill;
            this.institutionGridCTRL1.Enabled = false;
            this.institutionGridCTRL1.IGStyleSetName = "";
            this.institutionGridCTRL1.Location = new System.Drawing.Point(0, 153);
            this.institutionGridCTRL1.Name = "institutionGridCTRL1";
            this.institutionGridCTRL1.Size = new System.Drawing.Size(800, 151);
            this.institutionGridCTRL1.TabIndex = 7;
            // 
            // InstitutionSalesDataFRM
            // 
            this.Name = "InstitutionSalesDataFRM";
            this.Size = new System.Drawing.Size(800, 304);
            this.pnlContent.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Methods

        private void InitializeComponents()
        {
            // In the designer nothing below runs, so ViewModel stays null there.
            if (IsDesignMode) return;

            ViewModel = new welvolor.dalnetix.Client.Win.App.Controls.SalesData.SalesDataViewModel();
            ViewModel.Institution = new InstitutionVO();

            // The culture string is cut to its first two characters, e.g. "de-DE" gives "de"; a
            // culture string shorter than two characters would make Substring throw.
            ViewModel.Config = welvolor.dalnetix.Core.Objects.SearchConfig.SearchConfigBO.CreateDefaultConfig(
                welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigVO.ConfigKey.InstForSalesData_ConfigKey,
                null,
                TelsaVio.Config.ClientWinCFG.AppCulture.Substring(0, 2),
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                AppSession.Instance.G2NTypesForSearchConfig,
                null,
                null,
                null);

            // The grid holds this same view model instance, so later assignments to
            // ViewModel.Institution and ViewModel.SearchVO land on the object the grid has.
            institutionGridCTRL1.ViewModel = ViewModel;

            localizeUserControlControls(this);

            pnlTop.SendToBack();

            welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);
        }

        public void refreshControl(InstitutionVO vo)
        {
            // Stored on the shared view model before base.refreshControl is called.
            ViewModel.Institution = vo;

            if (!_configLoaded)
            {
                salesDataFilterConfigFRM1.setDefaults();
            }

            base.refreshControl();
        }

        protected override async System.Threading.Tasks.Task<bool> runSearch()
        {
            SalesDataSearchDto search;

            salesDataFilterConfigFRM1.getSelectedData(out search);

            // Assigned before the checks below, so even a search that is then rejected becomes the
            // view model's current search.
            ViewModel.SearchVO = search;
            
            if (search.Products.Count == 0) return false;
            // Range grouping is the only case allowed to pass with an empty period list.
            if (search.SelectedPeriods.Count == 0 && search.GroupPeriod != SalesPeriodType.Range) return false;

            search.GroupByTerritory = SalesDataTerritoryType.None;

            // Time development clears form grouping, takes count-or-price from the filter and
            // loads pivoted data; otherwise the grid's plain refreshData is awaited.
            if (salesDataFilterConfigFRM1.TimeDevelopment)
            {
                search.GroupByForm = SalesDataFormType.None;

                search.CountOrPrice = salesDataFilterConfigFRM1.TimeDevCountOrPrice;

                institutionGridCTRL1.refreshPivotedData();
            }
            else await institutionGridCTRL1.refreshData();

            // Success means the grid ended up with at least one row; an empty result returns
            // false, the same as a rejected search.
            return institutionGridCTRL1.RowCount != 0;
        }

        #endregion
    }
}
