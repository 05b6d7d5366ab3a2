/*
 * Base for exporters tied to one T0055_MODULESETTING row chosen by Key. GetOldData reads that
 * row's XML, and GetUpdateSql builds a batch that writes new XML back and calls
 * proc_T0001_BE_refresh_for_sync.
 */
using System.Xml.Linq;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
	public abstract class BaseModuleSettingExporter : BaseDataExporter
	{
		protected readonly string Key;

		protected BaseModuleSettingExporter(string key)
		{
			this.Key = key;
		}

		 protected XDocument GetOldData()
		{
		    return XDocument.Parse(SqlHelper.ExecuteScalar("select DATA_0055 as DATA from T0055_MODULESETTING where KEY_0055 = @key", new[] { new SqlParameter("@key", Key) }).ToString());
		}

		 protected string GetUpdateSql(XDocument file)
		{
		    // Single quotes are doubled so the XML and the key stay inside their string literals.
		    return $@"
SET NOCOUNT ON
declare @data nvarchar(max) = N'{file.ToString().Replace("'", "''")}'
declare @id uniqueidentifier = (select ID_0055 from T0055_MODULESETTING where KEY_0055 = '{Key?.Replace("'", "''")}')
update T0055_MODULESETTING
set CHANGEUSER_0055 = N'import_at', CHANGEDATE_0055 = current_timestamp, DATA_0055 = @data
where ID_0055 = @id

exec proc_T0001_BE_refresh_for_sync @id, 55, 'import_at'";
		}
	}
}	
