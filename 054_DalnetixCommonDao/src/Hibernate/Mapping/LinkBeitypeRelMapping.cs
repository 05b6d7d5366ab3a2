using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    /// <summary>
    /// This table links a Link to a DramerexType.
    /// </summary>
    public class LinkBeitypeRelMapping : BaseMap<LinkBeitypeRel>
    {
        public LinkBeitypeRelMapping() : base(903, Cluster.VersionId_1, true, true)
        {
            Table("`T0903_LINK_BEITYPE_REL`");
            Schema("dbo");
            // Neither end can be null, so a row can only be saved when both ends are set.
            References(x => x.Link)
                  .Class<Link>()
                  .Not.Nullable()
                  .Column("ID_0902_LINK")
                  .Fetch.Select();
            // The referenced type column carries the 0023 suffix, the same one used by every
            // DramerexType reference here.
            References(x => x.DramerexType)
                  .Class<DramerexType>()
                  .Not.Nullable()
                  .Column("ID_0023_BEITYPE")
                  .Fetch.Select();
        }
    }
}
