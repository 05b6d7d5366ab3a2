/*
 * Caches the person/org-unit associations for each PersonOrgUnitKey, built from a user id and a
 * date, in a dictionary kept in the enumeration-table cache under a fixed name. Get loads a
 * missing key from PersonDao.GetPersonOUAssociationsForUser, stores it and then reads it back. Set
 * replaces an entry and Remove drops one. Each access locks the dictionary that the cache returns.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Spring.Transaction.Interceptor;
using Spring.Util;

namespace Dalnetix.Common.Business.ET
{
	public class PersonOrgUnitsEnumDataAdapter : IDictionaryDataAdapter<PersonOrgUnitKey, IList<PersonOrgUnitDto>>
	{
		private const string CacheName = "PersonOrgUnitsEnumDataAdapter";

		public IPersonDao PersonDao { get; set; }

		public IEnumerationTableCache Cache { get; set; }

		public ISecurityService SecurityService { get; set; }

		protected Dictionary<PersonOrgUnitKey, IList<PersonOrgUnitDto>> GetCachedData()
		{
			var dic = Cache.Get<Dictionary<PersonOrgUnitKey, IList<PersonOrgUnitDto>>>(CacheName);
			if (dic == null)
			{
				dic = new Dictionary<PersonOrgUnitKey, IList<PersonOrgUnitDto>>();
				Cache.Add(dic, CacheName);
			}
			return dic;
		}

		private IList<PersonOrgUnitDto> GetDataIm(PersonOrgUnitKey key)
		{
			var dic = GetCachedData();
			lock (dic)
			{
				if (!dic.ContainsKey(key))
				{
					var upos = PersonDao.GetPersonOUAssociationsForUser(key.UserId, key.Date, true);
					// Each association becomes one DTO that carries the person and org-unit ids,
					// the validity range and the org unit's name. A null DAO result is stored as
					// an empty list.
					IList<PersonOrgUnitDto> value = upos != null ? upos.Select(x => new PersonOrgUnitDto
					{
					  PersonId = x.Person.Id,
						OrgUnitId = x.OrgUnit.Id,
						ValidFrom = x.ValidFrom,
						ValidTo = x.ValidTo,
						Name = x.OrgUnit.Name
					}).ToList() : new List<PersonOrgUnitDto>();
					dic.Add(key, value);
				}
				IList<PersonOrgUnitDto> value2;
				// The key is always present at this point, because it was either found or just
				// added under the same lock.
				if (dic.TryGetValue(key, out value2))
				{
					return value2;
				}
				return new List<PersonOrgUnitDto>();
			}
		}

		protected void SetIm(PersonOrgUnitKey key, IList<PersonOrgUnitDto> data)
		{
			var dic = GetCachedData();
			lock (dic)
			{
				dic[key] = data;
			}
		}

    public bool Remove(PersonOrgUnitKey key, bool cacheonly = true)
    {
      var dic = GetCachedData();
      lock (dic)
      {
        // Returns false when the key had no entry.
        var success = dic.Remove(key);
        return success;
      }
    }

    public IList<PersonOrgUnitDto> Get(PersonOrgUnitKey key)
		{
			return GetDataIm(key);
		}

		public bool Set(PersonOrgUnitKey key, IList<PersonOrgUnitDto> value, bool cacheonly = true)
		{
			AssertUtils.ArgumentNotNull(key, "key");
			// Null values are rejected, so entries stored through Set are never null.
			AssertUtils.ArgumentNotNull(value, "value");
			SetIm(key, value);
			return true;
		}
	}
}
