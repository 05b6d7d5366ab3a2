/*
 * Warehouse rule tests. They cover the state check for movements, the expiry margin, the
 * per-transaction piece and product caps, the stock limit, and the yearly and tiered monthly caps.
 * They also cover the day-closing action. StockImportTests then checks the stock import and the
 * creation of stock-in transfers. Three operation types are static, so their ids stay the same
 * across tests, and the constructor registers them before each test. Stored fakes a settings DAO
 * that returns the given XML for any key.
 */
using System.Xml.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Tests.Fakes;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Dao.Contract.Domain;
using Dalnetix.Warehouse.Service;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Contract.ET;
using Dalnetix.Warehouse.Service.Settings;
using Dalnetix.Warehouse.Service.Validation;
using Spring.Validation;

namespace Dalnetix.Tests.WarehouseService;

public class WarehouseRulesTests
{
    private static readonly OperationTypeDto StockOut = new() { Id = Guid.NewGuid(), Key = "STOCK_OUT" };
    private static readonly OperationTypeDto StockIn = new() { Id = Guid.NewGuid(), Key = "STOCK_IN" };
    private static readonly OperationTypeDto Transfer = new() { Id = Guid.NewGuid(), Key = "TRAN_WARE" };

    public WarehouseRulesTests() => TestLocator.Register(new OperationTypes { Cache = new DictCache(), DataAdapter = new ListAdapter<OperationTypeDto>(StockOut, StockIn, Transfer) });

    private static IModuleSettingDao Stored(string xml) => Fake.Of<IModuleSettingDao>(("GetSettingByKey", _ => new ModuleSetting { Data = XDocument.Parse(xml) }));

    /// <summary>
    /// The null is cast to select the Validate overload that takes IValidationErrors.
    /// </summary>
    private static bool Valid(IValidator v, object o) => v.Validate(o, (IValidationErrors)null);

    private static TransactionItemDto Item(Guid product, decimal? amount, DateTime? expires = null) => new() { ProductId = product, Amount = amount, ExpirationDate = expires };

    [Fact]
    public void A_new_movement_starts_New_or_Finished_when_immediate_and_a_saved_one_takes_the_offered_or_final_states()
    {
        var immediate = new OperationTypeDto { ImmediateProcessing = true };
        var normal = new OperationTypeDto();

        // A new movement, one without an Id, in state New passes with a normal operation.
        Assert.True(TrnStateValidatorHelper.CheckFinalStatus(new TransactionEntryDto { Status = TransactionStatus.New, Operation = normal }, null));
        // A new movement with an immediate operation fails while it is in WaitingForConfirmation.
        Assert.False(TrnStateValidatorHelper.CheckFinalStatus(new TransactionEntryDto { Status = TransactionStatus.WaitingForConfirmation, Operation = immediate }, null));
        var saved = new TransactionEntryDto { Id = Guid.NewGuid(), Status = TransactionStatus.WaitingForConfirmation, Operation = normal };
        // A saved movement passes when its state is among the offered states, given here as the
        // second argument.
        Assert.True(TrnStateValidatorHelper.CheckFinalStatus(saved, [TransactionStatus.WaitingForConfirmation]));
        Assert.False(TrnStateValidatorHelper.CheckFinalStatus(saved, [TransactionStatus.New]));
        saved.Status = TransactionStatus.Rejected;
        // Rejected passes even with an empty list of offered states.
        Assert.True(TrnStateValidatorHelper.CheckFinalStatus(saved, []));
    }

    [Fact]
    public void A_new_movement_is_not_taken_as_closed_or_canceled_unless_its_operation_is_immediate()
    {
        var immediate = new OperationTypeDto { ImmediateProcessing = true };
        var normal = new OperationTypeDto();

        // For a new movement with a normal operation, both Finished and Rejected are refused.
        Assert.False(TrnStateValidatorHelper.CheckFinalStatus(new TransactionEntryDto { Status = TransactionStatus.Finished, Operation = normal }, null));
        Assert.False(TrnStateValidatorHelper.CheckFinalStatus(new TransactionEntryDto { Status = TransactionStatus.Rejected, Operation = normal }, null));
        // An immediate operation lets a new movement start as Finished.
        Assert.True(TrnStateValidatorHelper.CheckFinalStatus(new TransactionEntryDto { Status = TransactionStatus.Finished, Operation = immediate }, null));
    }

    [Fact]
    public void Items_must_not_expire_within_the_margin_of_the_recipient()
    {
        // Persons need a margin of six months before expiry and institutions two, both counted
        // from the transfer date of 2024-03-15.
        var validator = new ExpiredProductValidator { MonthsToExpireForPersons = 6, MonthsToExpireForInstitution = 2 };
        var date = new DateTime(2024, 3, 15);
        TransactionEntryDto Trn(TransactionType type, OperationTypeDto op, DateTime expires, decimal amount = 1) =>
            new() { TransferDate = date, Type = type, Operation = op, Items = [Item(Guid.NewGuid(), amount, expires)] };

        // 2024-03-15 plus six months is 2024-09-15, and 2024-09-01 falls before that, so the
        // movement is invalid.
        Assert.False(Valid(validator, Trn(TransactionType.ToPerson, StockOut, new DateTime(2024, 9, 1))));
        // The institution margin ends on 2024-05-15, and 2024-09-01 is later, so the movement is
        // valid.
        Assert.True(Valid(validator, Trn(TransactionType.ToInstitution, StockOut, new DateTime(2024, 9, 1))));
        // 2024-05-01 falls inside the two-month margin, so the movement is invalid.
        Assert.False(Valid(validator, Trn(TransactionType.ToInstitution, StockOut, new DateTime(2024, 5, 1))));
        // An item with amount 0 is not checked, even though it has already expired.
        Assert.True(Valid(validator, Trn(TransactionType.ToPerson, StockOut, new DateTime(2024, 1, 1), 0)));
        // Transfer operations are not checked for expiry.
        Assert.True(Valid(validator, Trn(TransactionType.ToPerson, Transfer, new DateTime(2024, 1, 1))));
    }

    [Fact]
    public void A_stock_out_is_capped_in_pieces_per_product_and_in_products_by_the_module_settings()
    {
        var settings = new WarehouseSettingsProvider
        {
            Cache = new DictCache(),
            ModuleSettingDao = Stored("<settings><max-product-pieces-in-transaction>10</max-product-pieces-in-transaction><max-products-in-transaction>2</max-products-in-transaction></settings>")
        };
        var pieces = new MaxProductPiecesInTrnValidator { SettingsProvider = settings };
        var products = new MaxProductsCountValidator { SettingsProvider = settings };
        Guid a = Guid.NewGuid(), b = Guid.NewGuid(), c = Guid.NewGuid();
        TransactionEntryDto Trn(OperationTypeDto op, params TransactionItemDto[] items) => new() { Operation = op, Items = items };

        // Product a totals 4 + 6 = 10, with the null amount counted as nothing. That equals the
        // cap of 10 and passes, and b alone also reaches exactly 10.
        Assert.True(Valid(pieces, Trn(StockOut, Item(a, 4), Item(a, null), Item(a, 6), Item(b, 10))));
        // 4 + 7 = 11 pieces of product a exceeds the cap of 10.
        Assert.False(Valid(pieces, Trn(StockOut, Item(a, 4), Item(a, 7))));
        // A stock-in is not capped.
        Assert.True(Valid(pieces, Trn(StockIn, Item(a, 40))));
        // The zero-amount line for c is not counted, which leaves two products and meets the limit
        // of 2.
        Assert.True(Valid(products, Trn(StockOut, Item(a, 1), Item(b, 1), Item(c, 0))));
        // With c at 2, three products are present, which is over the limit of 2.
        Assert.False(Valid(products, Trn(StockOut, Item(a, 1), Item(b, 1), Item(c, 2))));
    }

    [Fact]
    public void A_stock_out_may_not_take_more_than_the_stock_plus_what_the_saved_movement_already_took()
    {
        var product = Guid.NewGuid();
        var trnId = Guid.NewGuid();
        // The saved movement already took 5 pieces of the product, and the stock fake reports 3 in
        // stock.
        var saved = new TransactionEntryDto { Items = [new TransactionItemDto { ProductId = product, Amount = 5, Product = new WarehouseProductDto { Id = product } }] };
        var service = Fake.Of<IMaintainWarehouseService>(
            ("GetWarehouseProductDetail", _ => new OperationResultDto<InventoryItemDto>(new InventoryItemDto { Amount = 3 })),
            ("GetTransaction", _ => saved));
        var validator = new ProductStockLimitValidator { MaintainWarehouseService = service };
        TransactionEntryDto Trn(Guid id, decimal amount) => new() { Id = id, Operation = StockOut, Items = [Item(product, amount)] };

        // A new movement, with an empty id, may take at most the 3 in stock.
        Assert.True(Valid(validator, Trn(Guid.Empty, 3)));
        Assert.False(Valid(validator, Trn(Guid.Empty, 4)));
        // For the saved movement, what it already took counts back: 3 + 5 = 8 is allowed, and 9 is
        // not.
        Assert.True(Valid(validator, Trn(trnId, 8)));
        Assert.False(Valid(validator, Trn(trnId, 9)));
    }

    [Fact]
    public void A_recipients_item_is_trimmed_to_what_every_earlier_line_of_the_product_left_of_the_yearly_cap()
    {
        var product = Guid.NewGuid();
        WarehouseTransactionItem Line(decimal? amount) => new() { Product = new Dalnetix.Common.Domain.Product { Id = product }, Amount = amount };
        // Earlier lines of the product total 3 + 4 = 7, with the null amount counted as nothing.
        // That leaves 3 of the yearly 10.
        var year = new List<WarehouseTransaction> { new() { Items = [Line(3), Line(4), Line(null)] } };
        var validator = new WarehouseItemSelectionValidator
        {
            SettingsProvider = new WarehouseSettingsProvider { Cache = new DictCache(), ModuleSettingDao = Stored("<settings><max-product-per-year>10</max-product-per-year></settings>") },
            WarehouseTransactionDao = Fake.Of<IWarehouseTransactionDao>(("SearchWithPaging", _ => new PagedDataDto<WarehouseTransaction>(year, year.Count)))
        };
        var item = new TransactionItemWithTargetDto { TransferDate = DateTime.Today, Item = new InventoryItemDto { Amount = 5, Product = new WarehouseProductDto { Id = product } } };

        Assert.True(Valid(validator, item));
        // The item asked 5, is cut to the remaining 3, and still validates.
        Assert.Equal(3, item.Item.Amount);
    }

    [Fact]
    public void A_recipient_gets_at_most_the_monthly_pieces_of_its_profile_tier()
    {
        var person = Guid.NewGuid();
        var settings = new ItemsLimitsByTiersValidatorSettingsProvider
        {
            Cache = new DictCache(),
            ModuleSettingDao = Stored($"""
                <settings><person-profile-id>{Guid.NewGuid()}</person-profile-id>
                  <person-limits><limit profile-value="A" max-amount="10" /><limit profile-value="B" max-amount="4" /></person-limits>
                </settings>
                """)
        };
        // Both limit rows are expected to parse.
        Assert.Equal(2, settings.Settings.PersonLimits.Count);
        // The lowercase stock_out line must be counted, since Send(5) fails under a cap of 10. The
        // stock-in line of 50 is left out, or Send(4) would fail.
        var month = new List<WarehouseTransaction>
        {
            new() { Operation = new WarehouseOperation { Code = "stock_out" }, Items = [new WarehouseTransactionItem { Amount = 6 }] },
            new() { Operation = new WarehouseOperation { Code = "STOCK_IN" }, Items = [new WarehouseTransactionItem { Amount = 50 }] },
        };
        // The profile fake reads this variable on each call, so changing it later changes the
        // tier.
        var tier = "A";
        var validator = new ItemsLimitsByTiersValidator
        {
            SettingsProvider = settings,
            WarehouseTransactionDao = Fake.Of<IWarehouseTransactionDao>(("SearchWithPaging", _ => new PagedDataDto<WarehouseTransaction>(month, month.Count))),
            MaintainDynamicValuesService = Fake.Of<IMaintainDynamicValuesService>(("GetValue", _ => new List<DFItemValueDto> { new() { Values = [tier] } }))
        };
        bool Send(decimal amount, IDictionary<string, object> param = null) => validator.Validate(new TransactionEntryDto
        {
            Type = TransactionType.ToPerson, CreateDate = DateTime.Today, Targets = [new NamedObjectWithExtIdDto { Id = person }], Items = [Item(Guid.NewGuid(), amount)]
        }, param, new ValidationErrors());

        // Tier A allows 10 and 6 are already used, so 4 passes and 5 fails.
        Assert.True(Send(4));
        Assert.False(Send(5));
        // With NEXT_STATE in the parameters, the same 5 passes.
        Assert.True(Send(5, new Dictionary<string, object> { ["NEXT_STATE"] = true }));
        tier = "B";
        // Tier B allows 4, but 6 are already used, so even 0 fails.
        Assert.False(Send(0));
    }

    [Fact]
    public void Closing_the_day_moves_the_open_movements_on_except_transfers_and_stops_at_the_first_failure()
    {
        var ok = new TransactionEntryDto { Id = Guid.NewGuid(), Operation = StockOut };
        var transfer = new TransactionEntryDto { Id = Guid.NewGuid(), Operation = Transfer };
        var bad = new TransactionEntryDto { Id = Guid.NewGuid(), Operation = StockIn };
        TransactionSearchFilterDto filter = null;
        var service = Fake.Of<IMaintainWarehouseService>(
            ("GetCurrentWarehouse", _ => new WarehouseDto { Id = Guid.NewGuid() }),
            ("SearchTransaction", a => { filter = (TransactionSearchFilterDto)a[0]; return new PagedDataDto<TransactionEntryDto>([transfer, ok, bad], 3); }),
            ("NextState", a => (Guid)a[0] == bad.Id ? new OperationResultDto<TransactionEntryDto>("no stock") : new OperationResultDto<TransactionEntryDto>(ok)));
        var action = new CloseTrnsAction { MaintainWarehouseService = service, SecurityService = Fake.Of<ISecurityService>(("IsUserInRole", _ => true)) };
        var day = new CloseDayContextDto { CurrentDate = DateTime.Today };

        // The day context is passed by reference, and the result is read back from it afterwards.
        Assert.False(action.Process(ref day));
        // Only movements in New or WaitingForConfirmation are searched.
        Assert.Equal([TransactionStatus.New, TransactionStatus.WaitingForConfirmation], filter.Status);
        // NextState is called for ok and then bad, and never for the transfer.
        Assert.Equal([ok.Id, bad.Id], Fake.Get(service).Calls.Where(c => c.Name == "NextState").Select(c => (Guid)c.Args[0]));
        // The failure of bad sets the day's result to Fail and carries its message as the only
        // error.
        Assert.Equal((OperationResultDto.OpResult.Fail, "no stock"), (day.OpResult, day.ErrorMessages.Single()));
    }
}

public class StockImportTests
{
    [Fact]
    public void Stock_in_rows_are_resolved_against_the_catalog_and_invalid_rows_stop_the_import()
    {
        // BASIC_PRODUCT is the only product type registered.
        TestLocator.Register(new Dalnetix.Product.Service.Contract.ET.ProductTypes { Cache = new DictCache(), DataAdapter = new ListAdapter<DramerexTypeDto>(new DramerexTypeDto { Id = Guid.NewGuid(), Key = "BASIC_PRODUCT", Name = "Basic" }) });
        var aspirin = new Dalnetix.Common.Domain.Product { Id = Guid.NewGuid(), Name = "Aspirin" };
        var service = new MaintainWarehouseService(null)
        {
            ProductDao = Fake.Of<Dalnetix.Common.Dao.Contract.IProductDao>(("GetActive", _ => new List<Dalnetix.Common.Domain.Product> { aspirin, new() { Name = "Other" } }.AsQueryable())),
            BrandDao = Fake.Of<Dalnetix.Common.Dao.Contract.IBrandDao>(("GetActive", _ => new List<Brand> { new() { Name = "Bayer" } }.AsQueryable()))
        };
        ProductImportRowDto Row(string product, string brand, decimal amount, string type = null) => new() { ProductName = product, Brand = brand, Amount = amount, ProductType = type };
        // The rows cover four cases. A padded name matches Aspirin. An amount of 0 is an invalid
        // quantity. A new product has no brand. A new product names an unregistered type.
        var rows = new List<ProductImportRowDto> { Row(" Aspirin ", "Bayer", 5), Row("Aspirin", "Bayer", 0), Row("New one", null, 1), Row("New one", "Acme", 1, "Liquid") };

        var res = service.ImportStockItems(Guid.NewGuid(), rows, false);

        Assert.Equal(OperationResultDto.OpResult.Fail, res.Result);
        Assert.Equal("Some rows of the file are invalid.", res.ErrorMessages.Single());
        // Each row keeps its own message, and the padded row is accepted without one.
        Assert.Equal([null, "Invalid quantity.", "The brand is missing.", "The product type Liquid was not found."], rows.Select(r => r.ErrorMessage));
        // A file whose only row is invalid reports that it holds no valid rows.
        Assert.Equal("The file holds no valid rows.", service.ImportStockItems(Guid.NewGuid(), [Row("Aspirin", null, 0)], true).ErrorMessages.Single());
    }

    [Fact]
    public void A_stock_in_transaction_is_saved_with_its_warehouse_as_the_target_so_it_reads_back_as_a_stock_in()
    {
        var warehouse = new Dalnetix.Warehouse.Dao.Contract.Domain.Warehouse { Id = Guid.NewGuid(), User = new Dalnetix.Common.Domain.User { Id = Guid.NewGuid() } };
        var targets = Fake.Of<Dalnetix.Core.Dao.IDao<WarehouseTransactionTarget>>();
        var service = new MaintainWarehouseService(null)
        {
            WarehouseDao = Fake.Of<IWarehouseDao>(("Find", _ => warehouse)),
            CalendarService = Fake.Of<Dalnetix.ActivityCR.Service.Contract.ICalendarService>(("GetFirstOpenDay", _ => new DaySummaryDto { Day = DateTime.Today })),
            SecurityService = Fake.Of<ISecurityService>(),
            Numbering = Fake.Of<ITransactionNumbering>(),
            WarehouseTransactionDao = Fake.Of<IWarehouseTransactionDao>(),
            WarehouseTransactionTargetDao = targets
        };
        // CreateTransferTransaction is not public, so it is fetched with non-public instance
        // flags.
        var create = typeof(MaintainWarehouseService).GetMethod("CreateTransferTransaction", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!;

        // The source and target are the same warehouse, and the type and status are StockIn and
        // Finished.
        create.Invoke(service, [warehouse.Id, warehouse.Id, new OperationTypeDto { Id = Guid.NewGuid() }, new List<TransactionItemDto>(), DateTime.Today, null, Guid.NewGuid(), TransactionType.StockIn, TransactionStatus.Finished]);

        // The saved target must point to the loaded warehouse entity itself.
        Assert.Same(warehouse, ((WarehouseTransactionTarget)Fake.Get(targets).Calls.Single(c => c.Name == "Save").Args[0]).Warehouse);
    }
}
