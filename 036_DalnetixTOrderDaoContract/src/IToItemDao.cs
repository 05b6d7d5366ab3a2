/*
 * Data access contract for ToItem whose extra Get returns a single item, not a list, for a pair of
 * template id and product id.
 */
using System;
using Dalnetix.Core.Dao;
using TOrderDomain = Dalnetix.TOrder.Dao.Contract.Domain;
using TOrderDto = Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Dao.Contract
{
    /// <summary>
    /// Dao for <see cref="TOrderDomain.ToItem"/>
    /// </summary>
    public interface IToItemDao : IDao<TOrderDomain.ToItem>
    {
        TOrderDomain.ToItem Get(Guid toTemplateId, Guid productId);

    }
}
