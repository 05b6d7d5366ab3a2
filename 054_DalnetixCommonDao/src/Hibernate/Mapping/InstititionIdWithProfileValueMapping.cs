/*
 * Maps InstititionIdWithProfileValue keyed by InstitutionId, so rows that share an InstitutionId
 * resolve to a single object within a session.
 */
using Dalnetix.Common.Domain;
using FluentNHibernate.Mapping;
using NHibernate.Type;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class InstititionIdWithProfileValueMapping : ClassMap<InstititionIdWithProfileValue>
    {
        public InstititionIdWithProfileValueMapping()
        {
            Id(x => x.InstitutionId, "InstitutionId");
            Map(x => x.ProfileValue, "ProfileValue");
        }
    }
}
