/*
 * Checks WarehouseProductKeyDto as a hash-set key: equal only with the same product id and the
 * same non-empty key, never equal to another type, and an empty key not equal even to itself.
 */
using Dalnetix.Warehouse.Service.Contract.Dto;

namespace Dalnetix.Tests.WarehouseContract;

public class WarehouseProductKeyDtoTests
{
    [Fact]
    public void Keys_match_on_product_and_non_empty_key()
    {
        var id = Guid.NewGuid();
        var set = new HashSet<WarehouseProductKeyDto> { new(id, "B1|2025-01-01|10") };

        Assert.Contains(new WarehouseProductKeyDto(id, "B1|2025-01-01|10"), set);
        Assert.DoesNotContain(new WarehouseProductKeyDto(id, "B2"), set);
        Assert.DoesNotContain(new WarehouseProductKeyDto(Guid.NewGuid(), "B1|2025-01-01|10"), set);

        var empty = new WarehouseProductKeyDto(id, "");
        Assert.False(empty.Equals(empty));
        Assert.False(new WarehouseProductKeyDto(id, "B1").Equals("B1"));
    }
}
