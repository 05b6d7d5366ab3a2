/*
 * Maps CoValue to T3111_COVALUE, where a value and a label are tied to a contract, a field and a
 * type.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class CoValueMapping : BaseMap<CoValue>
{
	public CoValueMapping()
		: base(3111, Cluster.VersionId_1, true, true)
	{
		Table("`T3111_COVALUE`");
		Schema("dbo");

		Map(x => x.Value, "VALUE_3111");
		Map(x => x.Label, "LABEL_3111");
		// ContractMapping's Values collection keys on this ID_3100_CONTRACT column and is inverse,
		// so this reference is what writes that column.
		References(x => x.Contract).Class(typeof(ContractDomain)).Column("ID_3100_CONTRACT").Fetch.Select();
		References(x => x.Field).Class(typeof(CoField)).Column("ID_3108_COFIELD").Fetch.Select();
		References(x => x.Type).Class(typeof(DramerexType)).Column("ID_0023_COTYPE").Fetch.Select();

	}
}
