/*
 * Reads person and workplace rows from every worksheet of an Excel file, maps cells to properties
 * by header name, and turns each row into an XML-serialized record inside an ExportRecord. Read
 * gets the sheet names from the workbook and passes each sheet, read as a DataTable, to ReadSheet.
 * ReadSheet runs each column setter on a new BrideraImportRow and stamps it with the file name and
 * a row counter. Convert reshapes the row into a BrideraImportRecord with one primary workplace
 * and three profile entries. It then serializes the record to compact XML without namespaces.
 */
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Shared;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Bridera;

public class BrideraImportProcessor : ColumnConfigInputProvider<BrideraImportRow>
{
    /// <summary>
    /// Header texts are looked up in each row by name; the Potential and Loyalty headers also serve
    /// as profile keys in getRecordFromRow.
    /// </summary>
    public const string colFirst_Name = "First Name";
    public const string colLast_name = "Last name";
    public const string colLicense_Nr = "License Nr";
    public const string colSpecialty = "Specialty";
    public const string colWorkplace = "Workplace";
    public const string colPostcode = "Postcode";
    public const string colTown = "Town";
    public const string colStreet = "Street";
    public const string colSubcluster = "Subcluster";
    public const string colPotential = "Potential";
    public const string colLoyalty = "Loyalty";
    public const string colCluster = "Cluster";
    public const string colRegion = "Region";

    /// <summary>
    /// Each entry pairs a header with a setter for one BrideraImportRow property. No two setters
    /// write the same property, so entry order does not change the result. First Name, License Nr
    /// and Town are the only entries flagged mandatory and required.
    /// </summary>
    private List<ColumnConfig<BrideraImportRow>> _columns = new List<ColumnConfig<BrideraImportRow>>()
    {
        new ColumnConfig<BrideraImportRow>(colFirst_Name, (BrideraImportRow pr, object val, ColumnConfig<BrideraImportRow> cc ) => pr.First_Name = getValueSave(val, cc), mandatory: true, required: true),
        new ColumnConfig<BrideraImportRow>(colLast_name, (BrideraImportRow pr, object val, ColumnConfig<BrideraImportRow> cc ) => pr.Last_name = getValueSave(val, cc)),
        new ColumnConfig<BrideraImportRow>(colLicense_Nr, (BrideraImportRow pr, object val, ColumnConfig<BrideraImportRow> cc ) => pr.License_Nr = getValueSave(val, cc), mandatory: true, required: true),
        new ColumnConfig<BrideraImportRow>(colSpecialty, (BrideraImportRow pr, object val, ColumnConfig<BrideraImportRow> cc ) => pr.Specialty = getValueSave(val, cc)),
        new ColumnConfig<BrideraImportRow>(colWorkplace, (BrideraImportRow pr, object val, ColumnConfig<BrideraImportRow> cc) => pr.Workplace = getValueSave(val, cc)),
        new ColumnConfig<BrideraImportRow>(colStreet, (BrideraImportRow pr, object val, ColumnConfig<BrideraImportRow> cc ) => pr.Street = getValueSave(val, cc)),
        new ColumnConfig<BrideraImportRow>(colPostcode , (BrideraImportRow pr, object val, ColumnConfig<BrideraImportRow> cc ) => pr.Postcode = getValueSave(val, cc)),
        new ColumnConfig<BrideraImportRow>(colTown, (BrideraImportRow pr, object val, ColumnConfig<BrideraImportRow> cc ) => pr.Town = getValueSave(val, cc), mandatory: true, required: true),
        new ColumnConfig<BrideraImportRow>(colSubcluster, (BrideraImportRow pr, object val, ColumnConfig<BrideraImportRow> cc ) => pr.Subcluster = getValueSave(val, cc)),
        new ColumnConfig<BrideraImportRow>(colCluster, (BrideraImportRow pr, object val, ColumnConfig<BrideraImportRow> cc ) => pr.Cluster = getValueSave(val, cc)),
        new ColumnConfig<BrideraImportRow>(colRegion, (BrideraImportRow pr, object val, ColumnConfig<BrideraImportRow> cc ) => pr.Region = getValueSave(val, cc)),
        new ColumnConfig<BrideraImportRow>(colPotential, (BrideraImportRow pr, object val, ColumnConfig<BrideraImportRow> cc ) => pr.Potential = getValueSave(val, cc)),
        new ColumnConfig<BrideraImportRow>(colLoyalty, (BrideraImportRow pr, object val, ColumnConfig<BrideraImportRow> cc ) => pr.Loyalty = getValueSave(val, cc))
    };

    /// <summary>
    /// The same list drives ReadSheet and is exposed to the base class through this override.
    /// </summary>
    protected override List<ColumnConfig<BrideraImportRow>> Columns { get { return _columns; } }

    public override IEnumerable<object> Read()
    {
      
        // The workbook is opened only to list its sheets; each sheet is then read again by name as
        // a DataTable.
        var workbook = ExcelUtil.Open(LocalFile);
        foreach (var sheet in workbook.Worksheets)
        { 
            foreach (var record in ReadSheet(ExcelUtil.Read(LocalFile, sheet.Name)))
            {
                yield return record;
            }
        }
    }
    public IEnumerable<object> ReadSheet(DataTable sheet)
    {
        // The counter is 1-based and restarts for every sheet, so ImportRowIndex is unique only
        // within one sheet.
        var counter = 1;
        foreach (DataRow row in sheet.Rows)
        {
            var rec = new BrideraImportRow();
            foreach (var cd in Columns)
            {
                var value = getValueFromRow(row, cd.ColumnName);
                // When getValueFromRow returns null, the setter is skipped and the property keeps
                // its default null.
                if (value != null)
                {
                    cd.PropertySetter(rec, value, cd);
                }
            }
            // Both separator kinds are split so only the file name remains, e.g.
            // "in/sub\data.xlsx" gives "data.xlsx".
            rec.FileName = ImportFile.Split(new char[] { '/', '\\' }).Last();
            rec.ImportRowIndex = counter++;
            yield return rec;
        }
    }
    /// <summary>
    /// One static serializer is shared by all calls, since building an XmlSerializer for a type is
    /// costly.
    /// </summary>
    private static XmlSerializer _serializer = new XmlSerializer(typeof(BrideraImportRecord));
    public override ExportRecord Convert(object record)
    {
        var rec = getRecordFromRow(record as BrideraImportRow);
        // In ExportRecord the property data is an XML representation of a record
        var settings = new XmlWriterSettings()
        {
            Indent = false,
            OmitXmlDeclaration = true
        };
        string xml;
        // An empty namespace mapping stops the serializer from adding the xsi and xsd namespace
        // declarations to the root element.
        var ns = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });
        using (var sw = new StringWriter())
        {
            using (var xw = XmlWriter.Create(sw, settings))
            {
                // Serialize record in XML
                _serializer.Serialize(xw, rec, ns);
                xml = sw.ToString();
            }
        }
        // The string is parsed back because ExportRecord.Data holds an XDocument.
        var document = XDocument.Parse(xml);

        // Reading process is finished and in ExportRecord we use additional metadata
        return new ExportRecord()
        {
            BeType = welvolor.salesDataProcessor.providers.Message.BeType.BE_IMPORTHCP,
            Data = document,
            Status = RecordStatus.Insert,
            DalnetixId = Guid.Empty,
            ProcessFileId = LocalFileId,
            ExternalId = rec.ExternalID.ToString()
        };
    }

    /// <summary>
    /// License Nr goes into both ExternalID and a "License Number" profile. Cluster and Region fill
    /// AddressLine2 and AddressLine3, and Subcluster fills GeoUnit. Specialization2,
    /// Specialization3 and InstitutionIdNo1 are never set.
    /// </summary>
    BrideraImportRecord getRecordFromRow(BrideraImportRow row)
    {
        var rec = new BrideraImportRecord()
        {
            FirstName = row.First_Name,
            LastName = row.Last_name,
            ExternalID = row.License_Nr,
            FileName = row.FileName,
            ImportRowIndex = row.ImportRowIndex,
            Profiles =
            {
                new DF2(colPotential, row.Potential),
                new DF2(colLoyalty, row.Loyalty),
                new DF2("License Number", row.License_Nr)
            }
        };
        var wp = new BrideraImportWorkplace()
        { Institution = row.Workplace,
            AddressType = "INSTADDR",
            Address = row.Street,
            AddressLine2 = row.Cluster,
            AddressLine3 = row.Region,
            City = row.Town,
            GeoUnit = row.Subcluster,
            WorkPhone1 = null,
            ZIP = row.Postcode,
            Specialization1 = row.Specialty,
            Primary = 1,
            FileName = row.FileName
        };
        // Each record gets exactly one workplace, marked Primary = 1 with address type INSTADDR.
        rec.Workplaces.Add(wp);
        return rec;
    }
    public override void GatherData()
    {
        
    }
}
/// <summary>
/// Holds the raw cell texts of one row, plus the source file name and the per-sheet row index set
/// by ReadSheet.
/// </summary>
public class BrideraImportRow
{
    public string First_Name { get; set; }
    public string Last_name {  get; set; }
    public string License_Nr {  get; set; }
    public string Specialty {  get; set; }
    public string Workplace {  get; set; }
    public string Street {  get; set; }
    public string Postcode { get; set; }
    public string Town { get; set; }
    public string AddressLine1 { get; set; }
    public string Subcluster { get; set; }
    public string Cluster { get; set; }
    public string Region { get; set; }
    public string Potential { get; set; }
    public string Loyalty { get; set; }
    public string FileName { get; set; }
    public int ImportRowIndex { get; set; }
}
/// <summary>
/// Record for import and export
/// </summary>
public class BrideraImportRecord
{
    public string FirstName {  get; set; }
    public string LastName { get; set; } 
    /// <summary>
    /// License Nr
    /// </summary>
    public string ExternalID {  get; set; }
    /// <summary>
    /// Pre-created so getRecordFromRow can add to it without a null check.
    /// </summary>
    public List<BrideraImportWorkplace> Workplaces { get; set; } = new List<BrideraImportWorkplace>();
    public string FileName { get; set; }
    public int ImportRowIndex { get; set; }
    public List<DF2> Profiles { get; set; } = new List<DF2>();
}
/// <summary>
/// No serialization attributes are shown, so each property is written as an element named after it.
/// </summary>
public class BrideraImportWorkplace
{
    public string AddressType { get; set; }
    public string Institution { get; set; }
    public int Primary { get; set; }
    public string Specialization1 { get; set; }
    public string Specialization2 { get; set; }
    public string Specialization3 { get; set; }
    public string Address { get; set; }
    public string AddressLine2 { get; set; }
    public string AddressLine3 { get; set; }
    public string City { get; set; }
    public string GeoUnit { get; set; }
    public string ZIP { get; set; }
    public string WorkPhone1 { get; set; }
    public string FileName { get; set; }
    public string InstitutionIdNo1 { get; set; }
}
