/*
 * Maps Institution onto dbo T0012_INSTITUTION. The constructor sets the table and schema, then
 * MapProperties adds the scalar columns, two required many-to-one links and two inverse child
 * collections.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class InstitutionMapping : BaseMap<Institution>
	{
		public InstitutionMapping() :base(12u, Cluster.VersionId_1, true, true)
		{
			Table("`T0012_INSTITUTION`");
			base.Schema("dbo");
			MapProperties();
		}

		private void MapProperties()
		{
			Map((Institution x) => x.CompType, "COMPTYPE_0012");
			Map((Institution x) => x.Idno1, "IDNO1_0012");
			Map((Institution x) => x.Idno2, "IDNO2_0012");
			Map((Institution x) => x.Idno3, "IDNO3_0012");
			Map((Institution x) => x.Name, "NAME_0012");
			Map((Institution x) => x.Ico, "ICO_0012");
			Map((Institution x) => x.Dic, "DIC_0012");
			Map((Institution x) => x.IBAN, "IBAN_0012");
			Map((Institution x) => x.PrintName, "PRINTNAME_0012");
			Map((Institution x) => x.SortName, "SORTNAME_0012");
			Map((Institution x) => x.Vdl, "VDL_0012");
			// Address and institution type must be non-null, and each is loaded by its own select
			// rather than by a join.
			References((Institution x) => x.Address).Class(typeof(Address)).Not.Nullable()
				.Column("ID_0011_ADDRESS")
				.Fetch.Select();

			References((Institution x) => x.InstitutionType).Class(typeof(DramerexType)).Not.Nullable()
				.Column("ID_0023_INSTTYPE")
				.Fetch.Select();

			// Inverse means the child side's reference owns the foreign key, so adding to this bag
			// alone does not write ID_0012_INSTITUTION; a bag keeps no order.
			HasMany((Institution x) => x.IntsUntis).KeyColumn("ID_0012_INSTITUTION")
				.Inverse()
				.Fetch.Select()
				.AsBag();

			// Workplaces use the key column ID_0012, not the ID_0012_INSTITUTION form used by the
			// other collection.
			HasMany((Institution x) => x.Workplaces).KeyColumn("ID_0012")
				.Inverse()
				.Fetch.Select()
				.AsBag();
		}
	}
}
