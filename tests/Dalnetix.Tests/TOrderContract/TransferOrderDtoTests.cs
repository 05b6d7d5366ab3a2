/*
 * Checks two rules of TransferOrderDto: DateCombined borrows the time of day from AddDate only
 * when both fall on the same day and Date has no time of its own, and Eq compares header and items
 * while ignoring the order of the items.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.Tests.TOrderContract;

public class TransferOrderDtoTests
{
    /// <summary>
    /// Static, so every order built in a test refers to the same two product ids.
    /// </summary>
    private static readonly Guid ProductA = Guid.NewGuid(), ProductB = Guid.NewGuid();

    private static TransferOrderItemDto Item(Guid product, decimal amount) =>
        new() { Product = new Dalnetix.Product.Service.Contract.Dto.ProductDto { Id = product }, Amount = amount, Price = 10m };

    /// <summary>
    /// Each call draws a new InstitutionId, so two orders built here still differ in it; Eq holding
    /// for them rests on their Institution objects sharing one Id.
    /// </summary>
    private static TransferOrderDto Order(params TransferOrderItemDto[] items) => new()
    {
        TemplateId = Guid.Empty,
        Date = new DateTime(2025, 3, 2),
        InstitutionId = Guid.NewGuid(),
        DistribInstCode = "D1",
        Items = items.ToList(),
    };

    [Fact]
    public void Combined_date_takes_the_time_of_day_from_the_add_date_of_the_same_day()
    {
        var order = new TransferOrderDto { Date = new DateTime(2025, 3, 2), AddDate = new DateTime(2025, 3, 2, 14, 30, 10) };
        Assert.Equal(new DateTime(2025, 3, 2, 14, 30, 10), order.DateCombined);

        order.AddDate = new DateTime(2025, 3, 1, 14, 30, 10);
        // With AddDate a day earlier no time is borrowed, and Date comes back as it is.
        Assert.Equal(new DateTime(2025, 3, 2), order.DateCombined);

        order.Date = new DateTime(2025, 3, 2, 8, 0, 0);
        order.AddDate = new DateTime(2025, 3, 2, 14, 30, 10);
        Assert.Equal(new DateTime(2025, 3, 2, 8, 0, 0), order.DateCombined);
    }

    [Fact]
    public void Orders_are_equal_when_header_and_items_match_in_any_order()
    {
        var a = Order(Item(ProductA, 1), Item(ProductB, 2));
        var b = Order(Item(ProductB, 2), Item(ProductA, 1));
        b.Institution = new InstitutionDto { Id = Guid.NewGuid() };
        a.Institution = new InstitutionDto { Id = b.Institution.Id };
        Assert.True(a.Eq(b));

        // Changing one amount, dropping an item or having no items at all each makes Eq false.
        b.Items[0].Amount = 3;
        Assert.False(a.Eq(b));
        Assert.False(a.Eq(Order(Item(ProductA, 1))));
        Assert.False(a.Eq(new TransferOrderDto { Date = a.Date, InstitutionId = a.InstitutionId, DistribInstCode = "D1" }));
    }
}
