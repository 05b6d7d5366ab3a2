/*
 * Writes the manufacturer records of one ProcessFile into T5040_MANUFACTURER. A descriptor list
 * maps each column to a source name and a SQL type, and maps ORIGIN_5040 to the constant 'C'.
 * BuildCommand turns the list into an insert and then an update against the catalog returned by
 * GetConnectionSync. The two commands run separately and their results are added.
 */
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;
using Welvolor.Dalnetix.Common;
using Welvolor.Dalnetix.AdminTool.VO;
using Serilog;
using Microsoft.Data.SqlClient;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
    public class ManufacturerExporter : BaseDataExporter
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ManufacturerExporter>();

        public override int Export(ProcessFile file)
        {
            // The connection settings are read only for InitialCatalog, which names the database
            // passed to both BuildCommand calls.
            SqlConnectionStringBuilder sb = GetConnectionSync();

            var k = new List<FieldDescriptor>();
            k.Add(new FieldDescriptor("ID_5040", "Id", "UNIQUEIDENTIFIER", null)); 
            k.Add(new FieldDescriptor("NAME_5040", "Name", "nvarchar(250)", null)); 
            k.Add(new FieldDescriptor("IDNO1_5040", "Idno1", "nvarchar(100)", null)); 
            k.Add(new FieldDescriptor("ADDDATE_5040", "CreatedDate", "datetime", null)); 
            k.Add(new FieldDescriptor("ADDUSER_5040", "CreatedUser", "nvarchar(50)", null)); 
            k.Add(new FieldDescriptor("CHANGEDATE_5040", "ChangedDate", "datetime", null)); 
            k.Add(new FieldDescriptor("CHANGEUSER_5040", "ChangedUser", "nvarchar(50)", null)); 
            k.Add(new FieldDescriptor("FLAG_5040", "Flag", "char(1)", null)); 
            // ORIGIN_5040 has no source name or type and takes the quoted literal 'C' as its
            // value.
            k.Add(new FieldDescriptor("ORIGIN_5040", null, null, "'C'")); 

            // IDNO1_5040 is passed as the last argument, and 5040 is the number that matches the
            // table prefix.
            string query = BuildCommand(k, QueryType.Insert, "T5040_MANUFACTURER", sb.InitialCatalog, file.Id, 5040, "IDNO1_5040");
            Log.Debug(query);
            // The insert runs on its own before the update text is built, and its result is kept
            // in c.
            int c = SqlHelper.ExecuteNonQuery(query);

            // The update reuses the same descriptor list, so it touches the same columns as the
            // insert.
            query = BuildCommand(k, QueryType.Update, "T5040_MANUFACTURER", sb.InitialCatalog, file.Id, 5040, "IDNO1_5040");
            Log.Debug(query);
            // The total adds both results. For example, if the insert call reports 3 and the
            // update call reports 2, Export returns 5.
            return c + SqlHelper.ExecuteNonQuery(query); 
        }
    }
}
