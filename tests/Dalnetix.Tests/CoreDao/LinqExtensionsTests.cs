/*
 * Tests the LINQ extensions: sorting by a dotted property path on lists and queries, zero-based
 * paging, and date-range filters where a null bound is open and touching ends count as overlap.
 */
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.Tests.CoreDao;

public class LinqExtensionsTests
{
    private record Customer(string Name);
    private record Order(int No, Customer Customer, DateTime? From = null, DateTime? To = null);
    private class Contract : BaseObject;

    private static readonly List<Order> Orders = [new(1, new("Beta")), new(2, new("Alfa")), new(3, new("Gama"))];

    [Fact]
    public void Sort_follows_a_dotted_path_in_both_directions_on_lists_and_queries()
    {
        // By customer name Alfa, Beta, Gama the orders come out 2, 1, 3.
        Assert.Equal([2, 1, 3], Orders.Sort("Customer.Name", SortDirection.Ascending).Select(o => o.No));
        Assert.Equal([3, 1, 2], Orders.AsQueryable().Sort("Customer.Name", SortDirection.Descending).Select(o => o.No));
        // An empty path leaves the order unchanged, even when descending.
        Assert.Equal([1, 2, 3], Orders.Sort("", SortDirection.Descending).Select(o => o.No));
        // An unknown property on the path throws.
        Assert.Throws<ArgumentException>(() => Orders.Sort("Customer.Code", SortDirection.Ascending));
    }

    [Fact]
    public void GetPage_is_zero_based()
    {
        // Page index 20 with size 2 skips 40 items and takes 2, giving 41 and 42.
        Assert.Equal([41, 42], Enumerable.Range(1, 100).AsQueryable().GetPage(20, 2).ToList());
    }

    [Fact]
    public void Date_ranges_intersect_with_touching_ends_and_open_bounds()
    {
        var d = new DateTime(2024, 5, 10);
        List<Order> list = [new(1, null, d.AddDays(-5), d), new(2, null, d.AddDays(1), null), new(3, null, d.AddDays(-9), d.AddDays(-1))];
        // The query runs from d to d+3: order 1 ends on d and touches it, order 2 starts at d+1
        // with no end, order 3 ends at d−1 and is left out.
        Assert.Equal([1, 2], list.AreDateRangesIntersecting(o => o.From, o => o.To, d, d.AddDays(3)).Select(o => o.No));
        // A start at MinValue with a null end matches all three.
        Assert.Equal(3, list.AreDateRangesIntersecting(o => o.From, o => o.To, DateTime.MinValue, null).Count());

        var contracts = new[] { new Contract { ValidFrom = d, ValidTo = d.AddDays(1) }, new Contract { ValidTo = d.AddDays(-1) } };
        // The first contract ends on d+1, touching the query start; the second ends before it.
        Assert.Single(contracts.AreDateRangesIntersecting(d.AddDays(1), null));
    }

    [Fact]
    public void IsDateValidInclusive_keeps_dates_on_the_bounds_and_drops_missing_dates()
    {
        var d = new DateTime(2024, 5, 10);
        List<Order> list = [new(1, null, d, d), new(2, null, null, d), new(3, null, d.AddDays(1), d)];
        // Order 1 has d on both bounds and stays; order 2 lacks a From and order 3 starts after d,
        // so both are dropped.
        Assert.Equal([1], list.IsDateValidInclusive(o => o.From, o => d, o => o.To).Select(o => o.No));
    }
}
