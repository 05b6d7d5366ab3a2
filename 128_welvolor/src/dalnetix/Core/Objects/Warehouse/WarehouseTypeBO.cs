/*
 * Specialises TypeBO for warehouse types, and both constructors make sure Values is set, using an
 * empty value object in place of null.
 */
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Core.Objects;

namespace dalnetix.Core.Objects.Warehouse
{
    public class WarehouseTypeBO : TypeBO<WarehouseTypeVO>
    {
        public WarehouseTypeBO()
        {
            this.Values = new WarehouseTypeVO();
        }

        public WarehouseTypeBO(WarehouseTypeVO pVO)
        {
            this.Values = pVO ?? new WarehouseTypeVO();
        }
    }
}
