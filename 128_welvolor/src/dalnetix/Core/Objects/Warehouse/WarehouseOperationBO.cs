/*
 * Business object for a warehouse operation, with all behavior inherited from BaseBO over
 * WarehouseOperationVO and WarehouseOperationDO; its constructors only forward.
 */
using dalnetix.Core.Objects.Warehouse.StaticLists;
using dalnetix.Core.Values.Warehouse;
using dalnetix.Data.Sql.Warehouse;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Core.Objects.Warehouse
{
    public class WarehouseOperationBO : BaseBO<WarehouseOperationVO, WarehouseOperationDO>
    {
        public WarehouseOperationBO()
        {

        }

        public WarehouseOperationBO(WarehouseOperationVO pVO)
            : base(pVO)
        {
        }
    }
}
