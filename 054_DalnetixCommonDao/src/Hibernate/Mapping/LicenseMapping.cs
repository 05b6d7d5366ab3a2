/*
 * Maps License to dbo.T0130_LICENSE with its discount, its exclude value and its user.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class LicenseMapping : BaseMap<License>
    {
        public LicenseMapping() : base(130, Cluster.VersionId_3, true, true)
        {
            Table("`T0130_LICENSE`");
            Schema("dbo");
            Map(x => x.Discount, "DISCOUNT_0130");
            Map(x => x.Exclude, "EXCLUDE_0130");
            // The user is join-fetched together with the license, and Cascade.None stops a license
            // save or delete from reaching the user.
            References(x => x.User, "ID_0090_USER").Fetch.Join().Cascade.None();
        }
    }
}
