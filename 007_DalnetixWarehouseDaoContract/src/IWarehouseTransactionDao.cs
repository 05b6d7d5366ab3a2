/*
 * Declares data access for warehouse transactions beyond the generic IDao contract. It covers
 * paged searches by date range, target, warehouse, product and status, by transaction Id, and by
 * target and date. It also adds an unpaged listing per warehouse and a call that generates dummy
 * sales data for given transactions and a distributor.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Warehouse.Dao.Contract.Domain;
using Dalnetix.Warehouse.Service.Contract.Dto;

namespace Dalnetix.Warehouse.Dao.Contract
{
    public interface IWarehouseTransactionDao : IDao<WarehouseTransaction>
    {
        /// <summary>
        /// Hledani transakce v intervalu dat, target instituce, target sklad a sklad.
        /// Podle target sklad se hleda jen pokud se whid rovna null
        /// </summary>
        PagedDataDto<WarehouseTransaction> SearchWithPaging(DateTime? from, DateTime? to, Guid? targetid, Guid? whid,
            int pageindex, int pagesize,
            string sortingColumn, SortDirection sortingDirection,Guid? product = null, IList<TransactionStatus> status = null);
        PagedDataDto<WarehouseTransaction> SearchById(Guid? transid,
            int pageindex, int pagesize,
            string sortingColumn, SortDirection sortingDirection);
        PagedDataDto<WarehouseTransaction> SearchByAct(Guid? targetid, DateTime? date,DateTime? dateto, Guid? whid,
            int pageindex, int pagesize,
            string sortingColumn, SortDirection sortingDirection);

        /// <summary>
        /// Unlike the paged searches, this requires a warehouse Id and returns a plain List; the
        /// product filter is optional.
        /// </summary>
        List<WarehouseTransaction> SearchAllTransaction(Guid whid, Guid? product = null);

        void GenerateDummySalesData(List<Guid> transactionIds,Guid distributorId);
    }
}
