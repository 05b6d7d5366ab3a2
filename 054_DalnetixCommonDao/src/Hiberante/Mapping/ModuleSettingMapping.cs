/*
 * Maps ModuleSetting onto dbo T0055_MODULESETTING: a key, application and section type references,
 * and description, value, data, schema and administrable columns. It passes Cluster.VersionId_3
 * where most mappings here pass VersionId_1.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class ModuleSettingMapping : BaseMap<ModuleSetting>
	{
		public ModuleSettingMapping() : base(55u, Cluster.VersionId_3, true, true)
		{
			Table("`T0055_MODULESETTING`");
			base.Schema("dbo");
			Map((ModuleSetting x) => x.Key, "KEY_0055");
			// Application and Section are both DramerexType rows and both nullable, unlike most DramerexType
			// references here.
			References((ModuleSetting x) => x.Application).Class(typeof(DramerexType))
				.Column("ID_0023_APPLICATION")
				.Fetch.Select();

			References((ModuleSetting x) => x.Section).Class(typeof(DramerexType))
				.Column("ID_0023_SECTION")
				.Fetch.Select();

			Map((ModuleSetting x) => x.Description, "DESC_0055");
			Map((ModuleSetting x) => x.Value, "VALUE_0055");
			Map((ModuleSetting x) => x.Data, "DATA_0055");
			// The entity's Schema property is an ordinary data column and has nothing to do with
			// the base.Schema("dbo") table schema set above.
			Map((ModuleSetting x) => x.Schema, "SCHEMA_0055");
			Map((ModuleSetting x) => x.Administrable, "ADMINISTRABLE_0055");
		}
	}
}
