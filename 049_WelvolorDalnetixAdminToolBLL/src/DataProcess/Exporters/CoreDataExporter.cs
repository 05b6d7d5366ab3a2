/*
 * Moves the staged records of one import file from T9302_EXPORTRECORD into the live dbo tables,
 * reading each field out of the XML column DATA_9302 with XQuery value() calls. Export first runs
 * the base exporter and a GeounitExporter. It then runs eight SQL batches in a fixed order:
 * positions, specializations, addresses, institutions, institution units, persons, DF values with
 * history, and workplaces. Each batch picks rows by ID_0002_BETYPE and by ID_9301_FILE equal to
 * the file's Id, and most also filter by STATUS_9302 'Insert' or 'Update'. Later batches test for
 * rows that earlier ones write, so the call order carries the dependencies; results are summed and
 * a base-class sync statement runs last.
 */
using TelsaVio.Data.Sql;
using Serilog;
using System;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
    /// <summary>
    /// Adds its own batches on top of the work done by BaseDataExporter. GetConnectionSync, SyncSql
    /// and the base Export it relies on all come from that base class.
    /// </summary>
    public class CoreDataExporter : BaseDataExporter
	{
        /// <summary>
        /// Static Serilog logger tagged with this class as source context. Export writes every SQL
        /// batch to it at debug level just before running it. With debug enabled for this context,
        /// the log shows each statement exactly as executed, with the catalog name and file id
        /// already spliced in.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext< CoreDataExporter >();

        /// <summary>
        /// Builds every batch as a string first, then executes them in order and returns the summed
        /// counts. In each string, only the part after "+ connString.InitialCatalog +" is
        /// interpolated ($@). The leading verbatim part is plain text, so braces placed there would
        /// reach SQL unchanged. The file's Id enters each WHERE as literal text through
        /// {file.Id.ToString()}, not as a command parameter.
        /// </summary>
        public override int Export(VO.DataProcess.ProcessFile file)
		{
			// InitialCatalog from this connection names the database holding T9302_EXPORTRECORD,
			// and it is concatenated into every FROM and JOIN as a three-part name. The target
			// tables stay unqualified, so they resolve in whatever database the executing command
			// is connected to.
			var connString = GetConnectionSync();

			var sql1 = @"INSERT INTO [dbo].[T0015_POSITION]
           ([ID_0015]
           ,[NAME_0015]
           ,[KEY_0015]
           ,[SORDER_0015]
           ,[ADDDATE_0015]
           ,[ADDUSER_0015]
           ,[CHANGEDATE_0015]
           ,[CHANGEUSER_0015]
           ,[FLAG_0015]
           ,[ORIGIN_0015])
            select
            DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/PositionName)[1]', 'nvarchar(250)'),
            DATA_9302.value('(*/Key)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/SortOrder)[1]', 'int'),
            DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
            DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
            DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/Flag)[1]', 'char(1)'),
            'C'
            from " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD
            WHERE ID_0002_BETYPE = 15 AND ID_9301_FILE = {file.Id.ToString()}
            and not exists(select 1 from T0015_POSITION where ID_0015 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'))";

			// Specializations (ID_0002_BETYPE = 1001) follow the same pattern as positions, with
			// three extra IdNo columns. There is again no status filter and no update of existing
			// rows, so running the same file a second time adds nothing new here.
			var sql2 = @"INSERT INTO [dbo].[T1001_SPECIALIZATION]
           ([ID_1001]
           ,[NAME_1001]
           ,[KEY_1001]
           ,[IDNO1_1001]
           ,[IDNO2_1001]
           ,[IDNO3_1001]
           ,[SORDER_1001]
           ,[ADDDATE_1001]
           ,[ADDUSER_1001]
           ,[CHANGEDATE_1001]
           ,[CHANGEUSER_1001]
           ,[FLAG_1001]
           ,[ORIGIN_1001])
            select
            DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/SpecializationName)[1]', 'nvarchar(250)'),
            DATA_9302.value('(*/Key)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/IdNo1)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/IdNo2)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/IdNo3)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/SortOrder)[1]', 'int'),
            DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
            DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
            DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/Flag)[1]', 'char(1)'),
            'C'
            from " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD
            WHERE ID_0002_BETYPE = 1001 AND ID_9301_FILE = {file.Id.ToString()}
            and not exists(select 1 from T1001_SPECIALIZATION where ID_1001 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'))";


			// Address batch for ID_0002_BETYPE = 11. The T0001_BE insert comes first in the batch,
			// so each new address gets its entity row (ID_0002 fixed at 11) before the
			// T0011_ADDRESS row. The address insert skips ids already in T0011_ADDRESS and also
			// any record whose IdNo1 already appears in vw_T0011_ADDRESS. HOUSE_NO, street and
			// LOCATION are written as NULL.
			var sql3 = @"
            INSERT INTO [dbo].[T0001_BE]
               ([ID_0001]
               ,[ID_0002]
               ,[FLAG_0001]
               ,[ADDUSER_0001]
               ,[ADDDATE_0001]
               ,[CHANGEUSER_0001]
               ,[CHANGEDATE_0001]
               ,[ORIGIN_0001])
            select
            DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
            11,
            DATA_9302.value('(*/Flag)[1]', 'char(1)'),
            DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
            DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
            'C'
            FROM " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD
                LEFT JOIN T0001_BE i ON i.ID_0001 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier')
            WHERE ID_0002_BETYPE = 11
                AND ID_9301_FILE = {file.Id.ToString()}
                AND STATUS_9302 = 'Insert'
                AND i.ID_0001 IS NULL
                and not exists(select 1 from T0001_BE where ID_0001 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'))

            INSERT INTO [dbo].[T0011_ADDRESS]
           ([ID_0011]
           ,[ID_0023_ADDRESSTYPE]
           ,[PRINTNAME_0011]
           ,[SORTNAME_0011]
           ,[IDNO1_0011]
           ,[IDNO2_0011]
           ,[IDNO3_0011]
           ,[ADDDATE_0011]
           ,[ADDUSER_0011]
           ,[CHANGEDATE_0011]
           ,[CHANGEUSER_0011]
           ,[FLAG_0011]
           ,[ORIGIN_0011]
           ,[ADDLINE1_0011]
           ,[ADDLINE2_0011]
           ,[ADDLINE3_0011]
           ,[CITY_0011]
           ,[PARISH_0011]
           ,[ZIP_0011]
           ,[PHONEWORK1_0011]
           ,[PHONEWORK2_0011]
           ,[PHONEWORK3_0011]
           ,[PHONEHOME_0011]
           ,[PHONECELL_0011]
           ,[FAXWORK_0011]
           ,[EMAILWORK_0011]
           ,[EMAILHOME_0011]
           ,[ID_0110_GEOUNIT]
           ,[HOUSE_NO_0011]
           ,[ID_0115_STREET]
           ,[ACTIVE_0011]
           ,[LOCATION_0011])
            select
            DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/Type/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/PrintName)[1]', 'nvarchar(500)'),
            DATA_9302.value('(*/SortName)[1]', 'nvarchar(500)'),
            DATA_9302.value('(*/IdNo1)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/IdNo2)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/IdNo3)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
            DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
            DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/Flag)[1]', 'char(1)'),
            'C',
            DATA_9302.value('(*/AddressLine1)[1]', 'nvarchar(200)'),
            DATA_9302.value('(*/AddressLine2)[1]', 'nvarchar(200)'),
            DATA_9302.value('(*/AddressLine3)[1]', 'nvarchar(200)'),
            DATA_9302.value('(*/City)[1]', 'nvarchar(250)'),
            DATA_9302.value('(*/Parish)[1]', 'nvarchar(250)'),
            DATA_9302.value('(*/Zip)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/PhoneWork1)[1]', 'nvarchar(100)'),
            DATA_9302.value('(*/PhoneWork2)[1]', 'nvarchar(100)'),
            DATA_9302.value('(*/PhoneWork3)[1]', 'nvarchar(100)'),
            DATA_9302.value('(*/PhoneHome)[1]', 'nvarchar(100)'),
            DATA_9302.value('(*/PhoneCell)[1]', 'nvarchar(100)'),
            DATA_9302.value('(*/FaxWork)[1]', 'nvarchar(100)'),
            DATA_9302.value('(*/EmailWork)[1]', 'nvarchar(200)'),
            DATA_9302.value('(*/EmailHome)[1]', 'nvarchar(200)'),
            DATA_9302.value('(*/GeoUnit/Id)[1]', 'uniqueidentifier'),
            null,
            null,
            DATA_9302.value('(*/Active)[1]', 'bit'),
            null

            from " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD
            WHERE ID_0002_BETYPE = 11
                AND ID_9301_FILE = {file.Id.ToString()}
                AND STATUS_9302 = 'Insert'
                and not exists(select 1 from T0011_ADDRESS where ID_0011 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'))
                and not exists(select 1 from vw_T0011_ADDRESS where IDNO1_0011 = DATA_9302.value('(*/IdNo1)[1]', 'nvarchar(20)'))
            ";

            // Address updates do not match on the staged Id. They join T0011_ADDRESS.IDNO1_0011 to
            // EXTERNALID_9302, forcing the SQL_Latin1_General_CP1_CI_AS collation so the match
            // ignores case. Every address with that IdNo1 is overwritten. IDNO1, IDNO2 and the add
            // date and user are left alone. An element missing from the XML writes NULL over the
            // stored value.
            sql3 += @"
            UPDATE [dbo].[T0011_ADDRESS]
               SET
                  [ID_0023_ADDRESSTYPE] = DATA_9302.value('(*/Type/Id)[1]', 'uniqueidentifier'),
                  [PRINTNAME_0011] = DATA_9302.value('(*/PrintName)[1]', 'nvarchar(500)'),
                  [SORTNAME_0011] = DATA_9302.value('(*/SortName)[1]', 'nvarchar(500)'),
                  [CHANGEDATE_0011] = DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
                  [CHANGEUSER_0011] = DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
                  [FLAG_0011] = DATA_9302.value('(*/Flag)[1]', 'char(1)'),
                  [ADDLINE1_0011] = DATA_9302.value('(*/AddressLine1)[1]', 'nvarchar(200)'),
                  [ADDLINE2_0011] = DATA_9302.value('(*/AddressLine2)[1]', 'nvarchar(200)'),
                  [ADDLINE3_0011] = DATA_9302.value('(*/AddressLine3)[1]', 'nvarchar(200)'),
                  [IDNO3_0011] = DATA_9302.value('(*/IdNo3)[1]', 'nvarchar(20)'),
                  [CITY_0011] = DATA_9302.value('(*/City)[1]', 'nvarchar(250)'),
                  [PARISH_0011] = DATA_9302.value('(*/Parish)[1]', 'nvarchar(250)'),
                  [ZIP_0011] = DATA_9302.value('(*/Zip)[1]', 'nvarchar(20)'),
                  [PHONEWORK1_0011] = DATA_9302.value('(*/PhoneWork1)[1]', 'nvarchar(100)'),
                  [PHONEWORK2_0011] = DATA_9302.value('(*/PhoneWork2)[1]', 'nvarchar(100)'),
                  [PHONEWORK3_0011] = DATA_9302.value('(*/PhoneWork3)[1]', 'nvarchar(100)'),
                  [PHONEHOME_0011] = DATA_9302.value('(*/PhoneHome)[1]', 'nvarchar(100)'),
                  [PHONECELL_0011] = DATA_9302.value('(*/PhoneCell)[1]', 'nvarchar(100)'),
                  [FAXWORK_0011] = DATA_9302.value('(*/FaxWork)[1]', 'nvarchar(100)'),
                  [EMAILWORK_0011] = DATA_9302.value('(*/EmailWork)[1]', 'nvarchar(200)'),
                  [EMAILHOME_0011] = DATA_9302.value('(*/EmailHome)[1]', 'nvarchar(200)'),
                  [ID_0110_GEOUNIT] = DATA_9302.value('(*/GeoUnit/Id)[1]', 'uniqueidentifier'),
                  [ACTIVE_0011] = DATA_9302.value('(*/Active)[1]', 'bit')
            from
                  [T0011_ADDRESS]
                  INNER JOIN " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD  ON
                    [T0011_ADDRESS].IDNO1_0011 = EXTERNALID_9302 collate SQL_Latin1_General_CP1_CI_AS
                    AND ID_0002_BETYPE = 11
                    AND ID_9301_FILE = {file.Id.ToString()}
                    AND STATUS_9302 = 'Update'
            ";

            // Institution batch for ID_0002_BETYPE = 12, with the T0001_BE row (ID_0002 = 12)
            // inserted first. Besides the id test, the T0012 insert needs an IdNo1 not yet used
            // (compared as EXTERNALID_9302), and both Type/Id and SpecializationType/Id present in
            // T0023_BEITYPE. A NULL id never satisfies "ID_0023 = …", so a record lacking
            // SpecializationType is not inserted. VDL passes through XPath number() before the int
            // cast, and ID_0605_PHARMCHAIN is always NULL.
            var sql4 = @"
                INSERT INTO [dbo].[T0001_BE]
                           ([ID_0001]
                           ,[ID_0002]
                           ,[FLAG_0001]
                           ,[ADDUSER_0001]
                           ,[ADDDATE_0001]
                           ,[CHANGEUSER_0001]
                           ,[CHANGEDATE_0001]
                           ,[ORIGIN_0001])
                select
                DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
                12,
                DATA_9302.value('(*/Flag)[1]', 'char(1)'),
                DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
                DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
                DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
                DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
                'C'
                FROM " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD
                WHERE ID_0002_BETYPE = 12
                    AND ID_9301_FILE = {file.Id.ToString()}
                    AND STATUS_9302 = 'Insert'
                    and not exists(select 1 from T0001_BE where ID_0001 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'))

                INSERT INTO [dbo].[T0012_INSTITUTION]
                           ([ID_0012]
                           ,[ID_0023_INSTTYPE]
                           ,[NAME_0012]
                           ,[COMPTYPE_0012]
                           ,[SORTNAME_0012]
                           ,[PRINTNAME_0012]
                           ,[IDNO1_0012]
                           ,[IDNO2_0012]
                           ,[IDNO3_0012]
                           ,[ADDDATE_0012]
                           ,[ADDUSER_0012]
                           ,[CHANGEDATE_0012]
                           ,[CHANGEUSER_0012]
                           ,[FLAG_0012]
                           ,[ORIGIN_0012]
                           ,[ID_0011_ADDRESS]
                           ,[VDL_0012]
                           ,[ID_0605_PHARMCHAIN]
                           ,[ICO_0012]
                           ,[DIC_0012]
                           ,[IBAN_0012]
                           ,[ID_0023_INST_SPEC])
                select
                DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
                DATA_9302.value('(*/Type/Id)[1]', 'uniqueidentifier'),
                DATA_9302.value('(*/CompanyName)[1]', 'nvarchar(500)'),
                DATA_9302.value('(*/CompanyType)[1]', 'nvarchar(20)'),
                DATA_9302.value('(*/SortName)[1]', 'nvarchar(750)'),
                DATA_9302.value('(*/PrintName)[1]', 'nvarchar(750)'),
                DATA_9302.value('(*/IdNo1)[1]', 'nvarchar(20)'),
                DATA_9302.value('(*/IdNo2)[1]', 'nvarchar(20)'),
                DATA_9302.value('(*/IdNo3)[1]', 'nvarchar(20)'),
                DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
                DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
                DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
                DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
                DATA_9302.value('(*/Flag)[1]', 'char(1)'),
                'C',
                DATA_9302.value('(*/Address/Id)[1]', 'uniqueidentifier'),
                DATA_9302.query('(*/VDL)[1]').value('number(.)', 'int'),
                null,
                DATA_9302.value('(*/Ico)[1]', 'nvarchar(50)'),
                DATA_9302.value('(*/Dic)[1]', 'nvarchar(50)'),
                DATA_9302.value('(*/IBAN)[1]', 'nvarchar(50)'),
                DATA_9302.value('(*/SpecializationType/Id)[1]', 'uniqueidentifier')

                FROM " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD
                    WHERE ID_0002_BETYPE = 12
                    AND ID_9301_FILE = {file.Id.ToString()}
                    AND STATUS_9302 = 'Insert'
                    and not exists(select 1 from T0012_INSTITUTION where ID_0012 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'))
                    and not exists(select 1 from T0012_INSTITUTION where IDNO1_0012 = EXTERNALID_9302 collate SQL_Latin1_General_CP1_CI_AS)
                    and exists(select 1 from T0023_BEITYPE where ID_0023 = DATA_9302.value('(*/SpecializationType/Id)[1]', 'uniqueidentifier'))
                    and exists(select 1 from T0023_BEITYPE where ID_0023 = DATA_9302.value('(*/Type/Id)[1]', 'uniqueidentifier'))
";

            // Institution updates join on IDNO1_0012 = EXTERNALID_9302 with the case-insensitive
            // collation and require only Type/Id to exist in T0023_BEITYPE. SpecializationType is
            // written without a lookup. Names, company type, IdNo2/3, change stamp, flag, VDL,
            // Ico, Dic and IBAN are overwritten. IDNO1, ID_0011_ADDRESS and the add date and user
            // stay as stored.
            sql4 += @"
            UPDATE [dbo].[T0012_INSTITUTION]
               SET
                  [ID_0023_INSTTYPE] = DATA_9302.value('(*/Type/Id)[1]', 'uniqueidentifier'),
                  [NAME_0012] = DATA_9302.value('(*/CompanyName)[1]', 'nvarchar(500)'),
                  [COMPTYPE_0012] = DATA_9302.value('(*/CompanyType)[1]', 'nvarchar(20)'),
                  [SORTNAME_0012] = DATA_9302.value('(*/SortName)[1]', 'nvarchar(750)'),
                  [PRINTNAME_0012] = DATA_9302.value('(*/PrintName)[1]', 'nvarchar(750)'),
                  [IDNO2_0012] = DATA_9302.value('(*/IdNo2)[1]', 'nvarchar(20)'),
                  [IDNO3_0012] = DATA_9302.value('(*/IdNo3)[1]', 'nvarchar(20)'),
                  [CHANGEDATE_0012] = DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
                  [CHANGEUSER_0012] = DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
                  [FLAG_0012] = DATA_9302.value('(*/Flag)[1]', 'char(1)'),
                  [VDL_0012] = DATA_9302.query('(*/VDL)[1]').value('number(.)', 'int'),
                  [ICO_0012] = DATA_9302.value('(*/Ico)[1]', 'nvarchar(50)'),
                  [DIC_0012] = DATA_9302.value('(*/Dic)[1]', 'nvarchar(50)'),
                  [IBAN_0012] = DATA_9302.value('(*/IBAN)[1]', 'nvarchar(50)'),
                  [ID_0023_INST_SPEC] = DATA_9302.value('(*/SpecializationType/Id)[1]', 'uniqueidentifier')
            FROM T0012_INSTITUTION
            JOIN " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD ON
                    [T0012_INSTITUTION].IDNO1_0012 = EXTERNALID_9302 collate SQL_Latin1_General_CP1_CI_AS
                    AND ID_0002_BETYPE = 12
                    AND ID_9301_FILE = {file.Id.ToString()}
                    AND STATUS_9302 = 'Update'
                    AND exists(select 1 from T0023_BEITYPE where ID_0023 = DATA_9302.value('(*/Type/Id)[1]', 'uniqueidentifier'))
            ";

            // Institution-unit batch for ID_0002_BETYPE = 14, with the T0001_BE row (ID_0002 = 14)
            // inserted first. Besides the id and IdNo1 tests, a unit is inserted only when its
            // Institution/Id already exists in T0012_INSTITUTION. That is why this batch runs
            // after the institution batch; an institution inserted earlier in the same run passes
            // the test.
            var sql5 = @"
            INSERT INTO [dbo].[T0001_BE]
               ([ID_0001]
               ,[ID_0002]
               ,[FLAG_0001]
               ,[ADDUSER_0001]
               ,[ADDDATE_0001]
               ,[CHANGEUSER_0001]
               ,[CHANGEDATE_0001]
               ,[ORIGIN_0001])
            select
            DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
            14,
            DATA_9302.value('(*/Flag)[1]', 'char(1)'),
            DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
            DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
            'C'
            FROM " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD
            WHERE ID_0002_BETYPE = 14
                AND ID_9301_FILE = {file.Id.ToString()}
                AND STATUS_9302 = 'Insert'
                and not exists(select 1 from T0001_BE where ID_0001 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'))

            INSERT INTO [dbo].[T0014_INSTUNIT]
                       ([ID_0014]
                       ,[ID_0012_INSTITUTION]
                       ,[ID_0023_UNITTYPE]
                       ,[NAME_0014]
                       ,[IDNO1_0014]
                       ,[IDNO2_0014]
                       ,[IDNO3_0014]
                       ,[ADDDATE_0014]
                       ,[ADDUSER_0014]
                       ,[CHANGEDATE_0014]
                       ,[CHANGEUSER_0014]
                       ,[FLAG_0014]
                       ,[ORIGIN_0014]
                       ,[ID_0011_ADDRESS]
                       ,[ID_0023_INST_SPEC])
            select
            DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/Institution/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/Type/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/InstUnitName)[1]', 'nvarchar(250)'),
            DATA_9302.value('(*/IdNo1)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/IdNo2)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/IdNo3)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
            DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
            DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/Flag)[1]', 'char(1)'),
            'C',
            DATA_9302.value('(*/Address/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/SpecializationType/Id)[1]', 'uniqueidentifier')
            from " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD
                    WHERE ID_0002_BETYPE = 14
                    AND ID_9301_FILE = {file.Id.ToString()}
                    AND STATUS_9302 = 'Insert'
                    and not exists(select 1 from T0014_INSTUNIT where ID_0014 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'))
                    and not exists(select 1 from T0014_INSTUNIT where IDNO1_0014 = EXTERNALID_9302 collate SQL_Latin1_General_CP1_CI_AS)
                    and exists(select 1 from T0012_INSTITUTION where ID_0012 = DATA_9302.value('(*/Institution/Id)[1]', 'uniqueidentifier'))
            ";

            // Unit updates join on IDNO1_0014 = EXTERNALID_9302 with the case-insensitive
            // collation and make no existence checks. A unit's institution and address are never
            // changed here. Only type, name, IdNo2/3, change stamp, flag and specialization are
            // written.
            sql5 += @"
            UPDATE [dbo].[T0014_INSTUNIT]
               SET
                  [ID_0023_UNITTYPE] = DATA_9302.value('(*/Type/Id)[1]', 'uniqueidentifier'),
                  [NAME_0014] = DATA_9302.value('(*/InstUnitName)[1]', 'nvarchar(250)'),
                  [IDNO2_0014] = DATA_9302.value('(*/IdNo2)[1]', 'nvarchar(20)'),
                  [IDNO3_0014] = DATA_9302.value('(*/IdNo3)[1]', 'nvarchar(20)'),
                  [CHANGEDATE_0014] = DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
                  [CHANGEUSER_0014] = DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
                  [FLAG_0014] = DATA_9302.value('(*/Flag)[1]', 'char(1)'),
                  [ID_0023_INST_SPEC] = DATA_9302.value('(*/SpecializationType/Id)[1]', 'uniqueidentifier')
           FROM T0014_INSTUNIT
           JOIN " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD ON
                    [T0014_INSTUNIT].IDNO1_0014 = EXTERNALID_9302 collate SQL_Latin1_General_CP1_CI_AS
                    AND ID_0002_BETYPE = 14
                    AND ID_9301_FILE = {file.Id.ToString()}
                    AND STATUS_9302 = 'Update'

            ";

            // Person batch for ID_0002_BETYPE = 10, with the T0001_BE row (ID_0002 = 10) inserted
            // first. A person is inserted only when neither its Id nor its IdNo1 (compared as
            // EXTERNALID_9302) is already in T0010_PERSON. Gender maps 'Male' to 'M' and any other
            // value to 'F'. DATA, PDAGREEDATE, VALIDFROM and VALIDTO are written as NULL; the
            // commented XPath beside each of those columns is not evaluated.
            var sql6 = @"

            INSERT INTO [dbo].[T0001_BE]
                       ([ID_0001]
                       ,[ID_0002]
                       ,[FLAG_0001]
                       ,[ADDUSER_0001]
                       ,[ADDDATE_0001]
                       ,[CHANGEUSER_0001]
                       ,[CHANGEDATE_0001]
                       ,[ORIGIN_0001])
            select
            DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
            10,
            DATA_9302.value('(*/Flag)[1]', 'char(1)'),
            DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
            DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
            'C'
            FROM " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD
            WHERE ID_0002_BETYPE = 10
                AND ID_9301_FILE = {file.Id.ToString()}
                AND STATUS_9302 = 'Insert'
                and not exists(select 1 from T0001_BE where ID_0001 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'))

            INSERT INTO [dbo].[T0010_PERSON]
                       ([ID_0010]
                       ,[TITLE1_0010]
                       ,[TITLE2_0010]
                       ,[FNAME_0010]
                       ,[MNAME_0010]
                       ,[LNAME_0010]
                       ,[ID_0023_PERSONTYPE]
                       ,[SORTNAME_0010]
                       ,[PRINTNAME_0010]
                       ,[IDNO1_0010]
                       ,[IDNO2_0010]
                       ,[IDNO3_0010]
                       ,[DATA_0010]
                       ,[PDAGREE_0010]
                       ,[PDAGREEDATE_0010]
                       ,[ADDDATE_0010]
                       ,[ADDUSER_0010]
                       ,[CHANGEDATE_0010]
                       ,[CHANGEUSER_0010]
                       ,[FLAG_0010]
                       ,[ORIGIN_0010]
                       ,[GENDER_0010]
                       ,[VALIDFROM_0001]
                       ,[VALIDTO_0001]
                       ,[BIRTHDATE_0010]
                       ,[RC_0010]
                       ,[ICO_0010])
            select
            DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/TitleBefore)[1]', 'nvarchar(30)'),
            DATA_9302.value('(*/TitleAfter)[1]', 'nvarchar(30)'),
            DATA_9302.value('(*/FirstName)[1]', 'nvarchar(75)'),
            DATA_9302.value('(*/MiddleName)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/LastName)[1]', 'nvarchar(75)'),
            DATA_9302.value('(*/Type/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/SortName)[1]', 'nvarchar(250)'),
            DATA_9302.value('(*/PrintName)[1]', 'nvarchar(250)'),
            DATA_9302.value('(*/IdNo1)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/IdNo2)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/IdNo3)[1]', 'nvarchar(20)'),
            null,--DATA_9302.value('(*/Data)[1]', 'ntext'),
            DATA_9302.value('(*/PDAgree)[1]', 'bit'),
            null,--DATA_9302.value('(*/PDAgreeDate)[1]', 'datetime'),
            DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
            DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
            DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/Flag)[1]', 'char(1)'),
            'C',
            CASE WHEN DATA_9302.value('(*/Gender)[1]', 'nvarchar(10)') = 'Male' THEN 'M' ELSE 'F' END,
            null,--DATA_9302.value('(*/ValidFrom)[1]', 'datetime'),
            null,--DATA_9302.value('(*/ValidTo)[1]', 'datetime'),
            DATA_9302.value('(*/BirthDate)[1]', 'datetime'),
            DATA_9302.value('(*/BirthNumber)[1]', 'nvarchar(10)'),
            DATA_9302.value('(*/Ico)[1]', 'nvarchar(50)')
            from
	            " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD
                WHERE ID_0002_BETYPE = 10
                    AND ID_9301_FILE = {file.Id.ToString()}
                    AND STATUS_9302 = 'Insert'
                    and not exists(select 1 from T0010_PERSON where ID_0010 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'))
                    and not exists(select 1 from T0010_PERSON where IDNO1_0010 = EXTERNALID_9302 collate SQL_Latin1_General_CP1_CI_AS)";

            // Person updates join on IDNO1_0010 = EXTERNALID_9302 with the case-insensitive
            // collation. They overwrite titles, names, type, sort and print names, IdNo2/3,
            // PDAgree, gender, birth date, birth number and Ico, using the same 'Male' to 'M',
            // otherwise 'F', rule. IDNO1 and the add date and user are kept.
            sql6 += @"
            UPDATE [dbo].[T0010_PERSON]
               SET
                   [TITLE1_0010] = DATA_9302.value('(*/TitleBefore)[1]', 'nvarchar(30)'),
                   [TITLE2_0010] = DATA_9302.value('(*/TitleAfter)[1]', 'nvarchar(30)'),
                   [FNAME_0010] = DATA_9302.value('(*/FirstName)[1]', 'nvarchar(75)'),
                   [MNAME_0010] = DATA_9302.value('(*/MiddleName)[1]', 'nvarchar(50)'),
                   [LNAME_0010] = DATA_9302.value('(*/LastName)[1]', 'nvarchar(75)'),
                   [ID_0023_PERSONTYPE] = DATA_9302.value('(*/Type/Id)[1]', 'uniqueidentifier'),
                   [SORTNAME_0010] = DATA_9302.value('(*/SortName)[1]', 'nvarchar(250)'),
                   [PRINTNAME_0010] = DATA_9302.value('(*/PrintName)[1]', 'nvarchar(250)'),
                   [IDNO2_0010] = DATA_9302.value('(*/IdNo2)[1]', 'nvarchar(20)'),
                   [IDNO3_0010] = DATA_9302.value('(*/IdNo3)[1]', 'nvarchar(20)'),
                   [PDAGREE_0010] = DATA_9302.value('(*/PDAgree)[1]', 'bit'),
                   [CHANGEDATE_0010] = DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
                   [CHANGEUSER_0010] = DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
                   [FLAG_0010] = DATA_9302.value('(*/Flag)[1]', 'char(1)'),
                   [GENDER_0010] = CASE WHEN DATA_9302.value('(*/Gender)[1]', 'nvarchar(10)') = 'Male' THEN 'M' ELSE 'F' END,
                   [BIRTHDATE_0010] = DATA_9302.value('(*/BirthDate)[1]', 'datetime'),
                   [RC_0010] = DATA_9302.value('(*/BirthNumber)[1]', 'nvarchar(10)'),
                   [ICO_0010] = DATA_9302.value('(*/Ico)[1]', 'nvarchar(50)')
             FROM
                 [T0010_PERSON]
                  INNER JOIN " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD  ON
                    [T0010_PERSON].IDNO1_0010 = EXTERNALID_9302 collate SQL_Latin1_General_CP1_CI_AS
                    AND ID_0002_BETYPE = 10
                    AND ID_9301_FILE = {file.Id.ToString()}
                    AND STATUS_9302 = 'Update'
            ";

			// DF-value batch for ID_0002_BETYPE = 64. All matching records, whatever their status,
			// are first copied into the session temp table #dfv. Only records whose OwnerId is a
			// T0001_BE row with ID_0002 of 10 or 12 are kept; those are the values the person and
			// institution batches write, so this batch must run after them. ValidFrom becomes NULL
			// when its text equals '0001-01-01T00:00:00' and is otherwise cast to datetime.
			var sql7 = @"
                select
                DATA_9302.value('(*/Id)[1]', 'uniqueidentifier') as Id,
                DATA_9302.value('(*/OwnerId)[1]', 'uniqueidentifier') as OwnerId,
                DATA_9302.value('(*/ItemId)[1]', 'uniqueidentifier') as ItemId,
                DATA_9302.value('(*/Value)[1]', 'nvarchar(4000)') as Value,
                DATA_9302.value('(*/CreatedDate)[1]', 'datetime') as CreateDate,
                DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)') as CreateUser,
                DATA_9302.value('(*/ChangedDate)[1]', 'datetime') as ChangeDate,
                DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)') as ChangeUser,
                DATA_9302.value('(*/Flag)[1]', 'char(1)') as Flag,
				case when DATA_9302.value('(*/ValidFrom)[1]', 'nvarchar(50)') != '0001-01-01T00:00:00'
					then DATA_9302.value('(*/ValidFrom)[1]', 'datetime') end as ValidFrom,
                DATA_9302.value('(*/User/Id)[1]', 'uniqueidentifier') as UserId,
                STATUS_9302
                into #dfv
                from
	                " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD
                WHERE ID_0002_BETYPE = 64
                    AND ID_9301_FILE = {file.Id.ToString()}
                    and exists(Select 1 from T0001_BE WHERE ID_0002 in (10,12) and ID_0001 = DATA_9302.value('(*/OwnerId)[1]', 'uniqueidentifier'))

                INSERT INTO [dbo].[T0064_DFVALUE]
                       ([ID_0064]
                       ,[ID_0001_OWNER]
                       ,[ID_0061_DFITEM]
                       ,[VALUE_0064]
                       ,[ADDDATE_0064]
                       ,[ADDUSER_0064]
                       ,[CHANGEDATE_0064]
                       ,[CHANGEUSER_0064]
                       ,[FLAG_0064]
                       ,[ORIGIN_0064]
                       ,[ID_0090_USER])
                select Id, OwnerId, ItemId, Value, CreateDate, CreateUser, ChangeDate, ChangeUser, Flag, 'C', UserId
                    from #dfv
                    where STATUS_9302 = 'Insert'
                        and not exists(select 1 from T0064_DFVALUE where ID_0064 = Id)

                UPDATE T0064_DFVALUE
                   SET VALUE_0064 = dfv.Value,
                       FLAG_0064 = dfv.Flag,
                       CHANGEDATE_0064 = dfv.ChangeDate,
                       CHANGEUSER_0064 = dfv.ChangeUser
                FROM #dfv dfv
				where T0064_DFVALUE.ID_0064 = isnull((select ID_0064 from T0064_DFVALUE v where v.ID_0064 = dfv.Id),
                    (select top 1 v.ID_0064
                        from T0064_DFVALUE v
                        where v.ID_0001_OWNER = dfv.OwnerId
                            and v.ID_0061_DFITEM = dfv.ItemId
                            and v.ID_0090_USER = dfv.UserId))

                INSERT [dbo].[T0065_DFVALUEHISTORY]
                    ([ID_0001_OWNER]
                    ,[ID_0061_DFITEM]
                    ,[VALUE_0064]
                    ,[CHANGEUSER_0064]
                    ,[CHANGEDATE_0064]
                    ,[FLAG_0064]
                    ,[ADDDATE_0065]
                    ,[ADDUSER_0065]
                    ,[CHANGEDATE_0065]
                    ,[CHANGEUSER_0065]
                    ,[FLAG_0065]
                    ,[ORIGIN_0065]
                    ,[ID_0090_USER])
                 select OwnerId, ItemId, Value, ChangeUser, isnull(ValidFrom, ChangeDate), Flag,
                    CreateDate, CreateUser, ChangeDate, ChangeUser, 'A', 'C', UserId
                    from #dfv
                ";

			// Workplace updates (ID_0002_BETYPE = 17, 'Update') are staged in temp table #TMP1,
			// keyed by the record's ID_0001_BE column rather than the XML Id or an external id.
			// These statements become the front of sql8, so they run before the workplace inserts
			// in the same batch. An 'Update' record therefore cannot reach a workplace that those
			// later inserts create.
			var updateSql = @"select
				  ID_0001_BE as ID_0017,
                  [ID_0015_POSITION] = DATA_9302.value('(*/Position/Id)[1]', 'uniqueidentifier'),
                  [ID_0012_INSTITUTION] = DATA_9302.value('(*/Institution/Id)[1]', 'uniqueidentifier'),
                  [ID_0014_INSTUNIT] = DATA_9302.value('(*/InstitutionUnit/Id)[1]', 'uniqueidentifier'),
                  [PRIMARY_0017] = DATA_9302.value('(*/Primary)[1]', 'int'),
                  [IDNO02_0017] = DATA_9302.value('(*/IdNo2)[1]', 'nvarchar(20)'),
                  [IDNO03_0017] = DATA_9302.value('(*/IdNo3)[1]', 'nvarchar(20)'),
                  [SORDER_0017] = DATA_9302.value('(*/SortOrder)[1]', 'int'),
                  [CHANGEDATE_0017] = DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
                  [CHANGEUSER_0017] = DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
                  [FLAG_0017] = DATA_9302.value('(*/Flag)[1]', 'char(1)'),
                  [ID_1001_SPEC1] = DATA_9302.value('(*/Specialization1/Id)[1]', 'uniqueidentifier'),
                  [ID_1001_SPEC2] = DATA_9302.value('(*/Specialization2/Id)[1]', 'uniqueidentifier'),
                  [ID_1001_SPEC3] = DATA_9302.value('(*/Specialization3/Id)[1]', 'uniqueidentifier'),
                  [ID_0015_POSITION2] = DATA_9302.value('(*/Position2/Id)[1]', 'uniqueidentifier'),
                  [ID_0015_POSITION3] = DATA_9302.value('(*/Position3/Id)[1]', 'uniqueidentifier'),
                  [ID_0015_POSITION4] = DATA_9302.value('(*/Position4/Id)[1]', 'uniqueidentifier'),
                  [ID_0015_POSITION5] = DATA_9302.value('(*/Position5/Id)[1]', 'uniqueidentifier'),
                  [ID_0023_WORKING_STATUS] = DATA_9302.value('(*/WorkingStatus/Id)[1]', 'uniqueidentifier')
				  into #TMP1
           from " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD
            where ID_0002_BETYPE = 17
                AND ID_9301_FILE = {file.Id.ToString()}
                AND STATUS_9302 = 'Update'
            ";

			// A staged workplace update is skipped when its institution is missing, or its unit is
			// given but missing. It is also skipped when it changes PRIMARY_0017 to a value another
			// workplace of the same person already has. For example, if the person's other
			// workplace has PRIMARY_0017 = 1 and the incoming row moves this one from 0 to 1, this
			// row is left unchanged; a row that keeps its stored value is updated. The
			// "w.ID_0017 != T.ID_0017" test keeps a workplace from blocking itself.
			updateSql += @"

			UPDATE [dbo].[T0017_WORKPLACE] SET
                  [ID_0015_POSITION] = T.[ID_0015_POSITION],
                  [ID_0012_INSTITUTION] = T.[ID_0012_INSTITUTION],
                  [ID_0014_INSTUNIT] =T.[ID_0014_INSTUNIT] ,
                  [PRIMARY_0017] =T.[PRIMARY_0017] ,
                  [IDNO02_0017] = T.[IDNO02_0017] ,
                  [IDNO03_0017] = T.[IDNO03_0017],
                  [SORDER_0017] = T.[SORDER_0017] ,
                  [CHANGEDATE_0017] = T.[CHANGEDATE_0017] ,
                  [CHANGEUSER_0017] = T.[CHANGEUSER_0017],
                  [FLAG_0017] =T.[FLAG_0017],
                  [ID_1001_SPEC1] = T.[ID_1001_SPEC1] ,
                  [ID_1001_SPEC2] =T.[ID_1001_SPEC2] ,
                  [ID_1001_SPEC3] = T.[ID_1001_SPEC3] ,
                  [ID_0015_POSITION2] =T.[ID_0015_POSITION2],
                  [ID_0015_POSITION3] =T.[ID_0015_POSITION3],
                  [ID_0015_POSITION4] =T.[ID_0015_POSITION4],
                  [ID_0015_POSITION5] = T.[ID_0015_POSITION5],
                  [ID_0023_WORKING_STATUS] = T.[ID_0023_WORKING_STATUS]
				  from #TMP1 T
				  where [dbo].[T0017_WORKPLACE].ID_0017 = T.ID_0017
				  and exists (select 1 from [dbo].[T0012_INSTITUTION] where[ID_0012]  = T.[ID_0012_INSTITUTION])
				  and (t.ID_0014_INSTUNIT is null or exists (select 1 from [dbo].[T0014_INSTUNIT] where [ID_0014]  = T.[ID_0014_INSTUNIT]))
				  and not exists (select 1 from [dbo].[T0017_WORKPLACE] w where T.PRIMARY_0017 != T0017_WORKPLACE.PRIMARY_0017 and w.ID_0017 != T.ID_0017 and w.PRIMARY_0017 = T.PRIMARY_0017 and w.ID_0010_PERSON = T0017_WORKPLACE.ID_0010_PERSON)";

			// sql8 is the workplace update above followed by the inserts: first T0001_BE with
			// ID_0002 = 17, then T0017_WORKPLACE. The cross apply reads Id, unit, institution and
			// person once per record, so the WHERE can refer to them by name. A workplace is
			// inserted only if its institution and person exist and its unit is NULL or exists.
			// Position, address and specialization ids are written as given. DATA and
			// VISITPRESSURE are NULL, and there is no PRIMARY_0017 test on insert.
			var sql8 = updateSql + @"
                INSERT INTO [dbo].[T0001_BE]
                           ([ID_0001]
                           ,[ID_0002]
                           ,[FLAG_0001]
                           ,[ADDUSER_0001]
                           ,[ADDDATE_0001]
                           ,[CHANGEUSER_0001]
                           ,[CHANGEDATE_0001]
                           ,[ORIGIN_0001])
                select
                DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
                17,
                DATA_9302.value('(*/Flag)[1]', 'char(1)'),
                DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
                DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
                DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
                DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
                'C'
                FROM " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD
                WHERE ID_0002_BETYPE = 17
                    AND ID_9301_FILE = {file.Id.ToString()}
                    AND STATUS_9302 = 'Insert'
                    and not exists(select 1 from T0001_BE where ID_0001 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'))


            INSERT INTO [dbo].[T0017_WORKPLACE]
                       ([ID_0017]
                       ,[ID_0010_PERSON]
                       ,[ID_0012_INSTITUTION]
                       ,[ID_0011_ADDRESS]
                       ,[ID_0015_POSITION]
                       ,[ID_0014_INSTUNIT]
                       ,[PRIMARY_0017]
                       ,[DATA_0017]
                       ,[IDNO01_0017]
                       ,[IDNO02_0017]
                       ,[IDNO03_0017]
                       ,[SORDER_0017]
                       ,[ADDDATE_0017]
                       ,[ADDUSER_0017]
                       ,[CHANGEDATE_0017]
                       ,[CHANGEUSER_0017]
                       ,[FLAG_0017]
                       ,[ORIGIN_0017]
                       ,[ID_1001_SPEC1]
                       ,[ID_1001_SPEC2]
                       ,[ID_1001_SPEC3]
                       ,[VISITPRESSURE_0017]
                       ,[ID_0015_POSITION2]
                       ,[ID_0015_POSITION3]
                       ,[ID_0015_POSITION4]
                       ,[ID_0015_POSITION5]
                       ,[ID_0023_WORKING_STATUS])
            select
            x.Id,
            x.PersonId,
            x.InstitutionId,
            DATA_9302.value('(*/Address/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/Position/Id)[1]', 'uniqueidentifier'),
            x.UnitId,
            DATA_9302.value('(*/Primary)[1]', 'int'),
            null,
            DATA_9302.value('(*/IdNo1)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/IdNo2)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/IdNo3)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/SortOrder)[1]', 'int'),
            DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
            DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
            DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/Flag)[1]', 'char(1)'),
            'C',
            DATA_9302.value('(*/Specialization1/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/Specialization2/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/Specialization3/Id)[1]', 'uniqueidentifier'),
            null,--visitPressure
            DATA_9302.value('(*/Position2/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/Position3/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/Position4/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/Position5/Id)[1]', 'uniqueidentifier'),
            DATA_9302.value('(*/WorkingStatus/Id)[1]', 'uniqueidentifier')
            from
	            " + connString.InitialCatalog + $@".dbo.T9302_EXPORTRECORD
				cross apply (select
					DATA_9302.value('(*/Id)[1]', 'uniqueidentifier') Id,
					DATA_9302.value('(*/InstitutionUnit/Id)[1]', 'uniqueidentifier') UnitId,
					DATA_9302.value('(*/Institution/Id)[1]', 'uniqueidentifier') InstitutionId,
					DATA_9302.value('(*/Person/Id)[1]', 'uniqueidentifier') PersonId) x
                WHERE ID_0002_BETYPE = 17
                    AND ID_9301_FILE = {file.Id.ToString()}
                    AND STATUS_9302 = 'Insert'
                    and not exists(select 1 from T0017_WORKPLACE where ID_0017 = x.Id)
                    and exists(select 1 from T0012_INSTITUTION where ID_0012 = x.InstitutionId)
                    and (x.UnitId is null or exists(select 1 from T0014_INSTUNIT where ID_0014 = x.UnitId))
                    and exists (select 1 from dbo.T0010_PERSON where ID_0010 = x.PersonId)";

            // The log text names T0023, and base.Export runs before every batch below; the
            // institution batch looks up type ids in T0023_BEITYPE.
            Log.Debug("export T0023");
            // Whatever the base exporter does for this file happens here, and its return value
            // starts the running total.
            var res = base.Export(file);

            // Geo units are exported before the address batch, whose rows store GeoUnit/Id in
            // ID_0110_GEOUNIT without a lookup.
            var geo = new GeounitExporter();

            // The total starts as the base result plus the geo exporter's result; each batch
            // result is added to it below.
            var count = res + geo.Export(file);
            // Each batch follows the same two steps: log the full SQL at debug level, then run it
            // with no parameters as CommandType.Text with the same 3600 argument, adding the
            // returned int to count.
            Log.Debug(sql1);
            // Positions and specializations come first, ahead of the workplace batch whose
            // ID_0015_POSITION* and ID_1001_SPEC* columns take their ids.
            count += SqlHelper.ExecuteNonQuery(sql1, null, System.Data.CommandType.Text, 3600);
			Log.Debug(sql2);
			count += SqlHelper.ExecuteNonQuery(sql2, null, System.Data.CommandType.Text, 3600);
			Log.Debug(sql3);
			// Addresses go in before institutions, units and workplaces, all of which carry
			// Address/Id in an ID_0011_ADDRESS column.
			count += SqlHelper.ExecuteNonQuery(sql3, null, System.Data.CommandType.Text, 3600);
			Log.Debug(sql4);
			// Institutions must exist before the unit batch (its inserts require Institution/Id in
			// T0012_INSTITUTION), the DF-value batch (owners with ID_0002 12) and the workplace
			// batch.
			count += SqlHelper.ExecuteNonQuery(sql4, null, System.Data.CommandType.Text, 3600);
			Log.Debug(sql5);
			// Units must exist before the workplace batch, which inserts a workplace with a
			// non-NULL unit only when that unit is in T0014_INSTUNIT.
			count += SqlHelper.ExecuteNonQuery(sql5, null, System.Data.CommandType.Text, 3600);
			Log.Debug(sql6);
			// Persons must exist before the DF-value batch (owners with ID_0002 10) and the
			// workplace batch (the person is required).
			count += SqlHelper.ExecuteNonQuery(sql6, null, System.Data.CommandType.Text, 3600);
			Log.Debug(sql7);
			// Within sql7, the UPDATE covers every #dfv row, including 'Insert' rows just added.
			// It targets the T0064 row with the same Id, or failing that the first row with the
			// same owner, item and user. A NULL UserId never matches with "=", so such rows can
			// update only by Id. Every #dfv row then adds a T0065 history row dated ValidFrom, or
			// ChangeDate when that is NULL. For example, ValidFrom '0001-01-01T00:00:00' becomes
			// NULL, so the history row takes ChangeDate.
			count += SqlHelper.ExecuteNonQuery(sql7, null, System.Data.CommandType.Text, 3600);
			Log.Debug(sql8);
			// The workplace batch runs last because its inserts need the institutions, units and
			// persons written by the three batches before it.
			count += SqlHelper.ExecuteNonQuery(sql8, null, System.Data.CommandType.Text, 3600);
			// SyncSql from the base class is run after all data batches, with string.Format
			// placing file.Id into it; its result is not added to count. There is no try/catch in
			// this method. A failing call throws out of Export, skips the remaining calls, and
			// nothing here undoes the batches already run.
			SqlHelper.ExecuteNonQuery(string.Format(SyncSql, file.Id), null, System.Data.CommandType.Text, 3600);

			// The returned total adds the base result, the geo result and the eight batch results;
			// the SyncSql call is not included.
			return count;
		}
    }
}
