using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class LinkMapping : BaseMap<Link>
    {
        /// <summary>
        /// The base call uses VersionId_3.
        /// </summary>
        public LinkMapping() : base(902, Cluster.VersionId_3, true, true)
        {
            Table("`T0902_LINK`");
            Schema("dbo");
            Map(x => x.Name, "NAME_0902");
            Map(x => x.Url, "URL_0902");
            Map(x => x.Icon, "ICON_0902");
            Map(x => x.Published, "PUBLISHED_0902");
            // LinkType is a DramerexType reference that cannot be null, so every Link needs a type
            // before it is saved.
            References(x => x.LinkType)
                  .Class<DramerexType>()
                  .Not.Nullable()
                  .Column("ID_0023_LINKTYPE")
                  .Fetch.Select();
        }
    }
}
