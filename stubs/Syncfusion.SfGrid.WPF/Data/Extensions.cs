// Stand-in for Syncfusion.Data.Extensions (Syncfusion.Data.WPF): the enumerable helper the client calls.
using System;
using System.Collections.Generic;

namespace Syncfusion.Data.Extensions;

public static class EnumerableExtensions
{
    /// <summary>Runs the action on every item, in order, at once.</summary>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
        {
            action(item);
        }
    }
}
