/*
 * Maps LinkUserRel rows, each pairing one Link with one User in dbo.T0904_LINK_USER_REL.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class LinkUserRelMapping : BaseMap<LinkUserRel>
    {
        public LinkUserRelMapping() : base(904, Cluster.VersionId_1, true, true)
        {
            Table("`T0904_LINK_USER_REL`");
            Schema("dbo");
            // Both references are Not.Nullable, so a relation needs a Link and a User before it is
            // saved; each is read by its own select.
            References(x => x.Link)
                  .Class<Link>()
                  .Not.Nullable()
                  .Column("ID_0902_LINK")
                  .Fetch.Select();
            References(x => x.User)
                  .Class<User>()
                  .Not.Nullable()
                  .Column("ID_0090_USER")
                  .Fetch.Select();
        }
    }
}
