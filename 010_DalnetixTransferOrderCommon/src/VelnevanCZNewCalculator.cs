/*
 * Calculates per-item discounts on a transfer order from cached special offers. It also builds
 * offer records from an order's items and a price table for one item. Calculate clears each item's
 * discount fields, then stops if the order has no institution. Otherwise it filters the offers
 * through GetSpecialOffers and applies them by type in a fixed order: cooperation, exception,
 * blocking, credit note, then distributor actions. Most passes after cooperation touch only items
 * whose SalesDiscountId is still unset. Last come the warning and info messages and
 * SpecialCalculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto;
using System.Collections;
using Dalnetix.ModuleSettings;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Serilog;

namespace Dalnetix.TransferOrder.Common
{
	/// <summary>
	/// Keeps the base VelnevanCZCalculator as a fallback: Calculate hands the order to it when
	/// UseOldCalculator is set and the template is not of the all-in-one FSM type.
	/// </summary>
	public class VelnevanCZNewCalculator : VelnevanCZCalculator
	{

		protected IProductSearchService ProductSearchService { get; set; }
		protected IManageOrderService ManageOrderService { get; set; }

		/// <summary>
		/// When true, only orders that have a template, and whose template is not
		/// TO_FSMTYPE_ALLINONE, go to the base calculator; orders with no template always take the
		/// new path.
		/// </summary>
		protected bool UseOldCalculator { get; set; }

		public ISettingsProvider<ItemPriceSettings> ItemPriceSettingsProvider { get; set; }
		public ISettingsProvider<SpecialOfferTypes> SpecialOfferTypesProvider { get; set; }

		private static readonly ILogger log = Log.ForContext<VelnevanCZNewCalculator>();

		/// <summary>
		/// Each key is compared with SpecialOfferDetailDto.Type.Key to choose which pass, or which
		/// message, an offer belongs to.
		/// </summary>
		const string CentralniSpoluprace = "COOPERATION";
		const string Vyjimka = "EXCEPTION";
		const string Blokace = "BLOCKING";
		const string Dobropis = "DOBROPIS";
		const string Akce = "SD_DISTRIB_ACTIONS";
		const string Info = "INFO";
		const string Warning = "WARNING";
		/// <summary>
		/// Bundles the item price settings, the brutto level discounts and the base settings into
		/// one anonymous object.
		/// </summary>
		public override object ExportSettings()
		{
			return new
			{
				ItemPriceSettings = ItemPriceSettingsProvider.Settings,
				LevelsSettingsProvider.Settings.DiscountByBruttoLevels,
				SettingsProvider.Settings
			};
		}
		public override TransferOrderDto Calculate(TransferOrderDto order)
		{
			if (UseOldCalculator && order.Template != null && order.Template.FSMTypeKey != "TO_FSMTYPE_ALLINONE")
			{
				return base.Calculate(order);
			}

			log.Verbose(string.Format("---- Going to calculate discounts on TO {0} on institution {1} on date {2} on distributor {3} ", order.Id, order.Institution?.Name, order.Date.ToString(), order.DistributorName));

			// The reset runs before the institution check, so an order without an institution is
			// returned with every discount cleared rather than keeping stale values.
			foreach (var item in order.Items)
			{
				item.DiscountNoleg = 0;
				item.StoredDiscount = null;
				item.Discount = 0;
				item.FreePieces = 0;
				item.DistributorActionCode = "";
				item.SalesDiscountId = null;
				item.PrefferedRatio = null;
			}
			if (order.Institution == null)
			{
				return order;
			}
			var filter = new SpecialOffersSearchFilterDto
			{
				DistributorId = order.DistributorId,
				InstitutionId = order.Institution.Id,
				Profiles = order.Institution.SpecialOffersItems,
				TemplateId = order.TemplateId,
				Date = order.Date
			};

			// The cache key uses filter.Date when present and otherwise the date part of the order
			// date, together with the template id.
			IList<SpecialOfferDetailDto> list = GetSpecialOffers(filter, TOrder.Service.Contract.ET.SpecialOffers.ET[new DateIdKey { Date = filter.Date ?? order.Date.Date, Id = filter.TemplateId }]);

			// Cooperation offers claim an item by setting SalesDiscountId. When several match one
			// product, each overwrites the last, so the last in the list wins. The percentage goes
			// into DiscountNoleg, not Discount.
			foreach (var sd in list.Where(x => x.Type.Key == CentralniSpoluprace))
			{
				var item = order.Items.FirstOrDefault(x => x.ProductId == sd.ProductId);
				if (item != null)
				{
					item.SalesDiscountId = sd.Id;
					item.DistributorActionCode = sd.DistributorCode;
					item.DiscountNoleg = sd.Percentage ?? 0;
				}
			}

			// The order of these passes matters: an item that an earlier pass has claimed is
			// skipped by the later ones.
			ProcessActionType(Vyjimka, list, order);

			foreach (var sd in list.Where(x => x.Type.Key == Blokace))
			{
				var item = order.Items.FirstOrDefault(x => x.ProductId == sd.ProductId);
				// Blocking treats both null and Guid.Empty as unclaimed; the ProcessActionType
				// passes check only for null.
				if (item != null && (item.SalesDiscountId == null || item.SalesDiscountId == Guid.Empty))
				{
					ApplyDiscountOnItem(item, sd);
				}
			}

			ProcessActionType(Dobropis, list, order);
			ProcessActionType(Akce, list, order);

			// Messages are built after all passes and are based on the whole filtered offer list,
			// whether or not an offer was applied.
			foreach (var item in order.Items)
			{
				BuildCalculatorMessage(item, list);
			}
			SpecialCalculation(order, null);
			return order;
		}

		/// <summary>
		/// Applies one offer type in two steps. Cumulative offers are kept when
		/// IsPassingLevelsForProductGroup accepts the order for the offer's product group, and for
		/// its conditional group if one is set. All kept offers for a product then go to
		/// CalculateItem together. Non-cumulative offers are checked against the item alone: with
		/// Amount 10 and UnitPrice 25 the value is 250, so an offer with PiecesLevelFrom 12 is
		/// skipped and one with ValueLevelFrom 200 passes.
		/// </summary>
		private void ProcessActionType(string actionKey, IList<SpecialOfferDetailDto> allOffers, TransferOrderDto order)
		{
			var cumulativeOffers = new List<SpecialOfferDetailDto>();
			foreach (var sd in allOffers.Where(x => x.Type.Key == actionKey && x.IsCumulative))
			{
				if (this.IsPassingLevelsForProductGroup(order, sd.ProductGroupId, sd.PiecesLevelFrom, sd.ValueLevelFrom))
				{
					if (sd.ConditionalProductGroupId != null && !this.IsPassingLevelsForProductGroup(order, sd.ConditionalProductGroupId.Value, sd.ConditionalProductGroup_PiecesLevelFrom, sd.ConditionalProductGroup_ValueLevelFrom))
					{
						continue;
					}
					cumulativeOffers.Add(sd);
				}
			}
			if (cumulativeOffers.Count > 0)
			{
				foreach (var item in order.Items.Where(x => x.SalesDiscountId == null))
				{
					var itemSoffs = cumulativeOffers.Where(x => x.ProductId == item.ProductId).ToList();
					if (itemSoffs.Count > 0)
					{
						this.CalculateItem(item, itemSoffs, true);
					}
				}
			}
			// The SalesDiscountId filter is evaluated again here, after the cumulative step has
			// run.
			foreach (var item in order.Items.Where(x => x.SalesDiscountId == null))
			{
				var nonCumulativeOfferSeparatedByItem = new List<SpecialOfferDetailDto>();
				foreach (var sd in allOffers.Where(x => x.Type.Key == actionKey && !x.IsCumulative && x.ProductId == item.ProductId))
				{
					decimal totalValue = item.Amount * item.UnitPrice;
					decimal totalPieces = item.Amount;
					if (sd.PiecesLevelFrom != null && sd.PiecesLevelFrom > totalPieces)
					{
						continue;
					}
					if (sd.ValueLevelFrom != null && sd.ValueLevelFrom > totalValue)
					{
						continue;
					}

					if (sd.ConditionalProductGroupId != null && !this.IsPassingLevelsForProductGroup(order, sd.ConditionalProductGroupId.Value, sd.ConditionalProductGroup_PiecesLevelFrom, sd.ConditionalProductGroup_ValueLevelFrom))
					{
						continue;
					}
					nonCumulativeOfferSeparatedByItem.Add(sd);
				}
				if (nonCumulativeOfferSeparatedByItem.Count > 0)
				{
					this.CalculateItem(item, nonCumulativeOfferSeparatedByItem, true);
				}
			}

		}
		/// <summary>
		/// Offer names are sorted alphabetically under a Czech header; a message is set to an empty
		/// string when the item has no matching offers.
		/// </summary>
		private void BuildCalculatorMessage(TransferOrderItemDto item, IList<SpecialOfferDetailDto> offers)
		{
			IEnumerable<string> warnings = offers
				.Where(x => x.ProductId == item.ProductId && x.Type.Key == Warning)
				.OrderBy(x => x.Name).Select(x => x.Name);
			IEnumerable<string> infos = offers
				.Where(x => x.ProductId == item.ProductId && x.Type.Key == Info)
				.OrderBy(x => x.Name).Select(x => x.Name);

			item.CalculatorMessage = warnings.Count() > 0 ? "Pozor:" + Environment.NewLine + string.Join(Environment.NewLine, warnings) : "";
			item.CalculatorMessage2 = infos.Count() > 0 ? "Informace:" + Environment.NewLine + string.Join(Environment.NewLine, infos) : "";
		}

		/// <summary>
		/// An offer with a null institution or distributor matches any value. The product is
		/// checked only when filter.ProductId is given. ValidFrom is compared with the filter date,
		/// or today when that is missing. An offer with a TargetKeyType passes only if the
		/// institution profile entry with that ItemId has a value found in TargetKeys, ignoring
		/// case.
		/// </summary>
		public override IList<SpecialOfferDetailDto> GetSpecialOffers(SpecialOffersSearchFilterDto filter, IList<SpecialOfferDetailDto> list)
		{
			IList<SpecialOfferDetailDto> result = new List<SpecialOfferDetailDto>();
			foreach (var spof in list)
			{
				if (spof.InstitutionId != filter.InstitutionId && spof.InstitutionId != null)
				{
					continue;
				}
				if (spof.DistributorId != filter.DistributorId && spof.DistributorId != null)
				{
					continue;
				}

				if (spof.ProductId != filter.ProductId && filter.ProductId != null)
				{
					continue;
				}

				if (spof.ValidFrom != null && spof.ValidFrom > (filter.Date ?? DateTime.Today))
				{
					continue;
				}

				string value = null;
				if (filter.Profiles != null)
				{
					var profileValue = filter.Profiles.FirstOrDefault(x => x.ItemId == spof.TargetKeyType);
					if (profileValue != null)
					{
						value = profileValue.Value;
					}
				}

				if (spof.TargetKeyType == null || (value != null && spof.TargetKeys.Contains(value, StringComparer.CurrentCultureIgnoreCase)))
				{
					result.Add(spof);
				}
			}
			// When the filter carries an item, that item's messages are rebuilt from the filtered
			// list as a side effect.
			if (filter.Item != null)
			{
				BuildCalculatorMessage(filter.Item, result);
			}

			return result;
		}

		/// <summary>
		/// Makes one offer per order item, priced at ReturnPrice, valid from the order date to the
		/// shipping date. Each offer is linked to the all-in-one and action templates that list the
		/// item's product.
		/// </summary>
		public override IEnumerable<SpecialOfferDetailDto> GenerateSalesDiscounts(TransferOrderDto order)
		{
			var templates = ManageOrderService.GetTemplates(order.ShippingDate, order.Date, true, true, false, false, false, false, false).Where(x => x.FSMTypeKey == "TO_FSMTYPE_ALLINONE" || x.FSMTypeKey == "TO_FSMTYPE_AKCE").ToList();

			List<SpecialOfferDetailDto> result = new List<SpecialOfferDetailDto>();

			foreach (var item in order.Items)
			{
				var so = new SpecialOfferDetailDto
				{
					InstitutionId = order.Institution?.Id,
					Name = "Cena " + order.OwnerLastName + " " + order.Date.ToString("dd.MM.yy") + "-" + order.ShippingDate?.ToString("dd.MM.yy") + ", " + item.ReturnPrice.ToString("0.####"),
					Type = new DramerexTypeDto(new Guid("E5B49562-AB45-4AB9-BC7D-C780756B2B91")),
					DistributorId = order.DistributorId,
					DistributorCode = item.DistributorActionCode,
					Price = item.ReturnPrice,
					Percentage = item.Discount
				};

				ProductGroupDto pg = ProductSearchService.GetSeparatedGroup(item.ProductId);
				// If any product lacks a separated group, the whole method returns null and
				// discards the offers already built.
				if (pg == null)
					return null;
				so.ProductGroupId = pg.Id;


				so.ValidFrom = order.Date.Date;
				so.ValidTo = order.ShippingDate?.Date;
				so.RelatedTemplates = templates.Where(x => x.Items.Any(y => y.ProductId == item.ProductId)).ToList();

				result.Add(so);
			}
			return result;
		}

		/// <summary>
		/// The result starts with the first configured column name, keyed to the remaining names.
		/// Next comes a row under the empty key holding the unit price and final price. Each offer
		/// then adds a row under its own name. With UnitPrice 100, Rate 1.2, StartingFix 5 and VAT
		/// 0.21, the intermediate price is 125 and the final price 151.25. A 10 percent offer gives
		/// 90 and 136.125.
		/// </summary>
		public override IDictionary<string, object> CalculateItemInfo(SpecialOffersSearchFilterDto filter, TransferOrderItemDto item)
		{
			List<string> spoftypelist = SpecialOfferTypesProvider.Settings.SpecialOffers;
			IDictionary<string, object> result = new Dictionary<string, object>();

			result.Add(ItemPriceSettingsProvider.Settings.ColsNames[0], ItemPriceSettingsProvider.Settings.ColsNames.Skip(1));
			
			IList<SpecialOfferDetailDto> allOffers = GetSpecialOffers(filter, TOrder.Service.Contract.ET.SpecialOffers.ET[new DateIdKey { Date = filter.Date.HasValue ? filter.Date.Value : DateTimeExtension.ToUtcDate(DateTime.Today), Id = filter.TemplateId }]);

			var offers = allOffers.Where(x => x.ProductId == item.ProductId).ToList();

			offers = offers.Where(x => spoftypelist.Contains(x.Type.Key)).ToList();

			ValuesByLevel valuesLevel;
			// The first price band is used whose range holds the unit price (an open LevelTo means
			// no upper bound) and whose Key equals the product's Idno3.
			valuesLevel = ItemPriceSettingsProvider.Settings.ValuesByLevel.FirstOrDefault(x => x.LevelFrom <= item.UnitPrice && (x.LevelTo >= item.UnitPrice || x.LevelTo == null) && x.Key == item.Product.Idno3);

			if (valuesLevel == null)
			{
				return result;
			}
			var dph = ItemPriceSettingsProvider.Settings.VatLevels.FirstOrDefault(x => x.Key == item.Product.Idno3);

			// FirstOrDefault on a dictionary returns a default pair when no VAT level matches, so
			// comparing against that default detects a missing entry.
			if (dph.Equals(default(KeyValuePair<string, decimal>)))
			{
				return result;
			}

			var list = new List<decimal>();
			var start = item.UnitPrice;
			var op = item.UnitPrice * valuesLevel.Rate + valuesLevel.StartingFix;
			var finalnet = op * (1 + dph.Value);

			list.Add(start);
			list.Add(finalnet);
			result.Add("", list);

			foreach (var spof in offers)
			{
				list = new List<decimal>();
				// Percentage is a whole percent, so it is divided by 100; a missing percentage
				// leaves the price unreduced.
				var actionstart = start * (1 - ((spof.Percentage.HasValue ? spof.Percentage.Value / 100 : 0)));
				var actionNet = op * (1 - ((spof.Percentage.HasValue ? spof.Percentage.Value / 100 : 0))) * (1 + dph.Value);

				list.Add(actionstart);
				list.Add(actionNet);

				// If two offers share a name, only the first one's row is kept.
				if (!result.ContainsKey(spof.Name))
					result.Add(spof.Name, list);
			}

			return result;
		}


		/// <summary>
		/// Passes every argument through unchanged to CalculateRatioIm.
		/// </summary>
		public override void CalculateRatio(TransferOrderItemDto item, TransferOrderDto order, bool calculateBestRatio)
		{
			CalculateRatioIm(item, order, calculateBestRatio);
		}
	}
}
