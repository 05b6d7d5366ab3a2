/*
 * Maps an institution Guid to the sales discount profile values that its dynamic fields hold.
 * Results are worked out lazily and kept in one dictionary stored in the shared enumeration table
 * cache under a fixed name. Get computes and stores an entry on a miss, Set overwrites an entry
 * and Remove drops one. Every path that reaches the dictionary holds the static m_sync lock, so
 * GetCachedData itself takes no lock and must only be called inside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.EnumerationTables;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Service.Contract.ET;
using Spring.Util;

namespace Dalnetix.TOrder.Service.ET
{
  public class InstitutionSalesDiscountProfilesDataAdapter : IDictionaryDataAdapter<Guid, IList<DFItemValueDto>>
  {
    #region Private

    private const string CacheName = "InstitutionSalesDiscountProfilesDataAdapter";
    /// <summary>
    /// Static, so every instance shares one lock, just as they share the single cache entry named
    /// by CacheName.
    /// </summary>
    private static readonly Object m_sync = new Object();

    /// <summary>
    /// Creates and registers an empty dictionary the first time it is asked for, so callers never
    /// get null.
    /// </summary>
    protected Dictionary<Guid, IList<DFItemValueDto>> GetCachedData()
    {
      var data = Cache.Get<Dictionary<Guid, IList<DFItemValueDto>>>(CacheName);
      if (data == null)
      {
        data = new Dictionary<Guid, IList<DFItemValueDto>>();
        Cache.Add(data, CacheName);
      }
      return data;
    }

    protected IList<DFItemValueDto> GetIm(Guid key)
    {
      lock (m_sync)
      {
        var cache = this.GetCachedData();
        IList<DFItemValueDto> data = null;
        // A key stored with a null value still counts as present here, so it is not worked out
        // again.
        if (!cache.TryGetValue(key, out data))
        {
          // Profiles are grouped by ItemId, so the dynamic field value for each item is read once
          // per key, not once per profile.
          var salesDiscountProfiles = SalesDiscountProfiles.ET.ToList();
          data = new List<DFItemValueDto>();
          //Egy dinamikus mezőben több érték is lehet.
          foreach (var grp in salesDiscountProfiles.GroupBy(x => x.ItemId))
          {
            // One read per ItemId group serves every profile in it.
            var lst = DFService.GetValue(grp.Key, key, null, null, null, false);

            foreach (var grpitem in grp)
            {
              // The stored value is split on '|', and each piece is lowercased and trimmed before
              // matching the profile value the same way. For example, a stored "Gold | silver"
              // matches a profile value of "SILVER".
              if (lst.FirstOrDefault(y => y.Value != null && y.Value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.ToLower().Trim()).Contains(grpitem.Value.ToLower().Trim())) != null)
              {
                data.Add(grpitem);
              }
            }
          }

          data = data.Where(it => it != null).ToList();
          // When nothing matched, the first call returns an empty list but null is stored, so
          // later calls for the key return null from the cache.
          cache[key] = data.Count > 0 ? data : null;
        }

        return data;
      }
    }

    protected void SetIm(Guid key, IList<DFItemValueDto> data)
    {
      // Writes under the lock used by GetIm.
      lock (m_sync)
      {
        this.GetCachedData()[key] = data;
      }
    }
    #endregion

    #region IDictionaryDataAdapter<Guid,IList<DFItemValueDto>> Members

    public IList<DFItemValueDto> Get(Guid key)
    {
      return this.GetIm(key);
    }

    /// <summary>
    /// Only the in-memory dictionary is written, whatever cacheonly says, and the result is always
    /// true.
    /// </summary>
    public bool Set(Guid key, IList<DFItemValueDto> value, bool cacheonly = true)
    {
      AssertUtils.ArgumentNotNull(key, "key");
      AssertUtils.ArgumentNotNull(value, "value");
      this.SetIm(key, value);
      return true;
    }

    /// <summary>
    /// Returns false when the key was not cached. The cacheonly argument is not read.
    /// </summary>
    public bool Remove(Guid key, bool cacheonly = true)
    {
      lock (m_sync)
      {
        return this.GetCachedData().Remove(key);
      }
    }
    #endregion

    public virtual IMaintainDynamicValuesService DFService { get; set; }

    public IEnumerationTableCache Cache { get; set; }

    public ISecurityService SecurityService { get; set; }
  }
}
