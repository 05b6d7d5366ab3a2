/*
 * Maps OrgUnitTree rows in dbo T0102_ORGUNITTREE. Each row holds root, child and parent references
 * in columns with the 0100 suffix, and none of them cascades.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class OrgUnitTreeMapping : BaseMap<OrgUnitTree>
	{
		public OrgUnitTreeMapping()
			: base(102u, Cluster.VersionId_2, true, true)
		{
			Table("`T0102_ORGUNITTREE`");
			base.Schema("dbo");
			References(x => x.Root, "ID_0100_ROOT")
				.Fetch.Select().Cascade
				.None();
			References(x => x.Child, "ID_0100_CHILD")
				.Fetch.Select()
				.Cascade.None();
			References(x => x.Parent, "ID_0100_PARENT")
				.Fetch.Select()
				.Cascade.None();
		}
	}
}
