using dalnetix.Core.Values.Warehouse;
using welvolor.dalnetix.Core.Objects.StaticLists;

namespace dalnetix.Core.Objects.Warehouse.StaticLists
{
    /// <summary>
    /// Cached list of the warehouse types.
    /// </summary>
    public class WarehouseTypeSL : DramerexTypeSL<WarehouseTypeVO, WarehouseTypeSL>
    {
        protected WarehouseTypeSL()
        {
        }
    }
}
