/*
 * Maps ObjectType onto dbo T0002_BETYPE using ClassMap directly, so its id column ID_0002 is
 * declared explicitly here.
 */
using Dalnetix.Core.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class ObjectTypeMapping : ClassMap<ObjectType>
	{
		public ObjectTypeMapping()
		{
			Table("`T0002_BETYPE`");
			Schema("dbo");
			Id(x => x.Id, "ID_0002");
			Map(x => x.Key, "KEY_0002");
			Map(x => x.Name, "NAME_0002");
			Map(x => x.Syncfromclientorder, "SYNCFROMCLIENTORDER_0002");
		}
	}
}
