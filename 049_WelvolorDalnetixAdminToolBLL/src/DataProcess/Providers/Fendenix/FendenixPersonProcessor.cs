/*
 * Reads person records from every worksheet of a spreadsheet, turns each row into a PersonRow, and
 * later turns each PersonRow into an XML export record. Read opens the workbook, loads each sheet
 * into a DataTable and passes it to ReadSheet. ReadSheet runs the setters in the _columns list on
 * every row and stamps the row with the source file name. Convert then serializes one of those
 * rows with the shared XmlSerializer and wraps the XML in an ExportRecord. Reading is lazy, so no
 * file is opened until the sequence returned by Read is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Data;
using System.Xml;
using System.Xml.Linq;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix
{
    /// <summary>
    /// Column-driven importer: the base class is given the column list through the Columns
    /// property, and this class supplies reading and conversion.
    /// </summary>
    public class FendenixPersonProcessor : ColumnConfigInputProvider<PersonRow>
    {
        /// <summary>
        /// Header texts for the sheet. Each one is the first argument of a ColumnConfig below and
        /// is the name looked up in every row. They are public constants, so other code can refer
        /// to the same texts.
        /// </summary>
        public const string colTitleBefore = @"Title Before";
        public const string colFirstName = @"First Name";
        public const string colMiddleName = @"Middle Name";
        public const string colLastName = @"Last Name";
        public const string colTitleAfter = @"Title After";

        public const string colPersonType = @"Person Type";
        public const string colPersonGender = @"Person Gender";
        public const string colPersonalCode1 = @"Personal Code 1";
        public const string colPersonalCode2 = @"Personal Code 2";
        public const string colPersonalCode3 = @"Personal Code 3";

        public const string colInstitution = @"Institution";
        public const string colPosition = @"Position";
        public const string colInstitutionUnit = @"Institution Unit";
        public const string colPrimary = @"Primary";
        public const string colExternalID = @"External ID";
        public const string colExternalID2 = @"External ID 2";
        public const string colExternalID3 = @"External ID 3";

        public const string colSpecialization1 = @"Specialization 1";
        public const string colSpecialization2 = @"Specialization 2";
        public const string colSpecialization3 = @"Specialization 3";

        public const string colAddressType = @"Address Type";
        public const string colAddress = @"Address";
        public const string colAddressLine2 = @"Address Line 2";
        public const string colAddressLine3 = @"Address Line 3";
        public const string colCity = @"City";
        public const string colGeoUnit = @"Geo Unit";
        public const string colZIP = @"ZIP";

        public const string colWorkPhone1 = @"Work Phone 1";
        public const string colWorkPhone2 = @"Work Phone 2";
        public const string colWorkPhone3 = @"Work Phone 3";
        public const string colHomePhone = @"Home Phone";
        public const string colCellPhone = @"Cell Phone";
        public const string colWorkFax = @"Work Fax";
        public const string colWorkEmail = @"Work Email";
        public const string colHomeEmail = @"Home Email";

        public const string colAddressExternalID = @"Address External ID";
        public const string colAddressExternalID2 = @"Address External ID 2";
        public const string colAddressExternalID3 = @"Address External ID 3";

        /// <summary>
        /// Parish is checked with GeoUnitCheck, the same check used for the Geo Unit column.
        /// </summary>
        public const string colParish = @"Parish";
        public const string colBirthDate = @"Birth Date";
        public const string colBirthNumber = @"Birth Number";
        public const string colICO = @"ICO";
        /// <summary>
        /// Active is stored as an integer. A non-empty string that parses to zero or less gives 0,
        /// and anything else gives 1. For example, "0" or "-2" gives 0, "3" or an empty string
        /// gives 1. A non-numeric string makes int.Parse throw a FormatException.
        /// </summary>
        public const string colActive = @"Active";

        /// <summary>
        /// Hands the column list below to the base class; ReadSheet goes through this property as
        /// well.
        /// </summary>
        protected override List<ColumnConfig<PersonRow>> Columns { get { return _columns; } }
        /// <summary>
        /// One entry per spreadsheet column. Each entry gives the header name, a setter that copies
        /// the cleaned value into one PersonRow property, three flags and, for some columns, a
        /// value check such as PersonTypeCheck. The list order is the order in which the setters
        /// run on each row. Each setter writes only its own property, so reordering entries does
        /// not change the result.
        /// </summary>
        private List<ColumnConfig<PersonRow>> _columns = new List<ColumnConfig<PersonRow>>()
        {
            new ColumnConfig<PersonRow>(
                colTitleBefore,
                (pr, val, cc)=>{ pr.TitleBefore = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colFirstName, 
                (pr, val, cc) => { pr.FirstName = getValueSave(val, cc); },
                true, false, false),

            new ColumnConfig<PersonRow>(
                colMiddleName, 
                (pr, val, cc) => { pr.MiddleName = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colLastName,
                (pr, val, cc) => { pr.LastName = getValueSave(val, cc); },
                true, true, false),

            new ColumnConfig<PersonRow>(
                colTitleAfter, 
                (pr, val, cc) => { pr.TitleAfter = getValueSave(val, cc); },
                false, false, true),

           new ColumnConfig<PersonRow>(
                colPersonType, 
                (pr, val, cc) => { pr.PersonType = getValueSave(val, cc); },
                true, true, false, false, val=>PersonTypeCheck(val)),

            new ColumnConfig<PersonRow>(
                colPersonGender, 
                (pr, val, cc) => { pr.PersonGender = getValueSave(val, cc); },
                false, false, true, false, val => PersonGenderCheck(val)),
            
            new ColumnConfig<PersonRow>(colInstitution, 
                (pr, val, cc) => { pr.Institution = getValueSave(val, cc); },
                true, true, false, false, val=>InstitutionCheck(val)),

            new ColumnConfig<PersonRow>(colPosition, 
                (pr, val, cc) => { pr.Position = getValueSave(val, cc); },
                false, false, true, false, val => PositionCheck(val)),

            new ColumnConfig<PersonRow>(colInstitutionUnit, 
                (pr, val, cc) => { pr.InstitutionUnit = getValueSave(val, cc); },
                false, false, true, false, val => InstitutionUnitCheck(val)),

            new ColumnConfig<PersonRow>(colPrimary, 
                (pr, val, cc) => { pr.Primary = getValueSave(val, cc); },
                true, false, true, false, val=>O1Check(val)),

            new ColumnConfig<PersonRow>(colExternalID, 
                (pr, val, cc) => { pr.ExternalID = getValueSave(val, cc); },
                true, true, false),

            new ColumnConfig<PersonRow>(colExternalID2, 
                (pr, val, cc) => { pr.ExternalID2 = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(colExternalID3, 
                (pr, val, cc) => { pr.ExternalID3 = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(colSpecialization1, 
                (pr, val, cc) => { pr.Specialization1 = getValueSave(val, cc); },
                true, true, false, false, val => SpecializationCheck(val)),

            new ColumnConfig<PersonRow>(colSpecialization2,
                (pr, val, cc) => { pr.Specialization2 = getValueSave(val, cc); },
                false, false, true, false, val => SpecializationCheck(val)),

            new ColumnConfig<PersonRow>(colSpecialization3, 
                (pr, val, cc) => { pr.Specialization3 = getValueSave(val, cc); },
                false, false, true, false, val => SpecializationCheck(val)),

            new ColumnConfig<PersonRow>(
                colAddressType, 
                (pr, val, cc) => { pr.AddressType = getValueSave(val, cc); },
                false, false, true, false, val=>AddressTypeCheck(val)),

            new ColumnConfig<PersonRow>(colAddress,
                (pr, val, cc) => { pr.Address = getValueSave(val, cc); },
                true, true, false),

            new ColumnConfig<PersonRow>(colAddressLine2, 
                (pr, val, cc) => { pr.AddressLine2 = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(colAddressLine3,
                (pr, val, cc) => { pr.AddressLine3 = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(colCity,  
                (pr, val, cc) => { pr.City = getValueSave(val, cc); },
                true, false, false),

            new ColumnConfig<PersonRow>(
                colGeoUnit,  
                (pr, val, cc) => { pr.GeoUnit = getValueSave(val, cc); },
                true, true, false, false, val => GeoUnitCheck(val)),

            new ColumnConfig<PersonRow>(
                colZIP, 
                (pr, val, cc) => { pr.ZIP = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colWorkPhone1, 
                (pr, val, cc) => { pr.WorkPhone1 = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colWorkPhone2, 
                (pr, val, cc) => { pr.WorkPhone2 = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colWorkPhone3, 
                (pr, val, cc) => { pr.WorkPhone3 = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colHomePhone, 
                (pr, val, cc) => { pr.HomePhone = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colCellPhone, 
                (pr, val, cc) => { pr.CellPhone = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colWorkFax,
                (pr, val, cc) => { pr.WorkFax = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colWorkEmail,
                (pr, val, cc) => { pr.WorkEmail = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colHomeEmail, 
                (pr, val, cc) => { pr.HomeEmail = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colAddressExternalID,
                (pr, val, cc) => { pr.AddressExternalID = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colAddressExternalID2,
                (pr, val, cc) => { pr.AddressExternalID2 = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colAddressExternalID3, 
                (pr, val, cc) => { pr.AddressExternalID3 = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colParish,  
                (pr, val, cc) => { pr.Parish = getValueSave(val, cc); },
                false, false, false, false, val => GeoUnitCheck(val)),

            new ColumnConfig<PersonRow>(
                colBirthDate,  
                (pr, val, cc) => { pr.BirthDate = getValueSave(val, cc); },
                false, false, true, false, val=>IsDateCheck(val)),

            new ColumnConfig<PersonRow>(
                colBirthNumber, 
                (pr, val, cc) => { pr.BirthNumber = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colICO, 
                (pr, val, cc) => { pr.ICO = getValueSave(val, cc); },
                false, false, true),

            new ColumnConfig<PersonRow>(
                colActive, 
                (pr, val, cc) => { pr.Active = (getValueSave(val, cc) is string s && !String.IsNullOrEmpty(s) && int.Parse(s)<=0) ? 0 : 1; },
                false, false, false, false, val=>O1Check(val)),
        };

        /// <summary>
        /// Built once and shared by every Convert call, so the serializer for PersonRow is not
        /// rebuilt for each record.
        /// </summary>
        static XmlSerializer _serializer = new XmlSerializer(typeof(PersonRow));

        /// <summary>
        /// Iterator method: the workbook is opened only when the caller starts enumerating, and
        /// rows are yielded one at a time across all sheets in workbook order.
        /// </summary>
        public override IEnumerable<Object> Read()
        {
            // The opened workbook is used only to list the worksheet names. The cell data itself
            // is read again from the file, sheet by sheet, below.
            var wb = ExcelUtil.Open(this.LocalFile, null);

            foreach (var sheet in wb.Worksheets)
            {
                // Loads the named sheet of the same local file into a DataTable so that ReadSheet
                // can work on plain DataRows.
                var table = ExcelUtil.Read(this.LocalFile, sheet.Name, null);
                foreach (var p in ReadSheet(table))
                {
                    yield return p;
                }              
            }
        }

        /// <summary>
        /// Turns every DataRow of the table into a new PersonRow. A property is set only when its
        /// column yields a non-null value; otherwise it keeps the PersonRow default.
        /// </summary>
        public IEnumerable<Object> ReadSheet(DataTable sheet)
        {
            // Every row produces a record. No row is skipped here, whatever the checks attached to
            // the columns.
            foreach (DataRow r in sheet.Rows)
            {
                var p = new PersonRow();

                foreach (var col in Columns)
                {
                    var val = getValueFromRow(r, col.ColumnName);
                    // A null value means the column produced nothing for this row, so the setter
                    // is not called and no value is assigned.
                    if (val != null)
                    {
                        col.PropertySetter(p, val, col);
                    }
                }

                // Keeps only the last path segment, splitting on both forward and back slashes.
                // For example, "C:\in/people.xlsx" gives "people.xlsx". A path that ends in a
                // separator gives an empty string.
                p.FileName = ImportFile.Split(new char[] { '/', '\\' }).Last(); 

                yield return p;
            }
        }

        /// <summary>
        /// Expects a record produced by ReadSheet. The row is serialized to XML, parsed into an
        /// XDocument and returned as a Person export record tied to LocalFileId.
        /// </summary>
        public override ExportRecord Convert(object record)
        {
            // The as cast gives null when the record is not a PersonRow.
            var h = record as PersonRow;

            // A namespace list holding one empty entry. It keeps the serializer from adding the
            // usual xsi and xsd namespace declarations to the root element.
            var ns = new XmlSerializerNamespaces([new XmlQualifiedName(String.Empty)]);

            // No indentation and no XML declaration, so the output is a single compact element
            // that XDocument.Parse reads directly.
            var settings = new XmlWriterSettings
            {
                Indent = false,
                OmitXmlDeclaration = true
            };

            string xml;

            // The XmlWriter writes into the StringWriter, and the serialized text is taken from
            // that StringWriter.
            using (var sw = new StringWriter())
            using (var writer = XmlWriter.Create(sw, settings))
            {
                _serializer.Serialize(writer, h, ns);
                xml = sw.ToString();
            }


            // Parsing the text gives the ExportRecord an XDocument instead of a raw string.
            var doc = XDocument.Parse(xml);

            // The person is exported with an empty identity: DalnetixId is Guid.Empty and
            // ExternalId is the all-zero Guid text, never the spreadsheet's External ID column.
            return new ExportRecord()
            {
                BeType = BEType.Person,
                Data = doc,
                Status = RecordStatus.Imported,
                DalnetixId = Guid.Empty,
                ProcessFileId = LocalFileId,
                ExternalId = Guid.Empty.ToString()
            };
        }

        /// <summary>
        /// Does nothing for this provider; all data comes from Read and ReadSheet.
        /// </summary>
        public override void GatherData()
        {
        }
    }
}
