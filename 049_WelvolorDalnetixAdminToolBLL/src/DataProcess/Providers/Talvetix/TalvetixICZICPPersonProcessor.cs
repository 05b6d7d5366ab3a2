/*
 * Reads the first worksheet of an Excel file and reshapes it three times, into an IČZ institution
 * table, an IČP institution table and a person table, using createPartialDataTable with a column
 * mapping and computed values for each. Each reshaped table is validated and read by its own
 * Fendenix-derived sub-processor. Read walks the three results in lockstep and yields one combined
 * ICZ_ICP_Person_Row per step. Convert serializes that row to bare XML inside an ExportRecord.
 * Initialize must run first, because it initializes the sub-processors, resets both counters and
 * builds the computed-column delegates.
 */
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using Newtonsoft.Json.Linq;
using Serilog;
using System.ComponentModel.Design;
using System.Data;
using System.Linq.Expressions;
using System.Xml;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Talvetix
{
    public class TalvetixICZICPPersonProcessor : BaseFileInputProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<TalvetixICZICPPersonProcessor>();

        /// <summary>
        /// Used to generate ExternalId with a simple counter
        /// </summary>
        private int RowCounter = 0;

        /// <summary>
        /// Supplies the ExportRecord ExternalId in Convert; it is pre-incremented, so the first
        /// converted record gets "1", and it is reset only in Initialize.
        /// </summary>
        private int ExportCounter = 0;

        public const string colODBERATEL = "ODBERATEL";
        public const string colICZ_ICP = "ICZ_ICP";
        public const string colICOshackem = "IČO";
        public const string colTypeAMBHOSP = "Type AMB HOSP";
        private const string colFirstName = "First Name";

        private const string colMiddleName = "Middle Name";

        private Dictionary<string, Func<DataRow, string>> iczColumnValues;
        private Dictionary<string, Func<DataRow, string>> icpColumnValues;
        private Dictionary<string, Func<DataRow, string>> personColumnValues;

        /// <summary>
        /// Takes the last segment after splitting on either slash kind, so "dir\sub/file.xlsx"
        /// yields "file.xlsx"; the person External ID values are built from it.
        /// </summary>
        private string ImportFileName => ImportFile.Split('/', '\\').Last();

        private TalvetixICZProcessor TalvetixICZProcessor = new TalvetixICZProcessor();
        private TalvetixICPProcessor TalvetixICPProcessor = new TalvetixICPProcessor();
        private TalvetixPersonProcessor TalvetixPersonProcessor = new TalvetixPersonProcessor();

        /// <summary>
        /// Each tuple is (source column, target column). Pairs with equal names are left untouched.
        /// A null source adds an empty target column that a delegate in the matching columnValues
        /// dictionary fills. The target names also decide which columns survive in the reshaped
        /// table.
        /// </summary>
        private List<Tuple<string, string>> iczMapping = new List<Tuple<string, string>>
                {
                    new Tuple<string, string>("Name", "Name"),
                    new Tuple<string, string>("Type", "Type"),
                    new Tuple<string, string>("Type 2", "Type 2"),
                    new Tuple<string, string>("External ID", "External ID"),
                    new Tuple<string, string>("External ID 2", "External ID 2"),
                    new Tuple<string, string>("External ID 3", "External ID 3"),
                    new Tuple<string, string>("IČO", "ICO"),
                    new Tuple<string, string>("Address", "Address"),
                    new Tuple<string, string>("City", "City"),
                    new Tuple<string, string>("Geo Unit", "Geo Unit"),
                    new Tuple<string, string>("ZIP", "ZIP"),
                    new Tuple<string, string>(null, "Parish")
                };

        /// <summary>
        /// Order matters here: "External ID" is renamed to "External ID 2" before ICZ_ICP becomes
        /// "External ID". In the reverse order, the rename step would first drop the existing
        /// "External ID" column and lose its values.
        /// </summary>
        private List<Tuple<string, string>> icpMapping = new List<Tuple<string, string>>
                {
                    new Tuple<string, string>(colODBERATEL, "Name"),
                    new Tuple<string, string>(colTypeAMBHOSP, "Type"),
                    new Tuple<string, string>("Type 2", "Type 2"),
                    new Tuple<string, string>("External ID", "External ID 2"),
                    new Tuple<string, string>(colICZ_ICP, "External ID"),
                    new Tuple<string, string>(null, "External ID 3"),
                    new Tuple<string, string>("VDL", "VDL"),
                    new Tuple<string, string>(colICOshackem, "ICO"),
                    new Tuple<string, string>("Address", "Address"),
                    new Tuple<string, string>("City", "City"),
                    new Tuple<string, string>("Geo Unit", "Geo Unit"),
                    new Tuple<string, string>("ZIP", "ZIP"),
                    new Tuple<string, string>(null, "Parish")
                };


        private List<Tuple<string, string>> personMapping = new List<Tuple<string, string>>
                {
                    new Tuple<string, string>(colFirstName, "First Name"),
                    new Tuple<string, string>(colMiddleName, "Middle Name"),
                    new Tuple<string, string>("Last Name", "Last Name"),
                    new Tuple<string, string>("Address Line 3", "Person Type"),
                    new Tuple<string, string>(colICZ_ICP, "Institution"),
                    new Tuple<string, string>(null, "External ID"),
                    new Tuple<string, string>("Specialization 1", "Specialization 1"),
                    new Tuple<string, string>("Address", "Address"),
                    new Tuple<string, string>("City", "City"),
                    new Tuple<string, string>("Geo Unit", "Geo Unit"),
                    new Tuple<string, string>("ZIP", "ZIP"),
                   new Tuple<string, string>("Work Phone 1", "Work Phone 1"),
                   new Tuple<string, string>("Work Email", "Work Email"),
                    new Tuple<string, string>(null, "Parish"),
                    new Tuple<string, string>("ICO", "ICO"),
                    new Tuple<string, string>("Type 2", "Type 2")
                };

        public override void Initialize(ProcessFile file)
        {
            base.Initialize(file);

            this.TalvetixICZProcessor.Initialize(file);
            this.TalvetixICPProcessor.Initialize(file);
            this.TalvetixPersonProcessor.Initialize(file);

            RowCounter = 0;
            ExportCounter = 0;

            iczColumnValues = new Dictionary<string, Func<DataRow, string>>();
            // The delegates run after the renames. Because "Geo Unit" maps to itself, it is
            // neither renamed nor added, so the source sheet must already contain it or this
            // lookup throws.
            iczColumnValues.Add("Parish", (DataRow dr) => dr["Geo Unit"].ToString());

            icpColumnValues = new Dictionary<string, Func<DataRow, string>>();
            icpColumnValues.Add("External ID 3", (dr) => "IČP");
            icpColumnValues.Add("Parish", (DataRow dr) => dr["Geo Unit"].ToString());

            personColumnValues = new Dictionary<string, Func<DataRow, string>>();
            // RowCounter is reset only here in Initialize. Every createPartialDataTable call for
            // the person table keeps numbering: with 3 rows, ValidateStructure produces _1.._3 and
            // a later Read produces _4.._6.
            personColumnValues.Add("External ID", (DataRow dr) => $"{ImportFileName}_{++RowCounter}");
            personColumnValues.Add("Person Type", (DataRow dr) => "lékař");
            personColumnValues.Add("Parish", (DataRow dr) => dr["Geo Unit"].ToString());

        }

        public override void ValidateStructure()
        {
            // Builds the same three tables as Read and lets each sub-processor validate its own
            // view.
            var workbook = ExcelUtil.Open(LocalFile, null);
            var sheet = workbook.Worksheets[0];
            var xlData = ExcelUtil.Read(LocalFile, sheet.Name, new List<string> { "First name", "Last name" });

            DataTable iczTable = createPartialDataTable(xlData, "IČZ", iczMapping, iczColumnValues);
            TalvetixICZProcessor.ValidateDataTable(iczTable);

            var dtIcp = createPartialDataTable(xlData, "IČP", icpMapping, icpColumnValues);
            TalvetixICPProcessor.ValidateDataTable(dtIcp);

            var dtPerson = createPartialDataTable(xlData, "Person", personMapping, personColumnValues);
            TalvetixPersonProcessor.ValidateDataTable(dtPerson);

        }

        public override IEnumerable<object> Read()
        {
            var workbook = ExcelUtil.Open(LocalFile, null);
            var sheet = workbook.Worksheets[0];
            var xlData = ExcelUtil.Read(LocalFile, sheet.Name, new List<string> { "First name", "Last name" });
            xlData.TableName = ImportFile;

            int rowCounter = 0;

            DataTable iczTable = createPartialDataTable(xlData, "IČZ", iczMapping, iczColumnValues);
            DataTable dtIcp = createPartialDataTable(xlData, "IČP", icpMapping, icpColumnValues);
            DataTable dtPerson = createPartialDataTable(xlData, "Person", personMapping, personColumnValues);

           

            rowCounter = 0;
            // Rows are paired by position, and all three tables are copies of the same rows.
            // Because && short-circuits, the loop stops as soon as one enumerator ends, and later
            // enumerators are not advanced on that step.
            using (IEnumerator<object> iczEnumerator = TalvetixICZProcessor.ReadSheet(iczTable).GetEnumerator())
            using (IEnumerator<object> icpEnumerator = TalvetixICPProcessor.ReadSheet(dtIcp).GetEnumerator())
            using (IEnumerator<object> personEnumerator = TalvetixPersonProcessor.ReadSheet(dtPerson).GetEnumerator())
                while (iczEnumerator.MoveNext() && icpEnumerator.MoveNext() && personEnumerator.MoveNext())
                {
                    var iczRow = iczEnumerator.Current;
                    var icpRow = icpEnumerator.Current;
                    var personRow = personEnumerator.Current;

                    // The as casts give null in place of any result that is not the expected row
                    // type.
                    yield return new ICZ_ICP_Person_Row(iczRow as InstitutionRow, icpRow as InstitutionRow, personRow as PersonRow);
                    
                    rowCounter++;
                }
        }

        /// <summary>
        /// Created once and shared by all instances, since each XmlSerializer construction for a
        /// type is costly.
        /// </summary>
        private static XmlSerializer _serializer = new XmlSerializer(typeof(ICZ_ICP_Person_Row));

        public override ExportRecord Convert(object record)
        {
            var r = record as ICZ_ICP_Person_Row;


            // With no declaration and an empty namespace set, the output is a bare root element
            // without xmlns:xsi or xmlns:xsd attributes.
            XmlWriterSettings settings = new XmlWriterSettings { Indent = false, OmitXmlDeclaration = true };

            string rowContent;
            var ns = new XmlSerializerNamespaces(new XmlQualifiedName[] { XmlQualifiedName.Empty });
            using (var sw = new StringWriter())
            using (var writer = XmlWriter.Create(sw, settings))
            {
                _serializer.Serialize(writer, r, ns);
                rowContent = sw.ToString();
            }

            // Parse the final XML string into an XDocument.
            var record_data = System.Xml.Linq.XDocument.Parse(rowContent);


            // The record is Ready immediately and carries an empty DalnetixId. Its ExternalId is a
            // running sequence number, not a value taken from the sheet.
            return new ExportRecord()
            {
                BeType = BackendType.NONE,
                Data = record_data,
                Status = RecordStatus.Ready,
                DalnetixId = Guid.Empty,
                ProcessFileId = LocalFileId,
                ExternalId = (++ExportCounter).ToString()
            };
        }

        public override void GatherData()
        {
            // NOP
        }

        /// <summary>
        /// Creates a DataTable partially based on input table. 
        /// Nonexisting for required columns are added and names of columns are changed based on rules.
        /// Columns that are not required are removed. Additionaly columns can be defined with mapping.
        /// </summary>
        /// <param name="table">Input table</param>
        /// <param name="newTableName">Name of new table</param>
        /// <param name="mapping">Mapping of columns from input table to new table</param>
        /// <param name="columnValues">Define to each column name the value for each row.</param>
        private DataTable createPartialDataTable(DataTable table, string newTableName, List<Tuple<string, string>> mapping, Dictionary<string, Func<DataRow, string>> columnValues)
        {
            // Copying leaves the shared source table intact, so each of the three calls starts
            // from the same columns and data.
            DataTable newTable = table.Copy();
            newTable.TableName = newTableName;

            // For each non-identity pair, any existing target column is removed first so the
            // rename cannot collide. For example, ("IČO", "ICO") drops an existing ICO column and
            // then renames IČO to ICO. A null or absent source adds an empty target column
            // instead.
            foreach (var mappingKVP in mapping.Where(kvp => kvp.Item1 != kvp.Item2))
            {
                // Rename or add column
                if (newTable.Columns.Contains(mappingKVP.Item2))
                {
                    newTable.Columns.Remove(newTable.Columns[mappingKVP.Item2]);
                }

                if (mappingKVP.Item1 != null && newTable.Columns.Contains(mappingKVP.Item1))
                {
                    newTable.Columns[mappingKVP.Item1].ColumnName = mappingKVP.Item2;
                }
                else
                {
                    newTable.Columns.Add(mappingKVP.Item2);
                }
            }

            // Populate with value based on mapping rules
            if (columnValues != null)
            {
                foreach (KeyValuePair<string, Func<DataRow, string>> colVals in columnValues)
                {
                    foreach (DataRow dr in newTable.Rows)
                    {
                        // Each delegate runs once per row, in dictionary order. Every key is a
                        // mapping target, so the column exists by this point.
                        dr[colVals.Key] = colVals.Value(dr);
                    }
                }
            }

            // Drop useless columns
            var columnsToDrop = new List<DataColumn>();
            // Columns are collected first and removed afterwards, because removing from Columns
            // during foreach would invalidate the enumeration.
            foreach (DataColumn col in newTable.Columns)
            {
                if (!mapping.Any(kvp => col.ColumnName == kvp.Item2))
                {
                    columnsToDrop.Add(col);
                }
            }

            columnsToDrop.ForEach(col => newTable.Columns.Remove(col));

            return newTable;
        }
    }

    /// <summary>
    /// Extends the inherited institution columns with a "Type 2" column. Its values are checked
    /// against the dropdown profile identified by TalvetixICPExporter.Type2ProfileId and stored as
    /// a profile entry named by DF_Type2ProfileId.
    /// </summary>
    public class TalvetixICZProcessor : FendenixICZProcessor
    {
        public const string colType2 = "Type 2";

        protected override List<ColumnConfigInputProvider<InstitutionRow>.ColumnConfig<InstitutionRow>> Columns
        {
            get
            {
                var columns = base.Columns;
                columns.Add(new ColumnConfigInputProvider<InstitutionRow>.ColumnConfig<InstitutionRow>(colType2, (pr, val, cc) =>
                {
                    // The first profile with that name is removed before the new one is added, so
                    // a re-applied value replaces it rather than stacking a second entry.
                    var existingProfile = pr.Profiles.FirstOrDefault(kvp => kvp.Name == TalvetixICPExporter.DF_Type2ProfileId);
                    pr.Profiles.Remove(existingProfile);
                    pr.Profiles.Add(new Providers.Fendenix.DF(TalvetixICPExporter.DF_Type2ProfileId, getValueSave(val, cc)));
                }, true, true, false, false, (val) => DropDownProfileValueCheck(new Guid(TalvetixICPExporter.Type2ProfileId), val)));

                return columns;

            }
        }

        public TalvetixICZProcessor()
        {
            // NOP
        }
    }

    /// <summary>
    /// Mirrors TalvetixICZProcessor for person rows, taking the Type 2 profile identifiers from
    /// TalvetixPersonExporter.
    /// </summary>
    public class TalvetixPersonProcessor : FendenixPersonProcessor
    {
        public const string colType2 = "Type 2";

        protected override List<ColumnConfigInputProvider<PersonRow>.ColumnConfig<PersonRow>> Columns
        {
            get
            {
                var columns = base.Columns;
                columns.Add(new ColumnConfigInputProvider<PersonRow>.ColumnConfig<PersonRow>(colType2,
                    (pr, val, cc) =>
                    {
                        // The first profile with that name is replaced rather than duplicated when
                        // the column is applied again.
                        var existingProfile = pr.Profiles.FirstOrDefault(kvp => kvp.Name == TalvetixPersonExporter.DF_Type2ProfileId);
                        pr.Profiles.Remove(existingProfile);
                        pr.Profiles.Add(new Providers.Fendenix.DF(TalvetixPersonExporter.DF_Type2ProfileId, getValueSave(val, cc)));
                    },
                    true,
                    true,
                    false, false,
                    (val) => DropDownProfileValueCheck(new Guid(TalvetixPersonExporter.Type2ProfileId), val)
                    ));

                return columns;
            }
        }

        public TalvetixPersonProcessor()
        {
            // NOP
        }
    }
}
