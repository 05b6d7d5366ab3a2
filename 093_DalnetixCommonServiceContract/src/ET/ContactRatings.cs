/*
 * Keeps a dictionary table that maps a user and target pair to a list of DFItemValueDto. The
 * indexer reads through TryGetValue and writes to both the local Data and the DataAdapter. The
 * static ET property supplies one instance from the service locator.
 */
using System.Collections.Generic;
using System.Threading;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class ContactRatings : AbstractDictionaryTable<ContactSpecialProfileKey, IList<DFItemValueDto>>
    {
        static ContactRatings()
        {
            StaticInitialize();
        }

        public static void StaticInitialize()
        {
        }
        #region Static Property _Tet
        private static ContactRatings _tet;
        public static ContactRatings ET
        {
            get
            {
                _tet = LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<ContactRatings>());
                return _tet;
            }
        }
        #endregion

        public override IList<DFItemValueDto> this[ContactSpecialProfileKey pKey]
        {
            get
            {
                IList<DFItemValueDto> val;
                // The bool result is ignored, so a key with no entry returns whatever TryGetValue
                // leaves in val instead of throwing.
                TryGetValue(pKey, out val);
                return val;
            }
            set
            {
                // The local Data is updated first and the same pair is then passed on through
                // DataAdapter.Set, so a read right after a set sees the new list.
                Data[pKey] = value;
                DataAdapter.Set(pKey, value, true);
            }
        }
    }
}
