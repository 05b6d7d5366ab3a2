/*
 * Computes gross-to-net results by extending a base calculator with its own discount mapping,
 * transfer-order handling and result totalling. CalculateGrossToNet loads the discounts in
 * calculation states and turns qualifying transfer orders into further discounts. It then searches
 * sales data from the given date, builds one result wrapper per sales row in parallel and
 * bulk-inserts the processed results. Sales rows whose VDL falls in an excluded chain get no
 * wrapper; the chain history behind that check is cached per profile under a lock because wrappers
 * may be built on several threads. Nested discount classes apply absolute bonuses once per
 * discount and product, and the wrapper sums the discount keys with a fixed priority for the
 * financial bonus.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace Dalnetix.GrossToNet.Custom
{
    /// <summary>
    /// Name: FentafenCzCalculator
    /// Description: Výpočetní modul odvozený od CyroraCzCalculator, specifický pro Fentafen
    /// </summary>
    public class FentafenCzCalculator : CyroraCzCalculator, ICalculator
    {
        /// <summary>
        /// Source of the transfer orders read in HandleTransferOrders and target of the call that
        /// generates their dummy sales data.
        /// </summary>
        public IManageOrderService ManageOrderService { get; set; }

        public IG2NTemplateDao G2NTemplateDao { get; set; }

        /// <summary>
        /// Stavy převodních objednávek zahrnutých do výpočtu; pokud nejsou zadány, použijí se výchozí stavy.
        /// </summary>
        protected List<Guid> ToStateIds { get; set; }

        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<FentafenCzCalculator>();

        /// <summary>
        /// Guards _chainMap, which IsInChain reads and fills from the parallel wrapper construction
        /// in CalculateGrossToNet.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Chain profile id to VDL to that VDL's profile history entries. Each profile is loaded
        /// once, on first use, and this class never clears it.
        /// </summary>
        private Dictionary<Guid, Dictionary<int, List<ProfileHistoryVDLDto>>> _chainMap = new Dictionary<Guid, Dictionary<int, List<ProfileHistoryVDLDto>>>();

        /// <summary>
        /// Profile id returned by GetChainProfileId, used for the excluded-chain check and for
        /// sales loading.
        /// </summary>
        readonly Guid CHAIN_PROFILE = new Guid("C9636EBF-B41A-47FF-B132-0B1D9A39C8C7");

        /// <summary>
        /// Maps each discount type key to its database column, the discount class that evaluates
        /// it, and the summary data it needs. B, C, D and Q are assigned through the indexer, so
        /// they replace any mapping already set for those keys; LORSARA and the GLEN keys are added
        /// as new keys.
        /// </summary>
        public FentafenCzCalculator()
        {
            DbColumnMap["B"] = new DiscountDetail("B_SNIZ_CENA", typeof(SnizenaCena), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.CostPrice | SummaryType.UserProfiles);
            DbColumnMap["C"] = new DiscountDetail("C_GLOB_SNIZ_CENA", typeof(GlobalneSnizenaCena), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.CostPrice | SummaryType.UserProfiles);
            DbColumnMap["D"] = new DiscountDetail("D_FIN_BONUS", typeof(FinancniBonus), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.CostPrice | SummaryType.UserProfiles);
            // Q is evaluated by FinancniBonusKorekceFentafen and takes its sales from the parent
            // discount rather than from historical sales.
            DbColumnMap["Q"] = new DiscountDetail("Q_FIN_BONUS_KOREKCE", typeof(FinancniBonusKorekceFentafen), SummaryType.CenaVyrobce | SummaryType.ActualSalesFromParent | SummaryType.CostPrice | SummaryType.UserProfiles);

            DbColumnMap.Add("LORSARA", new DiscountDetail("LORSARA_RET_LETAK", typeof(BezHranic), SummaryType.CenaVyrobce | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles));
            DbColumnMap.Add("GLENB", new DiscountDetail("GLENB_ZC_LETAK", typeof(FinancniBonus), SummaryType.CenaVyrobce | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles));
            DbColumnMap.Add("GLENC", new DiscountDetail("GLENC_RET_KARTA", typeof(BezHranic), SummaryType.CenaVyrobce | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles));
            DbColumnMap.Add("GLEND", new DiscountDetail("GLEND_ZC_KARTA", typeof(FinancniBonus), SummaryType.CenaVyrobce | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles));
            DbColumnMap.Add("GLENE", new DiscountDetail("GLENE_RET_RUST", typeof(BezHranic), SummaryType.CenaVyrobce | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles));
            // GLENF, GLENH and GLENI all use RetezecSAplikaciAbsolutniSlevy, which spreads an
            // absolute bonus over the product's sales rows.
            DbColumnMap.Add("GLENF", new DiscountDetail("GLENF_MKT_RET_LETAK", typeof(RetezecSAplikaciAbsolutniSlevy), SummaryType.CenaVyrobce | SummaryType.ActualSales | SummaryType.UserProfiles));
            DbColumnMap.Add("GLENG", new DiscountDetail("GLENG_MKT_ZC_LETAK", typeof(FinancniBonusKorekceVolna), SummaryType.CenaVyrobce | SummaryType.ActualSales | SummaryType.UserProfiles));
            DbColumnMap.Add("GLENH", new DiscountDetail("GLENH_RET_LISTING", typeof(RetezecSAplikaciAbsolutniSlevy), SummaryType.CenaVyrobce | SummaryType.ActualSales | SummaryType.UserProfiles));
            DbColumnMap.Add("GLENI", new DiscountDetail("GLENI_RET_VYSTAVENI", typeof(RetezecSAplikaciAbsolutniSlevy), SummaryType.CenaVyrobce | SummaryType.ActualSales | SummaryType.UserProfiles));
            DbColumnMap.Add("GLENJ", new DiscountDetail("GLENJ_ZC_POPLATEK", typeof(FinancniBonusKorekceVolna), SummaryType.CenaVyrobce | SummaryType.ActualSales | SummaryType.UserProfiles));
            DbColumnMap.Add("GLENK", new DiscountDetail("GLENK_RET_VYHOD", typeof(BezHranic), SummaryType.CenaVyrobce | SummaryType.ActualSalesFromParent | SummaryType.UserProfiles));
        }

        public override string GetName()
        {
            return "FentafenCzCalculator";
        }

        /// <summary>
        /// Used by IsInChain through GetWrapper, and by the sales loads in the nested discounts and
        /// in LoadActualSalesFromParent.
        /// </summary>
        public override Guid? GetChainProfileId()
        {
            return CHAIN_PROFILE;
        }

        /// <summary>
        /// Clamps the start of the recalculation period to the first day of 2018. For example, if
        /// the base returns 2015-06-01, the period starts at 2018-01-01, while 2019-03-01 is
        /// returned unchanged.
        /// </summary>
        public override DateTime GetChangedPeriod(out DataSet changedData)
        {
            var since = base.GetChangedPeriod(out changedData);

            if (since.Year < 2018)
            {
                since = new DateTime(2018, 1, 1);
            }

            return since;
        }

        [Transaction]
        public override void CalculateGrossToNet(DateTime since, CancellationToken cancellationToken)
        {
            // Stays null, so every search below is open-ended after since.
            DateTime? to = null;

            // Without a production price entry for this key, nothing is calculated or inserted.
            if (ProductPrices.ET[new ProductPricesKey(ProductPriceTypes.ProductionPrice.Id, true)] == null)
            {
                return;
            }

            var searchResults = DiscountDao.Search(since, to, SettingsProvider.Settings.StatesForCalculation);
            // Each discount object is built by CreateDiscount; the nested discount constructors
            // here also load their sales data at this point. The list is ordered by Type.
            var discounts = DiscountDao.FastLoadDto(searchResults).Select(CreateDiscount).OrderBy(d => d.Type).ToList();

            // alreadyGenerated collects the ids that discount constructors put into
            // GenerateMissingSales, such as RetezecSAplikaciAbsolutniSlevy and
            // FinancniBonusKorekceFentafen.
            var alreadyGenerated = discounts.SelectMany(d => d.GenerateMissingSales).ToList();

            // The id list is taken before HandleTransferOrders runs, so discounts created from
            // transfer orders are not in it.
            DiscountDao.GenerateSalesData(since, alreadyGenerated, GetChainProfileId(), GetDefaultInstitutionId());

            // Appends to discounts in place, so it must run before the wrappers below are built,
            // or transfer-order discounts would not reach any result.
            HandleTransferOrders(discounts, since, to);

            var searchKeys = SalesDataDao.Search(null, null, null, null, since, to).ToList();
            // GetWrapper returns null for sales in excluded chains, and those rows are dropped
            // here. Each remaining wrapper may yield several result rows, which are flattened into
            // one list.
            var dataset = searchKeys.AsParallel().Select(sd => GetWrapper(sd, discounts)).Where(w => w != null).SelectMany(w => w.ProcessSales()).ToList();
            GrossToNetResultDao.BulkInsert(since, dataset);
        }

        /// <summary>
        /// Turns each transfer order in the period into a bonus discount and appends it to
        /// discounts. When ToStateIds is null, three fixed states are used. Orders without items,
        /// and orders on one excluded template, are skipped. Each order needs a DistributorId,
        /// because .Value is read unconditionally.
        /// </summary>
        protected virtual void HandleTransferOrders(List<BaseDiscount> discounts, DateTime since, DateTime? to)
        {
            var tOrders = ManageOrderService.SearchOrderWithoutPaging(new TransferOrderSearchFilterDto() { DateFrom = since, DateTo = to, States = ToStateIds ?? new List<Guid>() { new Guid("{63A99DA9-AC67-4399-B71D-B47988B288CA}"),
                                                                                                                                                                                new Guid("{412BECA9-94A8-4A1B-A661-26ECBAC04BA8}"),
                                                                                                                                                                                new Guid("{1C0F2AC4-BE8A-4646-BC79-3539E7DD3D1E}") }, LoadItems = true },
                new SortingInfoDto()).Where(x => x.Items.Any() && x.TemplateId != new Guid("654842CB-559D-4234-86BF-DC49FCD9B386")).ToList();
            if (tOrders.Any())
            {
                // Null if no template with this id exists; the discounts are still created with a
                // null Template.
                var bonusesTemplate = Service.GetTemplates().FirstOrDefault(x => x.Id == new Guid("CB46EFE5-E4F3-E411-828B-28D24461B484"));

                foreach (var order in tOrders)
                {
                    var discount = new G2NDiscountDto();
                    discount.Template = bonusesTemplate;
                    discount.Date = order.Date.Date;
                    discount.Owner = new UserDto(order.Owner);
                    // Every created discount gets this fixed state id.
                    discount.State = new DramerexTypeDto(new Guid("90419323-C4D5-4CD4-AA95-347BE9E695E3"));
                    // Orders with no DiscountNoleg on any item become an approval type. A line
                    // with free pieces counts those pieces at a 100 bonus; otherwise it counts its
                    // amount at its own Discount. Any nonzero DiscountNoleg switches the whole
                    // order to the automatic type.
                    if (order.Items.All(x => x.DiscountNoleg == 0))
                    {
                        discount.Type = new DramerexTypeDto(new Guid("CB46EFE5-E4F3-E411-828B-28D24461B484"));
                        discount.Type.Key = "E_FB_TO_APPROVE";
                        discount.Items = order.Items.Select(x => new G2NDiscountItemDto()
                        {
                            Product = new Dalnetix.Product.Service.Contract.Dto.ProductDto(x.ProductId),
                            TransferOrderValueId = x.Id,
                            Amount = x.FreePieces > 0 ? Convert.ToInt32(x.FreePieces) : Convert.ToInt32(x.Amount),
                            FinancialBonus = x.FreePieces > 0 ? 100 : x.Discount
                        }).ToList();
                    }
                    else
                    {
                        discount.Type = new DramerexTypeDto(new Guid("CC46EFE5-E4F3-E411-828B-28D24461B484"));
                        discount.Type.Key = "F_FB_TO_AUTOMAT";
                        discount.Items = order.Items.Select(x => new G2NDiscountItemDto()
                        {
                            Product = new Dalnetix.Product.Service.Contract.Dto.ProductDto(x.ProductId),
                            Amount = Convert.ToInt32(x.Amount),
                            TransferOrderValueId = x.Id,
                            FinancialBonus = x.DiscountNoleg
                        }).ToList();
                    }

                    discount.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();
                    // One distributor institution per order, taken from the order's distributor
                    // and institution code.
                    discount.DistributorInstitutions.Add(new G2NDiscountDistribInstDto() { DistributorId = order.DistributorId.Value, DistributorInstitutionCode = order.DistribInstCode });

                    // Total list value of the order, with free pieces priced like paid ones; it is
                    // the denominator of Bonus.
                    decimal totalPrice = order.Items.Sum(x => (x.FreePieces + x.Amount) * x.UnitPrice);
                    // A zero total leaves Bonus unset instead of dividing by zero.
                    if (totalPrice != 0)
                    {
                        // Bonus is the order's discounted value plus its free-piece value, as a
                        // percentage of totalPrice. With one line at UnitPrice 10, Amount 9,
                        // FreePieces 1 and both discounts 0, totalPrice is 100 and Bonus is 10 * 1
                        // / 100 * 100 = 10.
                        discount.Bonus = order.Items.Sum(x => x.UnitPrice * (x.Amount * (x.Discount / 100 + x.DiscountNoleg / 100) + x.FreePieces) / totalPrice * 100);
                    }

                    discounts.Add(CreateDiscount(discount));
                }

                // The dummy sales are generated only when at least one order qualified, and before
                // CalculateGrossToNet searches sales data.
                var toIds = tOrders.Select(i => i.Id).ToList();
                ManageOrderService.GenerateDummySalesData(toIds);
            }
        }

        /// <summary>
        /// True when, on the sale's date, the profile history of the sale's VDL holds a value
        /// listed in chains. Returns false when there is no profile or no history for that VDL.
        /// </summary>
        public override bool IsInChain(SalesData sales, List<string> chains, Guid? profileId)
        {
            if (!profileId.HasValue)
            {
                return false;
            }

            Dictionary<int, List<ProfileHistoryVDLDto>> vdlMap;
            // Dictionary is not safe for concurrent writes, and GetWrapper calls this from
            // AsParallel, so the load-once check and the insert share one lock.
            lock (_lock)
            {
                if (!_chainMap.ContainsKey(profileId.Value))
                {
                    var profiles = DiscountDao.LoadProfileHistory(profileId.Value);
                    _chainMap.Add(profileId.Value, profiles.GroupBy(x => x.InstitutionVDL).ToDictionary(x => x.Key,
                                                                                                        x => x.ToList()));
                }

                // The inner map is fully built before it is published, so reading it after the
                // lock is released does not race with its construction.
                vdlMap = _chainMap[profileId.Value];
            }

            if (!vdlMap.ContainsKey(sales.Vdl))
            {
                return false;
            }

            // History entries are filtered by the sale date against their ValidFrom and ValidTo
            // dates (time of day dropped), and then matched against the chain list.
            return vdlMap[sales.Vdl].IsDateValidInclusive(c => sales.Date,
                                                              c => c.ValidFrom?.Date,
                                                              c => c.ValidTo?.Date).Any(c => chains.Contains(c.ProfileValue));
        }

        /// <summary>
        /// V Fentafenu se pro výsledek bere celý kumulativní záznam s příslušnou prioritou (viz FentafenResultWrapper), nepočítají se dílčí součty.
        /// </summary>
        protected override ResultWrapper GetWrapper(SalesData sd, List<BaseDiscount> discounts)
        {
            // Sales in the configured excluded chains of the chain profile get no wrapper, so no
            // result row is produced for them.
            if (IsInChain(sd, SettingsProvider.Settings.ExcludedChains, GetChainProfileId()))
            {
                return null;
            }
            else
            {
                return new FentafenResultWrapper(this, sd, discounts);
            }
        }

        protected override void LoadFinancialBonuses(G2NDiscountDto discount)
        {
            // Fills each item's existing financial bonus from approved discounts of type key D.
            LoadApprovedByInstitutionOrDistrInstCode(discount, (item, approved) => item.ExistujiciFinancniBonus = approved.FinancialBonus, true, "D");
        }

        protected override void LoadLoweredPrice(G2NDiscountDto discount)
        {
            // Fills each item's existing lowered price from approved discounts of type keys B or
            // C.
            LoadApprovedByInstitutionOrDistrInstCode(discount, (item, approved) => item.ExistujiciSnizenaCena = approved.LoweredPrice, true, "B", "C");
        }

        /// <summary>
        /// Definice: Aktualizace prodejních dat pro slevu, která nemá data. Data se přebírají z parenta, kam budou dána v tomto kroku
        /// </summary>
        /// <param name="discount"></param>
        protected override void LoadActualSalesFromParent(G2NDiscountDto discount)
        {
            //načtu parenta s daty a stáhnu si z něj data
            if (discount.ParentDiscount.HasValue)
            {
                // A discount with no items has nothing to copy into, so the parent is not even
                // loaded.
                if (discount.Items?.Count > 0)
                {
                    var parent = Service.GetDetail(discount.ParentDiscount.Value, true, true, false, default(CancellationToken));

                    //abych mohl použít ValidFrom k načtení cen, musím nastavit data
                    parent.ValidFrom = discount.ValidFrom;
                    // The copied validity applies only to the loaded parent object, for this sales
                    // load.
                    parent.ValidTo = discount.ValidTo;

                    DiscountDao.GetActualSalesDataByDate(parent, GetChainProfileId());

                    // Only parent items with nonzero sales are copied. A current item matches on
                    // product, and on each validity bound that it sets; an unset bound matches any
                    // parent value. Only the first matching item is updated.
                    foreach (var parentItem in parent.Items.Where(x => x.Sales != 0))
                    {
                        var currentItem = discount.Items.FirstOrDefault(x => x.Product.Id == parentItem.Product.Id && (!x.ValidFrom.HasValue || x.ValidFrom == parentItem.ValidFrom) && (!x.ValidTo.HasValue || x.ValidTo == parentItem.ValidTo));
                        if (currentItem != null)
                        {
                            currentItem.Sales = parentItem.Sales;
                            // The parent's average sales price becomes the item's LoweredPrice.
                            currentItem.LoweredPrice = parentItem.SalesAveragePrice;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zpracování [GLENF],[GLENH],[GLENI] pro Fentafen
        /// </summary>
        protected class RetezecSAplikaciAbsolutniSlevy : BaseRetezce
        {
            /// <summary>
            /// Putting its own id into GenerateMissingSales makes CalculateGrossToNet pass it to
            /// GenerateSalesData. The sales load here runs with the chain profile id.
            /// </summary>
            public RetezecSAplikaciAbsolutniSlevy(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {
                GenerateMissingSales = new Guid[] { data.Id };
                AllowMultipleApplication = true;
                calculator.DiscountDao.GetActualSalesData(data, calculator.GetChainProfileId(), false);
            }

            /// <summary>
            /// Takes the bonus of the first item for the product, or 0 when the discount has no
            /// item for it.
            /// </summary>
            protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di)
            {
                var item = Data.Items.FirstOrDefault(i => i.Product.Id == productId);

                if (item != null)
                {
                    return item.FinancialBonus;
                }
                else
                {
                    return 0;
                }
            }

            /// <summary>
            /// Applies the item's absolute bonus to the product once per discount, either whole or
            /// spread over sales rows. Both applied lists are read and written under one lock
            /// because results are computed in parallel.
            /// </summary>
            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                var key = new AppliedKey(Data.Id, result.ProductId, null, "");
                // Amount carries the row's sales count; a returned result with no Discount set
                // adds no bonus.
                var outcome = new GrossToNetResult { Amount = result.SalesData.Count };

                lock (_lock)
                {
                    var alreadyApplied = _alreadyAppliedAsAbsolut.Count(x => x.Equals(key));
                    var alreadyAppliedAsAkz = akz.Count(x => x.Equals(key));

                    // A row without sales takes the whole bonus, but only if nothing was applied
                    // yet for this discount and product in either way.
                    if (outcome.Amount == 0)
                    {
                        //použijeme bonus, pokud jsme ještě neaplikovali
                        if (alreadyApplied > 0 || alreadyAppliedAsAkz > 0)
                        {
                            return outcome;
                        }
                        else
                        {
                            outcome.Discount = -item.BonusAbsolut;

                            _alreadyAppliedAsAbsolut.Add(new AppliedKey(Data.Id, result.ProductId, null, ""));
                        }
                    }
                    else
                    {
                        //použijeme bonus, pokud jsme ještě neaplikovali
                        if (alreadyApplied == 0)
                        {
                            if (item.Gross == 0)
                            {
                                // With zero gross, the bonus cannot be prorated, so it is applied
                                // whole, once.
                                outcome.Discount = -item.BonusAbsolut;
                                _alreadyAppliedAsAbsolut.Add(new AppliedKey(Data.Id, result.ProductId, null, ""));
                            }
                            else
                            {
                                //-1 kvuli tomu, ze SumaNakupCena je negativni
                                outcome.Discount = -1 * result.SalesData.Volume * (item.BonusAbsolut / item.Gross);
                                akz.Add(new AppliedKey(Data.Id, result.ProductId, null, ""));
                            }
                        }
                    }
                }

                return outcome;
            }
        }

        protected class FinancniBonusKorekceFentafen : FinancniBonusKorekce
        {
            /// <summary>
            /// Sets the same missing-sales and multiple-application flags as the chain discount.
            /// The sales load here passes a null profile id. A call with only two arguments binds
            /// to this constructor, not to the one with the optional flag.
            /// </summary>
            public FinancniBonusKorekceFentafen(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {
                GenerateMissingSales = new Guid[] { data.Id };
                AllowMultipleApplication = true;
                // The correction always measures the parent's distributor institutions,
                // overwriting any on its own data, when ParentDiscount is set.
                if (ParentDiscount != null)
                {
                    data.DistributorInstitutions = ParentDiscount.DistributorInstitutions;
                }

                calculator.DiscountDao.GetActualSalesDataByDate(data, null);
            }

            /// <summary>
            /// Same as the two-argument constructor, except that loadSales set to false skips the
            /// sales load.
            /// </summary>
            public FinancniBonusKorekceFentafen(G2NDiscountDto data, CyroraCzCalculator calculator, bool loadSales = true) : base(data, calculator)
            {
                GenerateMissingSales = new Guid[] { data.Id };
                AllowMultipleApplication = true;
                if (ParentDiscount != null)
                {
                    data.DistributorInstitutions = ParentDiscount.DistributorInstitutions;
                }
                if (loadSales)
                {
                    calculator.DiscountDao.GetActualSalesDataByDate(data, null);
                }
            }

            /// <summary>
            /// Applies only within the discount's validity, only when it has a parent, and only for
            /// a sale measured at one of the parent's distributor institutions. It also needs an
            /// item for the product with a nonzero FinancialBonus that is valid on the sale date.
            /// </summary>
            public override bool IsApplicable(ResultWrapper result)
            {
                //kontrola platnosti
                if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
                {
                    return false;
                }

                //kontrola parenta
                if (ParentDiscount == null)
                {
                    //nemusíme korigovat, pokud tato sleva nemá parenta
                    return false;
                }

                //měřená DI pro konkrétní produkt?
                if (!ParentDiscount.DistributorInstitutions.Any(di =>
                    (di.DistributorInstitutionCode == result.SalesData.Info1 &&
                     (
                       (di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId) &&
                       (!di.ValidFrom.HasValue || result.Date >= di.ValidFrom.Value) &&
                       (!di.ValidTo.HasValue || result.Date <= di.ValidTo.Value)
                     )
                    )))
                {
                    return false;
                }

                //kontrola produktu
                if (Data.Items.Any(i => i.Product.Id == result.ProductId
                                        &&
                                        i.FinancialBonus != 0
                                        &&
                                        (!i.ValidFrom.HasValue || result.Date >= i.ValidFrom)
                                        &&
                                        (!i.ValidTo.HasValue || result.Date <= i.ValidTo)
                                        ))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Follows the same once-only and proration rules as the chain discount. The bonus
            /// amount here is the absolute value of BonusAbsolut when it is set, else Amount *
            /// LoweredPrice * FinancialBonus / 100.
            /// </summary>
            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                var key = new AppliedKey(Data.Id, result.ProductId, null, "");
                var dc = new GrossToNetResult() { Amount = result.SalesData.Count };

                lock (_lock)
                {
                    var alreadyApplied = _alreadyAppliedAsAbsolut.Count(x => x.Equals(key));
                    var alreadyAppliedAsAkz = akz.Count(x => x.Equals(key));

                    if (dc.Amount == 0)
                    {
                        if (alreadyApplied > 0 || alreadyAppliedAsAkz > 0)
                        {
                            return dc;
                        }
                        else
                        {
                            // For example, with no BonusAbsolut, Amount 50, LoweredPrice 20 and
                            // FinancialBonus 10 give a Discount of -100.
                            dc.Discount = item.BonusAbsolut != 0 ? -Math.Abs(item.BonusAbsolut) : -1 * item.Amount * item.LoweredPrice * item.FinancialBonus / 100;
                            _alreadyAppliedAsAbsolut.Add(key);
                        }
                    }
                    else
                    {
                        if (alreadyApplied == 0)
                        {
                            if (item.Gross == 0)
                            {
                                dc.Discount = item.BonusAbsolut != 0 ? -Math.Abs(item.BonusAbsolut) : -1 * item.Amount * item.LoweredPrice * item.FinancialBonus / 100;
                                _alreadyAppliedAsAbsolut.Add(key);
                            }
                            else
                            {
                                //-1 kvuli tomu, ze SumaNakupCena je negativni
                                dc.Discount = -1 * result.SalesData.Volume * ((item.BonusAbsolut != 0 ? Math.Abs(item.BonusAbsolut) : (item.Amount * item.LoweredPrice * item.FinancialBonus / 100)) / item.Gross);
                                akz.Add(key);
                            }
                        }
                    }
                }

                return dc;
            }
        }

        /// <summary>
        /// Builds one total per sales row from the collected discount results, instead of summing
        /// partial totals.
        /// </summary>
        protected class FentafenResultWrapper : ResultWrapper
        {
            public FentafenResultWrapper(CyroraCzCalculator calculator, SalesData salesData, List<BaseDiscount> discounts) : base(calculator, salesData, discounts)
            {
            }

            /// <summary>
            /// For the financial bonus, results keyed 0 win; Q is used only when there is no 0, and
            /// D only when there is neither. So at most one of these three feeds the total. For
            /// example, Q results summing to -30 with no 0 give -30, and D is ignored.
            /// </summary>
            public override GrossToNetResult CalculateTotal()
            {
                //DF se bere s prioritou 0, pak Q, pak D
                var dfCorrection = Results.Where(r => r.DiscountItem?.Discount.TypeKeyIdentifier == "Q").ToList();

                var dfToUse = Results.Where(r => r.DiscountItem?.Discount.TypeKeyIdentifier == "0").ToList();
                decimal dfTotalToUse;
                if (dfToUse.Any())
                {
                    dfTotalToUse = dfToUse.Sum(r => r.Discount);
                }
                else if (dfCorrection.Any())
                {
                    dfTotalToUse = dfCorrection.Sum(r => r.Discount);
                }
                else
                {
                    dfTotalToUse = Get("D");
                }

                // GLENK results are summed directly when any exist for the row; otherwise the
                // value comes from Get.
                var glenkToUse = Results.Where(r => r.DiscountItem?.Discount.TypeKeyIdentifier == "GLENK").ToList();
                decimal glenkTotalToUse;
                if (glenkToUse.Any())
                {
                    glenkTotalToUse = glenkToUse.Sum(r => r.Discount);
                }
                else
                {
                    glenkTotalToUse = Get("GLENK");
                }

                // The total adds the chosen financial bonus, the listed keys and GLENK.
                var total = dfTotalToUse +
                                   Get("A", "B", "C", "G", "N", "E", "F", "LORSARA", "GLENB", "GLENC", "GLEND") +
                                   glenkTotalToUse;
                
                return new GrossToNetResult { SalesData = SalesData, Discount = total };
            }
        }
    }
}
