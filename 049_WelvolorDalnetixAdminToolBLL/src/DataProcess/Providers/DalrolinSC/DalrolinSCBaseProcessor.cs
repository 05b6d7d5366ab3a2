/*
 * Checks the column layout of a two-sheet Excel import, loads lookup dictionaries of geo units and
 * type lists, and turns spreadsheet or database rows into address, institution and
 * institution-unit value objects. ValidateStructure must run first, because processCommonRow,
 * Convert and the create helpers all index the dictionaries it fills. processCommonRow adds any
 * brick, institution type or specialization that is not yet known to those dictionaries, so later
 * rows and the create helpers find them. readInstitutionsFromDatabase names its result columns
 * after the Excel headers, so database and Excel rows can be compared column by column with
 * RowEqualityComparer and ranked with LevenshteinDistance. Convert stamps import metadata on each
 * object and wraps it in an ExportRecord.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Syncfusion.XlsIO;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using System.Text;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.DalrolinSC
{
    public class DalrolinSCBaseProcessor : BaseFileInputProvider
    {
        /// <summary>
        /// Header texts expected in the Excel sheets, reused as DataRow column names for both Excel
        /// rows and the database query, so a change here must match both the file and the SQL
        /// aliases.
        /// </summary>
        protected const string colONEKEYID = "ONEKEYID";
        protected const string colTITLE = "TITLE";
        protected const string colFIRSTNAME = "FIRSTNAME";
        protected const string colLASTNAME = "LASTNAME";
        protected const string colPersonType = "Person Type";
        protected const string colSpecialization = "Specialization";
        protected const string colINSTITUTIONMAIN = "INSTITUTION MAIN";
        protected const string colINSTITUTIONDEPT = "INSTITUTION DEPT";
        protected const string colADRESSLINE = "ADRESSLINE";
        protected const string colZIPCODE = "ZIPCODE";
        protected const string colCITYNAME = "CITYNAME";
        protected const string colWPK_Phone = "WPK_Phone";
        protected const string colBRICK = "BRICK";
        protected const string colWPK_ONEKEYID = "WPK_ONEKEYID";
        protected const string colINSTITUTIONTYPE = "INSTITUTION TYPE";
        protected const string colINSTITUTIONSPECIALITY = "INSTITUTION SPECIALITY";
        protected const string colID_0011 = "ID_0011";
        protected const string colID_0010 = "ID_0010";
        protected const string colID_0017 = "ID_0017";
        protected const string colID_0012 = "ID_0012";
        protected const string colID_0014 = "ID_0014";
        protected const string colID_0011_INSTUNIT = "ID_0011_INSTUNIT";
        protected const string colIndex = "Index";
        protected const string colPRIMARY_0017 = "PRIMARY_0017";

        /// <summary>
        /// Filled once per instance by the field initializer and later searched in Convert to
        /// resolve an address type's GroupId.
        /// </summary>
        protected List<TypeGroupVO> TypeGroups = TelsaVio.Core.Objects.TypeBO.ListGroups();
        protected Dictionary<string, GeoUnitVO> GeoUnits { get; set; }
        protected Dictionary<string, AddressTypeVO> AddressTypes { get; set; }
        protected Dictionary<string, InstitutionTypeVO> InstitutionTypes { get; set; }
        protected Dictionary<string, InstitutionUnitTypeVO> InstitutionUnitTypes { get; set; }
        protected Dictionary<string, InstitutionUnitSpecializationTypeVO> InstSpecTypes { get; set; }
        public UserVO ChangeUser { get; set; }

        /// <summary>
        /// Header cells are compared by position, so a correctly named column in the wrong place
        /// still fails; the lookup dictionaries are only loaded after every header check has
        /// passed.
        /// </summary>
        public override void ValidateStructure()
        {
            IWorkbook book = ExcelUtil.Open(this.LocalFile, null);
            IWorksheet sheet;

            //check coloanele primei sheet
            sheet = book.Worksheets[0];
            // Sheet one must hold these 13 headers in exactly this order, starting at column 0.
            this.CheckHeaderColumn(sheet.Rows[0].Cells[0].Value, colONEKEYID);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[1].Value, colTITLE);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[2].Value, colFIRSTNAME);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[3].Value, colLASTNAME);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[4].Value, colPersonType);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[5].Value, colSpecialization);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[6].Value, colINSTITUTIONMAIN);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[7].Value, colINSTITUTIONDEPT);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[8].Value, colADRESSLINE);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[9].Value, colZIPCODE);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[10].Value, colCITYNAME);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[11].Value, colWPK_Phone);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[12].Value, colBRICK);

            //check coloanele sheet-ului 2
            if (book.Worksheets.Count < 2)
                throw new VO.DataProcess.InvalidImportFileException($"Import Excel file {this.ImportFile} should contain 2 sheets");
            sheet = book.Worksheets[1];
            // Sheet two holds 10 headers; it has INSTITUTION TYPE and INSTITUTION SPECIALITY,
            // which sheet one lacks, and later code checks for those columns before reading them.
            this.CheckHeaderColumn(sheet.Rows[0].Cells[0].Value, colWPK_ONEKEYID);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[1].Value, colINSTITUTIONMAIN);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[2].Value, colINSTITUTIONDEPT);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[3].Value, colINSTITUTIONTYPE);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[4].Value, colADRESSLINE);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[5].Value, colZIPCODE);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[6].Value, colCITYNAME);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[7].Value, colWPK_Phone);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[8].Value, colBRICK);
            this.CheckHeaderColumn(sheet.Rows[0].Cells[9].Value, colINSTITUTIONSPECIALITY);

            //exportam sheet-ul 2 pentru a vedea toate coloanele
            var neededColumnsCount = book.Worksheets[1].ExportDataTable(1, 1, book.Worksheets[1].Rows.Length, book.Worksheets[1].Columns.Length, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ComputedFormulaValues);

            //load stt city list
            this.GeoUnits = TelsaVio.Core.Objects.StaticLists.GeoUnitSL.Instance.Districts.Cast<GeoUnitVO>().ToDictionary(x => x.GeoUnitName, x => x);
            // The `as` cast stores null for any listed type that is not of the expected subtype,
            // and a repeated TypeKey makes ToDictionary throw.
            this.AddressTypes = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.Addresses, true).ToDictionary(x => x.TypeKey, x => x as AddressTypeVO);
            this.InstitutionTypes = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.Institutions, true).ToDictionary(x => x.TypeKey, x => x as InstitutionTypeVO);
            this.InstitutionUnitTypes = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.InstitutionUnits, true).ToDictionary(x => x.TypeKey, x => x as InstitutionUnitTypeVO);
            this.InstSpecTypes = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.InstitutionUnitSpecializations, true).ToDictionary(x => x.TypeKey, x => x as InstitutionUnitSpecializationTypeVO);
        }

        /// <summary>
        /// A null or empty cell fails; otherwise the cell is trimmed and compared ignoring case, so
        /// " onekeyid " matches ONEKEYID.
        /// </summary>
        private void CheckHeaderColumn(string value, string column)
        {
            if (string.IsNullOrEmpty(value) || string.Compare(value.Trim(), column, StringComparison.InvariantCultureIgnoreCase) != 0)
                throw new VO.DataProcess.InvalidImportFileException($"header column {column} not found at right position");
        }

        public override void GatherData()
        {
        }

        public override IEnumerable<object> Read()
        {
            return null;
        }

        /// <summary>
        /// A lazy iterator that yields zero to three new objects per row, and nothing runs until it
        /// is enumerated. Each new object is added to its dictionary before it is yielded, so a
        /// second row with the same brick or type yields nothing.
        /// </summary>
        protected virtual IEnumerable<object> processCommonRow(DataRow row)
        {
            // Rows without a main institution name are skipped entirely, and no lookups are
            // created for them.
            if (row.IsNull(colINSTITUTIONMAIN))
                yield break;

            if (!GeoUnits.ContainsKey(row[colBRICK].ToString()))
            {
                // The new brick's ids are one more than the largest numeric id among the known
                // units, and non-numeric ids count as 0: with IdNo1 values "5", "12" and "X" the
                // new IdNo1 is "13". Max throws on an empty dictionary, so at least one unit must
                // already be loaded.
                var gu = new GeoUnitVO
                {
                    GeoUnitName = row[colBRICK].ToString(),
                    Type = GeoUnitVO.GeoUnitType.Brick,
                    IdNo1 = (GeoUnits.Max(x => long.TryParse(x.Value.IdNo1, out var n1) ? n1 : 0) + 1).ToString(),
                    IdNo2 = (GeoUnits.Max(x => long.TryParse(x.Value.IdNo2, out var n2) ? n2 : 0) + 1).ToString()
                };
                GeoUnits.Add(gu.GeoUnitName, gu);
                yield return gu;
            }

            // The column check lets rows from sheet one, which has no type column, pass through;
            // the type name doubles as its key.
            if (row.Table.Columns.Contains(colINSTITUTIONTYPE) && !InstitutionTypes.ContainsKey(row[colINSTITUTIONTYPE].ToString()))
            {
                var item = new InstitutionTypeVO
                {
                    TypeName = row[colINSTITUTIONTYPE].ToString(),
                    TypeKey = row[colINSTITUTIONTYPE].ToString()
                };
                InstitutionTypes.Add(item.TypeKey, item);
                yield return item;
            }

            if (row.Table.Columns.Contains(colINSTITUTIONSPECIALITY) && !InstSpecTypes.ContainsKey(row[colINSTITUTIONSPECIALITY].ToString()))
            {
                var item = new InstitutionUnitSpecializationTypeVO
                {
                    TypeName = row[colINSTITUTIONSPECIALITY].ToString(),
                    TypeKey = row[colINSTITUTIONSPECIALITY].ToString()
                };
                InstSpecTypes.Add(item.TypeKey, item);
                yield return item;
            }
        }

        /// <summary>
        /// Stamps creation and change metadata on every record before branching on its exact
        /// runtime type, so subclasses of the listed types fall through. Known geo units, known
        /// address types and every other type return null.
        /// </summary>
        public override ExportRecord Convert(object record)
        {
            // Dalnetix Metadata
            var vo = (BaseVO)record;
            vo.CreatedDate = vo.ChangedDate = DateTime.Now;
            vo.CreatedUser = vo.ChangedUser = "OneKeyImport";
            vo.Flag = "A";
            vo.Origin = BaseVO.ObjectOrigin.Default;

            if (record.GetType().Equals(typeof(GeoUnitVO)))
            {
                var geoVO = (GeoUnitVO)record;
                // Geo units are checked and registered here by IdNo1, while processCommonRow keys
                // the same dictionary by name.
                if (!GeoUnits.ContainsKey(geoVO.IdNo1))
                {
                    geoVO.Type = GeoUnitVO.GeoUnitType.Brick;
                    GeoUnits.Add(geoVO.IdNo1, geoVO);
                    var rec = new ExportRecord<GeoUnitVO>
                    {
                        ProcessFileId = this.LocalFileId,
                        DalnetixId = vo.Id,
                        ExternalId = geoVO.IdNo1,
                        Object = geoVO,
                        Status = RecordStatus.Insert,
                        BeType = 110,
                    };
                    rec.SerializeData();
                    return rec;
                }
            }
            else if (record.GetType().Equals(typeof(AddressTypeVO)))
            {
                var typeVO = record as AddressTypeVO;
                if (!AddressTypes.ContainsKey(typeVO.TypeKey))
                {
                    // Relies on a group whose key matches the mapped enum; if none exists,
                    // FirstOrDefault returns null and reading Id throws.
                    typeVO.GroupId = TypeGroups.FirstOrDefault(x => x.Key == TypeDO.mapTypeGroupEnum(typeVO.Group)).Id;
                    var rec = new ExportRecord<AddressTypeVO>
                    {
                        ProcessFileId = this.LocalFileId,
                        DalnetixId = typeVO.Id,
                        ExternalId = typeVO.TypeKey,
                        Object = typeVO,
                        Status = RecordStatus.Insert,
                        BeType = 23,
                    };
                    rec.SerializeData();
                    // The type is registered only after its record is serialized, so a second
                    // record with the same key returns null.
                    AddressTypes.Add(typeVO.TypeKey, typeVO);
                    return rec;
                }
            }
            else if (record.GetType().Equals(typeof(AddressVO)))
            {
                // Addresses are never deduplicated here; IsNew alone decides whether the record is
                // an insert or an update.
                var addrVO = (AddressVO)record;
                var rec = new ExportRecord<AddressVO>();
                rec.ProcessFileId = this.LocalFileId;
                rec.DalnetixId = addrVO.Id;
                rec.ExternalId = addrVO.IdNo1;
                rec.Object = addrVO;
                if (addrVO.IsNew)
                    rec.Status = RecordStatus.Insert;
                else
                    rec.Status = RecordStatus.Update;
                rec.BeType = 11;
                rec.SerializeData();
                return rec;
            }

            return null;
        }

        // Get Institutions for mapping (Brick + Institution)
        protected DataTable readInstitutionsFromDatabase()
        {
            // Returns one row per institution and one per institution unit. Institution rows carry
            // a null department, ID_0014 and ID_0011_INSTUNIT, which IsInstUnit relies on. The
            // first half left-joins the geo unit, while the second inner-joins it, so units whose
            // address has no geo unit are left out. UNION also removes exact duplicate rows.
            const string sqlStatement = @"
Select * from
(
Select
i.IDNO1_0012 AS [WPK_ONEKEYID]
,i.NAME_0012 AS [INSTITUTION MAIN]
,NULL AS [INSTITUTION DEPT]
,it.KEY_0023 AS [INSTITUTION TYPE]
,ia.ADDLINE1_0011 AS [ADRESSLINE]
,ia.ZIP_0011 AS [ZIPCODE]
,ia.CITY_0011 AS [CITYNAME]
,ia.PHONEWORK1_0011 AS [WPK_Phone]
,iag.NAME_0110 AS [BRICK]
,ist.KEY_0023 AS [INSTITUTION SPECIALITY]
,i.ID_0012
,ia.ID_0011
,NULL AS ID_0014
,NULL AS ID_0011_INSTUNIT
,NULL AS IDNO1_0014
from
vw_T0012_INSTITUTION i
join vw_T0011_ADDRESS ia on i.ID_0011_ADDRESS = ia.ID_0011
left join vw_T0110_GEOUNIT iag on ia.ID_0110_GEOUNIT= iag.ID_0110
left join vw_T0023_BEITYPE_with_details ist on i.ID_0023_INST_SPEC = ist.ID_0023
left join vw_T0023_BEITYPE_with_details it on i.ID_0023_INSTTYPE = it.ID_0023
UNION
Select
iu.IDNO1_0014 AS [WPK_ONEKEYID]
,i.NAME_0012 AS [INSTITUTION MAIN]
,iu.NAME_0014 AS [INSTITUTION DEPT]
,it.KEY_0023 AS [INSTITUTION TYPE]
,iua.ADDLINE1_0011 AS [ADRESSLINE]
,iua.ZIP_0011 AS [ZIPCODE]
,iua.CITY_0011 AS [CITYNAME]
,iua.PHONEWORK1_0011 AS [WPK_Phone]
,iuag.NAME_0110 AS [BRICK]
,ist.KEY_0023 AS [INSTITUTION SPECIALITY]
,i.ID_0012
,i.ID_0011_ADDRESS ID_0011
,iu.ID_0014
,iua.ID_0011 AS ID_0011_INSTUNIT
,iu.IDNO1_0014
from
vw_T0012_INSTITUTION i
join vw_T0014_INSTUNIT iu on iu.ID_0012_INSTITUTION = i.ID_0012
join vw_T0011_ADDRESS iua on iu.ID_0011_ADDRESS = iua.ID_0011
join vw_T0110_GEOUNIT iuag on iua.ID_0110_GEOUNIT= iuag.ID_0110
left join vw_T0023_BEITYPE_with_details ist on iu.ID_0023_INST_SPEC = ist.ID_0023
left join vw_T0023_BEITYPE_with_details it on i.ID_0023_INSTTYPE = it.ID_0023
) a
 ";

            // Runs with no parameters and a timeout argument of 300; a null dataset or one with no
            // tables gives null rather than an empty table.
            DataSet ds = SqlHelper.ExecuteDataset(sqlStatement, (IEnumerable<SqlParameter>)null, CommandType.Text, 300);

            if (ds != null && ds.Tables.Count > 0)
                return ds.Tables[0];
            return null;
        }

        // Database -> Excel Mapping
        // ADR_ADDRESSLINE = excel.ADRESSLINE
        // ADR_CITY = excel.CITYNAME
        // ADR_PARISH = excel.BRICK
        // ADR_ZIP = excel.ZIP
        // GEO_GEOUNIT = ADR_PARISH
        protected AddressVO createAddressFromRow(DataRow row)
        {
            // Both dictionary lookups throw KeyNotFoundException if the key is absent, so INSTADDR
            // must be among the address types, and the row must already have gone through
            // processCommonRow to register a new brick.
            return new AddressVO
            {
                PhoneWork1 = row[colWPK_Phone].ToString(),
                Type = AddressTypes["INSTADDR"],
                AddressLine1 = row[colADRESSLINE].ToString(),
                City = row[colCITYNAME].ToString(),
                Parish = row[colBRICK].ToString(),
                Zip = row[colZIPCODE].ToString(),
                GeoUnit = GeoUnits[row[colBRICK].ToString()]
            };
        }

        /// <summary>
        /// Builds a unit of type SECTION, which must exist among the unit types.
        /// </summary>
        protected InstitutionUnitVO createInstitutionUnitFromRow(DataRow row)
        {
            var unitVO = new InstitutionUnitVO();
            // Sheet one has no WPK_ONEKEYID column, so units built from its rows keep IdNo1 unset.
            if (row.Table.Columns.Contains(colWPK_ONEKEYID))
                unitVO.IdNo1 = row[colWPK_ONEKEYID].ToString();

            unitVO.InstUnitName = row[colINSTITUTIONDEPT].ToString();
            unitVO.Type = InstitutionUnitTypes["SECTION"];
            // The specialization stays null when the cell is null or holds a key that is not
            // known.
            unitVO.SpecializationType = !row.IsNull(colINSTITUTIONSPECIALITY) && InstSpecTypes.ContainsKey(row[colINSTITUTIONSPECIALITY].ToString()) ? InstSpecTypes[row[colINSTITUTIONSPECIALITY].ToString()] : null;

            return unitVO;
        }

        protected InstitutionVO createInstitutionFromRow(DataRow row)
        {
            var instVO = new InstitutionVO();
            // The default IdNo1 joins a fixed prefix, the current time to the second and the row's
            // hash code. It is replaced below only for a row with a WPK_ONEKEYID column and no
            // department, that is, a main institution row from sheet two.
            instVO.IdNo1 = $"OneKeyImport_{DateTime.Now.ToString("yyyyMMdd_HHmmss")}_{row.GetHashCode().ToString()}";
            if (row.Table.Columns.Contains(colWPK_ONEKEYID) && row.IsNull(colINSTITUTIONDEPT))
                instVO.IdNo1 = row[colWPK_ONEKEYID].ToString();
            instVO.CompanyName = row[colINSTITUTIONMAIN].ToString();
            // A type cell whose value is not a known key throws, which processCommonRow prevents
            // by adding new types; rows with no type column get the Hospital type.
            if (row.Table.Columns.Contains(colINSTITUTIONTYPE))
                instVO.Type = InstitutionTypes[row[colINSTITUTIONTYPE].ToString()];
            else
                instVO.Type = InstitutionTypes["Hospital"];
            if (row.Table.Columns.Contains(colINSTITUTIONSPECIALITY) && !row.IsNull(colINSTITUTIONSPECIALITY) && InstSpecTypes.ContainsKey(row[colINSTITUTIONSPECIALITY].ToString()))
                instVO.SpecializationType = InstSpecTypes[row[colINSTITUTIONSPECIALITY].ToString()];
            return instVO;
        }

        /* string metric Levenshtein */
        public static int LevenshteinDistance(string src, string dest)
        {
            // Fills a dynamic-programming table in which d[i, j] is the edit distance between the
            // first i characters of src and the first j of dest. Row 0 and column 0 are set to the
            // plain insert or delete counts.
            int[,] d = new int[src.Length + 1, dest.Length + 1];
            int i, j, cost;
            char[] str1 = src.ToCharArray();
            char[] str2 = dest.ToCharArray();

            for (i = 0; i <= str1.Length; i++)
            {
                d[i, 0] = i;
            }
            for (j = 0; j <= str2.Length; j++)
            {
                d[0, j] = j;
            }
            for (i = 1; i <= str1.Length; i++)
            {
                for (j = 1; j <= str2.Length; j++)
                {
                    if (str1[i - 1] == str2[j - 1])
                        cost = 0;
                    else
                        cost = 1;
                    d[i, j] = Math.Min(d[i - 1, j] + 1, Math.Min(d[i, j - 1] + 1, d[i - 1, j - 1] + cost));
                    // An adjacent swap counts as one edit: for "ab" and "ba" the three
                    // single-character steps give 2, but this check lowers the result to d[0,0] +
                    // 1 = 1. The comparison is character by character, so case differences count
                    // as edits.
                    if ((i > 1) && (j > 1) && (str1[i - 1] == str2[j - 2]) && (str1[i - 2] == str2[j - 1]))
                    {
                        d[i, j] = Math.Min(d[i, j], d[i - 2, j - 2] + cost);
                    }
                }
            }
            return d[str1.Length, str2.Length];
        }

        /// <summary>
        /// Compares rows only on the given columns, ignoring case, by their ToString values; since
        /// DBNull prints as an empty string, a null cell equals an empty one. The check is
        /// symmetric, whatever the parameter names say.
        /// </summary>
        public class RowEqualityComparer : IEqualityComparer<DataRow>
        {
            readonly string[] _columns;
            public RowEqualityComparer(string[] columns)
            {
                this._columns = columns;
            }

            public bool Equals(DataRow databaseRow, DataRow excelRow)
            {
                foreach (var column in _columns)
                    if (string.Compare(excelRow[column].ToString(), databaseRow[column].ToString(), true) != 0)
                        return false;
                return true;
            }

            public int GetHashCode(DataRow obj)
            {
                int hash = 0;
                foreach (string colInThree in _columns)
                {
                    // Null, DBNull and empty-string cells all hash to 42, so they agree with
                    // Equals treating them alike. Per-column hashes are added in C#'s default
                    // unchecked context, so overflow wraps and column order does not change the
                    // sum.
                    var value = obj[colInThree] == null || obj[colInThree] is System.DBNull || "".Equals(obj[colInThree]) ? 42 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj[colInThree].ToString());
                    hash += value;
                }
                return hash;
            }
        }

        /// <summary>
        /// Two matches are equal only when both their Excel rows and their database rows are equal
        /// on the configured columns; the hash is the sum of the two row hashes.
        /// </summary>
        public class MatchEqualityComparer : IEqualityComparer<ExcelAndDatabaseMatch>
        {
            readonly RowEqualityComparer _comparer;
            public MatchEqualityComparer(string[] columns)
            {
                _comparer = new RowEqualityComparer(columns);
            }

            public bool Equals(ExcelAndDatabaseMatch match1, ExcelAndDatabaseMatch match2)
            {
                return _comparer.Equals(match1.ExcelRow, match2.ExcelRow) && _comparer.Equals(match1.DatabaseRow, match2.DatabaseRow);
            }

            public int GetHashCode(ExcelAndDatabaseMatch obj)
            {
                return _comparer.GetHashCode(obj.ExcelRow) + _comparer.GetHashCode(obj.DatabaseRow);
            }
        }

        /// <summary>
        /// Pairs one institution row from Excel with candidate database institution rows and each
        /// candidate's distance.
        /// </summary>
        public class InstitutionExcelRowWithInstitutionInfo
        {
            public DataRow InstitutionExcelRow { get; set; }
            public IEnumerable<InstitutionDatabaseRowWithLevensteinDistance> InstitutionDatabaseRowsWithLevensteinDistance { get; set; }
        }

        /// <summary>
        /// Carries a person's Excel row together with candidate institutions, workplace
        /// specializations and a primary indicator.
        /// </summary>
        public class ExcelRowWithInstitutionInfo
        {
            public DataRow PersonExcelRow { get; set; }
            public IEnumerable<InstitutionDatabaseRowWithLevensteinDistance> InstitutionDatabaseRowsWithLevensteinDistance { get; set; }
            public IEnumerable<string> ExcelSpecializationsForWorkplace { get; set; }
            public int NewWorkplacePrimary { get; set; }
        }

        public class InstitutionDatabaseRowWithLevensteinDistance
        {
            public DataRow InstitutionDatabaseRow { get; set; }
            public int LevensteinDistance { get; set; }
        }

        /// <summary>
        /// Extends a matched Excel/database pair with the same candidate and workplace details that
        /// ExcelRowWithInstitutionInfo carries.
        /// </summary>
        public class ExcelAndDatabaseMatchWithInstitutionInfo : ExcelAndDatabaseMatch
        {
            public IEnumerable<InstitutionDatabaseRowWithLevensteinDistance> InstitutionDatabaseRowsWithLevensteinDistance { get; set; }
            public IEnumerable<string> ExcelSpecializationsForWorkplace { get; set; }
            public int NewWorkplacePrimary { get; set; }
        }
        public class ExcelAndDatabaseMatch
        {
            public DataRow ExcelRow { get; set; }
            public DataRow DatabaseRow { get; set; }
            /// <summary>
            /// Uses a case-sensitive string comparison, unlike RowEqualityComparer: "Main St"
            /// against "MAIN ST" counts as a difference here but as equal there.
            /// </summary>
            public bool RowsDiffer(string columnName)
            {
                return ExcelRow[columnName].ToString() != DatabaseRow[columnName].ToString();
            }
            public bool IsInstUnit
            {
                get
                {
                    // True only for rows from the second half of the database query, where the
                    // unit id is filled; throws if DatabaseRow is null or has no ID_0014 column.
                    return !DatabaseRow.IsNull(colID_0014);
                }
            }
        }
    }

    public static class DataRowExtensions
    {
        /// <summary>
        /// Lists every column of the row as [name]='value', separated by single spaces; null cells
        /// print as empty quotes, as in [ZIPCODE]='' [CITYNAME]='X'.
        /// </summary>
        public static string RowToString(this DataRow row)
        {
            var stringBuilder = new StringBuilder();
            foreach (DataColumn col in row.Table.Columns)
            {
                if (stringBuilder.Length > 0)
                    stringBuilder.Append(" ");
                stringBuilder.AppendFormat("[{0}]='{1}'", col.ColumnName, row[col.ColumnName].ToString());
            }
            return stringBuilder.ToString();
        }
    }
}
