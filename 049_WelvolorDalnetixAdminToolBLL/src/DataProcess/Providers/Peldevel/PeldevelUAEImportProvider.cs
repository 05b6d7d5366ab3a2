/*
 * Reads HCP rows from the "HCP PVT" and "HCP GOV" worksheets of an Excel workbook, joins each one
 * to a row of the "Account List Consolidated" sheet by account ID, and turns the result into XML
 * export records. Read opens the workbook and passes each matching sheet, together with the
 * account sheet, to ReadSheet. ReadSheet fills a PeldevelUAEImportRow through the Columns setters
 * and then through the OtherSheetColumns setters. Convert maps a row through getRecordFromRow to a
 * PeldevelUAEImportRecord, serializes it with a shared XmlSerializer and wraps the parsed XML in
 * an ExportRecord marked for insert.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using global::System.Data;
using global::System.Xml;
using global::System.Xml.Linq;
using global::System.Xml.Serialization;
using Serilog;
using Syncfusion.XlsIO;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Shared;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Peldevel
{


    public class PeldevelUAEImportProvider : ColumnConfigInputProvider<PeldevelUAEImportRow>
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<PeldevelUAEImportProvider>();


        /// <summary>
        /// Built once with useUserOverride set to false, so title-casing of names follows fixed
        /// en-US rules and not the settings of the machine running the import.
        /// </summary>
        private static System.Globalization.TextInfo myTI = new System.Globalization.CultureInfo("en-US", false).TextInfo;
        /// <summary>
        /// Header texts of the HCP sheets. Several of them are also used as profile names in
        /// getRecordFromRow, so changing one changes both the column looked up and the output
        /// profile key. The first-name header keeps its trailing space as written.
        /// </summary>
        public const string colHCP_RepName = "Rep Name";
        public const string colHCP_FirstName = "First Name ";
        public const string colHCP_LastName = "Last Name";
        public const string colHCP_FullName = "Full Name";
        public const string colHCP_Specialty = "Specialty";
        public const string colHCP_Classification = "Classification";
        public const string colHCP_Designation = "Designation";
        public const string colHCP_Account = "Account";
        public const string colHCP_Address = "Address";
        public const string colHCP_Area = "Area";
        public const string colHCP_1ryDetailing = "1ry Detailing";
        public const string colHCP_2ryetailing = "2ry etailing";
        public const string colHCP_ContactNumber = "Contact Number";
        public const string colHCP_Emailaddress = "Email address";
        public const string colHCP_Comment = "Comment";
        public const string colHCP_AccountListConsolidatedID = "Account List Consolidated ID";

        /// <summary>
        /// Header texts of the account sheet; colAccount_AccountID is also the column that
        /// ReadSheet matches HCP rows against.
        /// </summary>
        public const string colAccount_AccountID = "Account ID";
        public const string colAccount_institutionname = "institution name";
        public const string colAccount_Institutiontype = "Institution type";
        public const string colAccount_AddressLine1 = "Address Line 1";
        public const string colAccount_City = "City";
        /// <summary>
        /// Same text as colHCP_Area, but it is applied to the matched account row and not to the
        /// HCP row.
        /// </summary>
        public const string colAccount_Area = "Area";
        /// <summary>
        /// Setters for the HCP sheet columns; each one stores the cell through getValueSave into
        /// the matching HCP_ property.
        /// </summary>
        private List<ColumnConfig<PeldevelUAEImportRow>> _columns = new List<ColumnConfig<PeldevelUAEImportRow>>()
        {
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_RepName,(pr,val,cc)=> pr.HCP_RepName= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_FirstName,(pr,val,cc)=> pr.HCP_FirstName= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_LastName,(pr,val,cc)=> pr.HCP_LastName= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_FullName,(pr,val,cc)=> pr.HCP_FullName= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_Specialty,(pr,val,cc)=> pr.HCP_Specialty= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_Classification,(pr,val,cc)=> pr.HCP_Classification= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_Designation,(pr,val,cc)=> pr.HCP_Designation= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_Account,(pr,val,cc)=> pr.HCP_Account= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_Address,(pr,val,cc)=> pr.HCP_Address= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_Area,(pr,val,cc)=> pr.HCP_Area= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_1ryDetailing,(pr,val,cc)=> pr.HCP_1ryDetailing= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_2ryetailing,(pr,val,cc)=> pr.HCP_2ryetailing= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_ContactNumber,(pr,val,cc)=> pr.HCP_ContactNumber= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_Emailaddress,(pr,val,cc)=> pr.HCP_Emailaddress= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_Comment,(pr,val,cc)=> pr.HCP_Comment= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colHCP_AccountListConsolidatedID,(pr,val,cc)=> pr.HCP_AccountListConsolidatedID=getValueSave(val,cc),true,false,true,false)


        };


        /// <summary>
        /// Setters for the account sheet, applied only after a matching account row is found.
        /// </summary>
        private List<ColumnConfig<PeldevelUAEImportRow>> _accountColumns = new List<ColumnConfig<PeldevelUAEImportRow>>()
        {
            new ColumnConfig<PeldevelUAEImportRow>(colAccount_AccountID,(pr,val,cc)=> pr.Account_AccountID= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colAccount_institutionname,(pr,val,cc)=> pr.Account_institutionname= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colAccount_Institutiontype,(pr,val,cc)=> pr.Account_Institutiontype= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colAccount_AddressLine1,(pr,val,cc)=> pr.Account_AddressLine1= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colAccount_City,(pr,val,cc)=> pr.Account_City= getValueSave(val,cc),true,false,true,false),
            new ColumnConfig<PeldevelUAEImportRow>(colAccount_Area,(pr,val,cc)=> pr.Account_Area= getValueSave(val,cc),true,false,true,false),

        };

        protected override List<ColumnConfig<PeldevelUAEImportRow>> Columns => _columns;
        /// <summary>
        /// Virtual, so a subclass can change the account-sheet mapping without touching the HCP
        /// columns.
        /// </summary>
        protected virtual List<ColumnConfig<PeldevelUAEImportRow>> OtherSheetColumns => _accountColumns;

        public override void ValidateStructure()
        {
        }

        /// <summary>
        /// Lazy: nothing is opened until enumeration starts. Sheets other than the two HCP sheets
        /// are ignored, and the account sheet is read again for every HCP sheet processed.
        /// </summary>
        public override IEnumerable<object> Read()
        {
            var openwb = ExcelUtil.Open(LocalFile);
            foreach (IWorksheet sheet in openwb.Worksheets.Where(sheet =>  sheet.Name == "HCP PVT" || sheet.Name == "HCP GOV"))
            {
                foreach(var v in ReadSheet(sheet.Name, ExcelUtil.Read(LocalFile, sheet.Name), ExcelUtil.Read(LocalFile, "Account List Consolidated")))
                    yield return v;
            }


        }

        /// <summary>
        /// Yields one item per HCP row, in sheet order: a filled record when the account lookup
        /// succeeds, or null after logging a warning when it does not. counter also advances for
        /// skipped rows, so ImportRowIndex values within a sheet are unique and increasing but can
        /// have gaps; for example, rows that are matched, unmatched and matched get indexes 1 and
        /// 3.
        /// </summary>
        public IEnumerable<object> ReadSheet(string sheetName, System.Data.DataTable sheet, System.Data.DataTable accountSheet)
        {
    

            var counter = 1;
            foreach (System.Data.DataRow row in sheet.Rows)
            {
                var record = new PeldevelUAEImportRow();
                foreach (var config in Columns)
                {
                    // Null cells are skipped, so the property keeps its default null.
                    var val = getValueFromRow(row, config.ColumnName);
                    if (val is not null) config.PropertySetter(record, val, config);
                }
                // Linear search of the account table for each HCP row, comparing the account ID as
                // a string with the HCP row's consolidated ID; when IDs repeat, the first match
                // wins.
                var accountrow = accountSheet.AsEnumerable().FirstOrDefault(r => r.Field<string>(colAccount_AccountID) == getValueFromRow(row, colHCP_AccountListConsolidatedID)?.ToString());
                if (accountrow is not null)
                {
                    foreach (var config in OtherSheetColumns)
                    {
                        var val = getValueFromRow(accountrow, config.ColumnName);
                        if (val is not null) config.PropertySetter(record, val, config);
                    }
                    // Keeps only the last path segment, splitting on both slash kinds; for example
                    // "in/a\b.xlsx" gives "b.xlsx".
                    record.FileName = this.ImportFile.Split(['/', '\\']).Last();
                    record.ImportRowIndex = counter++;
                    record.SheetName = sheetName;
                    yield return record;
                }
                else
                {
                    Log.Warning($"Could not find Account Id for row {++counter} in {sheetName} in {Path.GetFileName(this.ImportFile)}, skipping.");
                    yield return null;
                }

                
                    
            }
        }

  
        /// <summary>
        /// Expects a PeldevelUAEImportRow, because the as cast yields null for any other type. The
        /// namespace table holding only an empty name stops the serializer from adding its default
        /// xmlns attributes, and with the declaration omitted the string parses straight into an
        /// XDocument. Both GUID fields are left empty, and the file id comes from LocalFileId.
        /// </summary>
        public override ExportRecord Convert(object record)
        {
            var peldevelRecord = getRecordFromRow(record as PeldevelUAEImportRow);
            var settings = new XmlWriterSettings() { Indent = false, OmitXmlDeclaration = true };
            string xmlString;
            var namespaces = new XmlSerializerNamespaces([XmlQualifiedName.Empty]);

            using (var writer = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(writer, settings))
                {
                    _serializer.Serialize(xmlWriter, peldevelRecord, namespaces);
                    xmlString = writer.ToString();

                }
            }
            var xDocument = XDocument.Parse(xmlString);

            var record1 = new ExportRecord
            {
                BeType = 10,
                Data = xDocument,
                Status = RecordStatus.Insert,
                DalnetixId = System.Guid.Empty,
                ProcessFileId = LocalFileId,
                ExternalId = System.Guid.Empty.ToString()
            };

            return record1;

        }

        public override void GatherData()
        {
        }

        /// <summary>
        /// Created once and shared by every Convert call, because building an XmlSerializer for a
        /// type is costly.
        /// </summary>
        private static XmlSerializer _serializer = new XmlSerializer(typeof(PeldevelUAEImportRecord));



        private PeldevelUAEImportRecord getRecordFromRow(PeldevelUAEImportRow row)
        {
            PeldevelUAEImportRecord record = new PeldevelUAEImportRecord();



            // Names are trimmed, lowercased and title-cased. Lowercasing first is needed because
            // ToTitleCase leaves all-capital words as they are, so "ALPHA BETA" becomes "Alpha
            // Beta".
            record.FirstName = row.HCP_FirstName?.Trim();
            if (!string.IsNullOrEmpty(record.FirstName)) record.FirstName = myTI.ToTitleCase(record.FirstName.ToLower());
            record.LastName = row.HCP_LastName?.Trim();
            if (!string.IsNullOrEmpty(record.LastName)) record.LastName = myTI.ToTitleCase(record.LastName.ToLower());

            // The full name is split only when both name parts are empty: the first
            // space-separated word becomes the first name and the rest becomes the last name, so
            // "Alpha Beta Gamma" gives "Alpha" and "Beta Gamma". These parts are not title-cased.
            if(string.IsNullOrEmpty(record.LastName) && string.IsNullOrEmpty(record.FirstName) && !string.IsNullOrEmpty(row.HCP_FullName))
            {
                record.FirstName = row.HCP_FullName.Split(' ')[0];
                record.LastName = row.HCP_FullName.Replace(record.FirstName, "").Trim();
            }

            // Combines file, sheet and row index, for example "IMPORT_list.xlsx_HCP GOV_3", and is
            // distinct only as far as ImportRowIndex is distinct within a sheet.
            record.ExternalID = $"IMPORT_{row.FileName}_{row.SheetName}_{row.ImportRowIndex}";
            record.FileName = row.FileName;
            record.ImportRowIndex = row.ImportRowIndex;

            // Profiles are added only for fields that hold text.
            if (!string.IsNullOrEmpty(row.HCP_Classification))
                record.Profiles.Add(new(PeldevelUAEImportProvider.colHCP_Classification, row.HCP_Classification));
            if (!string.IsNullOrEmpty(row.HCP_1ryDetailing))
                record.Profiles.Add(new(PeldevelUAEImportProvider.colHCP_1ryDetailing, row.HCP_1ryDetailing));
            // Written under the label "2ry Detailing" and not the column header text, and only
            // when it is non-null and differs from the primary value. An empty string still passes
            // this check.
            if (row.HCP_2ryetailing is not null && row.HCP_1ryDetailing != row.HCP_2ryetailing)
                record.Profiles.Add(new("2ry Detailing", row.HCP_2ryetailing));
            if (!string.IsNullOrEmpty(row.HCP_Comment))
                record.Profiles.Add(new(PeldevelUAEImportProvider.colHCP_Comment, row.HCP_Comment));


            // ?? falls back to the account area only when the HCP cell is null, not when it is
            // empty. The value is trimmed, stripped of all spaces and uppercased, so " Al Ain "
            // becomes "ALAIN".
            var area = row.HCP_Area ?? row.Account_Area;
            if (!string.IsNullOrEmpty(area))
                record.Profiles.Add(new("Area", area.Trim().Replace(" ", "").ToUpper()));
            if (!string.IsNullOrEmpty(row.HCP_RepName))
                record.Profiles.Add(new(PeldevelUAEImportProvider.colHCP_RepName, row.HCP_RepName));


            // Each record gets exactly one workplace, marked primary, combining HCP fields with
            // the matched account's institution data. The address falls back to the account's
            // first address line when the HCP address is null, and the account city fills both
            // City and GeoUnit.
            PeldevelUAEImportWorkplace peldevelUAEImportWorkplace = new PeldevelUAEImportWorkplace();
            peldevelUAEImportWorkplace.AddressType = "INSTADDR";
            peldevelUAEImportWorkplace.Address = row.HCP_Address ?? row.Account_AddressLine1;
            peldevelUAEImportWorkplace.Position = row.HCP_Designation;
            peldevelUAEImportWorkplace.City = row.Account_City;
            peldevelUAEImportWorkplace.GeoUnit = row.Account_City;
            peldevelUAEImportWorkplace.WorkPhone1 = row.HCP_ContactNumber;
            peldevelUAEImportWorkplace.Specialization1 = row.HCP_Specialty;
            peldevelUAEImportWorkplace.Institution = row.Account_institutionname;
            peldevelUAEImportWorkplace.InstitutionType = row.Account_Institutiontype;
            peldevelUAEImportWorkplace.Institution = row.Account_institutionname;
            peldevelUAEImportWorkplace.InstitutionIdNo1 = row.Account_AccountID;
            peldevelUAEImportWorkplace.Primary = 1;

            record.Workplaces.Add(peldevelUAEImportWorkplace);

            return record;
        }

    }
}
