/*
 * Hands out the single provider held in Provider; each GetProvider call returns that same
 * instance, or null if it was never assigned.
 */
using Dalnetix.TOrder.Service.Contract.PriceList;

namespace Dalnetix.TOrder.Service.PriceList
{
    public class SimplePriceListProviderFactory : IPriceListProviderFactory
    {
        /// <summary>
        /// Provider získaný z IOC
        /// </summary>
        private IPriceListProvider Provider
        {
            get;
            set;
        }

        public IPriceListProvider GetProvider()
        {
            return Provider;
        }
    }
}
