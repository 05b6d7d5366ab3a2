/*
 * Imports institution rows from XML into the address and institution tables. Export reads rows
 * from GetDataReader and deserializes the first column of each into an InstitutionRow. It hands
 * each row to ExportItem, which fills SqlTemplate placeholders from the row's properties.
 * CustomizeSQL then fills the generated IDs and composed names, and the result runs as one batch.
 * Subclasses extend the script through the virtual SqlTemplate and CustomizeSQL.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Microsoft.Data.SqlClient;
using System;
using System.Data;
using System.Text;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix;
using TelsaVio.Data.Sql;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Linq;
using Serilog;
using System.Reflection;
using System.Linq;
using System.Collections.Concurrent;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
	public class FendenixICZExporter : FendenixPersonExporter
	{
		static readonly ILogger Log = Serilog.Log.ForContext<FendenixICZExporter>();
		/// <summary>
		/// The serializer is built once and shared by every Export call, since creating an
		/// XmlSerializer is costly.
		/// </summary>
		static readonly XmlSerializer XmlSerializer = new XmlSerializer(typeof(InstitutionRow));
		protected override string SqlTemplate => $@"
declare @ID_0012 uniqueidentifier = $(InstitutionId)
declare @ID_0011 uniqueidentifier = $(AddressId)
declare @ACTIVE_0011_OLD bit
Select @ID_0012 = ID_0012, @ID_0011 = ID_0011_ADDRESS, @ACTIVE_0011_OLD = ACTIVE_0011 from vw_T0012_INSTITUTION_with_details where IDNO1_0012 = $(ExternalID)
declare @ID_0110_GEOUNIT uniqueidentifier = (Select ID_0110 from vw_T0110_GEOUNIT_district where NAME_0110 = $(GeoUnit))
declare @ID_0023_ADDRESSTYPE uniqueidentifier = (Select ID_0023 from vw_T0023_BEITYPE_with_details where KEY_0024 ='ADDRESS' and KEY_0023 = isnull($(AddressType),'INSTADDR'))
declare @PARISH_0011 nvarchar(max) = isnull($(Parish),$(GeoUnit))
EXECUTE proc_T0011_ADDRESS_save
  @ID_0011 = @ID_0011
,@ID_0023_ADDRESSTYPE = @ID_0023_ADDRESSTYPE
,@PRINTNAME_0011 = $(AddressPrintName)
,@SORTNAME_0011 = $(AddressSortName)
,@IDNO1_0011 = $(AddressExternalID)
,@IDNO2_0011 = $(AddressExternalID2)
,@IDNO3_0011 = $(AddressExternalID3)
,@ADDLINE1_0011 = $(Address)
,@ADDLINE2_0011 = $(AddressLine2)
,@ADDLINE3_0011 = $(AddressLine3)
,@CITY_0011 = $(City)
,@PARISH_0011 = @PARISH_0011
,@ZIP_0011 = $(ZIP)
,@PHONEWORK1_0011 = $(WorkPhone1)
,@PHONEWORK2_0011 = $(WorkPhone2)
,@PHONEWORK3_0011 = $(WorkPhone3)
,@PHONEHOME_0011 = $(HomePhone)
,@PHONECELL_0011 = $(CellPhone)
,@FAXWORK_0011 = $(Workfax)
,@EMAILWORK_0011 = $(WorkEmail)
,@EMAILHOME_0011 = $(HomeEmail)
,@ID_0110_GEOUNIT = @ID_0110_GEOUNIT
,@ACTIVE_0011 = $(Active)
,@CHANGEUSER_0001 = $(FileName)
,@FLAG_0001 = 'A'
,@ORIGIN_0001 = 'C'{(DoNotUpdateContactInfo ? " ,@DoNotUpdateContactInfo = 1" : string.Empty)}{(SkipUpdateWhenNoChanges ? " ,@SkipUpdateWhenNoChanges = 1" : string.Empty)}
declare @ID_0023_INSTITUTIONTYPE uniqueidentifier = (Select ID_0023 from vw_T0023_BEITYPE_with_details where KEY_0024 ='INSTITUTION' and NAME_0023 = $(Type))
EXECUTE proc_T0012_INSTITUTION_save
@ID_0012 = @ID_0012 OUT
,@ID_0023_INSTTYPE = @ID_0023_INSTITUTIONTYPE
,@NAME_0012 = $(Name)
,@COMPTYPE_0012 = null
,@SORTNAME_0012 = $(Name)
,@PRINTNAME_0012 = $(Name)
,@IDNO1_0012 = $(ExternalID)
,@IDNO2_0012 = $(ExternalID2)
,@IDNO3_0012 = $(ExternalID3)
,@ID_0011_ADDRESS = @ID_0011
,@VDL_0012 = $(VDL)
,@ID_0605_PHARMCHAIN = $(PharmaChain)
,@ICO_0012 = $(ICO)
,@DIC_0012 = $(DIC)
,@IBAN_0012 = $(IBAN)
,@CHANGEUSER_0001 = $(FileName)
,@FLAG_0001 = 'A'
,@ORIGIN_0001 = 'C'{(DoNotUpdateContactInfo ? " ,@DoNotUpdateContactInfo = 1" : string.Empty)}{(SkipUpdateWhenNoChanges ? " ,@SkipUpdateWhenNoChanges = 1" : string.Empty)}";

		/// <summary>
		/// Returns the number of rows exported. A row whose XML fails to deserialize throws and
		/// stops the loop, after earlier rows have already been executed.
		/// </summary>
		public override int Export(ProcessFile file)
		{
			var reader = GetDataReader(file);
			int count = 0;

			while (reader.Read())
			{
				var item = reader[0];
				InstitutionRow instRow;

				using (var xmlStream = new MemoryStream(Encoding.UTF8.GetBytes(item.ToString())))
				{
					instRow = (InstitutionRow)XmlSerializer.Deserialize(xmlStream);
				}

				ExportItem(instRow);
				count++;
			}

			return count;
		}

		public void ExportItem(InstitutionRow item)
		{
			string sql = SqlTemplate;

			// Properties are applied longest name first. Each value goes through
			// SetPropertyValueInSQL, which rewrites sql by reference.
			foreach (PropertyInfo prop in item.GetType().GetProperties().OrderByDescending(p => p.Name.Length))
			{
				object val = prop.GetValue(item, null);

				SetPropertyValueInSQL(val, ref sql, prop);
			}

			// This runs after the property pass, so a placeholder the properties did not replace
			// can still be filled here.
			sql = CustomizeSQL(sql, item);
			Log.Debug(sql);
			// Runs with a timeout argument of 300 and no parameters, since every value is already
			// inlined in the text.
			TelsaVio.Data.Sql.SqlHelper.ExecuteNonQuery(sql, null, CommandType.Text, 300);
		}

		virtual protected string CustomizeSQL(string sql, InstitutionRow item)
		{
			StringBuilder sbSql = new StringBuilder(sql);

			// New GUIDs are made on every call and matter only when no existing institution
			// matches. With Address 'Main 1' and City null, the print name is N'Main 1, ' and the
			// sort name is N', Main 1'.
			sbSql.Replace("$(AddressId)", $"'{Guid.NewGuid().ToString()}'")
							.Replace("$(InstitutionId)", $"'{Guid.NewGuid().ToString()}'")
							.Replace("$(AddressPrintName)", $"N'{item.Address?.FixSQLString()}, {item.City?.FixSQLString()}'")
							.Replace("$(AddressSortName)", $"N'{item.City?.FixSQLString()}, {item.Address?.FixSQLString()}'");

			return sbSql.ToString();
		}

		private XDocument GetNewData(ProcessFile file)
		{
			var cnnSb = GetConnectionSync();

			// Concatenates DATA_9302 from every T9302_EXPORTRECORD row for this file into one
			// string inside a <Data> root, then parses it. The catalog name comes from the sync
			// connection.
			return XDocument.Parse(SqlHelper.ExecuteScalar(@"
            declare @data nvarchar(max) = '<Data>'
            select @data = @data + cast(DATA_9302 as nvarchar(max)) from [" + cnnSb.InitialCatalog + @"].[dbo].[T9302_EXPORTRECORD]
            where ID_9301_FILE = " + file.Id.ToString() + @"
            set @data = @data + '</Data>'
            select @data as DATA", null, CommandType.Text, 300, false).ToString());
		}
	}
}
