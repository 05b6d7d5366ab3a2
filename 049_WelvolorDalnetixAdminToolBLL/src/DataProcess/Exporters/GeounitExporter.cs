/*
 * Exports geo units and then the geo unit tree from one file's export records. Units go in through
 * a fixed INSERT…SELECT format string. Tree rows go in through insert and update commands that the
 * base BuildCommand builds from column descriptors. Each command is logged at Debug level before
 * it runs, and the result adds up the rows affected by all three.
 */
using TelsaVio.Data.Sql;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
    class GeounitExporter : BaseDataExporter
    {
        private static readonly ILogger Log = global::Serilog.Log.ForContext<GeounitExporter>();

        /// <summary>
        /// {0} is the database holding the export records and {1} is the file id. The type key is
        /// matched by left join, so an unknown Type leaves ID_0111 NULL. A missing SortNo becomes
        /// 0. Ids already in T0110 are skipped. Records are not filtered by status, so an Update
        /// record only adds a unit that is still absent.
        /// </summary>
        private const string sql_0110 = @"INSERT INTO [dbo].[T0110_GEOUNIT]
                       ([ID_0110]
                       ,[ID_0111_GEOUNITTYPE]
                       ,[NAME_0110]
                       ,[IDNO1_0110]
                       ,[IDNO2_0110]
                       ,[IDNO3_0110]
                       ,[SORDER_0110]
                       ,[ADDDATE_0110]
                       ,[ADDUSER_0110]
                       ,[CHANGEDATE_0110]
                       ,[CHANGEUSER_0110]
                       ,[FLAG_0110]
                       ,[ORIGIN_0110])
            select
            DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'),
            ID_0111,
            DATA_9302.value('(*/GeoUnitName)[1]', 'nvarchar(250)'),
            DATA_9302.value('(*/IdNo1)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/IdNo2)[1]', 'nvarchar(20)'),
            DATA_9302.value('(*/IdNo3)[1]', 'nvarchar(20)'),
            ISNULL(DATA_9302.value('(*/SortNo)[1]', 'int'),0),
            DATA_9302.value('(*/CreatedDate)[1]', 'datetime'),
            DATA_9302.value('(*/CreatedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/ChangedDate)[1]', 'datetime'),
            DATA_9302.value('(*/ChangedUser)[1]', 'nvarchar(50)'),
            DATA_9302.value('(*/Flag)[1]', 'char(1)'),
            'C'
            from {0}.dbo.T9302_EXPORTRECORD
            left join dbo.T0111_GEOUNITTYPE t on t.KEY_0111 = DATA_9302.value('(*/Type)[1]', 'nvarchar(50)')
            WHERE ID_0002_BETYPE = 110 AND ID_9301_FILE = {1}
            and not exists(select 1 from T0110_GEOUNIT where ID_0110 = DATA_9302.value('(*/Id)[1]', 'uniqueidentifier'))";

        public override int Export(VO.DataProcess.ProcessFile file)
        {
            var sync = GetConnectionSync();

            // The operands of + run left to right. Units are therefore inserted before the tree
            // rows that carry their Root, Child and Parent ids.
            return ExportGeoUnits(file.Id, sync.InitialCatalog) + ExportGeoUnitTrees(file.Id, sync.InitialCatalog);
        }

        private int ExportGeoUnits(int fileId, string syncDb)
        {
            var insertCommand = string.Format(sql_0110, syncDb, fileId);

            Log.Debug(insertCommand);

            // The unit insert gets a 3600-second timeout, while the tree commands get 300.
            return SqlHelper.ExecuteNonQuery(insertCommand, null, System.Data.CommandType.Text, 3600);
        }

        private int ExportGeoUnitTrees(int fileId, string syncDb)
        {
            List<FieldDescriptor> fdList = new List<FieldDescriptor>();
            fdList.Add(new FieldDescriptor("ID_0112", "Id","uniqueidentifier"));
            fdList.Add(new FieldDescriptor("ID_0110_ROOT", "Root/Id", "uniqueidentifier"));
            fdList.Add(new FieldDescriptor("ID_0110_CHILD", "Child/Id", "uniqueidentifier"));
            fdList.Add(new FieldDescriptor("ID_0110_PARENT", "Parent/Id", "uniqueidentifier"));
            fdList.Add(new FieldDescriptor("ADDDATE_0112", "CreatedDate", "datetime"));
            fdList.Add(new FieldDescriptor("ADDUSER_0112", "CreatedUser", "nvarchar(50)"));
            fdList.Add(new FieldDescriptor("CHANGEDATE_0112", "ChangedDate", "datetime"));
            fdList.Add(new FieldDescriptor("CHANGEUSER_0112", "ChangedUser", "nvarchar(50)"));
            fdList.Add(new FieldDescriptor("FLAG_0112", "Flag", "char(1)"));
            // ORIGIN has no XML path or type and is filled with the literal 'C'.
            fdList.Add(new FieldDescriptor("ORIGIN_0112", null,null,"'C'"));

            string insertCommand = BuildCommand(fdList, QueryType.Insert, "T0112_GEOUNITTREE", syncDb, fileId, 112);

            Log.Debug(insertCommand);

            int res = SqlHelper.ExecuteNonQuery(insertCommand, null, System.Data.CommandType.Text, 300);

            string updateCommand = BuildCommand(fdList, QueryType.Update, "T0112_GEOUNITTREE", syncDb, fileId, 112);


            Log.Debug(updateCommand);

            // The result is the insert count plus the update count: for example, 5 new tree rows
            // and 2 changed ones give 7.
            res += SqlHelper.ExecuteNonQuery(updateCommand, null, System.Data.CommandType.Text, 300);

            return res;
        }
    }
}
