/*
 * Computes gross-to-net discount results for sales records and bulk-inserts them.
 * CalculateGrossToNet loads stored discounts and has missing sales generated. It appends discounts
 * built from finished warehouse stock-in transactions and discounted transfer orders, creating
 * dummy sales for both. It then wraps each sales record in parallel, drops those in excluded
 * chains and lets FentafenResultWrapper collect the per-discount results. The constructor binds
 * each discount key to a nested class that decides applicability and computes an item's amount;
 * several of these record a discount-and-product key under a lock so a lump sum is booked once.
 */
using Serilog;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.GrossToNet.Setting;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dalnetix.ModuleSettings;

namespace Dalnetix.GrossToNet.Custom;

/// <summary>
/// Extends CyroraCzCalculator with this calculator's discount mapping, chain profile, order and
/// warehouse discount generation and result totalling. The nested classes receive the calculator as
/// CyroraCzCalculator and reach its DAOs and services through it.
/// </summary>
public class FentafenSkCalculator : CyroraCzCalculator, ICalculator
{
    /// <summary>
    /// Optional: HandleWarehouseTransactions null-checks it and its Settings, and falls back to the
    /// warehouse product id when either is absent or the product is unmapped.
    /// </summary>
    protected G2NToWarehouseSettingProvider G2NToWarehouseSettingProvider { get; set; }
    /// <summary>
    /// Used by HandleTransferOrders both to search orders and to generate dummy sales data for
    /// them.
    /// </summary>
    public IManageOrderService ManageOrderService { get; set; }
    /// <summary>
    /// Used by HandleWarehouseTransactions both to search stock-in transactions and to generate
    /// dummy sales data for them.
    /// </summary>
    public IMaintainWarehouseService MaintainWarehouseService { get; set; }
    private static readonly ILogger Log = Serilog.Log.ForContext<FentafenCzCalculator>();
    private readonly object _lock = new object();

    /// <summary>
    /// Cache for IsInChain, keyed by chain profile id and then by institution VDL, holding that
    /// institution's profile history entries. It is filled lazily under _lock and never cleared, so
    /// it lives as long as this calculator instance.
    /// </summary>
    private Dictionary<Guid, Dictionary<int, List<ProfileHistoryVDLDto>>> _chainMap = new Dictionary<Guid, Dictionary<int, List<ProfileHistoryVDLDto>>>();

    /// <summary>
    /// Returned by GetChainProfileId. It decides which profile's history GetWrapper checks for
    /// excluded chains, and it is the fallback profile when the absolute chain discounts load
    /// actual sales.
    /// </summary>
    private readonly Guid CHAIN_PROFILE = new Guid("51EC6207-7AB7-449A-B90D-676D37233293");
    /// <summary>
    /// Distributor stamped on warehouse-transaction discounts and on their dummy sales, so
    /// WarehouseTransactionGlenSK's distributor check can match them. Transfer orders without a
    /// distributor fall back to it as well.
    /// </summary>
    private readonly Guid WarehouseTransaction_DistributorId = new Guid("A9B7C3F5-2591-4A75-A0D2-7FC583F64638");

    /// <summary>
    /// Result wrapper whose total pairs each evaluation or correction type with the base type it
    /// replaces.
    /// </summary>
    protected class FentafenResultWrapper : ResultWrapper
    {
        public FentafenResultWrapper(CyroraCzCalculator calculator, SalesData salesData, List<BaseDiscount> discounts)
            : base(calculator, salesData, discounts) { }

        /// <summary>
        /// For each pair, results of the correction or evaluation type win when at least one
        /// exists, even if they sum to zero; only otherwise does the base type count. Example: two
        /// GLENSKQ results of -10 and -5 give -15 and GLENSKD is ignored, while with no GLENSKQ
        /// result Get("GLENSKD") is used. The pairs are GLENSKQ over GLENSKD, GLENSKN over GLENSKG,
        /// GLENSKO over GLENSKA and GLENSKP over GLENSKJ.
        /// </summary>
        public override GrossToNetResult CalculateTotal()
        {
            decimal glenskq = Results.Where(r => r.Type == "GLENSKQ").ToList().Any() ? Results.Where(r => r.Type == "GLENSKQ").ToList().Sum(r => r.Discount) : Get("GLENSKD");
            decimal glenskn = Results.Where(r => r.Type == "GLENSKN").ToList().Any() ? Results.Where(r => r.Type == "GLENSKN").ToList().Sum(r => r.Discount) : Get("GLENSKG");
            decimal glenskqo = Results.Where(r => r.Type == "GLENSKO").ToList().Any() ? Results.Where(r => r.Type == "GLENSKO").ToList().Sum(r => r.Discount) : Get("GLENSKA");
            decimal glensp = Results.Where(r => r.Type == "GLENSKP").ToList().Any() ? Results.Where(r => r.Type == "GLENSKP").ToList().Sum(r => r.Discount) : Get("GLENSKJ");
            // The remaining keys are added unconditionally through Get. Keys mapped in the
            // constructor but named nowhere here, such as GLENSKI, GLENSKK, GLENSKWH and GLENSK0,
            // do not enter this total.
            decimal totalDiscount = glenskq + glenskn + glenskqo + glensp + Get("GLENSKB", "E", "GLENSKH", "GLENSKL" , "GLENSKM", "DORRILOR", "GLENSKS");
            return new GrossToNetResult
            {
                SalesData = SalesData,
                Discount = totalDiscount,
            };
        }
    }

    /// <summary>
    /// Builds on the base DbColumnMap. The existing E and F entries get this calculator's
    /// transfer-order classes, and every other key is added with its database column name, handling
    /// class and SummaryType flags combined bitwise. Several keys share one class but keep separate
    /// columns; for example, GLENSKA and GLENSKG both use BezHranicFentafenSK.
    /// </summary>
    public FentafenSkCalculator()
        : base()
    {
        DbColumnMap["E"].DiscountType = typeof(TransferOrderGlenSK);
        DbColumnMap["F"].DiscountType = typeof(TransferOrderOddGlenSK);
        // Warehouse discounts built in HandleWarehouseTransactions carry the type key
        // GLENSKWH_SKLADY, the same string as the column name given here.
        DbColumnMap.Add("GLENSKWH", new DiscountDetail("GLENSKWH_SKLADY", typeof(WarehouseTransactionGlenSK), SummaryType.None));

        DbColumnMap.Add("GLENSKB", new DiscountDetail("GLENSKB_SNIZ_CENA", typeof(SnizenaCenaFentafenSK), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.CostPrice | SummaryType.UserProfiles));
        DbColumnMap.Add("GLENSKD", new DiscountDetail("GLENSKD_FIN_BONUS", typeof(FinancniBonusFentafenSK), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.CostPrice | SummaryType.UserProfiles));
        DbColumnMap.Add("GLENSKQ", new DiscountDetail("GLENSKQ_FIN_BONUS_K", typeof(FinancniBonusKorekceFentafenSK), SummaryType.CenaVyrobce | SummaryType.ActualSalesFromParent | SummaryType.CostPrice | SummaryType.UserProfiles));
        DbColumnMap.Add("GLENSKA", new DiscountDetail("GLENSKA_RET_LETAK", typeof(BezHranicFentafenSK), SummaryType.CenaVyrobce | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles));
        DbColumnMap.Add("GLENSKG", new DiscountDetail("GLENSKG_SIETE_FB", typeof(BezHranicFentafenSK), SummaryType.CenaVyrobce | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles));
        DbColumnMap.Add("GLENSKH", new DiscountDetail("GLENSKH_SIETE_MKT", typeof(RetezecAbsolutFentafenSK), SummaryType.CenaVyrobce | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles));
        DbColumnMap.Add("GLENSKI", new DiscountDetail("GLENSKI_SIETE_KOMP", typeof(RetezecAbsolutFentafenSK), SummaryType.CenaVyrobce | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles));
        DbColumnMap.Add("GLENSKJ", new DiscountDetail("GLENSKJ_SIETE_RB", typeof(ObratoveHraniceRetezecFentafenSK), SummaryType.CenaVyrobce | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles));
        DbColumnMap.Add("GLENSKK", new DiscountDetail("GLENSKK_PZS_MKT", typeof(PZSAbsolutFentafenSK), SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.ActualSales | SummaryType.UserProfiles));
        DbColumnMap.Add("GLENSKL", new DiscountDetail("GLENSKL_PZS_KOMP", typeof(PZSAbsolutFentafenSK), SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.ActualSales | SummaryType.UserProfiles));
        DbColumnMap.Add("GLENSKM", new DiscountDetail("GLENSKM_DIS_KOMP", typeof(DistributorAbsolutFentafenSK), SummaryType.CenaVyrobce | SummaryType.PreviousYearSales | SummaryType.ActualSales | SummaryType.UserProfiles));
        // The three evaluation keys from here on share one class, and CalculateTotal prefers them
        // over GLENSKG, GLENSKA and GLENSKJ respectively.
        DbColumnMap.Add("GLENSKN", new DiscountDetail("GLENSKN_SIEFB_VYH", typeof(BezHranicVyhodnoceniFentafenSK), SummaryType.CenaVyrobce | SummaryType.ActualSalesFromParent | SummaryType.UserProfiles));
        DbColumnMap.Add("GLENSKO", new DiscountDetail("GLENSKO_SIEKOMP_VYH", typeof(BezHranicVyhodnoceniFentafenSK), SummaryType.CenaVyrobce | SummaryType.ActualSalesFromParent | SummaryType.UserProfiles));
        DbColumnMap.Add("GLENSKP", new DiscountDetail("GLENSKP_SIERB_VYH", typeof(BezHranicVyhodnoceniFentafenSK), SummaryType.CenaVyrobce | SummaryType.ActualSalesFromParent | SummaryType.UserProfiles));
        DbColumnMap.Add("DORRILOR", new DiscountDetail("DORRILOR_TENDER", typeof(SnizenaCenaFentafenSK), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.CostPrice | SummaryType.UserProfiles));
        DbColumnMap.Add("GLENSKS", new DiscountDetail("GLENSKS_TENDERFB", typeof(SnizenaCenaFentafenSK), SummaryType.CenaVyrobce | SummaryType.HistoricalSales | SummaryType.CostPrice | SummaryType.UserProfiles));
        // Unlike the other entries, its flags include
        // AllFinancialBonusesWithDrillDownByPriceChange.
        DbColumnMap.Add("GLENSK0", new DiscountDetail("GLENSK0_KOREKCE_VOLN", typeof(FinancniBonusKorekceVolnaSK), SummaryType.CenaVyrobce | SummaryType.CostPrice | SummaryType.AllFinancialBonusesWithDrillDownByPriceChange | SummaryType.UserProfiles));
    }

    public override string GetName()
    {
        return "FentafenSkCalculator";
    }

    public override Guid? GetChainProfileId()
    {
        return CHAIN_PROFILE;
    }

    /// <summary>
    /// Takes the base period start and raises any date in a year before the fixed floor year to the
    /// first day of that floor year; later dates pass through unchanged. changedData comes straight
    /// from the base call.
    /// </summary>
    public override DateTime GetChangedPeriod(out System.Data.DataSet changedData)
    {
        DateTime duvodCheckoutu = base.GetChangedPeriod(out changedData);

        if (duvodCheckoutu.Year < 2024)
        {
            duvodCheckoutu = new DateTime(2024, 1, 1);
        }

        return duvodCheckoutu;
    }

    /// <summary>
    /// Spring.NET's Transaction attribute declares the whole run transactional when the call goes
    /// through a Spring proxy, so discount generation, dummy sales and the final bulk insert share
    /// one transaction.
    /// </summary>
    [Spring.Transaction.Interceptor.Transaction]
    public override void CalculateGrossToNet(DateTime since, CancellationToken cancellationToken)
    {
        // validTo stays null, so every search below is open-ended after since.
        DateTime? validTo = null;

        // Without an entry for the production price type, the run returns before any discount is
        // loaded or any result is written.
        if (ProductPrices.ET[new ProductPricesKey(ProductPriceTypes.ProductionPrice.Id, true)] == null)
        {
            return;
        }

        // Loads discounts valid from since in the configured calculation states, turns each into
        // its class through CreateDiscount and sorts them by Type.
        var discounts = DiscountDao.FastLoadDto(DiscountDao.Search(since, validTo, SettingsProvider.Settings.StatesForCalculation)).Select(CreateDiscount).OrderBy(d => d.Type).ToList();
        // Collects the ids the discounts ask to have sales generated for; evaluation and
        // correction classes put their own id here in their constructors. The list is taken before
        // the order and warehouse discounts are appended, so those contribute none.
        List<Guid> generateMissingSales = discounts.SelectMany(d => d.GenerateMissingSales).ToList();

        DiscountDao.GenerateSalesData(since, generateMissingSales, GetChainProfileId());

        // Both calls append to discounts and create dummy sales data, so they must run before the
        // sales search below for those records to be found.
        HandleTransferOrders(discounts, since, validTo);
        HandleWarehouseTransactions(discounts, since, validTo);

        // Covers all sales records from since on. AsParallel makes GetWrapper, IsInChain and each
        // discount's IsApplicable and CalculateItem run concurrently, which is why those methods
        // take locks.
        var sn = SalesDataDao.Search(null, null, null, null, since, validTo, null).ToList().AsParallel();

        // Null wrappers, meaning sales in excluded chains, are dropped, and ToList forces the
        // parallel query before the insert.
        var results = sn
            .Select(sd => GetWrapper(sd, discounts))
            .Where(w => w != null)
            .SelectMany(w => w.ProcessSales())
            .ToList();

        GrossToNetResultDao.BulkInsert(since, results);
    }

    /// <summary>
    /// Turns each finished stock-in transaction in the period into a GLENSKWH_SKLADY discount, with
    /// one item per transaction line, and appends it to discounts.
    /// </summary>
    private void HandleWarehouseTransactions(List<BaseDiscount> discounts, DateTime since, DateTime? to)
    {
        var transactions = MaintainWarehouseService.SearchTransaction(new TransactionSearchFilterDto()
        {
            DateFrom = since,
            DateTo = to,
            Status = new List<TransactionStatus>() { TransactionStatus.Finished },
            Type = TransactionType.StockIn,
            PopulateAmount = true,
        }, new Core.Dto.PagingInfoDto(), new SortingInfoDto()).CurrentData.ToList();

        // When no transaction matches, nothing happens, including dummy sales generation.
        if (transactions.Any())
        {
            // The template is looked up once per call, and FirstOrDefault leaves it null when no
            // template has that id.
            var wtTemplate = Service.GetTemplates().FirstOrDefault(x => x.Id == new Guid("CB46EFE5-E4F3-E411-828B-28D24461B484"));

            foreach (var entry in transactions)
            {
                var discount = new G2NDiscountDto();
                // A transaction without a transfer date is dated today. WarehouseTransactionGlenSK
                // only matches sales on exactly this date.
                discount.Date = entry.TransferDate?.Date ?? DateTime.Today;
                discount.State = new DramerexTypeDto(new Guid("90419323-C4D5-4CD4-AA95-347BE9E695E3"));
                discount.Template = wtTemplate;
                discount.Type = new DramerexTypeDto() { Key = "GLENSKWH_SKLADY" };
                discount.Items = new List<G2NDiscountItemDto>();

                foreach (var sourceItem in entry.Items)
                {
                    Guid productId;

                    // When the setting maps the warehouse product, TryGetValue writes the mapped
                    // G2N product into productId; otherwise the transaction's own product is used.
                    if (G2NToWarehouseSettingProvider?.Settings?.WarehouseProductToG2NProduct != null
                        && G2NToWarehouseSettingProvider.Settings.WarehouseProductToG2NProduct.TryGetValue(sourceItem.ProductId, out productId))
                    {
                        // po nalezení mapování se použije jiný produkt v G2N než ten co je v Transferu (sklad)
                    }
                    else
                    {
                        productId = sourceItem.ProductId;
                    }

                    // Convert.ToInt32 rounds the decimal amount to the nearest integer with ties
                    // to even, so 2.5 becomes 2 and 3.5 becomes 4; a missing amount becomes 0.
                    discount.Items.Add(new G2NDiscountItemDto()
                    {
                        Product = new Product.Service.Contract.Dto.ProductDto(productId),
                        WarehouseTransactionItemId = sourceItem.Id,
                        Amount = Convert.ToInt32(sourceItem.Amount.GetValueOrDefault()),
                    });
                }

                discount.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();
                // Only the first target is used, so Targets must not be empty. The as cast yields
                // a null Institution when that target is not an InstitutionDto.
                discount.DistributorInstitutions.Add(new G2NDiscountDistribInstDto() { Institution = entry.Targets[0] as InstitutionDto, DistributorId = WarehouseTransaction_DistributorId });

                discounts.Add(CreateDiscount(discount));
            }

            // Dummy sales are generated for every matching transaction under the fixed
            // distributor, so sales records exist for these discounts to match.
            List<Guid> transactionIds = transactions.Select(i => i.Id).ToList();
            MaintainWarehouseService.GenerateDummySalesData(transactionIds, WarehouseTransaction_DistributorId);
        }
    }

    /// <summary>
    /// Turns discounted transfer orders in the period into E or F discounts appended to discounts.
    /// It then generates dummy sales for all orders that passed the item and template filter.
    /// </summary>
    protected virtual void HandleTransferOrders(List<BaseDiscount> discounts, DateTime since, DateTime? to)
    {
        // Searches orders in three listed states with their items loaded; only the first state id
        // is compared again below.
        IList<TransferOrderDto> objednavkaList = ManageOrderService.SearchOrderWithoutPaging(new TransferOrderSearchFilterDto()
        {
            DateFrom = since,
            DateTo = to,
            States = new List<Guid>()
            {
                new Guid("912B5846-900F-481A-BD19-99FD05E75803"),
                new Guid("B4149241-3E28-41CE-9703-BE5AB44C5E26"),
                new Guid("C6F9D49C-CBB9-4F27-A35B-CEE633648436"),
            },
            LoadItems = true,
        }, new SortingInfoDto());

        // Keeps orders that have at least one item and do not use the excluded template. This
        // whole list, not just the discounted subset, gets dummy sales at the end.
        var templateOrder = objednavkaList
            .Where(x => x.Items.Any() && x.TemplateId != new Guid("C8686936-46FB-4741-B1B2-2F2F0A14A6DC"))
            .ToList();

        // Creating discounts
        if (templateOrder.Any())
        {
            var templateOrderRegSK = Service.GetTemplates().FirstOrDefault(x => x.Id == new Guid("CB46EFE5-E4F3-E411-828B-28D24461B484"));
            var templateOrderTenderSK = Service.GetTemplates().FirstOrDefault(x => x.Id == new Guid("CB46EFE5-E4F3-E411-828B-28D24461B484"));

            // Only orders with an item carrying a percentage discount, free pieces or a cash
            // discount become discounts.
            foreach (var order in templateOrder.Where(x => x.Items.Any(a => a.Discount > 0 || a.FreePieces > 0 || a.CashDiscount > 0)))
            {
                var discount = new G2NDiscountDto();
                discount.Date = order.Date.Date;
                discount.Owner = new Security.Service.Contract.DTO.UserDto(order.Owner);
                discount.State = new DramerexTypeDto(new Guid("90419323-C4D5-4CD4-AA95-347BE9E695E3"));

                // Non-ODD orders qualify only in the first listed state, while ODD orders qualify
                // in any of the three. Any other order is skipped with continue but still receives
                // dummy sales.
                if (order.FSMType.Key != "TO_FSMTYPE_ODD" && order.State.Id == new Guid("912B5846-900F-481A-BD19-99FD05E75803"))
                {
                    discount.Template = templateOrderRegSK;
                    discount.Type = new DramerexTypeDto(new Guid("2DF42B0D-824A-4A5B-AE2D-F18399C1CD5E")) { Key = "E_FB_TO_APPROVE" };
                    // Free pieces take precedence: such an item counts its free pieces at a 100
                    // percent bonus, otherwise its amount at the item's Discount percentage.
                    // Example: 2 free pieces give Amount 2 and FinancialBonus 100, while 8 pieces
                    // at 5 percent give Amount 8 and FinancialBonus 5.
                    discount.Items = order.Items.Where(x => x.Discount > 0 || x.FreePieces > 0).Select(x => new G2NDiscountItemDto()
                    {
                        Product = new Product.Service.Contract.Dto.ProductDto(x.ProductId),
                        TransferOrderValueId = x.Id,
                        Amount = Convert.ToInt32(x.FreePieces > 0 ? x.FreePieces : x.Amount),
                        FinancialBonus = x.FreePieces > 0 ? 100 : x.Discount,
                    }).ToList();
                }
                else if (order.FSMType.Key == "TO_FSMTYPE_ODD")
                {
                    // odd transfer order
                    discount.Template = templateOrderTenderSK;
                    discount.Type = new DramerexTypeDto(new Guid("2DF42B0D-824A-4A5B-AE2D-F18399C1CD5F")) { Key = "F_FB_TO_AUTOMAT" };
                    // Keeps only items with a cash discount and carries it as BonusAbsolut with
                    // zero amount and percentage; TransferOrderOddGlenSK reads only BonusAbsolut.
                    discount.Items = order.Items.Where(x => x.CashDiscount > 0).Select(x => new G2NDiscountItemDto()
                    {
                        Product = new Product.Service.Contract.Dto.ProductDto(x.ProductId),
                        TransferOrderValueId = x.Id,
                        Amount = 0,
                        FinancialBonus = 0,
                        BonusAbsolut = x.CashDiscount,
                    }).ToList();
                }
                else
                {
                    continue;
                }

                discount.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();
                discount.DistributorInstitutions.Add(new G2NDiscountDistribInstDto()
                {
                    DistributorId = order.DistributorId.HasValue ? order.DistributorId.Value : WarehouseTransaction_DistributorId,
                    DistributorInstitutionCode = order.DistribInstCode,
                    Institution = order.Institution,
                });

                // Sums the gross value of all order items, free pieces included, as the
                // denominator of the weighted bonus.
                decimal totalPrice = order.Items.Sum(x => (x.FreePieces + x.Amount) * x.UnitPrice);
                if (totalPrice != 0)
                {
                    // Bonus is the order-level percentage of gross given away: for each item, its
                    // price times its discounted pieces (Discount plus DiscountNoleg) plus its
                    // free pieces, over the total. Example: unit price 10, amount 8, 2 free,
                    // Discount 5 and DiscountNoleg 0 give 10*(8*0.05+2)/100*100 = 24. When the
                    // total is zero Bonus is left unset; TransferOrderGlenSK uses it only for
                    // items whose FinancialBonus is not positive.
                    discount.Bonus = order.Items.Sum(x => x.UnitPrice * ((x.Amount * ((x.Discount / 100) + (x.DiscountNoleg / 100))) + x.FreePieces) / totalPrice * 100);
                }

                discounts.Add(CreateDiscount(discount));
            }

            List<Guid> orderIds = templateOrder.Select(i => i.Id).ToList();
            ManageOrderService.GenerateDummySalesData(orderIds);
        }
    }

    /// <summary>
    /// Answers whether, on the sale date, the sales record's institution belonged to any of the
    /// given chains according to the profile's history.
    /// </summary>
    public override bool IsInChain(SalesData sales, List<string> chains, Guid? profileId)
    {
        if (profileId == null)
            return false;

        // The lock guards only the lazy load of one profile's history into _chainMap, because this
        // method runs from the parallel query.
        lock (_lock)
        {
            if (!_chainMap.ContainsKey(profileId.Value))
            {
                var allChainProfiles = DiscountDao.LoadProfileHistory(profileId!.Value);
                // Groups all history entries of the profile by InstitutionVDL, so an institution
                // absent from the history is never in a chain.
                _chainMap.Add(profileId.Value, allChainProfiles.GroupBy(x => x.InstitutionVDL).ToDictionary(x => x.Key, x => x.ToList()));
            }
        }

        if (!_chainMap[profileId.Value].ContainsKey(sales.Vdl))
            return false;

        // Keeps the entries passed by IsDateValidInclusive for the sale date against the date
        // parts of ValidFrom and ValidTo, then checks whether any remaining ProfileValue is in
        // chains. An empty chains list always gives false.
        return _chainMap[profileId.Value][sales.Vdl].IsDateValidInclusive(c => sales.Date, c => c.ValidFrom?.Date, c => c.ValidTo?.Date)
            .Any(c => chains.Contains(c.ProfileValue));
    }

    /// <summary>
    /// Sales in any excluded chain get no wrapper, and CalculateGrossToNet drops the null.
    /// </summary>
    protected override ResultWrapper GetWrapper(SalesData sd, List<BaseDiscount> discounts)
    {
        if (IsInChain(sd, SettingsProvider.Settings.ExcludedChains, GetChainProfileId()))
            return null;

        return new FentafenResultWrapper(this, sd, discounts);
    }

    /// <summary>
    /// Fills each item's ExistujiciSnizenaCena from the approved GLENSKB records found by
    /// institution or by distributor institution code.
    /// </summary>
    protected override void LoadLoweredPrice(G2NDiscountDto discount)
    {
        LoadApprovedByInstitutionOrDistrInstCode(discount, (item, approved) => { item.ExistujiciSnizenaCena = approved.LoweredPrice; }, false, "GLENSKB");
    }

    /// <summary>
    /// Fills each item's ExistujiciFinancniBonus from the approved GLENSKD records found by
    /// institution or by distributor institution code.
    /// </summary>
    protected override void LoadFinancialBonuses(G2NDiscountDto discount)
    {
        LoadApprovedByInstitutionOrDistrInstCode(discount, (item, approved) => { item.ExistujiciFinancniBonus = approved.FinancialBonus; }, false, "GLENSKD");
    }

    /// <summary>
    /// Chain discount whose bonus for a product is the first matching item's FinancialBonus, or 0
    /// when no item matches; the distributor institution is not consulted.
    /// </summary>
    protected class BezHranicFentafenSK : BaseRetezce
    {
        public BezHranicFentafenSK(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
        {
        }

        protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di)
        {
            var item = Data.Items.FirstOrDefault(i => i.Product.Id == productId);
            return item != null ? item.FinancialBonus : 0;
        }
    }

    /// <summary>
    /// Evaluation discount behind GLENSKN, GLENSKO and GLENSKP. It settles an amount over its
    /// parent's institutions and may be applied repeatedly.
    /// </summary>
    protected class BezHranicVyhodnoceniFentafenSK : BaseRetezce
    {
        /// <summary>
        /// Detail of the parent discount, loaded in the constructor; it stays null when data has no
        /// parent.
        /// </summary>
        protected G2NDiscountDto ParentDiscount { get; set; }

        public BezHranicVyhodnoceniFentafenSK(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
        {
            // Putting its own id here makes CalculateGrossToNet request missing sales for it
            // before the sales search.
            GenerateMissingSales = new[] { data.Id }.ToList();
            AllowMultipleApplication = true;

            if (data.ParentDiscount != null
                )
            {
                this.ParentDiscount = calculator.Service.GetDetail(data.ParentDiscount.Value);

                // The parent's distributor institutions replace this discount's own before actual
                // sales are loaded, so sales are gathered for the parent's scope.
                data.DistributorInstitutions = ParentDiscount.DistributorInstitutions;
                calculator.DiscountDao.GetActualSalesData(data, _chainProfileId);
            }
        }
        /// <summary>
        /// A call with two arguments binds to the constructor above, because C# prefers the
        /// overload that needs no default argument. This one runs only when loadSales is passed,
        /// and false skips loading actual sales.
        /// </summary>
        public BezHranicVyhodnoceniFentafenSK(G2NDiscountDto data, CyroraCzCalculator calculator, bool loadSales = true) : base(data, calculator)
        {
            GenerateMissingSales = new[] { data.Id }.ToList();
            AllowMultipleApplication = true;

            if (data.ParentDiscount != null
                )
            {
                this.ParentDiscount = calculator.Service.GetDetail(data.ParentDiscount.Value);

                data.DistributorInstitutions = ParentDiscount.DistributorInstitutions;
                if (loadSales) calculator.DiscountDao.GetActualSalesData(data, _chainProfileId);
            }
        }

        protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di)
        {
            var item = Data.Items.FirstOrDefault(i => i.Product.Id == productId);
            return item != null ? item.FinancialBonus : 0;
        }

        /// <summary>
        /// Spreads one lump sum per discount and product. The lump is |BonusAbsolut| when that is
        /// set, otherwise Amount*LoweredPrice*FinancialBonus/100. With a sales count and a nonzero
        /// Gross, each record takes Volume/Gross of the lump and records the key in akz. With no
        /// count or a zero Gross, the whole lump is booked once and the key goes to
        /// _alreadyAppliedAsAbsolut.
        /// </summary>
        public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
        {
            AppliedKey haskKey = new AppliedKey(Data.Id, result.ProductId);
            GrossToNetResult grossToNetResult = new GrossToNetResult { Amount = result.SalesData.Count };

            // Checking and recording keys must happen in one locked step, or two parallel sales
            // records could both book the lump sum.
            lock (_lock)
            {
                int iExistujiciaky = _alreadyAppliedAsAbsolut.Count(x => x.Equals(haskKey));
                int existujCislo = akz.Count(x => x.Equals(haskKey));

                // A zero-count record books the whole lump only if no share or lump has been
                // booked for this key yet; otherwise it returns with Discount unset. Example:
                // Amount 10, LoweredPrice 50 and FinancialBonus 4 give -20.
                if (grossToNetResult.Amount == 0)
                {
                    if (iExistujiciaky > 0 || existujCislo > 0)
                    {
                        return grossToNetResult;
                    }
                    grossToNetResult.Discount = (item.BonusAbsolut != 0) 
                        ? -Math.Abs(item.BonusAbsolut) 
                        :  -1 * item.Amount * item.LoweredPrice * item.FinancialBonus/100;
                    _alreadyAppliedAsAbsolut.Add(haskKey);
                }
                else if (iExistujiciaky == 0)
                {
                    // Once the whole lump has been booked, later records with sales add nothing. A
                    // zero Gross cannot serve as a divisor, so in that case the lump is booked
                    // whole.
                    if (item.Gross == 0)
                    {
                        grossToNetResult.Discount = (item.BonusAbsolut != 0)
                            ? -Math.Abs(item.BonusAbsolut)
                            : -1 * (decimal)item.Amount * item.LoweredPrice * item.FinancialBonus / 100;
                        _alreadyAppliedAsAbsolut.Add(haskKey);
                    }
                    else
                    {
                        // Prorated share is Volume times lump over Gross. Example: BonusAbsolut
                        // 1000, Gross 20000 and Volume 5000 give -5000*(1000/20000) = -250. A
                        // share is booked for every record, so akz can hold the key many times.
                        grossToNetResult.Discount =
                            -1
                            * result.SalesData.Volume
                            * ((item.BonusAbsolut != 0
                                ? Math.Abs(item.BonusAbsolut)
                                : item.Amount * item.LoweredPrice * item.FinancialBonus / 100)
                                / item.Gross);
                        akz.Add(haskKey);
                    }
                }
            }

            return grossToNetResult;
        }
    }
    /// <summary>
    /// Lowered-price discount: per piece, the amount by which the item's lowered price undercuts
    /// the producer price.
    /// </summary>
    protected class SnizenaCenaFentafenSK : BaseDiscount
    {
        public SnizenaCenaFentafenSK(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, false) { }

        /// <summary>
        /// Applies when the sale falls in the discount's validity and some distributor institution
        /// matches the institution VDL, with a matching or null distributor and its own validity.
        /// An item for the product with a lowered price or an absolute bonus must also be valid on
        /// the date. A null distributor matches any distributor.
        /// </summary>
        public override bool IsApplicable(ResultWrapper result)
        {
            if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
                return false;

            bool isDistribInstValid = Data.DistributorInstitutions.Any(di => di.Institution.Vdl == result.SalesData.Vdl
                    && (di.DistributorId == null || di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId)
                    && (di.ValidFrom == null || result.Date >= di.ValidFrom)
                    && (di.ValidTo == null || result.Date <= di.ValidTo)
                );

            if (!isDistribInstValid)
            {
                return false;
            }
            var validItems = Data.Items.Where(i => i.Product.Id == result.ProductId && (i.LoweredPrice != 0 || i.BonusAbsolut != 0) && (i.ValidFrom == null || result.Date >= i.ValidFrom) && (i.ValidTo == null || result.Date <= i.ValidTo)).ToList();

            return validItems.Count > 0;
        }

        /// <summary>
        /// Example: lowered price 80, producer price 100 and count 3 give 3*(80-100) = -60, while a
        /// lowered price of 120 is capped to 0, so the result never becomes a surcharge. An item
        /// with LoweredPrice 0 yields minus the full producer price per piece.
        /// </summary>
        public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
        {
            decimal cenaVyrobce = CenaVyrobce(item.Product.Id, result.SalesData.Date);
            decimal lowered_price = item.LoweredPrice - cenaVyrobce;

            if (lowered_price > 0) lowered_price = 0;

            return new GrossToNetResult
            {
                Discount = result.SalesData.Count * lowered_price,
                Amount = result.SalesData.Count
            };
        }
    }

    /// <summary>
    /// Financial bonus taken as a percentage of sales volume.
    /// </summary>
    protected class FinancniBonusFentafenSK : BaseDiscount
    {
        public FinancniBonusFentafenSK(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, false) { }

        /// <summary>
        /// Runs the same date and distributor institution checks as SnizenaCenaFentafenSK, but the
        /// product's item must carry a nonzero FinancialBonus.
        /// </summary>
        public override bool IsApplicable(ResultWrapper result)
        {
            if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
                return false;


            bool isDistribInstValid = Data.DistributorInstitutions.Any(di => di.Institution.Vdl == result.SalesData.Vdl
                    && (di.DistributorId == null || di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId)
                    && (di.ValidFrom == null || result.Date >= di.ValidFrom)
                    && (di.ValidTo == null || result.Date <= di.ValidTo)
                );


            if (!isDistribInstValid)
            {
                return false;
            }

            return Data.Items.Any(i => i.Product.Id == result.ProductId && i.FinancialBonus != 0 && (i.ValidFrom == null || result.Date >= i.ValidFrom) && (i.ValidTo == null || result.Date <= i.ValidTo));
        }

        /// <summary>
        /// Example: volume 2000 at FinancialBonus 5 gives -2000*5/100 = -100.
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
    /// Correction of a financial bonus, judged against the parent discount's institutions and
    /// settled as a lump sum.
    /// </summary>
    protected class FinancniBonusKorekceFentafenSK : FinancniBonusKorekce
    {
        public FinancniBonusKorekceFentafenSK(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator) {
            GenerateMissingSales = new[] { data.Id }.ToList();
            AllowMultipleApplication = true;

            // ParentDiscount comes from the base constructor, and when present its institutions
            // replace this discount's own. Actual sales are loaded with no chain profile.
            if (this.ParentDiscount != null)
            {
                data.DistributorInstitutions = ParentDiscount.DistributorInstitutions;
            }
            calculator.DiscountDao.GetActualSalesData(data);
        }

        /// <summary>
        /// The same binding rule applies as in BezHranicVyhodnoceniFentafenSK, so two-argument
        /// calls reach the constructor above. Here the parent must exist, because its institutions
        /// are copied unconditionally.
        /// </summary>
        public FinancniBonusKorekceFentafenSK(G2NDiscountDto data, CyroraCzCalculator calculator, bool loadSales = true) : base(data, calculator)
        {
            GenerateMissingSales = new[] { data.Id }.ToList();
            AllowMultipleApplication = true;

            data.DistributorInstitutions = ParentDiscount.DistributorInstitutions;
            if(loadSales) calculator.DiscountDao.GetActualSalesData(data);
        }

        /// <summary>
        /// Requires a parent. Distributor institutions are checked on the parent, followed by an
        /// item for the product with a nonzero FinancialBonus valid on the date.
        /// </summary>
        public override bool IsApplicable(ResultWrapper result)
        {
            if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
                return false;

            if (ParentDiscount == null)
                return false;

            bool isDistribInstValid = ParentDiscount.DistributorInstitutions.Any(di => di.Institution.Vdl == result.SalesData.Vdl
                    && (di.DistributorId == null || di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId)
                    && (di.ValidFrom == null || result.Date >= di.ValidFrom)
                    && (di.ValidTo == null || result.Date <= di.ValidTo)
                );

            if (!isDistribInstValid)
            {
                return false;
            }

            var bonus = Data.Items.Any(i => i.Product.Id == result.ProductId && i.FinancialBonus != 0 && (i.ValidFrom == null || result.Date >= i.ValidFrom) && (i.ValidTo == null || result.Date <= i.ValidTo));
            if (bonus) return true;
            return false;
        }
        /// <summary>
        /// Uses the same lump-sum split as BezHranicVyhodnoceniFentafenSK.CalculateItem: the whole
        /// lump is booked once when there is no sales count or no Gross, otherwise Volume/Gross
        /// shares are recorded in akz.
        /// </summary>
        public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
        {
            AppliedKey hash = new AppliedKey(Data.Id, result.ProductId);
            GrossToNetResult grossToNetResult = new GrossToNetResult { Amount = result.SalesData.Count };

            lock (_lock)
            {


                int iExistujiciaky = _alreadyAppliedAsAbsolut.Count(x => x.Equals(hash));
                int existujCislo = akz.Count(x => x.Equals(hash));

                // A zero-count record is skipped once any share or lump exists for the key.
                if (grossToNetResult.Amount == 0)
                {
                    if (iExistujiciaky > 0 || existujCislo > 0)
                    {
                        return grossToNetResult;
                    }
                    grossToNetResult.Discount = (item.BonusAbsolut != 0)
                        ? -Math.Abs(item.BonusAbsolut)
                        : -1 * item.Amount * item.LoweredPrice * item.FinancialBonus / 100;
                    _alreadyAppliedAsAbsolut.Add(hash);
                }
                else if (iExistujiciaky == 0)
                {
                    if (item.Gross == 0)
                    {
                        grossToNetResult.Discount = (item.BonusAbsolut != 0)
                            ? -Math.Abs(item.BonusAbsolut)
                            : -1 * item.Amount * item.LoweredPrice * item.FinancialBonus / 100;
                        _alreadyAppliedAsAbsolut.Add(hash);
                    }
                    else
                    {
                        // Example: FinancialBonus 3 on Amount 100 at LoweredPrice 20 gives a lump
                        // of 60; with Gross 6000 and Volume 1500 the share is -1500*(60/6000) =
                        // -15.
                        grossToNetResult.Discount =
                            -1
                            * result.SalesData.Volume
                            * ((item.BonusAbsolut != 0
                                ? Math.Abs(item.BonusAbsolut)
                                : item.Amount * item.LoweredPrice * item.FinancialBonus / 100)
                                / item.Gross);
                        akz.Add(hash);
                    }
                }
            }

            return grossToNetResult;
        }
    }

    /// <summary>
    /// Free correction behind GLENSK0 that settles only BonusAbsolut, without percentages.
    /// </summary>
    protected class FinancniBonusKorekceVolnaSK : FinancniBonusKorekceFentafenSK
    {
        /// <summary>
        /// base(data, calculator) reaches the two-argument base constructor, so the parent's
        /// institutions, when present, are copied and actual sales are loaded before these
        /// assignments.
        /// </summary>
        public FinancniBonusKorekceVolnaSK(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator) {
            GenerateMissingSales = new[] { data.Id }.ToList();
            AllowMultipleApplication = true;
        }

        public FinancniBonusKorekceVolnaSK(G2NDiscountDto data, CyroraCzCalculator calculator, bool loadSales = true) : base(data, calculator)
        {
            GenerateMissingSales = new[] { data.Id }.ToList();
            AllowMultipleApplication = true;
        }

        /// <summary>
        /// Checks its own DistributorInstitutions, which may already be the parent's, and accepts
        /// any item for the product valid on the date, whatever its bonus values.
        /// </summary>
        public override bool IsApplicable(ResultWrapper result)
        {
            if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
                return false;

            bool isDistribInstValid = Data.DistributorInstitutions.Any(di => di.Institution.Vdl == result.SalesData.Vdl
                    && (di.DistributorId == null || di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId)
                    && (di.ValidFrom == null || result.Date >= di.ValidFrom)
                    && (di.ValidTo == null || result.Date <= di.ValidTo)
                );

            if (!isDistribInstValid)
            {
                return false;
            }

            var bonus = Data.Items.Any(i => i.Product.Id == result.ProductId && (i.ValidFrom == null || result.Date >= i.ValidFrom) && (i.ValidTo == null || result.Date <= i.ValidTo));
            if (bonus) return true;
            return false;
        }

        /// <summary>
        /// Works like the other lump-sum splits, but the lump is BonusAbsolut with its sign kept,
        /// so a BonusAbsolut of -300 books +300, whereas the classes using Math.Abs always book a
        /// negative amount.
        /// </summary>
        public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
        {
            AppliedKey hash = new AppliedKey(Data.Id, result.ProductId);
            GrossToNetResult grossToNetResult = new GrossToNetResult { Amount = result.SalesData.Count };

            lock (_lock)
            {


                int iExistujiciaky = _alreadyAppliedAsAbsolut.Count(x => x.Equals(hash));
                int existujCislo = akz.Count(x => x.Equals(hash));

                if (grossToNetResult.Amount == 0)
                {
                    if (iExistujiciaky > 0 || existujCislo > 0)
                    {
                        return grossToNetResult;
                    }
                    grossToNetResult.Discount = -item.BonusAbsolut;
                    _alreadyAppliedAsAbsolut.Add(hash);
                }
                else if (iExistujiciaky == 0)
                {
                    if (item.Gross == 0)
                    {
                        grossToNetResult.Discount = -item.BonusAbsolut;
                        _alreadyAppliedAsAbsolut.Add(hash);
                    }
                    else
                    {
                        // Example: BonusAbsolut 500, Gross 10000 and Volume 2000 give
                        // -2000*(500/10000) = -100.
                        grossToNetResult.Discount =
                            -1
                            * result.SalesData.Volume
                            * (item.BonusAbsolut / (item.Gross));
                        akz.Add(hash);
                    }
                }
            }

            return grossToNetResult;
        }
    }

    /// <summary>
    /// Transfer-order discount, booked once per discount and product on the order date.
    /// </summary>
    protected class TransferOrderGlenSK : BaseDiscount
    {
        public TransferOrderGlenSK(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, true)
        {
        }
        /// <summary>
        /// Requires exactly the order date, a listed product and an institution whose distributor
        /// equals the record's distributor or its parent, with no null wildcard. The first record
        /// to pass claims the key in akz and every later record for the same discount and product
        /// is rejected, so this method has a side effect.
        /// </summary>
        public override bool IsApplicable(ResultWrapper result)
        {
            if (result.Date != Data.Date)
                return false;


            if (Data.Items.All(i => i.Product.Id != result.ProductId))
                return false;


            bool isDistribInstValid = Data.DistributorInstitutions.Any(di => di.Institution.Vdl == result.SalesData.Vdl
                    && ((di.DistributorId == result.DistributorId) || (di.DistributorId == result.DistributorParentId))
                );

            if (!isDistribInstValid)
            {
                return false;
            }

            AppliedKey hash = new AppliedKey(Data.Id, result.ProductId);
            lock (_lock)
            {
                if (akz.Contains(hash))
                {
                    return false;
                }

                akz.Add(hash);
            }

            return true;
        }

        public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
        {
            // A zero producer price returns null instead of a result.
            decimal cenaVyrobce = CenaVyrobce(item.Product.Id, result.Date);
            if (cenaVyrobce == 0m)
            {
                return null;
            }

            // The item's own positive percentage wins; otherwise the order-level Bonus computed in
            // HandleTransferOrders applies.
            decimal bonus;
            if (item.FinancialBonus > 0m)
            {
                bonus = item.FinancialBonus;
            }
            else
            {
                bonus = Data.Bonus;
            }

            // Quantity comes from the order item, not the sales record. Example: 8 pieces at
            // producer price 10 and 5 percent give -4, while 2 free pieces at 100 percent give
            // -20.
            return new GrossToNetResult
            {
                Discount = -1 * item.Amount * cenaVyrobce * bonus / 100,
                Amount = item.Amount,
                Bonus = bonus
            };
        }
    }

    /// <summary>
    /// Discount for ODD transfer orders with the same one-time matching. The discount is the item's
    /// cash amount, Bonus is reported as 100 and Amount comes from the sales count.
    /// </summary>
    protected class TransferOrderOddGlenSK : TransferOrderGlenSK
    {
        public TransferOrderOddGlenSK(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator) { }

        public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
        {
            return new GrossToNetResult
            {
                Discount = -1 * item.BonusAbsolut,
                Amount = result.SalesData.Count,
                Bonus = 100
            };
        }
    }

    /// <summary>
    /// Warehouse stock-in discount, booked once per discount and product.
    /// </summary>
    protected class WarehouseTransactionGlenSK : BaseDiscount
    {
        public WarehouseTransactionGlenSK(G2NDiscountDto data, CyroraCzCalculator calculator)
            : base(data, calculator, true)
        {
        }

        public override bool IsApplicable(ResultWrapper result)
        {
            if (result.Date != Data.Date)
                return false;

            if (Data.Items.All(i => i.Product.Id != result.ProductId))
                return false;


            // Rejects the record unless some institution matches both its VDL and its distributor
            // or parent distributor, which is equivalent to the Any test in TransferOrderGlenSK.
            if (Data.DistributorInstitutions.All(di => di.Institution.Vdl != result.SalesData.Vdl 
                || (di.DistributorId != result.DistributorId && di.DistributorId != result.DistributorParentId)))
                return false;

            // Claims the key under the lock, so only the first matching record wins.
            AppliedKey hash = new AppliedKey(Data.Id, result.ProductId);
            lock (_lock)
            {
                if (akz.Contains(hash))
                {
                    return false;
                }

                akz.Add(hash);
            }

            return true;
        }

        /// <summary>
        /// Books the full producer value of the stocked-in pieces; for example, 5 pieces at 12 give
        /// -60. Unlike TransferOrderGlenSK, a zero price still returns a zero result.
        /// </summary>
        public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
        {
            decimal cenaVyrobce = CenaVyrobce(item.Product.Id, result.Date);

            return new GrossToNetResult
            {
                Discount = -1 * item.Amount * cenaVyrobce,
                Amount = item.Amount,
                Bonus = 100
            };
        }
    }

    /// <summary>
    /// Absolute chain discount split over the chain's sales.
    /// </summary>
    protected class RetezecAbsolutFentafenSK : BaseRetezce
    {
        public RetezecAbsolutFentafenSK(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
        {
            GenerateMissingSales = new[] { data.Id }.ToList();
            AllowMultipleApplication = true;

            // Actual sales are loaded for the first distributor institution's DynFieldId, or for
            // the chain profile when that is null or there are no institutions. For this
            // calculator, GetChainProfileId returns CHAIN_PROFILE, so Value has a value to read.
            calculator.DiscountDao.GetActualSalesData(data, data.DistributorInstitutions.Select(di => di.DynFieldId).FirstOrDefault() ?? calculator.GetChainProfileId().Value);
        }

        protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di)
        {
            var item = Data.Items.FirstOrDefault(i => i.Product.Id == productId);
            return item != null ? item.FinancialBonus : 0;
        }

        /// <summary>
        /// Books the lump BonusAbsolut with its sign kept, whole for zero-count or zero-Gross cases
        /// and otherwise shared by Volume/Gross; keys go to _alreadyAppliedAsAbsolut and akz as in
        /// the other lump-sum splits.
        /// </summary>
        public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
        {
            AppliedKey hash = new AppliedKey(Data.Id, result.ProductId);
            GrossToNetResult grossToNetResult = new GrossToNetResult { Amount = result.SalesData.Count };

            lock (_lock)
            {
                int iExistujiciaky = _alreadyAppliedAsAbsolut.Count(x => x.Equals(hash));
                int existujCislo = akz.Count(x => x.Equals(hash));

                if (grossToNetResult.Amount == 0)
                {
                    if (iExistujiciaky > 0 || existujCislo > 0)
                    {
                        return grossToNetResult;
                    }
                    grossToNetResult.Discount = -item.BonusAbsolut;
                    _alreadyAppliedAsAbsolut.Add(new AppliedKey(Data.Id, result.ProductId));
                }
                else if (iExistujiciaky == 0)
                {
                    if (item.Gross == 0)
                    {
                        grossToNetResult.Discount = -item.BonusAbsolut;
                        _alreadyAppliedAsAbsolut.Add(new AppliedKey(Data.Id, result.ProductId));
                    }
                    else
                    {
                        // Example: BonusAbsolut 800, Gross 4000 and Volume 1000 give -200.
                        grossToNetResult.Discount =
                            -1
                            * result.SalesData.Volume
                            * (item.BonusAbsolut / (item.Gross));
                        akz.Add(new AppliedKey(Data.Id, result.ProductId));
                    }
                }
            }

            return grossToNetResult;
        }
    }


    /// <summary>
    /// Keeps SnizenaCenaFentafenSK's applicability but replaces its per-piece price gap with the
    /// absolute lump-sum split.
    /// </summary>
    protected class PZSAbsolutFentafenSK : SnizenaCenaFentafenSK
    {
        public PZSAbsolutFentafenSK(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
        {
            GenerateMissingSales = new[] { data.Id }.ToList();
            AllowMultipleApplication = true;

            // Loads actual sales the same way as RetezecAbsolutFentafenSK.
            calculator.DiscountDao.GetActualSalesData(data, data.DistributorInstitutions.Select(di => di.DynFieldId).FirstOrDefault() ?? calculator.GetChainProfileId().Value);
        }

        /// <summary>
        /// Identical to RetezecAbsolutFentafenSK.CalculateItem.
        /// </summary>
        public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
        {
            AppliedKey hash = new AppliedKey(Data.Id, result.ProductId);
            GrossToNetResult grossToNetResult = new GrossToNetResult { Amount = result.SalesData.Count };

            lock (_lock)
            {


                int iExistujiciaky = _alreadyAppliedAsAbsolut.Count(x => x.Equals(hash));
                int existujCislo = akz.Count(x => x.Equals(hash));

                if (grossToNetResult.Amount == 0)
                {
                    if (iExistujiciaky > 0 || existujCislo > 0)
                    {
                        return grossToNetResult;
                    }
                    grossToNetResult.Discount = -item.BonusAbsolut;
                    _alreadyAppliedAsAbsolut.Add(new AppliedKey(Data.Id, result.ProductId));
                }
                else if (iExistujiciaky == 0)
                {
                    if (item.Gross == 0)
                    {
                        grossToNetResult.Discount = -item.BonusAbsolut;
                        _alreadyAppliedAsAbsolut.Add(new AppliedKey(Data.Id, result.ProductId));
                    }
                    else
                    {
                        grossToNetResult.Discount =
                            -1
                            * result.SalesData.Volume
                            * (item.BonusAbsolut / (item.Gross));
                        akz.Add(new AppliedKey(Data.Id, result.ProductId));
                    }
                }
            }

            return grossToNetResult;

        }
    }

    /// <summary>
    /// Turnover-threshold chain discount: one percentage is chosen from Data.Boundaries by the
    /// chain's total volume and applied to every matching sale.
    /// </summary>
    protected class ObratoveHraniceRetezecFentafenSK : BaseRetezce
    {
        /// <summary>
        /// Chosen once in the constructor, so sales searched later do not move the threshold.
        /// </summary>
        private readonly decimal _vybranaObratoveHranice;

        public ObratoveHraniceRetezecFentafenSK(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
        {
            decimal totalSales = GetObrat();

            // Picks the bonus of the highest MinAmount that does not exceed the turnover. Example:
            // boundaries 0→1, 10000→2 and 50000→3 with turnover 30000 give 2. When no boundary is
            // reached, FirstOrDefault gives 0.
            decimal obratovaHranice = Data.Boundaries
                .Where(b => b.MinAmount <= totalSales)
                .OrderByDescending(b => b.MinAmount)
                .Select(b => b.Bonus)
                .FirstOrDefault();

            _vybranaObratoveHranice = obratovaHranice;
        }

        protected override decimal GetObrat(DistributorInstitution? di = null)
        {
            // A single institution with a null DistributorId drops the distributor filter by
            // passing null to Search; otherwise only the listed distributors are searched.
            List<Guid> distribInst = Data.DistributorInstitutions.Any(d => d.DistributorId == null) ? null : Data.DistributorInstitutions.Select(d => d.DistributorId.Value).ToList();
            List<Guid> products = Data.Items.Select(i => i.Product.Id).ToList();

            // Sums the volume of the discount's products within its validity, counting only sales
            // that IsInChain places in _chains under _chainProfileId; the di argument is ignored.
            return Calculator.SalesDataDao.Search(null, distribInst, products, null, Data.ValidFrom, Data.ValidTo, null)
                .Where(sd => Calculator.IsInChain(sd, _chains, _chainProfileId))
                .Sum(sd => sd.Volume);
        }

        protected override decimal GetFinancialBonus(Guid productId, DistributorInstitution di)
        {
            return _vybranaObratoveHranice;
        }

        /// <summary>
        /// There is no once-only key here: each sales record gets its Volume times the chosen
        /// percentage, so 5000 at 2 gives -100.
        /// </summary>
        public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
        {
            return new GrossToNetResult
            {
                Discount =
                    -1
                    * result.SalesData.Volume
                    * _vybranaObratoveHranice / 100,
                Amount = result.SalesData.Count,
            };
        }
    }

    /// <summary>
    /// Absolute discount matched by distributor alone, reusing RetezecAbsolutFentafenSK's sales
    /// loading and lump-sum split.
    /// </summary>
    protected class DistributorAbsolutFentafenSK : RetezecAbsolutFentafenSK
    {
        public DistributorAbsolutFentafenSK(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator)
        {
        }

        /// <summary>
        /// Requires discount validity and a valid item for the product, then any institution whose
        /// distributor equals the record's distributor or parent. The institution VDL is not
        /// compared, so every sales record of that distributor qualifies.
        /// </summary>
        public override bool IsApplicable(ResultWrapper result)
        {
            if (result.Date < Data.ValidFrom || result.Date > Data.ValidTo)
                return false;

            if (!Data.Items.Any(i => i.Product.Id == result.ProductId && (i.ValidFrom == null || result.Date >= i.ValidFrom) && (i.ValidTo == null || result.Date <= i.ValidTo)))
                return false;

            return Data.DistributorInstitutions.Any(di => 
                (di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId));
        }
    }
}
