/*
 * Loads IMS pack rows for a process file into T5005_IMS_PACK in two passes, an insert and then an
 * update, both built by the base class BuildCommand from one field list. The list maps each table
 * column to a path in the exported data and a SQL type. Each command is logged at debug level
 * before it runs, and the two affected-row counts are summed as the result.
 */
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
    public class ImsPackExporter: BaseDataExporter
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<ImsPackExporter>();
        
        public override int Export(ProcessFile file)
        {
            // Only the database name of the sync connection is used, and it is passed to
            // BuildCommand.
            var dbName = this.GetConnectionSync().InitialCatalog;
            
            var fields = new List<FieldDescriptor>();
            fields.Add(new FieldDescriptor("ID_5005", "Id", "uniqueidentifier", null));
            fields.Add(new FieldDescriptor("ID_0023_ATC4", "Atc4/Id", "uniqueidentifier", null));
            fields.Add(new FieldDescriptor("ID_0023_ATC5", "Atc5/Id", "uniqueidentifier", null));
            fields.Add(new FieldDescriptor("ID_0023_IMS_PRODUCT", "ImsProduct/Id", "uniqueidentifier", null));
            fields.Add(new FieldDescriptor("ID_0602_MOLECULE", "Molecule/Id", "uniqueidentifier", null));
            fields.Add(new FieldDescriptor("ID_5040_MANUFACTURER", "Manufacturer/Id", "uniqueidentifier", null));
            fields.Add(new FieldDescriptor("SUKL_5005", "Sukl", "nvarchar(20)", null));
            fields.Add(new FieldDescriptor("PACK_5005", "Pack", "nvarchar(100)", null));
            fields.Add(new FieldDescriptor("ADDDATE_5005", "CreatedDate", "datetime", null));
            fields.Add(new FieldDescriptor("ADDUSER_5005", "CreatedUser", "nvarchar(50)", null));
            fields.Add(new FieldDescriptor("CHANGEDATE_5005", "ChangedDate", "datetime", null));
            fields.Add(new FieldDescriptor("CHANGEUSER_5005", "ChangedUser", "nvarchar(50)", null));
            fields.Add(new FieldDescriptor("FLAG_5005", "Flag", "char(1)", null));
            // ORIGIN has no source path; it takes the SQL literal 'C', quotes included.
            fields.Add(new FieldDescriptor("ORIGIN_5005", null, null, "'C'"));

            var sqlCommand = BuildCommand(fields, BaseDataExporter.QueryType.Insert, "T5005_IMS_PACK", dbName,
                                          file.Id, 5005, null);
            Log.Debug(sqlCommand);
            int result = SqlHelper.ExecuteNonQuery(sqlCommand);

            // The update pass reuses the same fields and arguments and differs only in the query
            // type.
            sqlCommand = BuildCommand(fields, BaseDataExporter.QueryType.Update, "T5005_IMS_PACK", dbName,
                                          file.Id, 5005, null);
            Log.Debug(sqlCommand);

            return result + SqlHelper.ExecuteNonQuery(sqlCommand);
        }
    }
}
