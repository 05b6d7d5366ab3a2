/*
 * Tests SpringCalculation, which evaluates assignment expressions against an object, and
 * RowCalculation's null skipping and Id-based equality.
 */
using Dalnetix.Core.Calculation;

namespace Dalnetix.Tests.CoreCalculation;

public class CalculationTests
{
    public class Line
    {
        public decimal Price { get; set; }
        public int Qty { get; set; }
        public decimal Total { get; set; }
        public decimal Net { get; set; }
    }

    private class CountingRow : RowCalculation
    {
        public int Calls;
        public override void EvalRow(object item) => Calls++;
    }

    [Fact]
    public void SpringCalculation_runs_its_expressions_in_order_on_the_object()
    {
        // The second expression reads Total, so order matters: 2.5 × 4 = 10, then 10 − 1 = 9.
        var calc = new SpringCalculation { Expressions = ["Total = Price * Qty", "Net = Total - 1"] };
        calc.Initilize();
        var line = new Line { Price = 2.5m, Qty = 4 };

        calc.Eval(line);

        Assert.True(calc.IsInitialized);
        Assert.Equal(10m, line.Total);
        Assert.Equal(9m, line.Net);
        // Initilize with no expressions throws.
        Assert.Throws<ArgumentNullException>(() => new SpringCalculation().Initilize());
    }

    [Fact]
    public void Row_calculation_skips_null_and_calculations_equal_by_id()
    {
        var row = new CountingRow { Id = "A" };
        row.Eval(null);
        row.Eval(new Line());

        // Eval(null) never reaches EvalRow, so only one call is counted.
        Assert.Equal(1, row.Calls);
        // Equality compares Id alone, across different calculation types.
        Assert.Equal(row, (ICalculation)new SpringCalculation { Id = "A" });
        Assert.NotEqual(row, (ICalculation)new SpringCalculation { Id = "B" });
    }
}
