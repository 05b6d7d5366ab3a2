/*
 * Maps CoTypeInGroup to T3121_COTYPEINGROUP, which links a contract type to a group and stores an
 * EditFrom date.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class CoTypeInGroupMapping : BaseMap<CoTypeInGroup>
{
	public CoTypeInGroupMapping() : base(3121, Cluster.VersionId_3, true, true)
	{
		Table("`T3121_COTYPEINGROUP`");
		Schema("dbo");

		References(x => x.Type).Class(typeof(DramerexType)).Column("ID_0023_COTYPE").Fetch.Select();
		References(x => x.Group).Class(typeof(Dalnetix.Common.Domain.Group)).Column("ID_0092_GROUP").Fetch.Select();
		// EditFrom is read and written through UtcDateTimeTypeWithConversion rather than the
		// default DateTime mapping.
		Map(x => x.EditFrom, "EDITFROM_3121").CustomType<UtcDateTimeTypeWithConversion>();
	}
}
