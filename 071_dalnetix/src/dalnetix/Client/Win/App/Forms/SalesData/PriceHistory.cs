using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Client.Win.App.Forms.SalesData;

/// <summary>
/// The price line of one product: a point where each price came into effect, in date order,
/// in the currency of the latest price.
/// </summary>
public sealed class PriceHistory
{
	private PriceHistory(string? currency, IReadOnlyList<PricePoint> points)
	{
		this.Currency = currency;
		this.Points = points;
	}

	/// <summary>
	/// Currency of all points; null when the product has no price.
	/// </summary>
	public string? Currency { get; }

	public IReadOnlyList<PricePoint> Points { get; }

	/// <summary>
	/// Builds the line from the price rows. Rows that ended before start are left out; a row that
	/// began before start is drawn from start on. A row ending before the next one begins adds a
	/// closing point on its last day.
	/// </summary>
	public static PriceHistory Create(IEnumerable<ProductPriceVO>? prices, DateTime start)
	{
		List<ProductPriceVO> rows = (prices ?? Enumerable.Empty<ProductPriceVO>())
			.Where(p => p != null && p.State != VOStates.Deleted && (p.ValidTo == DateTime.MinValue || p.ValidTo >= start))
			.OrderBy(p => p.ValidFrom)
			.ToList();
		if (rows.Count == 0)
		{
			return new PriceHistory(null, Array.Empty<PricePoint>());
		}

		string? currency = rows[^1].Currency;
		rows = rows.Where(p => string.Equals(p.Currency, currency, StringComparison.OrdinalIgnoreCase)).ToList();

		var points = new List<PricePoint>();
		for (int i = 0; i < rows.Count; i++)
		{
			ProductPriceVO row = rows[i];
			DateTime from = row.ValidFrom < start ? start : row.ValidFrom;
			points.Add(new PricePoint(from, (double)row.Price));

			bool hasEnd = row.ValidTo != DateTime.MinValue && row.ValidTo != DateTime.MaxValue;
			DateTime? nextFrom = i + 1 < rows.Count ? rows[i + 1].ValidFrom : null;
			if (hasEnd && (nextFrom == null || row.ValidTo < nextFrom.Value.AddDays(-1)))
			{
				points.Add(new PricePoint(row.ValidTo, (double)row.Price));
			}
		}
		return new PriceHistory(currency, points);
	}
}
