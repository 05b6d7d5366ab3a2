/*
 * Customises the inherited calculator for one fixed chain profile. It registers extra discount
 * keys with their handler classes, turns transfer orders from the order service into discounts,
 * prices items with the MTP price type, and wraps sales rows for total calculation.
 * HandleTransferOrders builds discount DTOs, passes each through CreateDiscount into the shared
 * discounts list, then asks the order service to generate sales data for the orders it fetched.
 * GetWrapper drops sales rows in excluded chains and otherwise builds an ElmerenResultWrapper,
 * whose CalculateTotal combines a fixed list of keys. MimoRetezce adds an applicability test that
 * rejects sales rows in configured chains.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.GrossToNet.Import;
using Dalnetix.ModuleSettings;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Data;

namespace Dalnetix.GrossToNet.Custom
{
    public class ElmerenCzCalculator : FentafenCzCalculator
    {
        /// <summary>
        /// Fixed profile ID returned by GetChainProfileId; GetWrapper passes it to IsInChain
        /// together with the excluded-chains setting.
        /// </summary>
        private readonly Guid CHAIN_PROFILE = new Guid("D85CC3B5-8C1F-4105-86EF-9C79B69E15D8");
        private readonly object _lock = new object();
        public ElmerenCzCalculator()
        {
            // The base constructor has already run, so these indexer assignments replace any
            // entries it made under the same keys. Each entry pairs a discount class with
            // SummaryType flags joined by bitwise OR, and B is the only one that includes
            // CenaAbcd.
            DbColumnMap["C"] = new DiscountDetail("C_GLOB_SNIZ_CENA", typeof(GlobalneSnizenaCena), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.CostPrice | SummaryType.UserProfiles | SummaryType.MtpPrice);
            DbColumnMap["B"] = new DiscountDetail("B_SNIZ_CENA", typeof(SnizenaCena), SummaryType.CenaVyrobce | SummaryType.CenaAbcd | SummaryType.HistoricalSales | SummaryType.CostPrice | SummaryType.UserProfiles | SummaryType.MtpPrice);
            DbColumnMap["LORSARA"] = new DiscountDetail("LORSARA_RET_LETAK", typeof(BezHranic), SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles | SummaryType.MtpPrice);
            DbColumnMap["GLENB"] = new DiscountDetail("GLENB_ZC_LETAK", typeof(FinancniBonus), SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles | SummaryType.MtpPrice);
            DbColumnMap["GLENC"] = new DiscountDetail("GLENC_RET_KARTA", typeof(BezHranic), SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles | SummaryType.MtpPrice);
            DbColumnMap["GLEND"] = new DiscountDetail("GLEND_ZC_KARTA", typeof(FinancniBonus), SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles | SummaryType.MtpPrice);

            DbColumnMap.Add("XANA", new DiscountDetail("XANA_GLOB_SNIZ_CENA", typeof(GlobalneSnizenaCena), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.CostPrice | SummaryType.UserProfiles | SummaryType.MtpPrice));
            // XANB is the only entry handled by MimoRetezce and the only one without the MtpPrice
            // flag.
            DbColumnMap.Add("XANB", new DiscountDetail("XANB_RET_OUT_FB", typeof(MimoRetezce), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.CostPrice | SummaryType.UserProfiles));
            DbColumnMap.Add("XANC", new DiscountDetail("XANC_RET_SC", typeof(BezHranic), SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles | SummaryType.MtpPrice));

        }


        public override Guid? GetChainProfileId()
        {
            return CHAIN_PROFILE;
        }

        public override string GetName()
        {
            return "ElmerenCzCalculator";
        }

        /// <summary>
        /// Turns transfer orders in the given date range into discounts; when no end date is
        /// passed, the last day of sales data is used (no end date while there are no sales).
        /// </summary>
        protected override void HandleTransferOrders(List<BaseDiscount> discounts, DateTime since, DateTime? to)
        {
            if (!to.HasValue)
            { 
                to = SalesDataDao.GetLastDayOfSales();
            }
            // The search is unpaged and loads items, and a non-null ToStateIds replaces the single
            // default state. Orders without items, and orders on one excluded template, are
            // dropped before any work is done.
            var orders = ManageOrderService.SearchOrderWithoutPaging(new TransferOrderSearchFilterDto
            {
                DateFrom = since,
                DateTo = to,
                States = ToStateIds ?? new List<Guid> { Guid.Parse("1823E37A-C650-45D5-8998-96D3D3B2AEE2") },
                LoadItems = true
            }, new SortingInfoDto()).Where(x => x.Items.Any() && x.TemplateId != Guid.Parse("654842CB-559D-4234-86BF-DC49FCD9B386")).ToList();
            // When no order matches, no discount is added and GenerateDummySalesData is not
            // called.
            if (orders.Any())
            {
                // Each template is matched by the same type ID that is later assigned to the
                // discount, so a discount's template and type agree. FirstOrDefault leaves the
                // template null when no template matches.
                var templateAutomat = Service.GetTemplates().FirstOrDefault(x => x.idType23 == Guid.Parse("CB46EFE5-E4F3-E411-828B-28D24461B484"));
                var templateSchvaleni = Service.GetTemplates().FirstOrDefault(x => x.idType23 == Guid.Parse("CC46EFE5-E4F3-E411-828B-28D24461B484"));

                // Makes one GetTemplate call per distinct template ID instead of one per order.
                // Distinct keeps ToDictionary from meeting a duplicate key.
                var templateKeys = orders.Select(o => o.TemplateId).Distinct().ToDictionary(id => id,
                    id => ManageOrderService.GetTemplate(id, false, true).FSMTypeKey);

                foreach (var order in orders)
                {
                    var d = new G2NDiscountDto();

                    d.Date = order.Date.Date; //Datum zalozeni
                    d.Owner = new Security.Service.Contract.DTO.UserDto(order.Owner);
                    d.State = new DramerexTypeDto(Guid.Parse("85BCF6CC-0F54-4CC3-BB42-BD3B95DF1A5D"));
                    // Each order line becomes one item that carries the transfer order value ID
                    // and the line's discount as FinancialBonus. For a fractional numeric Amount,
                    // Convert.ToInt32 rounds to the nearest integer with halves going to even, so
                    // 2.5 becomes 2 and 3.5 becomes 4.
                    d.Items = order.Items.Select(x => new G2NDiscountItemDto
                    {
                        Product = new Dalnetix.Product.Service.Contract.Dto.ProductDto(x.ProductId),
                        Amount = Convert.ToInt32(x.Amount),
                        TransferOrderValueId = x.Id,
                        FinancialBonus = x.Discount
                    }).ToList();

                    // Three template IDs map to one discount type and one other ID maps to the
                    // second type. Orders on any other template get no discount, but their IDs
                    // still reach GenerateDummySalesData, because ordersIds is built from all
                    // fetched orders.
                    if (new Guid[] { Guid.Parse("3e0f47b8-1dcc-437f-9212-c078ab806f86"), Guid.Parse("b8164e37-0db2-4862-aad0-319163e13b72"), Guid.Parse("26c8136a-d5f1-4024-a650-9e22f2613230") }.Contains(order.TemplateId))
                    {
                        d.Template = templateAutomat;
                        d.Type = new DramerexTypeDto(Guid.Parse("CB46EFE5-E4F3-E411-828B-28D24461B484")); //E - TRANSFER ORDER - FINANČNÍ BONUS
                        d.Type.Key = "E_FB_TO_APPROVE";
                    }
                    else if (order.TemplateId == Guid.Parse("deb07321-ea54-44e9-a2fb-8866896371b8"))
                    {
                        d.Template = templateSchvaleni;
                        d.Type = new DramerexTypeDto(Guid.Parse("CC46EFE5-E4F3-E411-828B-28D24461B484")); //F - TRANSFER ORDER - FINANČNÍ BONUS DIV. FÚ
                        d.Type.Key = "F_FB_TO_AUTOMAT";
                    }
                    else
                        continue;

                    d.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();
                    // When an order has no distributor, DistributorId.Value throws
                    // InvalidOperationException. The remaining orders and the dummy sales
                    // generation are then abandoned, while discounts already added stay in the
                    // list.
                    d.DistributorInstitutions.Add(new G2NDiscountDistribInstDto { DistributorId = order.DistributorId.Value, DistributorInstitutionCode = order.DistribInstCode });

                    
                    discounts.Add(CreateDiscount(d));
                }

                var ordersIds = orders.Select(i => i.Id).ToList();
                ManageOrderService.GenerateDummySalesData(ordersIds);
            }
        }

        protected override ResultWrapper GetWrapper(SalesData sd, List<BaseDiscount> discounts)
        {
            // A row whose chain is listed in ExcludedChains gets null, not a wrapper with zero
            // discount.
            if (IsInChain(sd, SettingsProvider.Settings.ExcludedChains, GetChainProfileId()))
            {
                return null;
            }

            return new ElmerenResultWrapper(this, sd, discounts);
        }

        public override void LoadMtpPrice(G2NDiscountDto discount)
        {
            // With no MTP price type configured, the method returns at once and items keep
            // whatever MtpPrice they already had. Otherwise each item is priced at its own
            // ValidFrom, or at RozhodneDatum when ValidFrom is missing.
            if (ProductPriceTypes.MtpPrice == null)
            {
                return;
            }
            DateTime now = discount.RozhodneDatum;
            foreach (var item in discount.Items)
            {
                item.MtpPrice = Cena(ProductPriceTypes.MtpPrice.Id, item.Product.Id, item.ValidFrom ?? now);
            }
        }


        protected class ElmerenResultWrapper : ResultWrapper
        {
            /// <summary>
            /// Accepts the base calculator type; GetWrapper passes the ElmerenCzCalculator itself.
            /// </summary>
            public ElmerenResultWrapper(CyroraCzCalculator calculator, SalesData salesData, List<BaseDiscount> discounts) : base(calculator, salesData, discounts)
            {

            }

            public override GrossToNetResult CalculateTotal()
            {
                // Passes eleven keys to Get. E and F are not among the keys this class's
                // constructor registers.
                decimal totalDiscount = Get("XANA", "XANB", "XANC", "B", "E", "F", "LORSARA", "GLENB", "GLENC", "GLEND", "C");
                return new GrossToNetResult { SalesData = SalesData, Discount = totalDiscount };
            }
        }

        /// <summary>
        /// Handler registered for XANB. A sales row qualifies only if all four checks below pass,
        /// in the order shown.
        /// </summary>
        protected class MimoRetezce : BezHranic
        {
            public MimoRetezce(G2NDiscountDto data, ElmerenCzCalculator calculator)
                : base(data, calculator)
            {

            }

            public override bool IsApplicable(ResultWrapper result)
            {
                // Discount-level bounds are inclusive, so a sale dated exactly on ValidTo still
                // qualifies.
                if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
                {
                    return false;
                }

                // At least one item must match the sale's product. A missing item ValidFrom or
                // ValidTo leaves that side of the range open.
                if (!Data.Items.Any(i => i.Product.Id == result.ProductId &&
                            (!i.ValidFrom.HasValue || result.Date >= i.ValidFrom.Value) &&
                            (!i.ValidTo.HasValue || result.Date <= i.ValidTo.Value)))
                {
                    return false;
                }


                // An institution with no DistributorId matches any distributor; otherwise the
                // sale's distributor or its parent must match. An empty institution list rejects
                // every sale.
                if (!Data.DistributorInstitutions.Any(di => (!di.DistributorId.HasValue || di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId)))
                {
                    return false;
                }

                // Only the first entry of _chains is used, split on '|', so "A|B" gives two
                // chains. The discount applies only when the row is in neither of them.
                return !Calculator.IsInChain(result.SalesData, _chains[0].Split('|').ToList(), _chainProfileId);
            }
        }
    }
}
