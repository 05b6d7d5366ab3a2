/*
 * Reads rows whose first column holds an XML person record, deserializes each one and writes it to
 * the database as one generated T-SQL batch. Export drives the loop, and ExportItem joins a person
 * section, one section per workplace and one per profile value. Each section is made by replacing
 * $(Name) placeholders in a template property with values from the record through
 * SetPropertyValueInSQL. The sections share T-SQL variables within the batch: the person section
 * sets @ID_0010, which every workplace and profile section reads, so the person SQL must come
 * first and the whole batch must run as a single command.
 */
namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters;

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Peldevel;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Shared;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using Serilog;

public class PeldevelUAEImportExporter : BaseDataExporter
{
    private static readonly ILogger Log = Serilog.Log.ForContext<PeldevelUAEImportExporter>();
    /// <summary>
    /// One serializer for the record type, built once and reused for every row that Export
    /// deserializes.
    /// </summary>
    private static readonly XmlSerializer XmlSerializer = new XmlSerializer(typeof(PeldevelUAEImportRecord));

    protected virtual string PersonSqlTemplate =>
        @"
declare @FNAME_0010 nvarchar(max) =$(FirstName)
declare @LNAME_0010 nvarchar(max) = $(LastName)
declare @MNAME_0010 nvarchar(max) = null
declare @TITLE1_0010 nvarchar(max) = null
declare @TITLE2_0010 nvarchar(max) = null
declare @SORTNAME_0010 nvarchar(max) = isnull(@LNAME_0010 + ', ','') + isnull(@FNAME_0010,'') + isnull(' ' + @MNAME_0010, '')
declare @PRINTNAME_0010 nvarchar(max) = isnull(@TITLE1_0010+' ','') + isnull(@FNAME_0010 + ' ','') + isnull(@MNAME_0010 + ' ', '') + isnull(@LNAME_0010,'') + isnull(' ' + @TITLE2_0010,'')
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
    , @RC_0010 = null
    , @ICO_0010 = null
";

    protected virtual string WorkplaceSqlDeclarationTemplate =>
        @"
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
declare @ID_0015_POSITION uniqueidentifier
";

    protected virtual string WorkplaceSqlTemplate =>
        @"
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
Select @ID_0015_POSITION = (Select ID_0015 from vw_T0015_POSITION where NAME_0015 = $(Position))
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
Select @ID_0012 = (Select ID_0012 from vw_T0012_INSTITUTION_with_details where IDNO1_0012 = $(InstitutionIdNo1))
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

Set @ID_0023_INSTITUTIONTYPE  = (Select ID_0023 from vw_T0023_BEITYPE_with_details where KEY_0024 ='INSTITUTION' and KEY_0023 = $(InstitutionType))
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
    ,@ID_0015_POSITION = @ID_0015_POSITION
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

    /// <summary>
    /// Added once, before the first profile, for the same reason as the workplace declarations.
    /// </summary>
    protected virtual string PersonProfileSqlDeclarationTemplate =>
        @"
declare @ID_0061 uniqueidentifier";

    /// <summary>
    /// Adds one profile value for the person. The item is found by name, and the value is saved
    /// only when the person does not already hold that exact value for it, so running the same
    /// record again does not repeat it.
    /// </summary>
    protected virtual string PersonProfileSqlTemplate =>
        @"
Set  @ID_0061 = (Select ID_0061 from vw_T0061_DFITEM where NAME_0061 = $(Name))
If not exists(Select 1 from vw_T0064_DFVALUE where ID_0061_DFITEM = @ID_0061 and ID_0001_OWNER = @ID_0010 and VALUE_0064 = $(Value))
Exec proc_T0064_DFVALUE_save @ID_0061_DFITEM = @ID_0061, @ID_0001_OWNER = @ID_0010,  @VALUE_0064 = $(Value), @CHANGEUSER_0001 = $(FileName)
";

    /// <summary>
    /// Each row's first column is read as text and deserialized into a record. ExportItem writes
    /// the record before the counter goes up, so the return value is the number of rows written,
    /// and an empty result returns 0.
    /// </summary>
    public override int Export(ProcessFile file)
    {
        SqlDataReader reader = GetDataReader(file);

        int rowsProcessed = 0;
        while (reader.Read())
        {
            object value = reader[0];

            PeldevelUAEImportRecord record;
            // The XML text is encoded as UTF-8 into a stream for the serializer, and the using
            // block disposes the stream before the record is written.
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(value.ToString())))
            {
                record = (PeldevelUAEImportRecord)XmlSerializer.Deserialize(stream);
            }

            ExportItem(record);
            rowsProcessed++;
            Log.Information("PeldevelUAEImportExporter {RowsProcessed}", rowsProcessed);
        }
        reader.Close();

        return rowsProcessed;
    }

    /// <summary>
    /// Builds the whole batch for one record and runs it in a single call. This keeps the variables
    /// declared in each section visible to the sections after it.
    /// </summary>
    public void ExportItem(PeldevelUAEImportRecord item)
    {
        string xsql = "";
        // The person section goes first because the workplace and profile sections read the
        // @ID_0010 it sets.
        string sql = PersonSqlTemplate;

        // Every public property is offered for substitution, longest name first. A property whose
        // placeholder is not in the template leaves the SQL unchanged.
        foreach (PropertyInfo p in item.GetType().GetProperties().OrderByDescending(p => p.Name.Length))
        {
            var propertyValue = p.GetValue(item, null);

            SetPropertyValueInSQL(propertyValue, ref sql, p);
        }
        xsql += sql;

        // i only marks the first workplace, so the declarations are added once. With no
        // workplaces, neither the declarations nor any workplace SQL is added.
        int i = 1;
        foreach (PeldevelUAEImportWorkplace itemChild in item.Workplaces)
        {
            if (i == 1) xsql += WorkplaceSqlDeclarationTemplate;
            sql = WorkplaceSqlTemplate;
            // Copying the record's file name lets the child's own FileName property fill
            // $(FileName) in the workplace template.
            itemChild.FileName = item.FileName;
            foreach (PropertyInfo p in itemChild.GetType().GetProperties().OrderByDescending(p => p.Name.Length))
            {
                var propertyValue = p.GetValue(itemChild, null);

                SetPropertyValueInSQL(propertyValue, ref sql, p);
            }
            xsql += sql;
            i++;
        }
        // The counter restarts so the profile declaration is likewise added only before the first
        // profile.
        i = 1;
        foreach (DF2 itemChild in item.Profiles)
        {
            itemChild.FileName = item.FileName;
            if (i == 1)
                xsql += PersonProfileSqlDeclarationTemplate;
            sql = PersonProfileSqlTemplate;
            foreach (PropertyInfo p in itemChild.GetType().GetProperties().OrderByDescending(p => p.Name.Length))
            {
                var propertyValue = p.GetValue(itemChild, null);

                SetPropertyValueInSQL(propertyValue, ref sql, p);
            }
            xsql += sql;
            i++;
        }

        // The complete batch is logged at Debug level before it runs.
        Log.Debug(xsql);
        SqlHelper.ExecuteNonQuery(xsql, null, System.Data.CommandType.Text, 300);
    }

    /// <summary>
    /// Fills placeholders in sql. A List of Fendenix DF items fills one placeholder per item, named
    /// by that item's Name; any other value fills the placeholder named after the property. Null
    /// becomes the SQL literal null. Other values become an N-prefixed Unicode string literal after
    /// FixSQLString, so FirstName "Ana" turns $(FirstName) into N'Ana'.
    /// </summary>
    protected virtual void SetPropertyValueInSQL(object propertyValue, ref string sql, PropertyInfo prop)
    {
        string name = prop.Name;
        if (propertyValue is List<Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix.DF>)
        {
            foreach (var df in propertyValue as List<Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix.DF>)
            {
                // Replace substitutes every occurrence, so a placeholder used more than once in a
                // template is filled everywhere at once.
                sql = sql.Replace("$(" + df.Name + ")", df.Value == null ? "null" : "N'" + df.Value.ToString().FixSQLString() + "'");
            }
        }
        else
        {
            // A placeholder such as $(Specialization1), used three times in the workplace
            // template, is filled in all three places by this one call.
            sql = sql.Replace("$(" + name + ")", propertyValue == null ? "null" : "N'" + propertyValue.ToString().FixSQLString() + "'");
        }
    }
}
