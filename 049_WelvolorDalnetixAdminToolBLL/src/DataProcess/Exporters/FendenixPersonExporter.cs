/*
 * Turns each exported person row into one SQL batch that saves the person, their address and their
 * workplace. Export reads XML text from the reader's first column, deserializes it into a
 * PersonRow and passes it to ExportItem. ExportItem fills the $(Name) placeholders of SqlTemplate
 * from the row's public property values and runs the batch. SetPropertyValueInSQL decides how one
 * value becomes an SQL literal, and subclasses can override it, the template or the two flags.
 */
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;
using Serilog;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters;

public class FendenixPersonExporter : BaseDataExporter
{
    private static readonly ILogger Log = Serilog.Log.ForContext<FendenixPersonExporter>();
    /// <summary>
    /// Built once and reused for every row, since each row's XML has the same PersonRow shape.
    /// </summary>
    private static readonly XmlSerializer XmlSerializer = new XmlSerializer(typeof(PersonRow));
    protected virtual bool DoNotUpdateContactInfo => false;
    protected virtual bool SkipUpdateWhenNoChanges => false;

    /// <summary>
    /// The person is found by ExternalID or, failing that, by first and last name among workplaces
    /// at the institution whose IDNO1 equals Institution. The workplace call needs the person and
    /// address IDs output by the two earlier saves, so the order matters. For PRIMARY_0017, Primary
    /// = 1 gives max + 1 over the person's workplaces, so ranks 1 and 2 give 3. Otherwise an
    /// existing workplace keeps its rank, and a new one gets min - 1, or 0 when the person has
    /// none.
    /// </summary>
    protected virtual string SqlTemplate => $@"
declare @FNAME_0010 nvarchar(max) =$(FirstName)
declare @LNAME_0010 nvarchar(max) = $(LastName)
declare @MNAME_0010 nvarchar(max) = $(MiddleName)
declare @TITLE1_0010 nvarchar(max) = $(TitleBefore)
declare @TITLE2_0010 nvarchar(max) = $(TitleAfter)
declare @SORTNAME_0010 nvarchar(max) = @LNAME_0010 + ', ' + @FNAME_0010 + isnull(' ' + @MNAME_0010, '')
declare @PRINTNAME_0010 nvarchar(max) = isnull(@TITLE1_0010+' ','') + @FNAME_0010 + isnull(' ' + @MNAME_0010, '') + ' ' + @LNAME_0010 + isnull(' ' + @TITLE2_0010,'')
declare @IDNO1_0010 nvarchar(max) = $(ExternalID)
declare @IDNO1_0011 nvarchar(max) = null
declare @ADDLINE1_0011 nvarchar(max) = $(Address)
declare @ADDLINE2_0011 nvarchar(max) = $(AddressLine2)
declare @ADDLINE3_0011 nvarchar(max) = $(AddressLine3)
declare @CITY_0011 nvarchar(max) = $(City)
declare @ACTIVE_0011_OLD bit


declare @PARISH_0011 nvarchar(max) = isnull($(Parish),$(GeoUnit))
declare @ZIP_0011 nvarchar(max) = $(ZIP)
declare @PRINTNAME_0011 nvarchar(max) = @ADDLINE1_0011 + ' ' + @CITY_0011
declare @SORTNAME_0011 nvarchar(max) = @CITY_0011 + ', ' + @ADDLINE1_0011
declare @ID_0110_GEOUNIT uniqueidentifier = (Select ID_0110 from vw_T0110_GEOUNIT_district where NAME_0110 = $(GeoUnit))
declare @ID_1001_SPEC1 uniqueidentifier = (Select ID_1001 from vw_T1001_SPECIALIZATION where NAME_1001 = $(Specialization1))
declare @ID_1001_SPEC2 uniqueidentifier = (Select ID_1001 from vw_T1001_SPECIALIZATION where NAME_1001 = $(Specialization2))
declare @ID_1001_SPEC3 uniqueidentifier = (Select ID_1001 from vw_T1001_SPECIALIZATION where NAME_1001 = $(Specialization3))
declare @ID_0010 uniqueidentifier = (Select ID_0010 from vw_T0010_PERSON where IDNO1_0010 = @IDNO1_0010)
declare @ID_0012 uniqueidentifier = (Select ID_0012 from vw_T0012_INSTITUTION where IDNO1_0012 = $(Institution))
if @ID_0010 IS NULL
Select @ID_0010 = p.ID_0010 from vw_T0017_WORKPLACE_with_details w join vw_T0010_PERSON p on w.ID_0010_PERSON = p.ID_0010
where w.ID_0012_INSTITUTION = @ID_0012 and p.LNAME_0010 = @LNAME_0010 and p.FNAME_0010 = @FNAME_0010
declare @ID_0011 uniqueidentifier
declare @ID_0017 uniqueidentifier
declare @PRIMARY_0017 int
Select @ID_0017 = ID_0017, @ID_0011 = ID_0011_ADDRESS, @PRIMARY_0017 = PRIMARY_0017 from vw_T0017_WORKPLACE where ID_0010_PERSON = @ID_0010 and ID_0012_INSTITUTION = @ID_0012
Select @ACTIVE_0011_OLD = ACTIVE_0011 from vw_T0011_ADDRESS where ID_0011 = @ID_0011
declare @ID_0023_PERSONTYPE uniqueidentifier = (Select ID_0023 from vw_T0023_BEITYPE_with_details where KEY_0024 ='PERSON' and NAME_0023 = $(PersonType) )
declare @ID_0023_ADDRESSTYPE uniqueidentifier = (Select ID_0023 from vw_T0023_BEITYPE_with_details where KEY_0024 ='ADDRESS' and KEY_0023 = isnull($(AddressType),'INSTADDR'))
declare @ID_0015_POSITION uniqueidentifier = (Select ID_0015 from vw_T0015_POSITION where NAME_0015 = $(Position))
declare @ID_0014_INSTUNIT uniqueidentifier = (Select ID_0014 from vw_T0014_INSTUNIT where IDNO1_0014 = $(InstitutionUnit))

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
    , @IDNO2_0010 = $(ExternalID2)
    , @IDNO3_0010 = $(ExternalID3)
    , @ADDDATE_0001 = null
    , @ADDUSER_0001 = $(FileName)
    , @CHANGEDATE_0001 = null
    , @CHANGEUSER_0001 = $(FileName)
    , @FLAG_0001 = 'A'
    , @ORIGIN_0001 = 'C'
    , @GENDER_0010 = $(PersonGender) --M/F/null
    , @BIRTHDATE_0010  = $(BirthDate)
    , @RC_0010 = $(BirthNumber)
    , @ICO_0010 = $(ICO){(DoNotUpdateContactInfo ? " ,@DoNotUpdateContactInfo = 1" : string.Empty)}{(SkipUpdateWhenNoChanges ? " ,@SkipUpdateWhenNoChanges = 1" : string.Empty)}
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
    ,@PHONEWORK2_0011 = $(WorkPhone2)
    ,@PHONEWORK3_0011 = $(WorkPhone3)
    ,@PHONEHOME_0011 = $(HomePhone)
    ,@PHONECELL_0011 = $(CellPhone)
    ,@FAXWORK_0011 = $(WorkFax)
    ,@EMAILWORK_0011 = $(WorkEmail)
    ,@EMAILHOME_0011 = $(HomeEmail)
    ,@ID_0110_GEOUNIT = @ID_0110_GEOUNIT
    ,@ACTIVE_0011 = $(Active)
    ,@CHANGEUSER_0001 = $(FileName)
    ,@FLAG_0001 = 'A'
    ,@ORIGIN_0001 = 'C'{(DoNotUpdateContactInfo ? " ,@DoNotUpdateContactInfo = 1" : string.Empty)}{(SkipUpdateWhenNoChanges ? " ,@SkipUpdateWhenNoChanges = 1" : string.Empty)}
Set @PRIMARY_0017 = (Select case when isnull(cast($(Primary) as int),0) = 1 then isnull(max(PRIMARY_0017),0)+1 else isnull(@PRIMARY_0017,isnull(min(PRIMARY_0017),1)-1) end from T0017_WORKPLACE where ID_0010_PERSON = @ID_0010)
EXECUTE proc_T0017_WORKPLACE_save_with_check
     @ID_0017 = @ID_0017
    ,@ID_0010_PERSON = @ID_0010
    ,@ID_0012_INSTITUTION = @ID_0012
    ,@ID_0011_ADDRESS = @ID_0011
    ,@ID_0015_POSITION = @ID_0015_POSITION
    ,@ID_0014_INSTUNIT = @ID_0014_INSTUNIT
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
    ,@ORIGIN_0001 = 'C'{(SkipUpdateWhenNoChanges ? " ,@SkipUpdateWhenNoChanges = 1" : string.Empty)}";
    
    /// <summary>
    /// Returns the number of rows read. Each row is written as soon as it is deserialized, so rows
    /// before a failing one are already saved.
    /// </summary>
    public override int Export(ProcessFile file)
    {
        var dataReader = GetDataReader(file);

        var count = 0;
        while (dataReader.Read())
        {
            var data = dataReader[0];
            PersonRow item;

            // The text is turned into UTF-8 bytes because the serializer reads from a stream.
            using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(data.ToString())))
            {
                item = (PersonRow)XmlSerializer.Deserialize(memoryStream);
            }

            ExportItem(item);
            count++;
        }

        dataReader.Close();
        return count;
    }

    public void ExportItem(PersonRow item)
    {
        // Property values are read once per row. Longest names come first, which sets the order in
        // which properties are tried against each placeholder below.
        var properties = item.GetType().GetProperties().OrderByDescending(p => p.Name.Length)
            .Select(p => (Property: p, Value: p.GetValue(item, null)))
            .ToList();
        // The pattern is a capturing group, so Regex.Split keeps each placeholder as its own
        // element: "= $(City)\n" splits into "= ", "$(City)" and "\n". Because whole segments are
        // replaced, a value that itself contains text like $(X) is appended as is and never
        // scanned again.
        var parts = Regex.Split(SqlTemplate, @"(\$\([^)]*\))");
        var sqlBuilder = new StringBuilder();
        foreach (var part in parts)
        {
            var segment = part;
            // Only placeholder segments are substituted. A placeholder that no property or dynamic
            // field matches is appended unchanged.
            if (segment.StartsWith("$(", StringComparison.Ordinal))
            {
                foreach (var (prop, propertyValue) in properties)
                {
                    SetPropertyValueInSQL(propertyValue, ref segment, prop);
                    // The first property whose replacement alters the segment wins. Comparing with
                    // the untouched part detects this, so later properties are not tried.
                    if (!string.Equals(segment, part, StringComparison.Ordinal))
                        break;
                }
            }
            sqlBuilder.Append(segment);
        }

        var sql = sqlBuilder.ToString();
        Log.Debug(sql);
        SqlHelper.ExecuteNonQuery(sql, null, timeout: 300);
    }

    /// <summary>
    /// Null is written as the bare SQL keyword null. Any other value becomes an N-prefixed Unicode
    /// literal with its quotes doubled, so it's becomes N'it''s'. A List&lt;DF&gt; property holds
    /// dynamic fields, and each of them replaces the placeholder named by its own Name rather than
    /// the property's.
    /// </summary>
    protected virtual void SetPropertyValueInSQL(object propertyValue, ref string sql, PropertyInfo prop)
    {
        var propertyName = prop.Name;
        if (propertyValue is List<DF> dynamicFields)
        {
            foreach (var df in dynamicFields)
                sql = sql.Replace($"$({df.Name})",
                    df.Value == null ? "null" : $"N'{df.Value.ToString().FixSQLString()}'");
        }
        else
            sql = sql.Replace($"$({propertyName})",
                propertyValue == null ? "null" : $"N'{propertyValue.ToString().FixSQLString()}'");
    }
}

public static class StringExtensions
{
    /// <summary>
    /// Doubles every single quote so the text sits inside an SQL '...' literal; a null input
    /// returns null.
    /// </summary>
    public static string FixSQLString(this string s)
    {
        return s?.Replace("'", "''");
    }
}
