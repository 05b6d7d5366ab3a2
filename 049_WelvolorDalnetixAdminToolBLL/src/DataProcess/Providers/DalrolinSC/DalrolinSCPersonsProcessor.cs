/*
 * Imports a spreadsheet of persons and their workplaces and turns each row into value objects that
 * are exported as inserts or updates. ValidateStructure must run first: it caches specializations
 * and person types and loads the current persons and institutions from the database, and Read then
 * joins the spreadsheet against these. Read splits the rows into persons whose key has no database
 * row, handled by ProcessNewPersons, and persons already present, handled by
 * ProcessUpdatedPersons. Both resolve the institution and department by name, department, city and
 * brick, and break ties by the Levenshtein distance between address lines. Convert wraps each
 * yielded object in an ExportRecord, and rows that failed or matched only by fuzzy address are
 * gathered and written to an error workbook at the end of Read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Syncfusion.XlsIO;
using Welvolor.SalesDataProcessor.Providers;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Data.Sql;
using System.Text;
using TelsaVio.Core.Objects.StaticLists;

#nullable enable
namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.DalrolinSC
{
    /// <summary>
    /// Instance state spans one run. The lookup caches are filled in ValidateStructure and grow as
    /// new keys appear, and the institution, unit, error and not-found collections fill up while
    /// Read is being enumerated.
    /// </summary>
    public class DalrolinSCPersonsProcessor : DalrolinSCBaseProcessor
    {
        /// <summary>
        /// Hides the base class logger with one whose source context is this class, so messages
        /// logged here carry this type's name.
        /// </summary>
        private new static readonly Serilog.ILogger Log = Serilog.Log.ForContext<DalrolinSCPersonsProcessor>();
        #region Data from Database
        /// <summary>
        /// Upper bound on the address-line edit distance when choosing among several institution
        /// candidates. A single candidate is accepted whatever its distance.
        /// </summary>
        private const int MaxAddreslineLevensteinDistance = 3;

        /// <summary>
        /// Specialization cache keyed by Key. It is rebuilt in ValidateStructure and extended by
        /// processCommonRow and AddMissingSpecializations, which is why the workplace code can
        /// index it directly.
        /// </summary>
        private Dictionary<string, SpecializationVO> Specializations { get; set; }
        /// <summary>
        /// Filled only by Convert as PositionVO records pass through. Because it uses
        /// Dictionary.Add, a second position with the same Key throws.
        /// </summary>
        private Dictionary<string, PositionVO> Positions { get; set; } = new Dictionary<string, PositionVO>();
        /// <summary>
        /// Person type cache keyed by TypeKey. createPersonFromRow indexes it directly, so
        /// processCommonRow must add any unseen type key before a person is built from that row.
        /// </summary>
        private Dictionary<string, PersonTypeVO> PersonTypes { get; set; }
        /// <summary>
        /// Snapshot of existing person/workplace rows, one row per workplace. Read uses it to split
        /// new persons from known ones and to compute the Primary numbers of workplaces.
        /// </summary>
        private DataTable PersonsDatabase { get; set; }
        /// <summary>
        /// Candidate institution rows for the spreadsheet's institution columns. Their address line
        /// feeds the distance used to break ties.
        /// </summary>
        private DataTable InstitutionsDatabase { get; set; }
        #region Person type/specializations
        /// <summary>
        /// Must run before Read, which dereferences both tables and both caches set here.
        /// ToDictionary throws if a static list holds duplicate keys, and the `as` cast stores null
        /// for any type entry that is not a PersonTypeVO.
        /// </summary>
        public override void ValidateStructure()
        {
            base.ValidateStructure();

            Specializations = TelsaVio.Core.Objects.StaticLists.SpecializationSL.Instance.List.Cast<SpecializationVO>().ToDictionary(x => x.Key, x => x);
            PersonTypes = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.Persons).ToDictionary(x => x.TypeKey, x => x as PersonTypeVO);

            PersonsDatabase = readPersonsFromDatabase();
            InstitutionsDatabase = readInstitutionsFromDatabase();
        }
        /// <summary>
        /// Does nothing here. All the database data this processor needs is loaded in
        /// ValidateStructure.
        /// </summary>
        public override void GatherData()
        {
        }
        private DataTable readPersonsFromDatabase()
        {
            // The inner joins to workplace, address and institution leave out persons without a
            // workplace and give one row per workplace. Geounit, unit, specialization and person
            // type are left joined and can be null. The aliases give database rows the column
            // names that the Excel rows are compared on.
            var ds = TelsaVio.Data.Sql.SqlHelper.ExecuteDataset(@"Select
p.IDNO1_0010 AS [ONEKEYID]
,p.TITLE1_0010 AS [TITLE]
,p.FNAME_0010 AS [FIRSTNAME]
,p.LNAME_0010 AS [LASTNAME]
,pt.KEY_0023 AS [Person Type]
,s1.NAME_1001 AS [Specialization]
,i.NAME_0012 AS [INSTITUTION MAIN]
,iu.NAME_0014 AS [INSTITUTION DEPT]
,wa.ADDLINE1_0011 [ADRESSLINE]
,wa.ZIP_0011 AS [ZIPCODE]
,wa.CITY_0011 AS [CITYNAME]
,wa.PHONEWORK1_0011 AS [WPK_Phone]
,wag.NAME_0110 AS [BRICK]
,p.ID_0010
,w.ID_0017
,wa.ID_0011
,i.ID_0012
,iu.ID_0014
,i.ID_0012
,w.PRIMARY_0017
from
vw_T0010_PERSON p
join vw_T0017_WORKPLACE w on w.ID_0010_PERSON = p.ID_0010
join vw_T0011_ADDRESS wa on w.ID_0011_ADDRESS = wa.ID_0011
join vw_T0012_INSTITUTION i on w.ID_0012_INSTITUTION = i.ID_0012
left join vw_T0110_GEOUNIT wag on wa.ID_0110_GEOUNIT= wag.ID_0110
left join vw_T0014_INSTUNIT iu on w.ID_0014_INSTUNIT = iu.ID_0014
left join vw_T1001_SPECIALIZATION s1 on w.ID_1001_SPEC1 = s1.ID_1001
left join vw_T0023_BEITYPE_with_details pt on p.ID_0023_PERSONTYPE = pt.ID_0023

 ");
            // Returns the first result table, or null when no table came back.
            if (ds != null && ds.Tables.Count > 0)
                return ds.Tables[0];
            return null;
        }
        #endregion
        #region ReadData
        /// <summary>
        /// An iterator, so nothing runs until the caller enumerates it. All new-person records are
        /// yielded before any updated-person records. The error workbook and the
        /// unmatched-institution report are produced only after the caller has consumed every
        /// record.
        /// </summary>
        public override IEnumerable<object> Read()
        {
            DataTable PersonsExcel = ExcelUtil.Read(this.LocalFile);

            // add index numbers in duplicity data and fill ONEKEY+BRICk
            var index = 1;
            // The index column records the original row order. Rows skipped in the loop below keep
            // a null index.
            PersonsExcel.Columns.Add(new DataColumn(colIndex, typeof(System.Int32)));
            // Example: a ONEKEY cell ' K1 ' with brick B7 becomes 'K1_B7', and the third row that
            // has a key gets index 3.
            foreach (DataRow Excel in PersonsExcel.AsEnumerable())
            {
                // Rows without a ONEKEY get neither the brick suffix nor an index.
                if (Excel.IsNull(colONEKEYID))
                    continue;
                //ONEKEY contain ONEKEY-ID and BRICK separated by '_'
                Excel[colONEKEYID] = $"{Excel[colONEKEYID].ToString().Trim()}_{Excel[colBRICK].ToString()}";

                //index all rows, because chronology should be preserved
                Excel[colIndex] = index++;
            }

            //make learning ced for duplicity cases
            var duplicityDictionary = PersonsExcel.AsEnumerable()
                .Join(PersonsDatabase.AsEnumerable(),
                    excel => excel,
                    db => db,
                    (excel, db) => new ExcelAndDatabaseMatch { ExcelRow = excel, DatabaseRow = db },
                    new RowEqualityComparer(PersonONEKEYBRICK))
                .GroupBy(x => x.ExcelRow[colONEKEYID].ToString())
                .Select(group => new
                {
                    ONEKEYID = group.Key,
                    Current = group.Count(),
                    Max = 1,
                })
                .ToDictionary(x => x.ONEKEYID, x => x.Current);

            // new matches
            var NewExcelPersons = PersonsExcel.AsEnumerable()
                .Except(PersonsDatabase.AsEnumerable(), new RowEqualityComparer(PersonONEKEYBRICK))
                .Select(x => new ExcelRowWithInstitutionInfo
                {
                    PersonExcelRow = x,
                    InstitutionDatabaseRowsWithLevensteinDistance = new[] { x }.Join(InstitutionsDatabase.AsEnumerable(),
                        excel => excel,
                        db => db,
                        (excel, db) => new InstitutionDatabaseRowWithLevensteinDistance
                        {
                            InstitutionDatabaseRow = db,
                            LevensteinDistance = LevenshteinDistance(db[colADRESSLINE].ToString(), x[colADRESSLINE].ToString()),
                        },
                        new RowEqualityComparer(InstitutionNameDeptCityBrickColumns)),
                    ExcelSpecializationsForWorkplace = new[] { x }.Join(PersonsExcel.AsEnumerable().Except(PersonsDatabase.AsEnumerable(), new RowEqualityComparer(PersonONEKEYBRICK)),
                        ex => ex,
                        ex2 => ex2,
                        (ex, ex2) => ex2.IsNull(colSpecialization) ? "" : ex2[colSpecialization].ToString(),
                        new RowEqualityComparer(OneKEYIDInstitutionNameDeptCityBrickColumns)),
                    NewWorkplacePrimary = duplicityDictionary.ContainsKey(x[colONEKEYID].ToString()) ? duplicityDictionary[x[colONEKEYID].ToString()]++ : 1,
                });

            // NewExcelPersons keeps the Excel rows whose key has no database row. Except returns
            // distinct rows under its comparer, so only the first row of a repeated key comes
            // through, and its siblings add their specializations through the inner join on key,
            // institution, department, city and brick. A new key is never in duplicityDictionary,
            // so its Primary is 1. The query is deferred, so its selector runs again on every
            // enumeration.
            var newinst = 0;
            // Records are passed through as they are produced. newinst counts them for the summary
            // log below.
            foreach (var record in ProcessNewPersons(NewExcelPersons))
            {
                newinst++;
                yield return record;
            }

            Log.Information("New Persons:{0} Records={1}", NewExcelPersons.Count() - 1, newinst);

            // updated matches
            var match = PersonsExcel.AsEnumerable()
                .Join(PersonsDatabase.AsEnumerable(),
                    excel => excel,
                    db => db,
                    (excel, db) => new ExcelAndDatabaseMatchWithInstitutionInfo
                    {
                        ExcelRow = excel,
                        DatabaseRow = db,
                        InstitutionDatabaseRowsWithLevensteinDistance = new[] { excel }.Join(InstitutionsDatabase.AsEnumerable(),
                            excel2 => excel2,
                            db2 => db2,
                            (excel2, db2) => new InstitutionDatabaseRowWithLevensteinDistance
                            {
                                InstitutionDatabaseRow = db2,
                                LevensteinDistance = LevenshteinDistance(db2[colADRESSLINE].ToString(), excel[colADRESSLINE].ToString()),
                            },
                            new RowEqualityComparer(InstitutionNameDeptCityBrickColumns)),
                        ExcelSpecializationsForWorkplace = new[] { excel }.Join(PersonsExcel.AsEnumerable(),
                            ex => ex,
                            ex2 => ex2,
                            (ex, ex2) => ex2.IsNull(colSpecialization) ? "" : ex2[colSpecialization].ToString(),
                            new RowEqualityComparer(OneKEYIDInstitutionNameDeptCityBrickColumns)),
                        NewWorkplacePrimary = new[] { excel }.Join(PersonsDatabase.AsEnumerable(),
                                excel2 => excel2,
                                db2 => db2,
                                (excel2, db2) => (int)db2[colPRIMARY_0017],
                                new RowEqualityComparer(PersonONEKEYBRICK)).Max()
                            + (duplicityDictionary.ContainsKey(excel[colONEKEYID].ToString()) ? duplicityDictionary[excel[colONEKEYID].ToString()]++ : 1),
                    },
                    new RowEqualityComparer(PersonONEKEYBRICK));

            // The match query pairs each Excel row with every database row of the same key, so an
            // Excel row with two database workplaces is processed twice. Primary is the largest
            // PRIMARY_0017 among that key's database rows plus the duplicity counter, which begins
            // at the number of pairs and grows by one each time the selector runs, Count included.
            // Example: with database Primaries 1 and 2 and two pairs, the first computation gives
            // 2 + 2 = 4 and the next gives 2 + 3 = 5.
            var updinst = 0;
            foreach (var record in ProcessUpdatedPersons(match))
            {
                updinst++;
                yield return record;
            }
            // Count enumerates the deferred match query once more to log the number of pairs.
            Log.Information("Updated Persons:{0} Records={1}", match.Count(), updinst);

            // ErrorRows holds both hard errors and fuzzy-match warnings, so the workbook is
            // written whenever any row was flagged.
            if (ErrorRows.Count() > 0)
            {
                ExportErrorRows();
            }

            if (ExcelRowsWithNotFoundInstitution.Count() > 0)
            {
                // Unmatched rows are reduced to institution tuples. Anonymous types compare by
                // value, so rows that agree on every listed field collapse into one report line,
                // sorted by institution and then by department.
                var result = (from x in ExcelRowsWithNotFoundInstitution
                              select new
                              {
                                  // Fields the spreadsheet cannot supply are printed as '?'
                                  // placeholders in the tab-separated report lines.
                                  WPK_ONEKEYID = "?",
                                  INSTITUTION_MAIN = x[colINSTITUTIONMAIN].ToString(),
                                  INSTITUTION_DEPT = x[colINSTITUTIONDEPT].ToString(),
                                  INSTITUTION_TYPE = "?",
                                  ADRESSLINE = x[colADRESSLINE].ToString(),
                                  ZIPCODE = x[colZIPCODE].ToString(),
                                  CITYNAME = x[colCITYNAME].ToString(),
                                  WPK_Phone = x[colWPK_Phone].ToString(),
                                  BRICK = x[colBRICK].ToString(),
                                  INSTITUTION_SPECIALITY = "?",
                              })
                              .Distinct()
                              .OrderBy(x => x.INSTITUTION_MAIN)
                              .ThenBy(x => x.INSTITUTION_DEPT)
                              .ToList();

                Log.Error("================================================================");
                // The count is of distinct institution/department tuples, not of Excel rows.
                Log.Error("Total number of unmatched institution/departments:{0}", result.Count);
                result.ForEach(x => Log.Error("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}"
                                , x.WPK_ONEKEYID
                                , x.INSTITUTION_MAIN
                                , x.INSTITUTION_DEPT
                                , x.INSTITUTION_TYPE
                                , x.ADRESSLINE
                                , x.ZIPCODE
                                , x.CITYNAME
                                , x.WPK_Phone
                                , x.BRICK
                                , x.INSTITUTION_SPECIALITY));
                Log.Error("================================================================");
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Per-run cache of institutions loaded by id. A failed lookup is stored as null, so each
        /// id is queried once and later rows reuse the null.
        /// </summary>
        Dictionary<Guid, InstitutionVO> _institutions = new Dictionary<Guid, InstitutionVO>();
        /// <summary>
        /// Same per-run caching for departments, keyed by the unit id.
        /// </summary>
        Dictionary<Guid, InstitutionUnitVO> _units = new Dictionary<Guid, InstitutionUnitVO>();

        /// <summary>
        /// Each entry pairs a message with the Excel row it concerns. A row can appear more than
        /// once, because the update path processes an Excel row once for each of its database rows.
        /// </summary>
        List<Tuple<string, DataRow>> ErrorRows = new List<Tuple<string, DataRow>>();
        /// <summary>
        /// Person key: only the ONEKEYID column, which on the Excel side holds the ONEKEY_BRICK
        /// composite built in Read.
        /// </summary>
        readonly string[] PersonONEKEYBRICK = new[]{ colONEKEYID };
        /// <summary>
        /// Identifies one workplace of one person. Rows equal on all five columns contribute their
        /// specializations to the same workplace.
        /// </summary>
        readonly string[] OneKEYIDInstitutionNameDeptCityBrickColumns = new[] { colONEKEYID, colINSTITUTIONMAIN, colINSTITUTIONDEPT, colCITYNAME, colBRICK };
        /// <summary>
        /// Joins an Excel row to its candidate institution rows. Ties among the candidates are
        /// broken by address distance.
        /// </summary>
        readonly string[] InstitutionNameDeptCityBrickColumns = new[] { colINSTITUTIONMAIN, colINSTITUTIONDEPT, colCITYNAME, colBRICK };
        readonly string[] InstitutionNameCityBrickColumns = new[] { colINSTITUTIONMAIN, colCITYNAME, colBRICK };

        /// <summary>
        /// Excel rows that had no institution candidate at all. They are logged in the report at
        /// the end of Read.
        /// </summary>
        List<DataRow> ExcelRowsWithNotFoundInstitution = new List<DataRow>();

        // We return new instances for the new entities and for the previous instances already referenced.
        protected override IEnumerable<object> processCommonRow(DataRow row)
        {
            // Rows without a ONEKEY produce nothing, not even the base class records.
            if (row.IsNull(colONEKEYID))
                yield break;
            // Base class records come first, before this class adds person types and
            // specializations.
            foreach (var item in base.processCommonRow(row))
            {
                yield return item;
            }

            // Matched personType and Specialization Tables
            if (!PersonTypes.ContainsKey(row[colPersonType].ToString()))
            {
                // An unseen person type gets its name and key from the cell. It is cached so later
                // rows reuse it, and yielded so that Convert emits it as an insert.
                var data = new PersonTypeVO
                {
                    TypeName = row[colPersonType].ToString(),
                    TypeKey = row[colPersonType].ToString(),
                };

                PersonTypes.Add(data.TypeKey, data);
                yield return data;
            }
            if (!Specializations.ContainsKey(row[colSpecialization].ToString()))
            {

                // SortOrder continues after the largest cached value, so 40 becomes 41. Max throws
                // on an empty sequence, so at least one specialization must already be cached.
                var data = new SpecializationVO()
                {
                    SpecializationName = row[colSpecialization].ToString(),
                    Key = row[colSpecialization].ToString(),
                    SortOrder = Specializations.Max(x => x.Value.SortOrder) + 1
                };

                Specializations.Add(data.Key, data);
                yield return data;
            }
        }

        // Each specialization not cached yet is added with the next sort order and returned.
        private IEnumerable<object> AddMissingSpecializations(IEnumerable<string> specKeys)
        {
            foreach (var specKey in specKeys)
            {
                // Empty keys are skipped, which covers the blank values callers pass for a missing
                // first or second specialization. Each key is added to the cache before it is
                // yielded, so a key repeated in the input is created only once.
                if (!string.IsNullOrEmpty(specKey) && !Specializations.ContainsKey(specKey))
                {
                    var specData = new SpecializationVO()
                    {
                        SpecializationName = specKey,
                        Key = specKey,
                        SortOrder = Specializations.Max(x => x.Value.SortOrder) + 1
                    };
                    Specializations.Add(specData.Key, specData);
                    yield return specData;
                }
            }
        }

        /// <summary>
        /// For each new Excel person it emits the base and lookup records, then the address, the
        /// person, any new specializations and finally the workplace. Objects the workplace refers
        /// to are thus yielded before the workplace itself.
        /// </summary>
        private IEnumerable<object> ProcessNewPersons(IEnumerable<ExcelRowWithInstitutionInfo> NewExcelPersons)
        {
            var counter = 0;
            // Count enumerates the deferred NewExcelPersons query once more, only for the progress
            // log.
            var totalcount = NewExcelPersons.Count();
            var Exceldbrows = "";
            foreach (var rowWithInfo in NewExcelPersons)
            {
                var row = rowWithInfo.PersonExcelRow;
                // A null key ends the whole loop instead of skipping just this row.
                if (row.IsNull(colONEKEYID))
                    break;

                Exceldbrows = row.RowToString();
                Log.Debug("ProcessNewPersons {0}/{1}", ++counter, totalcount);
                Log.Debug($"ONEKEYID={row[colONEKEYID].ToString()} : Creating new person/workplace for {Exceldbrows}");
                InstitutionVO inst = null;
                InstitutionUnitVO unit = null;

                // find and fix institutions
                var matchesCount = rowWithInfo.InstitutionDatabaseRowsWithLevensteinDistance.Count();
                // Selection example: a single candidate at distance 5 is taken, with a warning.
                // Candidates at 5, 2 and 0 are filtered to 2 and 0, and 0 wins. Candidates at 5
                // and 7 leave nothing, and the row is rejected below.
                if (matchesCount >= 1)
                {
                    // filter out those rows that are not in FifthDistance if count > 1
                    // if count == 1 than this row have has allowed levensteindistance after Where clausule, so nothing is filtered out
                    // if count > 1 than only rows having allowed levenstein distance will be filetered to OrderBy
                    var instrw = rowWithInfo.InstitutionDatabaseRowsWithLevensteinDistance.Where(x => matchesCount == 1 || x.LevensteinDistance <= MaxAddreslineLevensteinDistance).OrderBy(x => x.LevensteinDistance).FirstOrDefault();

                    // Reached only when there are several candidates and all are above the limit.
                    // The message lists every candidate by distance, and nothing is yielded for
                    // the row.
                    if (instrw == null && matchesCount > 1)
                    {
                        var error = $"Found multiple institutions/departments : '{string.Join(",", rowWithInfo.InstitutionDatabaseRowsWithLevensteinDistance.OrderBy(x => x.LevensteinDistance).Select(x => $"WPK_ONEKEYID={x.InstitutionDatabaseRow[colWPK_ONEKEYID]} ADDRESSLINE='{x.InstitutionDatabaseRow[colADRESSLINE]} LevensteinDistance={x.LevensteinDistance} '"))}'. Could not fit into highest allowed Levenstein distance for address ({MaxAddreslineLevensteinDistance}).";
                        Log.Error(error);
                        AddToProcessingMessage(error);
                        AddToErrorRows(error, row);
                        continue;
                    }

                    // A nonzero distance means the Excel address differs from the chosen
                    // institution's. The row is still processed but appears in the error workbook
                    // as a warning.
                    if (instrw.LevensteinDistance > 0)
                    {
                        var warning = $"Institution/department located using fuzzy match with Levenstein distance = {instrw.LevensteinDistance} (Excel address = '{row[colADRESSLINE].ToString()}' Database address = '{instrw.InstitutionDatabaseRow[colADRESSLINE].ToString()}') for '{Exceldbrows}'";
                        Log.Warning(warning);
                        AddToProcessingMessage(warning);
                        AddToErrorRows(warning, row);
                    }

                    // institution
                    var instid = new Guid(instrw.InstitutionDatabaseRow[colID_0012].ToString());
                    // The institution is loaded once per id. When find fails, the cached null
                    // leaves inst null, and the workplace is still built without an institution.
                    if (!_institutions.ContainsKey(instid))
                    {
                        var i = new InstitutionVO(instid);
                        if (!new InstitutionBO(i).find())
                        {
                            Log.Error("ONEKEYID={0}: Error find institution for ID_0012={1}.", row[colONEKEYID], instrw.InstitutionDatabaseRow[colID_0012]);
                            _institutions.Add(instid, null);
                        }
                        else
                        {
                            _institutions.Add(instid, i);
                        }
                    }
                    inst = _institutions[instid];

                    // department
                    if (row[colINSTITUTIONDEPT].ToString() != "")
                    {
                        // The department is resolved only when the Excel row names one, using the
                        // unit id of the chosen candidate. Otherwise unit stays null.
                        var unitid = new Guid(instrw.InstitutionDatabaseRow[colID_0014].ToString());
                        if (!_units.ContainsKey(unitid))
                        {
                            var u = new InstitutionUnitVO(unitid);
                            if (!new InstitutionUnitBO(u).find())
                            {
                                Log.Error("ONEKEYID={0}: Error find department for ID_0014={1}.", row[colONEKEYID], instrw.InstitutionDatabaseRow[colID_0014]);
                                _units.Add(unitid, null);
                            }
                            else
                            {
                                _units.Add(unitid, u);
                            }
                        }
                        unit = _units[unitid];
                    }
                }

                // check if match not found
                if (matchesCount == 0)
                {
                    // With no candidate at all, the row is skipped and also recorded for the
                    // unmatched-institution report at the end of Read.
                    var error = $"Error finding full institution/unit match for {Exceldbrows}. Creating skipped.";
                    Log.Error(error);
                    AddToProcessingMessage(error);
                    AddToErrorRows(error, row);
                    ExcelRowsWithNotFoundInstitution.Add(row);
                    continue;
                }

                // Must come before createPersonFromRow, because it adds the row's person type to
                // PersonTypes, which createPersonFromRow indexes directly.
                foreach (var rec in processCommonRow(row)) { yield return rec; }

                //dalnetix nesting tree = Address->Person->Workplace->Institution/Department

                var adr = createAddressFromRow(row);
                yield return adr;

                var per = createPersonFromRow(row);
                yield return per;

                // Specializations come from every Excel row of the same person and workplace, in
                // row order. Only the first two are used, and a blank cell still takes a position.
                // Example: cells 'A', blank, 'C' give first 'A' and a blank second, so
                // Specialization2 stays unset.
                var firstspecialization = "";
                if (rowWithInfo.ExcelSpecializationsForWorkplace.Count() > 0)
                {
                    firstspecialization = rowWithInfo.ExcelSpecializationsForWorkplace.First();
                }
                var secondspecialization = "";
                if (rowWithInfo.ExcelSpecializationsForWorkplace.Count() > 1)
                {
                    secondspecialization = rowWithInfo.ExcelSpecializationsForWorkplace.ElementAt(1);
                }

                // Must run before the dictionary lookups below, since either specialization may
                // come from a sibling row that processCommonRow never saw.
                foreach (var item in AddMissingSpecializations(new[] { firstspecialization, secondspecialization }))
                {
                    yield return item;
                }

                // IdNo1 combines the person key with the Primary number, so 'K1_B7' with Primary 1
                // gives 'K1_B7_1'.
                var wrk = new WorkplaceVO
                {
                    Primary = rowWithInfo.NewWorkplacePrimary,
                    Person = per,
                    Institution = inst,
                    InstitutionUnit = unit,
                    Address = adr,
                    IdNo1 = $"{per.IdNo1}_{rowWithInfo.NewWorkplacePrimary}",
                };

                if (!string.IsNullOrEmpty(firstspecialization))
                {
                    // The key is present because every specialization gathered for this
                    // workplace has been added to the cache above.
                    wrk.Specialization1 = Specializations[firstspecialization];
                }
                if (!string.IsNullOrEmpty(secondspecialization))
                {
                    wrk.Specialization2 = Specializations[secondspecialization];
                }

                yield return wrk;

                inst = null;
                unit = null;
            }
        }
        /// <summary>
        /// Stores a message against its Excel row for ExportErrorRows.
        /// </summary>
        void AddToErrorRows(string v, DataRow row)
        {
            ErrorRows.Add(Tuple.Create(v, row));
        }
        PersonVO createPersonFromRow(DataRow row)
        {
            // Builds a new person from the row. The type lookup throws KeyNotFoundException unless
            // the row's type key is already cached.
            var per = new PersonVO
            {
                IdNo1 = row[colONEKEYID].ToString(),
                TitleBefore = row[colTITLE].ToString(),
                FirstName = row[colFIRSTNAME].ToString(),
                LastName = row[colLASTNAME].ToString(),
                Type = PersonTypes[row[colPersonType].ToString()],
            };
            return per;
        }

        /// <summary>
        /// For each Excel/database pair it resolves the institution as for new persons and emits
        /// the base and lookup records. It updates the person when title, names or type differ. It
        /// then either creates a new workplace under the existing person or updates the address and
        /// specializations of the matched workplace.
        /// </summary>
        IEnumerable<object> ProcessUpdatedPersons(IEnumerable<ExcelAndDatabaseMatchWithInstitutionInfo> PersonMatch)
        {
            var counter = 0;
            // Count enumerates the deferred match query, which also runs its selector again.
            var totalcount = PersonMatch.Count();
            var Exceldbrows = "";
            foreach (var match in PersonMatch)
            {
                Log.Debug("ProcessUpdatedPersons {0}/{1}", ++counter, totalcount);
                Exceldbrows = match.ExcelRow.RowToString();
                Log.Debug($"ONEKEYID={match.ExcelRow[colONEKEYID].ToString()} : Updating person/workplace for {Exceldbrows}");

                InstitutionVO inst = null;
                InstitutionUnitVO unit = null;

                // find and fix institutions
                var matchesCount = match.InstitutionDatabaseRowsWithLevensteinDistance.Count();
                // Candidate selection follows the same rules and worked cases as in
                // ProcessNewPersons.
                if (matchesCount >= 1)
                {
                    // filter out those rows that are not in FifthDistance if count > 1
                    // if count == 1 than this row has allowed levensteindistance after Where clausule, so nothing is filtered out
                    // if count > 1 than only rows having allowed levenstein distance will be filetered to OrderBy
                    var instrw = match.InstitutionDatabaseRowsWithLevensteinDistance.Where(x => matchesCount == 1 || x.LevensteinDistance <= MaxAddreslineLevensteinDistance).OrderBy(x => x.LevensteinDistance).FirstOrDefault();

                    // All candidates are over the distance limit, so the pair is skipped, and the
                    // message lists every candidate by distance.
                    if (instrw == null && matchesCount > 1)
                    {
                        var warning =$"Found multiple institutions/departments : '{string.Join(",", match.InstitutionDatabaseRowsWithLevensteinDistance.OrderBy(x => x.LevensteinDistance).Select(x => $"WPK_ONEKEYID={x.InstitutionDatabaseRow[colWPK_ONEKEYID]} ADDRESSLINE='{x.InstitutionDatabaseRow[colADRESSLINE]} LevensteinDistance={x.LevensteinDistance} '"))}'. Could not fit into highest allowed Levenstein distance for address ({MaxAddreslineLevensteinDistance}).";
                        Log.Error(warning);
                        AddToProcessingMessage(warning);
                        AddToErrorRows(warning, match.ExcelRow);
                        continue;
                    }

                    if (instrw.LevensteinDistance > 0)
                    {
                        // Unlike the new-person message, this one names the row by institution,
                        // department, city and brick instead of the full row text.
                        var warning = $"Institution/department located using fuzzy match with Levenstein distance = {instrw.LevensteinDistance} (Excel address = '{match.ExcelRow[colADRESSLINE].ToString()}' Database address = '{instrw.InstitutionDatabaseRow[colADRESSLINE].ToString()}') for '{match.ExcelRow[colINSTITUTIONMAIN].ToString()}' '{match.ExcelRow[colINSTITUTIONDEPT].ToString()}' '{match.ExcelRow[colCITYNAME].ToString()}' '{match.ExcelRow[colBRICK].ToString()}'";
                        Log.Warning(warning);
                        AddToProcessingMessage(warning);
                        AddToErrorRows(warning, match.ExcelRow);
                    }

                    // institution
                    var instid = new Guid(instrw.InstitutionDatabaseRow[colID_0012].ToString());
                    // Same per-id caching as for new persons: a failed find is cached as null.
                    if (!_institutions.ContainsKey(instid))
                    {
                        var i = new InstitutionVO(instid);
                        if (!new InstitutionBO(i).find())
                        {
                            Log.Error("ONEKEYID={0} : Error find institution for  ID_0012={1}.", match.ExcelRow[colONEKEYID], instrw.InstitutionDatabaseRow[colID_0012]);
                            _institutions.Add(instid, null);
                        }
                        else
                        {
                            _institutions.Add(instid, i);
                        }
                    }
                    inst = _institutions[instid];

                    // department
                    if (match.ExcelRow[colINSTITUTIONDEPT].ToString() != "")
                    {
                        var unitid = new Guid(instrw.InstitutionDatabaseRow[colID_0014].ToString());
                        if (!_units.ContainsKey(unitid))
                        {
                            // unit is set here only for the find call. The cache lookup below
                            // replaces it, with null if find failed.
                            unit = new InstitutionUnitVO(unitid);
                            if (!new InstitutionUnitBO(unit).find())
                            {
                                Log.Error("ONEKEYID={0} : Error find department for  ID_0014={1}.", match.ExcelRow[colONEKEYID], instrw.InstitutionDatabaseRow[colID_0014]);
                                _units.Add(unitid, null);
                            }
                            else
                            {
                                _units.Add(unitid, unit);
                            }
                        }

                        unit = _units[unitid];
                    }
                }

                // check if match not found
                if (matchesCount == 0)
                {
                    // A pair without candidates is skipped and queued for the unmatched report. A
                    // row with several database workplaces can be queued more than once, and the
                    // report's Distinct merges those entries.
                    var error = $"Error finding full institution/unit match for {Exceldbrows}'. Update skipped.";
                    Log.Error(error);
                    AddToProcessingMessage(error);
                    AddToErrorRows(error, match.ExcelRow);
                    ExcelRowsWithNotFoundInstitution.Add(match.ExcelRow);
                    continue;
                }

                foreach (var item in processCommonRow(match.ExcelRow))
                {
                    yield return item;
                }

                // Specializations gathered from the workplace's other rows may not be cached yet.
                foreach (var item in AddMissingSpecializations(match.ExcelSpecializationsForWorkplace.Take(2)))
                {
                    yield return item;
                }


                // Change flags come from RowsDiffer for this pair's Excel and database rows, one
                // column at a time.
                var TitleChanged = match.RowsDiffer(colTITLE);
                var FirstNameChanged = match.RowsDiffer(colFIRSTNAME);
                var LastNameChanged = match.RowsDiffer(colLASTNAME);
                var Person_TypeChanged = match.RowsDiffer(colPersonType);

                if (TitleChanged || FirstNameChanged || LastNameChanged || Person_TypeChanged)
                {
                    // The person is reloaded by ID_0010, and only the changed fields are
                    // overwritten. If the lookup fails, no person record is emitted for this pair,
                    // but workplace processing continues.
                    var per = new PersonVO(new Guid(match.DatabaseRow["ID_0010"].ToString()));

                    if (PersonDO.Instance.find(per))
                    {
                        // Replaces the loaded person's type with the item of the same id from the
                        // static type list, before any changes are applied.
                        per.Type = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<PersonTypeVO, welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<PersonTypeVO>>.Instance.GetItemById(per.Type.Id);
                        Log.Information("ONEKEYID={0} : TitleChanged={1} FirstNameChanged={2} LastNameChanged={3} Person Type={4} ID_0010={5}", match.DatabaseRow["ONEKEYID"], TitleChanged, FirstNameChanged, LastNameChanged, Person_TypeChanged, match.DatabaseRow["ID_0010"].ToString());
                        if (TitleChanged)
                        {
                            per.TitleBefore = match.ExcelRow[colTITLE].ToString();
                        }
                        if (FirstNameChanged)
                        {
                            per.FirstName = match.ExcelRow[colFIRSTNAME].ToString();
                        }
                        if (LastNameChanged)
                        {
                            per.LastName = match.ExcelRow[colLASTNAME].ToString();
                        }
                        if (Person_TypeChanged)
                        {
                            // The new type comes from PersonTypes, where processCommonRow has just
                            // added it if it was unseen.
                            per.Type = PersonTypes[match.ExcelRow[colPersonType].ToString()];
                        }
                        yield return per;
                    }
                }

                WorkplaceVO wrp = null;
                // find workplace

                var workplacerows = from wp in PersonsDatabase.AsEnumerable()
                                    where wp[colONEKEYID].ToString() == match.ExcelRow[colONEKEYID].ToString() && inst != null && wp[colID_0012].ToString() == inst.Id.ToString() && (unit == null || wp[colID_0014].ToString() == unit.Id.ToString())
                                    select wp;
                // A workplace matches when its key and institution id equal this pair's and, if a
                // department was resolved, its unit id matches too. When inst is null nothing
                // matches, so a new workplace is created.
                if (workplacerows.Count() == 0)
                {
                    Log.Debug(string.Format("ONEKEYID={0} :  Creating a new workplace for ID_0012 = {1} ID_0014={2} {3}.", match.ExcelRow["ONEKEYID"].ToString(), inst != null ? inst.Id.ToString() : "null", unit != null ? unit.Id.ToString() : "null", Exceldbrows));
                    var adr = createAddressFromRow(match.ExcelRow);
                    yield return adr;

                    // The existing person is referenced only by id, without being loaded. IdNo1
                    // combines the Excel key with the computed Primary.
                    wrp = new WorkplaceVO
                    {
                        Primary = match.NewWorkplacePrimary,
                        Person = new PersonVO(new Guid(match.DatabaseRow["ID_0010"].ToString())),
                        Address = adr,
                        Institution = inst,
                        InstitutionUnit = unit,
                        IdNo1 = $"{match.ExcelRow[colONEKEYID]}_{match.NewWorkplacePrimary}",
                    };

                    var newfirstspecialization = "";
                    if (match.ExcelSpecializationsForWorkplace.Count() > 0)
                    {
                        newfirstspecialization = match.ExcelSpecializationsForWorkplace.First();
                    }
                    var newsecondspecialization = "";
                    if (match.ExcelSpecializationsForWorkplace.Count() > 1)
                    {
                        newsecondspecialization = match.ExcelSpecializationsForWorkplace.ElementAt(1);
                    }
                    if (!string.IsNullOrEmpty(newfirstspecialization))
                    {
                        // These lookups cannot miss: AddMissingSpecializations above cached the
                        // first two gathered keys.
                        wrp.Specialization1 = Specializations[newfirstspecialization];
                    }
                    if (!string.IsNullOrEmpty(newsecondspecialization))
                    {
                        wrp.Specialization2 = Specializations[newsecondspecialization];
                    }
                    yield return wrp;
                }
                else
                {
                    // Only the first matching database workplace is loaded. If it cannot be found,
                    // the rest of this pair is skipped.
                    wrp = new WorkplaceVO(new Guid(workplacerows.First()[colID_0017].ToString()));
                    if (!new WorkplaceBO(wrp).find())
                    {
                        continue;
                    }

                    var PhoneChanged = match.RowsDiffer(colWPK_Phone);
                    var AddressLineChanged = match.RowsDiffer(colADRESSLINE);
                    var CityChanged = match.RowsDiffer(colCITYNAME);
                    var ZipChanged = match.RowsDiffer(colZIPCODE);
                    // The address is changed in place only when a contact column differs and the
                    // database row has an address id. Only the differing fields are overwritten.
                    if (PhoneChanged || AddressLineChanged || CityChanged || ZipChanged)
                    {
                        // find address
                        if (!match.DatabaseRow.IsNull(colID_0011))
                        {
                            var adr = new AddressVO(new Guid(match.DatabaseRow[colID_0011].ToString()));
                            if (new AddressBO(adr).find())
                            {
                                Log.Information("ONEKEYID={0} : PhoneChanged={1} AddressLineChanged={2} CityChanged={3} ZipChanged={4} Id={5}", match.DatabaseRow["ONEKEYID"], PhoneChanged, AddressLineChanged, CityChanged, ZipChanged, match.DatabaseRow[colID_0011]);
                                if (PhoneChanged)
                                {
                                    adr.PhoneWork1 = match.ExcelRow[colWPK_Phone].ToString();
                                }
                                if (AddressLineChanged)
                                {
                                    adr.AddressLine1 = match.ExcelRow[colADRESSLINE].ToString();
                                }
                                if (ZipChanged)
                                {
                                    adr.Zip = match.ExcelRow[colZIPCODE].ToString();
                                }
                                if (CityChanged)
                                {
                                    adr.City = match.ExcelRow[colCITYNAME].ToString();
                                }

                                yield return adr;
                            }
                        }
                    }

                    var firstspecialization = "";
                    if (match.ExcelSpecializationsForWorkplace.Count() > 0)
                    {
                        firstspecialization = match.ExcelSpecializationsForWorkplace.First();
                    }
                    var secondspecialization = "";
                    if (match.ExcelSpecializationsForWorkplace.Count() > 1)
                    {
                        secondspecialization = match.ExcelSpecializationsForWorkplace.ElementAt(1);
                    }
                    //dalnetix recalculates Primary for all of the person

                    var SpecializationOneChanged = (wrp.Specialization1 == null ^ string.IsNullOrEmpty(firstspecialization)) || (wrp.Specialization1 != null && firstspecialization != wrp.Specialization1.SpecializationName);
                    // Each slot uses the same test: it changes when exactly one side is empty (the
                    // XOR) or both are set with different names. Example: stored null and Excel
                    // 'A' give true XOR false, a change. Stored 'A' and Excel 'A' give no change.
                    var SpecializationTwoChanged = (wrp.Specialization2 == null ^ string.IsNullOrEmpty(secondspecialization)) || (wrp.Specialization2 != null && secondspecialization != wrp.Specialization2.SpecializationName);
                    var SpecializationChanged = SpecializationOneChanged || SpecializationTwoChanged;
                    if (SpecializationOneChanged)
                    {
                        Log.Information("ONEKEYID={0} : Workplace Specialization1Changed from '{1}' to '{2}'", match.DatabaseRow["ONEKEYID"], wrp.Specialization1 == null ? "null" : wrp.Specialization1.SpecializationName, firstspecialization);
                        // Clearing a slot stores null. A nonempty key is read from the cache that
                        // AddMissingSpecializations filled earlier for this pair.
                        wrp.Specialization1 = string.IsNullOrEmpty(firstspecialization) ? null : Specializations[firstspecialization];
                    }
                    if (SpecializationTwoChanged)
                    {
                        Log.Information("ONEKEYID={0} : Workplace Specialization2Changed from '{1}' to '{2}'", match.DatabaseRow["ONEKEYID"], wrp.Specialization2 == null? "null":wrp.Specialization2.SpecializationName, secondspecialization);
                        wrp.Specialization2 = string.IsNullOrEmpty(secondspecialization) ? null : Specializations[secondspecialization];
                    }

                    // The workplace is emitted only when a specialization slot changed. Address
                    // changes are emitted separately above.
                    if (SpecializationChanged)
                    {
                        yield return wrp;
                    }
                }

                wrp = null;


            }
        }
        /// <summary>
        /// Base conversion is tried first. This class then handles its own types by exact runtime
        /// type, so subclasses of these types fall through to null.
        /// </summary>
        public override ExportRecord Convert(object record)
        {
            var @base = base.Convert(record);
            if (@base != null)
                return @base;
            if (record.GetType().Equals(typeof(PositionVO)))
            {
                var pos = (PositionVO)record;
                // Positions are remembered as they are converted. A repeated key makes
                // Dictionary.Add throw.
                this.Positions.Add(pos.Key, pos);
                var result = new ExportRecord<PositionVO>
                {
                    ProcessFileId = this.LocalFileId,
                    DalnetixId = pos.Id,
                    ExternalId = pos.Key,
                    Object = pos,
                    Status = RecordStatus.Insert,
                    BeType = 15,
                };
                result.SerializeData();
                return result;
            }
            if (record.GetType().Equals(typeof(SpecializationVO)))
            {
                var spec = (SpecializationVO)record;
                // Specializations and person types are always exported as inserts, since the code
                // here yields them only when it has just created them.
                var result = new ExportRecord<SpecializationVO>
                {
                    ProcessFileId = this.LocalFileId,
                    DalnetixId = spec.Id,
                    ExternalId = spec.Key,
                    Object = spec,
                    Status = RecordStatus.Insert,
                    BeType = 1001,
                };
                result.SerializeData();
                return result;
            }
            if (record.GetType().Equals(typeof(PersonTypeVO)))
            {
                var dramerex = record as PersonTypeVO;
                // Expects TypeGroups to contain the key that TypeDO maps from the type's group.
                dramerex.GroupId = TypeGroups.FirstOrDefault(x => x.Key == TypeDO.mapTypeGroupEnum(dramerex.Group)).Id;
                var result = new ExportRecord<PersonTypeVO>
                {
                    ProcessFileId = this.LocalFileId,
                    DalnetixId = dramerex.Id,
                    ExternalId = dramerex.TypeKey,
                    Object = dramerex,
                    Status = RecordStatus.Insert,
                    BeType = 23,
                };
                result.SerializeData();
                return result;
            }
            if (record.GetType().Equals(typeof(PersonVO)))
            {
                var per = (PersonVO)record;
                var result = new ExportRecord<PersonVO>();
                result.ProcessFileId = this.LocalFileId;
                result.DalnetixId = per.Id;
                result.ExternalId = per.IdNo1;
                result.Object = per;
                // Persons and workplaces are exported as inserts or updates according to IsNew.
                if (per.IsNew)
                    result.Status = RecordStatus.Insert;
                else result.Status = RecordStatus.Update;
                result.BeType = 10;
                result.SerializeData();
                return result;
            }
            if (record.GetType().Equals(typeof(WorkplaceVO)))
            {
                var wp = (WorkplaceVO)record;
                var result = new ExportRecord<WorkplaceVO>();
                result.ProcessFileId = this.LocalFileId;
                result.DalnetixId = wp.Id;
                result.ExternalId = wp.IdNo1;
                result.Object = wp;
                if (wp.IsNew)
                    result.Status = RecordStatus.Insert;
                else result.Status = RecordStatus.Update;
                result.BeType = 17;
                result.SerializeData();
                return result;
            }
            // Any other type yields null.
            return null;
        }

        /// <summary>
        /// Writes every error entry to a workbook next to the local file, named after the import
        /// file with an '_errors.xlsx' suffix.
        /// </summary>
        private void ExportErrorRows()
        {
            if (!ErrorRows.Any())
                return;
            var errorPath = Path.Combine(Path.GetDirectoryName(this.LocalFile),
                Path.GetFileNameWithoutExtension(this.ImportFile) + "_errors.xlsx");
            Log.Error("Exporting errors to {0}", errorPath);
            ExcelEngine excelEngine = new ExcelEngine();
            excelEngine.Excel.Application.DefaultVersion = ExcelVersion.Excel2013;
            IWorkbook wb = excelEngine.Excel.Application.Workbooks.Create();
            var sheet = wb.Worksheets[0];

            Dictionary<string, int> nameColumnDictionary = new Dictionary<string, int>();
            // Row 1 takes its headers from the first entry's table columns, and the message goes
            // in the column after the last. For example, 14 columns put 'Error' in column 15, with
            // data from row 2. Every entry is read by those column names.
            var errorColumn = ErrorRows[0].Item2.Table.Columns.Count + 1;
            sheet.Range[1, errorColumn].Text = "Error";
            for (int i = 1; i < ErrorRows[0].Item2.Table.Columns.Count + 1; i++)
            {
                sheet.Range[1, i].Text = ErrorRows[0].Item2.Table.Columns[i - 1].ColumnName;
                nameColumnDictionary.Add(sheet.Range[1, i].Text, i);
            }

            int rowcounter = 2;
            foreach (var rowTip in ErrorRows)
            {
                foreach (var columnTip in nameColumnDictionary)
                {
                    // The message cell is rewritten on every column pass, which still leaves one
                    // message per row.
                    sheet.Range[rowcounter, columnTip.Value].Value2 = rowTip.Item2[columnTip.Key];
                    sheet.Range[rowcounter, errorColumn].Text = rowTip.Item1;
                }

                rowcounter++;
            }

            // If an old error file cannot be deleted, the workbook is saved as
            // '<name>_errors_1.xlsx' instead.
            try
            {
                if (File.Exists(errorPath))
                    File.Delete(errorPath);
            }
            catch (Exception e)
            {
                Log.Error(e, "Can't delete file");
                errorPath = Path.Combine(Path.GetDirectoryName(errorPath), Path.GetFileNameWithoutExtension(errorPath) + "_1.xlsx");
            }
            // Closing with true saves the workbook to errorPath.
            wb.Close(true, errorPath);
        }
    }
}
