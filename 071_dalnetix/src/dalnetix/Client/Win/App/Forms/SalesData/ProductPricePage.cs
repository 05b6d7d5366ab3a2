/*
 * Searches the product price list with the toolbar's current configuration, binds the resulting
 * DataSet to the grid and exposes the selected product through bindable properties. Choosing
 * another configuration reruns the search, and grid layout initialisation applies number formats
 * and the saved configuration. Activating a row loads that product's prices into History, and
 * filter changes refresh CountText. Text typed into SearchText becomes the grid's quick filter
 * once typing pauses. Dispose ends that subscription and detaches from the toolbar.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reactive.Linq;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values.SearchConfig;
using ReactiveUI;
using Serilog;

namespace dalnetix.Client.Win.App.Forms.SalesData;

/// <summary>
/// One point of the charted line: a date, and the price in effect on it.
/// </summary>
public sealed record PricePoint(DateTime Date, double Price);

/// <summary>
/// Search the full product list and read back the price each product was set at, on any
/// day since the beginning of 2010.
/// </summary>
public sealed class ProductPricePage : ReactiveObject, IDisposable
{
	private static readonly ILogger Log = Serilog.Log.ForContext<ProductPricePage>();
	private static readonly DateTime HistoryStart = new(2010, 1, 1);

	private readonly IDisposable _subscriptions;
	private string? _searchText;
	private string? _countText;
	private string? _productName;
	private PriceHistory? _history;

	public ProductPricePage()
	{
		this.Grid = new ProductPriceGridCTRL
		{
			Dock = System.Windows.Forms.DockStyle.Fill
		};
		this.Grid.ConfigToolbar.SelectedConfigChanged += this.ConfigToolbar_SelectedConfigChanged;
		this.Grid.Grid.InitializeLayout += (_, _) => this.ApplyGridConfig(this.Grid.ConfigToolbar.CurrentConfig);
		this.Grid.Grid.AfterRowActivate += (_, _) => this.ShowHistory();
		this.Grid.Grid.AfterRowFilterChanged += (_, _) => this.UpdateCount();

		// Skip(1) drops the value WhenAnyValue emits on subscription, so construction applies no
		// filter. Throttle waits for a 250 ms pause in typing, and ObserveOn returns the call to
		// the UI thread because Throttle emits from a timer.
		this._subscriptions = this
			.WhenAnyValue(page => page.SearchText)
			.Skip(1)
			.Throttle(TimeSpan.FromMilliseconds(250))
			.ObserveOn(RxApp.MainThreadScheduler)
			.Subscribe(text => this.Grid.Grid.SetQuickFilter(text));
	}

	public ProductPriceGridCTRL Grid { get; }

	/// <summary>
	/// Whether the current user may export the product list to Excel.
	/// </summary>
	public static bool CanExport => AppSession.Instance.IsUserInRole(SectionType.XlsConfirmedPrices, ActionType.ExportToExcel);

	public string? SearchText
	{
		get => this._searchText;
		set => this.RaiseAndSetIfChanged(ref this._searchText, value);
	}

	public string? CountText
	{
		get => this._countText;
		private set => this.RaiseAndSetIfChanged(ref this._countText, value);
	}

	public string? ProductName
	{
		get => this._productName;
		private set => this.RaiseAndSetIfChanged(ref this._productName, value);
	}

	public PriceHistory? History
	{
		get => this._history;
		private set => this.RaiseAndSetIfChanged(ref this._history, value);
	}

	/// <summary>Search with the grid's current configuration.</summary>
	public void RunSearch()
	{
		SearchConfigVO? config = this.Grid.ConfigToolbar.CurrentConfig;
		if (config == null)
		{
			return;
		}

		try
		{
			DataSet dataSet = ProductPriceBO.Search(config, true, true);
			this.Grid.Grid.DataSource = dataSet;
			this.Grid.Grid.SetQuickFilter(this.SearchText);
		}
		catch (Exception exception)
		{
			Log.Error(exception, "Product list search failed");
			AppSession.showErrorMessage(exception);
			// On failure the error is shown, and the row activation and count update below are
			// skipped.
			return;
		}

		// An empty result calls ShowHistory directly, which finds no active data row and clears
		// ProductName and History instead of leaving the previous product's data.
		object? first = this.Grid.Grid.Rows.Cast<object>().FirstOrDefault();
		if (first != null)
		{
			this.Grid.Grid.ActiveRow = first;
		}
		else
		{
			this.ShowHistory();
		}

		this.UpdateCount();
	}

	private void ConfigToolbar_SelectedConfigChanged(object? sender, SelectedConfigChangedEventArgs e)
	{
		this.RunSearch();
	}

	private void ApplyGridConfig(SearchConfigVO? config)
	{
		if (config == null)
		{
			return;
		}

		// Formats are chosen from the first table's column types before the saved configuration is
		// applied: int gets N0, so 1234 shows as 1,234 in en-US, and double or decimal get N2, so
		// 1234.5 shows as 1,234.50.
		if (this.Grid.Grid.DataSource is DataSet { Tables.Count: > 0 } dataSet)
		{
			foreach (DataColumn column in dataSet.Tables[0].Columns)
			{
				if (column.DataType == typeof(int))
				{
					this.Grid.Grid.SetColumnFormat(column.ColumnName, "N0");
				}
				else if (column.DataType == typeof(double) || column.DataType == typeof(decimal))
				{
					this.Grid.Grid.SetColumnFormat(column.ColumnName, "N2");
				}
			}
		}

		SfGridConfig.ApplyConfig(this.Grid.Grid, config);
	}

	private void UpdateCount()
	{
		int all = this.Grid.Grid.RowCount;
		int shown = this.Grid.Grid.FilteredRowCount;
		// The text is null with no rows and the plain total when no row is filtered out. Otherwise
		// it shows the filtered count over the total, so 12 of 340 rows gives "12 / 340".
		this.CountText = all == 0 ? null : shown == all ? all.ToString("N0") : $"{shown:N0} / {all:N0}";
	}

	/// <summary>Export the grid as currently searched and filtered.</summary>
	public void Export()
	{
		this.Grid.Grid.ExportToExcel();
	}

	private void ShowHistory()
	{
		// Name and history are cleared when there is no active row, the result has no ID_0600
		// column, or the value is DBNull.
		DataRow? row = this.Grid.Grid.ActiveDataRow;
		if (row == null || !row.Table.Columns.Contains("ID_0600") || row["ID_0600"] is DBNull)
		{
			this.ProductName = null;
			this.History = null;
			return;
		}

		this.ProductName = row.Table.Columns.Contains("NAME_0600") ? Convert.ToString(row["NAME_0600"]) : null;

		try
		{
			// ID_0600 holds the product Guid as text. A value that isn't a Guid throws here and is
			// handled like a failed load, so History is null while ProductName stays set.
			List<ProductPriceVO> prices = ProductPriceBO.list(new TelsaVio.Core.Values.ProductVO(new Guid(row["ID_0600"].ToString()!)), (ProductPriceTypeVO?)null, true);
			this.History = PriceHistory.Create(prices, HistoryStart);
		}
		catch (Exception exception)
		{
			Log.Error(exception, "Unable to load the price history of product {ProductId}", row["ID_0600"]);
			this.History = null;
		}
	}

	public void Dispose()
	{
		this._subscriptions.Dispose();
		this.Grid.ConfigToolbar.SelectedConfigChanged -= this.ConfigToolbar_SelectedConfigChanged;
	}
}
