/*
 * Contract that returns a transfer order looked up by its Guid order identifier.
 */
using System;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common.Validators
{
    public interface IOriginalOrderProvider
    {
        TransferOrderDto GetOriginalOrder(Guid orderId);
    }
}
