/*
 * Data access contract for StockInfoMinimum; its one query takes a nullable distributor id and a
 * nullable date, both without defaults, so callers must pass them explicitly, even as null.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using TOrderDomain = Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Contract
{
    /// <summary>
    /// Dao for <see cref="TOrderDomain.StockInfoMinimum"/>
    /// </summary>
    public interface IStockInfoMinimumDao : IDao<TOrderDomain.StockInfoMinimum>
    {
        IList<TOrderDomain.StockInfoMinimum> GetMinimalsForDistributor(Nullable<Guid> distributorId, Nullable<DateTime> date);
    }
}
