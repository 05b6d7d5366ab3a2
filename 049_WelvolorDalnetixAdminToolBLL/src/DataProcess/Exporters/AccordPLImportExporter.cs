/*
 * Turns XML import rows into one T-SQL batch per person and runs it. Export reads the first column
 * of each row, deserializes it into an AccordPLImportRecord and passes it to ExportItem.
 * ExportItem fills the person template, then one workplace template per workplace and one profile
 * template per profile, and executes the joined text. SetPropertyValueInSQL fills each $(Name)
 * token from the property or DF entry with that name. The workplace and profile parts read
 * @ID_0010, which the person part sets, so the person SQL must come first in the batch, and each
 * block of variable declarations is written only once.
 */
using System.Data.SqlTypes;
using System.Reflection;
using System.Text;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Accord;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix;
using System.Xml;
using System.Data;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Microsoft.Data.SqlClient;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{

	public class AccordPLImportExporter : BaseDataExporter
	{
		private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<AccordPLImportExporter>();
		/// <summary>
		/// Built once and shared by every Export call; each row's XML text is deserialized through
		/// it.
		/// </summary>
		private static readonly System.Xml.Serialization.XmlSerializer XmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(AccordPLImportRecord));

		protected virtual string PersonSqlTemplate
		{
			get
			{
				// Looks up the person by IDNO1 = $(ExternalID) and passes the found ID, or null,
				// into proc_T0010_PERSON_save as an OUT parameter, so @ID_0010 holds the resulting
				// ID for the workplace and profile parts that follow. Middle name and titles are
				// null here, so their isnull wrappers drop them. For FirstName Jan and LastName
				// Novak this gives the sort name 'Novak, Jan' and the print name 'Jan Novak'.
				return $@"
declare @FNAME_0010 nvarchar(max) =$(FirstName)
declare @LNAME_0010 nvarchar(max) = $(LastName)
declare @MNAME_0010 nvarchar(max) = null
declare @TITLE1_0010 nvarchar(max) = null
declare @TITLE2_0010 nvarchar(max) = null
declare @SORTNAME_0010 nvarchar(max) = @LNAME_0010 + ', ' + @FNAME_0010 + isnull(' ' + @MNAME_0010, '')
declare @PRINTNAME_0010 nvarchar(max) = isnull(@TITLE1_0010+' ','') + @FNAME_0010 + isnull(' ' + @MNAME_0010, '') + ' ' + @LNAME_0010 + isnull(' ' + @TITLE2_0010,'')
declare @IDNO1_0010 nvarchar(max) = $(ExternalID)
declare @ID_0010 uniqueidentifier = (Select ID_0010 from vw_T0010_PERSON where IDNO1_0010 = @IDNO1_0010)
declare @ID_0023_PERSONTYPE uniqueidentifier = (Select ID_0023 from vw_T0023_BEITYPE_with_details where KEY_0024 ='PERSON' and KEY_0023 = 'DOCTOR' )

exec proc_T0010_PERSON_save
      @ID_0010 = @ID_0010 OUT
    , @TITLE1_0010 = @TITLE1_0010
    , @TITLE2_0010 = @TITLE2_0010
    , @FNAME_0010 = @FNAME_0010
    , @MNAME_0010 = @MNAME_0010
    , @LNAME_0010 = @LNAME_0010
    , @DATA_0010 = null
    , @PDAGREE_0010 = null
    , @PDAGREEDATE_0010 = null
    , @ID_0023_PERSONTYPE = @ID_0023_PERSONTYPE
    , @SORTNAME_0010 = @SORTNAME_0010
    , @PRINTNAME_0010 = @PRINTNAME_0010
    , @IDNO1_0010 = @IDNO1_0010
    , @IDNO2_0010 = null
    , @IDNO3_0010 = null
    , @ADDDATE_0001 = null
    , @ADDUSER_0001 = $(FileName)
    , @CHANGEDATE_0001 = null
    , @CHANGEUSER_0001 = $(FileName)
    , @FLAG_0001 = 'A'
    , @ORIGIN_0001 = 'C'
    , @GENDER_0010 = null
    , @BIRTHDATE_0010  = null
    , @RC_0010 = $(RC)
    , @ICO_0010 = null
";
			}
		}

		protected virtual string WorkplaceSqlDeclarationTemplate
		{
			get
			{
				// T-SQL rejects a second declare of the same variable in one batch, so these are
				// written once, before the first workplace, and every copy of WorkplaceSqlTemplate
				// only assigns to them.
				return $@"
declare @IDNO1_0011 nvarchar(max)
declare @ADDLINE1_0011 nvarchar(max)
declare @ADDLINE2_0011 nvarchar(max)
declare @ADDLINE3_0011 nvarchar(max)
declare @CITY_0011 nvarchar(max)
declare @PARISH_0011 nvarchar(max)
declare @ZIP_0011 nvarchar(max)
declare @PRINTNAME_0011 nvarchar(max)
declare @SORTNAME_0011 nvarchar(max)
declare @ID_0110_GEOUNIT uniqueidentifier
declare @ID_1001_SPEC1 uniqueidentifier
declare @ID_1001_SPEC2 uniqueidentifier
declare @ID_1001_SPEC3 uniqueidentifier
declare @ID_0012 uniqueidentifier
declare @ID_0023_ADDRESSTYPE uniqueidentifier
declare @ID_0011 uniqueidentifier
declare @ID_0017 uniqueidentifier
declare @PRIMARY_0017 int
declare @ID_0023_INSTITUTIONTYPE uniqueidentifier
";
			}
		}

		protected virtual string WorkplaceSqlTemplate
		{
			get
			{
				// Per workplace, this resolves the district from $(GeoUnit), using 'ZZZ' when it
				// is null and creating the district if absent. It also resolves each non-null
				// specialization by name and creates any that are missing. If no institution
				// matches the name, district, address line and city, it saves an address and a NEM
				// institution that uses it. It then saves a fresh address and saves the workplace
				// for @ID_0010 and @ID_0012. @ID_0017 is cleared before its Select because a
				// Select that finds no rows leaves the variable unchanged, which would otherwise
				// keep the previous workplace's value.
				return $@"
----
Select @IDNO1_0011 = null
Select @ADDLINE1_0011 = $(Address)
Select @ADDLINE2_0011 = null
Select @ADDLINE3_0011 = null
Select @CITY_0011 = $(City)
Select @PARISH_0011 = isnull($(GeoUnit),'ZZZ')
Select @ZIP_0011 = $(ZIP)
Select @PRINTNAME_0011 = @ADDLINE1_0011 + ' ' + @CITY_0011
Select @SORTNAME_0011 = @CITY_0011 + ', ' + @ADDLINE1_0011
Select @ID_0110_GEOUNIT = (Select ID_0110 from vw_T0110_GEOUNIT_district where NAME_0110 = @PARISH_0011)
If @ID_0110_GEOUNIT IS NULL
BEGIN
EXEC proc_T0110_GEOUNIT_save
	 @ID_0110=@ID_0110_GEOUNIT OUT,
	 @ID_0111_GEOUNITTYPE='BFB225C3-16FB-4CBC-8840-2DD6B255BB8E',
	 @NAME_0110=@PARISH_0011,
	 @IDNO1_0110=@PARISH_0011,
	 @IDNO2_0110=null,
	 @IDNO3_0110=NULL,
	 @CHANGEUSER_0001=N'db_import'
END
Select @ID_1001_SPEC1 = (Select ID_1001 from vw_T1001_SPECIALIZATION where NAME_1001 = $(Specialization1))
if @ID_1001_SPEC1 IS NULL and $(Specialization1) IS NOT NULL
EXECUTE proc_T1001_SPECIALIZATION_save
@ID_1001 =  @ID_1001_SPEC1 OUT
,@NAME_1001 = $(Specialization1)
,@KEY_1001 = null
,@IDNO1_1001 = null
,@IDNO2_1001 = null
,@IDNO3_1001 = null
,@CHANGEUSER_0001 = $(FileName)
Select @ID_1001_SPEC2 = (Select ID_1001 from vw_T1001_SPECIALIZATION where NAME_1001 = $(Specialization2))
if @ID_1001_SPEC2 IS NULL and $(Specialization2) IS NOT NULL
EXECUTE proc_T1001_SPECIALIZATION_save
@ID_1001 =  @ID_1001_SPEC2 OUT
,@NAME_1001 = $(Specialization2)
,@KEY_1001 = null
,@IDNO1_1001 = null
,@IDNO2_1001 = null
,@IDNO3_1001 = null
,@CHANGEUSER_0001 = $(FileName)
Select @ID_1001_SPEC3 = (Select ID_1001 from vw_T1001_SPECIALIZATION where NAME_1001 = $(Specialization3))
if @ID_1001_SPEC3 IS NULL and $(Specialization3) IS NOT NULL
EXECUTE proc_T1001_SPECIALIZATION_save
@ID_1001 =  @ID_1001_SPEC3 OUT
,@NAME_1001 = $(Specialization3)
,@KEY_1001 = null
,@IDNO1_1001 = null
,@IDNO2_1001 = null
,@IDNO3_1001 = null
,@CHANGEUSER_0001 = $(FileName)
Select @ID_0012 = null
Select @ID_0012 = (Select ID_0012 from vw_T0012_INSTITUTION_with_details where NAME_0012 = isnull($(Institution),'ZZZ') and NAME_0110 = isnull($(GeoUnit),'ZZZ')  AND ADDLINE1_0013 = $(Address) and CITY_0013 = $(City))
Select @ID_0017 = null
Select @ID_0017 = ID_0017, @ID_0011 = ID_0011_ADDRESS, @PRIMARY_0017 = PRIMARY_0017 from vw_T0017_WORKPLACE where ID_0010_PERSON = @ID_0010 and ID_0012_INSTITUTION = @ID_0012
Select @ID_0023_ADDRESSTYPE  = (Select ID_0023 from vw_T0023_BEITYPE_with_details where KEY_0024 ='ADDRESS' and KEY_0023 = $(AddressType))
Select @ID_0011 = null
Select @PRIMARY_0017 = null

if @ID_0012 is null
BEGIN
EXECUTE proc_T0011_ADDRESS_save
  @ID_0011 = @ID_0011 OUT
,@ID_0023_ADDRESSTYPE = @ID_0023_ADDRESSTYPE
,@PRINTNAME_0011 = @PRINTNAME_0011
,@SORTNAME_0011 = @SORTNAME_0011
,@IDNO1_0011 = null
,@IDNO2_0011 = null
,@IDNO3_0011 = null
,@ADDLINE1_0011 = $(Address)
,@ADDLINE2_0011 = null
,@ADDLINE3_0011 = null
,@CITY_0011 = $(City)
,@PARISH_0011 = @PARISH_0011
,@ZIP_0011 = $(ZIP)
,@PHONEWORK1_0011 = $(WorkPhone1)
,@PHONEWORK2_0011 = null
,@PHONEWORK3_0011 = null
,@PHONEHOME_0011 = null
,@PHONECELL_0011 = null
,@FAXWORK_0011 = null
,@EMAILWORK_0011 = null
,@EMAILHOME_0011 = null
,@ID_0110_GEOUNIT = @ID_0110_GEOUNIT
,@ACTIVE_0011 = 1
,@CHANGEUSER_0001 = $(FileName)
,@FLAG_0001 = 'A'
,@ORIGIN_0001 = 'C'
,@DoNotUpdateContactInfo = 1
,@SkipUpdateWhenNoChanges = 1

Set @ID_0023_INSTITUTIONTYPE  = (Select ID_0023 from vw_T0023_BEITYPE_with_details where KEY_0024 ='INSTITUTION' and KEY_0023 = 'NEM')
EXECUTE proc_T0012_INSTITUTION_save
@ID_0012 = @ID_0012 OUT
,@ID_0023_INSTTYPE = @ID_0023_INSTITUTIONTYPE
,@NAME_0012 = $(Institution)
,@COMPTYPE_0012 = null
,@SORTNAME_0012 = $(Institution)
,@PRINTNAME_0012 = $(Institution)
,@IDNO1_0012 = $(InstitutionIdNo1)
,@IDNO2_0012 = null
,@IDNO3_0012 = null
,@ID_0011_ADDRESS = @ID_0011
,@VDL_0012 = null
,@ID_0605_PHARMCHAIN = null
,@ICO_0012 = null
,@DIC_0012 = null
,@IBAN_0012 = null
,@CHANGEUSER_0001 = $(FileName)
,@FLAG_0001 = 'A'
,@ORIGIN_0001 = 'C'
,@DoNotUpdateContactInfo = 1
,@SkipUpdateWhenNoChanges = 1
END
Set @ID_0011 = NULL

EXECUTE proc_T0011_ADDRESS_save
    @ID_0011 = @ID_0011 OUT
    ,@ID_0023_ADDRESSTYPE = @ID_0023_ADDRESSTYPE
    ,@PRINTNAME_0011 = @PRINTNAME_0011
    ,@SORTNAME_0011 = @SORTNAME_0011
    ,@IDNO1_0011 = @IDNO1_0011
    ,@IDNO2_0011 = null
    ,@IDNO3_0011 = null
    ,@ADDLINE1_0011 = @ADDLINE1_0011
    ,@ADDLINE2_0011 = @ADDLINE2_0011
    ,@ADDLINE3_0011 = @ADDLINE3_0011
    ,@CITY_0011 = @CITY_0011
    ,@PARISH_0011 = @PARISH_0011
    ,@ZIP_0011 = @ZIP_0011
    ,@PHONEWORK1_0011 = $(WorkPhone1)
    ,@PHONEWORK2_0011 = null
    ,@PHONEWORK3_0011 = null
    ,@PHONEHOME_0011 = null
    ,@PHONECELL_0011 = null
    ,@FAXWORK_0011 = null
    ,@EMAILWORK_0011 = null
    ,@EMAILHOME_0011 = null
    ,@ID_0110_GEOUNIT = @ID_0110_GEOUNIT
    ,@ACTIVE_0011 = 1
    ,@CHANGEUSER_0001 = $(FileName)
    ,@FLAG_0001 = 'A'
    ,@ORIGIN_0001 = 'C'
    ,@DoNotUpdateContactInfo = 1
    ,@SkipUpdateWhenNoChanges = 1

Set @PRIMARY_0017 = $(Primary)
EXECUTE proc_T0017_WORKPLACE_save_with_check
     @ID_0017 = @ID_0017
    ,@ID_0010_PERSON = @ID_0010
    ,@ID_0012_INSTITUTION = @ID_0012
    ,@ID_0011_ADDRESS = @ID_0011
    ,@ID_0015_POSITION = null
    ,@ID_0014_INSTUNIT = null
    ,@PRIMARY_0017 = @PRIMARY_0017
    ,@DATA_0017 = null
    ,@IDNO01_0017 = null
    ,@IDNO02_0017 = null
    ,@IDNO03_0017 = null
    ,@ID_1001_SPEC1 = @ID_1001_SPEC1
    ,@ID_1001_SPEC2 = @ID_1001_SPEC2
    ,@ID_1001_SPEC3 = @ID_1001_SPEC3
    ,@CHANGEUSER_0001 = $(FileName)
    ,@FLAG_0001 = 'A'
    ,@ORIGIN_0001 = 'C'
    ,@SkipUpdateWhenNoChanges = 1
";
			}
		}

		protected virtual string PersonProfileSqlDeclarationTemplate
		{
			get
			{
				// Written once, before the first profile, for the same reason as the workplace
				// declarations.
				return $@"
declare @ID_0061 uniqueidentifier";
			}
		}

		protected virtual string PersonProfileSqlTemplate
		{
			get
			{
				// Finds the DF item by $(Name) and stores $(Value) for person @ID_0010 only when
				// that exact value is not already present, so rerunning the same import adds no
				// duplicate values.
				return $@"
Set  @ID_0061 = (Select ID_0061 from vw_T0061_DFITEM where NAME_0061 = $(Name))
If not exists(Select 1 from vw_T0064_DFVALUE where ID_0061_DFITEM = @ID_0061 and ID_0001_OWNER = @ID_0010 and VALUE_0064 = $(Value))
Exec proc_T0064_DFVALUE_save @ID_0061_DFITEM = @ID_0061, @ID_0001_OWNER = @ID_0010,  @VALUE_0064 = $(Value), @CHANGEUSER_0001 = $(FileName)
";
			}
		}

		/// <summary>
		/// Exports every row of the reader from GetDataReader, one batch per row, and returns the
		/// number of rows handled. An exception from deserializing or executing a row ends the loop
		/// and propagates.
		/// </summary>
		public override int Export(ProcessFile file)
		{
			var reader = GetDataReader(file);

			int rowsProcessed = 0;
			while (reader.Read())
			{
				// Column 0 holds the record as XML text, which is encoded as UTF-8 bytes and
				// deserialized through the shared serializer.
				var obj = reader[0];

				AccordPLImportRecord item;
				using (MemoryStream mstream = new MemoryStream(Encoding.UTF8.GetBytes(obj.ToString())))
				{
					item = (AccordPLImportRecord)XmlSerializer.Deserialize(mstream);
				}
				ExportItem(item);

				rowsProcessed++;
				// Logs the running count after every row.
				Log.Information("AccordPLImportExporter {RowsProcessed}", rowsProcessed);
			}
			reader.Close();
			return rowsProcessed;
		}

		/// <summary>
		/// Builds all the SQL for one record as a single string and executes it in one call,
		/// filling templates in the order person, workplaces, profiles.
		/// </summary>
		public void ExportItem(AccordPLImportRecord item)
		{
			string sql = "";
			string itemSql = PersonSqlTemplate;

			// Properties are substituted longest name first. A List<DF> property is expanded by
			// the name of each entry rather than by the property's own name.
			foreach (var prop in item.GetType().GetProperties()
				.OrderByDescending(p => p.Name.Length)
				)
			{
				var propValue = prop.GetValue(item, null);
				SetPropertyValueInSQL(propValue, ref itemSql, prop);
			}
			sql = sql + itemSql;

			//workplaces
			int workIndex = 1;
			foreach (var workplace in item.Workplaces)
			{
				// Declarations go in once, before the first workplace; a record with no workplaces
				// gets neither the declarations nor any workplace SQL.
				if (workIndex == 1)
				{
					sql = sql + WorkplaceSqlDeclarationTemplate;
				}
				itemSql = WorkplaceSqlTemplate;

				// Copied so that $(FileName) in the workplace template resolves to the record's
				// file name.
				workplace.FileName = item.FileName;
				// For example, FileName import.xml, ImportRowIndex 7 and the second workplace give
				// import.xml_7_2. The template uses this value as the IDNO1 of a newly created
				// institution.
				workplace.InstitutionIdNo1 = $"{item.FileName}_{item.ImportRowIndex}_{workIndex}";

				foreach (var prop in workplace.GetType().GetProperties()
					.OrderByDescending(p => p.Name.Length)
					)
				{
					var propValue = prop.GetValue(workplace, null);
					SetPropertyValueInSQL(propValue, ref itemSql, prop);
				}
				sql = sql + itemSql;

				workIndex++;
			}

			//profiles
			int df2Index = 1;
			foreach (var df2 in item.Profiles)
			{
				// Copied so that $(FileName) in the profile template resolves to the record's file
				// name.
				df2.FileName = item.FileName;

				if (df2Index == 1)
				{
					sql = sql + PersonProfileSqlDeclarationTemplate;
				}
				itemSql = PersonProfileSqlTemplate;

				foreach (var prop in df2.GetType().GetProperties()
					.OrderByDescending(p => p.Name.Length)
					)
				{
					var propValue = prop.GetValue(df2, null);
					SetPropertyValueInSQL(propValue, ref itemSql, prop);
				}
				sql = sql + itemSql;

				df2Index++;
			}

			Log.Debug(sql);
			// The whole record runs as one batch, which is what lets the workplace and profile SQL
			// see @ID_0010 and the declared variables; 300 is passed as the command timeout
			// argument.
			TelsaVio.Data.Sql.SqlHelper.ExecuteNonQuery(sql, null, CommandType.Text, 300);
		}

		/// <summary>
		/// Replaces every matching $(X) token in sql with a literal. A List&lt;DF&gt; value makes
		/// one replacement per entry, keyed by entry Name; any other value replaces the token named
		/// after the property. Non-null values are converted with ToString, passed through
		/// FixSQLString and wrapped as N'...', and null becomes the bare word null. So FirstName =
		/// "Jan" turns $(FirstName) into N'Jan'. Tokens with no matching property or entry are left
		/// in the text unchanged.
		/// </summary>
		protected virtual void SetPropertyValueInSQL(object? propertyValue, ref string sql, PropertyInfo prop)
		{
			var pName = prop.Name;
			if (propertyValue is List<DF>)
			{
				foreach (var df in (List<DF>)propertyValue)
				{
					sql = sql.Replace("$(" + df.Name + ")", df.Value == null ? "null" : "N'" + df.Value.ToString().FixSQLString() + "'");
				}
			}
			else
			{
				sql = sql.Replace("$(" + pName + ")", propertyValue == null ? "null" : "N'" + propertyValue.ToString().FixSQLString() + "'");
			}
		}
	}
}
