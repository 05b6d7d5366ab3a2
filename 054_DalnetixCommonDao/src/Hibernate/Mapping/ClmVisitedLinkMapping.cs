/*
 * Maps per-URL visit records of a share to T0354_CLMVISITEDLINK. CLMShare's inverse VisitedLinks
 * collection relies on ShareId here to write the key.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping;

public class ClmVisitedLinkMapping : BaseMap<CLMVisitedLink>
{
    public ClmVisitedLinkMapping() : base(354, Cluster.VersionId_1)
    {
        Table("`T0354_CLMVISITEDLINK`");
        Schema("dbo");
        Map(x => x.ShareId).Column("ID_0353_CLMSHARE");
        // This reference is read-only, so the column is written only once, through ShareId.
        References(x => x.Share).Column("ID_0353_CLMSHARE").Class<CLMShare>().Fetch.Select().ReadOnly();
        Map(x => x.Url).Column("URL_0354");
        Map(x => x.FirstVisit).Column("FIRSTVISIT_0354").Nullable();
        Map(x => x.LastVisit).Column("LASTVISIT_0354").Nullable();
        Map(x => x.VisitCount).Column("VISITCOUNT_0354");
    }
}
