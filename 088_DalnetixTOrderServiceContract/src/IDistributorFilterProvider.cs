/*
 * Contract listing distributors for transfer orders from an optional institution id;
 * IMaintainDistributorService declares the same method.
 */
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract
{
    public interface IDistributorFilterProvider
    {
        IList<DistributorDto> GetDistributorsForTransferOrders(Guid? institutionId);
    }
}
