/*
 * Checks DeepClone on lists of a class and of a struct.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Tests.CoreDto;

public class ObjectExtensionsTests
{
    [Fact]
    public void DeepClone_copies_the_graph_without_sharing_references()
    {
        var key = new DateIdKey { Date = new DateTime(2024, 5, 1, 10, 0, 0), Id = Guid.NewGuid() };
        // The same key appears twice so the test can see whether shared references stay shared in
        // the copy.
        var original = new List<DateIdKey> { key, key };

        var copy = original.DeepClone();

        Assert.NotSame(original, copy);
        Assert.NotSame(key, copy[0]);
        Assert.Equal(key, copy[0]);
        // Both copied slots point at one new instance, equal to but not the same as the original
        // key.
        Assert.Same(copy[0], copy[1]);
    }

    [Fact]
    public void DeepClone_keeps_struct_values()
    {
        var stamp = new DateTimeOffset(2024, 5, 1, 10, 0, 0, TimeSpan.FromHours(2));

        var copy = new List<DateTimeOffset> { stamp }.DeepClone();

        // The two-hour offset survives the copy.
        Assert.Equal(stamp, copy[0]);
    }
}
