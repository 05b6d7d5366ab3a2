/*
 * Turns rows of an imported table into field values for three record kinds: IČZ records, IČP
 * records and doctor records. Each kind has a dictionary that maps a target field name to a
 * function of a DataRow and this processor. The functions read the named columns. For district and
 * specialization fields they look the postcode, municipality or ODB number up in the instance's
 * lookup dictionaries, and they throw UserInputException when the key is absent. Those
 * dictionaries start unassigned here, so they must be filled before any such function runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers;
using Welvolor.Dalnetix.AdminTool.DAL;
using NHibernate;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Talvetix
{
    public partial class Talvetix_VZP_ICZICPPersonProcessor: ColumnConfigInputProvider<VZP_Row>
    {
        TalvetixICZProcessor TalvetixICZProcessor = new TalvetixICZProcessor();
        TalvetixICPProcessor TalvetixICPProcessor = new TalvetixICPProcessor();
        TalvetixPersonProcessor TalvetixPersonProcessor = new TalvetixPersonProcessor();

        /// <summary>
        /// Header names used with the DataRow string indexer, which throws ArgumentException when
        /// the table has no column of that name. They must therefore match the import table's
        /// headers exactly, including spaces and diacritics.
        /// </summary>
        public const String colICP = "ICP";
        public const String colODB = "ODB";
        public const String colNazev = "Nazev";
        public const String colAdresa = "Adresa";
        public const String colMesto = "Mesto";
        public const String colPSC = "PSC";

        public const string colGarantODB = "Garant ODB";

        public const string valAMB = "AMB";
        public const string valHOSP = "HOSP";
        public const string valEXTERNI = "EXTERNÍ";
        public const string valTALVETIX = "TALVETIX";

        public const string valICZ = "IČZ";
        public const string valICP = "IČP";
        public const string valLekar = "lékař";

        /// <summary>
        /// Starts as null, and Columns returns it unchanged, so the base provider sees null until
        /// the list is assigned.
        /// </summary>
        private List<ColumnConfig<VZP_Row>> _columns = null;

        protected override List<ColumnConfig<VZP_Row>> Columns
        {
            get
            {
                return _columns;
            }
        }

        public string ImportFileName
        {
            get
            {
                // Keeps the text after the last slash or backslash, so "in/sub\vzp.xlsx" gives
                // "vzp.xlsx". A value with no separator comes back whole.
                return ImportFile.Split(['/', '\\']).Last();
            }
        }

        /// <summary>
        /// Each function takes the processor as t because an instance field initializer cannot
        /// reference this. Passing t lets the lambdas reach the private lookup dictionaries. For
        /// IČZ records, id, code and name all come from the Nazev column.
        /// </summary>
        Dictionary<String, Func<DataRow, Talvetix_VZP_ICZICPPersonProcessor, string>> iczMapping = new Dictionary<string, Func<DataRow, Talvetix_VZP_ICZICPPersonProcessor, string>>()
        {
            { "id", (r, t) => {
                    var code = r[colNazev].ToString();
                    return code;
            }},   
            { "code", (r, t) => {
                    var code = r[colNazev].ToString();
                    return code;
            }},           
            { "type", (r, t) => "IČZ" },
            { "name", (r, t) => r[colNazev].ToString() },
            { "altName", (r, t) => {
                    // Both values read Nazev, so an empty name returns an empty string here too.
                    var code = r[colNazev].ToString();
                    var name = r[colNazev].ToString();
                    if (String.IsNullOrEmpty(name))
                        return code;
                    return name;
                }
            },
            { "shortName",(r, t) => {
                    var code = r[colNazev].ToString();
                    var name = r[colNazev].ToString();
                    if (String.IsNullOrEmpty(name))
                        return code;
                    return name;
                }
            },
            { "address", (r, t) => r[colAdresa].ToString() },
            { "zip", (r, t) => r[colPSC].ToString() },
            { "city", (r, t) => r[colMesto].ToString() },
            { "abbreviation", (r, t) => "" },
            { "location", (r, t) => "" },
            { "region", (r, t) => {
                // The postcode is matched as the exact cell text, so spacing must agree with the
                // pscToOkres keys. Region takes the first district in the list and subRegion the
                // last, which are the same entry when the list has one item.
                var zip = r[colPSC].ToString();
                if (t.pscToOkres.ContainsKey(zip))
                    return t.pscToOkres[zip].First();
                else
                    throw new UserInputException($"Není okres k PSČ {zip}");
            }},
            { "subRegion", (r, t) => {
                var zip = r[colPSC].ToString();
                if (t.pscToOkres.ContainsKey(zip))
                    return t.pscToOkres[zip].Last();
                else
                    throw new UserInputException($"Není okres k PSČ {zip}");
            }},
            { "presidium",(r, t) => "" },
            { "olpPresidium", (r, t) => "" },
            { "olpSubRegion",(r, t) => {
                // The key is the Mesto cell text, not the postcode, and it is matched against
                // obecToOkres.
                var zip = r[colMesto].ToString();

                if (t.obecToOkres.ContainsKey(zip))
                    return t.obecToOkres[zip].First();
                else
                    throw new UserInputException($"Není okres k obci {zip}");
            }},
            { "specialization",(r, t) => {
                    // Convert.ToInt32 throws FormatException on non-numeric text before the
                    // UserInputException branch is reached. For example, ODB "12345" looks up key
                    // 12345.
                    var icp = System.Convert.ToInt32(r[colODB]);
                    if (t.icpToSpec.ContainsKey(icp))
                        return t.icpToSpec[icp];
                    else
                        throw new UserInputException($"Není specializace k ICP {icp}");
                }
            }
        };

        /// <summary>
        /// IČP records use the ODB value as id and code. When Nazev is empty, altName and shortName
        /// fall back to that value.
        /// </summary>
        Dictionary<String, Func<DataRow, Talvetix_VZP_ICZICPPersonProcessor, string>> icpMapping = new Dictionary<string, Func<DataRow, Talvetix_VZP_ICZICPPersonProcessor, string>>()
        {
            { "id", (r, t) => r[colODB].ToString() },
            { "code",(r, t) => r[colODB].ToString() },
            { "type", (r, t) => "IČP" },
            { "name", (r, t) => r[colNazev].ToString() },
            { "altName", (r, t) => {
                    var code = r[colODB].ToString();
                    var name = r[colNazev].ToString();
                    if (String.IsNullOrEmpty(name))
                        return code;
                    return name;
                }
            },
            { "shortName",(r, t) => {
                    var code = r[colODB].ToString();
                    var name = r[colNazev].ToString();
                    if (String.IsNullOrEmpty(name))
                        return code;
                    return name;
                } 
            },
            { "address", (r, t) => r[colAdresa].ToString() },
            { "zip", (r, t) => r[colPSC].ToString() },
            { "city", (r, t) => r[colMesto].ToString() },
            { "abbreviation", (r, t) => "" },
            { "location", (r, t) => "" },
            { "region", (r, t) => {
                // Unlike the IČZ mapping, region comes from icpToOkres keyed by the numeric ODB
                // value, while subRegion still takes the last entry of the postcode's list.
                var icp = System.Convert.ToInt32(r[colODB]);

                if (t.icpToOkres.ContainsKey(icp))
                    return t.icpToOkres[icp];
                else
                    throw new UserInputException($"Není okres k ICP {icp}");
            }},
            { "subRegion", (r, t) => {
                var zip = r[colPSC].ToString();
                if (t.pscToOkres.ContainsKey(zip))
                    return t.pscToOkres[zip].Last();
                else
                    throw new UserInputException($"Není okres k PSČ {zip}");
            }},
            { "presidium",(r, t) => "" },
            { "olpPresidium", (r, t) => "" },
            { "olpSubRegion",(r, t) => {
                var zip = r[colMesto].ToString();

                if (t.obecToOkres.ContainsKey(zip))
                    return t.obecToOkres[zip].First();
                else
                    throw new UserInputException($"Není okres k obci {zip}");
            }},
            { "specialization",(r, t) => {
                var icp = System.Convert.ToInt32(r[colODB]);
                if (t.icpToSpec.ContainsKey(icp))
                    return t.icpToSpec[icp];
                else
                    throw new UserInputException($"Není specializace k ICP {icp}");
                }
            }
        };

        /// <summary>
        /// Doctor records carry only id, code, type and the full Nazev text. The name parts, titles
        /// and gender are left empty.
        /// </summary>
        Dictionary<String, Func<DataRow, Talvetix_VZP_ICZICPPersonProcessor, string>> personMapping = new Dictionary<string, Func<DataRow, Talvetix_VZP_ICZICPPersonProcessor, string>>()
        {
            { "id", (r, t) => r[colODB].ToString() },
            { "code",(r, t) => r[colODB].ToString() },
            { "type", (r, t) => "Lékař" },
            { "name", (r, t) => r[colNazev].ToString() },
            { "surname", (r, t) => "" },
            { "firstName", (r, t) => "" },
            { "titleBefore", (r, t) => "" },
            { "titleAfter", (r, t) => "" },
            { "gender", (r, t) => "" },
        };

        public int RowCounter = -1;
        int ExportCounter;

        /// <summary>
        /// These lookups are read by the mapping functions through t. Each is null until assigned,
        /// so calling a region, subRegion or specialization function first would throw
        /// NullReferenceException from ContainsKey.
        /// </summary>
        Dictionary<int, string> icpToOkres;
        Dictionary<int, string> icpToSpec;
        Dictionary<string, string> specializations;

        DataTable iczTable;
        DataTable icpTable;
        DataTable personTable;

        /// <summary>
        /// Each postcode or municipality maps to a list of districts. The mapping functions call
        /// First or Last on it, so an empty list throws InvalidOperationException rather than
        /// UserInputException.
        /// </summary>
        Dictionary<string, List<string>> pscToOkres;
        Dictionary<string, List<string>> obecToOkres;
    }
}
