/*
 * Tests for the transfer-order calculator and its validators. Two private rules make the
 * calculator's run order visible: one doubles every item amount and the other sums the amounts
 * into the total. The other tests check the global discount by brutto levels, the maximum-discount
 * check, the item-amount validator and the import calculator. The import calculator is not public,
 * so it is created and wired through reflection.
 */
using System.Reflection;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Tests.Fakes;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TransferOrder.Common;
using Dalnetix.TransferOrder.Common.Validators;

namespace Dalnetix.Tests.TransferOrderCommon;

public class CalculationRulesTests
{
    private sealed class DoubleAmount : RowCalculation
    {
        /// <summary>
        /// This rule doubles the amount of each item.
        /// </summary>
        public override void EvalRow(TransferOrderItemDto item) => item.Amount *= 2;
    }

    private sealed class SumAmounts : SummaryCalculation
    {
        /// <summary>
        /// This rule writes the sum of all item amounts into TotalPrice.
        /// </summary>
        public override void EvalOrder(TransferOrderDto order) => order.TotalPrice = order.Items.Sum(i => i.Amount);
    }

    private static TransferOrderItemDto Item(decimal amount, decimal unitPrice = 0m, Guid? product = null) =>
        new() { Product = new ProductDto { Id = product ?? Guid.NewGuid() }, Amount = amount, UnitPrice = unitPrice };

    [Fact]
    public void Row_rules_run_on_every_item_before_the_summary_rules()
    {
        var calc = new BaseCalculator();
        // The summary rule is listed first on purpose. A total of 8 shows that the row rule still
        // ran first: the amounts 1 and 3 double to 2 and 6, which sum to 8. Running the summary
        // first would give 4.
        calc.Calculations = [new SumAmounts { Id = "sum" }, new DoubleAmount { Id = "double" }];
        var order = new TransferOrderDto { Items = [Item(1), Item(3)] };

        calc.Calculate(order);

        Assert.Equal(8m, order.TotalPrice);
        // A rule is removed by its Id, and the rules that remain keep their order.
        calc.RemoveCalculation("double");
        Assert.Equal(["sum"], calc.Calculations.Select(c => c.Id));
    }

    [Fact]
    public void Global_discount_takes_the_highest_reached_level_and_caps_the_applied_discount()
    {
        var template = Guid.NewGuid();
        DiscountByBruttoLevel Level(decimal from, decimal discount) => new() { LevelFrom = from, Discount = discount, TemplateId = template };
        // Taking the brutto as amount times unit price, this order totals 3×200 + 1×100 = 700.
        // That reaches the 500 level but not the 1000 level, so the reached level is 5. The
        // applied discount of 8 is cut down to 5.
        var levels = new List<DiscountByBruttoLevel> { Level(0, 1), Level(500, 5), Level(1000, 10) };
        var order = new TransferOrderDto { TemplateId = template, Template = new TransferOrderTemplateDto(), Items = [Item(3, 200m), Item(1, 100m)], AppliedDiscount = 8 };

        GlobalDiscountCalculationHelper.CalculateGlobalDiscount(order, levels);

        Assert.Equal((5m, 5m, 5m), (order.MaximalDiscount, order.AppliedDiscount, order.Items[0].DiscountNoleg));

        var small = new TransferOrderDto { TemplateId = template, Template = new TransferOrderTemplateDto(), Items = [Item(1, 10m)] };
        GlobalDiscountCalculationHelper.CalculateGlobalDiscount(small, [Level(500, 5)]);
        // The small order totals 1×10 = 10, which is below the only level at 500, so both the
        // percentage and the item discount stay 0.
        Assert.Equal((0m, 0m), (small.SummaryTotalDiscountPercentage, small.Items[0].DiscountNoleg));
    }

    [Fact]
    public void Max_discount_fails_only_when_both_the_discount_and_the_sales_discount_exceed_their_limits()
    {
        var product = Guid.NewGuid();
        // The template holds a limit item for the same product, with MaxDiscount 10 and
        // MaxDiscountBySalesDiscount 20.
        TransferOrderDto Order(decimal noleg, decimal discount)
        {
            var item = Item(1, product: product);
            item.DiscountNoleg = noleg;
            item.Discount = discount;
            var limit = Item(0, product: product);
            limit.MaxDiscount = 10;
            limit.MaxDiscountBySalesDiscount = 20;
            return new TransferOrderDto { Items = [item], Template = new TransferOrderTemplateDto { Items = [limit] } };
        }
        var validator = new MaxDiscountValidator();

        // A discount of 15 is over 10, but a sales discount of 5 is within 20, so the order
        // passes.
        Assert.True(validator.Validate(Order(15, 5), null));
        // A discount of 15 is over 10 and a sales discount of 25 is over 20, so the order fails.
        Assert.False(validator.Validate(Order(15, 25), null));
        // An order with no items fails.
        Assert.False(validator.Validate(new TransferOrderDto { Items = [] }, null));
    }

    [Fact]
    public void Item_amount_needs_a_paid_item_and_drops_the_others()
    {
        var fsm = Guid.NewGuid();
        TransferOrderDto Order(params TransferOrderItemDto[] items) =>
            new() { Items = [.. items], Template = new TransferOrderTemplateDto { FSMType = new FSMConfigDto { Id = fsm } } };
        var freeOnly = Item(0);
        freeOnly.FreePieces = 2;

        // The paid item passes. The free-only item and the zero item are dropped when
        // CheckFreePieces is off, so one item remains.
        var order = Order(Item(2), freeOnly, Item(0));
        Assert.True(new OrderItemAmountValidator().Validate(order, null));
        Assert.Single(order.Items);

        var kept = Order(Item(2), freeOnly);
        // With CheckFreePieces on, an item with free pieces is kept alongside the paid one.
        Assert.True(new OrderItemAmountValidator { CheckFreePieces = true }.Validate(kept, null));
        Assert.Equal(2, kept.Items.Count);

        // An order with only a free-only item has no paid item, so it fails.
        Assert.False(new OrderItemAmountValidator { CheckFreePieces = true }.Validate(Order(freeOnly), null));
        // An order whose template FSM type is in SkipForFSMTypes passes without the check.
        Assert.True(new OrderItemAmountValidator { SkipForFSMTypes = [fsm] }.Validate(Order(freeOnly), null));
    }

    [Fact]
    public void Import_limits_stack_once_on_an_item_without_a_default_discount_however_often_it_is_calculated()
    {
        var item = Item(2, 10m);
        item.Product.ProductType = new DramerexTypeDto { Key = "DRUG" };
        // The limit covers yesterday to tomorrow, applies to auto transfer only, and caps this
        // product at 5.
        var limit = new ZalrolinES_MaximalDiscount
        {
            IsForAutoTransferOnly = true, TOTemplates = [], Distributors = [], MinimalPiecesByProduct = [],
            PeriodValidFrom = DateTime.Today.AddDays(-1), PeriodValidTo = DateTime.Today.AddDays(1), ProductId = item.Product.Id, MaxDiscount = 5
        };
        var type = typeof(BaseCalculator).Assembly.GetType("Dalnetix.TransferOrder.Common.ZalrolinESImportCalculator");
        // The true argument allows a non-public constructor.
        var calc = (BaseCalculator)Activator.CreateInstance(type, true);
        type.GetProperty("SettingsProvider").SetValue(calc, Fake.Of<ISettingsProvider<ZalrolinES_MaximalDiscountSettings>>(("get_Settings", _ => new ZalrolinES_MaximalDiscountSettings { Limits = [limit] })));
        type.GetProperty("WinSettingsProvider").SetValue(calc, Fake.Of<ISettingsProvider<WinTOModuleSettingDto>>(("get_Settings", _ => new WinTOModuleSettingDto { UseDefaultDiscountAsMaxForFSMTypes = [], DefaultItemDiscountForProductType = [] })));
        // This property is not public, so it is set through non-public binding flags.
        type.GetProperty("FidelityDiscountModifyingTemplates", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(calc, new List<Guid>());
        var order = new TransferOrderDto { Date = DateTime.Today, Template = new TransferOrderTemplateDto(), Items = [item] };

        calc.Calculate(order);
        // The second run must not add the limit again: the discount stays 5, not 10.
        calc.Calculate(order);

        Assert.Equal(5m, item.Discount);
    }
}
