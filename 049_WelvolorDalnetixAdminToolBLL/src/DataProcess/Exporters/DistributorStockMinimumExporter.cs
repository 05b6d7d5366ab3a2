/*
 * Exports distributor stock minimum rows from one file's export records into
 * T5031_WHOLESALERSTOCKMIN. The column mappings go to the base BuildCommand twice, once for an
 * insert and once for an update. The two statements are joined into one batch, which is logged and
 * then executed as a single command, so the returned count covers rows touched by both statements.
 */
using TelsaVio.Data.Sql;
using Serilog;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
    public class DistributorStockMinimumExporter : BaseDataExporter
    {
        private static readonly ILogger Log = global::Serilog.Log.ForContext<DistributorStockMinimumExporter>();

        public override int Export(VO.DataProcess.ProcessFile file)
        {
            return ExportStockMinimum(file);
        }

        private int ExportStockMinimum(VO.DataProcess.ProcessFile file)
        {
            var sync = GetConnectionSync();

            // Each entry maps a table column to an XML element and a SQL type. FLAG and ORIGIN
            // have neither, and instead get the literal values 'A' and 'C'.
            List<FieldDescriptor> fdList = new()
            {
                new FieldDescriptor("ID_5031", "Id","uniqueidentifier"),
                new FieldDescriptor("ID_0600_PRODUCT", "ProductId","uniqueidentifier"),
                new FieldDescriptor("ID_5010_DISTRIBUTOR", "DistributorId","uniqueidentifier"),
                new FieldDescriptor("MIN_5031", "Min","int"),
                new FieldDescriptor("ALERTLEVEL_5031", "AlertLevel","int"),
                new FieldDescriptor("VALIDFROM_5031", "ValidFrom","datetime"),
                new FieldDescriptor("VALIDTO_5031", "ValidTo","datetime"),
                new FieldDescriptor("MINTOUNLOCK_5031", "MinToNunlock","int"),
                new FieldDescriptor("ADDDATE_5031", "AddDate","datetime"),
                new FieldDescriptor("ADDUSER_5031", "AddUser","nvarchar(50)"),
                new FieldDescriptor("CHANGEDATE_5031", "AddDate","datetime"),
                new FieldDescriptor("CHANGEUSER_5031", "AddUser","nvarchar(50)"),
                new FieldDescriptor("FLAG_5031", null,null, "'A'"),
                new FieldDescriptor("ORIGIN_5031", null,null, "'C'"),
            };

            string unlockingCommand = BuildCommand(fdList, QueryType.Insert, "T5031_WHOLESALERSTOCKMIN", sync.InitialCatalog, file.Id, 5031);

            // The newlines around the comment keep it on its own line, so the update statement
            // after it is not commented out.
            unlockingCommand += "\n--UPDATE\n";

            unlockingCommand += BuildCommand(fdList, QueryType.Update, "T5031_WHOLESALERSTOCKMIN", sync.InitialCatalog, file.Id, 5031);

            Log.Information(unlockingCommand);

            return SqlHelper.ExecuteNonQuery(unlockingCommand, null, System.Data.CommandType.Text, 300);

        }
    }
}
