/*
 * Maps token audit items to the dbo T0183 table, each tied to its header by ID_0182_TOKENAUDIT.
 */
using Dalnetix.Audit.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Audit.Dao.Hibernate.Mapping
{
    public class TokenAuditItemMapping : BaseMap<TokenAuditItem>
    {
        public TokenAuditItemMapping()
        : base(183, Cluster.VersionId_1)
        {
            Table("`T0183_TOKENAUDIT_ITEM`");
            Schema("dbo");

            Map(x => x.UserData).Column("USERDATA_0183");
            Map(x => x.Date).Column("DATE_0183").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.ErrorMessage).Column("ERRMSG_0183");

            // This column is also the key of the header's Items collection.
            References(x => x.TokenAudit).Class<TokenAuditHeader>().Column("ID_0182_TOKENAUDIT").Fetch.Select();
        }
    }
}
