/*
 * Caches the distinct roles for a string key as RoleDto lists built from UserDao. On a miss, the
 * user records for the key are filtered by today's date, and the roles of each remaining record
 * are collected, keeping one entry per role Id. Set replaces an entry and Remove drops it. All
 * access shares one static lock and one dictionary in the enumeration-table cache.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Security.Service.DTO.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

using Spring.Util;

namespace Dalnetix.Security.Service.ET
{
	public partial class UserRolesDataAdapter : IDictionaryDataAdapter<string, IList<RoleDto>>
	{
		#region Private Fields

		private const string CacheName = "UserRolesDataAdapter";

		private static readonly object m_sync = new object();

		#endregion

		#region IoC

		public IUserDao UserDao { get; set; }

		#endregion

		#region Caching

		public IEnumerationTableCache Cache { get; set; }

		#endregion

		#region Protected Methods

		protected Dictionary<string, IList<RoleDto>> GetCachedData()
		{
			var o = Cache.Get<Dictionary<string, IList<RoleDto>>>(CacheName);
			if (o == null)
			{
				o = new Dictionary<string, IList<RoleDto>>();
				Cache.Add(o, CacheName);
			}
			return o;
		}

		#endregion

		#region Protected Methods

		protected IList<RoleDto> GetIm(string key)
		{
			lock (m_sync)
			{
				var cachedData = GetCachedData();
				IList<RoleDto> o;
				if (!cachedData.TryGetValue(key, out o))
				{
					o = new List<RoleDto>();

					// The records are filtered with DateTime.Today against ValidFrom and ValidTo.
					// Duplicates are removed by a linear scan on Id: if two valid records both
					// grant role 7, only the first RoleDto for 7 is added.
					foreach (var user in UserDao.GetUser(key).IsDateValidInclusive(_ => DateTime.Today, x => x.ValidFrom, x => x.ValidTo).ToList())
						foreach (var roleDetail in UserDao.GetRoles(user.Id))
							if (o.All(x => x.Id != roleDetail.Id))
								o.Add(roleDetail.CreateDto());
						
					cachedData[key] = o;
				}
				return o;
			}
		}

		protected void SetIm(string key, IList<RoleDto> data)
		{
			lock (m_sync)
			{
				GetCachedData()[key] = data;
			}
		}

		#endregion

		#region IDictionaryDataAdapter<string,IList<RoleDto>> Members

		public IList<RoleDto> Get(string key)
		{
			return GetIm(key);
		}

		/// <summary>
		/// cacheonly is not read, and the given list replaces the cached entry for that key.
		/// </summary>
		public bool Set(string key, IList<RoleDto> value, bool cacheonly = true)
		{
			AssertUtils.ArgumentNotNull(key, "key");
			AssertUtils.ArgumentNotNull(value, "value");

			SetIm(key, value);
			return true;
		}

		public bool Remove(string key, bool cacheonly = true)
		{
			// Locked like GetIm; the next Get recomputes against the current date.
			lock (m_sync)
			{
				return GetCachedData().Remove(key);
			}
		}

		#endregion
	}
}
