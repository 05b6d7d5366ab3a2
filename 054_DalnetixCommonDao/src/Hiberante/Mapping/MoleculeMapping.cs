/*
 * Maps Molecule onto dbo T0602_MOLECULE with one column beyond the base mapping: Inn in INN_0602.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class MoleculeMapping : BaseMap<Molecule>
	{
		public MoleculeMapping() : base(602u, Cluster.VersionId_1, true, true)
		{
			Table("`T0602_MOLECULE`");
			base.Schema("dbo");
			Map((Molecule x) => x.Inn, "INN_0602");
		}
	}
}
