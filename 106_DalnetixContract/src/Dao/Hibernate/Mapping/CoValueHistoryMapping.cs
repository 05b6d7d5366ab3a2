/*
 * Maps CoValueHistory to T3117_COVALUEHISTORY. It has the same value, label, contract, field and
 * type columns that CoValueMapping uses for T3111_COVALUE, with a _3117 suffix.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class CoValueHistoryMapping : BaseMap<CoValueHistory>
{
	public CoValueHistoryMapping()
		: base(3117, Cluster.VersionId_1, true, true)
	{
		Table("`T3117_COVALUEHISTORY`");
		Schema("dbo");

		Map(x => x.Value, "VALUE_3117");
		Map(x => x.Label, "LABEL_3117");
		// Each reference is fetched with its own SELECT, not through a join.
		References(x => x.Contract).Class(typeof(ContractDomain)).Column("ID_3100_CONTRACT").Fetch.Select();
		References(x => x.Field).Class(typeof(CoField)).Column("ID_3108_COFIELD").Fetch.Select();
		References(x => x.Type).Class(typeof(DramerexType)).Column("ID_0023_COTYPE").Fetch.Select();

	}
}
