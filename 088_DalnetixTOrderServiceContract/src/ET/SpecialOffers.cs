/*
 * Dictionary table from a DateIdKey to the special offer details stored under it, with a shared
 * instance resolved through the service locator on first access.
 */
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Collections.Generic;
using System.Threading;

namespace Dalnetix.TOrder.Service.Contract.ET
{
    /// <summary>
    /// Special Offers for products - slovnik platnych Special Offers pro kazdy den
    /// </summary>
    public class SpecialOffers : AbstractDictionaryTable<DateIdKey, IList<SpecialOfferDetailDto>>
    {
        private static SpecialOffers _tet;
        public static SpecialOffers ET => LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<SpecialOffers>());
        
        /// <summary>
        /// The static constructor calls StaticInitialize, which does nothing.
        /// </summary>
        static SpecialOffers()
        {
            StaticInitialize();
        }

        public static void StaticInitialize() 
        {
        }

    }

}
