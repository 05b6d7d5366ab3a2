/*
 * Maps UserTag rows in dbo.T0005_USERTAG, which assign Tags to users.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class UserTagMapping : BaseMap<UserTag>
    {
        public UserTagMapping()
            : base(5, Cluster.VersionId_3, true, true)
        {
            Table("`T0005_USERTAG`");
            Schema("dbo");
            References(x => x.Tag).Class(typeof(Tag)).Column("ID_0007_TAG").Fetch.Join();
            // The user is a bare id column, not a reference, while the tag is join-fetched as an
            // entity.
            Map(x => x.UserId).Column("ID_0090_USER");
        }
    }
}
