/*
 * Maps CoTypeDetail to T3122_COTYPEDETAIL, storing two flag columns and a contract-type reference.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class CoTypeDetailMapping : BaseMap<CoTypeDetail>
{
	public CoTypeDetailMapping()
		: base(3122, Cluster.VersionId_3, true, true)
	{
		Table("`T3122_COTYPEDETAIL`");
		Schema("dbo");

		Map(x => x.IsForPerson, "ISFORPERSONS_3122");
		Map(x => x.IsForInstitution, "ISFORINSTITUTIONS_3122");
		// This is the only reference here without Fetch.Select(), so it keeps the default fetch
		// mode.
		References(x => x.Type).Class(typeof(DramerexType)).Column("ID_0023_COTYPE");
	}
}
