/*
 * Imports institution and department rows from an Excel worksheet and turns them into address,
 * institution and institution-unit value objects, which Convert then wraps as export records.
 * ValidateStructure must run first, because it loads the existing institutions into
 * InstitutionsDatabase, and Read compares every Excel row against that table. Read is a lazy
 * iterator. It first yields objects for rows with no database match, through
 * ProcessNewInstitutions, and then objects for rows that do match, through
 * ProcessUpdatedInstitutions. Institutions created during a run are kept in
 * NewInstitutionsFromThisExcel, so later rows with the same name, city and brick reuse them
 * instead of creating another.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Syncfusion.XlsIO;
using TelsaVio.Core.Objects;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using PRIVONOR.Core;
using Welvolor.SalesDataProcessor.Providers.Utils;
using System.Data.Common;
using Serilog;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.DalrolinSC
{
    public class DalrolinSCInstitutionsProcessor : DalrolinSCBaseProcessor
    {
        /// <summary>
        /// Serilog logger tagged with this class as its source context and shared by all instances.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<DalrolinSCInstitutionsProcessor>();
        /// <summary>
        /// Snapshot of existing institutions loaded by ValidateStructure. It is null until then, so
        /// enumerating Read earlier makes AsEnumerable throw ArgumentNullException.
        /// </summary>
        private DataTable InstitutionsDatabase { get; set; }
        /// <summary>
        /// Starts each Read as an empty copy of the Excel table's columns, including ID_0012. It
        /// collects the rows of institutions created in this run, each holding the new
        /// institution's Id in ID_0012.
        /// </summary>
        private DataTable NewInstitutionsFromThisExcel { get; set; }
        /// <summary>
        /// Second match key: an Excel row matches a database row when RowEqualityComparer finds
        /// these five columns equal, so a row whose id changed can still be recognised by name,
        /// department and address.
        /// </summary>
        public static string[] InstitutionNameDeptAddressColumns =
            new string[] { "INSTITUTION MAIN", "INSTITUTION DEPT", "ADRESSLINE", "CITYNAME", "BRICK" };
        /// <summary>
        /// Looser key used only in ProcessNewInstitutions to find an institution with the same
        /// name, city and brick, whatever its department or address line.
        /// </summary>
        public static string[] InstitutionNameCityBrickColumns =
            new string[] { "INSTITUTION MAIN", "CITYNAME", "BRICK"};
        /// <summary>
        /// Primary match key. Once Read rewrites the Excel value, it carries the brick as a suffix.
        /// </summary>
        private string[] InstitutionONEKEYBRICKColumns =
            new string[] { "WPK_ONEKEYID"};
        public override void ValidateStructure()
        {
            // Base checks run before the database load, so a structurally invalid file fails
            // without querying institutions.
            base.ValidateStructure();
            this.InstitutionsDatabase = readInstitutionsFromDatabase();
        }
        private void CheckHeaderColumn(String value, String column)
        {
            // Whitespace-only values trim to an empty string and fail. Case is ignored, so " Brick
            // " passes for column "BRICK".
            if (String.IsNullOrEmpty(value) || String.Compare(value.Trim(), column, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                throw new InvalidImportFileException(string.Format("header column {0} not found at right position", column));
            }
        }
        /// <summary>
        /// Left empty; all reading and matching happens lazily in Read.
        /// </summary>
        public override void GatherData()
        {
        }
        /// <summary>
        /// Nothing runs until the caller enumerates. New-institution objects are yielded before
        /// update objects, so records for a created institution come out ahead of any updates in
        /// the same file.
        /// </summary>
        public override IEnumerable<object> Read()
        {
            ExcelEngine excelEngine = new ExcelEngine();

            // LocalFile is the downloaded import file provided by the base processor.
            IWorkbook workbook = ExcelUtil.Open(LocalFile, null);

            // Exports the worksheet at index 1 from its first cell across its used range. The
            // first row becomes the column names, and formulas are exported as their computed
            // results.
            DataTable InstitutionsExcel = workbook.Worksheets[1].ExportDataTable(1, 1, workbook.Worksheets[1].Rows.Length, workbook.Worksheets[1].Columns.Length, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ComputedFormulaValues);


            // change WPK_ONEKEYID to be unique
            foreach (DataRow row in InstitutionsExcel.AsEnumerable())
            {
                // Appends the brick so the same id in two bricks stays distinct, e.g. " WFRA1234 "
                // and brick "B0412" give "WFRA1234_B0412".
                string id = row[colWPK_ONEKEYID].ToString().Trim() + "_" + row[colBRICK];
                // Caps the id at 20 characters. A 25-character combined id keeps only its first
                // 20, dropping the end of the brick suffix.
                row[colWPK_ONEKEYID] = id.Length > 20 ? id.Substring(0, 20) : id;
            }

            // add a column to save new instituions
            InstitutionsExcel.Columns.Add(colID_0012, typeof(Guid));

            // Clone copies only the columns, including the new ID_0012 column, and no rows.
            NewInstitutionsFromThisExcel = InstitutionsExcel.Clone();

            // identify instituions, not already defined in database.
            IEnumerable<DataRow> NewExcelInstitutions =
                  InstitutionsExcel.AsEnumerable()
                  .Except(InstitutionsDatabase.AsEnumerable(), new RowEqualityComparer(InstitutionONEKEYBRICKColumns))
                  .Except(InstitutionsDatabase.AsEnumerable(), new RowEqualityComparer(InstitutionNameDeptAddressColumns));


            // NewExcelInstitutions above is a deferred query. It keeps Excel rows that match no
            // database row by WPK_ONEKEYID and none by the five name/department/address columns,
            // and Except also collapses rows the comparer treats as equal. It is re-run on every
            // enumeration or Count().
            int newinst = 0;
            foreach (object resobject in ProcessNewInstitutions(NewExcelInstitutions))
            {
                // Counts every yielded object (addresses, institutions, units and common-row
                // objects), not institutions.
                newinst++;
                yield return resobject;
            }
            // Count() re-runs the deferred Except query over both tables.
            Log.Information("New Institutions:{0} Records:{1}", NewExcelInstitutions.Count() - 1, newinst);
            // find all excelline to database match
            IEnumerable<ExcelAndDatabaseMatch> match =
                InstitutionsExcel.AsEnumerable().Except(NewExcelInstitutions).Join(InstitutionsDatabase.AsEnumerable(), (excel) => excel, (db) => db,
                (excel, db) => new ExcelAndDatabaseMatch { ExcelRow = excel, DatabaseRow = db }, new RowEqualityComparer(InstitutionONEKEYBRICKColumns))
                .Union(
                InstitutionsExcel.AsEnumerable().Except(NewExcelInstitutions).Join(InstitutionsDatabase.AsEnumerable(), (excel) => excel, (db) => db,
                (excel, db) => new ExcelAndDatabaseMatch { ExcelRow = excel, DatabaseRow = db }, new RowEqualityComparer(InstitutionNameDeptAddressColumns)))
                .Distinct(new MatchEqualityComparer(InstitutionNameDeptAddressColumns));

            // identify changes and update institution/department

            int updinst = 0;
            // The match query above joins each non-new Excel row to database rows by WPK_ONEKEYID
            // and, separately, by the five name/department/address columns. It merges both results
            // and keeps one match per group that MatchEqualityComparer considers equal, so a row
            // found by both keys is processed once.
            foreach (object resobject in ProcessUpdatedInstitutions(match))
            {
                updinst++;
                yield return resobject;
            }

            // match.Count() re-runs both joins, as the query is deferred.
            Log.Information("Updated Institutions:{0} Records:{1}", match.Count(), updinst);
        }

        /// <summary>
        /// Yields the base processor's objects for the row unchanged; this override adds no
        /// behaviour of its own.
        /// </summary>
        protected override IEnumerable<object> processCommonRow(DataRow row)
        {
            IEnumerable<object> commonRow = base.processCommonRow(row);
            foreach (object resobject in commonRow)
            {
                yield return resobject;
            }
        }

        /// <summary>
        /// For each Excel row with no database match, yields the common-row objects. It then either
        /// reuses an institution with the same name, city and brick or creates one with its
        /// address, and creates a department when one is given.
        /// </summary>
        private IEnumerable<object> ProcessNewInstitutions(IEnumerable<DataRow> NewExcelInstitutions)
        {
            int counter = 0;
            // Enumerates the whole query once up front, only for the progress log total.
            int totalcount = NewExcelInstitutions.Count();
            // A manual enumerator with the finally block below makes sure it is disposed even when
            // the caller stops enumerating early.
            IEnumerator<DataRow> newinstenum = NewExcelInstitutions.GetEnumerator();
            string rowToString="";
            try
            {
                while (newinstenum.MoveNext())
                {
                    DataRow rowex = newinstenum.Current;
                    // Stops at the first row without an institution name; later rows in the
                    // sequence are not processed at all.
                    if (rowex.IsNull(colINSTITUTIONMAIN))
                        break;
                    rowToString = rowex.RowToString();
                    Log.Information("ProcessNewInstitutions {0}/{1}", ++counter, totalcount);

                    // Common-row objects are yielded before this row's institution objects.
                    foreach (object resobject in processCommonRow(rowex))
                    {
                        yield return resobject;
                    }

                    // First, try to find an existing institution with the same name, city and brick
                    var institutionsWithDifferentAddress =
                        new DataRow[] { rowex }.Join(InstitutionsDatabase.AsEnumerable(), (excel) => excel, (db) => db,
                            (excel, db) => new InstitutionDatabaseRowWithLevensteinDistance
                            {
                                InstitutionDatabaseRow = db,
                                LevensteinDistance = LevenshteinDistance(db[colADRESSLINE].ToString(), rowex[colADRESSLINE].ToString())
                            }, new RowEqualityComparer(InstitutionNameCityBrickColumns))
                        .Union(
                        new DataRow[] { rowex }.Join(NewInstitutionsFromThisExcel.AsEnumerable(), (ex) => ex, (ex2) => ex2,
                            (ex, ex2) => new InstitutionDatabaseRowWithLevensteinDistance
                            {
                                InstitutionDatabaseRow = ex2,
                                LevensteinDistance = LevenshteinDistance(ex2[colADRESSLINE].ToString(), rowex[colADRESSLINE].ToString())
                            }, new RowEqualityComparer(InstitutionNameCityBrickColumns)));

                    // The candidate query above looks in the database snapshot and among
                    // institutions created earlier in this run for rows matching on name, city and
                    // brick. It pairs each with the Levenshtein distance between its address line
                    // and this row's.
                    InstitutionVO newInstitution;
                    // No candidate in either table means a wholly new institution, and its address
                    // is yielded first.
                    if (institutionsWithDifferentAddress.Count() == 0)
                    {
                        Log.Information("Creating new institution {0}", rowToString);
                        // if old one was not found, it means that an entirely new institution needs to be created, along with its address
                        AddressVO newAddress = createAddressFromRow(rowex);
                        yield return newAddress;
                        newInstitution = createInstitutionFromRow(rowex);
                        newInstitution.Address = newAddress;
                        yield return newInstitution;
                        // The Id must be written before ImportRow so the imported copy carries it.
                        // A later row reusing this institution reads it back from ID_0012.
                        rowex[colID_0012] = newInstitution.Id;
                        // Adds the row so later rows with the same name, city and brick reuse this
                        // institution.
                        NewInstitutionsFromThisExcel.ImportRow(rowex);
                    }
                    else
                    {
                        // Takes the candidate with the closest address. For example, "Main St 1"
                        // against "Main St 1" (distance 0) wins over "Main Street 1" (distance 4).
                        // OrderBy keeps ties in union order, so database rows come before this
                        // run's rows.
                        DataRow rowdb = institutionsWithDifferentAddress.OrderBy(x => x.LevensteinDistance).Select(x => x.InstitutionDatabaseRow).First();
                        Log.Information("Using existing institution {0}", rowdb.RowToString());
                        // Only the Id is filled in; the object serves as a reference for the
                        // department below.
                        newInstitution = new InstitutionVO(new Guid(rowdb[colID_0012].ToString()));
                    }

                    // save new institution unit
                    if (rowex[colINSTITUTIONDEPT].ToString() != "")
                    {
                        // A DBNull department also converts to "" and is skipped.
                        Log.Information("Creating new department {0}", rowToString);
                        // The department gets its own address object, built from the same row as
                        // the institution's.
                        AddressVO newAddress = createAddressFromRow(rowex);
                        yield return newAddress;
                        InstitutionUnitVO newInstitutionUnit = createInstitutionUnitFromRow(rowex);
                        newInstitutionUnit.Institution = newInstitution;
                        newInstitutionUnit.Address = newAddress;
                        yield return newInstitutionUnit;
                    }
                }
            }
            finally
            {
                newinstenum.Dispose();
            }
        }

        /// <summary>
        /// For each matched pair, yields common-row objects, then the stored address, institution
        /// and institution unit, but only for those whose fields differ. Each object is loaded
        /// first and only changed fields are overwritten.
        /// </summary>
        private IEnumerable<object> ProcessUpdatedInstitutions(IEnumerable<ExcelAndDatabaseMatch> InstitutionMatch)
        {
            int counter = 0;
            // Enumerates the deferred joins in full just to get the progress total.
            int totalcount = InstitutionMatch.Count();
            String rowToString="";
            foreach (ExcelAndDatabaseMatch match in InstitutionMatch)
            {
                Log.Information("ProcessUpdatedInstitutions {0}/{1}", ++counter, totalcount);

                rowToString = match.ExcelRow.RowToString();
                Log.Information("Updating institution/department {0}", rowToString);

                // first save everything related to phone/address/city
                foreach (object resobject in processCommonRow(match.ExcelRow))
                {
                    yield return resobject;
                }

                // Each flag compares one column between the Excel row and its database row through
                // ExcelAndDatabaseMatch.RowsDiffer.
                bool PhoneChanged = match.RowsDiffer(colWPK_Phone);
                bool AddressLineChanged = match.RowsDiffer(colADRESSLINE);
                bool CityChanged = match.RowsDiffer(colCITYNAME);
                bool ZipChanged = match.RowsDiffer(colZIPCODE);
                if (PhoneChanged || AddressLineChanged || CityChanged || ZipChanged)
                {
                    AddressVO adr = null;

                    // Institution rows update the address in ID_0011, and department rows update
                    // the one in ID_0011_INSTUNIT. IsInstUnit makes these two branches exclusive,
                    // so at most one address is yielded per match.
                    if (!match.DatabaseRow.IsNull(colID_0011) && !match.IsInstUnit)
                    {
                        adr = new AddressVO(new Guid(match.DatabaseRow[colID_0011].ToString()));
                        AddressBO addressBO = new AddressBO(adr);
                        // find() loads the stored address into adr. If it returns false, nothing
                        // is changed or yielded.
                        if (addressBO.find())
                        {
                            Log.Information("WPK_ONEKEYID={0} PhoneChanged={1} AddressLineChanged={2} ZipChanged={3} Id={4}",
                                match.DatabaseRow[colWPK_ONEKEYID], PhoneChanged, AddressLineChanged, CityChanged, ZipChanged);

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
                            // Unchanged fields keep the values loaded by find(), so only differing
                            // columns are overwritten.
                            yield return adr;
                        }
                    }

                    // Same field-by-field update as above, applied to the department's own
                    // address.
                    if (!match.DatabaseRow.IsNull(colID_0011_INSTUNIT) && match.IsInstUnit)
                    {
                        adr = new AddressVO(new Guid(match.DatabaseRow[colID_0011_INSTUNIT].ToString()));
                        AddressBO addressBO = new AddressBO(adr);
                        if (addressBO.find())
                        {
                            Log.Information("WPK_ONEKEYID={0} PhoneChanged={1} AddressLineChanged={2} CityChanged={3} ZipChanged={4} Id inst unit={5}",
                                match.DatabaseRow[colWPK_ONEKEYID], PhoneChanged, AddressLineChanged, CityChanged, ZipChanged, match.DatabaseRow[colID_0011]
                                .ToString());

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

                // Speciality and id changes go to the institution only for institution rows. For
                // department rows they go to the unit further down, while name and type changes
                // always target the institution.
                bool updateInstSpecility = match.RowsDiffer(colINSTITUTIONSPECIALITY) && !match.IsInstUnit;
                bool updateWpkOnekeyId = match.RowsDiffer(colWPK_ONEKEYID) && !match.IsInstUnit;
                bool updateInstName = match.RowsDiffer(colINSTITUTIONMAIN);
                bool updateInstType = match.RowsDiffer(colINSTITUTIONTYPE);

                // Requires a stored institution Id. A row without ID_0012 gets no institution
                // update even when fields differ.
                if ((updateInstSpecility || updateInstName || updateInstType || updateWpkOnekeyId) && !match.DatabaseRow.IsNull(colID_0012))
                {
                    InstitutionVO Institution = new InstitutionVO(new Guid(match.DatabaseRow[colID_0012].ToString()));
                    InstitutionBO InstitutionBo = new InstitutionBO(Institution);
                    if (InstitutionBo.find())
                    {
                        Log.Information("WPK_ONEKEYID={0} updateInstSpecility={1} updateInstName={2} updateInstType={3} Id ={4}",
                            match.DatabaseRow[colWPK_ONEKEYID], updateInstSpecility, updateInstName, updateInstType, match.DatabaseRow[colID_0012].ToString());

                        if (updateInstSpecility)
                        {
                            // Excel holds a text key, which the InstSpecTypes lookup turns into
                            // the stored specialisation type.
                            Institution.SpecializationType = InstSpecTypes[match.ExcelRow[colINSTITUTIONSPECIALITY].ToString()];
                        }
                        if (updateInstName)
                        {
                            Institution.CompanyName = match.ExcelRow[colINSTITUTIONMAIN].ToString();
                        }
                        if (updateInstType)
                        {
                            Institution.Type = InstitutionTypes[match.ExcelRow[colINSTITUTIONTYPE].ToString()];
                        }
                        if (updateWpkOnekeyId)
                        {
                            Log.Information("Updating WPK_ONEKEYID from {0} to {1} for ID_0012={2}", match.DatabaseRow[colWPK_ONEKEYID].ToString(), match.ExcelRow[colWPK_ONEKEYID].ToString(), Institution.Id );
                            // IdNo1 receives the Excel id in its rewritten id_brick form, which
                            // Convert later uses as ExternalId.
                            Institution.IdNo1 = match.ExcelRow[colWPK_ONEKEYID].ToString();
                        }
                        yield return Institution;
                    }
                }

                bool updateInstUnitName = match.RowsDiffer(colINSTITUTIONDEPT) ;
                bool updateInstUnitSpeciality = match.RowsDiffer(colINSTITUTIONSPECIALITY) && match.IsInstUnit;
                // Reassigned so a department row's id change updates the unit rather than the
                // institution.
                updateWpkOnekeyId = match.RowsDiffer(colWPK_ONEKEYID) && match.IsInstUnit;

                // Requires a stored unit Id in ID_0014, so rows for plain institutions normally
                // skip this block.
                if ((updateInstUnitName || updateInstUnitSpeciality || updateWpkOnekeyId) && !match.DatabaseRow.IsNull(colID_0014))
                {
                    InstitutionUnitVO InstitutionUnit = new InstitutionUnitVO(new Guid(match.DatabaseRow[colID_0014].ToString()));
                    InstitutionUnitBO InstitutionUnitBO = new InstitutionUnitBO(InstitutionUnit);
                    if (InstitutionUnitBO.find())
                    {
                        Log.Information("WPK_ONEKEYID={0} updateInstUnitName={1} updateInstUnitSpeciality={2} Id ={3}",
                            match.DatabaseRow[colWPK_ONEKEYID], updateInstUnitName, updateInstUnitSpeciality, match.DatabaseRow[colID_0014].ToString());
                        if (updateInstUnitName)
                        {
                            InstitutionUnit.InstUnitName = match.ExcelRow[colINSTITUTIONDEPT].ToString();
                        }
                        if (updateInstUnitSpeciality)
                        {
                            InstitutionUnit.SpecializationType = InstSpecTypes[match.ExcelRow[colINSTITUTIONSPECIALITY].ToString()];
                        }
                        if (updateWpkOnekeyId)
                        {
                            Log.Information("Updating WPK_ONEKEYID from {0} to {1} for ID_0014={2}", match.DatabaseRow[colWPK_ONEKEYID].ToString(), match.ExcelRow[colWPK_ONEKEYID].ToString(), InstitutionUnit.Id);
                            InstitutionUnit.IdNo1 = match.ExcelRow[colWPK_ONEKEYID].ToString();
                        }
                        yield return InstitutionUnit;
                    }
                }

            }
            yield break;
        }

        /// <summary>
        /// Maps one yielded object to an export record. It tries the base processor first, and
        /// returns null for types this class does not handle.
        /// </summary>
        public override ExportRecord Convert(object record)
        {
            ExportRecord baseResult = base.Convert(record);
            if (baseResult != null)
            {
                return baseResult;
            }
            // Compares exact runtime types, so subclasses of these value objects are not matched.
            if (record.GetType().Equals(typeof(InstitutionTypeVO)))
            {
                InstitutionTypeVO instTypeItem = record as InstitutionTypeVO;
                // Only the first occurrence of a type key is exported. Later ones fall through to
                // return null, because the key is added to InstitutionTypes below.
                if (InstitutionTypes.ContainsKey(instTypeItem.TypeKey) == false)
                {
                    // Resolves the group Id by matching the mapped group against TypeGroups.
                    instTypeItem.GroupId = TypeGroups.FirstOrDefault(x => x.Key == TypeDO.mapTypeGroupEnum(instTypeItem.Group)).Id;
                    ExportRecord<InstitutionTypeVO> result = new ExportRecord<InstitutionTypeVO>
                    {
                        ProcessFileId = this.LocalFileId,
                        DalnetixId = instTypeItem.Id,
                        ExternalId = instTypeItem.TypeKey,
                        Object = instTypeItem,
                        Status = RecordStatus.Insert,
                        BeType = 23
                    };
                    result.SerializeData();
                    // Registering the key here also makes later InstitutionTypes lookups in
                    // ProcessUpdatedInstitutions find the new type.
                    InstitutionTypes.Add(instTypeItem.TypeKey, instTypeItem);
                    return result;
                }
            }
            else if (record.GetType().Equals(typeof(InstitutionUnitSpecializationTypeVO)))
            {
                InstitutionUnitSpecializationTypeVO instTypeItem = record as InstitutionUnitSpecializationTypeVO;
                // Unlike institution types, specialisation types are not deduplicated here and are
                // always exported as inserts.
                instTypeItem.GroupId = TypeGroups.FirstOrDefault(x => x.Key == TypeDO.mapTypeGroupEnum(instTypeItem.Group)).Id;
                ExportRecord<InstitutionUnitSpecializationTypeVO> result = new ExportRecord<InstitutionUnitSpecializationTypeVO>()
                {
                    ProcessFileId = this.LocalFileId,
                    DalnetixId = instTypeItem.Id,
                    ExternalId = instTypeItem.TypeKey,
                    Object = instTypeItem,
                    Status = RecordStatus.Insert,
                    BeType = 23
                };
                result.SerializeData();
                return result;
            }
            else if (record.GetType().Equals(typeof(InstitutionVO)))
            {
                InstitutionVO inst = (InstitutionVO)record;
                ExportRecord<InstitutionVO> result = new ExportRecord<InstitutionVO>();
                result.ProcessFileId = this.LocalFileId;
                result.DalnetixId = inst.Id;
                result.ExternalId = inst.IdNo1;
                result.Object = inst;
                // Objects built with an existing Guid are exported as updates, and new ones as
                // inserts.
                if (inst.IsNew) result.Status = RecordStatus.Insert; else result.Status = RecordStatus.Update;
                result.BeType = 12;
                result.SerializeData();
                return result;
            }
            else if (record.GetType().Equals(typeof(InstitutionUnitVO)))
            {
                InstitutionUnitVO inst = (InstitutionUnitVO)record;
                ExportRecord<InstitutionUnitVO> result = new ExportRecord<InstitutionUnitVO>();
                result.ProcessFileId = this.LocalFileId;
                result.DalnetixId = inst.Id;
                result.ExternalId = inst.IdNo1;
                result.Object = inst;
                if (inst.IsNew) result.Status = RecordStatus.Insert; else result.Status = RecordStatus.Update;
                // Institution units share the institution mapping except for their BeType value.
                result.BeType = 14;
                result.SerializeData();
                return result;
            }
            // Reached for any other type and for institution types already known.
            return null;
        }

    }
}
