using Dalnetix.Core.Dto;
using Microsoft.SqlServer.Management.SqlParser.Metadata;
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
        Assert.Equal(["Chleba", "hrad", "cukr"], Rows.Sort("Owner.Name", SortDirection.Ascending).Select(r => r.Name));
        Assert.Equal(["cukr", "hrad", "Chleba"], Rows.Sort("Owner.Name", SortDirection.Descending).Select(r => r.Name));
        Assert.Same(Rows, Rows.Sort("", SortDirection.Ascending));
    }

    [Fact]
    public void Several_columns_sort_with_their_own_directions_and_strings_by_the_database_collation()
    {
        var czech = new CollationComparer(CollationInfo.GetCollationInfo("Czech_CI_AS"));
        var comparer = Comparer<string>.Create(czech.Compare);

        var sorted = Rows.Sort("$.Rank|desc;Name", SortDirection.Ascending, comparer).Select(r => r.Name);

        // Czech sorts "ch" after "h", and the collation ignores case
        Assert.Equal(["hrad", "Chleba", "cukr"], sorted);
        Assert.Equal("cs-CZ", czech.CultureInfo.Name);
        Assert.True(czech.CompareOptions.HasFlag(System.Globalization.CompareOptions.IgnoreCase));
        Assert.Equal(0, czech.Compare("ABC", "abc"));
    }
}
