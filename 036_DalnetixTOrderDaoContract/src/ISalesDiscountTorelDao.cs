/*
 * Data access contract for SalesDiscountTorel records. FindSpecialOffers filters by template, with
 * the distributor, product, dfValue and date filters defaulting to null. GetSalesDiscountProfiles
 * returns Guid-to-string pairs.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using TOrderDomain = Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Contract
{
    /// <summary>
    /// Dao interface for <see cref="Domain.SalesDiscountTorel"/>
    /// </summary>
    public interface ISalesDiscountTorelDao : IDao<TOrderDomain.SalesDiscountTorel>
    {
        IList<TOrderDomain.SalesDiscountTorel> FindSpecialOffers(Nullable<Guid> templateId, Nullable<Guid> distributorId = null, Nullable<Guid> productId = null, Nullable<Guid> dfValue = null, Nullable<DateTime> validdate = null);
        IList<KeyValuePair<Guid, string>> GetSalesDiscountProfiles();
    }
}
