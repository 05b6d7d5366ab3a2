/*
 * Lets a list of key-value pairs be filled with Add(key, value), including from collection
 * initializers.
 */
using System.Collections.Generic;

namespace Dalnetix.Core;

public static class KeyValuePairExt
{
	public static void Add<TKey, TValue>(this List<KeyValuePair<TKey, TValue>> list, TKey key, TValue value)
	{
		list.Add(new KeyValuePair<TKey, TValue>(key, value));
	}
}
