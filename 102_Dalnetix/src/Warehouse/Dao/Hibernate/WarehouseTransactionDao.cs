/*
 * Builds NHibernate criteria queries over stock transfers. There are two paged searches filtered
 * by date window, warehouse and target (one also by product and status), a paged lookup by id, an
 * unpaged list of every transfer into or out of one warehouse, and a stored-procedure call. Each
 * query starts from a fresh criteria on the current session, and the paged ones hand paging and
 * sorting to the inherited GetPagedData.
 */
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Dao.Contract.Domain;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Microsoft.Data.SqlClient;
using NHibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalnetix.Warehouse.Dao.Hibernate
{
    /// <summary>
    /// Data access for stock transfers; every search here returns only rows whose Flag is Active.
    /// </summary>
    public class WarehouseTransactionDao : HibernateDao<Dao.Contract.Domain.WarehouseTransaction>, IWarehouseTransactionDao
    {

        /// <summary>
        /// Every nullable filter is skipped when null, so passing only paging arguments pages
        /// through all active transfers.
        /// </summary>
        public PagedDataDto<Dao.Contract.Domain.WarehouseTransaction> SearchWithPaging(DateTime? from, DateTime? to, Guid? targetid, Guid? whid, int pageindex, int pagesize, string sortingColumn, SortDirection sortingDirection, Guid? product = null, IList<TransactionStatus> status = null)
        {
            var session = DoGetSession();

            ICriteria crit = session.CreateCriteria<Dao.Contract.Domain.WarehouseTransaction>("WarehouseTrn");

            crit.Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));
            // The date window compares TransferDate when it is set and falls back to CreateDate
            // otherwise. With from = day 10, a row with no TransferDate created on day 12 matches,
            // but a row transferred on day 8 fails even if it was created on day 12.
            if (from != null)
                crit.Add(Restrictions.Where<Dao.Contract.Domain.WarehouseTransaction>(x => (x.TransferDate == null && x.CreateDate >= from) || x.TransferDate >= from));
            if (to != null)
                crit.Add(Restrictions.Where<Dao.Contract.Domain.WarehouseTransaction>(x => (x.TransferDate == null && x.CreateDate <= to) || x.TransferDate <= to));
            ICriteria itemscr = null;
            // CreateAlias adds an inner join to the targets on every call, so transfers with no
            // target rows never match. The alias also lets the conditions below refer to target
            // columns as "Targets.".
            crit.CreateAlias("WarehouseTransactionTargets", "Targets");
            if (whid != null || targetid != null)
            {
                AbstractCriterion whsearch;
                AbstractCriterion targetsearch;
                AbstractCriterion query;

                // With both ids given, the warehouse may be the source or a target warehouse, and
                // the target id must match a target person or institution. Both conditions must
                // hold.
                if (whid != null && targetid != null)
                {
                    whsearch = Restrictions.Eq("WarehouseTrn.SourceWarehouse.Id", whid.Value)
                    || Restrictions.Eq("Targets.Warehouse.Id", whid.Value);
                    targetsearch = Restrictions.Eq("Targets.Person.Id", targetid.Value)
                    || Restrictions.Eq("Targets.Institution.Id", targetid.Value);
                    query = whsearch && targetsearch;
                    crit.Add(query);
                }
                else if (whid != null && targetid == null)
                {
                    whsearch = Restrictions.Eq("WarehouseTrn.SourceWarehouse.Id", whid.Value)
                    || Restrictions.Eq("Targets.Warehouse.Id", whid.Value);
                    crit.Add(whsearch);
                }
                else if (whid == null && targetid != null)
                {
                    // With only a target id, the target's warehouse is also checked, unlike in the
                    // combined case above.
                    targetsearch = Restrictions.Eq("Targets.Warehouse.Id", targetid)
                    || Restrictions.Eq("Targets.Person.Id", targetid)
                    || Restrictions.Eq("Targets.Institution.Id", targetid);
                    crit.Add(targetsearch);
                }


            }

            if (product != null)
            {
                // The product filter joins the transfer's items, so only transfers with at least
                // one item of that product are kept.
                itemscr = crit.CreateCriteria("Items");
                itemscr.Add(Restrictions.Where<Dao.Contract.Domain.WarehouseTransactionItem>(x => x.Product.Id == product));
                itemscr.AddActiveFlag();
            }



            // Statuses are OR'd together. A null or empty list applies no status filter.
            if (status != null && status.Count > 0)
            {
                Disjunction statuscrit = Restrictions.Disjunction();
                foreach (var q in status)
                { statuscrit.Add(Restrictions.Eq("Status", q)); }
                crit.Add(statuscrit);
            }

            return GetPagedData(pageindex, pagesize, sortingColumn, sortingDirection, ref crit, ref crit);
        }

        /// <summary>
        /// A null transid applies no id filter and pages through all active transfers.
        /// </summary>
        public PagedDataDto<Dao.Contract.Domain.WarehouseTransaction> SearchById(Guid? transid, int pageindex, int pagesize, string sortingColumn, SortDirection sortingDirection)
        {
            var session = DoGetSession();

            ICriteria crit = session.CreateCriteria<Dao.Contract.Domain.WarehouseTransaction>();

            crit.Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));

            if (transid != null)
            {
                crit.Add(Restrictions.Where<Dao.Contract.Domain.WarehouseTransaction>(x => x.Id == transid));
            }

            return GetPagedData(pageindex, pagesize, sortingColumn, sortingDirection, ref crit, ref crit);
        }

        /// <summary>
        /// Runs two separate queries, one for transfers that have a target in the warehouse and one
        /// for transfers whose source is the warehouse. Source matches are appended after target
        /// matches, with no paging or sorting.
        /// </summary>
        public List<Dao.Contract.Domain.WarehouseTransaction> SearchAllTransaction(Guid whid, Guid? product = null)
        {
            var session = DoGetSession();

            ICriteria targetcrit = session.CreateCriteria<Dao.Contract.Domain.WarehouseTransaction>();
            ICriteria targetcrit2 = session.CreateCriteria<Dao.Contract.Domain.WarehouseTransaction>();

            // This sub-criteria inner-joins the targets of the first query only, so the warehouse
            // condition on targets does not affect the source query.
            ICriteria crit = targetcrit.CreateCriteria("WarehouseTransactionTargets");
            if (product != null)
            {
                // The product restriction is added to both queries through their own Items joins.
                ICriteria itemcrit = targetcrit.CreateCriteria("Items");
                ICriteria itemcrit2 = targetcrit2.CreateCriteria("Items");
                itemcrit.Add(Restrictions.Where<Dao.Contract.Domain.WarehouseTransactionItem>(x => x.Product.Id == product));
                itemcrit2.Add(Restrictions.Where<Dao.Contract.Domain.WarehouseTransactionItem>(x => x.Product.Id == product));
            }



            targetcrit.Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));
            targetcrit2.Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));
            crit.Add(Restrictions.Where<Dao.Contract.Domain.WarehouseTransactionTarget>(x => x.Warehouse.Id == whid));
            targetcrit2.Add(Restrictions.Where<Dao.Contract.Domain.WarehouseTransaction>(x => x.SourceWarehouse.Id == whid));

            var firstquery = targetcrit.List<Dao.Contract.Domain.WarehouseTransaction>();
            var secondquery = targetcrit2.List<Dao.Contract.Domain.WarehouseTransaction>();

            List<Dao.Contract.Domain.WarehouseTransaction> transactions = firstquery.ToList();
            List<Dao.Contract.Domain.WarehouseTransaction> sourceTransactions = secondquery.ToList();
            transactions.AddRange(sourceTransactions);
            return transactions;

        }

    
        /// <summary>
        /// Unlike SearchWithPaging, whid matches only the source warehouse. A target id may match a
        /// target's warehouse, person or institution.
        /// </summary>
        public PagedDataDto<Dao.Contract.Domain.WarehouseTransaction> SearchByAct(Guid? targetid, DateTime? date, DateTime? dateto, Guid? whid, int pageindex, int pagesize, string sortingColumn, SortDirection sortingDirection)
        {
            var session = DoGetSession();

            ICriteria crit = session.CreateCriteria<Dao.Contract.Domain.WarehouseTransaction>();


            crit.Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));

            if (whid != null)
            {
                crit.Add(Restrictions.Where<Dao.Contract.Domain.WarehouseTransaction>(x => x.SourceWarehouse.Id == whid));
            }
            if (date != null)
            {
                crit.Add(Restrictions.Where<Dao.Contract.Domain.WarehouseTransaction>(x => (x.TransferDate == null && x.CreateDate >= date) || x.TransferDate >= date));
            }
            if (dateto != null)
            {
                crit.Add(Restrictions.Where<Dao.Contract.Domain.WarehouseTransaction>(x => (x.TransferDate == null && x.CreateDate <= dateto) || x.TransferDate <= dateto));
            }


            // The targets join is created even when targetid is null, so transfers without targets
            // are left out of every result.
            ICriteria targetcrit = crit.CreateCriteria("WarehouseTransactionTargets");

            if (targetid != null)
            {
                targetcrit.Add(Restrictions.Where<Dao.Contract.Domain.WarehouseTransactionTarget>(x => x.Warehouse.Id == targetid || x.Person.Id == targetid || x.Institution.Id == targetid));
            }

            return GetPagedData(pageindex, pagesize, sortingColumn, sortingDirection, ref crit, ref crit);
        }


        /// <summary>
        /// Spring's transaction attribute runs the procedure call inside a transaction when the DAO
        /// is invoked through its proxy.
        /// </summary>
        [TransactionAttribute]
        public void GenerateDummySalesData(List<Guid> transactionsids, Guid distributorId)
        {
            var @params = new List<SqlParameter>();
            // The transaction ids travel as the single @IDs parameter, with the distributor id as
            // a uniqueidentifier.
            @params.AddIdArrayParam("@IDs", transactionsids);
            @params.AddParameter("@distributorId", SqlDbType.UniqueIdentifier, distributorId);

            // Runs the named stored procedure for its side effects; nothing is returned to the
            // caller.
            ExecuteNativeQuery("proc_T3710_WHTRANSACTION_generateDummySales", @params);

        }
    }
}
