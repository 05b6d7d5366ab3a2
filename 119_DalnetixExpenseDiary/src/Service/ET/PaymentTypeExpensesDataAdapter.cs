/*
 * Caches, for each payment type id, the list of expense type ids tied to it. The dictionary lives
 * in the enumeration table cache, and entries are filled from the DAO on first read. Every read
 * and write takes the single static m_sync lock, so all instances share one guarded dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spring.Objects.Factory;
using Spring.Objects;
using Spring.Objects.Factory.Support;
using Dalnetix.EnumerationTables;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Spring.Util;

namespace Dalnetix.ExpenseDiary.Service.ET
{
  public class PaymentTypeExpensesDataAdapter : IDictionaryDataAdapter<Guid, IList<Guid>>
  {
    private const string CacheName = "PaymentTypeExpensesDataAdapter";
    private static readonly object m_sync = new object();

    public IPaymentTypeExpenseDao PaymentTypeExpenseDao { get; set; }

    public IEnumerationTableCache Cache { get; set; }

    /// <summary>
    /// Creates and registers an empty dictionary when the cache has none; every caller already
    /// holds m_sync.
    /// </summary>
    protected Dictionary<Guid, IList<Guid>> GetCachedData()
    {
      Dictionary<Guid, IList<Guid>> cache = Cache.Get<Dictionary<Guid, IList<Guid>>>(CacheName);
      if (cache == null)
      {
        cache = new Dictionary<Guid, IList<Guid>>();
        Cache.Add(cache, CacheName);
      }
      return cache;
    }

    protected IList<Guid> GetIm(Guid key)
    {
      lock (m_sync)
      {
        var dict = GetCachedData();

        IList<Guid> val = null;
        // A missing key is loaded once from the DAO and stored even when empty, so later reads
        // return that same list instance without a query.
        if (!dict.TryGetValue(key, out val))
        {
          val = PaymentTypeExpenseDao.SearchByType(key, true).Select(x => x.ExpenseTypeId).ToList();
          dict[key] = val;
        }
        return val;
      }
    }

    /// <summary>
    /// This write and Remove take m_sync, like GetIm, which changes the same dictionary.
    /// </summary>
    protected void SetIm(Guid key, IList<Guid> data)
    {
      lock (m_sync)
      {
        var dict = GetCachedData();
        dict[key] = data;
      }
    }

    public IList<Guid> Get(Guid key)
    {
      return GetIm(key);
    }
    public bool Set(Guid key, IList<Guid> value, bool cacheonly = true)
    {
      AssertUtils.ArgumentNotNull(key, "key");
      AssertUtils.ArgumentNotNull(value, "value");

      SetIm(key, value);
      return true;
    }

    /// <summary>
    /// Returns whether the key was present; the next Get for that key reloads it from the DAO.
    /// </summary>
    public bool Remove(Guid key, bool cacheonly = true)
    {
      lock (m_sync)
      {
        var dict = GetCachedData();

        return dict.Remove(key);
      }
    }

  }
}
