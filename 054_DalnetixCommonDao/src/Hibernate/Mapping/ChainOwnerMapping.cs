/*
 * Maps chain ownership rows holding a role id, a deny flag and a chain value as plain columns. The
 * role is kept as a raw id, not as a Role reference.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class ChainOwnerMapping : BaseMap<ChainOwner>
    {
        public ChainOwnerMapping()
            : base(31, Cluster.VersionId_1, false)
        {
            Table("`T0031_CHAINOWNERS`");
            Schema("dbo");

            Map(x => x.RoleId, "ID_0096_ROLE");
            Map(x => x.Deny, "DENY_0031");
            Map(x => x.Chain, "CHAIN_5012");
        }
    }
}
