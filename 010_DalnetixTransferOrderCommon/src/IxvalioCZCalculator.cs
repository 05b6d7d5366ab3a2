/*
 * Prices a transfer order's items from discount levels keyed on the order's brutto value.
 * Calculate first zeroes each item's DiscountNoleg and StoredDiscount, sums Amount × UnitPrice and
 * looks for the first level that matches the order template and that sum; with no match the base
 * calculator takes over. On a match, if the order's FSM type config enables best ratio, items take
 * a special offer whose percentage equals the level discount, and CalculateRatio runs for them.
 * Prices are then recomputed and AfterCalculate sets the order totals.
 */
using Serilog;
using System;
using System.Collections.Generic;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Dalnetix.TransferOrder.Common
{
	[ExcludeFromCodeCoverage]
	public class IxvalioCZCalculator : PrefferedRatioCalculator
	{
		private static readonly ILogger log = Serilog.Log.ForContext<IxvalioCZCalculator>();
		/// <summary>
		/// Holds the brutto levels Calculate searches; a level matches on FSM type key or template
		/// id, plus a brutto range.
		/// </summary>
		public ISettingsProvider<DiscountByLevelSettings> LevelsSettingsProvider { get; set; }

		public ISettingsProvider<System.Collections.Generic.IEnumerable<DiscountByBruttoLevel>> GlobalLevelsSettingsProvider { get; set; }

		public override object ExportSettings()
		{
			return new
			{
				LevelsSettingsProvider = LevelsSettingsProvider.Settings.DiscountByBruttoLevels,
				GlobalLevelsSettingsProvider = GlobalLevelsSettingsProvider.Settings,
				SettingsProvider = SettingsProvider.Settings
			};
		}

		public override TransferOrderDto Calculate(TransferOrderDto order)
		{
			if (order.Institution == null)
				return order;
			try
			{
				log.Verbose(string.Format("---- Going to calculate discounts on TO {0} on institution {1} on date {2} on distributor {3} ", order.Id, order.Institution.Name, order.Date.ToString(), order.DistributorName));

				foreach (var item in order.Items)
				{
					item.DiscountNoleg = 0;
					item.StoredDiscount = 0;
				}

				// Brutto is the plain sum of Amount × UnitPrice, e.g. 10 × 5 plus 2 × 20 gives 90.
				var bruttoForCalculations = order.Items.Sum(p => p.Amount * p.UnitPrice);
				// The first match wins, and a null LevelTo means no upper bound, so brutto 90
				// matches From 50 with no To, or From 0 To 100.
				var level =
					LevelsSettingsProvider.Settings.DiscountByBruttoLevels.FirstOrDefault(
						p =>
							(p.FSMTypeKey == order.Template.FSMTypeKey || p.TemplateId == order.Template.Id) && p.LevelFrom <= bruttoForCalculations
							&& (p.LevelTo == null || p.LevelTo >= bruttoForCalculations));
				if (level != null) //samo ko so nastavljeni pogoji
				{
					var maximalDiscount = level.Discount;
					log.Verbose(string.Format("---- Calculated discount by brutto levels: {0} because of brutto = {1}", level.Discount, bruttoForCalculations));
					log.Verbose(string.Format("---- Setting maximal discount: {0}", maximalDiscount));
					if (string.IsNullOrEmpty(order.OrderNumber) && order.Id != Guid.Empty)
					{
						// A saved order with no number gets one from its id's hash code, padded
						// with leading zeros to twelve characters.
						order.OrderNumber = order.Id.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture).PadLeft(12, '0').Substring(0, 12);
					}
					var config = SettingsProvider.Settings.FSMtypes.FirstOrDefault(x => x.Id == order.Template.FSMType.Id);
					// Without a config that has CalculateBestRatio set, items keep their current
					// Discount and FreePieces.
					if (config != null && config.CalculateBestRatio)
					{
						foreach (var item in order.Items)
						{
							item.Discount = 0;
							item.FreePieces = 0;
							item.DistributorActionCode = string.Empty;

							// Only an offer whose percentage equals the level discount is used.
							var specialOffer = item.SpecialOffers?.FirstOrDefault(x => x.Percentage == maximalDiscount);
							if (specialOffer != null)
							{
								// When SendingFromWinClient is false, an existing SalesDiscountId
								// is kept; otherwise it is replaced only on an unsaved order where
								// it was not set manually.
								if (!order.SendingFromWinClient)
								{
									if (!item.SalesDiscountId.HasValue)
										item.SalesDiscountId = specialOffer.Id;
								}
								else if (!item.SalesDiscountIdSetManually && order.Id == Guid.Empty)
								{
									item.SalesDiscountId = specialOffer.Id;
								}
							}

							if (item.SalesDiscountId.HasValue)
							{
								// Items still without a SalesDiscountId skip the ratio step.
								CalculateRatio(item, order);
							}

						}
					}
					foreach (var item in order.Items)
					{
						// Both discounts are percentages, so UnitPrice 10 with Discount 5 and
						// DiscountNoleg 0 gives Price 9.5.
						item.Price = item.UnitPrice * (1 - (item.Discount / 100) - (item.DiscountNoleg / 100));
						item.TotalPieces = item.Amount + item.FreePieces;
						item.BruttoPrice = item.UnitPrice * item.Amount;
						item.NettoPrice = item.Price * item.Amount;
					}
					order.MaximalDiscount = 0;
					log.Verbose(string.Format("---- Setting maximal discount: {0}", 0));
					order.TotalPrice = order.Items.Sum(x => x.BruttoPrice);
					AfterCalculate(order);
				}
				else
				{
					order = base.Calculate(order);
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and rethrown with its stack intact.
				log.Verbose(ex, ex.Message);
				throw;
			}

			return order;
		}

		protected override void AfterCalculate(TransferOrderDto order)
		{
			if (!m_init)
				throw new NotInitializedException();

			// SpecialCalculation runs only when FSM types are configured and the order's type has
			// SaveCalculatedDiscount set.
			if (SettingsProvider.Settings.FSMtypes != null &&
				SettingsProvider.Settings.FSMtypes.Any(x => x.Id == order.Template.FSMType.Id) &&
				SettingsProvider.Settings.FSMtypes.First(x => x.Id == order.Template.FSMType.Id).SaveCalculatedDiscount)
			{
				SpecialCalculation(order, null);
			}

			// Global levels can change item discounts, so item prices and TotalDiscount are
			// recomputed after them.
			if (order.Template != null && order.Template.FSMType.UiSettings.AllowDiscountEdit)
			{
				GlobalDiscountCalculationHelper.CalculateGlobalDiscount(order, GlobalLevelsSettingsProvider.Settings.ToList());
				foreach (var item in order.Items)
				{
					item.Price = item.UnitPrice * (1 - ((item.Discount / 100) + (item.DiscountNoleg / 100)));
					item.TotalPieces = item.Amount + item.FreePieces;
					item.BruttoPrice = item.UnitPrice * item.Amount;
					item.NettoPrice = item.Price * item.Amount;
					item.TotalDiscount = item.UnitPrice * ((item.Discount / 100) + (item.DiscountNoleg / 100)) * item.Amount;
				}
			}

			// Totals always come from item fields, so TotalDiscount is brutto minus netto, e.g. 90
			// − 85.5 = 4.5.
			order.TotalPrice = order.Items.Sum(x => x.BruttoPrice);
			order.SummaryNeto = order.Items.Sum(x => x.NettoPrice);
			order.TotalDiscount = order.TotalPrice - order.SummaryNeto;
		}
	}
}
