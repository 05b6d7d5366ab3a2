using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using TOrderDomain = Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Contract
{
    /// <summary>
    /// Dao for <see cref="TOrderDomain.StockInfo"/>
    /// </summary>
    public interface IStockInfoDao : IDao<TOrderDomain.StockInfo>
    {
        /// <summary>
        /// Vráti prietok zásob
        /// </summary>
        /// <param name="date">Dátum</param>
        /// <param name="distributorId">Id distributora (optional)</param>
        IList<TOrderDomain.StockInfo> GetStockInfo(DateTime date, Nullable<Guid> distributorId);
        /// <summary>
        /// Vráti prietok zásob
        /// </summary>
        /// <param name="distributorId">Id distributora (optional)</param>
        IList<TOrderDomain.StockInfo> GetLastStockSnapshot(Guid? distributorId);
        /// <summary>
        /// Vráti aktuálny stav inštitúcie.
        /// </summary>
        /// <param name="institutionId">Id inštitúcie</param>
        IList<TOrderDomain.StockInfo> GetOpeStockInfo(Guid institutionId);

    }
}
