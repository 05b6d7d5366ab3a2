/*
 * Runs StockValidator over a template instance built from order lines with ordered value, stock
 * and minimal stock, and reads messages from the validationSummary key. The validator reports a
 * line whose order would leave stock below its minimum, passes orders not marked as stock-checked,
 * and fails a line with no stock data with an offline message.
 */
using Spring.Validation;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.TransferOrder.Validation;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.TransferOrder;

namespace Dalnetix.Tests.TransferOrderObjects;

public class StockValidatorTests
{
    private static TOValueVO Line(string product, int ordered, int? stock, int? minimal) =>
        new TOValueVO { Product = new ProductVO { ProductName = product }, Value = ordered, Stock = stock, MinimalStock = minimal };

    private static (bool valid, IList<ErrorMessage> errors) Check(bool stockChecked, params TOValueVO[] lines)
    {
        var order = new TOtemplateInstanceBO(new TOtemplateInstanceVO { StockChecked = stockChecked }) { TOvaluesProducts = lines.ToList() };
        var errors = new ValidationErrors();
        bool valid = new StockValidator().Validate(order, new Dictionary<string, object>(), errors);
        return (valid, errors.GetErrors("validationSummary"));
    }

    [Fact]
    public void Order_may_not_take_stock_below_its_minimum()
    {
        // Aspirin leaves 10 - 8 = 2, below 5, and is reported, while Ibalgin leaves 7. The single
        // error's id ends with the product name.
        var (valid, errors) = Check(true, Line("Aspirin", 8, 10, 5), Line("Ibalgin", 3, 10, 5));

        Assert.False(valid);
        Assert.Single(errors);
        Assert.EndsWith("Aspirin", errors[0].Id);
    }

    [Fact]
    public void Unchecked_orders_pass_and_orders_without_stock_data_are_held_offline()
    {
        Assert.True(Check(false, Line("Aspirin", 8, 10, 5)).valid);
        // 10 - 5 = 5 equals the minimum, which is allowed.
        Assert.True(Check(true, Line("Aspirin", 5, 10, 5)).valid);

        var (valid, errors) = Check(true, Line("Aspirin", 8, null, null));
        Assert.False(valid);
        Assert.Contains("sin conexión", errors[0].Id);
    }
}
