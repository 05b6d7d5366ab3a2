/*
 * Reads every worksheet of an Excel file into typed rows of person data and turns each row into an
 * XML export record for insertion. Read drives ReadSheet, which fills one AccordPLImportRow per
 * DataRow through the column table built in the constructor, then stamps it with the file name and
 * a row index. Convert maps such a row to an AccordPLImportRecord through getRecordFromRow, which
 * splits the semicolon-separated workplace text into AccordPLImportWorkplace entries with a regex.
 * Convert then serializes that record with a shared XmlSerializer. Convert expects the row objects
 * that Read yields.
 */
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Shared;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Syncfusion.XlsIO;
using System.Data;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Accord;

public class AccordPLImportProcessor : ColumnConfigInputProvider<AccordPLImportRow> {
    public const string colID_Farmaprom = "ID Farmaprom";
    public const string colName = "Name";
    public const string colLast_name = "Last name";
    public const string colPWZ = "PWZ";
    public const string colMedical_speciality_learned = "Medical speciality (learned)";
    public const string colMedical_speciality_performed =
        "Medical speciality (performed)";
    public const string colPersonal_address = "Personal address";
    public const string colPESEL_number = "PESEL number";
    public const string colMain_workplace = "Main workplace";
    public const string colMain_Workplace_postal_code = "Main Workplace postal code";
    public const string ZZZ_Geounit = "ZZZ";

    /// <summary>
    /// One serializer for the record type, shared by all instances and reused by every Convert
    /// call.
    /// </summary>
    private static XmlSerializer _serializer = new(typeof(AccordPLImportRecord));

    /// <summary>
    /// Built once in the constructor; Columns exposes this same list to the base class and to
    /// ReadSheet.
    /// </summary>
    private List<ColumnConfig<AccordPLImportRow>> _columns;
    protected override List<ColumnConfig<AccordPLImportRow>> Columns => _columns;

    public AccordPLImportProcessor() {
        // Each entry pairs a spreadsheet header with a setter that stores the cell value in the
        // matching AccordPLImportRow property.
        _columns = [
            new(colID_Farmaprom, (pr, val, cc) => pr.ID_Farmaprom = getValueSave(val, cc),
                true, false, true),
            new(colName, (pr, val, cc) => pr.Name = getValueSave(val, cc),
                true),
            new(colLast_name, (pr, val, cc) => pr.Last_name = getValueSave(val, cc),
                true, false, true),
            new(colPWZ, (pr, val, cc) => pr.PWZ = getValueSave(val, cc),
                true),
            new(colMedical_speciality_learned, (pr, val, cc) => pr.Medical_speciality_learned = getValueSave(val, cc),
                true, false, true),
            new(colMedical_speciality_performed, (pr, val, cc) => pr.Medical_speciality_performed = getValueSave(val, cc),
                true, false, true),
            new(colPersonal_address, (pr, val, cc) => pr.Personal_address = getValueSave(val, cc),
                true, false, true),
            new(colPESEL_number, (pr, val, cc) => pr.PESEL_number = getValueSave(val, cc),
                true),
            new(colMain_workplace, (pr, val, cc) => pr.Main_workplace = getValueSave(val, cc),
                true, false, true),
            new(colMain_Workplace_postal_code, (pr, val, cc) => pr.Main_Workplace_postal_code = getValueSave(val, cc),
                true, false, true)
        ];
    }


    public override IEnumerable<object> Read() {
        // The workbook is opened only to list the sheet names; each sheet is then loaded
        // separately by name as a DataTable.
        IWorkbook workbook = ExcelUtil.Open(LocalFile);
        foreach (IWorksheet sheet in workbook.Worksheets) {
            foreach (object row in ReadSheet(ExcelUtil.Read(LocalFile, sheet.Name))) {
                yield return row;
            }
        }
    }

    public IEnumerable<object> ReadSheet(DataTable sheet) {

        // Starts at 1 for each sheet, so the index restarts per sheet rather than running across
        // the whole workbook.
        int counter = 1;
        foreach (DataRow row in sheet.Rows) {
            AccordPLImportRow record = new AccordPLImportRow();
            foreach (var col in Columns) {
                object value = getValueFromRow(row, col.ColumnName);
                // Cells that yield null skip the setter, leaving the property null.
                if (value != null) {
                    col.PropertySetter(record, value, col);
                }
            }

            // Keeps only the last path segment, splitting on either slash, so
            // "uploads\doctors.xlsx" becomes "doctors.xlsx".
            record.FileName = ImportFile.Split('/', '\\').Last();
            record.ImportRowIndex = counter++;
            yield return record;
        }

    }

    public override Welvolor.Dalnetix.AdminTool.VO.DataProcess.ExportRecord Convert(object record) {
        // The cast yields null for anything other than an AccordPLImportRow, and getRecordFromRow
        // reads its properties straight away, so only rows from Read belong here.
        AccordPLImportRecord exportRecord = getRecordFromRow(record as AccordPLImportRow);
        var settings = new XmlWriterSettings { Indent = false,
            OmitXmlDeclaration = true
        };
        string xmlString;
        // Mapping the empty prefix keeps the XmlSerializer from adding xsi and xsd namespace
        // declarations to the root element.
        var ns = new XmlSerializerNamespaces( new[] {
    XmlQualifiedName.Empty
} );
        using (var sw = new StringWriter())
        using (var writer = XmlWriter.Create(sw, settings)) {

            _serializer.Serialize(writer, exportRecord, ns);
            xmlString = sw.ToString();
        }
        var doc = XDocument.Parse(xmlString);

        // Every converted row becomes a Person insert tied to the current LocalFileId.
        return new Welvolor.Dalnetix.AdminTool.VO.DataProcess.ExportRecord() {
            BeType = BEType.Person,
            Data = doc,
            Status = Welvolor.Dalnetix.AdminTool.VO.DataProcess.RecordStatus.Insert,
            DalnetixId = Guid.Empty,
            ProcessFileId = LocalFileId,
            ExternalId = Guid.Empty.ToString()
        };
    }

    public override void GatherData() {
    }

    private AccordPLImportRecord getRecordFromRow(AccordPLImportRow row) {
        AccordPLImportRecord res = new AccordPLImportRecord();
        res.FirstName = row.Name;
        res.LastName = row.Last_name;
        // A blank ID falls back to the row index, so row 5 gives "IMPORT_5"; because the index
        // restarts per sheet, two sheets can produce the same fallback ID.
        res.ExternalID = string.IsNullOrEmpty(row.ID_Farmaprom) ? $"IMPORT_{row.ImportRowIndex}" : row.ID_Farmaprom;
        res.RC = row.PESEL_number;
        res.FileName = row.FileName;
        res.ImportRowIndex = row.ImportRowIndex;

        // PWZ and the learned speciality go into Profiles paired with their column headers, even
        // when the value is null.
        res.Profiles.Add(new DF2(colPWZ, row.PWZ));
        res.Profiles.Add(new DF2(colMedical_speciality_learned, row.Medical_speciality_learned));

        if (!string.IsNullOrEmpty(row.Main_workplace)) {
            // Expects "city, street, institution BRICK Accord n". The institution group may
            // contain commas and cannot cross an underscore. The brick therefore starts at the
            // three capitals just before the first underscore. For "Kraków, ul. Długa 5, Szpital
            // Miejski KRA_01 Accord 7" this gives city "Kraków", street "ul. Długa 5", institution
            // " Szpital Miejski " and brick "KRA_01". Text after the digits is ignored.
            string pattern = @"(?<mesto>[a-zA-ZąćęłńóśżźĄĆĘŁŃÓŚŻŹ\s]+),(?<ulice>[\(\)\-/\.a-zA-ZąćęłńóśżźĄĆĘŁŃÓŚŻŹ0-9\s]+),(?<dept>[\:\(\)/,\.a-zA-ZąćęłńóśżźĄĆĘŁŃÓŚŻŹ„”0-9\s–\-—]+)(?<brick>[A-Z]{3}_[ A-Z-_0-9\.]+) Accord [0-9]+";

            string[] workplaces = row.Main_workplace.Split(';');
            // Counts down once per workplace, so with three entries Primary becomes 3, 2, 1 in
            // input order.
            int primaryWorkplace = workplaces.Count();
            string lastBrick = null;
            string lastZIP = null;

            foreach (var workplace in workplaces) {
                AccordPLImportWorkplace item = new AccordPLImportWorkplace();
                item.AddressType = "INSTADDR";
                string city = null;
                string address = null;
                string institution = null;
                string brickGeoId = null;
                // Matches phones written as "+48.123456789": a plus sign, two digits, a dot and
                // nine digits.
                string pattern1 = @"(?<phones>\+\d{2}\.\d{9})";

                // A segment that fails the pattern is still added, carrying only AddressType and
                // Primary.
                var match = Regex.Match(workplace, pattern);
                if (match.Success) {
                    city = match.Groups["mesto"].Value.Trim();
                    address = match.Groups["ulice"].Value.Trim();
                    // Institution and brick are taken untrimmed, unlike city and address.
                    institution = match.Groups["dept"].Value;
                    brickGeoId = match.Groups["brick"].Value;
                    var match1 = Regex.Matches(workplace, pattern1);
                    string phone = "";
                    if (match1.Any(m => m.Success)) {
                        // All phone matches in the segment are joined with commas, for example
                        // "+48.111111111,+48.222222222"; none leaves WorkPhone1 null.
                        phone = string.Join(',', match1.Where(m => m.Success).Select(m => m.Groups["phones"].Value));
                    }

                    item.Address = address;
                    item.City = city;
                    item.GeoUnit = brickGeoId;
                    item.WorkPhone1 = string.IsNullOrEmpty(phone.Trim()) ? null : phone.Trim();
                    // This is true only in the first iteration, before the decrement, so the row's
                    // postal code goes to the first workplace alone.
                    if (primaryWorkplace == workplaces.Count()) {
                        item.ZIP = row.Main_Workplace_postal_code;
                        lastBrick = brickGeoId;
                        lastZIP = item.ZIP;
                    }
                    else {
                        // A later workplace gets the first workplace's ZIP only when its brick
                        // equals the first one's; otherwise ZIP stays null.
                        if (brickGeoId == lastBrick) {
                            item.ZIP = lastZIP;
                        }
                    }

                    if (!string.IsNullOrEmpty(row.Medical_speciality_performed)) {
                        // At most three performed specialities are used, and the same ones are
                        // copied to every matched workplace; extra entries are dropped.
                        string[] specializations = row.Medical_speciality_performed.Split(';');
                        if (specializations.Length > 0) {
                            item.Specialization1 = specializations[0].Trim();
                        }
                        if (specializations.Length > 1) {
                            item.Specialization2 = specializations[1].Trim();
                        }
                        if (specializations.Length > 2) {
                            item.Specialization3 = specializations[2].Trim();
                        }
                    }

                    item.Institution = institution;
                }
                item.Primary = primaryWorkplace--;
                res.Workplaces.Add(item);
            }
        }

        return res;
    }


}

/// <summary>
/// Serialized by Convert; with no XML attributes shown, element names follow the property names.
/// </summary>
public class AccordPLImportRecord {
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string ExternalID { get; set; }
    public string RC { get; set; }
    public string PWZ { get; set; }
    public string FileName { get; set; }
    public int ImportRowIndex { get; set; }
    /// <summary>
    /// Both lists start empty so getRecordFromRow can add to them without null checks.
    /// </summary>
    public List<AccordPLImportWorkplace> Workplaces { get; set; } = new List<AccordPLImportWorkplace>();
    public List<DF2> Profiles { get; set; } = new();
}

/// <summary>
/// One spreadsheet row as read; the column setters fill its text fields, and ReadSheet sets
/// FileName and ImportRowIndex.
/// </summary>
public class AccordPLImportRow {
    public string ID_Farmaprom { get; set; }
    public string Name { get; set; }
    public string Last_name { get; set; }
    public string PWZ { get; set; }
    public string Medical_speciality_learned { get; set; }
    public string Medical_speciality_performed { get; set; }
    public string Personal_address { get; set; }
    public string PESEL_number { get; set; }
    public string Main_workplace { get; set; }
    public string Main_Workplace_postal_code { get; set; }
    public string FileName { get; set; }
    public int ImportRowIndex { get; set; }
}

/// <summary>
/// One semicolon-separated segment of the main workplace text, filled by getRecordFromRow.
/// </summary>
public class AccordPLImportWorkplace {
    public string AddressType { get; set; }
    public string Institution { get; set; }
    /// <summary>
    /// Holds the countdown value, so the first listed workplace has the highest number and the last
    /// has 1.
    /// </summary>
    public int Primary { get; set; }
    public string Specialization1 { get; set; }
    public string Specialization2 { get; set; }
    public string Specialization3 { get; set; }

    public string Address { get; set; }
    public string City { get; set; }
    public string GeoUnit { get; set; }
    public string ZIP { get; set; }
    public string WorkPhone1 { get; set; }
    public string FileName { get; set; }
    public string InstitutionIdNo1 { get; set; }
}
