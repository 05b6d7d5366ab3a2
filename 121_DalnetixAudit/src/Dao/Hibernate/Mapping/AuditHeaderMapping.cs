/*
 * Maps audit headers to the dbo T0180 table, with a UTC-converted date, lookup references loaded
 * by separate selects, and a one-to-many to their items.
 */
using Dalnetix.Audit.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Audit.Dao.Hibernate.Mapping
{
    public class AuditHeaderMapping : BaseMap<AuditHeader>
    {
        /// <summary>
        /// Type number 180 matches the BeTypeNumber set in the AuditHeader constructor.
        /// </summary>
        public AuditHeaderMapping()
        : base(180, Cluster.VersionId_1)
        {
            Table("`T0180_AUDIT`");
            Schema("dbo");
            Map(x => x.Date).Column("DATE_0180").CustomType<UtcDateTimeTypeWithConversion>();

            References(x => x.User).Class<User>().Column("ID_0090_USER").Fetch.Select();
            References(x => x.Application).Class<DramerexType>().Column("ID_0023_APPLICATION").Fetch.Select();
            References(x => x.Section).Class<DramerexType>().Column("ID_0023_SECTION").Fetch.Select();
            References(x => x.Action).Class<DramerexType>().Column("ID_0023_ACTION").Fetch.Select();
            References(x => x.AppInstance).Class<DramerexType>().Column("ID_0023_APPINSTANCE").Fetch.Select();
            References(x => x.Status).Class<DramerexType>().Column("ID_0023_STATUS").Fetch.Select();

            // The item side owns the foreign key (Inverse) and nothing cascades. Saving a header
            // therefore never writes its items, which is why the DAO merges each item itself.
            HasMany(x => x.Items).KeyColumn("ID_0180_AUDIT").Inverse().Cascade.None().Fetch.Select();
        }
    }
}
