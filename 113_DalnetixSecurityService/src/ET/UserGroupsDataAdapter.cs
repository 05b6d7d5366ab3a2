/*
 * Caches the groups of a user, keyed by Guid, as GroupDto lists behind a dictionary-style adapter.
 * On a miss, Get builds the list from UserDao.GetGroups and stores it. Set replaces an entry, and
 * Remove drops it so the next Get rebuilds it. The dictionary lives in the shared
 * enumeration-table cache under a fixed name, and every read or write of it happens under one
 * static lock.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.EnumerationTables;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Security.Service.DTO.Helper;
using System.Collections.Generic;
using System.Linq;

using Spring.Util;

namespace Dalnetix.Security.Service.ET
{
	public partial class UserGroupsDataAdapter : IDictionaryDataAdapter<System.Guid, IList<GroupDto>>
	{
		#region Private Fields

		private const string CacheName = "UserGroupsDataAdapter";

		private static readonly object m_sync = new object();

		#endregion

		#region IoC

		public IUserGroupDao UserGroupDao { get; set; }
		public IUserDao UserDao { get; set; }
		public IManageOrgStructureService OrgStructureService { get; set; }
		public IOrgUnitUserTypeGroupDao OrgUnitUserTypeGroupDao { get; set; }

		#endregion

		#region Caching

		public IEnumerationTableCache Cache { get; set; }
     
		#endregion

		#region Protected Methods

		/// <summary>
		/// Returns the cached dictionary, adding a new empty one to the cache when Get finds none.
		/// It is called only while m_sync is held.
		/// </summary>
		protected Dictionary<System.Guid, IList<GroupDto>> GetCachedData()
		{
			var o = Cache.Get<Dictionary<System.Guid, IList<GroupDto>>>(CacheName);
			if (o == null)
			{
				o = new Dictionary<System.Guid, IList<GroupDto>>();
				Cache.Add(o, CacheName);
			}
			return o;
		}

		#endregion

		#region Protected Methods

		protected IList<GroupDto> GetIm(System.Guid key)
		{
			lock (m_sync)
			{
				var cachedData = GetCachedData();
				IList<GroupDto> o;
				if (!cachedData.TryGetValue(key, out o))
				{
					// The cast below is valid because o was just created as a List. When GetGroups
					// returns null, the list stays empty and that empty list is still cached.
					o = new List<GroupDto>();

					var groups = UserDao.GetGroups(key);
					if (groups != null)
						((List<GroupDto>)o).AddRange(groups.Select(x => x.CreateDto()));
						
					cachedData[key] = o;
				}
				return o;
			}
		}

		protected void SetIm(System.Guid key, IList<GroupDto> data)
		{
			lock (m_sync)
			{
				GetCachedData()[key] = data;
			}
		}

		#endregion

		#region IDictionaryDataAdapter<System.Guid,IList<GroupDto>> Members

		public IList<GroupDto> Get(System.Guid key)
		{
			return GetIm(key);
		}

		/// <summary>
		/// cacheonly is not read, and the supplied list reference is stored as is.
		/// </summary>
		public bool Set(System.Guid key, IList<GroupDto> value, bool cacheonly = true)
		{
			// A Guid is a value type, so this check never fails; only the value check can reject
			// input.
			AssertUtils.ArgumentNotNull(key, "key");
			AssertUtils.ArgumentNotNull(value, "value");

			SetIm(key, value);
			return true;
		}

		public bool Remove(System.Guid key, bool cacheonly = true)
		{
			// Removal runs under m_sync, and the next Get rebuilds the entry from the DAO.
			lock (m_sync)
			{
				return GetCachedData().Remove(key);
			}
		}

		#endregion
	}
}
