/*
 * Maps DistributorProfileMapping with a plain Fluent NHibernate ClassMap over the T5010
 * distributor table, reading only its Id, ProfileId and DistributorId columns.
 */
using Dalnetix.TOrder.Dao.Contract.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class DistributorProfileMapMapping : ClassMap<DistributorProfileMapping>
    {

        public DistributorProfileMapMapping()
        {
            Table("`T5010_DISTRIBUTOR`");
            Schema("dbo");

            Id(x => x.Id, "Id");
            Map(x => x.ProfileId, "ProfileId");
            Map(x => x.DistributorId, "DistributorId");
        }
    }
}
