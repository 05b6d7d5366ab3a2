/*
 * Maps ProductGroupSpecialization rows, each pairing a ProductGroup with a Specialization in
 * dbo.T0609_PRODUCTGROUP_SPECIALIZATION.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class ProductGroupSpecializationMapping : BaseMap<ProductGroupSpecialization>
    {
        public ProductGroupSpecializationMapping() : base(609, Cluster.VersionId_3, true, true)
        {
            Table("`T0609_PRODUCTGROUP_SPECIALIZATION`");
            Schema("dbo");
            // Neither reference is Not.Nullable, so the mapping allows either side to be null, and
            // each is read by its own select.
            References(x => x.ProductGroup).Class<ProductGroup>().Column("ID_0607_PRODUCTGROUP").Fetch.Select();
            References(x => x.Specialization).Class<Specialization>().Column("ID_1001_SPECIALIZATION").Fetch.Select();
        }
    }
}
