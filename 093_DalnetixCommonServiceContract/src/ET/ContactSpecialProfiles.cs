/*
 * Caches DFItemValueDto lists for each user and target pair as a dictionary table. The single
 * instance comes from the service locator through ET. Reads and writes go through the indexer,
 * like ContactRatings. Invalidate drops from the local Data every cached list that refers to a
 * given item, so later reads find no entry for those keys.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class ContactSpecialProfiles : AbstractDictionaryTable<ContactSpecialProfileKey, IList<DFItemValueDto>>
    {
        static ContactSpecialProfiles()
        {
            StaticInitialize();
        }

        public static void StaticInitialize()
        {
        }
        #region Static Property _Tet
        private static ContactSpecialProfiles _tet;
        public static ContactSpecialProfiles ET
        {
            get
            {
                _tet = LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<ContactSpecialProfiles>());
                return _tet;
            }
        }
        #endregion

        public override IList<DFItemValueDto> this[ContactSpecialProfileKey pKey]
        {
            get
            {
                IList<DFItemValueDto> val;
                TryGetValue(pKey, out val);
                return val;
            }
            set
            {
                Data[pKey] = value;
                DataAdapter.Set(pKey, value, true);
            }
        }

        /// <summary>
        /// Returns false and changes nothing when df or df.Key is null. Otherwise it returns true,
        /// even if no entry matched.
        /// </summary>
        public bool Invalidate(DFItemValueDto df)
        {
            if (df != null && df.Key != null)
            {
                var list = new List<ContactSpecialProfileKey>();
                foreach (var kv in Data)
                {
                    // An entry matches when any item in its list has Id or ItemId equal to
                    // df.ItemId. For example, a list with an item whose ItemId equals df.ItemId is
                    // removed even if no item's Id does.
                    if (kv.Value.Any(x => x.Id == df.ItemId || x.ItemId == df.ItemId))
                    {
                        list.Add(kv.Key);
                    }
                }
                // Matching keys are gathered first and removed afterwards, because removing from
                // Data while the foreach walks it would break the enumeration.
                foreach (var k in list)
                {
                    // Only the local Data is cleared. DataAdapter is not called here, unlike in
                    // the indexer setter.
                    Data.Remove(k);
                }
                return true;
            }
            return false;
        }
    }
}
