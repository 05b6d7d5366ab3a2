/*
 * Maps CoState rows to the quoted dbo table T3106_COSTATE: a date column plus contract and
 * state-type foreign keys, each reference loaded by its own SELECT.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class CoStateMapping : BaseMap<CoState>
{
	public CoStateMapping()
		: base(3106, Cluster.VersionId_1, true, true)
	{
		Table("`T3106_COSTATE`");
		Schema("dbo");

		Map(x => x.Date, "DATE_3106");
		References(x => x.Contract).Class(typeof(ContractDomain)).Column("ID_3100_CONTRACT").Fetch.Select();
		References(x => x.State).Class(typeof(DramerexType)).Column("ID_0023_COSTATETYPE").Fetch.Select();
	}
}
