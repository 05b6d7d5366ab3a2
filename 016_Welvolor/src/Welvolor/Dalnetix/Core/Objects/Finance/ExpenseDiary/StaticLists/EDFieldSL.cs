/*
 * Caches EDFieldVO lists per type key for the whole process through the single Instance. A key's
 * list is read from EDFieldBO.listByKey the first time list or getItemById asks for it, and it
 * stays cached until reload replaces it. Every read and write of the dictionary is done under a
 * lock on it. The overloads without a key use EDFieldBO.DefaultKey.
 */
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.StaticLists
{
    public class EDFieldSL
    {
        #region Constructors

        public static readonly EDFieldSL Instance = new EDFieldSL();

        private EDFieldSL() { }

        #endregion

        #region Properties

        /// <summary>
        /// A plain Dictionary guarded by locking on itself, so concurrent first loads of one key
        /// are serialized.
        /// </summary>
        private Dictionary<string, List<EDFieldVO>> _dict =
            new Dictionary<string, List<EDFieldVO>>();

        /// <summary>
        /// Returns a copy of the keys, so callers can enumerate it while the dictionary is changed.
        /// </summary>
        public List<string> LoadedKeys { get { lock (_dict) { return _dict.Keys.ToList(); } } }

        #endregion

        #region Methods
        public EDFieldVO getItemById(Guid pId)
        {
            var typeKey = EDFieldBO.DefaultKey;
            return getItemById(typeKey, pId);
        }

        public EDFieldVO getItemById(string pTypeKey, Guid pId)
        {
            lock (_dict)
            {
                // LoadedKeys takes the same lock again. Monitor locks are reentrant, so this does
                // not block.
                if (!LoadedKeys.Any(i => i == pTypeKey))
                {
                    _dict[pTypeKey] = EDFieldBO.listByKey(pTypeKey);
                }
                // Returns null when no field has the id. SingleOrDefault throws if two cached
                // fields share it.
                return _dict[pTypeKey].SingleOrDefault(i => i.Id == pId);
            }
        }

        public List<EDFieldVO> list()
        {
            var typeKey = EDFieldBO.DefaultKey;
            return list(typeKey);
        }

        public List<EDFieldVO> list(string pTypeKey)
        {
            lock (_dict)
            {
                if (!LoadedKeys.Any(i => i == pTypeKey))
                {
                    _dict[pTypeKey] = EDFieldBO.listByKey(pTypeKey);
                }
                // The cached list itself is returned, so every caller shares the same instance.
                return _dict[pTypeKey];
            }
        }

        public void reload()
        {
            lock (_dict)
            {
                // This runs over the snapshot from LoadedKeys, so the assignment below does not
                // invalidate the enumeration. Keys that were never loaded stay unloaded.
                foreach (var key in LoadedKeys)
                {
                    _dict[key] = EDFieldBO.listByKey(key);
                }
            }

        }

        /// <summary>
        /// Loads the key even if it was never requested before, which adds it to LoadedKeys.
        /// </summary>
        public void reload(string pTypeKey)
        {
            lock (_dict) { _dict[pTypeKey] = EDFieldBO.listByKey(pTypeKey); }
        }

        #endregion
    }
}
