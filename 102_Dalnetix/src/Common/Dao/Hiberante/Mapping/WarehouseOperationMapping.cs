/*
 * Maps WarehouseOperation onto the quoted table T3730_WHOPERATION in schema dbo, binding its four
 * scalar properties to columns that carry the same 3730 suffix as the base-constructor number.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Warehouse.Dao.Contract.Domain;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class WarehouseOperationMapping : BaseMap<WarehouseOperation>
    {
        public WarehouseOperationMapping()
            : base(3730u, Cluster.VersionId_1, true, true)
        {
            Table("`T3730_WHOPERATION`");
            Schema("dbo");

            Map(x => x.Code, "CODE_3730");
            Map(x => x.Description, "DESC_3730");
            Map(x => x.ImmediateProcessing, "IMMEDIATEPROCESSING_3730");
            Map(x => x.Name, "NAME_3730");
        }
    }
}
