/*
 * Checks the Eq comparison of direct-sales transaction items, built by Item with the Scanned entry
 * type: two items differ when their product code, amount, entry type or list of attachment names
 * differs.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.DirectSales.Contract.Dto;

namespace Dalnetix.Tests.DirectSalesContract;

public class DSTransactionItemDtoTests
{
    private static DSTransactionItemDto Item(string code, decimal? amount, params string[] attachments) => new()
    {
        RawProductCode = code,
        Amount = amount,
        EntryType = EntryTypes.Scanned,
        Attachments = attachments.Select(n => new AttachmentDto { Name = n }).ToList(),
    };

    [Fact]
    public void Items_are_equal_on_code_amount_entry_type_and_attachment_names()
    {
        // Both directions are tested, so an extra attachment on either side must break equality.
        Assert.False(Item("8594", 2m, "a.jpg").Eq(Item("8594", 2m, "a.jpg", "b.jpg")));
        Assert.False(Item("8594", 2m, "a.jpg", "b.jpg").Eq(Item("8594", 2m, "a.jpg")));
        Assert.False(Item("8594", 2m).Eq(Item("8595", 2m)));
        // A null amount is not equal to 2.
        Assert.False(Item("8594", 2m).Eq(Item("8594", null)));

        var manual = Item("8594", 2m);
        manual.EntryType = EntryTypes.Manual;
        Assert.False(Item("8594", 2m).Eq(manual));
    }
}
