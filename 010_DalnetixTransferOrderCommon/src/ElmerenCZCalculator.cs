/*
 * Prices transfer orders in two stages. PreCalculate prefills item discounts and suggested amounts
 * from past sales totals and a G2N discount search. Calculate then prices the order by a credits
 * branch, by a brutto discount level, or by the inherited PrefferedRatioCalculator logic. After
 * the level and base branches, Calculate runs AfterCalculate, which applies optional special and
 * global-level discounts and rebuilds the order totals. CalculateNewCredits is shared by
 * PreCalculate and the credits branch, and fills only brutto and discount sums. The discount
 * provider is fetched lazily from the service locator.
 */
using System;
using System.Linq;

using CoreDao = Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.ModuleSettings;

using Dalnetix.TOrder.Service.Contract.Dto;
using System.Collections.Generic;

namespace Dalnetix.TransferOrder.Common
{
    /// <summary>
    /// Extends PrefferedRatioCalculator and overrides its calculation steps; SettingsProvider and
    /// the m_init flag used below come from that base.
    /// </summary>
    public class ElmerenCZCalculator : PrefferedRatioCalculator
    {
        private static readonly Serilog.ILogger log = Serilog.Log.ForContext<ElmerenCZCalculator>();

        /// <summary>
        /// Per-template brutto discount levels used by Calculate; only DiscountByBruttoLevels is
        /// read from it.
        /// </summary>
        public ISettingsProvider<DiscountByLevelSettings> LevelsSettingsProvider { get; set; }

        /// <summary>
        /// Global brutto levels, passed as a list to GlobalDiscountCalculationHelper in
        /// AfterCalculate.
        /// </summary>
        public ISettingsProvider<IEnumerable<DiscountByBruttoLevel>> GlobalLevelsSettingsProvider { get; set; }

        /// <summary>
        /// Runs the raw sales query in PreCalculate; each result row is read as an object array of
        /// product id and total count.
        /// </summary>
        public ISQLRunnerDao SQLRunnerDao { get; set; }   

        private IG2NDiscountDtoProvider _discountProvider;        

        /// <summary>
        /// Resolved from the service locator by name on first read and cached in _discountProvider,
        /// so later reads reuse it.
        /// </summary>
        private IG2NDiscountDtoProvider DiscountProvider
        {

            get
            {
                if (_discountProvider == null)
                {

                    _discountProvider =
                        Dalnetix.Core.ServiceLocator.Locator.Get<IG2NDiscountDtoProvider>("G2NDiscountDtoProvider");
                }
                return _discountProvider;
            }
        }
        public override object ExportSettings()
        {
            // Bundles the level settings, the global level settings and the base settings into one
            // anonymous object.
            return new { DiscountByBruttoLevels = this.LevelsSettingsProvider.Settings.DiscountByBruttoLevels, GlobalDiscountByBruttoLevels = GlobalLevelsSettingsProvider.Settings, ExportSettings = this.SettingsProvider.Settings};
        }
   
        // Method
        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            // Without an institution the order is returned as is, and AfterCalculate does not run.
            if(order.Institution == null)
            {
                return order;
            }

            try
            {
                log.Verbose($"---- Going to calculate discounts on TO {order.Id} on institution {order.Institution.Name} on date {order.Date.ToString()} on distributor {order.DistributorName} ");

                // Orders whose template FSM type key equals this fixed key are priced by
                // CalculateNewCredits and returned early. The reset below and AfterCalculate are
                // skipped for them.
                if(order.Template.FSMTypeKey == "TO_FSMTYPE_CRED_2025")
                {
                    return CalculateNewCredits(order);
                }

              
                // Clears DiscountNoleg and StoredDiscount on every item, so the price formula
                // below only uses Discount; the base path also receives the cleared values.
                foreach (var item in order.Items)
                {
                    item.DiscountNoleg = 0;
                    item.StoredDiscount = 0;
                }
                

                // Calculating order bruttoPrice
                var bruttoForCalculations = order.Items.Where(p => p.UseInFinancialBonus).Sum(p => p.Amount * p.UnitPrice);
                

                // Getting suitable discount level          
                var dlevel = LevelsSettingsProvider.Settings.DiscountByBruttoLevels.FirstOrDefault(p =>
                        (p.FSMTypeKey == order.Template.FSMTypeKey || p.TemplateId == order.Template.Id) &&
                        p.LevelFrom <= bruttoForCalculations &&
                        (p.LevelTo ?? bruttoForCalculations) >= bruttoForCalculations);

                // The level is the first one in settings order whose FSM type key or template id
                // matches and whose range holds the brutto, with both ends inclusive. A null
                // LevelTo leaves the top open, so a brutto of 5000 matches a level from 1000 with
                // no LevelTo.
                if (dlevel != null)
                {
                    var maxDiscount = dlevel.Discount;
                    log.Verbose($"---- Calculated discount by brutto levels: {dlevel.Discount} because of brutto = {bruttoForCalculations}");
                  
                    // Set item discounts 
                    foreach (var item in order.Items.Where(x => x.UseInFinancialBonus))
                    {
                        // Only bonus-flagged items get the level discount; other items keep the
                        // Discount they already had.
                        item.Discount = maxDiscount;
                    }
                    log.Verbose($"---- Setting maximal discount: {maxDiscount}");

                    // A missing number is filled only for orders that already have an id. The id's
                    // hash code is written invariantly, left-padded with zeros to 12 characters
                    // and cut to 12, so hash 123456789 gives 000123456789.
                    if (String.IsNullOrEmpty(order.OrderNumber) && order.Id != Guid.Empty)
                    {
                        order.OrderNumber = order.Id.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture).PadLeft(12, '0').Substring(0,12);
                    }

                    foreach (var orderItem in order.Items)
                    {
                        // Discount and DiscountNoleg are percents added together: UnitPrice 200,
                        // Discount 10 and DiscountNoleg 0 give 200 * (1 - 0.1) = 180, and for
                        // Amount 3 NettoPrice is 540.
                        orderItem.Price = orderItem.UnitPrice * (1 - (orderItem.Discount / 100 + orderItem.DiscountNoleg / 100));
                        // Free pieces add to the delivered total but not to BruttoPrice or
                        // NettoPrice.
                        orderItem.TotalPieces = orderItem.Amount + orderItem.FreePieces;
                        orderItem.BruttoPrice = orderItem.UnitPrice * orderItem.Amount;
                        orderItem.NettoPrice = orderItem.Price * orderItem.Amount;
                    }

                    // In this branch the order-level maximal discount is set to 0, while the
                    // discount sits on the items.
                    order.MaximalDiscount = 0;
                    log.Verbose($"---- Setting maximal discount: {0}");
                    // TotalPrice sums brutto over all items, not only bonus items; AfterCalculate
                    // recomputes it anyway.
                    order.TotalPrice = order.Items.Sum(x => x.BruttoPrice);


                }
                else
                {
                    // With no matching level, the inherited calculation prices the order instead.
                    order = base.Calculate(order);
                }


            }
            catch (Exception ex)
            {
                // The exception is logged at verbose level and rethrown with its stack intact, so
                // AfterCalculate does not run for a failed order.
                log.Verbose(ex, ex.Message);
                throw;
            }

            // Runs for both the level branch and the base branch.
            AfterCalculate(order);

            return order;
        }

        /// <summary>
        /// Fills only BruttoPrice and TotalDiscount per item plus the order sums, and leaves Price
        /// and NettoPrice as they were. Example: UnitPrice 50, Amount 4 and Discount 10 give
        /// BruttoPrice 200 and TotalDiscount 20.
        /// </summary>
        private TransferOrderDto CalculateNewCredits(TransferOrderDto order)
        {
            foreach (var orderItem in order.Items)
            {
                orderItem.BruttoPrice = orderItem.UnitPrice * orderItem.Amount;
                orderItem.TotalDiscount = orderItem.BruttoPrice * orderItem.Discount / 100;
            }


            order.TotalDiscount = order.Items.Sum(x => x.TotalDiscount);
            order.TotalPrice = order.Items.Sum(x => x.BruttoPrice);
      
            // TotalDiscount2 is not recomputed here; the sum uses per-item values set earlier,
            // such as in PreCalculate.
            order.SummaryTotalDiscount2 = order.Items.Sum(x => x.TotalDiscount2);

                
            return order;   
        }

        protected override void AfterCalculate(TransferOrderDto order)
        {
            // Throws when the inherited m_init flag is false, before any totals change.
            if (!m_init)
                throw new NotInitializedException();

            // SpecialCalculation runs only when the settings list an FSM type with the template's
            // FSM type id and the first such entry has SaveCalculatedDiscount set.
            if (SettingsProvider.Settings.FSMtypes != null && SettingsProvider.Settings.FSMtypes.Any(x => x.Id == order.Template.FSMType.Id) && SettingsProvider.Settings.FSMtypes.First(x => x.Id == order.Template.FSMType.Id).SaveCalculatedDiscount)
            {
                SpecialCalculation(order);
            }

            #region Global Level Calculation

            // AfterCalculate gets called after Calculate was executed. Here because of legacy reasons handle global level discounts.
            // calculate global discount level based on brutto value

            if (order.Template != null && order.Template.FSMType.UiSettings.AllowDiscountEdit)
            {
               

                // The helper works on the order with the global levels. The loop after it rebuilds
                // each item's price fields from whatever Discount and DiscountNoleg then hold.
                GlobalDiscountCalculationHelper.CalculateGlobalDiscount(order, GlobalLevelsSettingsProvider.Settings.ToList());


                foreach (var orderItem in order.Items)
                {
                    orderItem.Price = orderItem.UnitPrice * (1 - (orderItem.Discount / 100 + orderItem.DiscountNoleg / 100));
                    orderItem.TotalPieces = orderItem.Amount + orderItem.FreePieces;
                    orderItem.BruttoPrice = orderItem.UnitPrice * orderItem.Amount;
                    orderItem.NettoPrice = orderItem.Price * orderItem.Amount;
                    // TotalDiscount is the discounted share of brutto: UnitPrice 200, a combined
                    // discount of 10 percent and Amount 3 give 60.
                    orderItem.TotalDiscount = (orderItem.UnitPrice * (orderItem.Discount / 100 + orderItem.DiscountNoleg / 100) * orderItem.Amount);
                }

            }

            #endregion

            // These totals are computed on every call, so with discount editing off they use the
            // item NettoPrice set earlier in Calculate or in the base path.
            order.TotalPrice = order.Items.Sum(x => x.BruttoPrice);
            order.SummaryNeto = order.Items.Sum(x => x.NettoPrice);
            // Derived as brutto minus netto, for example 600 - 540 = 60, not summed from the item
            // TotalDiscount values.
            order.TotalDiscount = order.TotalPrice - order.SummaryNeto;
        }

        public override TransferOrderDto PreCalculate(TransferOrderDto order)
        {
            // Without an institution, a distributor id or a distributor institution code, the
            // order is returned unchanged.
            if (order.Institution == null || order.DistributorId == null || string.IsNullOrEmpty(order.DistribInstCode))
                return order;

            var isCreditNote = order.TemplateId == Guid.Parse("924BF7EA-CA28-49B7-8643-865AB396D7D9"); //Credit Notes

            // Both queries sum sold counts per product for the order's institution within one
            // fixed period id, with a different period for credit notes. GROUP BY yields one row
            // per product.
            var query = isCreditNote ? $@"declare @previous_year uniqueidentifier = 'DC0ACEA0-2195-4772-BCF4-34F9274EF561'
select
pr.ID_0600, SUM(sd.COUNT_5000) as TOTAL
from
T5000_SALESDATA sd
JOIN vw_T3800_PERIOD ON ID_3800 = @previous_year AND dbo.fn_IsDateValidInclusive(DATE_5000, DATE_FROM_3800, DATE_TO_3800) = 1
JOIN vw_T0600_PRODUCT pr on pr.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT
JOIN vw_T0012_INSTITUTION i ON sd.VDL_0012_INSTITUTION = i.VDL_0012
WHERE
ID_0012 = '{order.Institution.Id}'
GROUP BY pr.ID_0600"
:
//previous quareter and year quarter
$@"declare @previous_quarter uniqueidentifier = '7DA97D99-AE7C-4DCF-B2E3-DE945B6713BB'
--declare @previous_year_quarter uniqueidentifier = 'A0B14005-9385-42C3-AED9-4CD7B7CF315A'
--declare @previous_year_quarter_ID_0607 uniqueidentifier = 'ed7415e4-5ce8-449a-9f1f-2a191b439e11'


--select @previous_quarter = ID_3800 from vw_T3800_PERIOD
--where ID_0023_PERIODTYPE = '0A5EDE40-7001-4433-A632-0795310F3C17' AND dbo.fn_IsDateValidInclusive(DATEADD(month, -3, CAST(CURRENT_TIMESTAMP as date)), DATE_FROM_3800, DATE_TO_3800) = 1

--select @previous_year_quarter = ID_3800 from vw_T3800_PERIOD
--where ID_0023_PERIODTYPE = '0A5EDE40-7001-4433-A632-0795310F3C17' AND dbo.fn_IsDateValidInclusive(DATEADD(month, -12, CAST(CURRENT_TIMESTAMP as date)), DATE_FROM_3800, DATE_TO_3800) = 1

--PREVIOUS QUARTER
select
pr.ID_0600, SUM(sd.COUNT_5000) as TOTAL
from
T5000_SALESDATA sd
JOIN vw_T3800_PERIOD ON ID_3800 = @previous_quarter AND dbo.fn_IsDateValidInclusive(DATE_5000, DATE_FROM_3800, DATE_TO_3800) = 1
JOIN vw_T0600_PRODUCT pr on pr.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT
JOIN vw_T0012_INSTITUTION i ON sd.VDL_0012_INSTITUTION = i.VDL_0012
WHERE
ID_0012 = '{order.Institution.Id}'
--AND
--NOT EXISTS (select 1 from vw_T0608_PRODUCTGROUP_ITEM pgi WHERE pgi.ID_0600_PRODUCT = pr.ID_0600 AND pgi.ID_0607_PRODUCTGROUP = @previous_year_quarter_ID_0607)
GROUP BY pr.ID_0600
--UNION ALL
--PREVIOUS YEAR QUARTER
--select
--pr.ID_0600, SUM(sd.COUNT_5000) as TOTAL
--from
--T5000_SALESDATA sd
--JOIN vw_T3800_PERIOD ON ID_3800 = @previous_year_quarter AND dbo.fn_IsDateValidInclusive(DATE_5000, DATE_FROM_3800, DATE_TO_3800) = 1
--JOIN vw_T0600_PRODUCT pr on pr.ID_5000_PRODUCT = sd.SUKL_0600_PRODUCT
--JOIN vw_T0012_INSTITUTION i ON sd.VDL_0012_INSTITUTION = i.VDL_0012
--WHERE
--ID_0012 = '{order.Institution.Id}'
--AND
--EXISTS (select 1 from vw_T0608_PRODUCTGROUP_ITEM pgi WHERE pgi.ID_0600_PRODUCT = pr.ID_0600 AND pgi.ID_0607_PRODUCTGROUP = @previous_year_quarter_ID_0607)
--GROUP BY pr.ID_0600";




            // Searches G2N discounts for the order's products on the order date and distributor,
            // with one fixed state id and one fixed type id; any product found there gets no
            // discount below.
            var g2nSearch = DiscountProvider.Search(new DiscountSearchDto
            {
                Products = order.Items.Select(x => x.ProductId).ToList(),
                States = new List<Guid> { new Guid("85BCF6CC-0F54-4CC3-BB42-BD3B95DF1A5D") },//country factor
                Types = new List<Guid> { new Guid("C846EFE5-E4F3-E411-828B-28D24461B484") }, //First level
                DateFrom = order.Date,
                DateTo = order.Date,
                DistributorID = order.DistributorId,
                DistributorInstituttionCode = order.DistribInstCode
            });


            // A null search result means no product is skipped.
            var productIdsToSkipDiscount = g2nSearch != null ? g2nSearch.SelectMany(x => x.Items.Select(y => y.Product.Id)).Distinct().ToList() : new List<Guid>();


            var dic = new Dictionary<Guid, decimal>();

            // dic.Add would throw on a repeated product id; the query's grouping gives one row per
            // product.
            foreach (var item in SQLRunnerDao.ExcecuteList(query).Cast<object[]>())
            {
                Guid id = Guid.Parse(item[0].ToString());
                decimal count = Convert.ToDecimal(item[1].ToString());

                dic.Add(id, count);
            }

            // Special offers are looked up by the order's date without its time and by its
            // template id, then sorted by name.
            var @params = new DateIdKey();
            @params.Date = order.Date.Date;
            @params.Id = order.TemplateId;

            IList<SpecialOfferDetailDto> specialOfferList;
            specialOfferList = Dalnetix.TOrder.Service.Contract.ET.SpecialOffers.ET[@params].OrderBy(x => x.Name).ToList();

            foreach (var orderItem in order.Items)
            {
                decimal count;
                count = default(decimal);
                int value = 0;
                if (dic.ContainsKey(orderItem.ProductId))
                {
                    count = dic[orderItem.ProductId];
                    // The period total is divided by 12 for credit notes or by 3 otherwise, raised
                    // by 10 percent and rounded up. A count of 30 gives ceil(30 / 3 * 1.1) = 11,
                    // and a credit-note count of 100 gives ceil(9.17) = 10. Products without sales
                    // stay at 0.
                    value = (int)Math.Ceiling(count / (isCreditNote ? 12 : 3) * 1.1M);
                }

                // The skip list is checked by Product.Id, while the sales lookup above uses
                // ProductId.
                if (productIdsToSkipDiscount.Contains(orderItem.Product.Id))
                {
                    orderItem.Discount = 0;
                }
                else
                {
                    // Items that are not skipped start at their MaxDiscount, and a special offer
                    // with exactly that percentage is applied if one is found.
                    orderItem.Discount = orderItem.MaxDiscount;

                    //HERE WE SPECIAL OFFERS BY MAX DISCOUNT
                    var dto = new SpecialOffersSearchFilterDto
                    {
                        DistributorId = order.DistributorId,
                        ProductId = orderItem.ProductId,
                        InstitutionId = order.Institution.Id,
                        Profiles = order.Institution.SpecialOffersItems,
                        Date = order.Date
                    };
                    orderItem.SpecialOffers = GetSpecialOffers(dto, specialOfferList);

                    // Takes the first offer, in the order GetSpecialOffers returns, whose
                    // Percentage equals the item discount.
                    var so = orderItem.SpecialOffers.FirstOrDefault(x => x.Percentage == orderItem.Discount);
                    if (so != null)
                    {
                        ApplyDiscountOnItem(orderItem, so);
                    }
                    else
                    {
                        // With no matching offer, any earlier offer link and action code are
                        // cleared.
                        orderItem.SalesDiscountId = null;
                        orderItem.DistributorActionCode = "";
                    }
                }

                // Only unsaved orders, with an empty id, get Amount prefilled with the suggestion;
                // saved orders keep the amount already entered.
                if (order.Id == Guid.Empty)
                {
                    orderItem.Amount = value;
                }

                orderItem.Pieces2 = value;
                // Pieces3 holds the raw period count converted to int, Pieces2 the rounded-up
                // suggestion, and TotalDiscount2 that suggestion valued at unit price.
                orderItem.Pieces3 = Convert.ToInt32(count);
                orderItem.TotalDiscount2 = value * orderItem.UnitPrice;
            }

            // Recomputes brutto and discount sums so the prefilled amounts and discounts show in
            // the order totals.
            order = CalculateNewCredits(order);

            return order;
        }
    }
}
