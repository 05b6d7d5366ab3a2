using System;
using System.Drawing;
using System.Windows.Forms;
using dalnetix.Client.Win.SharedStrings.Resources;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Client.Win.App.Forms.SalesData;

/// <summary>
/// The product price list as a document form: the search box, the row count and the export of
/// <see cref="ProductPricePage"/> above its grid, and the name of the product whose price history
/// is read.
/// </summary>
public class SalesDataProductListFRM : AppBaseForm
{
	private readonly ProductPricePage _page;
	private readonly TextBox _search = new TextBox { Width = 260, Margin = new Padding(4, 6, 4, 4) };
	private readonly Label _count = new Label { AutoSize = true, Margin = new Padding(8, 9, 4, 4) };
	private readonly Label _product = new Label { AutoSize = true, Margin = new Padding(16, 9, 4, 4), Font = new Font("Segoe UI", 9F, FontStyle.Bold) };

	public SalesDataProductListFRM()
	{
		Text = SharedStringsHelper.Text("mnuCatalogs_ProductPrice", "Product Price").Replace("&", "");
		_page = new ProductPricePage();

		var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, WrapContents = false };
		bar.Controls.Add(new Label { Text = Strings.cmdRunSearch.TrimEnd('.', ' ', '…'), AutoSize = true, Margin = new Padding(4, 9, 0, 4) });
		bar.Controls.Add(_search);
		bar.Controls.Add(_count);
		if (ProductPricePage.CanExport)
		{
			var export = new Button { Text = SharedStringsHelper.Text("cmdExport", "Export"), AutoSize = true, Margin = new Padding(8, 4, 4, 4) };
			export.Click += (_, _) => _page.Export();
			bar.Controls.Add(export);
		}
		bar.Controls.Add(_product);

		Controls.Add(_page.Grid);
		Controls.Add(bar);

		// The box edits the page's search text; the page filters the grid as the user types.
		_search.TextChanged += (_, _) => _page.SearchText = _search.Text;
		_page.PropertyChanged += Page_PropertyChanged;
	}

	public override SectionType GetSectionType() => SectionType.ProductPrices;

	/// <summary>Searches the product list with the grid's current configuration.</summary>
	public void RunSearch()
	{
		_page.RunSearch();
	}

	private void Page_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		switch (e.PropertyName)
		{
			case nameof(ProductPricePage.CountText):
				_count.Text = _page.CountText;
				break;
			case nameof(ProductPricePage.ProductName):
				_product.Text = _page.ProductName;
				break;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			_page.PropertyChanged -= Page_PropertyChanged;
			_page.Dispose();
		}
		base.Dispose(disposing);
	}
}
