/*
 * Maps OrgUnitType onto dbo T0101_ORGUNITTYPE with key, name and sort order. OrgUnitMapping's
 * ID_0101_ORGUNITTYPE column carries this table's suffix.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class OrgUnitTypeMapping : BaseMap<OrgUnitType>
	{
		public OrgUnitTypeMapping() : base(101u, Cluster.VersionId_1, true, true)
		{
			Table("`T0101_ORGUNITTYPE`");
			base.Schema("dbo");
			Map((OrgUnitType x) => x.Key, "KEY_0101");
			Map((OrgUnitType x) => x.Name, "NAME_0101");
			Map((OrgUnitType x) => x.Sorder, "SORDER_0101");
		}
	}
}
