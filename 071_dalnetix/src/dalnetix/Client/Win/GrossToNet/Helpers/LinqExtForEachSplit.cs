/*
 * LINQ-style helpers over any sequence. Split cuts it into fixed-size chunks, ForEach runs an
 * action on each item, and GroupAdjacentValues slides a three-item window. Split and
 * GroupAdjacentValues yield lazily, while ForEach enumerates at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Client.Win.GrossToNet.Helpers
{
    public static class LinqExtForEachSplit
    {
        public static IEnumerable<IEnumerable<T>> Split<T>(this IEnumerable<T> array, int size)
        {
            // Float division rounds the chunk count up: 7 items with size 3 give 2.33, so i runs
            // 0, 1, 2 and yields chunks of 3, 3 and 1.
            for (var i = 0; i < (float)array.Count() / size; i++)
            {

                yield return array.Skip(i * size).Take(size);
            }
        }

        public static void ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
        {
            foreach (T item in enumeration)
            {
                action(item);
            }
        }

        public static IEnumerable<Tuple<T, T, T>> GroupAdjacentValues<T>(this IEnumerable<T> source)
        {
            var i = 0;
            var prev = default(T);
            var current = default(T);
            foreach (var next in source)
            {
                // The first two items only fill the window, so a, b, c, d yields (a,b,c) then
                // (b,c,d), and fewer than three items yield nothing.
                if (i >= 2)
                {
                    yield return Tuple.Create(prev, current, next);
                }
                prev = current;
                current = next;
                i++;
            }
        }
    }
}
