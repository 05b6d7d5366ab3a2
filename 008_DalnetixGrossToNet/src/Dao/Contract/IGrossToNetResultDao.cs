/*
 * Persistence contract for GrossToNetResult rows. It adds a bulk insert from a start date, a
 * per-discount total, population of a discount DTO with results and sales, DataSet queries, and an
 * AfterRecalc call.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Contract
{
    public interface IGrossToNetResultDao : IDao<GrossToNetResult>
    {
        void BulkInsert(DateTime since, IEnumerable<GrossToNetResult> results);
        decimal GetGrossToNet(Guid discountId);
        /// <summary>
        /// The optional arguments default to no distributor breakdown, no chain profile, and no
        /// split by price change.
        /// </summary>
        void PopulateG2NResultsAndSales(G2NDiscountDto discount, List<string> discountType, bool loadByDistributor = false, Guid? chainProfileId = null, bool breakDownByPriceChange = false);
        void PopulateG2NResultsByKompenzace(G2NDiscountDto discount);
        System.Data.DataSet GetG2NSourceData_ObecneVyhodnoceni(G2NDiscountDto discount, List<string> discountTypeKey, Guid? chainProfileId = null);
        System.Data.DataSet GetStatistics(DateTime since);
        void AfterRecalc();
    }
}
