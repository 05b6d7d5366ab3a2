/*
 * Checks the Sort extension, which orders rows by a dotted property path such as Owner.Name, in
 * both directions.
 */
using Dalnetix.Core.Dto;
using WebClient.Mobile.Common.Helper;
using WebClient.Mobile.Helper;

namespace Dalnetix.Tests.WebClientMobile;

public class SortingTests
{
    private sealed record Owner(string Name);

    private sealed record Row(string Name, int Rank, Owner Owner);

    private static readonly Row[] Rows = [new("hrad", 2, new("b")), new("Chleba", 2, new("a")), new("cukr", 1, new("c"))];

    [Fact]
    public void Rows_sort_by_a_property_path_in_either_direction()
    {
        // Owner names a, b and c give Chleba, hrad, cukr, whatever the rows' own names are.
        Assert.Equal(["Chleba", "hrad", "cukr"], Rows.Sort("Owner.Name", SortDirection.Ascending).Select(r => r.Name));
        Assert.Equal(["cukr", "hrad", "Chleba"], Rows.Sort("Owner.Name", SortDirection.Descending).Select(r => r.Name));
        // An empty path hands back the same array instance, unsorted.
        Assert.Same(Rows, Rows.Sort("", SortDirection.Ascending));
    }
}
