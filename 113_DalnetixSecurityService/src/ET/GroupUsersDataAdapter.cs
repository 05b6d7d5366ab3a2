/*
 * Caches the users of a group, keyed by a string, behind a dictionary-style adapter. Get loads a
 * missing key from the security service once and keeps the result. Set overwrites an entry, and
 * Remove drops it so the next Get reloads it. All three go through one static lock over a single
 * dictionary held in the shared enumeration-table cache under a fixed name.
 */
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using System.Collections.Generic;
using System.Linq;

using Spring.Util;

namespace Dalnetix.Security.Service.ET
{
	public partial class GroupUsersDataAdapter : IDictionaryDataAdapter<string, IList<UserDto>>
	{
		#region Private Fields

		private const string CacheName = "GroupUsersDataAdapter";

		private static readonly object m_sync = new object();

		#endregion

        #region IoC

        public ISecurityService SecurityService { get; set; }

        #endregion
        
        #region Caching

        public IEnumerationTableCache Cache { get; set; }
     
        #endregion

		#region Protected Methods

		/// <summary>
		/// Fetches the dictionary from the cache, creating and registering an empty one when none
		/// is present. Callers hold m_sync, so two threads cannot each register their own
		/// dictionary.
		/// </summary>
		protected Dictionary<string, IList<UserDto>> GetCachedData()
		{
			var o = Cache.Get<Dictionary<string, IList<UserDto>>>(CacheName);
			if (o == null)
			{
				o = new Dictionary<string, IList<UserDto>>();
				Cache.Add(o, CacheName);
			}
			return o;
		}

		#endregion

		#region Protected Methods

		protected IList<UserDto> GetIm(string key)
		{
			lock (m_sync)
			{
				var cachedData = GetCachedData();
				IList<UserDto> o;
				if (!cachedData.TryGetValue(key, out o))
				{
                    // A null result from the service is cached as an empty list, so that key is
                    // not queried again until it is removed.
                    var list = SecurityService.GetUsersInGroup(key);
					o = new List<UserDto>();
                    if (list != null)
                        o = list.ToList();

					cachedData[key] = o;
				}
				return o;
			}
		}

		protected void SetIm(string key, IList<UserDto> data)
		{
			lock (m_sync)
			{
				GetCachedData()[key] = data;
			}
		}

		#endregion

		#region IDictionaryDataAdapter<string,IList<UserDto>> Members

		public IList<UserDto> Get(string key)
		{
			return GetIm(key);
		}

		/// <summary>
		/// cacheonly is not read here. The given list reference itself replaces the cached entry.
		/// </summary>
		public bool Set(string key, IList<UserDto> value, bool cacheonly = true)
		{
			AssertUtils.ArgumentNotNull(key, "key");
			AssertUtils.ArgumentNotNull(value, "value");

			SetIm(key, value);
			return true;
		}

		public bool Remove(string key, bool cacheonly = true)
		{
			// Takes the lock, like GetIm; the entry is reloaded on the next Get.
			lock (m_sync)
			{
				return GetCachedData().Remove(key);
			}
		}

		#endregion
	}
}
