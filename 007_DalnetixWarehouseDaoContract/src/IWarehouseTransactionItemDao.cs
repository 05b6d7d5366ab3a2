using Dalnetix.Core.Dao;

namespace Dalnetix.Warehouse.Dao.Contract
{
    /// <summary>
    /// Line items of stock transfers; only the generic data access of IDao.
    /// </summary>
    public interface IWarehouseTransactionItemDao : IDao<Domain.WarehouseTransactionItem>
    {
    }
}
