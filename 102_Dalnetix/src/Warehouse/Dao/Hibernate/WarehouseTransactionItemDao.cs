/*
 * DAO for WarehouseTransactionItem that adds no members of its own, relying entirely on inherited
 * HibernateDao behavior.
 */
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Dao.Contract.Domain;

namespace Dalnetix.Warehouse.Dao.Hibernate
{
    public class WarehouseTransactionItemDao : HibernateDao<WarehouseTransactionItem>, IWarehouseTransactionItemDao
    {

    }
}
