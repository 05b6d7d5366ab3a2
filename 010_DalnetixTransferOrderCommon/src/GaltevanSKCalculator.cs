/*
 * Adjusts a base summary calculator for one discount scheme by overriding some of its calculation
 * steps. After the base step runs, Fsm1 and Fsm4 copy the order's summary discount percentage onto
 * every item's DiscountNoleg. Fsm6 gives that percentage only to eligible items and rebuilds the
 * order totals. Fsm5 does not call the base and recomputes netto from each item's DiscountNoleg.
 * Calculate fills in missing stored discounts before handing the order to the base.
 */
namespace Dalnetix.TransferOrder.Common
{
	using Dalnetix.Core.Dto;
	using Dalnetix.Product.Service.Contract;
	using Dalnetix.Product.Service.Contract.Dto;
	using Dalnetix.Product.Service.Contract.ET;
	using Dalnetix.TOrder.Service.Contract.Dto;
	using Serilog;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	class GaltevanSKCalculator : GaltevanSKSummaryCalculator
	{
		private static readonly ILogger Log = Serilog.Log.ForContext<GaltevanSKCalculator>();

		protected override TransferOrderDto CalculateFsm1(TransferOrderDto order, IList<TransferOrderDto> family)
		{
			order = base.CalculateFsm1(order, family);

			foreach (TransferOrderItemDto item in order.Items)
			{
				item.DiscountNoleg = order.SummaryTotalDiscountPercentage;
			}

			return order;
		}

		protected override TransferOrderDto CalculateFsm4(TransferOrderDto order, IList<TransferOrderDto> family)
		{
			order = base.CalculateFsm4(order, family);

			foreach (TransferOrderItemDto item in order.Items)
			{
				item.DiscountNoleg = order.SummaryTotalDiscountPercentage;
			}

			return order;
		}

		protected override TransferOrderDto CalculateFsm5(TransferOrderDto order)
		{
			decimal discount = 0;
			decimal neto = 0;

			foreach (var item in order.Items)
			{
				// For example, Amount 10, Price 5 and DiscountNoleg 20 give 10*5*80/100 = 40.
				item.NettoPrice = item.Amount * item.Price * (100 - item.DiscountNoleg) / 100;
				neto += item.NettoPrice;
				discount += item.BruttoPrice - item.NettoPrice;
			}

			order.TotalDiscount = discount;
			order.SummaryNeto = neto;

			return order;
		}

		protected override TransferOrderDto CalculateFsm6(TransferOrderDto order, IList<TransferOrderDto> family)
		{
			order = base.CalculateFsm6(order, family);

			//luam exceptiile
			var excGrp = ProductSearchService.GetProductGroupsByTypeKey(ProductGroupTypes.TO_ExcludedGroups.Key);
			var exceptions = excGrp.SelectMany(x => x.Items).Select(x => x.Product.Id);

			foreach (var item in order.Items)
			{
				// Only items with no discount of their own, no free pieces and no place in an
				// excluded group get the order-level percentage; every other item gets 0.
				if (item.Discount == 0 && item.FreePieces == 0 && !exceptions.Contains(item.Product.Id))
				{
					item.DiscountNoleg = order.SummaryTotalDiscountPercentage;
				}
				else
				{
					item.DiscountNoleg = 0;
				}
			}

			decimal bruto = 0;
			decimal parcial100 = 0;
			decimal parcialDiscount1 = 0;
			decimal parcialDiscount2 = 0;

			foreach (var item in order.Items)
			{
				bruto += item.BruttoPrice;
				// parcial100 uses the same eligibility test as the loop above, so it sums the
				// brutto that the order-level percentage applies to.
				parcial100 += item.Discount == 0 && item.FreePieces == 0 && !exceptions.Contains(item.Product.Id) ? item.BruttoPrice : 0;
				// This is computed from UnitPrice, not Price; for example, Amount 4, UnitPrice 25
				// and DiscountNoleg 10 add 10.
				parcialDiscount1 += item.Discount == 0 && item.FreePieces == 0 && !exceptions.Contains(item.Product.Id) ?
					(item.Amount * item.UnitPrice * (item.DiscountNoleg) / 100) : 0;
				// Items with their own discount count here even if they have free pieces or are in
				// an excluded group.
				parcialDiscount2 += item.Discount != 0 ? (item.Amount * item.UnitPrice * (item.Discount) / 100) : 0;
			}

			order.TotalDiscount = parcialDiscount1 + parcialDiscount2;
			order.SummaryBruto = bruto;
			order.SummaryTotalLeveled = parcial100;
			order.SummaryDiscountParcial1 = parcialDiscount1;
			order.SummaryDiscountParcial2 = parcialDiscount2;

			return order;
		}

		public override TransferOrderDto Calculate(TransferOrderDto order)
		{
			Log.Verbose("---- Going to calculate discounts on TO {0} on institution {1} on date {2} on distributor {3} ",
				order.Id, order.Institution?.Name, order.Date, order.DistributorName);

			try
			{
				// Items with no stored discount get 0 before the base calculation runs.
				foreach (var ii in order.Items.Where(ii => !ii.StoredDiscount.HasValue))
				{
					ii.StoredDiscount = 0;
				}
				order = base.Calculate(order);
			}
			catch (Exception e)
			{
				Log.Verbose(e, "Calculation failed");
				// The failure is logged at verbose level, and the exception is rethrown with its
				// original stack.
				throw;
			}

			return order;
		}
	}
}
