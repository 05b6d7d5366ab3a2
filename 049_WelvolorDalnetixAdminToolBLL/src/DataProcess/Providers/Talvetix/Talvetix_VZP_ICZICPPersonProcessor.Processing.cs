/*
 * Splits one spreadsheet of provider rows into three derived tables (ICZ, ICP and person) and
 * passes each to its own sub-processor for validation, then serializes each export row as
 * namespace-free XML. Initialize must run before ValidateStructure: it resets the counters, clears
 * the cached ICP-to-district map and loads the specialization lookup. ValidateStructure reads the
 * first worksheet and builds the per-ICP district and specialization dictionaries. It reports ICPs
 * whose lookups failed, then projects every row through mapping delegates that receive the source
 * row and this instance. Convert wraps one row object in an ExportRecord with a running
 * ExternalId.
 */
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using TelsaVio.Core.Objects;
using Serilog;
using Syncfusion.XlsIO;
using System.Data;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Talvetix
{
    public partial class Talvetix_VZP_ICZICPPersonProcessor : ColumnConfigInputProvider<VZP_Row>
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<Talvetix_VZP_ICZICPPersonProcessor>();

        /// <summary>
        /// The field is static and not readonly, and DF_GarantODBProfileId is computed once when
        /// the type initializes, so a later reassignment here does not change the prefixed value.
        /// </summary>
        public static string GarantODBProfileId = "de2b6eee-8249-4ccd-aea7-ecd11c9432fb";
        public static string DF_GarantODBProfileId = "DF_" + GarantODBProfileId;

        public override void Initialize(ProcessFile file)
        {
            base.Initialize(file);
            this.TalvetixICZProcessor.Initialize(file);
            this.TalvetixICPProcessor.Initialize(file);
            this.TalvetixPersonProcessor.Initialize(file);
            RowCounter = 0;
            ExportCounter = 0;
            // Clearing the map makes the next buildIcpDictionaries call rebuild it, because that
            // method returns early while the map is non-null.
            icpToOkres = null;
            // ToDictionary throws if the specialization list has duplicate keys.
            specializations = TelsaVio.Core.Objects.StaticLists.SpecializationSL.Instance.List.ToDictionary(s => s.Key, s => s.SpecializationName);
        }

        public override void ValidateStructure()
        {
            // Only the first worksheet is read; any other sheets are ignored.
            IWorksheet sheet = ExcelUtil.Open(LocalFile).Worksheets[0];
            var sourceTable = ExcelUtil.Read(LocalFile, sheet.Name);
            
            ValidateDataTable(sourceTable);
            buildIcpDictionaries(sourceTable);

            // Joins the ICPs that have no district with commas; for example, keys 101 and 205 give
            // "101,205".
            var missing = icpToOkres.Where(kvp => kvp.Value == null).Select(kvp => kvp.Key).Aggregate("", (s, i1) => s + $"{(s.Length>0?",":"")}{i1}");
            if(missing.Length > 0)
            {
                AddToErrorProcessingMessage(sheet.Name + ": nepodařilo se dohledat okres pro tato IČP:" + missing + ". Přidejte je do module setting TALVETIX_VZP.");
            }
            var missingSpec = icpToSpec.Where(kvp => kvp.Value == null).Select(kvp => kvp.Key).Aggregate("", (s, i1) => s + $"{(s.Length>0?",":"")}{i1}");
            if(missingSpec.Length > 0)
            {
                AddToErrorProcessingMessage(sheet.Name + ": nepodařilo se dohledat specializace pro tato IČP:" + missingSpec + ". Přidejte je do číselníku specuializací.");
            }
            
            // The lookup errors are checked before any partial table is built, so the
            // sub-processors only validate rows whose district and specialization were resolved.
            CheckIfError();

            iczTable = createPartialDataTable(sourceTable, valICZ, iczMapping);
            this.TalvetixICZProcessor.ValidateDataTable(iczTable);
            icpTable = createPartialDataTable(sourceTable, valICP, icpMapping);
            this.TalvetixICPProcessor.ValidateDataTable(icpTable);
            personTable = createPartialDataTable(sourceTable, "Person", personMapping);
            this.TalvetixPersonProcessor.ValidateDataTable(personTable);

            CheckIfError();
        }

        /// <summary>
        /// Builds one string column per mapping key and one result row per source row, filling each
        /// cell by calling that key's delegate with the source row and this instance; an exception
        /// from a delegate propagates out.
        /// </summary>
        DataTable createPartialDataTable(DataTable table, string newTableName, Dictionary<string, Func<DataRow, Talvetix_VZP_ICZICPPersonProcessor, string>> mapping)
        {
            DataTable result = new DataTable();
            result.TableName = newTableName;
            foreach (var pair in mapping)
            {
                result.Columns.Add(new DataColumn(pair.Key, typeof(string)));
            }
            foreach (DataRow dr in table.Rows)
            {
                DataRow newDr = result.NewRow();
                foreach (DataColumn dc in result.Columns)
                {
                    newDr[dc.ColumnName] = mapping[dc.ColumnName](dr, this);
                }
                result.Rows.Add(newDr);
            }
            return result;
        }

        void buildIcpDictionaries(DataTable dt)
        {
            // The lock and the null check let the build run once per instance until Initialize
            // resets it, and the map is published only after the loop finishes.
            lock (this)
            {
                if (icpToOkres != null) { return; }

                var districts = TelsaVio.Core.Objects.GeoUnitBO.GetDistrictsList().Select(g => g.GeoUnitName).OrderBy(g => g).ToList();

                var icpToDistrict = welvolor.dalnetix.Core.Objects.ModuleSettingBO.Load<TalvetixVZPModuleSetting>().IcpOkres;

                Dictionary<int, string> resultToDistrict = new Dictionary<int, string>();

                // The district is taken from the first lookup that succeeds: the module-setting
                // override, then an exact match of the town against district names, then the first
                // entry for the postcode, then the first entry for the town. Otherwise it is null,
                // which ValidateStructure reports. A repeated ICP overwrites its earlier entry.
                foreach (DataRow dr in dt.Rows)
                {
                    // int.Parse throws on a non-numeric ICP, and leading zeros are lost, so
                    // "01234567" and "1234567" share a key.
                    int icp = int.Parse(dr[colICP].ToString());
                    string psc = dr[colPSC].ToString();
                    string mesto = dr[colMesto].ToString();

                    // The ODB code is padded to three characters, for example "7" becomes "007",
                    // before the specialization lookup; if nothing matches, the ICP maps to null.
                    string odb = dr[colODB].ToString().PadLeft(3, '0');
                    string spec;
                    specializations.TryGetValue(odb, out spec);
                    icpToSpec[icp] = spec;

                    string district = null;
                    icpToDistrict.TryGetValue(icp, out district);
                    if (!string.IsNullOrEmpty(district))
                    {
                        resultToDistrict[icp] = district;
                        continue;
                    }
                    // The comparison ignores case, so "BRNO" matches "Brno".
                    district = districts.FirstOrDefault(d => string.Compare(d, mesto, true) == 0);
                    if (!string.IsNullOrEmpty(district))
                    {
                        resultToDistrict[icp] = district;
                        continue;
                    }

                    List<string> list;
                    if (pscToOkres.TryGetValue(psc, out list))
                    {
                        resultToDistrict[icp] = list[0];
                        continue;
                    }
                    if (obecToOkres.TryGetValue(mesto, out list))
                    {
                        resultToDistrict[icp] = list[0];
                        continue;
                    }
                    resultToDistrict[icp] = null;
                }

                icpToOkres = resultToDistrict;
            }
        }

        /// <summary>
        /// This depends on buildIcpDictionaries having run; if icpToOkres is still null,
        /// TryGetValue throws.
        /// </summary>
        string getDistrict(DataRow dr)
        {
            string result = null;
            icpToOkres.TryGetValue(int.Parse(dr[colICP].ToString()), out result);
            return result;
        }
        string getICPType(DataRow dr)
        {
            string odb = dr[colODB].ToString();
            if (odb.Any(o => "FHJIRTLTU".Contains(o)))
            {
                return odb == "1J7" ? "AMB" : "AMB";
            }
            return "AMB";
        }

        string getICZ(DataRow dr)
        {
            string icp = dr[colICP].ToString();

            return getICZFromICP(icp);
        }

        public override void GatherData()
        {
        }

        /// <summary>
        /// Returns valTALVETIX when the name contains valTALVETIX or the given phrase (current
        /// culture, ignoring case), and valEXTERNI otherwise.
        /// </summary>
        string getType2(DataRow dr)
        {
            string name = dr[colNazev].ToString();
            string result = valEXTERNI;
            if (name.Contains(valTALVETIX, StringComparison.CurrentCultureIgnoreCase))
            {
                result = valTALVETIX;
            }
            if (name.Contains("dopravní zdravotnictví", StringComparison.CurrentCultureIgnoreCase))
            {
                result = valTALVETIX;
            }
            return result;
        }

        /// <summary>
        /// Drops the last three digits, appends "000" and pads to eight, for example "2345678"
        /// gives "02345000". Padding before or after gives the same result, so getICZ and
        /// getICZ_ICP agree. Input shorter than three characters throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        string getICZFromICP(string icp)
        {
            return (icp.Substring(0, icp.Length - 3) + "000").PadLeft(8, '0');
        }
        string getICZ_ICP(DataRow dr)
        {
            // For example, "2345678" gives "02345000_02345678".
            string icp = dr[colICP].ToString().PadLeft(8, '0');
            return getICZFromICP(icp) + "_" + icp;
        }

        string getSpecialization(DataRow dr)
        {
            // Uses the same numeric key as buildIcpDictionaries; it returns null when the ODB had
            // no specialization.
            int icp = int.Parse(dr[colICP].ToString());
            string result = null;
            icpToSpec.TryGetValue(icp, out result);
            return result;
        }


        string cleanupGarant(string garant)
        {
            // Each entry is removed wherever it appears, including inside words, and commas go
            // first. So "Surname Given, Ph.D." becomes "Surname Given " with a trailing space.
            string[] titles = new string[] { ",", "Ph.D.", "CSc.", "MBA", "DiS.", "D.S.", "MPH", ",s.r.o" };
            StringBuilder sb = new StringBuilder(garant);
            foreach (string t in titles)
            {
                sb.Replace(t, "");
            }
            // Only one pass is made, so three spaces in a row leave two.
            sb.Replace("  ", " ");
            sb.Replace(" - ", "-");
            return sb.ToString();
        }

        string getGarantODBCleanedUp(DataRow dr)
        {
            return cleanupGarant(dr[colGarantODB].ToString());
        }

        string getLastName(DataRow dr)
        {
            string[] s = cleanupGarant(dr[colGarantODB].ToString()).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // With one or two tokens, the first token is the last name; longer names give null.
            if (s.Length == 1 || s.Length == 2)
            {
                return s[0];
            }
            return null;
        }
        string getMiddleName(DataRow dr)
        {
            return null;
        }
        string getFirstName(DataRow dr)
        {
            string[] s = cleanupGarant(dr[colGarantODB].ToString()).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Takes the last token, so a single-word name returns the same token as getLastName.
            if (s.Length >= 1)
            {
                return s[s.Length - 1];
            }
            return null;
        }

        /// <summary>
        /// One shared serializer is kept, because building an XmlSerializer for a type is costly.
        /// </summary>
        static XmlSerializer _serializer = new XmlSerializer(typeof(ICZ_ICP_Person_Row));
        public override ExportRecord Convert(object record)
        {
            var row = record as ICZ_ICP_Person_Row;

            // The XML declaration is omitted and the empty namespace set below suppresses the xsi
            // and xsd attributes, so the parsed document holds only the row element.
            XmlWriterSettings settings = new XmlWriterSettings { Indent = false, OmitXmlDeclaration = true };
            string xml;

            XmlSerializerNamespaces emptyNamespaces = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });

            using (StringWriter textWriter = new StringWriter())
            using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
            {
                _serializer.Serialize(xmlWriter, row, emptyNamespaces);
                xml = textWriter.ToString();
            }

            XDocument doc = XDocument.Parse(xml);
            
            // ExportCounter is incremented before use, so the first record after Initialize gets
            // ExternalId "1".
            return new ExportRecord
            {
                BeType = BEType.Undefined,
                Data = doc,
                Status = RecordStatus.NotAssigned,
                DalnetixId = Guid.Empty,
                ExternalId = (++ExportCounter).ToString(),
                ProcessFileId = this.LocalFileId
            };
        }
    }
}
