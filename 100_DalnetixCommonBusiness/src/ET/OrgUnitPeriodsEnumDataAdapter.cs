/*
 * Caches the periods of each org unit as a separate enumeration-table cache entry, named CacheName
 * plus an underscore and the org unit Guid. Get loads a missing entry from PeriodDao, sorted by
 * DateFrom and numbered. Set overwrites the entry, and Remove deletes it so that the next Get
 * reloads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Spring.Transaction.Interceptor;
using Spring.Util;

namespace Dalnetix.Common.Business.ET
{
	public class OrgUnitPeriodsEnumDataAdapter : IDictionaryDataAdapter<Guid, IList<PeriodDto>>
	{
		private readonly string CacheName = typeof(OrgUnitPeriodsEnumDataAdapter).Name;

		public IPeriodDao PeriodDao { get; set; }
		
		public IEnumerationTableCache Cache { get; set; }
    
    public ISecurityService SecurityService { get; set; }

		protected IList<PeriodDto> GetCachedData(Guid ou)
		{
			return Cache.Get<IList<PeriodDto>>(string.Format(CacheName + "_{0}", ou));
		}

		protected void Add(Guid ou, IList<PeriodDto> list)
		{
			Cache.Add(list, string.Format(CacheName + "_{0}", ou));
		}

		public IList<PeriodDto> GetDataIm(Guid key)
		{
			var data = GetCachedData(key);
			if (data == null)
			{
			  var plist = PeriodDao.ListPeriodsForOrgUnit(key);
				
				data = new List<PeriodDto>();
				if (plist != null)
				{
          data = plist.Select(x => x.CreateDto()).OrderBy(x => x.DateFrom).ToList();
          // Sorder is renumbered from 0 in DateFrom order. For example, three periods read as A,
          // B, C whose DateFrom values rank B, C, A end up as B=0, C=1, A=2.
          for (int i = 0; i < data.Count; i++)
          {
            data[i].Sorder = i;
          }
				}
				else
				{
					data = new List<PeriodDto>();
				}
				// An empty list is cached as well, so an org unit with no periods is not queried
				// again until Remove.
				Add(key, data);
			}
			return data;
		}

		protected void SetIm(Guid key, IList<PeriodDto> data)
		{
			Add(key, data);
		}

    /// <summary>
    /// Returns true whether or not an entry existed.
    /// </summary>
    public bool Remove(Guid key, bool cacheonly = true)
    {
      Cache.Remove(string.Format(CacheName + "_{0}", key));
      return true;
    }

    public IList<PeriodDto> Get(Guid key)
		{			
			return GetDataIm(key);
		}

		public bool Set(Guid key, IList<PeriodDto> value, bool cacheonly = true)
		{
			AssertUtils.ArgumentNotNull(key, "key");
			AssertUtils.ArgumentNotNull(value, "value");
			SetIm(key, value);
			return true;
		}
	}
}
