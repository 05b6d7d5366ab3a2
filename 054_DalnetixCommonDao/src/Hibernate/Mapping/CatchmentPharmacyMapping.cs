/*
 * Maps a catchment record that ties a user to a person or an institution. It also holds a relation
 * type, an optional cooperative person or institution, a product group and a percentage.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class CatchmentPharmacyMapping : BaseMap<CatchmentPharmacy>
    {
        public CatchmentPharmacyMapping()
            : base(19, Cluster.VersionId_3)
        {
            Table("`T0019_CATCHMENTPHARMACY`");
            Schema("dbo");

            // The user is required, while person and institution are explicitly nullable, so a row
            // can point at either party.
            References(x => x.User).Class<User>().Not.Nullable().Column("ID_0090_USER").Fetch.Select();
            References(x => x.Person).Class<Person>().Nullable().Column("ID_0010_PERSON").Fetch.Select();
            // Only the institution is join-fetched; every other reference in this mapping loads
            // through a separate select.
            References(x => x.Institution).Class<Institution>().Nullable().Column("ID_0012_INSTITUTION").Fetch.Join();
            References(x => x.Type).Class<DramerexType>().Column("ID_0023_RELATIONTYPE").Fetch.Select();
            References(x => x.CooperativePerson).Class<Person>().Column("ID_0010_COOPERATIVEPERSON").Fetch.Select();
            References(x => x.CooperativeInstitution).Class<Institution>().Column("ID_0012_COOPERATIVEINSTITUTION").Fetch.Select();
            References(x => x.ProductGroup).Class<ProductGroup>().Column("ID_0607_PRODUCTGROUP").Fetch.Select();
            Map(x => x.Percentage, "PERCENTAGE_0019");
        }
    }
}
