using dalnetix.Core.Values.Warehouse;
using dalnetix.Data.Sql.Warehouse;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using System.Collections.Generic;
using System.Linq;

namespace dalnetix.Core.Objects.Warehouse.StaticLists
{
    /// <summary>
    /// Process-wide cached list of stock operations, loaded once when Instance is created.
    /// </summary>
    public class WarehouseOperationTypeSL
    {
        public static readonly WarehouseOperationTypeSL Instance = new WarehouseOperationTypeSL();

        /// <summary>
        /// When BaseVO.DisableStaticLists is set, every read queries the store again and the cached
        /// list is bypassed.
        /// </summary>
        public List<WarehouseOperationVO> List { get { return BaseVO.DisableStaticLists ? welvolor.dalnetix.Core.Objects.BaseBO<WarehouseOperationVO, WarehouseOperationDO>.List().ToList() : list; } private set { list = value; } }

        private List<WarehouseOperationVO> list;

        private WarehouseOperationTypeSL()
        {
            reload();
        }

        /// <summary>
        /// avlepse item pou exei to sigkekrimeno id sti lista tou StaticList.
        /// </summary>
        /// <param name="pId">to id pou psaxnoume</param>
        /// <returns>oti vrike, i null an den uparxei i an to id den einai swsto</returns>
        public WarehouseOperationVO GetItemById(System.Guid pId)
        {
            // Returns null when no operation has this id.
            WarehouseOperationVO retItem = List.Find(o => o.Id == pId);

            return retItem;
        }

        public WarehouseOperationVO GetItemByType(OperationType type)
        {
            // Returns the first operation of the given type, or null when none matches.
            WarehouseOperationVO retItem = List.Find(o => o.Type == type);

            return retItem;
        }

        /// <summary>
        /// Call after operations change in the store, otherwise the cached list stays stale.
        /// </summary>
        public void reload()
        {
            List = welvolor.dalnetix.Core.Objects.BaseBO<WarehouseOperationVO, WarehouseOperationDO>.List().ToList();
        }
    }
}
