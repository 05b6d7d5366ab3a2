/*
 * Writes the data of one ProcessFile into seven master-data tables, with one private method per
 * table, all inside a single NHibernate transaction scope. Each table method builds a list of
 * FieldDescriptor entries. An entry maps a target column to a source name and a SQL type, or to a
 * constant. The method passes the list to BuildCommand twice, once with QueryType.Insert and once
 * with QueryType.Update, for a table in the catalog named by GetConnectionSync. Export calls the
 * methods in a fixed order that writes addresses before institutions, institutions before their
 * units, and persons before workplaces, and adds up the numbers they return.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;
using Welvolor.Dalnetix.Common;
using Welvolor.Dalnetix.AdminTool.VO;
using Serilog;
using Dalnetix.Core.Dao.Hibernate;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
    public partial class DalrolinSCExporter : BaseDataExporter
    {
        /// <summary>
        /// The logger is tagged with this class, so the Error entry in Export can be traced to this
        /// exporter.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<DalrolinSCExporter>();

        /// <summary>
        /// Returns the sum of the seven steps' ExecuteNonQuery results. Any exception is logged
        /// here and passed on to the caller.
        /// </summary>
        public override int Export(ProcessFile file)
        {
            try
            {
                // The scope wraps all seven steps. Complete is reached only when every one of them
                // returns without throwing.
                using (NHibernateTransactionScope scope = new NHibernateTransactionScope())
                {
                    int c = 0;

                    // C# evaluates + from left to right, so the steps run in the written order.
                    // This order matters because later tables carry ID columns that point at rows
                    // written earlier: institutions point at addresses, units at institutions, and
                    // workplaces at persons, institutions, units, addresses and specializations.
                    // For example, if the steps return 0, 5, 10, 3, 2, 7 and 4, c becomes 31.
                    c = ExportBeitype(file)
                            + ExportSpecialization(file)
                            + ExportAddresses(file)
                            + ExportInstitutions(file)
                            + ExportInstUnits(file)
                            + ExportPersons(file)
                            + ExportWorkplacess(file);


                    // Complete is called only after the last step and just before the total is
                    // returned. A step that throws jumps to the catch block instead, so the scope
                    // is left without Complete.
                    scope.Complete();
                    return c;
                } 
            }
            catch (Exception ex)
            {
                // The exception is logged with its method tag and then rethrown with a bare throw,
                // which keeps the original stack trace for the caller.
                Log.Error(ex, "DalrolinSCExporter:Export");
                throw;
            }
        }

        /// <summary>
        /// Both the insert and the update text are joined into one batch and sent in a single call,
        /// so the returned number covers both statements.
        /// </summary>
        private int ExportSpecialization(ProcessFile file)
        {
            var sb = GetConnectionSync();

            var k = new List<FieldDescriptor>();
            k.Add(new FieldDescriptor("ID_1001", "Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("NAME_1001", "SpecializationName", "nvarchar(250)", null));
            k.Add(new FieldDescriptor("KEY_1001", "Key", "nvarchar(20)", null));
            k.Add(new FieldDescriptor("IDNO1_1001", "IdNo1", "nvarchar(20)", null));
            k.Add(new FieldDescriptor("IDNO2_1001", "IdNo2", "nvarchar(20)", null));
            k.Add(new FieldDescriptor("IDNO3_1001", "IdNo3", "nvarchar(20)", null));
            k.Add(new FieldDescriptor("SORDER_1001", "SortOrder", "int", null));
            k.Add(new FieldDescriptor("ADDDATE_1001", "CreatedDate", "datetime", null));
            k.Add(new FieldDescriptor("ADDUSER_1001", "CreatedUser", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("CHANGEDATE_1001", "ChangedDate", "datetime", null));
            k.Add(new FieldDescriptor("CHANGEUSER_1001", "ChangedUser", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("FLAG_1001", "Flag", "char(1)", null));
            // ORIGIN_1001 has no source name or type. The quoted SQL literal 'C' is passed as a
            // constant in place of a source value.
            k.Add(new FieldDescriptor("ORIGIN_1001", null, null, "'C'"));

            // Both BuildCommand calls get the same list, table, catalog, file Id and the number
            // 1001, which matches the table prefix. Only QueryType differs. KEY_1001 is passed as
            // the last argument, where the address, institution, unit and workplace steps pass
            // null.
            string query = BuildCommand(k, QueryType.Insert, "T1001_SPECIALIZATION", sb.InitialCatalog, file.Id, 1001, "KEY_1001");
            query += BuildCommand(k, QueryType.Update, "T1001_SPECIALIZATION", sb.InitialCatalog, file.Id, 1001, "KEY_1001");

            Log.Debug(query);
            // The batch is given a timeout argument of 3600, as in the unit, person and workplace
            // steps.
            return SqlHelper.ExecuteNonQuery(query, timeout: 3600);
        }
 
        /// <summary>
        /// Unlike the other steps in this class, the address insert and update run as two separate
        /// commands, each logged before it runs.
        /// </summary>
        private int ExportAddresses(ProcessFile file)
        {
            var sb = GetConnectionSync();

            var k = new List<FieldDescriptor>();
            k.Add(new FieldDescriptor("ID_0011", "Id", "UNIQUEIDENTIFIER", null));
            // Columns that link to other records, such as the type and geo unit, take
            // slash-separated source names like Type/Id.
            k.Add(new FieldDescriptor("ID_0023_ADDRESSTYPE", "Type/Id", "UNIQUEIDENTIFIER", null));
            k.Add(new FieldDescriptor("PRINTNAME_0011", "PrintName", "nvarchar(500)", null));
            k.Add(new FieldDescriptor("SORTNAME_0011", "SortName", "nvarchar(500)", null));
            k.Add(new FieldDescriptor("IDNO1_0011", "IdNo1", "nvarchar(20)", null));
            k.Add(new FieldDescriptor("ADDLINE1_0011", "AddressLine1", "nvarchar(200)", null));
            k.Add(new FieldDescriptor("ADDLINE2_0011", "AddressLine2", "nvarchar(200)", null));
            k.Add(new FieldDescriptor("ADDLINE3_0011", "AddressLine3", "nvarchar(200)", null));
            k.Add(new FieldDescriptor("CITY_0011", "City", "nvarchar(250)", null));
            k.Add(new FieldDescriptor("PARISH_0011", "Parish", "nvarchar(250)", null));
            k.Add(new FieldDescriptor("ZIP_0011", "Zip", "nvarchar(20)", null));
            k.Add(new FieldDescriptor("PHONEWORK1_0011", "PhoneWork1", "nvarchar(100)", null));
            k.Add(new FieldDescriptor("PHONEWORK2_0011", "PhoneWork2", "nvarchar(100)", null));
            k.Add(new FieldDescriptor("PHONEWORK3_0011", "PhoneWork3", "nvarchar(100)", null));
            k.Add(new FieldDescriptor("PHONECELL_0011", "PhoneCell", "nvarchar(100)", null));
            k.Add(new FieldDescriptor("PHONEHOME_0011", "PhoneHome", "nvarchar(100)", null));
            k.Add(new FieldDescriptor("EMAILWORK_0011", "EmailWork", "nvarchar(200)", null));
            k.Add(new FieldDescriptor("HOUSE_NO_0011", "HouseNo", "nvarchar(20)", null));
            k.Add(new FieldDescriptor("ID_0110_GEOUNIT", "GeoUnit/Id", "UNIQUEIDENTIFIER", null));
            k.Add(new FieldDescriptor("ADDDATE_0011", "CreatedDate", "datetime", null));
            k.Add(new FieldDescriptor("ADDUSER_0011", "CreatedUser", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("CHANGEDATE_0011", "ChangedDate", "datetime", null));
            k.Add(new FieldDescriptor("CHANGEUSER_0011", "ChangedUser", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("FLAG_0011", "Flag", "char(1)", null));
            k.Add(new FieldDescriptor("ORIGIN_0011", null, null, "'C'"));

            // The last argument is null, so no key column name is passed for addresses.
            string query = BuildCommand(k, QueryType.Insert, "T0011_ADDRESS", sb.InitialCatalog, file.Id, 11,null);
            Log.Debug(query);
            // The result of this insert call is discarded.
            SqlHelper.ExecuteNonQuery(query); //insert

            // The update is built from the same descriptor list, so both statements map the same
            // columns.
            query = BuildCommand(k, QueryType.Update, "T0011_ADDRESS", sb.InitialCatalog, file.Id, 11, null);
            Log.Debug(query);
            // Export's total receives only the update call's result from this step.
            return SqlHelper.ExecuteNonQuery(query); //update
        }

        /// <summary>
        /// Institutions use one combined insert-plus-update batch. This step has no Log.Debug call
        /// and no explicit timeout argument, so it uses whatever default SqlHelper applies.
        /// </summary>
        private int ExportInstitutions(ProcessFile file)
        {
            var sb = GetConnectionSync();

            var k = new List<FieldDescriptor>();
            k.Add(new FieldDescriptor("ID_0012", "Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ID_0023_INSTTYPE", "Type/Id", "uniqueidentifier", null));
            // ID_0011_ADDRESS links each institution to an address, which is why ExportAddresses
            // runs before this step.
            k.Add(new FieldDescriptor("ID_0011_ADDRESS", "Address/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("PRINTNAME_0012", "PrintName", "nvarchar(500)", null));
            k.Add(new FieldDescriptor("SORTNAME_0012", "SortName", "nvarchar(500)", null));
            k.Add(new FieldDescriptor("NAME_0012", "CompanyName", "nvarchar(500)", null));
            k.Add(new FieldDescriptor("IDNO1_0012", "IdNo1", "nvarchar(100)", null)); 
            k.Add(new FieldDescriptor("IDNO2_0012", "IdNo2", "nvarchar(20)", null));
            k.Add(new FieldDescriptor("IDNO3_0012", "IdNo3", "nvarchar(20)", null));
            k.Add(new FieldDescriptor("VDL_0012", "VDL", "int", null));
            k.Add(new FieldDescriptor("ID_0023_INST_SPEC", "SpecializationType/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ICO_0012", "Ico", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("DIC_0012", "Dic", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("IBAN_0012", "IBAN", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("ADDDATE_0012", "CreatedDate", "datetime", null));
            k.Add(new FieldDescriptor("ADDUSER_0012", "CreatedUser", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("CHANGEDATE_0012", "ChangedDate", "datetime", null));
            k.Add(new FieldDescriptor("CHANGEUSER_0012", "ChangedUser", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("FLAG_0012", "Flag", "char(1)", null));
            k.Add(new FieldDescriptor("ORIGIN_0012", null, null, "'C'"));


            // The second statement is appended to the first, so both reach the database in the
            // single call below.
            string query = BuildCommand(k, QueryType.Insert, "T0012_INSTITUTION", sb.InitialCatalog, file.Id, 12, null);
            query += BuildCommand(k, QueryType.Update , "T0012_INSTITUTION", sb.InitialCatalog, file.Id, 12, null); ;

            return SqlHelper.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Institution units also run as one combined batch with the 3600 timeout argument.
        /// </summary>
        private int ExportInstUnits(ProcessFile file)
        {
            var sb = GetConnectionSync();

            var k = new List<FieldDescriptor>();
            k.Add(new FieldDescriptor("ID_0014", "Id", "uniqueidentifier", null));
            // ID_0012_INSTITUTION and ID_0011_ADDRESS refer to rows that the two preceding steps
            // write.
            k.Add(new FieldDescriptor("ID_0012_INSTITUTION", "Institution/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ID_0023_UNITTYPE", "Type/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("NAME_0014", "InstUnitName", "nvarchar(250)", null));
            k.Add(new FieldDescriptor("IDNO1_0014", "IdNo1", "nvarchar(20)", null));
            k.Add(new FieldDescriptor("IDNO2_0014", "IdNo2", "nvarchar(20)", null));
            k.Add(new FieldDescriptor("IDNO3_0014", "IdNo3", "nvarchar(20)", null));
            k.Add(new FieldDescriptor("ID_0011_ADDRESS", "Address/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ID_0023_INST_SPEC", "SpecializationType/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ADDDATE_0014", "CreatedDate", "datetime", null));
            k.Add(new FieldDescriptor("ADDUSER_0014", "CreatedUser", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("CHANGEDATE_0014", "ChangedDate", "datetime", null));
            k.Add(new FieldDescriptor("CHANGEUSER_0014", "ChangedUser", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("FLAG_0014", "Flag", "char(1)", null));
            k.Add(new FieldDescriptor("ORIGIN_0014", null, null, "'C'"));


            // Both statements pass the number 14, which matches the T0014 table prefix, and null
            // as the last argument.
            string query = BuildCommand(k, QueryType.Insert, "T0014_INSTUNIT", sb.InitialCatalog, file.Id, 14, null);
            query += BuildCommand(k, QueryType.Update, "T0014_INSTUNIT", sb.InitialCatalog, file.Id, 14, null);



            Log.Debug(query);
            return SqlHelper.ExecuteNonQuery(query, timeout: 3600);
        }

        /// <summary>
        /// Persons run after units and before workplaces. The T0010 rows are the targets of
        /// ID_0010_PERSON in the workplace step.
        /// </summary>
        private int ExportPersons(ProcessFile file)
        {
            var sb = GetConnectionSync();

            var k = new List<FieldDescriptor>();
            k.Add(new FieldDescriptor("ID_0010", "Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("TITLE1_0010", "TitleBefore", "nvarchar(100)", null));
            k.Add(new FieldDescriptor("TITLE2_0010", "TitleAfter", "nvarchar(100)", null));
            k.Add(new FieldDescriptor("FNAME_0010", "FirstName", "nvarchar(75)", null));
            k.Add(new FieldDescriptor("MNAME_0010", "MiddleName", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("LNAME_0010", "LastName", "nvarchar(75)", null));
            k.Add(new FieldDescriptor("ID_0023_PERSONTYPE", "Type/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("SORTNAME_0010", "SortName", "nvarchar(250)", null));
            k.Add(new FieldDescriptor("PRINTNAME_0010", "PrintName", "nvarchar(250)", null));
            k.Add(new FieldDescriptor("IDNO1_0010", "IdNo1", "nvarchar(100)", null));
            k.Add(new FieldDescriptor("IDNO2_0010", "IdNo2", "nvarchar(20)", null));
            k.Add(new FieldDescriptor("IDNO3_0010", "IdNo3", "nvarchar(20)", null));
            // These two validity columns carry the suffix _0001 rather than _0010, and they map to
            // ValidFrom and ValidTo.
            k.Add(new FieldDescriptor("VALIDFROM_0001", "ValidFrom", "datetime", null));
            k.Add(new FieldDescriptor("VALIDTO_0001", "ValidTo", "datetime", null));
            k.Add(new FieldDescriptor("BIRTHDATE_0010", "BirthDate", "datetime", null));
            k.Add(new FieldDescriptor("RC_0010", "BirthNumber", "nvarchar(10)", null));
            k.Add(new FieldDescriptor("ICO_0010", "Ico", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("ADDDATE_0010", "CreatedDate", "datetime", null));
            k.Add(new FieldDescriptor("ADDUSER_0010", "CreatedUser", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("CHANGEDATE_0010", "ChangedDate", "datetime", null));
            k.Add(new FieldDescriptor("CHANGEUSER_0010", "ChangedUser", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("FLAG_0010", "Flag", "char(1)", null));
            k.Add(new FieldDescriptor("ORIGIN_0010", null, null, "'C'"));

            // IDNO1_0010 is passed as the last argument, in the same way that the specialization
            // step passes KEY_1001.
            string query = BuildCommand(k, QueryType.Insert, "T0010_PERSON", sb.InitialCatalog, file.Id, 10, "IDNO1_0010");
            query += BuildCommand(k, QueryType.Update, "T0010_PERSON", sb.InitialCatalog, file.Id, 10, "IDNO1_0010");

            Log.Debug(query);
            return SqlHelper.ExecuteNonQuery(query, timeout: 3600);
        }

        /// <summary>
        /// Workplaces run last because their columns reference persons, institutions, units,
        /// addresses and specializations that the earlier steps write.
        /// </summary>
        private int ExportWorkplacess(ProcessFile file)
        {
            var sb = GetConnectionSync();

            var k = new List<FieldDescriptor>();
            k.Add(new FieldDescriptor("ID_0017", "Id", "uniqueidentifier", null));
            // Each workplace row can link one person, one institution, one unit and one address,
            // plus up to three specializations and five positions.
            k.Add(new FieldDescriptor("ID_0010_PERSON", "Person/Id", "uniqueidentifier", null)); 
            k.Add(new FieldDescriptor("ID_0015_POSITION", "Position/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ID_0012_INSTITUTION", "Institution/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ID_0014_INSTUNIT", "InstitutionUnit/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ID_0011_ADDRESS", "Address /Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("PRIMARY_0017", "Primary", "int", null));
            k.Add(new FieldDescriptor("IDNO01_0017", "IdNo1", "nvarchar(100)", null)); 
            k.Add(new FieldDescriptor("IDNO02_0017", "IdNo2", "nvarchar(20)", null)); 
            k.Add(new FieldDescriptor("IDNO03_0017", "IdNo3", "nvarchar(20)", null)); 
            k.Add(new FieldDescriptor("SORDER_0017", "SortOrder", "int", null));
            k.Add(new FieldDescriptor("ID_1001_SPEC1", "Specialization1/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ID_1001_SPEC2", "Specialization2/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ID_1001_SPEC3", "Specialization3/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ID_0015_POSITION2", "Position2/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ID_0015_POSITION3", "Position3/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ID_0015_POSITION4", "Position4/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ID_0015_POSITION5", "Position5/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ID_0023_WORKING_STATUS", "WorkingStatus/Id", "uniqueidentifier", null));
            k.Add(new FieldDescriptor("ADDDATE_0017", "CreatedDate", "datetime", null));
            k.Add(new FieldDescriptor("ADDUSER_0017", "CreatedUser", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("CHANGEDATE_0017", "ChangedDate", "datetime", null));
            k.Add(new FieldDescriptor("CHANGEUSER_0017", "ChangedUser", "nvarchar(50)", null));
            k.Add(new FieldDescriptor("FLAG_0017", "Flag", "char(1)", null));
            k.Add(new FieldDescriptor("ORIGIN_0017", null, null, "'C'"));

            // The same list and the number 17 feed both statements, and null is passed as the last
            // argument.
            string query = BuildCommand(k, QueryType.Insert, "T0017_WORKPLACE", sb.InitialCatalog, file.Id, 17, null);
            query += BuildCommand(k, QueryType.Update, "T0017_WORKPLACE", sb.InitialCatalog, file.Id, 17, null);

            Log.Debug(query);

            // The combined batch result is the last term in Export's sum.
            return SqlHelper.ExecuteNonQuery(query, timeout: 3600);
        }

    }
}
