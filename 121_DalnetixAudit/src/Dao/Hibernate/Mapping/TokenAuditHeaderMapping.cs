/*
 * Maps token audit headers to the dbo T0182 table, with a UTC-converted token date and a
 * one-to-many to their items.
 */
using Dalnetix.Audit.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Audit.Dao.Hibernate.Mapping
{
    public class TokenAuditHeaderMapping : BaseMap<TokenAuditHeader>
    {
        public TokenAuditHeaderMapping()
           : base(182, Cluster.VersionId_1)
        {
            Table("`T0182_TOKENAUDIT`");
            Schema("dbo");

            Map(x => x.TokenId).Column("TOKENID_0182");
            Map(x => x.Token).Column("TOKEN_0182");
            Map(x => x.TokenDate).Column("TOKENDATE_0182").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.Recipient).Column("RECIPIENT_0182");
            Map(x => x.Text).Column("TEXT_0182");
            // AuthStatus is persisted in the TOKENSUCCESS column.
            Map(x => x.AuthStatus).Column("TOKENSUCCESS_0182");

            References(x => x.User).Class<User>().Column("ID_0090_USER").Fetch.Select();
            References(x => x.TokenSource).Class<DramerexType>().Column("ID_0023_TOKENSOURCE").Fetch.Select();

            // The collection is inverse and non-cascading. Items are therefore written only
            // through their own DAO, as TokenAuditService does for each item.
            HasMany(x => x.Items).KeyColumn("ID_0182_TOKENAUDIT").Inverse().Cascade.None().Fetch.Select();
        }
    }

}
