/*
 * Maps Manufacturer onto dbo T5040_MANUFACTURER as plain columns only, with no references; Line1
 * is stored in ADDLINE1_5040.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class ManufacturerMapping : BaseMap<Manufacturer>
	{
		public ManufacturerMapping() : base(5040u, Cluster.VersionId_1, true, true)
		{
			// The backticks make NHibernate quote the table name when it builds SQL.
			Table("`T5040_MANUFACTURER`");
			base.Schema("dbo");
			Map((Manufacturer x) => x.Name, "NAME_5040");
			Map((Manufacturer x) => x.Idno1, "IDNO1_5040");
			Map((Manufacturer x) => x.Line1, "ADDLINE1_5040");
			Map((Manufacturer x) => x.City, "CITY_5040");
			Map((Manufacturer x) => x.Zip, "ZIP_5040");
			Map((Manufacturer x) => x.Note, "NOTE_5040");
		}
	}
}
