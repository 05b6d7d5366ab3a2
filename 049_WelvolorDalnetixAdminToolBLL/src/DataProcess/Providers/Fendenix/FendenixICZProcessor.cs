/*
 * Reads every worksheet of an Excel workbook into InstitutionRow objects and turns each into an
 * ExportRecord carrying the row as XML. Read opens the workbook only to learn its sheet names,
 * then reads each sheet by name into a DataTable and passes it to ReadSheet. ReadSheet builds one
 * InstitutionRow per data row by running, in list order, the setter of each column entry against
 * the matching cell, then stamps the import file name. Convert serializes a row with the shared
 * XmlSerializer, parses the text back into an XDocument, and wraps it in an ExportRecord linked to
 * LocalFileId. Read and ReadSheet are lazy iterators, so nothing is opened until a caller
 * enumerates them.
 */
using Welvolor.SalesDataProcessor.Providers.Utils;
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Xml.Serialization;
using System.Xml;
using Syncfusion.XlsIO;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix
{
    public class FendenixICZProcessor : ColumnConfigInputProvider<InstitutionRow>
    {
        public FendenixICZProcessor()
            : base()
        {
        }

        /// <summary>
        /// Built once and shared by all instances, because building an XmlSerializer is costly;
        /// Convert uses it for every record.
        /// </summary>
        static XmlSerializer _serializer = new XmlSerializer(typeof(InstitutionRow));

        /// <summary>
        /// Column header texts; getValueFromRow looks each cell up by one of these names, so a
        /// sheet header must match the text exactly for its value to be picked up.
        /// </summary>
        public const string colName = "Name";
        public const string colType = "Type";
        public const string colExternalID = "External ID";
        public const string colExternalID2 = "External ID 2";
        public const string colExternalID3 = "External ID 3";
        public const string colVDL = "VDL";
        public const string colICO = "ICO";
        public const string colDIC = "DIC";
        public const string colIBAN = "IBAN";
        public const string colAddressType = "Address Type";
        public const string colAddress = "Address";
        public const string colAddressLine2 = "Address Line 2";
        public const string colAddressLine3 = "Address Line 3";
        public const string colCity = "City";
        public const string colGeoUnit = "Geo Unit";
        public const string colZIP = "ZIP";
        
        public const string colWorkPhone1 = "Work Phone 1";

        public const string colWorkPhone2 = "Work Phone 2";

        public const string colWorkPhone3 = "Work Phone 3";

        public const string colHomePhone = "Home Phone";

        public const string colCellPhone = "Cell Phone";
        public const string colWorkfax = "Work fax";
        public const string colWorkemail = "Work email";
        public const string colHomeemail = "Home email";

        public const string colAddressExternalID = "Address External ID";
        public const string colAddressExternalID2 = "Address External ID 2";
        public const string colAddressExternalID3 = "Address External ID 3";
        public const string colParish = "Parish";
        public const string colChainProvider = "Chain Provider";
        public const string colActive = "Active";

        /// <summary>
        /// Hands ReadSheet the per-instance column table below; ReadSheet walks it in list order
        /// for every row.
        /// </summary>
        protected override List<ColumnConfig<InstitutionRow>> Columns
        {
            get
            {
                return _columns;
            }
        }

        /// <summary>
        /// Each entry gives a header name, a setter that stores getValueSave's result into the
        /// matching InstitutionRow property, four flags and an optional check delegate, all passed
        /// to the ColumnConfig constructor. Name, Type, ExternalID and GeoUnit set the first two
        /// flags; Address and City set only the first. Type, AddressType, GeoUnit, Parish and
        /// Active carry checks (InstitutionTypeCheck, AddressTypeCheck, GeoUnitCheck, O1Check).
        /// </summary>
        private List<ColumnConfig<InstitutionRow>> _columns = new List<ColumnConfig<InstitutionRow>> {
                    new ColumnConfig<InstitutionRow>(colName, (pr, val, cc) => pr.Name = getValueSave(val, cc), true, true, false, false, null),
					new ColumnConfig<InstitutionRow>(colType, (pr, val, cc) => pr.Type = getValueSave(val, cc), true, true, false, false, val => InstitutionTypeCheck(val)),
					new ColumnConfig<InstitutionRow>(colExternalID, (pr, val, cc) => pr.ExternalID = getValueSave(val, cc), true, true, false, false, null),
					new ColumnConfig<InstitutionRow>(colExternalID2, (pr, val, cc) => pr.ExternalID2 = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colExternalID3, (pr, val, cc) => pr.ExternalID3 = getValueSave(val, cc), false, false, true, false, null),
                    new ColumnConfig<InstitutionRow>(colVDL, (pr, val, cc) => pr.VDL = getValueSave(val, cc), false, false, true, false, null),
                    new ColumnConfig<InstitutionRow>(colICO, (pr, val, cc) => pr.ICO = getValueSave(val, cc), false, false, true, false, null),
                    new ColumnConfig<InstitutionRow>(colDIC, (pr, val, cc) => pr.DIC = getValueSave(val, cc), false, false, true, false, null),
                    new ColumnConfig<InstitutionRow>(colIBAN, (pr, val, cc) => pr.IBAN = getValueSave(val, cc), false, false, true, false, null),
                    new ColumnConfig<InstitutionRow>(colAddressType, (pr, val, cc) => pr.AddressType = getValueSave(val, cc), false, false, true, false, val => AddressTypeCheck(val)),
					new ColumnConfig<InstitutionRow>(colAddress, (pr, val, cc) => pr.Address = getValueSave(val, cc), true, false, false, false, null),
					new ColumnConfig<InstitutionRow>(colAddressLine2, (pr, val, cc) => pr.AddressLine2 = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colAddressLine3, (pr, val, cc) => pr.AddressLine3 = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colCity, (pr, val, cc) => pr.City = getValueSave(val, cc), true, false, false, false, null),
					new ColumnConfig<InstitutionRow>(colGeoUnit, (pr, val, cc) => pr.GeoUnit = getValueSave(val, cc), true, true, false, false, val => GeoUnitCheck(val)),
					new ColumnConfig<InstitutionRow>(colZIP, (pr, val, cc) => pr.ZIP = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colWorkPhone1, (pr, val, cc) => pr.WorkPhone1 = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colWorkPhone2, (pr, val, cc) => pr.WorkPhone2 = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colWorkPhone3, (pr, val, cc) => pr.WorkPhone3 = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colHomePhone, (pr, val, cc) => pr.HomePhone = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colCellPhone, (pr, val, cc) => pr.CellPhone = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colWorkfax, (pr, val, cc) => pr.Workfax = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colWorkemail, (pr, val, cc) => pr.WorkEmail = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colHomeemail, (pr, val, cc) => pr.HomeEmail = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colAddressExternalID, (pr, val, cc) => pr.AddressExternalID = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colAddressExternalID2, (pr, val, cc) => pr.AddressExternalID2 = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colAddressExternalID3, (pr, val, cc) => pr.AddressExternalID3 = getValueSave(val, cc), false, false, true, false, null),
					new ColumnConfig<InstitutionRow>(colParish, (pr, val, cc) => pr.Parish = getValueSave(val, cc), false, false, false, false, val => GeoUnitCheck(val)),
                    new ColumnConfig<InstitutionRow>(colActive, (pr, val, cc) => {
						// Active becomes 0 only when the text parses to zero or less, and 1
						// otherwise: "0" or "-3" gives 0, "2" or an empty string gives 1. A
						// non-numeric value such as "yes" makes Int32.Parse throw FormatException.
						// When the cell is null this setter never runs, and Active keeps its
						// default of 1.
						var active = getValueSave(val, cc);
						pr.Active = (!String.IsNullOrEmpty(active) && Int32.Parse(active) <= 0)?0:1;
					}, false, false, false, false, val => O1Check(val)),
                };
        /// <summary>
        /// Yields the rows of all sheets as one stream, sheet after sheet, in workbook order. Each
        /// sheet is read again from LocalFile by its name through ExcelUtil.Read.
        /// </summary>
        public override IEnumerable<object> Read()
        {
            var src = ExcelUtil.Open(LocalFile);
            foreach (IWorksheet sheet in src.Worksheets)
            {
                foreach (var item in ReadSheet(ExcelUtil.Read(LocalFile, sheet.Name)))
                    yield return item;
            }
        }

        /// <summary>
        /// Each DataRow yields one InstitutionRow, even when every one of its cells is missing;
        /// such a row keeps only default values and the file name.
        /// </summary>
        public IEnumerable<object> ReadSheet(DataTable sheet)
        {
            foreach (DataRow row in sheet.Rows)
            {
                var data = new InstitutionRow();
                foreach (var column in Columns)
                {
                    var val = getValueFromRow(row, column.ColumnName);
                    // A null value skips the setter, so the property keeps its default: null for
                    // the strings, 1 for Active.
                    if (val != null)
                        column.PropertySetter(data, val, column);

                }
                // Splitting on both '/' and '\\' keeps only the last path segment, so
                // "imports\\list.xlsx" and "imports/list.xlsx" both give "list.xlsx"; a name with
                // no separator is kept whole.
                data.FileName = ImportFile.Split(new[] { '/', '\\' }).Last();

                yield return data;
            }
            
        }

        public override ExportRecord Convert(object record)
        {
            // The cast uses "as", so any record that is not an InstitutionRow arrives here as
            // null.
            var row = record as InstitutionRow;
            // No indentation and no XML declaration, so the text holds only the root element and
            // its children.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            settings.OmitXmlDeclaration = true;
            string strResult;
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops XmlSerializer from writing its
            // default xsi and xsd namespace declarations on the root.
            ns.Add("", "");
            using (var stream = new StringWriter())
            using (var writer = XmlWriter.Create(stream, settings))
            {
                _serializer.Serialize(writer, row, ns);
                strResult = stream.ToString();
            }
            // Parsed back into an XDocument because ExportRecord.Data carries the XML as a
            // document, not as text.
            var data = System.Xml.Linq.XDocument.Parse(strResult);
            // Only Data and ProcessFileId change from record to record; BeType, Status, DalnetixId
            // and ExternalId are the same fixed values for every record.
            return new ExportRecord { BeType = 12, Data = data, Status = RecordStatus.ServerOrCBEIMerge, DalnetixId = Guid.Empty, ProcessFileId = LocalFileId, ExternalId = Guid.Empty.ToString() };
        }

        /// <summary>
        /// Empty override: this provider does nothing in GatherData.
        /// </summary>
        public override void GatherData()
        {
        }
    }
}
