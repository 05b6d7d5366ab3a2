/*
 * Computes gross-to-net discounts by specialising the inherited calculator. The constructor's
 * DbColumnMap binds each discount code to a calculation class and summary flags, and
 * HandleTransferOrders turns transfer orders in a date window into code-E discounts appended to
 * the caller's list. The Load* overrides fill item prices and bonuses from approved discounts,
 * with codes 1–3 taking precedence over code 4. Each sales record is wrapped in the nested result
 * wrapper. Its price lookups feed the nested classes' CalculateItem, and its CalculateTotal sums
 * the per-code results, counting either the individual or the global lowered-price result but not
 * both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using NHibernate.Criterion;
using static Dalnetix.GrossToNet.Custom.CyroraCzCalculator;

namespace Dalnetix.GrossToNet.Custom
{
	public class GaltevanCzCalculator : FentafenCzCalculator
	{
		private IHibernateDaoSupportImpl Dao { get; set; }

		/// <summary>
		/// Returned by GetChainProfileId, so the evaluation constructors below pass it to
		/// GetActualSalesData through calculator.GetChainProfileId().
		/// </summary>
		private readonly Guid CHAIN_PROFILE = new Guid("87B8196C-8443-4D3B-8FEC-15E9DA1CCBBD");

		/// <summary>
		/// A transfer order that reached this state is dated by the day it entered it rather than
		/// by its own date.
		/// </summary>
		private readonly Guid CONFIRMED_TO_STATE = new Guid("F145D0F4-FEAF-4B0F-A795-A88AEF328C32");

		public override Guid? GetChainProfileId() => this.CHAIN_PROFILE;

		public GaltevanCzCalculator()
		{
			// Codes are the keys the result wrapper later uses in Get and GetDiscount. "1" and "3"
			// share one calculation class, as do "E" and "F"; the flags differ per code, e.g. only
			// 1 and 3 carry ApprovedFinancialBonus and only 1–3 carry ApprovedGlobalLoweredPrice.
			DbColumnMap = new Dictionary<string, DiscountDetail>
			{
				{ "1", new DiscountDetail("1_NC_INDIVIDUAL", typeof(NC_Individual_GaltevanCZ),
					SummaryType.CenaVyrobce | SummaryType.ApprovedFinancialBonus | SummaryType.CostPrice | SummaryType.CenaUhradaADoplatek | SummaryType.MaxSlevaAMarze | SummaryType.ApprovedGlobalLoweredPrice) },
				{ "2", new DiscountDetail("2_NC_RET", typeof(NC_Retezec_GaltevanCZ),
					SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.CenaUhradaADoplatek | SummaryType.MaxSlevaAMarze | SummaryType.ApprovedGlobalLoweredPrice) },
				{ "3", new DiscountDetail("3_NC_HOLD", typeof(NC_Individual_GaltevanCZ),
					SummaryType.CenaVyrobce | SummaryType.ApprovedFinancialBonus | SummaryType.CostPrice | SummaryType.CenaUhradaADoplatek | SummaryType.MaxSlevaAMarze | SummaryType.ApprovedGlobalLoweredPrice) },
				{ "4", new DiscountDetail("4_NC_GLOBAL", typeof(NC_Global_GaltevanCZ),
					SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.CenaUhradaADoplatek | SummaryType.MaxSlevaAMarze) },
				{ "5", new DiscountDetail("5_FB_INDI", typeof(FB_Instituce_GaltevanCZ),
					SummaryType.CenaVyrobce | SummaryType.ApprovedLoweredPrice | SummaryType.CostPrice | SummaryType.CenaUhradaADoplatek | SummaryType.MaxSlevaAMarze) },
				{ "6", new DiscountDetail("6_FB_RET", typeof(FB_Retezec_GaltevanCZ),
					SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.CenaUhradaADoplatek | SummaryType.MaxSlevaAMarze) },
				{ "7", new DiscountDetail("7_FB_HOLD", typeof(FB_Individual_GaltevanCZ),
					SummaryType.CenaVyrobce | SummaryType.ApprovedLoweredPrice | SummaryType.CostPrice | SummaryType.CenaUhradaADoplatek | SummaryType.MaxSlevaAMarze) },
				{ "8", new DiscountDetail("8_VYHOD_INDI", typeof(FB_Vyhodnoceni_GaltevanCZ),
					SummaryType.CenaVyrobce | SummaryType.ApprovedLoweredPrice | SummaryType.AllFinancialBonusesIndividual) },
				{ "9", new DiscountDetail("9_VYHOD_RET", typeof(FB_Vyhodnoceni_Retezec_GaltevanCZ),
					SummaryType.CenaVyrobce | SummaryType.ApprovedLoweredPrice | SummaryType.AllFinancialBonusesChain) },
				{ "E", new DiscountDetail("E_FB_TO_APPROVE", typeof(TransferOrderDiscount_GaltevanCZ), SummaryType.CenaVyrobce) },
				{ "F", new DiscountDetail("F_FB_TO_AUTOMAT", typeof(TransferOrderDiscount_GaltevanCZ), SummaryType.CenaVyrobce) },
			};
		}

		protected override void HandleTransferOrders(List<BaseDiscount> discounts, DateTime since, DateTime? to)
		{
			var filter = new TransferOrderSearchFilterDto
			{
				DateFrom = since,
				DateTo = to,
			};
			// ToStateIds, when set, replaces the three default states entirely rather than adding
			// to them.
			filter.States = ToStateIds ?? new List<Guid>
			{
				new Guid("63A99DA9-AC67-4399-B71D-B47988B288CA"),
				new Guid("412BECA9-94A8-4A1B-A661-26ECBAC04BA8"),
				new Guid("1C0F2AC4-BE8A-4646-BC79-3539E7DD3D1E"),
			};
			filter.LoadItems = true;

			// Orders with no items are dropped because each produces one discount built from its
			// items; one template id is excluded outright.
			var orders = ManageOrderService.SearchOrderWithoutPaging(filter, new SortingInfoDto())
				.Where(x => x.Items.Any() && x.TemplateId != new Guid("654842CB-559D-4234-86BF-DC49FCD9B386"))
				.ToList();
			// With no matching orders nothing is added and GenerateDummySalesData is not called.
			if (!orders.Any())
				return;

			var template = Service.GetTemplates().FirstOrDefault(x => x.Id == new Guid("CB46EFE5-E4F3-E411-828B-28D24461B484"));
			// One GetTemplate call per distinct template id rather than per order. The FSMTypeKey
			// picked here selects how items are converted in the switch below.
			var templateKeys = orders.Select(o => o.TemplateId).Distinct()
				.ToDictionary(id => id, id => ManageOrderService.GetTemplate(id, false, true, false, false, false, null).FSMTypeKey);

			foreach (var order in orders)
			{
				// If the order has no confirmed-state entry, the order's own date is used; both
				// are cut to the calendar day.
				var confirmed = ManageOrderService.GetTransferOrderStates(order.Id, null)
					.FirstOrDefault(x => x.State.Id == CONFIRMED_TO_STATE);
				var discount = new G2NDiscountDto
				{
					Template = template,
					Date = confirmed != null ? confirmed.Date.Date : order.Date.Date,
					Owner = new UserDto(order.Owner),
					State = new DramerexTypeDto(new Guid("90419323-C4D5-4CD4-AA95-347BE9E695E3")),
					Type = new DramerexTypeDto(new Guid("CB46EFE5-E4F3-E411-828B-28D24461B484")),
				};
				// The key matches the name given to code "E" in DbColumnMap.
				discount.Type.Key = "E_FB_TO_APPROVE";

				switch (templateKeys[order.TemplateId])
				{
					case "TO_KLASIK":
						// For a fractional numeric Amount, Convert.ToInt32 rounds to the nearest
						// whole number, ties to even, instead of truncating.
						discount.Items = order.Items.Select(x => new G2NDiscountItemDto
						{
							Product = new ProductDto(x.ProductId),
							Amount = Convert.ToInt32(x.Amount),
							TransferOrderValueId = x.Id,
							FinancialBonus = x.Discount,
						}).ToList();
						break;
					case "TO_RABAT":
						// Free pieces are booked as a 100 % bonus, so the transfer-order
						// calculation charges their full price: 3 free pieces at a price of 50
						// give a discount of -150.
						discount.Items = order.Items.Select(x => new G2NDiscountItemDto
						{
							Product = new ProductDto(x.ProductId),
							Amount = Convert.ToInt32(x.FreePieces),
							TransferOrderValueId = x.Id,
							FinancialBonus = 100m,
						}).ToList();
						break;
					case "TO_DOBROPIS":
						discount.Items = order.Items.Select(x => new G2NDiscountItemDto
						{
							Product = new ProductDto(x.ProductId),
							Amount = Convert.ToInt32(x.Amount),
							TransferOrderValueId = x.Id,
							FinancialBonus = x.Discount,
						}).ToList();
						break;
					case "TO_HISTORIC":
						// Amount and percentage are zeroed so the transfer-order calculation takes
						// its absolute branch, using CashDiscount whenever it is positive.
						discount.Items = order.Items.Select(x => new G2NDiscountItemDto
						{
							Product = new ProductDto(x.ProductId),
							Amount = 0,
							TransferOrderValueId = x.Id,
							FinancialBonus = 0m,
							BonusAbsolut = x.CashDiscount,
						}).ToList();
						break;
				}

				discount.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();
				// DistributorId.Value throws InvalidOperationException for an order without a
				// distributor, which aborts the whole run.
				discount.DistributorInstitutions.Add(new G2NDiscountDistribInstDto
				{
					DistributorId = order.DistributorId.Value,
					DistributorInstitutionCode = order.DistribInstCode,
				});
				discounts.Add(CreateDiscount(discount));
			}

			// Runs only after every order has been turned into a discount.
			var orderIds = orders.Select(o => o.Id).ToList();
			ManageOrderService.GenerateDummySalesData(orderIds);
		}

		protected override ResultWrapper GetWrapper(SalesData sd, List<BaseDiscount> discounts)
		{
			return new GaltevanResultWrapper(this, sd, discounts);
		}

		protected override void LoadLoweredPrice(G2NDiscountDto discount)
		{
			// Codes 1–3 bound to an institution or distributor-institution code fill RealPrice
			// first. Code 4 without binding only fills items whose RealPrice is still 0, so an
			// individual price is never overwritten by the global one.
			LoadApprovedByInstitutionOrDistrInstCode(discount,
				(G2NDiscountItemDto item, G2NDiscountItemDto approved) => { item.RealPrice = approved.LoweredPrice; },
				false, new[] { "1", "2", "3" });
			// This helper takes codes as chars, whereas the one above takes strings.
			LoadApprovedWithoutDistrInstBinding(discount,
				(G2NDiscountItemDto item, G2NDiscountItem approved) =>
				{
					if (item.RealPrice == 0)
						item.RealPrice = approved.LoweredPrice;
				},
				new[] { '4' });
		}

		protected override void LoadGlobalLoweredPrice(G2NDiscountDto discount)
		{
			LoadApprovedWithoutDistrInstBinding(discount,
				(G2NDiscountItemDto item, G2NDiscountItem approved) => { item.ExistujiciGlobalneSnizenaCena = approved.LoweredPrice; },
				new[] { '4' });
		}

		protected override void LoadFinancialBonuses(G2NDiscountDto discount)
		{
			LoadApprovedByInstitutionOrDistrInstCode(discount,
				(G2NDiscountItemDto item, G2NDiscountItemDto approved) => { item.ExistujiciFinancniBonus = approved.FinancialBonus; },
				false, new[] { "5", "6", "7" });
		}

		#region CUstom calculation methods

		/// <summary>
		/// Finanční bonus individuální - výpočet celkového finančního bonusu individuální z transferových příkazů
		/// </summary>
		protected class FB_Individual_GaltevanCZ :
			FinancniBonus
		{
			public FB_Individual_GaltevanCZ(G2NDiscountDto data,
			GaltevanCzCalculator calculator)
			: base(data, calculator)
			{
			}

			public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
			{
				// The real price is the lowest of producer price and lowered prices; see
				// GetRealPrice below.
				var price = result.GetRealPrice(item.Product.Id);
				// A percentage of the sales value, made negative: 10 pieces at price 200 with a
				// bonus of 5 give -100.
				return new GrossToNetResult
				{
					Discount = -1m * result.SalesData.Count * price * item.FinancialBonus / 100,
					Amount = result.SalesData.Count,
				};
			}
		}

		/// <summary>
		/// Finanční bonus instituce 
		/// </summary>
		protected class FB_Instituce_GaltevanCZ :
			FB_Individual_GaltevanCZ
		{
			/// <summary>
			/// Distributor-Instituce kódy načtené pro celý následující výpočet. 
			/// Malá optimalizace použitá:
			/// načtou se jednou v konstruktoru, aby si je každý result wrapper nemusel načítat sám.
			/// </summary>
			private readonly List<SimpleDistributorInstitutionCode> _preloadedDistributorCodes;

			private class SimpleDistributorInstitutionCode
			{
				public Guid InstitutionId { get; set; }
				public int Vdl { get; set; }
				public Guid DistributorId { get; set; }
				public Guid? ParentDistributorId { get; set; }
				public DateTime ValidFrom { get; set; }
				public DateTime ValidTo { get; set; }
				public string CustomerCode { get; set; }
			}

			public FB_Instituce_GaltevanCZ(G2NDiscountDto data,
			GaltevanCzCalculator calculator)
			: base(data, calculator)
			{
				// Loads, once per discount, the approved active codes whose institution has a Vdl,
				// limited to the institutions this discount lists. A missing ValidFrom or ValidTo
				// becomes MinValue or MaxValue, so the code is open-ended on that side.
				var ids = Data.DistributorInstitutions.Select(di => di.Institution.Id).ToList();
				var predef = calculator.Dao.GetActive<DistributorInstitutionCode>()
					.AddActiveFlag()
					.Where(dic => ids.Contains(dic.Institution.Id) && dic.Approved && dic.Institution.Vdl != null)
					.ToList();
				this._preloadedDistributorCodes = new List<SimpleDistributorInstitutionCode>();
				foreach (var dic in predef)
				{
					_preloadedDistributorCodes.Add(new SimpleDistributorInstitutionCode
					{
						InstitutionId = dic.Institution.Id,
						Vdl = dic.Institution.Vdl.GetValueOrDefault(),
						DistributorId = dic.Distributor.Id,
						ValidFrom = dic.ValidFrom ?? DateTime.MinValue,
						ValidTo = dic.ValidTo ?? DateTime.MaxValue,
						CustomerCode = dic.CustomerCode
					});
				}
			}

			/// <summary>
			/// Four gates in order: discount validity on the sales date, an item for the product
			/// with a non-zero bonus valid on that date, preloaded codes matching the sales Vdl and
			/// distributor, and finally one of the discount's distributor institutions that uses
			/// such an institution.
			/// </summary>
			public override bool IsApplicable(ResultWrapper result)
			{
				if ((result.Date < Data.ValidFrom) || (result.Date > Data.ValidTo))
				{
					return false;
				}

				if (!Data.Items.Any(i => (i.Product.Id == result.ProductId) && i.FinancialBonus != 0
					&& (!i.ValidFrom.HasValue || result.Date >= i.ValidFrom.Value) && (!i.ValidTo.HasValue || result.Date <= i.ValidTo.Value)))
				{
					return false;
				}

				var distributor = new List<Guid>();
				distributor.Add(result.DistributorId);
				// A default Guid means no parent, so only the sales distributor itself is matched.
				if (result.DistributorParentId != default(Guid))
					distributor.Add(result.DistributorParentId);

				var validInstitutions = this._preloadedDistributorCodes
					.IsDateValidInclusive(
											dic => result.Date,
											dic => dic.ValidFrom,
											dic => dic.ValidTo)
					.Where(dic =>
						{
							return dic.Vdl == result.SalesData.Vdl
							&& (distributor.Contains(dic.DistributorId)
								|| (dic.ParentDistributorId.HasValue && distributor.Contains(dic.ParentDistributorId.Value)));
						}).Select(dic => dic.InstitutionId).ToList();

				if (!validInstitutions.Any())
				{
					return false;
				}

				// A distributor institution with no DistributorId matches any distributor, but its
				// institution must still be among the validated ones.
				return Data.DistributorInstitutions
					.IsDateValidInclusive(
											di => result.Date,
											di => di.ValidFrom,
											di => di.ValidTo)
					.Any(di => (!di.DistributorId.HasValue || distributor.Contains(di.DistributorId.Value)) && validInstitutions.Contains(di.Institution.Id));
			}
		}



		/// <summary>
		/// Finanční bonus řetězce 
		/// </summary>
		protected class FB_Retezec_GaltevanCZ :
			BezHranic
		{
			public FB_Retezec_GaltevanCZ(G2NDiscountDto data,
			GaltevanCzCalculator calculator)
			: base(data, calculator)
			{
			}

			public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
			{
				// The percentage comes from GetFinancialBonus for this product and the sales
				// record's distributor institution rather than from the item. It is reported in
				// Bonus next to the discount it produced.
				var fb = GetFinancialBonus(item.Product.Id, new DistributorInstitution(result.SalesData, base.Calculator));
				var price = result.GetRealPrice(item.Product.Id);
				return new GrossToNetResult
				{
					Discount = -1 * result.SalesData.Count * price * fb / 100,
					Amount = result.SalesData.Count,
					Bonus = fb,
				};
			}
		}

		protected class NC_Individual_GaltevanCZ :
			SnizenaCena
		{
			public NC_Individual_GaltevanCZ(G2NDiscountDto data,
				GaltevanCzCalculator calculator)
				: base(data, calculator)
			{
			}
		}

		protected class NC_Retezec_GaltevanCZ :
			BezHranic
		{
			public NC_Retezec_GaltevanCZ(G2NDiscountDto data,
				GaltevanCzCalculator calculator)
				: base(data, calculator)
			{
			}
		}


		/// <summary>
		/// Snížená cena globální - výpočet ceny absolutní ze snížené ceny 
		/// </summary>
		protected class NC_Global_GaltevanCZ :
			SnizenaCena
		{
			public NC_Global_GaltevanCZ(G2NDiscountDto data,
				GaltevanCzCalculator calculator)
				: base(data, calculator)
			{
			}

			/// <summary>
			/// The discount applies when the sales date lies in its range, one of its distributor
			/// institutions matches the sales distributor or its parent on that date, and an item
			/// for the product is valid on that date.
			/// </summary>
			public override bool IsApplicable(ResultWrapper result)
			{
				if ((result.Date < Data.ValidFrom) || (result.Date > Data.ValidTo))
				{
					return false;
				}

				if (!Data.DistributorInstitutions.Any(di => ((di.DistributorId == result.DistributorId) || di.DistributorId == result.DistributorParentId)
					&& (!di.ValidFrom.HasValue || result.Date >= di.ValidFrom.Value) && (!di.ValidTo.HasValue || result.Date <= di.ValidTo.Value)))
				{
					return false;
				}

				return Data.Items.Any(i => (i.Product.Id == result.ProductId)
					&& (!i.ValidFrom.HasValue || result.Date >= i.ValidFrom.Value) && (!i.ValidTo.HasValue || result.Date <= i.ValidTo.Value));
			}

			public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
			{
				var loweredPrice = result.GetLoweredPrice(item.Product.Id);
				var priceVyrobce = CenaVyrobce(item.Product.Id, result.SalesData.Date);

				decimal discount = 0;
				// GetLoweredPrice equals the producer price only when no individual price 1–3
				// lowers it, so the global price counts only for products without one.
				if (loweredPrice == priceVyrobce)
				{
					discount = item.LoweredPrice - priceVyrobce;
				}
				// Only reductions count: producer price 120 and global price 100 give -20 per
				// piece, or -60 for 3 pieces, while a global price of 130 gives 0.
				if (discount > 0)
					discount = 0;
				return new GrossToNetResult
				{
					Discount = result.SalesData.Count * discount,
					Amount = result.SalesData.Count,
				};
			}
		}

		/// <summary>
		/// Finanční bonus řetězce a instituce -výpočet finančního bonusu řetězce a instituce
		/// </summary>
		protected class FB_Vyhodnoceni_GaltevanCZ :
			FinancniBonusKorekceVolna
		{
			public FB_Vyhodnoceni_GaltevanCZ(G2NDiscountDto data,
				CyroraCzCalculator calculator)
				: base(data, calculator, false)
			{
				// The flags are set before GetActualSalesData is called with this calculator's
				// chain profile id.
				GenerateMissingSales = new[] { data.Id };
				AllowMultipleApplication = true;
				calculator.DiscountDao.GetActualSalesData(data, calculator.GetChainProfileId(), false);
			}
		}

		/// <summary>
		/// Finanční bonus řetězce - výpočet celkového finančního bonusu řetězce z transferových příkazů
		/// </summary>
		protected class FB_Vyhodnoceni_Retezec_GaltevanCZ :
			BezHranic
		{
			public FB_Vyhodnoceni_Retezec_GaltevanCZ(G2NDiscountDto data, CyroraCzCalculator calculator)
				: base(data, calculator)
			{
				GenerateMissingSales = new[] { data.Id };
				AllowMultipleApplication = true;
				calculator.DiscountDao.GetActualSalesData(data, calculator.GetChainProfileId(), false);
			}

			public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
			{
				// One key per discount and product, so repeated calls for the same product across
				// sales records meet the same entries in the two shared lists.
				var applied = new AppliedKey(Data.Id, result.ProductId, null, "");
				var retval = new GrossToNetResult
				{
					Amount = result.SalesData.Count,
				};
				// The check-then-add on the shared lists is done under _lock so two calls cannot
				// both apply the same key.
				lock (_lock)
				{
					var bylJiZApplikovanejako_Absolut = _alreadyAppliedAsAbsolut.Count(x => (x.Equals(applied))) > 0;
					var bylJizapplikovan = akz.Count(x => x.Equals(applied));
					// With a sales count of 0, the whole absolute bonus is booked once, unless the
					// key was already applied in either way.
					if (retval.Amount == 0)
					{
						if (bylJiZApplikovanejako_Absolut || bylJizapplikovan > 0)
							return retval;
						retval.Discount = -item.BonusAbsolut;
						_alreadyAppliedAsAbsolut.Add(new AppliedKey(Data.Id, result.ProductId, null, ""));
					}

					else if (!bylJiZApplikovanejako_Absolut)
					{
						// Otherwise the absolute bonus is spread by volume: BonusAbsolut 1000,
						// Gross 5000 and Volume 500 give -100. This is skipped once the key has
						// been booked as absolute.
						retval.Discount = -1 * result.SalesData.Volume * (item.BonusAbsolut / item.Gross);
						akz.Add(new AppliedKey(Data.Id, result.ProductId, null, ""));
					}
				}
				return retval;
			}
		}

		/// <summary>
		/// TO je stejná jako fentafen, až na to, že se při ní vypočítávají itemy po jednom.
		/// </summary>
		protected class TransferOrderDiscount_GaltevanCZ :
			CyroraCzCalculator.TransferOrderDiscount
		{
			public TransferOrderDiscount_GaltevanCZ(G2NDiscountDto data,
				CyroraCzCalculator calculator)
				: base(data, calculator)
			{
			}
			public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
			{
				// Uses the item's own Amount rather than the sales count, and the producer price
				// on the wrapper's date.
				var price = CyroraCzCalculator.CenaVyrobce(item.Product.Id, result.Date);
				decimal bonus;
				// A positive absolute amount wins over the percentage: Amount 4, FinancialBonus 10
				// and price 50 give -20 only when BonusAbsolut is 0 or less.
				if (item.BonusAbsolut > 0)
				{
					bonus = -item.BonusAbsolut;
				}
				else
				{
					bonus = -item.Amount * item.FinancialBonus / 100m * price;
				}
				return new GrossToNetResult
				{
					Discount = bonus,
					Amount = item.Amount,
					Bonus = item.FinancialBonus,
				};
			}
		}

		#endregion

		protected class GaltevanResultWrapper :
			CyroraCzCalculator.ResultWrapper
		{
			/// <summary>
			/// A static field, so the production price list is read once for the type and shared by
			/// every wrapper.
			/// </summary>
			private static readonly IList<ProductPriceDto> ProductionPrices
				= ProductPrices.ET[new ProductPricesKey(ProductPriceTypes.ProductionPrice.Id, true)];


			public GaltevanResultWrapper(CyroraCzCalculator calculator, SalesData salesData, List<CyroraCzCalculator.BaseDiscount> discounts)
				: base(calculator, salesData, discounts)
			{

			}

			public override GrossToNetResult CalculateTotal()
			{
				var productionPrice = (ProductionPrices.IsDateValidInclusive(pp => SalesData.Date, pp => pp.ValidFrom, pp => pp.ValidTo)
				.FirstOrDefault(pp => pp.ProductId == this.ProductId)?.Price ?? 0);
				var bonusInst = Get("4");
				var bonusInd = Get("1", "2", "3");
				// Either code is counted, never both: individual -30 and global -50 give -30,
				// while an individual result of 0 falls back to the global -50.
				var bonus1 = bonusInd < 0 ? bonusInd : bonusInst; // z nějakého důvodu POUZE ve prospěch lékárny; 
				var bonus2 = Get("5", "6", "7");
				var bonus3 = Get("E", "F");
				// Financial bonuses 5–7 and transfer-order discounts E and F are always added on
				// top of the chosen lowered-price result.
				var bonuss = bonus1 + bonus2 + bonus3;
				return new GrossToNetResult
				{
					SalesData = SalesData,
					Discount = bonuss
				};
			}

			/// <summary>
			/// Takes the lowest of producer price, the related 1–3 item's lowered price and the
			/// related 4 item's lowered price: 120, 110 and 100 give 100. A code without a related
			/// item is skipped.
			/// </summary>
			public override decimal GetRealPrice(Guid productId)
			{
				//INDIVIDUAL_DISCOUNT
				var result = CyroraCzCalculator.CenaVyrobce(productId, Date);
				var bi = GetDiscount("1", "2", "3");
				var i = bi?.FindRelatedItem(this);
				if (i != null)
				{
					result = Math.Min(result, i.LoweredPrice);
				}
				//INSTITUTION_DISCOUNT
				bi = GetDiscount("4");
				i = bi?.FindRelatedItem(this);
				if (i != null)
				{
					result = Math.Min(result, i.LoweredPrice);
				}
				return result;
			}

			public override decimal GetLoweredPrice(Guid productId)
			{
				// Unlike GetRealPrice this ignores the global price "4", so NC_Global_GaltevanCZ
				// can tell whether an individual price applies.
				var result = CyroraCzCalculator.CenaVyrobce(productId, this.Date);
				var bi = GetDiscount("1", "2", "3");
				var i = bi?.FindRelatedItem(this);
				if (i != null)
				{
					result = Math.Min(result, i.LoweredPrice);
				}
				return result;
			}
		}
	}

}
