/*
 * Computes gross-to-net results per sales row. Each discount DTO becomes a BaseDiscount subclass
 * chosen by its type-key prefix through DbColumnMap. Each sales row becomes a ResultWrapper that
 * keeps the discounts applicable to it and yields one result per discount plus a combined total
 * for BulkInsert. Applicability runs for every row before any calculation, because some discounts
 * claim keys while being checked. Discount objects are shared by parallel wrappers, so their claim
 * lists and their lazily loaded child items and turnover maps are guarded by per-instance locks.
 * Initialize must run first to build the distributor maps, and FillSummaries reuses the prefix map
 * to load display figures.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Contract.ET;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.GrossToNet.Setting;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using PRIVONOR.Core;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Core.Server;

#endregion

namespace Dalnetix.GrossToNet.Custom
{
    public class CyroraCzCalculator : ICalculator
    {
        private readonly object _lock = new object();
        /// <summary>
        /// Chain assignments read by IsInChain: the outer key is a chain profile id, the inner key
        /// the institution code held in SalesData.Info1, and each value lists chain entries with
        /// their distributor, chain name and validity.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<string, List<DistributorInstitutionCodeChain>>> _chainMap = new Dictionary<Guid, Dictionary<string, List<DistributorInstitutionCodeChain>>>();

        /// <summary>
        /// Keyed by the type-key prefix before the first underscore. Each entry holds the full key,
        /// the BaseDiscount subclass that CreateDiscount instantiates and the SummaryType flags
        /// that FillSummaries loads. Several prefixes share a class (E and F, S and T, and U, V, X
        /// and Y), so those prefixes differ only through their DTO data.
        /// </summary>
        protected Dictionary<string, DiscountDetail> DbColumnMap = new Dictionary<string, DiscountDetail>
        {
            {"A", new DiscountDetail("A_SPEC_CENA", typeof(SpecialniCena), SummaryType.CenaVyrobce|SummaryType.HistoricalSales)},
            {"B", new DiscountDetail("B_SNIZ_CENA", typeof(SnizenaCena), SummaryType.CenaVyrobce|SummaryType.CenaAbcd|SummaryType.HistoricalSales|SummaryType.CostPrice)},
            {"C", new DiscountDetail("C_GLOB_SNIZ_CENA", typeof(GlobalneSnizenaCena), SummaryType.CenaVyrobce|SummaryType.CenaAbcd|SummaryType.HistoricalSales)},
            {"D", new DiscountDetail("D_FIN_BONUS", typeof(FinancniBonus), SummaryType.CenaVyrobce|SummaryType.CenaAbcd|SummaryType.HistoricalSales|SummaryType.CostPrice)},
            {"E", new DiscountDetail("E_FB_TO_APPROVE", typeof(TransferOrderDiscount), SummaryType.CenaVyrobce|SummaryType.HistoricalSales|SummaryType.ApprovedLoweredPrice|SummaryType.ApprovedFinancialBonus)},
            {"F", new DiscountDetail("F_FB_TO_AUTOMAT", typeof(TransferOrderDiscount), SummaryType.CenaVyrobce|SummaryType.HistoricalSales|SummaryType.ApprovedLoweredPrice|SummaryType.ApprovedFinancialBonus)},
            {"G", new DiscountDetail("G_SELLIN_BEZ_PODM", typeof(BezHranic), SummaryType.CenaVyrobce)},
            {"H", new DiscountDetail("H_ZAVOZ_BEZ_PODM", typeof(ZavozBezHranic), SummaryType.None)},
            {"I", new DiscountDetail("I_ZAVOZ_OBRAT_LEK", typeof(ZavozNaLekarne), SummaryType.None)},
            {"J", new DiscountDetail("J_ZAVOZ_OBRAT_RET", typeof(ZavozNaRetezec), SummaryType.None)},
            {"K", new DiscountDetail("K_SELLIN_OBRAT_LEK", typeof(ObratoveHraniceNaLekarne), SummaryType.None)},
            {"L", new DiscountDetail("L_SELLIN_OBRAT_RET", typeof(ObratoveHraniceNaRetezci), SummaryType.None)},
            {"M", new DiscountDetail("M_MRKTSHARE_SELLIN", typeof(MarketShare), SummaryType.None)},
            {"N", new DiscountDetail("N_SELLOUT_BEZ_PODM", typeof(SellOutBezHranic), SummaryType.None)},
            {"O", new DiscountDetail("O_SELLOUT_OBRAT_LEK", typeof(SellOutNaLekarne), SummaryType.None)},
            {"P", new DiscountDetail("P_SELLOUT_OBRAT_RET", typeof(SellOutNaRetezec), SummaryType.None)},
            {"Q", new DiscountDetail("Q_FIN_BONUS_KOREKCE", typeof(FinancniBonusKorekce), SummaryType.CenaVyrobce|SummaryType.ActualSalesFromParent|SummaryType.CostPrice)},
            {"R", new DiscountDetail("R_MRKTSHARE_SELLOUT", typeof(MarketShareSellOut), SummaryType.None)},
            {"S", new DiscountDetail("S_CORRECT_LEK", typeof(Korekce), SummaryType.None)},
            {"T", new DiscountDetail("T_CORRECT_RET", typeof(Korekce), SummaryType.None)},
            {"U", new DiscountDetail("U_VYHODNOC_ZAVOZ", typeof(BezSlevy), SummaryType.None)},
            {"V", new DiscountDetail("V_VYHODNOC_SELLOUT", typeof(BezSlevy), SummaryType.None)},
            {"X", new DiscountDetail("X_VYHODNOC_MS_SIN", typeof(BezSlevy), SummaryType.None)},
            {"Y", new DiscountDetail("Y_VYHODNOC_MS_SOUT", typeof(BezSlevy), SummaryType.None)},
            {"0", new DiscountDetail("0_FB_KOREKCE_VOLNA", typeof(FinancniBonusKorekceVolna), SummaryType.CenaVyrobce|SummaryType.AllFinancialBonuses|SummaryType.CostPrice)},
        };

        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<CyroraCzCalculator>();

        /// <summary>
        /// Set after the first Initialize, so later calls return at once; the maps it builds are
        /// reused for the calculator's lifetime.
        /// </summary>
        private bool _isInitialized = false;

        protected G2NSettingProvider SettingsProvider { get; set; }

        public IG2NService Service { get; set; }

        protected IProductPriceDao ProductPriceDao { get; set; }
        protected internal IG2NDiscountDao DiscountDao { get; set; }
        public ISalesDataDao SalesDataDao { get; set; }
        /// <summary>
        /// Maps a distributor's SalesDataId, the value stored in SalesData.Distrib, to its Id.
        /// ResultWrapper, IsInChain and the chain discounts index it directly, so a sales row whose
        /// Distrib has no entry throws KeyNotFoundException.
        /// </summary>
        private Dictionary<int, Guid> SalesDistributorMap { get; set; }
        /// <summary>
        /// Same key as SalesDistributorMap, but only distributors that have a parent have an entry;
        /// ResultWrapper falls back to Guid.Empty when a row's distributor has none.
        /// </summary>
        private Dictionary<int, Guid> SalesDistributorParentMap { get; set; }
        protected IDao<Distributor> DistributorDao { get; set; }
        protected ICacheService CacheService { get; set; }
        protected IGrossToNetResultDao GrossToNetResultDao { get; set; }
        protected IDistributorInstitutionCodeChainDao DistributorInstitutionCodeChainDao { get; set; }
        public IUniversalProfilesService UPService { get; set; }
        protected ISecurityService SecurityService { get; set; }

        public Guid MultiAssessmentStateId { get; set; }
        public Guid MultiAssessmentTypeId { get; set; }
        public Guid MultiAssessmentTemplateId { get; set; }
        /// <summary>
        /// State ids for which SnizenaCena lets an item flagged IsEndingOtherItem make the discount
        /// inapplicable; read only in SnizenaCena.IsApplicable.
        /// </summary>
        public List<Guid> ExcludedStatesForCollisions { get; set; }

        /// <summary>
        /// Builds the two distributor lookup maps from the distributors the DAO lists, then calls
        /// InitializeInternal. It must run before any calculation, because wrappers and chain
        /// checks resolve every sales row's distributor through these maps.
        /// </summary>
        public void Initialize()
        {
            if (_isInitialized)
                return;
            // Distributors with SalesDataId 0 are dropped, so rows cannot resolve to them;
            // ToDictionary below throws if two distributors share a SalesDataId.
            var distributors = DistributorDao.List(true).Where(d => d.SalesDataId !=0).ToList();

            SalesDistributorMap = distributors.ToDictionary(d => d.SalesDataId, d => d.Id);
            SalesDistributorParentMap = distributors.Where(d => d.Parent != null)
                .ToDictionary(d => d.SalesDataId, d => d.Parent.Id);

            // Hook for subclasses. It runs once, after the maps exist and before the initialized
            // flag is set.
            InitializeInternal();

            _isInitialized = true;
        }

        protected virtual void InitializeInternal()
        {
        }

        /// <summary>
        /// Returns true when the row's institution code has, under the given chain profile, a chain
        /// entry that IsDateValidInclusive keeps for the row's date, that belongs to the row's own
        /// mapped distributor and that names one of the given chains. A null profile, an unknown
        /// profile, an unknown code or an empty chains list all give false. Example: chains {"R1"}
        /// and an entry for code "X" with chain "R1" under the row's distributor give true; the
        /// same entry under the parent distributor gives false, since only SalesDistributorMap is
        /// compared.
        /// </summary>
        public virtual bool IsInChain(SalesData sales, List<string> chains, Guid? profileId)
        {
            if(!profileId.HasValue||!_chainMap.ContainsKey(profileId.Value)||!_chainMap[profileId.Value].ContainsKey(sales.Info1))
                return false;

            return _chainMap[profileId.Value][sales.Info1].IsDateValidInclusive(c => sales.Date, c => c.ValidFrom, c => c.ValidTo)
                .Any(c => c.Distributor.Id == SalesDistributorMap[sales.Distrib] && chains.Contains(c.Chain));
        }

        /// <summary>
        /// Asks the discount DAO for the earliest date to regenerate, passing its changed-data set
        /// back through the out parameter. Any earlier year is raised to the same fixed floor that
        /// CalculateGrossToNet applies.
        /// </summary>
        public virtual DateTime GetChangedPeriod(out DataSet changedData)
        {
            DateTime changedPeriod = DiscountDao.GetMinDateToGenerate(out changedData);
            if (changedPeriod.Year < 2015)
                changedPeriod = new DateTime(2015, 1, 1);
            return changedPeriod;
        }

        /// <summary>
        /// Recalculates every result from since onward inside one transaction. It loads the
        /// discounts, passes the ids they report to GenerateSalesData, loads all sales rows, builds
        /// one ResultWrapper per row and streams every single and total result into BulkInsert
        /// together with since.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction]
        public virtual void CalculateGrossToNet(DateTime since, CancellationToken cancellationToken)
        {
            DateTime? until = null;
            // Dates before the floor are raised to it, so the calculation never starts earlier.
            if (since.Year < 2015)
                since = new DateTime(2015, 1, 1);

            // Fetched by a DAO search with since as the start, no upper bound and the configured
            // calculation states.
            var discIds = DiscountDao.Search(since, until, SettingsProvider.Settings.StatesForCalculation);

            // Sorting by the type prefix fixes the order in which each wrapper calculates its
            // discounts. That order matters: SpecialniCena ("A") lowers SalesData.Count before
            // SnizenaCena ("B") and the total read it. Some constructors already query data:
            // FinancniBonusKorekce loads its parent, FinancniBonusKorekceVolna loads actual sales,
            // and the Zavoz and SellOut types load child discounts.
            var discounts = DiscountDao.FastLoadDto(discIds.ToList()).Select(CreateDiscount).OrderBy(d => d.Type).ToList();

            cancellationToken.ThrowIfCancellationRequested();

            // Types built with generateMissingSales true report their own id, as do
            // FinancniBonusKorekce and FinancniBonusKorekceVolna. The Zavoz and SellOut types
            // report the ids of their child discounts, and the rest report none.
            var genNew = discounts.SelectMany(d => d.GenerateMissingSales).ToList();
            // Runs before the sales search below, so anything it writes can be picked up by that
            // search.
            DiscountDao.GenerateSalesData(since, genNew, GetChainProfileId());

            // All sales rows from since onward are loaded with no other filter; applicability is
            // then decided per row in memory.
            var salesData = SalesDataDao.Search(null, null, null, null, since, until, null).ToList();

            cancellationToken.ThrowIfCancellationRequested();

            // All wrappers are built first, so applicability checks finish before any
            // calculation. The lazy parallel query is consumed by BulkInsert. Cancellation is
            // checked only before this step.
            var results = salesData.AsParallel().Select(sd => GetWrapper(sd, discounts)).Where(w => w != null).ToList()
                .AsParallel().SelectMany(w => w.ProcessSales());

            GrossToNetResultDao.BulkInsert(since, results);

        }

        /// <summary>
        /// Returns null for rows whose institution belongs to one of the configured excluded chains
        /// under GetChainProfileId, and both calculation methods drop those rows. Otherwise the
        /// wrapper's constructor filters the discounts by applicability. Because this
        /// implementation's GetChainProfileId returns null, IsInChain is false here and no row is
        /// dropped.
        /// </summary>
        protected virtual ResultWrapper GetWrapper(SalesData sd, List<BaseDiscount> discounts)
        {
            if (IsInChain(sd, SettingsProvider.Settings.ExcludedChains, GetChainProfileId()))
                return null;
            return new ResultWrapper(this, sd, discounts);
        }

        /// <summary>
        /// Resolves a product's price of a given type on a date from the cached price list for that
        /// type. An entry covering the date wins, the first in list order. A date before the
        /// product's earliest entry takes that earliest entry's price, and anything else returns 0.
        /// Example: with entries for days 10–20 at 100 and days 30–40 at 120, day 15 gives 100, day
        /// 5 gives 100, and day 25 (a gap) and day 50 give 0.
        /// </summary>
        protected static decimal Cena(Guid priceType, Guid productId, DateTime date)
        {
            var prices = ProductPrices.ET[new ProductPricesKey(priceType, true)];

            // A missing price list, or no entry at all for the product, counts as a price of 0
            // rather than an error. This also guarantees that the Min below runs on a non-empty
            // set.
            if (prices == null || prices.All(x => x.ProductId != productId))
                return 0;

            var current = prices.FirstOrDefault(p => p.ProductId == productId && p.ValidFrom <= date && p.ValidTo >= date)?.Price;
            if (!current.HasValue)
            {
                // Only a date before every entry falls back; dates in a gap or after the last
                // entry get no price and end as 0.
                if (prices.Where(p => p.ProductId == productId).Min(x => x.ValidFrom) > date)
                {
                    current = prices.Where(p => p.ProductId == productId).OrderBy(x => x.ValidFrom)
                        .FirstOrDefault()?.Price;
                }
            }
            return current ?? 0;
        }

        /// <summary>
        /// Price of the ProductionPrice type, the base price the discount classes calculate with.
        /// </summary>
        public static decimal CenaVyrobce(Guid productId, DateTime date)
        {
            return Cena(ProductPriceTypes.ProductionPrice.Id, productId, date);
        }


        /// <summary>
        /// Runs the same pipeline as CalculateGrossToNet, but for one discount and an optional date
        /// window, and returns the summed discount instead of storing results. Since the discount
        /// list holds only that discount, applicability claims and per-row combination involve no
        /// other discount.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction]
        public decimal CalculatePartialGrossToNet(Guid discountId, DateTime? from, DateTime? to, CancellationToken cancellationToken)
        {
            var disc = DiscountDao.Find(discountId, false);

            var discounts = DiscountDao.FastLoadDto(new List<G2NDiscount> { disc }).Select(CreateDiscount).OrderBy(d => d.Type).ToList();

            cancellationToken.ThrowIfCancellationRequested();

            var genNew = discounts.SelectMany(d => d.GenerateMissingSales).ToList();
            // A null from is passed as default(DateTime), that is DateTime.MinValue.
            DiscountDao.GenerateSalesData(from.GetValueOrDefault(), genNew, GetChainProfileId());

            // Both bounds may be null and are passed to the DAO search unchanged.
            var salesData = SalesDataDao.Search(null, null, null, null, from, to, null).ToList();

            cancellationToken.ThrowIfCancellationRequested();

            // Total rows built by CalculateTotal carry no DiscountItem, and neither do single
            // results from items with an empty Id. So the filter sums only item-linked single
            // discounts.
            return salesData.AsParallel().Select(sd => GetWrapper(sd, discounts)).Where(w => w != null).ToList()
                .AsParallel().SelectMany(w => w.ProcessSales()).Where(x => x.DiscountItem != null)
                .Sum(x => x.Discount);
        }

        public virtual string GetName()
        {
            return "CyroraCzCalculator";
        }

        /// <summary>
        /// Chain profile used for exclusions, sales generation and chain lookups. This
        /// implementation returns null, which makes IsInChain false wherever this value is passed.
        /// </summary>
        public virtual Guid? GetChainProfileId()
        {
            return null;
        }

        public virtual Guid? GetDefaultInstitutionId()
        {
            return null;
        }

        public DataSet CreateStatistics(DateTime since)
        {
            var res = GrossToNetResultDao.GetStatistics(since);

            return res;
        }

        /// <summary>
        /// Returns null, not an empty list, in this implementation.
        /// </summary>
        public virtual List<G2NDiscountDto> GetUnassessedDiscounts(DateTime validFrom, DateTime validTo)
        {
            return null;
        }

        /// <summary>
        /// Has nothing to finish in this implementation and reports success.
        /// </summary>
        public virtual bool FinishUnassessedDiscounts(List<G2NDiscountDto> discounts)
        {
            return true;
        }

        /// <summary>
        /// Delegates the post-recalculation step entirely to the result DAO.
        /// </summary>
        public void AfterRecalc()
        {
            GrossToNetResultDao.AfterRecalc();
        }

        /// <summary>
        /// Copies actual sales from the parent discount onto this discount's items. The parent is
        /// loaded with its details and its actual sales are fetched for the child's period. Each
        /// parent item with non-zero Sales is then matched to a child item of the same product
        /// whose validity bounds are either unset or equal to the parent item's. A matched child
        /// item takes the parent's Sales, and its SalesAveragePrice as LoweredPrice. When several
        /// parent items match one child item, the last one processed wins. Nothing happens without
        /// a parent or without items.
        /// </summary>
        protected virtual void LoadActualSalesFromParent(G2NDiscountDto discount)
        {
            // musí existovat nadřazená sleva, která je stále hodnotná (Nové AA může zrušit/terminovat nadřazenou slevu, ale podřízená bude pořád živá)
            if (discount.ParentDiscount.HasValue)
            {
                if (discount.Items?.Count > 0)
                {
                    // ANO: pokud existuje a je živá (changedAt != null), najdi ji, proiteruj se jejími položkami a najdi stejnou - stejný produkt, platnost a načti ji sales  
                    var parentDiscount = Service.GetDetail(discount.ParentDiscount.Value, true, true);
                    // The parent's validity is replaced with the child's, so the actual sales
                    // loaded next cover the child's period.
                    parentDiscount.ValidFrom = discount.ValidFrom;
                    parentDiscount.ValidTo = discount.ValidTo;

                    DiscountDao.GetActualSalesData(parentDiscount, GetChainProfileId(), false);

                    foreach (var parentItem in parentDiscount.Items.Where(x => x.Sales != 0))
                    {
                        var item = discount.Items.FirstOrDefault(x =>
                            x.Product.Id == parentItem.Product.Id && (x.ValidFrom == null || x.ValidFrom == parentItem.ValidFrom) &&
                            (x.ValidTo == null || x.ValidTo == parentItem.ValidTo));

                        if (item != null)
                        {
                            item.Sales = parentItem.Sales;
                            item.LoweredPrice = parentItem.SalesAveragePrice;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the calculation object for one discount DTO. The type key's prefix up to the
        /// first underscore selects the class in DbColumnMap, and Activator invokes its constructor
        /// with the DTO and this calculator. Example: "D_FIN_BONUS" gives "D" and a FinancniBonus.
        /// A key without an underscore makes IndexOf return -1 and Substring throw
        /// ArgumentOutOfRangeException. An unmapped prefix throws the same exception type with the
        /// prefix as its value.
        /// </summary>
        protected BaseDiscount CreateDiscount(G2NDiscountDto discount)
        {
            var dictKey = discount.Type.Key.Substring(0, discount.Type.Key.IndexOf("_"));
            if (!DbColumnMap.ContainsKey(dictKey))
                throw new ArgumentOutOfRangeException("discount.type.key", dictKey, "Unknown discount type ");
            // Every mapped type must have a constructor taking (G2NDiscountDto,
            // CyroraCzCalculator).
            return (BaseDiscount)Activator.CreateInstance(DbColumnMap[dictKey].DiscountType, discount, this);
        }

        /// <summary>
        /// Loads the figures a discount DTO needs, choosing each step by the SummaryType flags of
        /// its prefix in DbColumnMap, and returns the same DTO mutated in place. The steps run in
        /// the fixed order below, so later steps can use fields set by earlier ones:
        /// LoadMaxSlevaAMarze reads CenaVyrobce and LoadMtpPrice reads CostPrice. An entry flagged
        /// only SummaryType.None matches no branch and loads nothing. Cancellation is checked
        /// between groups of steps.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction]
        [LogOptions(Level = Serilog.Events.LogEventLevel.Debug)]
        public G2NDiscountDto FillSummaries(G2NDiscountDto discount, CancellationToken cancellationToken)
        {
            var dictKey = discount.Type.Key.Substring(0, discount.Type.Key.IndexOf("_"));
            if (!DbColumnMap.ContainsKey(dictKey))
                throw new ArgumentOutOfRangeException("discount.type.key", dictKey, "Unknown discount type ");
            var map = DbColumnMap[dictKey];

            // The A to D prices load only for types flagged CenaAbcd, only when the DTO has a
            // state, and only when that state's id matches no available action's Id. Any match, or
            // a missing state, turns the load off.
            var aAbsolute = map.Summaries.HasFlag(SummaryType.CenaAbcd);
            if (aAbsolute)
            {
                if (discount.State == null)
                    aAbsolute = false;
                else
                {
                    // The async service call runs synchronously here. Action Ids are strings, so
                    // the state Guid is compared in its ToString form.
                    var actions = AsyncHelpers.RunSync(() => Service.GetAvailableActions(null, cancellationToken)).Actions.Where(a => a.Id == discount.State.Id.ToString()).ToList();
                    if (actions.Any())
                        aAbsolute = false;
                }
            }

            cancellationToken.ThrowIfCancellationRequested();

            if (map.Summaries.HasFlag(SummaryType.CenaVyrobce))
                LoadCenaVyrobce(discount);

            if (aAbsolute)
                LoadCenaABCD(discount);

            if (map.Summaries.HasFlag(SummaryType.HistoricalSales))
                DiscountDao.GetHistoricalSalesData(discount, GetChainProfileId());

            if (map.Summaries.HasFlag(SummaryType.PreviousYearSales))
                DiscountDao.GetPreviousYearSalesData(discount, GetChainProfileId());

            if (map.Summaries.HasFlag(SummaryType.ActualSales))
                DiscountDao.GetActualSalesData(discount, GetChainProfileId(), false);

            if (map.Summaries.HasFlag(SummaryType.ApprovedLoweredPrice))
                LoadLoweredPrice(discount);

            if (map.Summaries.HasFlag(SummaryType.ApprovedGlobalLoweredPrice))
                LoadGlobalLoweredPrice(discount);

            if (map.Summaries.HasFlag(SummaryType.ApprovedFinancialBonus))
                LoadFinancialBonuses(discount);

            if (map.Summaries.HasFlag(SummaryType.ActualSalesFromParent))
                LoadActualSalesFromParent(discount);

            cancellationToken.ThrowIfCancellationRequested();

            // Each Populate call passes the DTO and a fixed list of full type keys to the result
            // DAO; which lists are used depends only on the flags.
            if (map.Summaries.HasFlag(SummaryType.AllFinancialBonuses))
                GrossToNetResultDao.PopulateG2NResultsAndSales(discount, new List<string>
                {
                    "D_FIN_BONUS"
                }, SettingsProvider.Settings.LoadSalesByDistributorForZeroType);

            if (map.Summaries.HasFlag(SummaryType.AllFinancialBonusesWithDrillDownByPriceChange))
                GrossToNetResultDao.PopulateG2NResultsAndSales(discount, new List<string>
                {
                    "D_FIN_BONUS",
                    "ACCD_TENDER",
                    "GLENSKD_FIN_BONUS",
                    "GLENSKS_TENDERFB"
                }, SettingsProvider.Settings.LoadSalesByDistributorForZeroType, breakDownByPriceChange: true);

            if (map.Summaries.HasFlag(SummaryType.AllGenericSubstitutionWithDrillDownByPriceChange))
                GrossToNetResultDao.PopulateG2NResultsAndSales(discount, new List<string>
                {
                    "ACCGS_GENSUB"
                }, breakDownByPriceChange: true);

            if (map.Summaries.HasFlag(SummaryType.AllDNSWithDrillDownByPriceChange))
                GrossToNetResultDao.PopulateG2NResultsAndSales(discount, new List<string>
                {
                    "B_SNIZ_CENA",
                    "ACCB_TENDER",
                }, breakDownByPriceChange: true);

            if (map.Summaries.HasFlag(SummaryType.Kompenzace))
                GrossToNetResultDao.PopulateG2NResultsByKompenzace(discount);

            // Replaces UPItems with the items of the G2N group for this discount id.
            if (map.Summaries.HasFlag(SummaryType.UserProfiles))
                discount.UPItems = UPService.GetItems(discount.Id, UpGroupTypes.G2N.Id).ToList();

            if (map.Summaries.HasFlag(SummaryType.AllFinancialBonusesIndividual))
                GrossToNetResultDao.PopulateG2NResultsAndSales(discount, new List<string>
                {
                    "5_FB_INDI",
                    "7_FB_HOLD"
                }, loadByDistributor: false);

            if (map.Summaries.HasFlag(SummaryType.AllFinancialBonusesChain))
                GrossToNetResultDao.PopulateG2NResultsAndSales(discount, new List<string>
                {
                    "6_FB_RET"
                }, chainProfileId: GetChainProfileId(), loadByDistributor: false);

            cancellationToken.ThrowIfCancellationRequested();

            if (map.Summaries.HasFlag(SummaryType.CenaUhradaADoplatek))
                LoadCenaUhradaADoplatek(discount);

            if (map.Summaries.HasFlag(SummaryType.MaxSlevaAMarze))
                LoadMaxSlevaAMarze(discount);

            if (map.Summaries.HasFlag(SummaryType.ApprovedA))
                LoadApproved(discount, (item, approved) => { item.ExistujiciSnizenaCena = approved.LoweredPrice; }, "A");

            if (map.Summaries.HasFlag(SummaryType.CostPrice))
                LoadCostPrice(discount);

            if (map.Summaries.HasFlag(SummaryType.MtpPrice))
                LoadMtpPrice(discount);

            if (map.Summaries.HasFlag(SummaryType.MinMaxAvgPrice))
                LoadMinMaxAvgPrice(discount);

            return discount;
        }

        /// <summary>
        /// Fills ExistujiciFinancniBonus from the first matching approved item of a D-prefixed
        /// discount. It is virtual so subclasses can change the source.
        /// </summary>
        protected virtual void LoadFinancialBonuses(G2NDiscountDto discount)
        {
            LoadApproved(discount, (item, approved) => { item.ExistujiciFinancniBonus = approved.FinancialBonus; }, "D");
        }

        /// <summary>
        /// Fills ExistujiciSnizenaCena from approved B or C discounts. When both have an item for
        /// the product, the one that comes first in the DAO's search result wins.
        /// </summary>
        protected virtual void LoadLoweredPrice(G2NDiscountDto discount)
        {
            LoadApproved(discount, (item, approved) => { item.ExistujiciSnizenaCena = approved.LoweredPrice; }, "B", "C");
        }

        /// <summary>
        /// Empty in this implementation, so the ApprovedGlobalLoweredPrice flag has no effect here.
        /// </summary>
        protected virtual void LoadGlobalLoweredPrice(G2NDiscountDto discount)
        {
        }

        /// <summary>
        /// For each item, finds the first configured band whose ZakladOd..ZakladDo range contains
        /// the item's CenaVyrobce, both ends inclusive, and copies that band's Sazba and Napocet
        /// onto the item. Items outside every band keep their previous values. Example: with bands
        /// 0–100 and 100.01–500, a CenaVyrobce of 250 takes the second band.
        /// </summary>
        private void LoadMaxSlevaAMarze(G2NDiscountDto discount)
        {
            var maxMarginItems = SettingsProvider.Settings.ListDegresivniMarze;

            foreach (var item in discount.Items)
            {
                var degresivniMarze = maxMarginItems.FirstOrDefault(x => x.ZakladOd <= item.CenaVyrobce && x.ZakladDo >= item.CenaVyrobce);

                if (degresivniMarze != null)
                {
                    item.DegresMarzeSazba = degresivniMarze.Sazba;
                    item.DegresMarzeNapocet = degresivniMarze.Napocet;
                }

            }
        }

        /// <summary>
        /// Loads the SurchargePrice and PaymentPrice types for each item, always at the DTO's
        /// RozhodneDatum and without regard to item validity, unlike the other price loaders.
        /// </summary>
        private void LoadCenaUhradaADoplatek(G2NDiscountDto discount)
        {
            var rozhodneDatum = discount.RozhodneDatum;

            foreach (var item in discount.Items)
            {
                item.CenaTypuDoplatek = Cena(ProductPriceTypes.SurchargePrice.Id, item.Product.Id, rozhodneDatum);
                item.CenaTypuUhrada = Cena(ProductPriceTypes.PaymentPrice.Id, item.Product.Id, rozhodneDatum);
            }

        }

        /// <summary>
        /// Sets CenaVyrobce per item at the item's own ValidFrom when present, otherwise at
        /// RozhodneDatum; a price missing for that date becomes 0 through Cena.
        /// </summary>
        private void LoadCenaVyrobce(G2NDiscountDto discount)
        {
            var rozhodneDatum = discount.RozhodneDatum;

            foreach (var item in discount.Items)
            {
                item.CenaVyrobce = CenaVyrobce(item.Product.Id, item.ValidFrom ?? rozhodneDatum);
            }

        }

        /// <summary>
        /// Uses the same dating rule as LoadCenaVyrobce, applied to the four A to D price types.
        /// </summary>
        private void LoadCenaABCD(G2NDiscountDto discount)
        {
            var rozhodneDatum = discount.RozhodneDatum;

            foreach (var item in discount.Items)
            {
                item.CenaA = Cena(ProductPriceTypes.APrice.Id, item.Product.Id, item.ValidFrom ?? rozhodneDatum);
                item.CenaB = Cena(ProductPriceTypes.BPrice.Id, item.Product.Id, item.ValidFrom ?? rozhodneDatum);
                item.CenaC = Cena(ProductPriceTypes.CPrice.Id, item.Product.Id, item.ValidFrom ?? rozhodneDatum);
                item.CenaD = Cena(ProductPriceTypes.DPrice.Id, item.Product.Id, item.ValidFrom ?? rozhodneDatum);
            }
        }

        /// <summary>
        /// Sets CostPrice per item, dated like LoadCenaVyrobce. It is public and virtual, so
        /// callers can reload it on its own.
        /// </summary>
        public virtual void LoadCostPrice(G2NDiscountDto discount)
        {
            var rozhodneDatum = discount.RozhodneDatum;

            foreach (var item in discount.Items)
            {
                item.CostPrice = Cena(ProductPriceTypes.CostPrice.Id, item.Product.Id, item.ValidFrom ?? rozhodneDatum);
            }
        }

        /// <summary>
        /// Returns at once when the MtpPrice price type is not defined. Otherwise it sets MtpPrice
        /// to CostPrice times 1.2, so it depends on LoadCostPrice having run first: a CostPrice of
        /// 50 gives 60. No price of the MtpPrice type itself is read here.
        /// </summary>
        public virtual void LoadMtpPrice(G2NDiscountDto discount)
        {
            if (ProductPriceTypes.MtpPrice == null)
                return;

            foreach (var item in discount.Items)
            {
                item.MtpPrice = item.CostPrice * 1.2m;
            }
        }

        /// <summary>
        /// Fills MinPrice, MaxPrice and AvgPrice from a service search over discounts in the
        /// collision states and of the collision-related types configured for this DTO's type key.
        /// Products without a result keep their previous values, and a null or empty result changes
        /// nothing.
        /// </summary>
        private void LoadMinMaxAvgPrice(G2NDiscountDto dto)
        {
            var states = G2NDiscountStates.ET.Where(t => Service.GetG2NModuleSettings().CheckCollision_StatesToConsider.Contains(t.Key)).Select(t => t.Id).ToList();
            var types = G2NDiscountTypes.ET.Where(x => Service.GetG2NModuleSettings().CheckCollision_TypeList[dto.Type.Key].Contains(x.Key)).Select(x => x.Id).ToList();

            // For the two tender type keys only items marked IsTenderApplicable are searched,
            // while other types search all their products. Every item whose product appears in the
            // result is filled below.
            var products = new List<string> { "ACCB_TENDER", "ACCD_TENDER" }.Contains(dto.Type.Key) ? dto.Items.Where(x => x.IsTenderApplicable).Select(x => x.Product.Id).ToList() : dto.Items.Select(x => x.Product.Id).ToList();

            var result = Service.SearchMinMaxAvg(states, types, products);

            if (result != null && result.Count > 0)
            {
                foreach (var item in dto.Items)
                {
                    if (result.ContainsKey(item.Product.Id))
                    {
                        item.MinPrice = result[item.Product.Id].Min;
                        item.MaxPrice = result[item.Product.Id].Max;
                        item.AvgPrice = result[item.Product.Id].Avg;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up approved items for the DTO's products among other discounts whose type prefix
        /// is in types. The search covers the calculation states and the DTO's validity period,
        /// using its Date for a missing bound, and is restricted to the DTO's
        /// distributor-institution pairs when it has any. Each DTO item is passed to fill with the
        /// first found item of the same product; items with no match are left untouched.
        /// </summary>
        protected void LoadApproved(G2NDiscountDto dto, Action<G2NDiscountItemDto, G2NDiscountItem> fill, params string[] types)
        {
            // Type ids are chosen by the key prefix before the first underscore, so "B" matches
            // "B_SNIZ_CENA" but not a key whose prefix is "BX".
            var dictKeys = G2NDiscountTypes.ET.Where(t => types.Contains(t.Key.Substring(0, t.Key.IndexOf("_")))).Select(t => t.Id).ToList();
            // An institution without a distributor is sent with Guid.Empty. The DTO itself is
            // excluded by Id, so its own items never count as already approved.
            var discounts = DiscountDao.Search(dto.ValidFrom ?? dto.Date, dto.ValidTo ?? dto.Date, SettingsProvider.Settings.StatesForCalculation, dictKeys,
                distInstCodes: dto.DistributorInstitutions == null || dto.DistributorInstitutions.Count == 0 ?
                    null : dto.DistributorInstitutions.Select(x => new Tuple<Guid, string>(x.DistributorId ?? Guid.Empty, x.DistributorInstitutionCode)).ToList(),
                productIds: dto.Items.Select(x => x.Product.Id)).Where(c => c.Items != null && c.Id != dto.Id).SelectMany(d => d.Items).ToList();

            foreach (var item in dto.Items)
            {
                var approved = discounts.FirstOrDefault(i => i.Product.Id == item.Product.Id);

                if (approved != null)
                    fill(item, approved);
            }

        }

        /// <summary>
        /// Variant in which the DAO selects the approved items from the DTO, the chain profile and
        /// the useOnlyZC switch. Each DTO item is then filled from the first returned item with the
        /// same product.
        /// </summary>
        protected void LoadApprovedByInstitutionOrDistrInstCode(G2NDiscountDto dto, Action<G2NDiscountItemDto, G2NDiscountItemDto> fill, bool useOnlyZC = false, params string[] types)
        {
            var dictKeys = G2NDiscountTypes.ET.Where(t => types.Contains(t.Key.Substring(0, t.Key.IndexOf("_")))).Select(t => t.Id).ToList();

            var apprItems = DiscountDao.GetItems(SettingsProvider.Settings.StatesForCalculation, dictKeys, dto, GetChainProfileId(), useOnlyZC);

            foreach (var item in dto.Items)
            {
                var approved = apprItems.FirstOrDefault(i => i.Product.Id == item.Product.Id);

                if (approved != null)
                    fill(item, approved);
            }

        }

        /// <summary>
        /// Variant with no distributor or product restriction in the search. Here types are single
        /// characters compared to the first character of the type key, so 'B' matches every key
        /// beginning with B.
        /// </summary>
        protected void LoadApprovedWithoutDistrInstBinding(G2NDiscountDto dto, Action<G2NDiscountItemDto, G2NDiscountItem> fill, params char[] types)
        {
            var dictKeys = G2NDiscountTypes.ET.Where(t => types.Contains(t.Key[0])).Select(t => t.Id).ToList();
            var discounts = DiscountDao.Search(dto.ValidFrom ?? dto.Date, dto.ValidTo ?? dto.Date, SettingsProvider.Settings.StatesForCalculation, dictKeys).SelectMany(d => d.Items).ToList();

            foreach (var item in dto.Items)
            {
                var approved = discounts.FirstOrDefault(i => i.Product.Id == item.Product.Id);

                if (approved != null)
                    fill(item, approved);
            }
        }

        /// <summary>
        /// Starts from the CostPrice-type price at searchDate and adjusts it for products whose
        /// Idno2 is "PS" or "NSP". Every other product, and either case whose conditions fail, gets
        /// that base cost price. Both cases take a reference price from GetBasePrice, reduced by
        /// the item's existing financial bonus percentage.
        /// </summary>
        protected decimal GetDynamicCostPrice(G2NDiscountItemDto item, DateTime searchDate, bool useAuctionPrice = true)
        {
            var baseCostPrice = Cena(ProductPriceTypes.CostPrice.Id, item.Product.Id, searchDate);

            switch (item.Product.Idno2)
            {
                case "PS":
                    {
                        // Protected Site
                        var baseProfit = Cena(ProductPriceTypes.ProfitSharePrice.Id, item.Product.Id, searchDate);

                        // The && pair binds first, so the branch runs when an existing lowered
                        // price is set and differs from CenaVyrobce, or LoweredPrice is set, or
                        // AuctionPrice is set.
                        if (item.ExistujiciSnizenaCena != 0 && item.ExistujiciSnizenaCena != item.CenaVyrobce || item.LoweredPrice != 0 || item.AuctionPrice != 0)
                        {
                            var baseReferencePrice = GetBasePrice(item, useAuctionPrice) *
                                                     (100 - item.ExistujiciFinancniBonus) / 100;
                            // Only the part of the reference price above cost is scaled by the
                            // ProfitSharePrice-type value and added back to cost. Example: 100 ×
                            // (100 − 10) / 100 = 90; with cost 60 and profit share 0.5, (90 − 60)
                            // × 0.5 + 60 = 75. A reference of 50 keeps the cost of 60.
                            if (baseReferencePrice > baseCostPrice)
                                return (baseReferencePrice - baseCostPrice)
                                       * baseProfit + baseCostPrice;
                        }

                        break;
                    }
                case "NSP":
                    {
                        // Nepodléhá skladovému poplatku
                        var nsxPrice = Cena(ProductPriceTypes.NSPPrice.Id, item.Product.Id, searchDate);
                        // Same test as for "PS" but without the AuctionPrice alternative;
                        // GetBasePrice can still pick an auction price when useAuctionPrice is
                        // true.
                        if (item.ExistujiciSnizenaCena != 0 && item.ExistujiciSnizenaCena != item.CenaVyrobce || item.LoweredPrice != 0)
                        {
                            var baseReferencePrice = GetBasePrice(item, useAuctionPrice) *
                                                     (100 - item.ExistujiciFinancniBonus) / 100;
                            // The reference scaled by the NSPPrice-type value replaces cost only
                            // when it exceeds it. Example: reference 90 and NSP price 0.8 give 72,
                            // which is returned against a cost of 60; with a cost of 80 the cost
                            // is returned.
                            if (baseReferencePrice * nsxPrice > baseCostPrice)
                                return baseReferencePrice * nsxPrice;
                        }

                        break;
                    }
            }

            return baseCostPrice;
        }

        /// <summary>
        /// Picks the item's reference price in priority order: a non-zero auction price when
        /// allowed, then an existing lowered price that is non-zero and differs from CenaVyrobce,
        /// then a non-zero LoweredPrice, and finally CenaVyrobce. Example: AuctionPrice 0,
        /// ExistujiciSnizenaCena 100 equal to CenaVyrobce and LoweredPrice 85 give 85.
        /// </summary>
        private decimal GetBasePrice(G2NDiscountItemDto item, bool useAuctionPrice = true)
        {
            if (useAuctionPrice && item.AuctionPrice != 0)
                return item.AuctionPrice;

            if (item.ExistujiciSnizenaCena != 0 && item.ExistujiciSnizenaCena != item.CenaVyrobce)
                return item.ExistujiciSnizenaCena;
            if (item.LoweredPrice != 0)
                return item.LoweredPrice;
            return item.CenaVyrobce;
        }

        /// <summary>
        /// One DbColumnMap entry. DiscountType is the class CreateDiscount instantiates, and
        /// Summaries holds the flags FillSummaries tests; summaries defaults to None when omitted.
        /// </summary>
        public class DiscountDetail
        {
            public readonly string FullTypeKey;
            public Type DiscountType;
            public readonly SummaryType Summaries;

            public DiscountDetail(string fullTypeKey, Type discountType, SummaryType summaries = SummaryType.None)
            {
                FullTypeKey = fullTypeKey;
                DiscountType = discountType;
                Summaries = summaries;
            }
        }

        /// <summary>
        /// Flag set that DbColumnMap combines with | and FillSummaries tests with HasFlag. Each
        /// member is a distinct single bit, so any combination can be read back member by member.
        /// </summary>
        [Flags]
        public enum SummaryType
        {
            None = 0x01,
            CenaVyrobce = 0x02,
            CenaAbcd = 0x04,
            HistoricalSales = 0x08,
            ApprovedLoweredPrice = 0x10,
            ApprovedFinancialBonus = 0x20,
            ActualSalesFromParent = 0x40,
            AllFinancialBonuses = 0x80,
            CostPrice = 0x100,
            ApprovedA = 0x200,
            CenaUhradaADoplatek = 0x400,
            MaxSlevaAMarze = 0x800,
            AllFinancialBonusesIndividual = 0x1000,
            AllFinancialBonusesChain = 0x2000,
            ApprovedGlobalLoweredPrice = 0x4000,
            PreviousYearSales = 0x8000,
            ActualSales = 0x10000,
            AllFinancialBonusesWithDrillDownByPriceChange = 0x20000,
            UserProfiles = 0x40000,
            MtpPrice = 0x80000,
            AllGenericSubstitutionWithDrillDownByPriceChange = 0x100000,
            AllDNSWithDrillDownByPriceChange = 0x200000,
            Kompenzace = 0x400000,
            MinMaxAvgPrice = 0x800000
        }

        /// <summary>
        /// Holds one sales row for a run: the resolved product and distributor ids, the discounts
        /// applicable to it in the calculator's sorted order, and the single results produced so
        /// far, which CalculateTotal combines. SpecialniCena mutates the wrapped SalesData's Count
        /// during calculation.
        /// </summary>
        protected class ResultWrapper
        {
            public readonly SalesData SalesData;
            public readonly List<BaseDiscount> Discounts;
            protected readonly CyroraCzCalculator Calculator;
            public readonly Guid ProductId;
            public readonly Guid DistributorId;
            public readonly Guid DistributorParentId;

            public readonly DateTime Date;

            public List<GrossToNetResult> Results { get; } = new List<GrossToNetResult>();

            public ResultWrapper(CyroraCzCalculator calculator, SalesData salesData, List<BaseDiscount> discounts)
            {
                SalesData = salesData;
                Calculator = calculator;
                Date = salesData.Date;
                // Product resolved from the row's Sukl through the products cache; FindRelatedItem
                // and the IsApplicable checks compare items against this id.
                ProductId = Products.ET.TryGetSalesProduct(salesData.Sukl);
                DistributorId = Calculator.SalesDistributorMap[SalesData.Distrib];
                // Guid.Empty when the distributor has no parent, so the "own or parent
                // distributor" checks then match the own distributor only, or an item or
                // institution that holds Guid.Empty.
                DistributorParentId = Calculator.SalesDistributorParentMap.ContainsKey(SalesData.Distrib) ? Calculator.SalesDistributorParentMap[SalesData.Distrib] : Guid.Empty;

                // Applicability runs here, at construction, for every discount. Some IsApplicable
                // overrides record keys in lists shared by all rows, which is why every wrapper is
                // built before any of them calculates.
                Discounts = discounts.Where(d => d.IsApplicable(this)).ToList();
            }

            /// <summary>
            /// Lazily runs each applicable discount's Calculate in order, keeping and yielding the
            /// non-null results. Results is complete only after the enumeration finishes, and
            /// enumerating again would calculate and append again.
            /// </summary>
            public IEnumerable<GrossToNetResult> CalculateSingle()
            {
                foreach (var handler in Discounts)
                {
                    var singleDiscount = handler.Calculate(this);
                    if (singleDiscount != null)
                    {
                        Results.Add(singleDiscount);
                        yield return singleDiscount;
                    }
                }
            }

            /// <summary>
            /// Returns the lowest of the production price at the row's date and the LoweredPrice of
            /// the row's item in the first applicable B discount and in the first applicable C
            /// discount. Example: production 100, B item 80 and C item 90 give 80; with no B or C
            /// item the result stays 100.
            /// </summary>
            public virtual decimal GetLoweredPrice(Guid productId)
            {
                var baseCena = CenaVyrobce(productId, Date);

                var krabBase = GetDiscount("B");
                if (krabBase != null)
                {
                    var krabItem = krabBase.FindRelatedItem(this);
                    if (krabItem != null)
                        baseCena = Math.Min(baseCena, krabItem.LoweredPrice);
                }
                var glabBase = GetDiscount("C");
                if (glabBase != null)
                {
                    var glabItem = glabBase.FindRelatedItem(this);
                    if (glabItem != null)
                        baseCena = Math.Min(baseCena, glabItem.LoweredPrice);
                }

                return baseCena;
            }

            /// <summary>
            /// Production price at the row's date, without the B and C reductions that
            /// GetLoweredPrice applies.
            /// </summary>
            public virtual decimal GetRealPrice(Guid productId)
            {
                var baseCena = CenaVyrobce(productId, Date);

                return baseCena;
            }

            /// <summary>
            /// First applicable discount whose prefix is among types, following the sorted order of
            /// the discount list.
            /// </summary>
            public BaseDiscount GetDiscount(params string[] types)
            {
                return Discounts.FirstOrDefault(d => types.Contains(d.Type));
            }

            /// <summary>
            /// Sum of Discount over the recorded single results of the given prefixes; 0 when none
            /// exist.
            /// </summary>
            protected decimal Get(params string[] types)
            {
                return Results.Where(r => types.Contains(r.Type)).Sum(r => r.Discount);
            }

            protected IEnumerable<GrossToNetResult> GetList(params string[] types)
            {
                return Results.Where(r => types.Contains(r.Type));
            }

            /// <summary>
            /// Yields every single result first and then the total, but only when at least one
            /// single result was produced. The foreach must finish before CalculateTotal, because
            /// the total reads Results, which CalculateSingle fills as it yields.
            /// </summary>
            public virtual IEnumerable<GrossToNetResult> ProcessSales()
            {
                foreach (var single in CalculateSingle())
                {
                    yield return single;
                }

                if (Results.Any())
                    yield return CalculateTotal();
            }

            /// <summary>
            /// Combines the single results into one total row with no type. It adds A, the larger
            /// of B and C, one financial-bonus figure, H to J, E plus F and S plus T, then adds the
            /// G, K to P and R group after the adjustment below.
            /// </summary>
            public virtual GrossToNetResult CalculateTotal()
            {
                // B and C are alternatives. For a non-negative count, where discounts are
                // negative, the lower one (larger in size) is kept; for a negative count, the
                // higher one. Example: B −60 and C −40 give −60; with no C result, Get("C") is 0
                // and min(−60, 0) still gives −60.
                var @a = SalesData.Count >= 0
                    ? Math.Min(Get("B"), Get("C"))
                    : Math.Max(Get("B"), Get("C"));

                var e = Get("E", "F");

                var x = Get("G", "K", "L", "M", "N", "O", "P", "R");

                decimal d;
                // Results are matched to the Q and 0 prefixes through their DiscountItem, which
                // BaseDiscount.Calculate creates only for items with a non-empty Id, so results
                // without one never count here.
                var aqSlevize =
                    Results.Where(r => r.DiscountItem?.Discount.TypeKeyIdentifier == "Q").ToList();
                var td =
                    Results.Where(r => r.DiscountItem?.Discount.TypeKeyIdentifier == "0").ToList();

                // Financial bonus priority: results of prefix 0 replace everything else, otherwise
                // Q results are used, otherwise plain D; only one of the three enters the total.
                if (td.Any())
                {
                    d = td.Sum(r => r.Discount);
                }
                else if (aqSlevize.Any())
                {
                    d = aqSlevize.Sum(r => r.Discount);
                }
                else
                {
                    d = Get("D");
                }

                // Example for a positive count: A 0, a −60, d −20, H to J 0, e −10 and S plus T 0
                // give z = −90 before the adjustment below.
                var z = Get("A") + @a + d + Get("H", "I", "J") + e + Get("S", "T");

                // The G, K to P and R group is adjusted before it is added. For a non-negative
                // count, x becomes min(0, x − e), then the negative part of a (or of raw D when a
                // is 0) is subtracted. Example: x −30, e −10, a −60 give min(0, −20) = −20, then
                // −20 − (−60) = 40, so z goes from −90 to −50. A negative count runs the same
                // steps with max.
                if (x != 0)
                {
                    if (SalesData.Count >= 0)
                    {
                        x = Math.Min(0, x - e);
                        x -= Math.Min(0, a != 0 ? a : Get("D"));
                    }
                    else
                    {
                        x = Math.Max(0, x - e);
                        x -= Math.Max(0, a != 0 ? a : Get("D"));
                    }

                    z += x;
                }

                return new GrossToNetResult
                {
                    SalesData = SalesData,
                    Discount = z
                };
            }
        }

        /// <summary>
        /// Base of every discount calculation class. It holds the DTO, its type prefix and the
        /// calculator, and turns the item FindRelatedItem picks for a row into a typed
        /// GrossToNetResult through the subclass's CalculateItem. One instance serves every wrapper
        /// of a run, so the lists below accumulate across rows and are guarded by _lock.
        /// </summary>
        protected abstract class BaseDiscount
        {
            protected readonly object _lock = new object();

            public readonly G2NDiscountDto Data;
            public readonly string Type;
            protected readonly CyroraCzCalculator Calculator;

            public abstract bool IsApplicable(ResultWrapper result);
            public abstract GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item);

            /// <summary>
            /// Claims shared by all rows of this discount: discount and product pairs, or child
            /// item ids, depending on the subclass.
            /// </summary>
            protected readonly List<AppliedKey> akz = new List<AppliedKey>();
            /// <summary>
            /// Used by FinancniBonusKorekceVolna to record which discount and product pairs already
            /// received the absolute bonus.
            /// </summary>
            protected readonly List<AppliedKey> _alreadyAppliedAsAbsolut = new List<AppliedKey>();
            /// <summary>
            /// Row keys this discount has already calculated; Calculate uses them to process each
            /// distributor, date, product code and institution code combination once.
            /// </summary>
            private readonly List<string> _highLevelAlreadyApplied = new List<string>();

            protected BaseDiscount(G2NDiscountDto data, CyroraCzCalculator calculator, bool generateMissingSales)
            {
                Data = data;
                Calculator = calculator;
                // Discounts created with generateMissingSales report their own id for sales
                // generation; subclasses may replace the list in their constructors.
                GenerateMissingSales = generateMissingSales ? new[] { data.Id } : new Guid[0];
                // The key prefix before the first underscore, for example "E" for
                // "E_FB_TO_APPROVE"; it is written onto every result and read by the total.
                Type = data.Type.Key.Substring(0, data.Type.Key.IndexOf("_"));
            }

            /// <summary>
            /// Returns null when no item matches the row or when CalculateItem returns null.
            /// Otherwise it stamps the result with the row, the prefix, a DiscountItem reference
            /// (only for items with a non-empty Id), the transfer-order value id and the warehouse
            /// item id.
            /// </summary>
            public GrossToNetResult Calculate(ResultWrapper result)
            {
                var item = FindRelatedItem(result);
                if (item == null)
                    return null;
                // For a discount that reports ids for sales generation and does not allow multiple
                // application, only the first row this discount calculates for a given
                // distributor, date, product code and institution code gets a result.
                if (GenerateMissingSales.Any() && !AllowMultipleApplication)
                {
                    // Example key: Distrib 12, Sukl "S1" and Info1 "C1" give "12_", then the date
                    // as yyyyMMdd, then "_S1_C1".
                    var resultKey = $"{result.SalesData.Distrib}_{result.SalesData.Date:yyyyMMdd}_{result.SalesData.Sukl}_{result.SalesData.Info1}";
                    lock (_lock)
                    {
                        if (_highLevelAlreadyApplied.Contains(resultKey))
                        {
                            Log.Debug("Discount for item: {0} already applied, skipping", item.Id);
                            return null;
                        }
                        else
                            _highLevelAlreadyApplied.Add(resultKey);
                    }
                }
                var discountRes = CalculateItem(result, item);
                if (discountRes == null)
                    return null;
                discountRes.SalesData = result.SalesData;
                discountRes.Type = Type;
                if (item.Id != Guid.Empty)
                    discountRes.DiscountItem = new G2NDiscountItem(item.Id) { Discount = new G2NDiscount { Type = new DramerexType { Key = Type.ToString() } } };
                discountRes.TOValueId = item.TransferOrderValueId;
                discountRes.WarehouseTransactionItemId = item.WarehouseTransactionItemId;

                return discountRes;
            }

            /// <summary>
            /// Returns the first DTO item for the row's product that fits the row's distributor and
            /// date. An item with no DistributorId fits any row; otherwise its distributor must
            /// equal the row's own or parent distributor and its institution code must equal Info1.
            /// Missing validity bounds are open, and present bounds are inclusive.
            /// </summary>
            public G2NDiscountItemDto FindRelatedItem(ResultWrapper result)
            {
                return Data.Items.FirstOrDefault(i =>
                    i.Product.Id == result.ProductId &&
                    (i.DistributorId == null || ((i.DistributorId.Value == result.DistributorId || i.DistributorId.Value == result.DistributorParentId) && i.DistributorInstitutionCode == result.SalesData.Info1)) &&
                    (i.ValidFrom == null || result.Date >= i.ValidFrom.Value) &&
                    (i.ValidTo == null || result.Date <= i.ValidTo.Value)
                    );
            }

            /// <summary>
            /// Discount ids for which sales rows are generated before calculation; when non-empty,
            /// this also turns on the duplicate check in Calculate.
            /// </summary>
            public IEnumerable<Guid> GenerateMissingSales { get; protected set; }
            /// <summary>
            /// When true, Calculate skips its per-row duplicate check even if GenerateMissingSales
            /// is non-empty.
            /// </summary>
            public bool AllowMultipleApplication { get; set; }

            /// <summary>
            /// Value key for the claim lists: discount and product for discount-level claims, or
            /// just a child item id with the other fields at their defaults. Equals(object) is
            /// overridden, so List.Contains and the Count comparisons match by field values.
            /// </summary>
            protected struct AppliedKey
            {
                public Guid DiscountId;
                public Guid ProductId;
                public Guid? DistributorId;
                public string DistrInstCode;

                public AppliedKey(Guid discountId, Guid productId = default, Guid? distributorId = null, string distrInstCode = "")
                {
                    DiscountId = discountId;
                    ProductId = productId;
                    DistributorId = distributorId;
                    DistrInstCode = distrInstCode;
                }

                public bool Equals(AppliedKey other)
                {
                    return DiscountId == other.DiscountId && ProductId == other.ProductId && DistributorId == other.DistributorId && string.Equals(DistrInstCode, other.DistrInstCode);
                }

                public override bool Equals(object obj)
                {
                    return obj is AppliedKey other && this.Equals(other);
                }
                public override int GetHashCode()
                {
                    return HashCode.Combine(DiscountId, ProductId, DistributorId, DistrInstCode);
                }
            }
        }

        /// <summary>
        /// Bez slevy - slouzici pro zobrazeni slev, kde je vyplnena cena, ale nepocita se do ddny 
        /// </summary>
        private class BezSlevy : BaseDiscount
        {
            public BezSlevy(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, false)
            {
            }

            /// <summary>
            /// Never applicable, so ResultWrapper drops it before CalculateItem could run; prefixes
            /// U, V, X and Y map here.
            /// </summary>
            public override bool IsApplicable(ResultWrapper handler)
            {
                return false;
            }

            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                return null;
            }
        }

        /// <summary>
        /// Applies only on the DTO's Date, for a product with a non-zero LoweredPrice and an
        /// institution matching the row's code and its own or parent distributor. Its result covers
        /// item.Amount pieces and removes them from the row's Count, so later discounts in the
        /// sorted order and the total's sign test see only the remaining pieces.
        /// </summary>
        private class SpecialniCena : BaseDiscount
        {
            public SpecialniCena(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, true)
            {
            }

            public override bool IsApplicable(ResultWrapper result)
            {
                if (result.Date != Data.Date)
                    return false;
                if (!Data.Items.Any(i => i.Product.Id == result.ProductId && i.LoweredPrice != 0))
                    return false;
                return Data.DistributorInstitutions.Any(di => di.DistributorInstitutionCode == result.SalesData.Info1 && (di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId));
            }

            /// <summary>
            /// Unlike SnizenaCena, this calculation has no cap. Example: Amount 2, LoweredPrice 70
            /// and production price 100 give 2 × (70 − 100) = −60; a LoweredPrice above the
            /// production price gives a positive value.
            /// </summary>
            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                var baseCena = CenaVyrobce(item.Product.Id, result.Date);
                // Mutates the shared SalesData: in the example above, a row with Count 5 drops to
                // 3.
                result.SalesData.Count -= item.Amount;
                return new GrossToNetResult
                {
                    Discount = item.Amount * (item.LoweredPrice - baseCena),
                    Amount = item.Amount
                };
            }
        }

        /// <summary>
        /// Globalni snizena cena
        /// </summary>
        protected class GlobalneSnizenaCena : SnizenaCena
        {
            /// <summary>
            /// Reuses SnizenaCena's calculation but with looser applicability; prefix C maps here.
            /// </summary>
            public GlobalneSnizenaCena(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {

            }

            /// <summary>
            /// Differs from SnizenaCena in three ways. An empty institution list accepts every row.
            /// An institution matches on distributor (own, parent or unset) and on its validity,
            /// without comparing the institution code. There is no IsEndingOtherItem check. A null
            /// DTO bound makes the lifted comparison false, so that side stays open.
            /// </summary>
            public override bool IsApplicable(ResultWrapper result)
            {
                #region Date

                if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
                    return false;

                #endregion Date

                #region Distributor

                // osetreno v defaultni slevě a platí to i pro globální sleva ke slevě
                if (Data.DistributorInstitutions.Any() && !Data.DistributorInstitutions.Any(di =>
                        (di.DistributorId == null || di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId) &&
                        (di.ValidFrom == null || result.Date >= di.ValidFrom.Value) &&
                        (di.ValidTo == null || result.Date <= di.ValidTo.Value)
                    ))
                    return false;

                #endregion Distributor


                return Data.Items.Any(i =>
                    i.Product.Id == result.ProductId &&
                    i.LoweredPrice != 0 &&
                    (i.ValidFrom == null || result.Date >= i.ValidFrom.Value) &&
                    (i.ValidTo == null || result.Date <= i.ValidTo.Value));
            }
        }

        /// <summary>
        /// Applies to rows inside the DTO's validity that match an institution by code, by own or
        /// parent distributor and by validity, and that have a non-zero LoweredPrice item for the
        /// product valid that day; prefix B maps here.
        /// </summary>
        protected class SnizenaCena : BaseDiscount
        {
            public SnizenaCena(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, false)
            {
            }

            public override bool IsApplicable(ResultWrapper result)
            {
                #region Date

                if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
                    return false;

                #endregion Date

                #region Distributor

                // osetreno v defaultni slevě a platí to i pro globální sleva ke slevě
                if (!Data.DistributorInstitutions.Any(di => di.DistributorInstitutionCode == result.SalesData.Info1 &&
                                                            (di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId) &&
                                                            (di.ValidFrom == null || result.Date >= di.ValidFrom.Value) &&
                                                            (di.ValidTo == null || result.Date <= di.ValidTo.Value)
                    ))
                    return false;

                #endregion Distributor

                var applicableItems = Data.Items.Where(i =>
                    i.Product.Id == result.ProductId &&
                    i.LoweredPrice != 0 &&
                    (i.ValidFrom == null || result.Date >= i.ValidFrom.Value) &&
                    (i.ValidTo == null || result.Date <= i.ValidTo.Value));

                // When the DTO ends all intersections and its state is listed in
                // ExcludedStatesForCollisions, any applicable item flagged IsEndingOtherItem makes
                // the whole discount inapplicable to this row.
                if (Data.EndAllIntersectionsOnAction && Calculator.ExcludedStatesForCollisions.Contains(Data.State.Id))
                {
                    // pokud existuje slevová položka, která koncí ostatní, tak zde je sleva neplatná
                    if (applicableItems.Any(x => x.IsEndingOtherItem)) return false;
                }

                return applicableItems.ToList().Count > 0;
            }

            /// <summary>
            /// Charges the row's whole remaining Count at the difference between lowered and
            /// production price, capped so it is never positive. Example: LoweredPrice 80,
            /// production price 100 and Count 3 give −60, while a LoweredPrice of 120 gives 0. The
            /// price is taken at the row's date, not the item's.
            /// </summary>
            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                var baseCena = CenaVyrobce(item.Product.Id, result.SalesData.Date);

                var discount = item.LoweredPrice - baseCena;
                if (discount > 0)
                {
                    discount = 0;
                }
                return new GrossToNetResult
                {
                    Discount = result.SalesData.Count * discount,
                    Amount = result.SalesData.Count
                };
            }
        }

        /// <summary>
        /// Same date and institution rules as SnizenaCena, but requires a non-zero FinancialBonus
        /// instead of a LoweredPrice; prefix D maps here.
        /// </summary>
        protected class FinancniBonus : BaseDiscount
        {
            public FinancniBonus(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, false)
            {
            }

            public override bool IsApplicable(ResultWrapper result)
            {
                #region Date

                if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
                    return false;

                #endregion Date

                #region Distributor

                if (!Data.DistributorInstitutions.Any(di => di.DistributorInstitutionCode == result.SalesData.Info1 &&
                                                            (di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId) &&
                                                            (di.ValidFrom == null || result.Date >= di.ValidFrom.Value) &&
                                                            (di.ValidTo == null || result.Date <= di.ValidTo.Value)
                    ))
                    return false;

                #endregion Distributor

                return Data.Items.Any(i =>
                    i.Product.Id == result.ProductId &&
                    i.FinancialBonus != 0 &&
                    (i.ValidFrom == null || result.Date >= i.ValidFrom.Value) &&
                    (i.ValidTo == null || result.Date <= i.ValidTo.Value));
            }

            /// <summary>
            /// The percentage applies to the row's Volume rather than to a price: Volume 1000 and
            /// FinancialBonus 5 give −50.
            /// </summary>
            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                return new GrossToNetResult
                {
                    Discount = -1 * result.SalesData.Volume * item.FinancialBonus / 100,
                    Amount = result.SalesData.Count
                };
            }
        }

        /// <summary>
        /// Institution checks use the parent discount, and each application is recorded per
        /// discount and product during applicability. The fixed amount is paid only when exactly
        /// one row claimed it. Prefix Q maps here, and its results replace plain D in
        /// CalculateTotal unless prefix 0 results exist.
        /// </summary>
        protected class FinancniBonusKorekce : FinancniBonus
        {
            protected G2NDiscountDto ParentDiscount { get; set; }

            public FinancniBonusKorekce(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {
                // The parent is loaded once per instance, here; without a parent the discount is
                // never applicable.
                if (data.ParentDiscount.HasValue)
                    ParentDiscount = calculator.Service.GetDetail(data.ParentDiscount.Value, false, true, true);

                // Reports its own id for sales generation, but AllowMultipleApplication turns off
                // Calculate's per-row duplicate check; repeats are handled through akz instead.
                GenerateMissingSales = new[] { data.Id };
                AllowMultipleApplication = true;
            }

            public override bool IsApplicable(ResultWrapper result)
            {
                #region Date

                if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
                    return false;

                #endregion Date

                if (ParentDiscount == null)
                    return false;

                #region Distributor

                // pokud neexistuje nadřazená sleva (ParentDiscount), nebo není v parentu sleva pro odberatele, nebo nemá odběratel položku produktu, tak je opravná sleva irelevantní, neuplatňuje se a generuje se ji bez položek  
                if (!ParentDiscount.DistributorInstitutions.Any(di => di.DistributorInstitutionCode == result.SalesData.Info1 &&
                                                                      (di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId) &&
                                                                      (di.ValidFrom == null || result.Date >= di.ValidFrom.Value) &&
                                                                      (di.ValidTo == null || result.Date <= di.ValidTo.Value)))
                    return false;

                #endregion Distributor

                if (Data.Items.Any(i =>
                       i.Product.Id == result.ProductId &&
                       i.FinancialBonus != 0 &&
                       (i.ValidFrom == null || result.Date >= i.ValidFrom.Value) &&
                       (i.ValidTo == null || result.Date <= i.ValidTo.Value)))
                {
                    // Each applicable row adds one key. Since every wrapper is built before
                    // calculation, the count per key is final by the time CalculateItem runs.
                    var a = new AppliedKey(Data.Id, result.ProductId);

                    lock (_lock)
                        akz.Add(a);

                    return true;
                }

                return false;
            }

            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {

                var hash = new AppliedKey(Data.Id, result.ProductId);
                int akzCount;
                lock (_lock)
                    akzCount = akz.Count(x => x.Equals(hash));

                // When more than one row claimed the pair, each of them gets a zero discount with
                // its own Count, so the amount is not paid once per row.
                if (akzCount > 1)
                    return new GrossToNetResult { Discount = 0, Amount = result.SalesData.Count };

                // For a single claim, an absolute bonus wins and is always made negative:
                // BonusAbsolut 500 gives −500. Otherwise the result is Amount × LoweredPrice ×
                // FinancialBonus / 100, for example 10 × 80 × 5 / 100 = −40. Amount here is the
                // item's, not the row's.
                return new GrossToNetResult
                {
                    Discount = item.BonusAbsolut != 0 ? -Math.Abs(item.BonusAbsolut) : -1 * item.Amount * item.LoweredPrice * item.FinancialBonus / 100,
                    Amount = item.Amount
                };
            }

        }

        /// <summary>
        /// Pays an absolute amount per discount and product. It is either spread over rows in
        /// proportion to Volume over item.Gross, or paid whole on a zero-count row or when Gross is
        /// 0. Prefix 0 maps here, and its results replace every other financial bonus in
        /// CalculateTotal.
        /// </summary>
        protected class FinancniBonusKorekceVolna : FinancniBonus
        {
            public FinancniBonusKorekceVolna(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {
                GenerateMissingSales = new[] { data.Id };
                AllowMultipleApplication = true;
                // Actual sales are loaded into the DTO when the object is created, with no chain
                // profile.
                calculator.DiscountDao.GetActualSalesData(data, null, false);
            }

            /// <summary>
            /// Same as the constructor above, except that loading actual sales can be switched off.
            /// </summary>
            public FinancniBonusKorekceVolna(G2NDiscountDto data, CyroraCzCalculator calculator, bool loadSales = true) : base(data, calculator)
            {
                GenerateMissingSales = new[] { data.Id };
                AllowMultipleApplication = true;
                if (loadSales)
                    calculator.DiscountDao.GetActualSalesData(data, null, false);
            }

            /// <summary>
            /// Unlike FinancniBonus, the product's item need not have a non-zero FinancialBonus;
            /// any item valid on the date makes the row applicable.
            /// </summary>
            public override bool IsApplicable(ResultWrapper result)
            {
                #region Date

                if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
                    return false;

                #endregion Date

                #region Distributor

                if (!Data.DistributorInstitutions.Any(di => di.DistributorInstitutionCode == result.SalesData.Info1 &&
                                                            (di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId) &&
                                                            (di.ValidFrom == null || result.Date >= di.ValidFrom.Value) &&
                                                            (di.ValidTo == null || result.Date <= di.ValidTo.Value)
                    ))
                    return false;

                #endregion Distributor

                if (Data.Items.Any(i =>
                        i.Product.Id == result.ProductId &&
                        (i.ValidFrom == null || result.Date >= i.ValidFrom.Value) &&
                        (i.ValidTo == null || result.Date <= i.ValidTo.Value)))
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// All state for the pair is read and written under one lock. On a zero-count row, the
            /// first such row takes the full −BonusAbsolut unless the pair was already paid
            /// absolutely or proportionally. On a non-zero-count row with nothing absolute yet,
            /// Gross 0 pays −BonusAbsolut whole and marks it absolute; otherwise the row pays
            /// −Volume × BonusAbsolut / Gross, for example 500 × 1000 / 5000 = −100. After an
            /// absolute payment, later rows get Discount 0, and which row is first depends on
            /// processing order.
            /// </summary>
            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                var hash = new AppliedKey(Data.Id, result.ProductId);

                var absDiscount = new GrossToNetResult
                {
                    Amount = result.SalesData.Count
                };

                lock (_lock)
                {
                    var absCount = _alreadyAppliedAsAbsolut.Count(x => x.Equals(hash));
                    var akzCount = akz.Count(x => x.Equals(hash));

                    if (absDiscount.Amount == 0)
                    {
                        // při výplatě X ks se mohl zpracovat docela velký objem a prodajny se nedostaly k tomu, co se vyplatilo na jejich produkt, obsluha zadala opravny prodej s mnozstvim 0 KS a bonus absolutni  
                        // je zde absolutni bonus a zároveň je zde další odběratel => už na absolutní bonusy X (X > 0) neváže,
                        // ale potřebuju za produkt zpracovat chod bonusu - moment, kdy jsem ho dohromady vypocital 
                        if (absCount > 0 || akzCount > 0)
                            return absDiscount;

                        absDiscount.Discount = -item.BonusAbsolut;
                        _alreadyAppliedAsAbsolut.Add(hash);
                    }
                    else
                    {
                        if (absCount == 0)
                        {
                            // ABS bonus: Sleva ale nemá gross prodej tak AA chce provést VO pouze na abs. výši
                            if (item.Gross == 0)
                            {
                                absDiscount.Discount = -item.BonusAbsolut;
                                _alreadyAppliedAsAbsolut.Add(hash);
                            }
                            else
                            {
                                absDiscount.Discount = -1 * result.SalesData.Volume * (item.BonusAbsolut / item.Gross);
                                akz.Add(hash);
                            }
                        }
                    }
                }

                return absDiscount;
            }
        }

        /// <summary>
        /// Applies only on the DTO's Date, for a product it lists and a row that matches an
        /// institution by code and by own or parent distributor. Only the first row that claims the
        /// discount and product pair gets it. Prefixes E and F map here.
        /// </summary>
        protected class TransferOrderDiscount : BaseDiscount
        {
            public TransferOrderDiscount(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, true)
            {
            }

            public override bool IsApplicable(ResultWrapper result)
            {
                #region Date

                if (result.Date != Data.Date)
                    return false;

                #endregion Date

                #region Distributor

                if (!Data.Items.Any(i => i.Product.Id == result.ProductId))
                    return false;

                if (!Data.DistributorInstitutions.Any(di => di.DistributorInstitutionCode == result.SalesData.Info1
                                                            && (di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId)))
                    return false;

                var a = new AppliedKey(Data.Id, result.ProductId);
                if (akz.Contains(a))
                    return false;
                // The claim is made under the lock during applicability, so every later row for
                // the same pair is inapplicable.
                lock (_lock)
                {
                    if (akz.Contains(a))
                        return false;
                    akz.Add(a);
                }

                #endregion Distributor
                return true;
            }

            /// <summary>
            /// Pays a percentage of Amount × production price: the item's FinancialBonus when
            /// positive, otherwise the DTO-level Bonus. Example: Amount 10, price 100 and bonus 5
            /// give −50. A production price of 0 yields null, so the row gets no result.
            /// </summary>
            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {

                var baseCena = CenaVyrobce(item.Product.Id, result.Date);
                if (baseCena == 0)
                    return null;

                var zd = result.GetDiscount("D");

                decimal bonus;
                if (item.FinancialBonus > 0)
                {
                    bonus = item.FinancialBonus;
                }

                else
                {
                    bonus = Data.Bonus;
                }

                return new GrossToNetResult
                {
                    Discount = -1 * item.Amount * baseCena * bonus / 100,
                    Amount = item.Amount,
                    Bonus = bonus
                };
            }
        }

        private class GroupedItem
        {
            public GroupedItem(Guid discountId, decimal loweredPrice)
            {
                DiscountId = discountId;
                LoweredPrice = loweredPrice;
            }
            public Guid DiscountId { get; set; }
            public decimal LoweredPrice { get; set; }
        }

        /// <summary>
        /// Korekce vplaty a doplatku na lekarne i retezce
        /// </summary>
        private class Korekce : BaseDiscount
        {
            public Korekce(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, true)
            {
            }

            /// <summary>
            /// Applies only on the DTO's Date and only when an item matches the product, the
            /// institution code and the row's own distributor; the parent distributor is not
            /// accepted. Prefixes S and T map here.
            /// </summary>
            public override bool IsApplicable(ResultWrapper result)
            {
                #region Date

                if (result.Date != Data.Date)
                    return false;

                #endregion Date

                return Data.Items.Any(i => i.Product.Id == result.ProductId && i.DistributorInstitutionCode == result.SalesData.Info1 && i.DistributorId == result.DistributorId);
            }

            /// <summary>
            /// The item's LoweredPrice is used directly as the discount amount, not multiplied by
            /// count or price, and the result carries no Amount.
            /// </summary>
            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                return new GrossToNetResult
                {
                    Discount = item.LoweredPrice
                };
            }
        }

        private abstract class Zavoz : BaseRetezce
        {
            protected abstract decimal GetFinancialBonus(Guid productId, DistributorInstitution di, ResultWrapper result);

            public Zavoz(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {
                GenerateMissingSales = ChildItems.Values.SelectMany(l => l.Select(i => i.Discount.Id)).Distinct().ToList();
            }

            public override bool IsApplicable(ResultWrapper result)
            {
                // Applies only on the DTO's first valid day, and then only if BaseRetezce's date,
                // product, distributor and chain checks also pass.
                if (result.Date != Data.ValidFrom.Value)
                    return false;

                return base.IsApplicable(result);
            }

            /// <summary>
            /// Each child item for the row's product, code and distributor in the range covering
            /// the row's date is counted once per run: its Id is claimed in akz and its Amount
            /// added. Example: child items of 12 and 8 pieces, price 80 and bonus 5 give 20 × 80 ×
            /// 5 / 100 = −80. If every item was already claimed, the count stays 0 and no result is
            /// made.
            /// </summary>
            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                var di = new DistributorInstitution(result.SalesData, Calculator);
                var childs = FindChildItems(item.Product.Id, result.SalesData);

                var count = 0;
                lock (_lock)
                {
                    foreach (var child in childs)
                    {
                        var appliedKey = new AppliedKey(child.Id);
                        if (akz.Contains(appliedKey))
                            Log.Debug("SellOut for item: {0} already applied, skipping", item.Id);
                        else
                        {
                            akz.Add(appliedKey);
                            count += child.Amount;
                        }
                    }
                }
                if (count == 0)
                    return null;

                var cenaB = result.GetLoweredPrice(item.Product.Id);
                var bonus = GetFinancialBonus(item.Product.Id, di, result);

                return new GrossToNetResult
                {
                    Discount = -1 * count * cenaB * bonus / 100,
                    Amount = count,
                    Bonus = bonus
                };
            }

            protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di)
            {
                throw new NotSupportedException();
            }

            protected override decimal GetObrat(DistributorInstitution? di)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Turnover is built from child items, not sales rows: for each institution code and
            /// distributor, the sum of GetLoweredPrice × Amount over all child ranges, computed
            /// once under the lock on first use. Prices come from the wrapper that asks first, so
            /// they reflect that row's date and its applicable B and C discounts. Pairs with zero
            /// turnover are left out and read back as 0, and a null di returns the sum over all
            /// pairs.
            /// </summary>
            protected decimal GetObrat(DistributorInstitution? di, ResultWrapper result)
            {
                if (_obrat == null)
                {
                    lock (_lock)
                    {
                        if (_obrat == null)
                        {
                            var obratMap = new Dictionary<DistributorInstitution, decimal>();
                            foreach (var child in ChildItems.Values.SelectMany(c => c)
                                         .GroupBy(i => new DistributorInstitution(i.DistributorInstitutionCode, i.Distributor.Id)))
                            {
                                var obrat = 0m;
                                foreach (var item in child)
                                {
                                    var basePrice = result.GetLoweredPrice(item.Product.Id);
                                    obrat += basePrice * item.Amount;
                                }
                                if (obrat != 0)
                                    obratMap.Add(child.Key, obrat);
                            }
                            _obrat = obratMap;
                        }
                    }
                }

                if (!di.HasValue)
                    return _obrat.Sum(o => o.Value);
                if (!_obrat.ContainsKey(di.Value))
                    return 0;
                return _obrat[di.Value];
            }
        }

        private class ZavozBezHranic : Zavoz
        {
            public ZavozBezHranic(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {
            }

            /// <summary>
            /// Flat percentage from the DTO item for the product. First cannot fail here, because
            /// CalculateItem is reached only after FindRelatedItem found an item for the same
            /// product.
            /// </summary>
            protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di, ResultWrapper result)
            {
                return Data.Items.First(i => i.Product.Id == productId).FinancialBonus;
            }
        }

        private class ZavozNaLekarne : Zavoz
        {
            public ZavozNaLekarne(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {

            }

            /// <summary>
            /// Tier by the row's own institution turnover: the bonus of the highest MinAmount not
            /// above that turnover, or 0 when it is below every boundary. Example: boundaries 0→2,
            /// 10000→5 and 50000→8 with a turnover of 30000 give 5.
            /// </summary>
            protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di, ResultWrapper result)
            {
                var totalSales = GetObrat(di, result);

                return Data.Boundaries.Where(b => b.MinAmount <= totalSales).OrderByDescending(b => b.MinAmount).Select(b => b.Bonus).FirstOrDefault();
            }
        }

        private class ZavozNaRetezec : Zavoz
        {
            public ZavozNaRetezec(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {
            }

            /// <summary>
            /// Same tier lookup, but on the combined turnover of all institutions.
            /// </summary>
            protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di, ResultWrapper result)
            {
                var totalSales = GetObrat(null, result);

                return Data.Boundaries.Where(b => b.MinAmount <= totalSales).OrderByDescending(b => b.MinAmount).Select(b => b.Bonus).FirstOrDefault();
            }
        }

        /// <summary>
        /// Base of the chain-bound discounts. Applicability adds a chain-membership test through
        /// the calculator's IsInChain, and the default calculation is a percentage of Count ×
        /// production price, with the percentage from a subclass. It also provides the child
        /// discounts grouped by date range and a turnover map; both are filled once under the lock
        /// and then shared by all rows.
        /// </summary>
        protected abstract class BaseRetezce : BaseDiscount
        {
            protected readonly List<string> _chains;
            protected readonly Guid _chainProfileId;

            protected abstract decimal GetFinancialBonus(Guid productId, DistributorInstitution di);

            protected BaseRetezce(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, false)
            {
                // Chains come from the institutions' DynFieldValue, split on '|' and
                // de-duplicated: "R1|R2" and "R2" give R1 and R2. With no institutions the list is
                // empty, which makes IsInChain false.
                _chains = data.DistributorInstitutions?.Where(di => !string.IsNullOrEmpty(di.DynFieldValue)).SelectMany(di => di.DynFieldValue.Split('|')).Distinct().ToList() ?? new List<string>();
                // Chain profile: the DynFieldId of the first institution that has one, else the
                // calculator's profile, else Guid.Empty.
                _chainProfileId = data.DistributorInstitutions?.FirstOrDefault(di => di.DynFieldId.HasValue)?.DynFieldId ?? calculator.GetChainProfileId() ?? Guid.Empty;
            }

            /// <summary>
            /// Child discount items keyed by the date range they cover; LoadChildItems fills this
            /// on first access to ChildItems.
            /// </summary>
            protected Dictionary<DateRange, List<G2NDiscountItem>> _childItems;
            /// <summary>
            /// Turnover per institution code and distributor, built on the first GetObrat call by
            /// whichever override runs.
            /// </summary>
            protected Dictionary<DistributorInstitution, decimal> _obrat;

            protected Dictionary<DateRange, List<G2NDiscountItem>> ChildItems
            {
                get
                {
                    if (_childItems == null)
                        LoadChildItems();
                    return _childItems;
                }
            }

            /// <summary>
            /// The row must fall within the DTO's validity, have an item for its product valid that
            /// day, and match an institution whose distributor is unset or equal to the row's own
            /// or parent distributor. Institution codes are not compared; the chain test takes
            /// their place.
            /// </summary>
            public override bool IsApplicable(ResultWrapper result)
            {
                #region Date

                if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
                    return false;

                #endregion Date

                #region Product

                if (Data.Items.Any(i =>
                   i.Product.Id == result.ProductId &&
                    (i.ValidFrom == null || result.Date >= i.ValidFrom.Value) &&
                    (i.ValidTo == null || result.Date <= i.ValidTo.Value)) == false)
                    return false;

                #endregion Product

                #region Distributor

                if (!Data.DistributorInstitutions.Any(di => (di.DistributorId == null
                                                          || di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId))
                    )
                    return false;

                #endregion Distributor

                return Calculator.IsInChain(result.SalesData, _chains, _chainProfileId);
            }

            /// <summary>
            /// Charges the whole row: Count 10, production price 100 and bonus 4 give 10 × 100 × 4
            /// / 100 = −40.
            /// </summary>
            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                var baseCena = CenaVyrobce(item.Product.Id, result.Date);

                var bonus = GetFinancialBonus(item.Product.Id, new DistributorInstitution(result.SalesData, Calculator));

                return new GrossToNetResult
                {
                    Discount = -1 * result.SalesData.Count * baseCena * bonus / 100,
                    Amount = result.SalesData.Count,
                    Bonus = bonus
                };
            }

            /// <summary>
            /// An institution without a distributor widens the turnover search to all distributors.
            /// </summary>
            protected virtual decimal GetObrat(DistributorInstitution? di)
            {
                if (_obrat == null)
                {
                    lock (_lock)
                    {
                        if (_obrat == null)
                        {
                            // An institution without a DistributorId matches any distributor, so
                            // the search is then not limited by distributor.
                            var dis = Data.DistributorInstitutions.Any(d => d.DistributorId == null) ? null : Data.DistributorInstitutions.Select(d => d.DistributorId.Value).ToList();
                            var items = Data.Items.Select(i => i.Product.Id).ToList();
                            // Only rows in the discount's chains count. Volume is summed per code
                            // and distributor pair, and a pair with no rows reads back as 0 below.
                            _obrat = Calculator.SalesDataDao.Search(null, dis, items, null, Data.ValidFrom, Data.ValidTo).Where(sd => Calculator.IsInChain(sd, _chains, _chainProfileId))
                                .GroupBy(sd => new DistributorInstitution(sd, Calculator))
                                .ToDictionary(g => g.Key, g => g.Sum(sd => sd.Volume));
                        }
                    }
                }

                // A null di asks for the total across all pairs, which the chain-wide tiers use.
                if (!di.HasValue)
                    return _obrat.Sum(s => s.Value);
                if (!_obrat.ContainsKey(di.Value))
                    return 0;
                return _obrat[di.Value];
            }

            /// <summary>
            /// Key of the turnover maps: institution code plus distributor id, compared field by
            /// field through default struct equality. Sales rows are keyed by their own mapped
            /// distributor, never the parent.
            /// </summary>
            protected struct DistributorInstitution
            {
                public DistributorInstitution(string code, Guid id)
                {
                    Code = code;
                    DistributorId = id;
                }
                public DistributorInstitution(SalesData salesData, CyroraCzCalculator calculator)
                {
                    Code = salesData.Info1;
                    DistributorId = calculator.SalesDistributorMap[salesData.Distrib];
                }
                public string Code;
                public Guid DistributorId;
            }

            /// <summary>
            /// True when any child range contains the date, both ends inclusive.
            /// </summary>
            protected bool HasChild(DateTime date)
            {
                return ChildItems.Keys.Any(k => k.From <= date && k.To >= date);
            }

            /// <summary>
            /// Returns the items of the first range containing the row's date that match the
            /// product, the institution code and the row's own distributor; empty when no range
            /// contains the date.
            /// </summary>
            protected IEnumerable<G2NDiscountItem> FindChildItems(Guid productId, SalesData sales)
            {
                if (!ChildItems.Keys.Any(k => k.From <= sales.Date && k.To >= sales.Date))
                    return new G2NDiscountItem[0];

                var key = ChildItems.Keys.First(k => k.From <= sales.Date && k.To >= sales.Date);

                return ChildItems[key].Where(
                    i => i.Product.Id == productId
                         && i.DistributorInstitutionCode == sales.Info1
                         && i.Distributor.Id == Calculator.SalesDistributorMap[sales.Distrib]
                );
            }

            /// <summary>
            /// Example: validity days 1–30 with ranges 1–10 and 11–30 succeed. With ranges 1–10 and
            /// 15–30, the walk reaches day 11, whose latest range starting on or before it is 1–10,
            /// which ends before day 11, so the check fails. With no child items it fails at once.
            /// </summary>
            protected bool HasFullRangeImports()
            {
                // This walks the validity range from ValidFrom, jumping to the day after the
                // latest range that starts on or before the current day. It fails if no range
                // starts on or before it, or if that range ends before it.
                for (var start = Data.ValidFrom.Value; start <= Data.ValidTo.Value;)
                {
                    if (!ChildItems.Keys.Any(k => k.From <= start))
                        return false;

                    var key = ChildItems.Keys.OrderByDescending(k => k.From).First(k => k.From <= start);

                    if (key.To < start)
                        return false;

                    start = key.To.AddDays(1);
                }

                return true;
            }

            /// <summary>
            /// Loads the child discounts in the calculation states once; the null check under the
            /// lock makes concurrent first callers wait for a single load.
            /// </summary>
            protected void LoadChildItems()
            {
                lock (_lock)
                {
                    if (_childItems != null)
                        return;
                    var childItems = new Dictionary<DateRange, List<G2NDiscountItem>>();

                    foreach (var childDiscount in Calculator.DiscountDao.GetChildDiscounts(Data.Id, Calculator.SettingsProvider.Settings.StatesForCalculation))
                    {
                        // A child whose Date is DateTime.MinValue falls back to the parent's
                        // ValidFrom, or to the parent's Date when ValidFrom is null.
                        var date = childDiscount.Date == DateTime.MinValue ? Data.ValidFrom ?? Data.Date : childDiscount.Date;
                        // A child without its own validity covers just that one day; a bound still
                        // at MinValue after that is replaced by the parent's Date.
                        var range = new DateRange
                        {
                            From = childDiscount.ValidFrom ?? date,
                            To = childDiscount.ValidTo ?? date
                        };

                        if (range.From == DateTime.MinValue)
                            range.From = Data.Date;

                        if (range.To == DateTime.MinValue)
                            range.To = Data.Date;

                        // Children with identical ranges share one list, since DateRange compares
                        // by From and To.
                        if (!childItems.ContainsKey(range))
                            childItems.Add(range, new List<G2NDiscountItem>());

                        childItems[range].AddRange(childDiscount.Items);
                    }
                    _childItems = childItems;
                }
            }

            /// <summary>
            /// Dictionary key for child ranges; From and To together define equality.
            /// </summary>
            protected struct DateRange
            {
                public DateTime From;
                public DateTime To;
            }
        }

        /// <summary>
        /// The percentage follows the MarketShare value of the row's child import item through
        /// MinPercentage tiers, and falls back to the largest boundary bonus whenever the imports
        /// do not cover the whole validity. Prefix M maps here.
        /// </summary>
        private class MarketShare : BaseRetezce
        {
            public MarketShare(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {
            }

            /// <summary>
            /// Three cases. With no import item and no range covering the date, the maximum bonus
            /// is paid at the row's price. With a range covering the date but no item for this row,
            /// there is no result. With an item, the tier is used when imports cover the full
            /// range, otherwise the maximum. Example: MinPercentage 0, 10, 20 with bonuses 2, 4, 6
            /// and MarketShare 15 give 4; 10 pieces at price 100 then give −40.
            /// </summary>
            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                var marketShare = FindChildItems(item.Product.Id, result.SalesData).FirstOrDefault();

                decimal bonus;
                decimal baseCena;
                if (marketShare == null)
                {
                    if (HasChild(result.Date))
                        // Pokud existuje importni PS a konkretni den nema zadne child data, tak trzby spadaji do bodu = 0 (vetsi bodova odmena dana velikosti PS) 
                        return null;

                    bonus = Data.Boundaries.Max(b => b.Bonus);
                    baseCena = CenaVyrobce(item.Product.Id, result.Date);
                }
                else
                {
                    baseCena = CenaVyrobce(item.Product.Id, GetDateForPrice(result.Date));
                    if (!HasFullRangeImports())
                    {
                        // V roce X nemam importni dokument PS, ale tato PS existuje
                        bonus = Data.Boundaries.Max(b => b.Bonus);
                    }
                    else
                    {
                        bonus = Data.Boundaries.Where(b => b.MinPercentage <= marketShare.MarketShare).OrderByDescending(b => b.MinPercentage)
                            .Select(b => b.Bonus).FirstOrDefault();
                    }
                }

                var pieces = GetPieces(result.SalesData, marketShare);

                return new GrossToNetResult
                {
                    Discount = -1 * pieces * baseCena * bonus / 100,
                    Amount = pieces,
                    Bonus = bonus
                };
            }

            /// <summary>
            /// Date for the production price when an import item exists; here it is the row's own
            /// date.
            /// </summary>
            protected virtual DateTime GetDateForPrice(DateTime resultDate)
            {
                return resultDate;
            }

            /// <summary>
            /// Pieces charged; here it is the row's Count.
            /// </summary>
            protected virtual int GetPieces(SalesData sales, G2NDiscountItem importItem)
            {
                return sales.Count;
            }

            protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Charges the import item's Amount instead of the row's Count, priced at the start of the
        /// import range; prefix R maps here.
        /// </summary>
        private class MarketShareSellOut : MarketShare
        {
            public MarketShareSellOut(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {
            }

            protected override int GetPieces(SalesData sales, G2NDiscountItem importItem)
            {
                if (importItem != null)
                    return importItem.Amount;

                return sales.Count;
            }

            /// <summary>
            /// Called only after an import item was found, which means a range contains the date,
            /// so First finds one.
            /// </summary>
            protected override DateTime GetDateForPrice(DateTime resultDate)
            {
                return ChildItems.Keys.First(k => k.From <= resultDate && k.To >= resultDate).From;
            }
        }

        private class ObratoveHraniceNaLekarne : BaseRetezce
        {
            public ObratoveHraniceNaLekarne(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {

            }

            protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di)
            {
                // Tiered like ZavozNaLekarne, but on this row's institution turnover built from
                // sales Volume.
                var totalSales = GetObrat(di);

                return Data.Boundaries.Where(b => b.MinAmount <= totalSales).OrderByDescending(b => b.MinAmount).Select(b => b.Bonus).FirstOrDefault();
            }
        }

        private class ObratoveHraniceNaRetezci : BaseRetezce
        {
            public ObratoveHraniceNaRetezci(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {

            }

            protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di)
            {
                // Same tier lookup on the turnover of all institutions together.
                var totalSales = GetObrat(null);

                return Data.Boundaries.Where(b => b.MinAmount <= totalSales).OrderByDescending(b => b.MinAmount).Select(b => b.Bonus).FirstOrDefault();
            }
        }

        protected class BezHranic : BaseRetezce
        {
            public BezHranic(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {
            }

            /// <summary>
            /// Flat percentage from the product's item, or 0 when the DTO has no item for the
            /// product.
            /// </summary>
            protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di)
            {
                var item = Data.Items.FirstOrDefault(i => i.Product.Id == productId);
                if (item == null)
                    return 0;
                return item.FinancialBonus;
            }
        }

        /// <summary>
        /// Inside an imported range the discount applies once, on the range's first day, and
        /// charges the summed Amounts of the row's child items priced at the range start. Outside
        /// any range it charges the row's own Count at the row's date. Turnover mixes imported
        /// amounts inside ranges with sales Volume outside them. Prefixes N, O and P map to its
        /// subclasses.
        /// </summary>
        private abstract class SellOut : BaseRetezce
        {
            protected SellOut(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {
                // Child items are loaded eagerly, as in Zavoz, so their discount ids can be
                // reported for sales generation.
                GenerateMissingSales = ChildItems.Values.SelectMany(l => l.Select(i => i.Discount.Id)).Distinct().ToList();
            }

            public override bool IsApplicable(ResultWrapper result)
            {
                // pokud v den existuje import a child item na konkretní datum, tak sl. platná pouze v první den child range
                if (HasChild(result.Date))
                {
                    var childKey = ChildItems.Keys.First(k => k.From <= result.Date && k.To >= result.Date);

                    if (result.Date != childKey.From)
                        return false;
                }
                return base.IsApplicable(result);
            }

            /// <summary>
            /// Example inside a range: child items of 5 and 7 pieces, a price of 100 at the range
            /// start and bonus 3 give 12 × 100 × 3 / 100 = −36. Each child item is claimed by Id,
            /// so a later row for the same range claims nothing new and yields null.
            /// </summary>
            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                var childs = FindChildItems(item.Product.Id, result.SalesData);

                var count = 0;
                decimal cenaVyrobce;
                if (!childs.Any())
                {
                    // importní dokument nebyl zpracován a nelze zjistit jestli docházelo k prodeji a pokud ano, tak na jaké konkrétní období konkr. importního dokumentu
                    // Pokud není žádný import zadán nebo není zpracován, nemůže se vytvořit G2NResult, pokud existuje, pak se větev dál počítá
                    if (HasChild(result.Date))
                        return null;

                    count = result.SalesData.Count;
                    cenaVyrobce = CenaVyrobce(item.Product.Id, result.Date);
                }
                else
                {
                    lock (_lock)
                    {
                        foreach (var child in childs)
                        {
                            var appliedKey = new AppliedKey(child.Id);
                            if (akz.Contains(appliedKey))
                                Log.Debug("SellOut for item: {0} already applied, skipping", item.Id);
                            else
                            {
                                akz.Add(appliedKey);
                                count += child.Amount;
                            }
                        }
                    }

                    if (count == 0)
                        return null;

                    var childKey = ChildItems.Keys.First(k => k.From <= result.Date && k.To >= result.Date);
                    cenaVyrobce = CenaVyrobce(item.Product.Id, childKey.From);
                }

                // Rows that returned null above never reach the percentage lookup or the turnover
                // load it may trigger.
                var di = new DistributorInstitution(result.SalesData, Calculator);
                var bonus = GetFinancialBonus(item.Product.Id, di);

                return new GrossToNetResult
                {
                    Discount = -1 * count * cenaVyrobce * bonus / 100,
                    Amount = count,
                    Bonus = bonus
                };
            }

            /// <summary>
            /// Builds the turnover once by walking the child ranges in order from ValidFrom. Sales
            /// Volume fills each gap before a range and the days after the last range up to
            /// ValidTo, while each range adds its child items' Amount × production price at the
            /// range start. Example: validity days 1–30 with one range 10–20 combine sales for days
            /// 1–9 and 21–30 with the imported amounts for days 10–20.
            /// </summary>
            protected override decimal GetObrat(DistributorInstitution? di)
            {
                if (_obrat == null)
                {
                    lock (_lock)
                    {
                        if (_obrat == null)
                        {
                            var start = Data.ValidFrom.Value;
                            var sales = new List<SalesData>();
                            var dis = Data.DistributorInstitutions.Any(d => d.DistributorId == null) ? null : Data.DistributorInstitutions.Select(d => d.DistributorId.Value).ToList();
                            var items = Data.Items.Select(i => i.Product.Id).ToList();
                            var obratMap = new Dictionary<DistributorInstitution, decimal>();
                            foreach (var range in ChildItems.Keys.OrderBy(k => k.From))
                            {
                                // A range that starts before the current position, so overlaps the
                                // previous one, adds no gap search but still adds its items.
                                if (range.From >= start)
                                    sales.AddRange(Calculator.SalesDataDao.Search(null, dis, items, null, start, range.From.AddDays(-1)));

                                foreach (var child in ChildItems[range])
                                {
                                    var key = new DistributorInstitution(child.DistributorInstitutionCode, child.Distributor.Id);
                                    if (!obratMap.ContainsKey(key))
                                        obratMap.Add(key, 0);

                                    // Imported amounts are not filtered by chain, unlike the gap
                                    // sales below.
                                    var cena = CenaVyrobce(child.Product.Id, range.From);
                                    obratMap[key] += cena * child.Amount;
                                }

                                start = range.To.AddDays(1);

                                if (start > Data.ValidTo.Value)
                                    break;
                            }

                            if (start < Data.ValidTo.Value)
                                sales.AddRange(Calculator.SalesDataDao.Search(null, dis, items, null, start, Data.ValidTo.Value));

                            // Gap sales count only for rows in this discount's chains, are keyed
                            // by the row's own distributor, and are added to any imported turnover
                            // of the same pair.
                            foreach (var group in sales.Where(sd => Calculator.IsInChain(sd, _chains, _chainProfileId)).GroupBy(sd => new DistributorInstitution(sd, Calculator)))
                            {
                                if (!obratMap.ContainsKey(group.Key))
                                    obratMap.Add(group.Key, 0);

                                obratMap[group.Key] += group.Sum(sd => sd.Volume);
                            }
                            _obrat = obratMap;
                        }
                    }
                }

                if (!di.HasValue)
                    return _obrat.Sum(s => s.Value);
                if (!_obrat.ContainsKey(di.Value))
                    return 0;
                return _obrat[di.Value];
            }
        }

        private class SellOutBezHranic : SellOut
        {
            public SellOutBezHranic(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {
            }

            protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di)
            {
                var item = Data.Items.FirstOrDefault(i => i.Product.Id == productId);
                if (item == null)
                    return 0;
                return item.FinancialBonus;
            }
        }

        private class SellOutNaLekarne : SellOut
        {
            public SellOutNaLekarne(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {
            }

            /// <summary>
            /// Without full-range imports the largest boundary bonus applies; otherwise the tier is
            /// chosen by the row's own institution turnover.
            /// </summary>
            protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di)
            {
                if (!HasFullRangeImports())
                    return Data.Boundaries.Max(b => b.Bonus);

                var totalSales = GetObrat(di);

                return Data.Boundaries.Where(b => b.MinAmount <= totalSales).OrderByDescending(b => b.MinAmount).Select(b => b.Bonus).FirstOrDefault();
            }
        }

        private class SellOutNaRetezec : SellOut
        {
            public SellOutNaRetezec(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
            {

            }

            /// <summary>
            /// Same rule, but on the turnover of all institutions together.
            /// </summary>
            protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di)
            {
                if (!HasFullRangeImports())
                    return Data.Boundaries.Max(b => b.Bonus);

                var totalSales = GetObrat(null);
                return Data.Boundaries.Where(b => b.MinAmount <= totalSales).OrderByDescending(b => b.MinAmount).Select(b => b.Bonus).FirstOrDefault();
            }
        }
    }
}
