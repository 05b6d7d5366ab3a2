/*
 * Maps UserExternalIdentity to dbo.T0089_USER_EXT_IDENTITY, storing a provider, external id, UPN
 * and tenant per row, each linked to one User through ID_0090_USER and loaded by a separate
 * select.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class UserExternalIdentityMapping : BaseMap<UserExternalIdentity>
    {
        public UserExternalIdentityMapping()
            : base(89, Cluster.VersionId_1, true, true)
        {
            Table("`T0089_USER_EXT_IDENTITY`");
            Schema("dbo");
            Map(x => x.Provider).Column("PROVIDER_0089");
            Map(x => x.ExternalId).Column("EXTERNALID_0089");
            Map(x => x.Upn).Column("UPN_0089");
            Map(x => x.TenantId).Column("TENANTID_0089");
            References(x => x.User).Class(typeof(User)).Column("ID_0090_USER").Fetch.Select();
        }
    }
}
