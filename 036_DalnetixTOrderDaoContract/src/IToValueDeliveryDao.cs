/*
 * Data access contract for ToValueDelivery; FindByOrderId takes an order id rather than a ToValue
 * id and returns a list of deliveries.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using TOrderDomain = Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Contract
{
    /// <summary>
    /// Interface for <see cref="TOrderDomain.ToValueDelivery"/>
    /// </summary>
    public interface IToValueDeliveryDao : IDao<TOrderDomain.ToValueDelivery>
    {
        IList<TOrderDomain.ToValueDelivery> FindByOrderId(Guid orderId);
    }
}
