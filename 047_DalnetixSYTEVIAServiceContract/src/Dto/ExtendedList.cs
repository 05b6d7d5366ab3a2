/*
 * Wraps a List<T> together with a key object of type TKey and exposes the list through IList<T>.
 * Every list member forwards to Data, so Data must be set before use; a null Data makes them throw
 * NullReferenceException.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto;

public class ExtendedList<TKey, T> : IList<T>
{
    #region Properties

    /// <summary>
    /// Read-only on the class itself; writes by index work only through an IList&lt;T&gt;
    /// reference, via the explicit indexer below.
    /// </summary>
    public T this[int index]
    {
        get => Data[index];
    }

    public List<T> Data { get; set; }

    public TKey Contract { get; set; }

    T IList<T>.this[int index]
    {
        get => Data[index];
        set => Data[index] = value;
    }

    #endregion
    #region Ctor

    /// <summary>
    /// The list is kept by reference, not copied, so Add, Remove and Clear here also change the
    /// caller's list, and the reverse.
    /// </summary>
    public ExtendedList(TKey contract, List<T> data)
    {
        Data = data;
        Contract = contract;
    }

    #endregion
    #region Interface Members

    public int Count => Data.Count;
    public bool IsReadOnly => ((ICollection<T>) Data).IsReadOnly;

    public IEnumerator<T> GetEnumerator()
    {
        return Data.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return Data.GetEnumerator();
    }

    public int IndexOf(T item)
    {
        return ((IList<T>) Data).IndexOf(item);
    }

    public void Insert(int index, T item)
    {
        ((IList<T>) Data).Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        ((IList<T>) Data).RemoveAt(index);
    }

    public void Add(T item)
    {
        ((ICollection<T>) Data).Add(item);
    }

    public void Clear()
    {
        ((ICollection<T>) Data).Clear();
    }

    public bool Contains(T item)
    {
        return ((ICollection<T>) Data).Contains(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        ((ICollection<T>) Data).CopyTo(array, arrayIndex);
    }

    public bool Remove(T item)
    {
        return ((ICollection<T>) Data).Remove(item);
    }

    #endregion
}
