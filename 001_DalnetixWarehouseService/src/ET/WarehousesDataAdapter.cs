using System.Collections.Generic;
using System.Linq;
using Dalnetix.EnumerationTables;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Dto.Helper;

namespace Dalnetix.Warehouse.Service.ET
{
    /// <summary>
    /// Data of the Warehouses enumeration table: every warehouse the DAO lists (flag filter on), as DTOs.
    /// </summary>
    public class WarehousesDataAdapter : IEnumerationDataAdapter<WarehouseDto>
    {
        private readonly IWarehouseDao _warehouseDao;

        public WarehousesDataAdapter(IWarehouseDao warehouseDao)
        {
            _warehouseDao = warehouseDao;
        }

        public IEnumerable<WarehouseDto> GetData()
        {
            return _warehouseDao.List(true).Select(WarehouseExt.CreateDto).ToList();
        }
    }
}
