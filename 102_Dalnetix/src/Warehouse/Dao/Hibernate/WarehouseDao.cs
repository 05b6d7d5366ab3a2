/*
 * Reads warehouses and their inventory through NHibernate inside read-only Spring transactions.
 * FindByUserIds filters active warehouses by user with LINQ; GetInventory runs a named query and
 * turns each raw row into a WarehouseInventory through PopulateInventory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Dao.Contract.Domain;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Warehouse.Dao.Hibernate
{
    public class WarehouseDao : HibernateDao<Contract.Domain.Warehouse>, IWarehouseDao
    {
        [Transaction(ReadOnly = true)]
        public IList<Contract.Domain.Warehouse> FindByUserIds(IEnumerable<Guid> ids, bool includeAllStates)
        {
            // The LINQ provider translates ids.Contains into a filter on the user id; nothing runs
            // until ToList.
            IQueryable<Contract.Domain.Warehouse> qry = GetActive(false).Where(w => ids.Contains(w.User.Id));

            // With includeAllStates false, only warehouses in state Open are kept.
            if (!includeAllStates)
                qry = qry.Where(w => w.Status == WarehouseStatus.Open);
            
            return qry.ToList();
        }

        [Transaction(ReadOnly = true)]
        public IList<WarehouseInventory> GetInventory(Guid warehouseid, int zeroamount = 1)
        {
            // The named query yields untyped rows, each an object array; zeroamount is passed
            // through unchanged.
            IList res = DoGetSession(true).GetNamedQuery("WarehouseInventoryQuery")
                .SetParameter("warehouseid", warehouseid)
                .SetParameter("zeroamount", zeroamount)
                .List();

            List<WarehouseInventory> list = new List<WarehouseInventory>();

            foreach (object[] cur in res)
            {
                list.Add(PopulateInventory(cur));
            }

            return list;
        }
        /// <summary>
        /// Depends on column order: product id, batch, amount, expiration date, price, SAP number.
        /// Amount and price are unboxed, so a null there throws; batch and SapNumber use as and
        /// become null.
        /// </summary>
        private WarehouseInventory PopulateInventory(object[] cur)
        {
            WarehouseInventory inv = new WarehouseInventory();
            inv.ProductId = (Guid) cur[0];
            inv.Batch = cur[1] as string;
            inv.Amount =  (decimal)cur[2];
            inv.ExpirationDate = (DateTime?) cur[3];
            // ToUtcDate runs only when a date exists, since Value on an empty nullable throws.
            if (inv.ExpirationDate.HasValue)
                inv.ExpirationDate = inv.ExpirationDate.Value.ToUtcDate();
            inv.Price = (decimal) cur[4];
            inv.SapNumber = cur[5] as string;
            return inv;
        }

    }
}
