using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.EnumerationTables;
using Dalnetix.StateMachine.Dao.Contract;
using Spring.Util;

namespace Dalnetix.StateMachine.ET
{
	/// <summary>
	/// StateRights adatelérője
	/// </summary>
	public class StateRightsDataAdapter : IDictionaryDataAdapter<Guid, IList<RoleForState>>
	{
		#region Fields

        private const string CacheName = nameof(StateRightsDataAdapter);

		/// <summary>
		/// Lock object
		/// </summary>
		private static readonly object m_sync = new object();

		#endregion

        #region Properties

        /// <summary>
        /// The per-state dictionary lives in this cache under CacheName; when the cache drops it, a
        /// fresh empty dictionary is started.
        /// </summary>
        public IEnumerationTableCache Cache { get; set; }
		/// <summary>
		/// DAO injektálás
		/// </summary>
		public IStateRightDao StateRightDao { get; set; }

		#endregion // Properties

		#region Private members
        /// <summary>
        /// Returns the dictionary from cache.
        /// If cache is empty, create new dictionary and caching.
        /// </summary>
        /// <returns></returns>
        private Dictionary<Guid, IList<RoleForState>> GetCachedData()
        {
            // The read and the insert of a new dictionary are not atomic by themselves; Get, Set
            // and Remove take the lock around them.
            Dictionary<Guid, IList<RoleForState>> cachedData = this.Cache.Get<Dictionary<Guid, IList<RoleForState>>>(CacheName);
            if (cachedData == null)
            {
                cachedData = new Dictionary<Guid, IList<RoleForState>>();
                this.Cache.Add(cachedData, CacheName);
            }
            return cachedData;
        }

		#endregion

		#region dictionary members

		/// <summary>
		/// A megadott kulcs alapján visszaadja a tárolt értéket
		/// </summary>
		/// <param name="key">A kulcs</param>
		/// <returns>A hozzá tartozó érték</returns>
		public IList<RoleForState> Get(Guid key)
		{
			lock (m_sync)
			{
				Dictionary<Guid, IList<RoleForState>> cachedData = this.GetCachedData();
				IList<RoleForState> result;
				// On a miss the rights are read from the database once and cached; an empty list
				// is cached too, so states without rights are not queried again.
				if (!cachedData.TryGetValue(key, out result))
				{
					result = StateRightDao.GetRights(key).Select(
						x => new RoleForState(x.Id, x.Role.Id, x.Role.Name)
                        ).ToList();
					cachedData[key] = result;
				}
				return result;
			}
		}

		/// <summary>
		/// Be állítja a megadott kulcshoz tartozó értéket (Csak modell ellenőrzést végez)
		/// </summary>
		/// <param name="key">Kulcs</param>
		/// <param name="value">Érték</param>
		/// <param name="cacheonly">Csak a cache-be történő beállítás ?</param>
		public bool Set(Guid key, IList<RoleForState> value, bool cacheonly = true)
		{
			AssertUtils.ArgumentNotNull(key, "key");
			AssertUtils.ArgumentNotNull(value, "value");
            lock (m_sync)
            {
                Dictionary<Guid, IList<RoleForState>> cachedData = this.GetCachedData();
                // Only the cache is updated; nothing is written to the database, whatever cacheonly
                // says.
                cachedData[key] = value;
            }
			return true;
		}

		/// <summary>
		/// Eltávolítja a megadott kulcshoz tartozó értéket
		/// </summary>
		/// <param name="key">Kulcs</param>
		/// <param name="cacheonly">Csak a cache-ből? (ha nem, akkor csak csak töröljük a memóriából)</param>
		/// <returns>Sikerült törölni a cache-ből?</returns>
		public bool Remove(Guid key, bool cacheonly = true)
		{
            lock (m_sync)
            {
                Dictionary<Guid, IList<RoleForState>> cachedData = this.GetCachedData();
                // Returns false when the key was not cached.
                return cachedData.Remove(key);
            }
		}

		#endregion // dictionary members
	}
}
