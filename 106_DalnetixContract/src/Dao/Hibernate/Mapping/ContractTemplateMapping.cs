/*
 * Maps ContractTemplate to T3107_COTEMP with Data, Name and Sorder columns and a contract-type
 * reference.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class ContractTemplateMapping : BaseMap<ContractTemplate>
{
	public ContractTemplateMapping() : base(3107, Cluster.VersionId_1, true, true)
	{
		Table("`T3107_COTEMP`");
		Schema("dbo");

		// Data has no CustomSqlType, unlike the ntext descriptions in ContractMapping.
		Map(x => x.Data, "TEMPLATE_3107");
		Map(x => x.Name, "NAME_3107");
		Map(x => x.Sorder, "SORDER_3107");
		References(x => x.Type).Class(typeof(DramerexType)).Column("ID_0023_COTYPE").Fetch.Select();
	}
}
