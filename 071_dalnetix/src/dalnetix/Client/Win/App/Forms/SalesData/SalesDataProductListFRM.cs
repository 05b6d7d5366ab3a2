using System;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;

namespace dalnetix.Client.Win.App.Forms.SalesData
{
    /// <summary>
    /// Document form of the product price list (menu Catalogs / Product Price): hosts the page's
    /// grid with a quick-filter box and the count of the rows shown.
    /// </summary>
    public class SalesDataProductListFRM : AppBaseForm
    {
        private readonly ProductPricePage _page;
        private readonly TextBox txtSearch;
        private readonly Label lblCount;

        public SalesDataProductListFRM()
        {
            _page = new ProductPricePage();
            txtSearch = new TextBox { Dock = DockStyle.Fill };
            txtSearch.TextChanged += (_, _) => _page.SearchText = txtSearch.Text;
            lblCount = new Label { Dock = DockStyle.Right, AutoSize = true, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            var pnlTop = new Panel { Dock = DockStyle.Top, Height = 28 };
            pnlTop.Controls.Add(txtSearch);
            pnlTop.Controls.Add(lblCount);
            Controls.Add(_page.Grid);
            Controls.Add(pnlTop);
            Text = "Product Price";
        }

        /// <summary>Loads the product prices again and shows how many rows the grid holds.</summary>
        public void RunSearch()
        {
            _page.RunSearch();
            lblCount.Text = _page.CountText;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _page.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
