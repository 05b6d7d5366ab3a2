/*
 * Maps shares to T0353_CLMSHARE: who shared, the person, institution and e-mail it was shared to,
 * the URL, visit statistics and a validity window. Each reference is read-only over the column of
 * its id property and is fetched by an outer join in the same query.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping;

public class CLMShareMapping : BaseMap<CLMShare>
{
    public CLMShareMapping() : base(353, Cluster.VersionId_1)
    {
        Table("`T0353_CLMSHARE`");
        Schema("dbo");
        Map(x => x.PresentationId).Column("ID_0300_STDQUESTIONAIRE");
        References(x => x.Presentation).Column("ID_0300_STDQUESTIONAIRE").Class<StdQuestionaire>().Fetch.Join().ReadOnly();
        Map(x => x.UserId).Column("ID_0090_SHAREDBY");
        References(x => x.User).Column("ID_0090_SHAREDBY").Class<User>().Fetch.Join().ReadOnly();
        Map(x => x.PersonId).Column("ID_0010_SHAREDTO");
        References(x => x.Person).Column("ID_0010_SHAREDTO").Nullable().Class<Person>().Fetch.Join().ReadOnly();
        Map(x => x.InstitutionId).Column("ID_0012_SHAREDTO");
        References(x => x.Institution).Column("ID_0012_SHAREDTO").Nullable().Class(typeof(Institution)).Fetch.Join().ReadOnly();
        // Because the collection is inverse, each link's own ShareId writes the key, so ShareId
        // must be set before flush. AllDeleteOrphan saves and deletes links together with the
        // share, and deletes any link removed from the collection.
        HasMany(x => x.VisitedLinks).KeyColumn("ID_0353_CLMSHARE").Inverse().Cascade.AllDeleteOrphan().Fetch.Join();
        Map(x => x.Email).Column("SHAREDTO_EMAIL_0353");
        Map(x => x.Url).Column("URL_0353");
        Map(x => x.FirstVisitDate).Column("FIRSTVISIT_0353");
        Map(x => x.LastVisitDate).Column("LASTVISIT_0353");
        Map(x => x.VisitCount).Column("VISITCOUNT_0353"); 
        Map(x => x.ValidFrom).Column("VALIDFROM_0353");
        Map(x => x.ValidTo).Column("VALIDTO_0353");
        Map(x => x.MediaShareTypeId).Column("ID_0023_MEDIA_SHARE_TYPE");
    }
}
