/*
 * Covers order rules from the transfer-order common library. The modulo calculator trims amounts
 * to product multiples by validity date and document type. A combined calculator runs its list in
 * turn and merges exported settings. Three validators check template validity, past dates and a
 * third discount. All orders share one fixed date, which falls inside only the second modulo
 * entry's validity.
 */
using Dalnetix.ModuleSettings;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Tests.Fakes;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TransferOrder.Common;
using Dalnetix.TransferOrder.Common.Validators;

namespace Dalnetix.Tests.TransferOrderCommon;

public class OrderRulesTests
{
    private static readonly Guid Product = Guid.NewGuid();

    private static TransferOrderDto Order(string fsmKey, params TransferOrderItemDto[] items) =>
        new() { Date = new DateTime(2024, 6, 1), Items = [.. items], Template = new TransferOrderTemplateDto { FSMTypeKey = fsmKey } };

    private static TransferOrderItemDto Item(decimal amount, int? pieces2 = null) =>
        new() { Product = new ProductDto { Id = Product }, Amount = amount, Pieces2 = pieces2 };

    [Fact]
    public void Amounts_are_cut_down_to_whole_multiples_of_the_valid_modulo()
    {
        // Only ORDER and PIECES are subject to modulo, and for PIECES the cut falls on Pieces2
        // instead of Amount.
        var calc = new OpeCZCalculator
        {
            ModuloFSMTypes = ["ORDER", "PIECES"],
            ModuloAffectingPieces2FSMTypes = ["PIECES"],
            ModuloSettingsProvider = Fake.Of<ISettingsProvider<ModuloAmountSettings>>(("get_Settings", _ => new ModuloAmountSettings
            {
                ModuloList =
                [
                    new() { ProductId = Product, Modulo = 6, ValidTo = new DateTime(2024, 1, 1) },
                    new() { ProductId = Product, Modulo = 10, ValidFrom = new DateTime(2024, 1, 2) }
                ]
            }))
        };

        // The entry with modulo 6 expired before the order date, so 10 applies and 27 becomes 20.
        Assert.Equal(20m, calc.Calculate(Order("ORDER", Item(27))).Items[0].Amount);
        var pieces = calc.Calculate(Order("PIECES", Item(27, 35))).Items[0];
        // For PIECES, Amount 27 is left alone while Pieces2 35 drops to 30.
        Assert.Equal((27m, 30), (pieces.Amount, pieces.Pieces2));
        // A type outside the list is left as it was.
        Assert.Equal(27m, calc.Calculate(Order("OTHER", Item(27))).Items[0].Amount);
    }

    [Fact]
    public void Combined_calculators_run_in_turn_and_merge_two_exported_settings()
    {
        var first = new OpeCZCalculator { ModuloFSMTypes = [] };
        var combined = new CombinedCalculatorUnderTest([first, new BaseCalculator()]);
        var order = Order("ORDER", Item(1));

        // Calculate returns the same order instance it was given.
        Assert.Same(order, combined.Calculate(order));
        // Merge joins both objects' properties into a dictionary, with the second winning a shared
        // name: A = 1 from the first, B = 3 from the second. With a null first object it returns
        // the second one as is.
        var merged = (IDictionary<string, object>)combined.Merge(new { A = 1, B = 2 }, new { B = 3 });
        Assert.Equal((1, 3), ((int)merged["A"], (int)merged["B"]));
        Assert.Equal("x", combined.Merge(null, "x"));
    }

    private sealed class CombinedCalculatorUnderTest : CombinedCalculator
    {
        /// <summary>
        /// Supplies the calculator list through the constructor.
        /// </summary>
        public CombinedCalculatorUnderTest(List<ICalculator> calculators) => Calculators = calculators;
    }

    [Fact]
    public void Date_and_discount_validators_check_the_order_day_the_template_end_and_third_discounts()
    {
        var order = Order("ORDER", Item(1));
        // A template ending on the order day is still valid; one ending the day before is not.
        order.Template.ValidTo = order.Date;
        Assert.True(new TemplateValidityValidator().Validate(order, null));
        order.Template.ValidTo = order.Date.AddDays(-1);
        Assert.False(new TemplateValidityValidator().Validate(order, null));

        // Yesterday fails, and an hour from now passes.
        Assert.False(new OrderNotInThePastValidator().Validate(new TransferOrderDto { Date = DateTime.Today.AddDays(-1) }, null));
        Assert.True(new OrderNotInThePastValidator().Validate(new TransferOrderDto { Date = DateTime.Today.AddHours(1) }, null));

        // An item with Discount3 set to 5 fails the check; an order without one passes.
        order.Items[0].Discount3 = 5;
        Assert.False(new NoDiscount3Validator().Validate(order, null));
        Assert.True(new NoDiscount3Validator().Validate(Order("ORDER", Item(1)), null));
    }
}
