/*
 * Comparer that delegates equality to a supplied function but hashes with each object's own
 * GetHashCode.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Core;

public class GenericEqualityComparer<T> : EqualityComparer<T>
{
	private Func<T, T, bool> _comparerFunc;

	public GenericEqualityComparer(Func<T, T, bool> comparerFunc)
	{
		_comparerFunc = comparerFunc;
	}

	public override bool Equals(T x, T y)
	{
		// A null on either side counts as unequal, even when both are null.
		if (x == null || y == null) return false;

		return _comparerFunc.Invoke(x, y);
	}

	public override int GetHashCode(T obj)
	{
		return obj.GetHashCode();
	}
}
