/*
 * Factory with one method that returns an IPriceListProvider.
 */
namespace Dalnetix.TOrder.Service.Contract.PriceList
{
    public interface IPriceListProviderFactory
    {
        IPriceListProvider GetProvider();
    }
}
