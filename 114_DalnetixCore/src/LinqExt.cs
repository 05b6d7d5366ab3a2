using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Dalnetix.Core;

public static class LinqExt
{
	[ThreadStatic]
	private static Random _localRandom;

	/// <summary>
	/// Each thread gets its own Random, because Random is not thread-safe. The seed mixes the tick
	/// count with the thread id so that threads starting together differ.
	/// </summary>
	public static Random ThisThreadsRandom =>
		_localRandom ?? (_localRandom = new Random(Environment.TickCount * 31 + Thread.CurrentThread.ManagedThreadId));

	public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source)
	{
		// The source is enumerated once, eagerly, when iteration begins. Each call to the method
		// shuffles anew.
		var elements = source.ToArray();
		for (int i = elements.Length - 1; i >= 0; i--)
		{
			// Swap element "i" with a random earlier element it (or itself)
			int swapIndex = ThisThreadsRandom.Next(i + 1);
			// This is a Fisher–Yates shuffle that yields lazily. Stopping early saves the
			// remaining draws.
			yield return elements[swapIndex];
			// we don't actually perform the swap, we can forget about the
			// swapped element because we already returned it.
			elements[swapIndex] = elements[i];
		}
	}
}
