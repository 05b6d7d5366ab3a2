/*
 * Maps ContractTemplateStateRight to T3120_COTEMPCOSTATERIGHT. Each row joins a contract type, a
 * state-machine StateRight and a ContractTemplate through three foreign keys.
 */
using Dalnetix.Common.Domain;
using Dalnetix.StateMachine.Domain;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class ContractTemplateStateRightMapping : BaseMap<ContractTemplateStateRight>
{
	public ContractTemplateStateRightMapping() : base(3120, Cluster.VersionId_2, true, true)
	{
		Table("`T3120_COTEMPCOSTATERIGHT`");
		Schema("dbo");

		References(x => x.CoType).Class(typeof(DramerexType)).Column("ID_0023_COTYPE").Fetch.Select();
		References(x => x.StateRight).Class(typeof(Dalnetix.StateMachine.Domain.StateRight)).Column("ID_0027_STATERIGHT").Fetch.Select();
		// The template key column here is ID_3107_COTEMPLATE, whereas ContractMapping stores its
		// template in ID_3107_COTEMP.
		References(x => x.Template).Class(typeof(ContractTemplate)).Column("ID_3107_COTEMPLATE").Fetch.Select();
	}
}
