/*
 * Maps OrgUnitUserTypeGroup onto dbo T0095_ORGUNIT_TYPE_GROUP as a row linking an OrgUnit, a Group
 * and a DramerexType. All three references are required and each is loaded by its own select, so
 * the mapping declares no scalar columns of its own.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class OrgUnitUserTypeGroupMapping : BaseMap<OrgUnitUserTypeGroup>
	{
		public OrgUnitUserTypeGroupMapping() : base(95u, Cluster.VersionId_1, true, true)
		{
			Table("`T0095_ORGUNIT_TYPE_GROUP`");
			base.Schema("dbo");
			References((OrgUnitUserTypeGroup x) => x.OrgUnit).Class(typeof(OrgUnit)).Not.Nullable()
				.Column("ID_0100_ORGUNIT")
				.Fetch.Select();
			References((OrgUnitUserTypeGroup x) => x.Group).Class(typeof(Group)).Not.Nullable()
				.Column("ID_0092_GROUP")
				.Fetch.Select();
			// The type is a DramerexType row held in the person type column.
			References((OrgUnitUserTypeGroup x) => x.Type).Class(typeof(DramerexType)).Not.Nullable()
				.Column("ID_0023_PERSONTYPE")
				.Fetch.Select();
		}
	}
}
