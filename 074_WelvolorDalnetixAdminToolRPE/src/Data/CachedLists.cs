/*
 * Provides protected helpers for subclasses to keep nested dictionary indexes, one to three keys
 * deep, whose leaves are either single values or lists. Each Add overload walks the key path,
 * creating any missing inner dictionary or list on the way, then stores the value at the bottom.
 * Each Remove overload walks the same path, returns quietly if a level is missing, removes the
 * entry and then prunes levels left empty, so emptied containers do not linger. A null key makes
 * both kinds do nothing. The class holds no state; the index dictionaries belong to the caller.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE.Data;

public abstract class CachedLists
{
    /// <summary>
    /// Stores one value under firstKey then secondKey, creating the inner dictionary the first time
    /// firstKey is seen. For value-type keys the null checks can never match, so only reference or
    /// nullable keys are skipped.
    /// </summary>
    protected void AddMultipleValueToIndex<TFirstKey, TSecondKey, TValue>(Dictionary<TFirstKey, Dictionary<TSecondKey, TValue>> index, TFirstKey firstKey, TSecondKey secondKey, TValue value)
    {
        if (firstKey == null || secondKey == null) return;

        Dictionary<TSecondKey, TValue> list;
        if (!index.ContainsKey(firstKey))
        {
            list = new Dictionary<TSecondKey, TValue>();
            index.Add(firstKey, list);
        }
        else
        {
            list = index[firstKey];
        }

        // Dictionary.Add throws ArgumentException if secondKey already exists under firstKey, so
        // each key pair holds exactly one value here.
        list.Add(secondKey, value);
    }

    /// <summary>
    /// A missing first or second key is a no-op. Example: with {A: {x: 1}}, removing (A, x) empties
    /// the inner dictionary, so A is dropped too and the index ends empty.
    /// </summary>
    protected void RemoveMultipleValueFromIndex<TFirstKey, TSecondKey, TValue>(Dictionary<TFirstKey, Dictionary<TSecondKey, TValue>> index, TFirstKey firstKey, TSecondKey secondKey)
    {
        if (firstKey == null || secondKey == null) return;

        if (!index.ContainsKey(firstKey)) return;

        var list = index[firstKey];

        list.Remove(secondKey);

        if (list.Count == 0)
        {
            index.Remove(firstKey);
        }
    }

    /// <summary>
    /// One key leading to a list, so repeated calls with the same key collect values and equal
    /// values are kept side by side.
    /// </summary>
    protected void AddMultipleValueToIndex<TKey, TValue>(Dictionary<TKey, List<TValue>> index, TKey key, TValue value)
    {
        if (key == null) return;

        List<TValue> list;
        if (!index.ContainsKey(key))
        {
            list = new List<TValue>();
            index.Add(key, list);
        }
        else
        {
            list = index[key];
        }

        list.Add(value);
    }

    protected void RemoveMultipleValueFromIndex<TKey, TValue>(Dictionary<TKey, List<TValue>> index, TKey key, TValue value)
    {
        if (key == null) return;

        if (!index.ContainsKey(key)) return;

        var list = index[key];

        // List.Remove drops only the first equal element: with [v, v] one call leaves [v] and the
        // key stays in the index.
        list.Remove(value);

        if (list.Count == 0)
        {
            index.Remove(key);
        }
    }

    /// <summary>
    /// Three-level form of the single-value add; a third key already present under the same first
    /// and second keys makes the final Add throw.
    /// </summary>
    protected void AddMultipleValueToIndex<TFirstKey, TSecondKey, TThirdKey, TValue>(Dictionary<TFirstKey, Dictionary<TSecondKey, Dictionary<TThirdKey, TValue>>> index, TFirstKey firstKey, TSecondKey secondKey, TThirdKey thirdKey, TValue value)
    {
        if (firstKey == null || secondKey == null || thirdKey == null) return;

        Dictionary<TSecondKey, Dictionary<TThirdKey, TValue>> firstSubIndex;
        if (!index.ContainsKey(firstKey))
        {
            firstSubIndex = new Dictionary<TSecondKey, Dictionary<TThirdKey, TValue>>();
            index.Add(firstKey, firstSubIndex);
        }
        else
        {
            firstSubIndex = index[firstKey];
        }

        Dictionary<TThirdKey, TValue> secondSubIndex;
        if (!firstSubIndex.ContainsKey(secondKey))
        {
            secondSubIndex = new Dictionary<TThirdKey, TValue>();
            firstSubIndex.Add(secondKey, secondSubIndex);
        }
        else
        {
            secondSubIndex = firstSubIndex[secondKey];
        }

        secondSubIndex.Add(thirdKey, value);
    }

    /// <summary>
    /// Walks and builds the same path as the three-key add, but the indexer assignment at the end
    /// inserts or overwrites, so an existing third key has its value replaced instead of throwing.
    /// </summary>
    protected void UpdateMultipleValueInIndex<TFirstKey, TSecondKey, TThirdKey, TValue>(Dictionary<TFirstKey, Dictionary<TSecondKey, Dictionary<TThirdKey, TValue>>> index, TFirstKey firstKey, TSecondKey secondKey, TThirdKey thirdKey, TValue value)
    {
        if (firstKey == null || secondKey == null || thirdKey == null) return;

        Dictionary<TSecondKey, Dictionary<TThirdKey, TValue>> firstSubIndex;
        if (!index.ContainsKey(firstKey))
        {
            firstSubIndex = new Dictionary<TSecondKey, Dictionary<TThirdKey, TValue>>();
            index.Add(firstKey, firstSubIndex);
        }
        else
        {
            firstSubIndex = index[firstKey];
        }

        Dictionary<TThirdKey, TValue> secondSubIndex;
        if (!firstSubIndex.ContainsKey(secondKey))
        {
            secondSubIndex = new Dictionary<TThirdKey, TValue>();
            firstSubIndex.Add(secondKey, secondSubIndex);
        }
        else
        {
            secondSubIndex = firstSubIndex[secondKey];
        }

        secondSubIndex[thirdKey] = value;
    }


    /// <summary>
    /// Removes one third-level entry, then drops an emptied second level and, after that, an
    /// emptied first level.
    /// </summary>
    protected void RemoveMultipleValueFromIndex<TFirstKey, TSecondKey, TThirdKey, TValue>(Dictionary<TFirstKey, Dictionary<TSecondKey, Dictionary<TThirdKey, TValue>>> index, TFirstKey firstKey, TSecondKey secondKey, TThirdKey thirdKey)
    {
        if (firstKey == null || secondKey == null || thirdKey == null) return;

        if (!index.ContainsKey(firstKey)) return;

        var firstSubIndex = index[firstKey];

        if (!firstSubIndex.ContainsKey(secondKey)) return;

        var secondSubIndex = firstSubIndex[secondKey];

        if (secondSubIndex.ContainsKey(thirdKey)) 
        {
            secondSubIndex.Remove(thirdKey);
        }

        // we remove the secondKey from the index, because of the lenght of the list
        if (secondSubIndex.Count == 0)
        {
            firstSubIndex.Remove(secondKey);
        }

        // we remove the firstKey from the index, because of the lenght of the list
        if (firstSubIndex.Count == 0)
        {
            index.Remove(firstKey);
        }
    }

    /// <summary>
    /// Two keys leading to a list; values accumulate under each key pair, duplicates included.
    /// </summary>
    protected void AddMultipleValueToIndex<TFirstKey, TSecondKey, TValue>(Dictionary<TFirstKey, Dictionary<TSecondKey, List<TValue>>> index, TFirstKey firstKey, TSecondKey secondKey, TValue value)
    {
        if (firstKey == null || secondKey == null) return;

        Dictionary<TSecondKey, List<TValue>> firstSubIndex;
        if (!index.ContainsKey(firstKey))
        {
            firstSubIndex = new Dictionary<TSecondKey, List<TValue>>();
            index.Add(firstKey, firstSubIndex);
        }
        else
        {
            firstSubIndex = index[firstKey];
        }

        List<TValue> secondSubIndex;
        if (!firstSubIndex.ContainsKey(secondKey))
        {
            secondSubIndex = new List<TValue>();
            firstSubIndex.Add(secondKey, secondSubIndex);
        }
        else
        {
            secondSubIndex = firstSubIndex[secondKey];
        }

        secondSubIndex.Add(value);
    }

    protected void RemoveMultipleValueFromIndex<TFirstKey, TSecondKey, TValue>(Dictionary<TFirstKey, Dictionary<TSecondKey, List<TValue>>> index, TFirstKey firstKey, TSecondKey secondKey, TValue value)
    {
        if (firstKey == null || secondKey == null) return;

        if (!index.ContainsKey(firstKey)) return;

        var firstSubIndex = index[firstKey];

        if (!firstSubIndex.ContainsKey(secondKey)) return;

        var secondSubIndex = firstSubIndex[secondKey];

        // Only the first equal value is removed, so duplicates need one call each before the key
        // pair is pruned.
        secondSubIndex.Remove(value);

        // we remove the secondKey from the index, because of the lenght of the list
        if (secondSubIndex.Count == 0)
        {
            firstSubIndex.Remove(secondKey);
        }

        // we remove the firstKey from the index, because of the lenght of the list
        if (firstSubIndex.Count == 0)
        {
            index.Remove(firstKey);
        }
    }

    /// <summary>
    /// Three keys leading to a list, with each missing level created on the way down before the
    /// value is appended.
    /// </summary>
    protected void AddMultipleValueToIndex<TFirstKey, TSecondKey, TThirdKey, TValue>(Dictionary<TFirstKey, Dictionary<TSecondKey, Dictionary<TThirdKey, List<TValue>>>> index, TFirstKey firstKey, TSecondKey secondKey, TThirdKey thirdKey, TValue value)
    {
        if (firstKey == null || secondKey == null || thirdKey == null) return;

        Dictionary<TSecondKey, Dictionary<TThirdKey, List<TValue>>> firstSubIndex;
        if (!index.ContainsKey(firstKey))
        {
            firstSubIndex = new Dictionary<TSecondKey, Dictionary<TThirdKey, List<TValue>>>();
            index.Add(firstKey, firstSubIndex);
        }
        else
        {
            firstSubIndex = index[firstKey];
        }

        Dictionary<TThirdKey, List<TValue>> secondSubIndex;
        if (!firstSubIndex.ContainsKey(secondKey))
        {
            secondSubIndex = new Dictionary<TThirdKey, List<TValue>>();
            firstSubIndex.Add(secondKey, secondSubIndex);
        }
        else
        {
            secondSubIndex = firstSubIndex[secondKey];
        }

        List<TValue> thirdSubIndex;
        if (!secondSubIndex.ContainsKey(thirdKey))
        {
            thirdSubIndex = new List<TValue>();
            secondSubIndex.Add(thirdKey, thirdSubIndex);
        }
        else
        {
            thirdSubIndex = secondSubIndex[thirdKey];
        }

        thirdSubIndex.Add(value);
    }

    /// <summary>
    /// Pruning here is nested, so an upper level is checked only when the level below it was just
    /// removed. Example: {A: {B: {C: [v]}}}, removing (A, B, C, v) empties the list, then removes
    /// C, B and A in turn; with [v, w] only v goes and every key stays.
    /// </summary>
    protected void RemoveMultipleValueFromIndex<TFirstKey, TSecondKey, TThirdKey, TValue>(Dictionary<TFirstKey, Dictionary<TSecondKey, Dictionary<TThirdKey, List<TValue>>>> index, TFirstKey firstKey, TSecondKey secondKey, TThirdKey thirdKey, TValue value)
    {
        if (firstKey == null || secondKey == null || thirdKey == null) return;

        if (!index.ContainsKey(firstKey)) return;

        var firstSubIndex = index[firstKey];

        if (!firstSubIndex.ContainsKey(secondKey)) return;
        
        var secondSubIndex = firstSubIndex[secondKey];

        if (!secondSubIndex.ContainsKey(thirdKey)) return;

        var thirdSubIndex = secondSubIndex[thirdKey];

        thirdSubIndex.Remove(value);

        // we remove the thirdKey from the index, because of the lenght of the list
        if (thirdSubIndex.Count == 0)
        {
            secondSubIndex.Remove(thirdKey);

            // we remove the secondKey from the index, because of the lenght of the list
            if (secondSubIndex.Count == 0)
            {
                firstSubIndex.Remove(secondKey);

                // we remove the firstKey from the index, because of the lenght of the list
                if (firstSubIndex.Count == 0)
                {
                    index.Remove(firstKey);
                }
            }
        }
    }
}
