/*
 * Maps OrgUnit onto dbo T0100_ORGUNIT: name, identifier and sort columns, a type reference, and
 * two inverse bags of period and person links, both keyed by ID_0100_ORGUNIT.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class OrgUnitMapping : BaseMap<OrgUnit>
	{
		public OrgUnitMapping() : base(100u, Cluster.VersionId_2, true, true)
		{
			Table("`T0100_ORGUNIT`");
			Schema("dbo");
			Map((OrgUnit x) => x.Name, "NAME_0100");
			Map((OrgUnit x) => x.Idno1, "IDNO1_0100");
			Map((OrgUnit x) => x.Idno2, "IDNO2_0100");
			Map((OrgUnit x) => x.Idno3, "IDNO3_0100");
			Map((OrgUnit x) => x.Sorder, "SORDER_0100");
			// With Cascade.None, saving or deleting an OrgUnit leaves the referenced type row
			// untouched.
			References(x => x.Type, "ID_0101_ORGUNITTYPE")
				.Fetch.Select()
				.Cascade.None();
			HasMany(x => x.PeriodOrgUnits).KeyColumn("ID_0100_ORGUNIT")
				.Inverse()
				.Fetch.Select()
				.AsBag();
			HasMany(x => x.PersonOrgUnits).KeyColumn("ID_0100_ORGUNIT")
				.Inverse()
				.Fetch.Select()
				.AsBag();
		}
	}
}
