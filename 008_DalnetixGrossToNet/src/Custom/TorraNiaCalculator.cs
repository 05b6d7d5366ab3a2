using Dalnetix.Cache;
using Dalnetix.Common.Dto;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.ModuleSettings;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using Spring.Data;
using Spring.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.GrossToNet.Custom
{
	public class TorraNiaCalculator : FentafenCzCalculator
    {
		private readonly Guid CHAIN_PROFILE = new Guid("77286F28-5A98-4A16-85E5-E24072299F29");

        public TorraNiaCalculator() : base()
        {
	        // B and D are replaced here with the Accord discount types; E, F and Q keep their
	        // columns and only change the discount class.
	        DbColumnMap["B"] = new DiscountDetail("B_SNIZ_CENA", typeof(SnizenaCena), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.ApprovedLoweredPrice | SummaryType.ApprovedFinancialBonus | SummaryType.CostPrice | SummaryType.MtpPrice | SummaryType.MinMaxAvgPrice);
	        DbColumnMap["D"] = new DiscountDetail("D_FIN_BONUS", typeof(FinancniBonusAccord), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.ApprovedLoweredPrice | SummaryType.ApprovedFinancialBonus | SummaryType.CostPrice | SummaryType.MtpPrice | SummaryType.MinMaxAvgPrice);
	        DbColumnMap["E"].DiscountType = typeof(TransferOrderAccordDiscount);
	        DbColumnMap["F"].DiscountType = typeof(TransferOrderAccordDiscount);
	        DbColumnMap["Q"].DiscountType = typeof(FinancniBonusKorekceAccord);
	        DbColumnMap.Add("ACC0", new DiscountDetail("ACC0_FB_KOREKCE_VOLN", typeof(FinancniBonusKorekceVolnaAccord), SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.AllFinancialBonusesWithDrillDownByPriceChange | SummaryType.MtpPrice));
			DbColumnMap.Add("ACCB", new DiscountDetail("ACCB_TENDER", typeof(TenderNaSnizenouCenuAccord), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.ApprovedLoweredPrice | SummaryType.ApprovedFinancialBonus | SummaryType.CostPrice | SummaryType.UserProfiles | SummaryType.MtpPrice | SummaryType.MinMaxAvgPrice));
			DbColumnMap.Add("ACCD", new DiscountDetail("ACCD_TENDER", typeof(TenderFinancniBonusAccord), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.ApprovedLoweredPrice | SummaryType.ApprovedFinancialBonus | SummaryType.CostPrice | SummaryType.UserProfiles | SummaryType.MtpPrice | SummaryType.MinMaxAvgPrice));
			DbColumnMap.Add("ACCGS", new DiscountDetail("ACCGS_GENSUB", typeof(SnizenaCena), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.ApprovedLoweredPrice | SummaryType.ApprovedFinancialBonus | SummaryType.CostPrice | SummaryType.MtpPrice | SummaryType.MinMaxAvgPrice));
			DbColumnMap.Add("ACCGSVYHOD", new DiscountDetail("ACCGSVYHOD_NOCENI", typeof(FinancniBonusKorekceVolnaAccord), SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.MtpPrice | SummaryType.AllGenericSubstitutionWithDrillDownByPriceChange));
			DbColumnMap.Add("ACCDNS", new DiscountDetail("ACCDNS_VYHOD", typeof(FinancniBonusKorekceVolnaAccord), SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.AllDNSWithDrillDownByPriceChange | SummaryType.MinMaxAvgPrice));
			DbColumnMap.Add("ACCDNSHROMAD", new DiscountDetail("ACCDNSHROMAD_VYHOD", typeof(DNSHromadneVyhodnoceniAccord), SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.Kompenzace | SummaryType.MinMaxAvgPrice));
        }

		public override Guid? GetChainProfileId() => CHAIN_PROFILE;

		protected override void HandleTransferOrders(List<BaseDiscount> discounts, DateTime since, DateTime? dateTo)
		{
			var tos = ManageOrderService.SearchOrderWithoutPaging(new TransferOrderSearchFilterDto
			{
				DateFrom = since,
				DateTo = dateTo,
				States = ToStateIds ?? new List<Guid>()
				{
					new Guid("63A99DA9-AC67-4399-B71D-B47988B288CA"),
					new Guid("412BECA9-94A8-4A1B-A661-26ECBAC04BA8"),
					new Guid("1C0F2AC4-BE8A-4646-BC79-3539E7DD3D1E")
				},
				LoadItems = true
			}, new SortingInfoDto())
				.Where(x => x.Items.Any() && x.TemplateId != new Guid("654842CB-559D-4234-86BF-DC49FCD9B386"))
				.ToList();



			if (tos.Any())
			{
				var template = Service.GetTemplates().FirstOrDefault(x => x.Id == new Guid("CB46EFE5-E4F3-E411-828B-28D24461B484"));

				var createdForIds = new List<Guid>();
				foreach (var to in tos)
				{
					to.Template = ManageOrderService.GetTemplate(to.TemplateId);

					var dto = new G2NDiscountDto();
					dto.Template = template;
					dto.Date = to.Date.Date;
					dto.Owner = new UserDto(to.Owner);
					dto.State = new DramerexTypeDto(new Guid("90419323-C4D5-4CD4-AA95-347BE9E695E3"));

					// Default-workflow orders become E discounts from the non-legislative discount
					// percentage; all other workflows become F discounts that give free pieces as
					// a 100 percent bonus.
					if (to.Template.FSMTypeKey == "TO_FSMTYPE_DEFAULT")
					{
						dto.Type = new DramerexTypeDto(new Guid("CB46EFE5-E4F3-E411-828B-28D24461B484")) { Key = "E_FB_TO_APPROVE" };
						dto.Items = to.Items.Where(x => x.DiscountNoleg > 0).Select(x => new G2NDiscountItemDto
						{
							Product = new ProductDto(x.ProductId),
							Amount = Convert.ToInt32(x.Pieces2 ?? x.Amount),
							TransferOrderValueId = x.Id,
							FinancialBonus = x.DiscountNoleg
						}).ToList();
					}
					else
					{
						dto.Type = new DramerexTypeDto(new Guid("CC46EFE5-E4F3-E411-828B-28D24461B484")) { Key = "F_FB_TO_AUTOMAT" };
						dto.Items = to.Items.Where(x => x.FreePieces > 0).Select(x => new G2NDiscountItemDto
						{
							Product = new ProductDto(x.ProductId),
							Amount = Convert.ToInt32(x.FreePieces),
							TransferOrderValueId = x.Id,
							FinancialBonus = new decimal(100)
						}).ToList();
					}

					dto.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();
					dto.DistributorInstitutions.Add(new G2NDiscountDistribInstDto
					{
						DistributorId = to.DistributorId.Value,
						DistributorInstitutionCode = to.DistribInstCode
					});

					// Orders without qualifying items create no discount and get no dummy sales
					// data generated.
					if (dto.Items.Count > 0)
					{
						discounts.Add(CreateDiscount(dto));
						createdForIds.Add(to.Id);
					}
				}

				// Dummy sales are generated only for orders that produced a discount, so each one
				// has sales rows to be evaluated against.
				ManageOrderService.GenerateDummySalesData(createdForIds);
			}
		}

		protected override ResultWrapper GetWrapper(SalesData sd, List<BaseDiscount> discounts)
		{
			// Sales from excluded chains get no wrapper, so no gross-to-net result is produced for
			// them.
			return IsInChain(sd, SettingsProvider.Settings.ExcludedChains, GetChainProfileId()) ? null : new AccordResultWrapper(this, sd, discounts);
		}

		public override List<G2NDiscountDto> GetUnassessedDiscounts(DateTime validFrom, DateTime validTo)
		{
			// Lists D/ACCD discount items whose summed result in the period is negative and which
			// have no free-correction evaluation on the same sales rows; the dates are inserted as
			// yyyy-MM-dd text.
			var query = @"
                --declare @ValidFrom datetime = '2021-01-01', @ValidTo datetime = '2021-01-31'
                select
                d.ID_0680, d.NAME_0680,  it.ID_0685, it.ID_0600_PRODUCT, di.ID_0681, di.DISTRIB_INST_CODE_0681, di.ID_5010_DISTRIBUTOR,
                SUM(g.DISCOUNT_0690) as G2N,
                SUM(sd.VOLUME_5000) as SALES
                from
                T0690_GROSSTONET g
                JOIN T5000_SALESDATA sd ON sd.ID_5000 = g.ID_5000_SALESDATA
                JOIN vw_T0685_G2N_DISCOUNT_ITEM it on it.ID_0685 = g.ID_0685_G2N_DISCOUNT_ITEM
                JOIN vw_T0680_G2N_DISCOUNT d ON d.ID_0680 = it.ID_0680_G2N_DISCOUNT
                JOIN T0023_BEITYPE dt ON dt.ID_0023 = d.ID_0023_TYPE
                JOIN vw_T0681_G2N_DISCOUNT_DISTRIB_INST di ON di.ID_0680_G2N_DISCOUNT = d.ID_0680 and di.DISTRIB_INST_CODE_0681 = sd.INFO1_5000
                JOIN T0023_BEITYPE ds ON ds.ID_0023 = d.ID_0023_STATE
                WHERE
                ds.KEY_0023 NOT IN ('G2N_DISCARDED','Ukonceno')
                AND
                dt.KEY_0023 IN ('ACCD_TENDER', 'D_FIN_BONUS') -- Bcka neee ,'ACCB_TENDER', 'B_SNIZ_CENA'
                AND
                dbo.fn_IsDateValidInclusive(sd.DATE_5000, '{0}', '{1}' ) = 1
                AND
                NOT EXISTS
                (
	                select 1 from
	                T0690_GROSSTONET vyh_g
	                JOIN vw_T0685_G2N_DISCOUNT_ITEM vyh_it on vyh_it.ID_0685 = vyh_g.ID_0685_G2N_DISCOUNT_ITEM
	                JOIN vw_T0680_G2N_DISCOUNT vyh_d ON vyh_d.ID_0680 = vyh_it.ID_0680_G2N_DISCOUNT
	                JOIN T0023_BEITYPE vyh_dt ON vyh_dt.ID_0023 = vyh_d.ID_0023_TYPE
	                WHERE
	                (
		                dt.KEY_0023 IN ('ACCD_TENDER', 'D_FIN_BONUS') AND vyh_dt.KEY_0023 IN ('ACC0_FB_KOREKCE_VOLN', '0_FB_KOREKCE_VOLNA')
		                --OR
		                --dt.KEY_0023 IN ('ACCB_TENDER', 'B_SNIZ_CENA') AND vyh_dt.KEY_0023 IN ('ACCDNS_VYHOD')
	                )
	                AND
	                vyh_g.ID_5000_SALESDATA = g.ID_5000_SALESDATA

                )
                GROUP BY
                d.ID_0680, d.NAME_0680, it.ID_0685, it.ID_0600_PRODUCT, di.ID_0681, di.DISTRIB_INST_CODE_0681, di.ID_5010_DISTRIBUTOR
                HAVING
                SUM(g.DISCOUNT_0690) < 0
                ORDER BY
                d.ID_0680, d.NAME_0680
            ";
			return DiscountDao.GetUnassessedDiscounts(string.Format(query, validFrom.ToString("yyyy-MM-dd"), validTo.ToString("yyyy-MM-dd")));
		}

		/// <summary>
		/// Each listed discount is saved in the multi-assessment state, type and template with a
		/// zero-evaluation suffix on its name; the result is always true.
		/// </summary>
		public override bool FinishUnassessedDiscounts(List<G2NDiscountDto> discounts)
		{
			var success = true;
			foreach (var discount in discounts)
			{
				discount.State = new DramerexTypeDto(MultiAssessmentStateId);
				discount.Type = new DramerexTypeDto(MultiAssessmentTypeId);
				discount.Template = new G2NTemplateDto(MultiAssessmentTemplateId);
				discount.Name += " - Nulové vyhodnocení";

				Service.PerformAction("__SAVE__", discount, null);
			}

			return success;
		}

		protected override void LoadFinancialBonuses(G2NDiscountDto discount)
		{
			// An ACCD discount with no distributor on any institution keeps its own item bonuses
			// as the existing ones instead of loading approved bonuses.
			if (discount.Type.Key.StartsWith("ACCD"))
			{
				if (discount.DistributorInstitutions.All(x => !x.DistributorId.HasValue))
				{
					foreach (var item in discount.Items.Where(x => x.FinancialBonus != 0)) item.ExistujiciFinancniBonus = item.FinancialBonus;
					return;
				}
			}
			LoadApproved(discount, (item, approved) => { item.ExistujiciFinancniBonus = approved.FinancialBonus; }, "D", "ACCD");
		}

		protected override void LoadLoweredPrice(G2NDiscountDto discount)
		{
			// An ACCB discount with no distributors keeps its own lowered prices as the existing
			// ones instead of loading approved lowered prices.
			if (discount.Type.Key.StartsWith("ACCB"))
			{
				if (discount.DistributorInstitutions.All(x => !x.DistributorId.HasValue))
				{
					foreach (var item in discount.Items.Where(x => x.LoweredPrice != 0)) item.ExistujiciSnizenaCena = item.LoweredPrice;
					return;
				}
			}
			LoadApproved(discount, (item, approved) => { item.ExistujiciSnizenaCena = approved.LoweredPrice; }, "B", "ACCB");
		}

		public override void LoadCostPrice(G2NDiscountDto discount)
		{
			var since = discount.RozhodneDatum;
			foreach (var item in discount.Items)
			{
				item.CostPrice = GetDynamicCostPrice(item, since);
				item.CostPriceAuction = GetDynamicCostPrice(item, since, true);
			}
		}

		protected class AccordResultWrapper : ResultWrapper
        {
            public AccordResultWrapper(CyroraCzCalculator calculator, SalesData salesData, List<BaseDiscount> discounts) : base(calculator, salesData, discounts)
            {
            }

            public override GrossToNetResult CalculateTotal()
            {
				var priceDiff = 0M;

				// kdyz existuje vyhodnoceni st sub a vyhody tak se pouzije to misto prvni su
				var genSubAppendList = GetList("ACCGSVYHOD").ToList();
				var genSubList = GetList("ACCGS").ToList();
				// The ACCGSVYHOD evaluation of a generic substitution replaces the ACCGS discount
				// itself, so the two are never summed.
				if (genSubAppendList.Any())
				{
					priceDiff = genSubAppendList.Sum(r => r.Discount);
				}
				else if (genSubList.Any())
				{
					priceDiff = genSubList.Sum(r => r.Discount);
				}

				// Any generic-substitution result ends the calculation here: lowered prices,
				// bonuses and transfer orders are then not added for this sales row.
				if (genSubAppendList.Any() || genSubList.Any())
				{
					return new GrossToNetResult {
						SalesData = SalesData,
						Discount = priceDiff
					};
				}

                var tA = Get("B", "ACCB");
                var tF = Get("E", "F");

				var dns = GetList("ACCDNS").ToList();
                var dnsH = GetList("ACCDNSHROMAD").ToList();
                var tS = GetList("Q").ToList();
				var tBonus0 = GetList("0").ToList();
				var tBonus0Ext = GetList("ACC0").ToList();

                decimal tD;

                // Bonus precedence: the ACC0 free correction overrides the "0" correction, which
                // overrides the Q correction; the approved D/ACCD bonus counts only when no nulled
                // financial-bonus period matches this date, product and chain, otherwise tD is 0.
                if (tBonus0Ext.Any())
                {
                    tD = tBonus0Ext.Sum(r => r.Discount);
                }
                else if (tBonus0.Any())
                {
                    tD = tBonus0.Sum(r => r.Discount);
                }
                else if (tS.Any())
                {
                    tD = tS.Sum(r => r.Discount);
                } else if (!Calculator.Service.GetG2NModuleSettings().NulledFinBonusPeriods.Where(x => x.From <= SalesData.Date.Date && x.To >= SalesData.Date.Date && (!x.Ids.Any() || x.Ids.Contains(ProductId)) && (String.IsNullOrEmpty(x.NotForChain) || !Calculator.IsInChain(SalesData, new List<string> { x.NotForChain }, Calculator.GetChainProfileId()))).ToList().Any())
                {
                    tD = Get("D", "ACCD");
                }else
                {
                    tD = 0;
                }

                // The total is (DNS evaluation if any, else bulk DNS evaluation if any, else the
                // lowered price B/ACCB) plus the chosen financial bonus tD plus the transfer-order
                // bonuses E/F; the lowered-price alternatives never add up together.
                var tMaxBonus = (dns.Any() ? dns.Sum(r => r.Discount) : (dnsH.Any() ? dnsH.Sum(r => r.Discount) : tA)) + tD + tF;
                return new GrossToNetResult
                {
                    SalesData = SalesData,
                    Discount = tMaxBonus
                };
            }

            public override decimal GetLoweredPrice(Guid productId)
            {
				// The lowered price is the manufacturer price unless a related B/ACCB item gives a
				// lower one.
				var price = CyroraCzCalculator.CenaVyrobce(productId, Date);
				var loweredPriceRelated = GetDiscount("B", "ACCB");
				if (loweredPriceRelated != null)
				{
					var item = loweredPriceRelated.FindRelatedItem(this);
					if (item != null) price = Math.Min(price, item.LoweredPrice);
				}
				return price;
			}
        }
        
        protected class TransferOrderAccordDiscount : BaseDiscount
        {
            public TransferOrderAccordDiscount(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, true)
            {
            }


            public override bool IsApplicable(ResultWrapper result)
            {
                // Each transfer-order discount applies once per product; the key is kept in the
                // shared akz set under _lock, so later sales rows for the same product are
                // rejected.
                var hash = new AppliedKey(Data.Id, result.ProductId, null, "");

                // A transfer order matches only sales dated exactly on its own date, which
                // HandleTransferOrders sets to the date part of the order.
                if (result.Date != Data.Date) return false;
                if (!Data.DistributorInstitutions.Any(di => di.DistributorInstitutionCode == result.SalesData.Info1 &&
                                    ((di.DistributorId == result.DistributorId) || (di.DistributorId == result.DistributorParentId)))) return false;
                if (Data.Items.All(i => i.Product.Id != result.ProductId)) return false;
                lock (_lock)
				{
					if (akz.Contains(hash)) return false;
					akz.Add(hash);
				}
				return true;
            }

            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                // A transfer-order bonus gives nothing when a B or C discount already applies to
                // this sales row.
                if (result.GetDiscount("B", "C") != null) return null;

                var cv = CyroraCzCalculator.CenaVyrobce(item.Product.Id, result.Date);
                // A zero manufacturer price would divide by zero in the bonus formula, so the item
                // is skipped.
                if (cv == 0) return null;

                var delta = result.GetDiscount("D");
                // When a D bonus also applies, only the part of the transfer-order bonus above the
                // D bonus is granted, with D's price rescaled to the current manufacturer price.
                // Example: bonus 30, price 100 on the D appliance date and 100 now gives 30 - (100
                // - 70) = 0; if the earlier price was 120 it gives 30 - (100 - 84) = 14. The
                // result is never below 0.
                var bonus = delta == null 
                    ? item.FinancialBonus
                    : Math.Max(0, item.FinancialBonus - (100M - Math.Min(100M, (100M - item.FinancialBonus) * CyroraCzCalculator.CenaVyrobce(item.Product.Id, delta.Data.ApplianceDate) / cv)));
                
                return new GrossToNetResult
                    {
                        Discount = -1 * item.Amount * cv * bonus / 100M,
                        Amount = item.Amount,
                        Bonus = bonus
                    };
            }
        }

		protected class FinancniBonusKorekceAccord : FinancniBonusKorekce
        {
			public FinancniBonusKorekceAccord(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {
                GenerateMissingSales = new[] { Data.Id };
                AllowMultipleApplication = true;
            }

            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                var hash = new AppliedKey(Data.Id, result.ProductId, null, "");

				int count;
                lock (_lock) count = akz.Count(x => x.Equals(hash));

				// A zero-volume row is counted again for the same discount and product after the
				// first one; only the first such row gets the absolute bonus, later ones give a
				// zero discount so it is not counted twice.
				if (result.SalesData.Volume == 0 && count > 1)
				{
					return new GrossToNetResult { Discount = 0, Amount = result.SalesData.Count };
				}
				else
				{
					return new GrossToNetResult
					{
						Discount = result.SalesData.Volume == 0 ? -item.BonusAbsolut : -1 * result.SalesData.Volume * item.FinancialBonus / 100,
						Amount = result.SalesData.Count
					};
				}
            }
        }

		protected class FinancniBonusAccord : BaseDiscount
		{
			public FinancniBonusAccord(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, false) { }

			public override bool IsApplicable(ResultWrapper result)
			{
				if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
				{
					return false;
				}

				if (!Data.DistributorInstitutions.Any(di => di.DistributorInstitutionCode == result.SalesData.Info1 && ((di.DistributorId == result.DistributorId) || (di.DistributorId == result.DistributorParentId)) && (!di.ValidFrom.HasValue || result.Date >= di.ValidFrom.Value) && (!di.ValidTo.HasValue || result.Date <= di.ValidTo.Value)))
				{
					return false;
				}

				var foundItems = Data.Items.Where(i => i.Product.Id == result.ProductId && i.FinancialBonus != 0 && (!i.ValidFrom.HasValue || result.Date >= i.ValidFrom.Value) && (!i.ValidTo.HasValue || result.Date <= i.ValidTo.Value)).ToList();

				if (Data.EndAllIntersectionsOnAction)
				{
                    if (Calculator.ExcludedStatesForCollisions.Contains(Data.State.Id))
                    {
                        if (foundItems.Any(x => x.IsEndingOtherItem))
                        {
                            return false;
                        }
                    }
				}

				return foundItems.Count > 0;
			}

			public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
			{
				var lp = result.GetLoweredPrice(item.Product.Id);
				// The target price is the explicit lowered price when it is set, otherwise the
				// manufacturer price cut by the bonus percentage, e.g. a bonus of 10 on 200 gives
				// 180.
				var newLp = item.LoweredPrice > 0 ? item.LoweredPrice : (1 - item.FinancialBonus / 100M) * CyroraCzCalculator.CenaVyrobce(item.Product.Id, result.Date);
				var diff = 0M;

				// Only a drop below the price already in force counts, so the discount is never
				// positive.
				if (newLp < lp)
				{
					diff = lp - newLp;
				}

				return new GrossToNetResult
				{
					Discount = -1 * result.SalesData.Count * diff,
					Amount = result.SalesData.Count
				};
			}
		}

		protected class FinancniBonusKorekceVolnaAccord : FinancniBonusKorekceVolna
		{
			public FinancniBonusKorekceVolnaAccord(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, false)
			{
				GenerateMissingSales = new[] { Data.Id };
				AllowMultipleApplication = true;
				// Loads the actual sales for this discount when the discount is constructed.
				calculator.DiscountDao.GetActualSalesData(data, null, true);
			}
		}

		protected class DNSHromadneVyhodnoceniAccord : BaseDiscount
		{
			public DNSHromadneVyhodnoceniAccord(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, false)
			{
				GenerateMissingSales = new[] { Data.Id };
				AllowMultipleApplication = true;
				calculator.DiscountDao.GetActualSalesDataByItemOnly(data);
			}

			public override bool IsApplicable(ResultWrapper result)
			{
				if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
				{
					return false;
				}

				return Data.Items.Any(i => i.Product.Id == result.ProductId && i.IsTenderApplicable && i.DistributorInstitutionCode == result.SalesData.Info1 && (i.DistributorId == result.DistributorId || i.DistributorId == result.DistributorParentId));
			}

			public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
			{
				var hash = new AppliedKey(Data.Id, result.ProductId, item.DistributorId, item.DistributorInstitutionCode);
				var data = new GrossToNetResult { Amount = result.SalesData.Count };
				
				lock (_lock)
				{
					var alreadyAppliedAsAbsolutIncrement = _alreadyAppliedAsAbsolut.Count(x => x.Equals(hash));
					var alreadyAppliedAsVolatile = akz.Count(x => x.Equals(hash));

					// Pokud je 0 prodeje tak pouzij d27 bonus bez ceny a oznac jako uz pouzity
					// POZOR hack prodeje z 0 pouzity jinak se vyhodnoceni nevezme pridat
					if (data.Amount == 0)
					{
						if (alreadyAppliedAsAbsolutIncrement > 0 || alreadyAppliedAsVolatile > 0)
						{
							return data;
						}
						data.Discount = -item.BonusAbsolut;
						_alreadyAppliedAsAbsolut.Add(hash);
						return data;
					}
					
					// Pokud je c106 nula, pouzij bonus bez ceny a oznac jako uz pouzity 
					if (alreadyAppliedAsAbsolutIncrement == 0)
					{
						if(item.Gross == 0)
						{
							data.Discount = -item.BonusAbsolut;
							_alreadyAppliedAsAbsolut.Add(hash);
						}
						else
						{
							data.Discount = -1 * result.SalesData.Volume * (item.BonusAbsolut / item.Gross);
							akz.Add(hash);
						}
					}
				}
				
				return data;
			}
		}
		
		protected class TenderFinancniBonusAccord : FinancniBonusAccord
		{
			public TenderFinancniBonusAccord(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator) { }

			public override bool IsApplicable(ResultWrapper result)
			{
				if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
				{
					return false;
				}

				if (!Data.DistributorInstitutions.Any(di => di.DistributorInstitutionCode == result.SalesData.Info1 && ((di.DistributorId == result.DistributorId) || (di.DistributorId == result.DistributorParentId)) && (!di.ValidFrom.HasValue || result.Date >= di.ValidFrom.Value) && (!di.ValidTo.HasValue || result.Date <= di.ValidTo.Value)))
				{
					return false;
				}

				var foundItems = Data.Items.Where(i => i.Product.Id == result.ProductId && i.FinancialBonus != 0 && i.IsTenderApplicable && (!i.ValidFrom.HasValue || result.Date >= i.ValidFrom.Value) && (!i.ValidTo.HasValue || result.Date <= i.ValidTo.Value)).ToList();

				if (Data.EndAllIntersectionsOnAction)
				{
					if (Calculator.ExcludedStatesForCollisions.Contains(Data.State.Id))
					{
						if (foundItems.Any(x => x.IsEndingOtherItem))
						{
							return false;
						}
					}
				}

				return foundItems.Count > 0;
			}
		}
		
		protected class TenderNaSnizenouCenuAccord : SnizenaCena
		{
			public TenderNaSnizenouCenuAccord(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator) { }

			public override bool IsApplicable(ResultWrapper result)
			{
				if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
				{
					return false;
				}

				// A tender with no distributor institutions applies to every distributor; the
				// other discount types here need a match.
				if (Data.DistributorInstitutions.Any() && !Data.DistributorInstitutions.Any(di => di.DistributorInstitutionCode == result.SalesData.Info1 && ((di.DistributorId == result.DistributorId) || (di.DistributorId == result.DistributorParentId)) && (!di.ValidFrom.HasValue || result.Date >= di.ValidFrom.Value) && (!di.ValidTo.HasValue || result.Date <= di.ValidTo.Value)))
				{
					return false;
				}

				var foundItems = Data.Items.Where(i => i.Product.Id == result.ProductId && i.LoweredPrice != 0 && i.IsTenderApplicable && (!i.ValidFrom.HasValue || result.Date >= i.ValidFrom.Value) && (!i.ValidTo.HasValue || result.Date <= i.ValidTo.Value)).ToList();

				if (Data.EndAllIntersectionsOnAction)
				{
					if (Calculator.ExcludedStatesForCollisions.Contains(Data.State.Id))
					{
						if (foundItems.Any(x => x.IsEndingOtherItem))
						{
							return false;
						}
					}
				}

				return foundItems.Count > 0;
			}

			public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
			{
				var vyrobce = CyroraCzCalculator.CenaVyrobce(item.Product.Id, result.SalesData.Date);
				var bonus = item.LoweredPrice - vyrobce;
				// Only a lowered price below the manufacturer price produces a discount; a higher
				// tender price gives 0, never a surcharge.
				if (bonus > 0) bonus = 0;
				return new GrossToNetResult
				{
					Discount = result.SalesData.Count * bonus,
					Amount = result.SalesData.Count
				};
			}
		}

	}
}
