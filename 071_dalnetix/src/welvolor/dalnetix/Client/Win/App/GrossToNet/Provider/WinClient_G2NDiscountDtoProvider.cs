/*
 * Serves the discount search contract by passing the search object straight to the shared
 * ServerProxy instance and returning its list unchanged.
 */
using Dalnetix.GrossToNet.Contract.Dto;
using System.Collections.Generic;
using Dalnetix.Client.Win.GrossToNet;

namespace welvolor.dalnetix.Client.Win.App.GrossToNet.Provider
{
    public class WinClient_G2NDiscountDtoProvider : Dalnetix.TransferOrder.Common.IG2NDiscountDtoProvider
    {
        public List<G2NDiscountDto> Search(DiscountSearchDto searchObject)
        {
            return ServerProxy.Instance.SearchObject(searchObject);
        }
    }
}
