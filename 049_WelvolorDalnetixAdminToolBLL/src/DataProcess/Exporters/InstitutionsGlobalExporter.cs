/*
 * Imports institutions and their addresses for a process file. Export runs the base class export,
 * then the addresses, then the institutions, so address rows exist before institutions refer to
 * them through Address/Id. Each step builds a field list that maps table columns to paths in the
 * exported data with their SQL types. It then sends BuildCommand's insert and update texts joined
 * into one batch. Both steps pass their table number (11 or 12) and its IDNO1 column to
 * BuildCommand. Export ignores every row count and returns 0.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters;

public class InstitutionsGlobalExporter : BaseDataExporter
{

    public override int Export(ProcessFile file)
    {
        base.Export(file);
        ExportAddresses(file);
        ExportInstitutions(file);
        return 0;
    }

    private void ExportAddresses(ProcessFile file)
    {
        // Only InitialCatalog is used, as the database name given to BuildCommand.
        var connectionString = this.GetConnectionSync();

        // THE ORDER OF THE FIELDS MATTERS!!!!
        var fields = new List<FieldDescriptor>();
        fields.Add(new FieldDescriptor("ID_0011", "Id", "UNIQUEIDENTIFIER", null));
        fields.Add(new FieldDescriptor("ID_0023_ADDRESSTYPE", "Type/Id", "UNIQUEIDENTIFIER", null));
        fields.Add(new FieldDescriptor("PRINTNAME_0011", "PrintName", "nvarchar(500)", null));
        fields.Add(new FieldDescriptor("SORTNAME_0011", "SortName", "nvarchar(500)", null));
        fields.Add(new FieldDescriptor("IDNO1_0011", "IdNo1", "nvarchar(20)", null));
        fields.Add(new FieldDescriptor("ADDLINE1_0011", "AddressLine1", "nvarchar(200)", null));
        fields.Add(new FieldDescriptor("ADDLINE2_0011", "AddressLine2", "nvarchar(200)", null));
        fields.Add(new FieldDescriptor("ADDLINE3_0011", "AddressLine3", "nvarchar(200)", null));
        fields.Add(new FieldDescriptor("CITY_0011", "City", "nvarchar(250)", null));
        fields.Add(new FieldDescriptor("PARISH_0011", "Parish", "nvarchar(250)", null));
        fields.Add(new FieldDescriptor("ZIP_0011", "Zip", "nvarchar(20)", null));
        fields.Add(new FieldDescriptor("PHONEWORK1_0011", "PhoneWork1", "nvarchar(100)", null));
        fields.Add(new FieldDescriptor("PHONEWORK2_0011", "PhoneWork2", "nvarchar(100)", null));
        fields.Add(new FieldDescriptor("PHONEWORK3_0011", "PhoneWork3", "nvarchar(100)", null));
        fields.Add(new FieldDescriptor("PHONECELL_0011", "PhoneCell", "nvarchar(100)", null));
        fields.Add(new FieldDescriptor("PHONEHOME_0011", "PhoneHome", "nvarchar(100)", null));
        fields.Add(new FieldDescriptor("EMAILWORK_0011", "EmailWork", "nvarchar(200)", null));
        fields.Add(new FieldDescriptor("HOUSE_NO_0011", "HouseNo", "nvarchar(20)", null));
        fields.Add(new FieldDescriptor("ID_0110_GEOUNIT", "GeoUnit/Id", "UNIQUEIDENTIFIER", null));
        fields.Add(new FieldDescriptor("ADDDATE_0011", "CreatedDate", "datetime", null));
        fields.Add(new FieldDescriptor("ADDUSER_0011", "CreatedUser", "nvarchar(50)", null));
        fields.Add(new FieldDescriptor("CHANGEDATE_0011", "ChangedDate", "datetime", null));
        fields.Add(new FieldDescriptor("CHANGEUSER_0011", "ChangedUser", "nvarchar(50)", null));
        fields.Add(new FieldDescriptor("FLAG_0011", "Flag", "char(1)", null));
        // ORIGIN has no source path and is set to the literal 'C'.
        fields.Add(new FieldDescriptor("ORIGIN_0011", null, null, "'C'"));
    
        // The insert text comes first and the update text follows, and both are sent in a single
        // call.
        SqlHelper.ExecuteNonQuery(BuildCommand(fields, BaseDataExporter.QueryType.Insert, "T0011_ADDRESS", connectionString.InitialCatalog, file.Id, 11, "IDNO1_0011") +
                                  BuildCommand(fields, BaseDataExporter.QueryType.Update, "T0011_ADDRESS", connectionString.InitialCatalog, file.Id, 11, "IDNO1_0011"));
    }

    private void ExportInstitutions(ProcessFile file)
    {
        var connectionString = this.GetConnectionSync();

        // THE ORDER OF THE FIELDS MATTERS!!!!
        var fields = new List<FieldDescriptor>();
        fields.Add(new FieldDescriptor("ID_0012", "Id", "UNIQUEIDENTIFIER", null));
        fields.Add(new FieldDescriptor("ID_0023_INSTTYPE", "Type/Id", "UNIQUEIDENTIFIER", null));
        // Links each institution to an address loaded by ExportAddresses, which Export runs first.
        fields.Add(new FieldDescriptor("ID_0011_ADDRESS", "Address/Id", "UNIQUEIDENTIFIER", null));
        fields.Add(new FieldDescriptor("PRINTNAME_0012", "PrintName", "nvarchar(500)", null));
        fields.Add(new FieldDescriptor("SORTNAME_0012", "SortName", "nvarchar(500)", null));
        fields.Add(new FieldDescriptor("NAME_0012", "CompanyName", "nvarchar(500)", null));
        fields.Add(new FieldDescriptor("IDNO1_0012", "IdNo1", "nvarchar(100)", null));
        fields.Add(new FieldDescriptor("IDNO2_0012", "IdNo2", "nvarchar(20)", null));
        fields.Add(new FieldDescriptor("ADDDATE_0012", "CreatedDate", "datetime", null));
        fields.Add(new FieldDescriptor("ADDUSER_0012", "CreatedUser", "nvarchar(50)", null));
        fields.Add(new FieldDescriptor("CHANGEDATE_0012", "ChangedDate", "datetime", null));
        fields.Add(new FieldDescriptor("CHANGEUSER_0012", "ChangedUser", "nvarchar(50)", null));
        fields.Add(new FieldDescriptor("FLAG_0012", "Flag", "char(1)", null));
        // As for addresses, ORIGIN takes the fixed literal 'C'.
        fields.Add(new FieldDescriptor("ORIGIN_0012", null, null, "'C'"));

        // Same pattern as addresses: the insert text followed by the update text, keyed on
        // IDNO1_0012.
        SqlHelper.ExecuteNonQuery(BuildCommand(fields, BaseDataExporter.QueryType.Insert, "T0012_INSTITUTION", connectionString.InitialCatalog, file.Id, 12, "IDNO1_0012") +
                                  BuildCommand(fields, BaseDataExporter.QueryType.Update, "T0012_INSTITUTION", connectionString.InitialCatalog, file.Id, 12, "IDNO1_0012"));
    }
}
