/*
 * Builds a tree of Node<T> from a flat list in which each element names its parent's key, starting
 * from the elements whose parent key equals topMostKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalnetix.Client.Presentation.Shared;

public static class Hierarchizer
{
    public static IEnumerable<Node<T>> Hierarchize<T, TKey, TOrderKey>
    (
        this IEnumerable<T> elements,
        TKey topMostKey,
        Func<T, TKey> keySelector,
        Func<T, TKey> parentKeySelector,
        Func<T, TOrderKey> orderingKeySelector
    )
    {
        var families = elements.ToLookup(parentKeySelector);

        // Declared null first so the lambda can call itself; ToLookup gives an empty group for a
        // key with no children.
        Func<TKey, IEnumerable<Node<T>>> childrenFetcher = null;

        childrenFetcher = parentId =>
            families[parentId]
                .OrderBy(orderingKeySelector)
                .Select(x => new Node<T>(x, childrenFetcher(keySelector(x))));

        return childrenFetcher(topMostKey);
    }
}
