/*
 * Contract returning an order number string for an optional institution id.
 */
using Dalnetix.TOrder.Service.Contract.Dto;
using System;

namespace Dalnetix.TOrder.Service.Contract
{
    public interface IOrderNumbering
    {
        string GetOrderNumber(Guid? instid);
    }
}
