/*
 * Maps MultitargetActivity as a lazily proxied subclass that holds Relbe1Type in ID_0002_RELBE1.
 */
using Dalnetix.Common.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class MultitargetActivityMapping : SubclassMap<MultitargetActivity>
	{
		public MultitargetActivityMapping()
		{
			LazyLoad();
			Map((MultitargetActivity x) => x.Relbe1Type, "ID_0002_RELBE1");
			// The string "null" is NHibernate's special discriminator value for rows whose
			// discriminator column is SQL NULL.
			DiscriminatorValue("null");
		}
	}
}
