/*
 * Builds a fill-docked, single-selection multi-sort grid and, outside design mode, attaches a
 * column-configuration toolbar for the sales products search settings, so a hosting page can load
 * data into the grid and react to configuration changes.
 */
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using TelsaVio.Client.Win.Base.Services;

using dalnetix.Client.Win.SharedStrings.Resources;

using welvolor.dalnetix.Core.Values.SearchConfig;
using Syncfusion.UI.Xaml.Grid;

namespace dalnetix.Client.Win.App.Forms.SalesData;

/// <summary>Hosts a search grid wired to its column-configuration toolbar.</summary>
public class ProductPriceGridCTRL : AppBaseUserControl
{
	public ProductPriceGridCTRL()
	{
		this.Grid = new SfMultiSortGrid
		{
			Dock = DockStyle.Fill,
			Font = new System.Drawing.Font("Segoe UI", 9F),
			AllowGrouping = false,
			SelectionMode = GridSelectionMode.Single
		};
		this.Controls.Add(this.Grid);

		// The designer only needs the grid, so the toolbar and tooltip are skipped there and
		// ConfigToolbar stays null.
		if (this.IsDesignMode)
		{
			return;
		}

		this.ConfigToolbar = new WpfColumnConfigToolbar(SearchConfigVO.ConfigKey.SalesProductsConfig, false, false, this.Grid);
		this.Grid.HeaderTooltipMessage = Strings.toolHoldShiftForMultiSort;
	}

	public SfMultiSortGrid Grid { get; }

	public WpfColumnConfigToolbar ConfigToolbar { get; }
}
