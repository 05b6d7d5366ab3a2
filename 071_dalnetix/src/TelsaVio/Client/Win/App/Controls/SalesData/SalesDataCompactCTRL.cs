/*
 * Shows a two-line summary of a sales data selection: which products or brands are chosen and
 * which period is searched. Each setter, and setDefaults, stores its value and then calls
 * refreshData, which rebuilds both value labels from the current fields. The product line shows
 * brand names when brand grouping is on, and the number of product ids otherwise. Brands are only
 * taken from the Brands property, never from the search DTO.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Controls.SalesData
{
    /// <summary>
    /// Short read-only summary of a sales data selection: the products or brands chosen and the
    /// period searched. The selection itself is edited in SalesDataConfigFRM.
    /// </summary>
    public partial class SalesDataCompactCTRL : AppBaseUserControl
    {
        /// <summary>
        /// When this is null, the period line is left blank.
        /// </summary>
        private SalesDataSearchDto _searchVO;
        /// <summary>
        /// None of the setters stores null here; they replace null with an empty list.
        /// </summary>
        private List<Guid> _products = new List<Guid>();
        private List<ProductBrandVO> _brands = new List<ProductBrandVO>();
        private bool _brandsGrouping;

        public SalesDataCompactCTRL()
        {
            InitializeComponent();
            // In the designer, localization is skipped and the design-time texts stay.
            if (!IsDesignMode)
            {
                localizeUserControlControls(this);
            }
            // Fills the labels at once. With no selection yet, this shows the "no product
            // selected" text and an empty period.
            refreshData();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SalesDataSearchDto SearchVO
        {
            get { return _searchVO; }
            set
            {
                _searchVO = value;
                // A null DTO leaves the current products and grouping as they were; it only clears
                // the period line.
                if (value != null)
                {
                    // The DTO's own list is kept by reference, so later changes to it show up on
                    // the next refresh.
                    _products = value.Products ?? new List<Guid>();
                    _brandsGrouping = value.GroupByForm == SalesDataFormType.Brand;
                }
                refreshData();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Guid> Products
        {
            get { return _products; }
            set { _products = value ?? new List<Guid>(); refreshData(); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ProductBrandVO> Brands
        {
            get { return _brands; }
            set { _brands = value ?? new List<ProductBrandVO>(); refreshData(); }
        }

        /// <summary>
        /// Sales are summed per brand instead of per product.
        /// </summary>
        public bool BrandsGrouping
        {
            get { return _brandsGrouping; }
            set { _brandsGrouping = value; refreshData(); }
        }

        /// <summary>
        /// Starts a new, empty selection.
        /// </summary>
        public void setDefaults()
        {
            _searchVO = new SalesDataSearchDto();
            _products = new List<Guid>();
            _brands = new List<ProductBrandVO>();
            _brandsGrouping = false;
            refreshData();
        }

        private void refreshData()
        {
            if (_brandsGrouping)
            {
                // Brand names are joined with a comma, so two brands A and B show as "A, B".
                valProducts.Text = _brands.Count == 0
                    ? LocalizeKey("txtNoBrands", "(no brand selected)")
                    : string.Join(", ", _brands.Select(b => b.DisplayName));
            }
            else
            {
                // Three product ids, for example, show as "3 product(s) selected", or as the
                // localized form of that text.
                valProducts.Text = _products.Count == 0
                    ? LocalizeKey("txtNoProducts", "(no product selected)")
                    : string.Format(LocalizeKey("txtProductsSelected", "{0} product(s) selected"), _products.Count);
            }

            if (_searchVO == null)
            {
                valPeriod.Text = "";
            }
            else if (_searchVO.IsRange)
            {
                // Both dates use the current culture's short date pattern.
                valPeriod.Text = string.Format("{0:d} - {1:d}", _searchVO.DateFrom, _searchVO.DateTo);
            }
            else
            {
                // With two selected periods, the line reads "2 period(s) of type" followed by the
                // DTO's GroupPeriod.
                valPeriod.Text = _searchVO.SelectedPeriods == null || _searchVO.SelectedPeriods.Count == 0
                    ? LocalizeKey("txtNoPeriods", "(no period selected)")
                    : string.Format(LocalizeKey("txtPeriodsSelected", "{0} period(s) of type {1}"), _searchVO.SelectedPeriods.Count, _searchVO.GroupPeriod);
            }
        }
    }
}
