/*
 * Maps Tag to dbo.T0007_Tag with only a name and a SeeAll column; UserTagMapping joins to these
 * rows through ID_0007_TAG.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class TagMapping : BaseMap<Tag>
    {
        public TagMapping()
            : base(7, Cluster.VersionId_1, true, true)
        {
            Table("`T0007_Tag`");
            Schema("dbo");
            Map(x => x.Name).Column("NAME_0007");
            Map(x => x.SeeAll).Column("SEEALL_0007");
        }
    }
}
