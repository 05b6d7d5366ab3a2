/*
 * Caches, per Guid key, the list of DFItemValueDto built from target-group editability records, in
 * one dictionary kept in the enumeration-table cache under a fixed name. Get loads a missing key
 * once from TargetGroupEditabilityDao and stores the result. Set replaces an entry, and Remove
 * drops it so that the next Get queries again. Every access locks the dictionary object that the
 * cache returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Spring.Transaction.Interceptor;
using Spring.Util;

namespace Dalnetix.Common.Business.ET
{
  public class DFTargetGroupEditabilityEnumDataAdapter: IDictionaryDataAdapter<Guid, IList<DFItemValueDto>>
  {
    private const string CacheName = "DFTargetGroupEditabilityEnumDataAdapter";

    public ITargetGroupEditabilityDao TargetGroupEditabilityDao { get; set; }

    public IEnumerationTableCache Cache { get; set; }

    public ISecurityService SecurityService { get; set; }

    /// <summary>
    /// Creates and registers an empty dictionary when the cache holds none under CacheName, so
    /// callers never get null from here.
    /// </summary>
    protected Dictionary<Guid, IList<DFItemValueDto>> GetCachedData()
		{
			var dic = Cache.Get<Dictionary<Guid, IList<DFItemValueDto>>>(CacheName);
			if (dic == null)
			{
				dic = new Dictionary<Guid, IList<DFItemValueDto>>();
				Cache.Add(dic, CacheName);
			}
			return dic;
		}

		public IList<DFItemValueDto> GetDataIm(Guid key)
		{
			var dic = GetCachedData();
			var k = key;
			IList<DFItemValueDto> dv = new List<DFItemValueDto>();
			lock (dic)
			{
				if (dic.ContainsKey(k))
				{
					dv = dic[k];
				}
				else
				{
					// On a miss the DAO is queried with the key and the current date passed
					// through ToUtcDate. A null or empty result is stored as an empty list, so
					// that key is not queried again until Remove.
					var fdfv = TargetGroupEditabilityDao.FindBy(k, null, DateTime.Now.ToUtcDate());
					var theValues = new List<DFItemValueDto>();
					if (fdfv != null)
					{
						theValues.AddRange(fdfv.Select(x => new DFItemValueDto
						                                    	{
						                                    		Id = x.Id,
						                                    		ItemId = x.DfItem.Id,
						                                    		ValidFrom = x.ValidFrom,
						                                    		ValidTo = x.ValidTo,
						                                    		Author = x.User.Id
						                                    	}));
					}
					// The lock on the dictionary keeps a concurrent load of the same key from
					// adding it twice.
					dic.Add(k, theValues);
					dv = theValues;
				}
			}
			// A null stored for the key through SetIm comes back as an empty list rather than
			// null.
			return dv ?? (new List<DFItemValueDto>());
		}

		protected void SetIm(Guid key, IList<DFItemValueDto> data)
		{
			var dic = GetCachedData();
			lock (dic)
			{
				dic[key] = data;
			}
		}

		public bool Remove(Guid key, bool cacheonly = true)
		{
			var dic = GetCachedData();
			lock (dic)
			{
				var success = dic.Remove(key);
				return success;
			}
		}

		public IList<DFItemValueDto> Get(Guid key)
		{
			return GetDataIm(key);
		}

		public bool Set(Guid key, IList<DFItemValueDto> value, bool cacheonly = true)
		{
			// A null list is rejected here, so Set never stores null, and an existing entry for
			// the key is overwritten.
			AssertUtils.ArgumentNotNull(key, "key");
			AssertUtils.ArgumentNotNull(value, "value");
			SetIm(key, value);
			return true;
		}
  }
}
