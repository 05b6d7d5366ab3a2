/*
 * Maps Object001 onto dbo T0001_BE, keeping the type number as a plain value in ID_0002 rather
 * than as a reference.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class BaseObjectMapping : BaseMap<Object001>
	{
		public BaseObjectMapping() :base(1u, Cluster.VersionId_1, true, true)
		{
			Table("`T0001_BE`");
			base.Schema("dbo");
			Map((Object001 x) => x.BeTypeNumber, "ID_0002");
		}
	}
}
