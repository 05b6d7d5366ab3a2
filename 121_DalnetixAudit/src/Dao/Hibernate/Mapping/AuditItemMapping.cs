/*
 * Maps audit items to the dbo T0181 table, each linked to its header through the ID_0180_AUDIT
 * column.
 */
using Dalnetix.Audit.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Audit.Dao.Hibernate.Mapping
{
    public class AuditItemMapping : BaseMap<AuditItem>
    {
        public AuditItemMapping()
        : base(181, Cluster.VersionId_1)
        {
            Table("`T0181_AUDIT_ITEM`");
            Schema("dbo");
            Map(x => x.Key).Column("KEY_0181");
            // Value is stored as nvarchar(max), so long texts are not bound to a fixed column
            // width.
            Map(x => x.Value).CustomType("StringClob").CustomSqlType("nvarchar(max)").Column("VALUE_0181");
            Map(x => x.NumericValue).Column("NUMERICVALUE_0181");
            Map(x => x.DateValue).Column("DATEVALUE_0181")
                .CustomType<UtcDateTimeTypeWithConversion>();

            // This is the same column the header's Items collection uses as its key.
            References(x => x.Audit).Class<AuditHeader>().Column("ID_0180_AUDIT").Fetch.Select();
        }
    }
}
