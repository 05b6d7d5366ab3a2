/*
 * Contract that searches G2N discounts matching a DiscountSearchDto and returns a list.
 */
using System.Collections.Generic;
using Dalnetix.GrossToNet.Contract.Dto;

namespace Dalnetix.TransferOrder.Common
{
    public interface IG2NDiscountDtoProvider
    {
        List<G2NDiscountDto> Search(DiscountSearchDto searchObject);
    }
}
