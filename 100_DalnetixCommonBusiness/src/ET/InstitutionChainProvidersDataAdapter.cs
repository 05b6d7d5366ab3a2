/*
 * Caches, per Guid key, the InstitutionDto of each chain that InstitutionChainDao.GetChainProvider
 * returns, in a dictionary kept in the enumeration-table cache under the class name. Get loads a
 * missing key once and stores it, while Set and Remove replace or drop entries. All three
 * serialize on the static m_sync before they fetch the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Spring.Transaction.Interceptor;
using Spring.Util;

namespace Dalnetix.Common.Business.ET
{
	public class InstitutionChainProvidersDataAdapter : IDictionaryDataAdapter<Guid, IList<InstitutionDto>>
	{
		private readonly String CacheName = typeof(InstitutionChainProvidersDataAdapter).Name;

		public virtual IInstitutionChainDao InstitutionChainDao { get; set; }
    
    public IEnumerationTableCache Cache { get; set; }

		protected Dictionary<Guid, IList<InstitutionDto>> GetCachedData()
		{
			var dic = Cache.Get<Dictionary<Guid, IList<InstitutionDto>>>(CacheName);
			if (dic == null)
			{
				dic = new Dictionary<Guid, IList<InstitutionDto>>();
				Cache.Add(dic, CacheName);
			}
			return dic;
		}

		/// <summary>
		/// Static, so the lock covers every instance; Get, Set and Remove all take it before
		/// touching the dictionary.
		/// </summary>
		private static  object m_sync = new object();

		protected IList<InstitutionDto> GetIm(Guid key)
		{
		  lock (m_sync)
			{
				var cacheddata = GetCachedData();
				IList<InstitutionDto> value = null;
				// The result is stored even when the DAO returns null, so later Gets for that key
				// return null from the cache without querying again.
				if (!cacheddata.TryGetValue(key, out value))
				{
					var ics = InstitutionChainDao.GetChainProvider(key);
					if (ics != null)
					{
						// Each returned record contributes the DTO of its Chain, so the list keeps
						// the DAO's order and count.
						value = ics.Select(x => x.Chain.CreateDto()).ToList();
					}
					cacheddata[key] = value;
				}
				return value;
			}
		}

		protected void SetIm(Guid key, IList<InstitutionDto> data)
		{
			lock (m_sync)
			{
				GetCachedData()[key] = data;
			}
		}

    public bool Remove(Guid key, bool cacheonly = true)
    {
      lock (m_sync)
      {
        var success = GetCachedData().Remove(key);
        return success;
      }
    }

		public IList<InstitutionDto> Get(Guid key)
		{
			return GetIm(key);
		}

		/// <summary>
		/// The value is not checked, so a null list can be stored, and Get then returns null for
		/// that key.
		/// </summary>
		public bool Set(Guid key, IList<InstitutionDto> value, bool cacheonly = true)
		{
			AssertUtils.ArgumentNotNull(key, "key");
			SetIm(key, value);
			return true;
		}
	}
}
