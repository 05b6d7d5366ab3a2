/*
 * Contract returning the list of SpecialOfferCodeForDistributor entries used as discount settings.
 */
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common
{
    public interface IDiscountSettingsProvider
    {
        IList<SpecialOfferCodeForDistributor> GetSpecialOfferCodeForDistributors();
    }
}
