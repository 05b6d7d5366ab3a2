/*
 * Writes the molecule records of one ProcessFile into T0602_MOLECULE. A descriptor list maps each
 * column to a source name and a SQL type, and maps ORIGIN_0602 to the constant 'C'. BuildCommand
 * turns the list into an insert and then an update against the catalog returned by
 * GetConnectionSync. The two commands run separately, each is logged first, and their results are
 * summed.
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
    public class MoleculeExporter : BaseDataExporter
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<MoleculeExporter>();

        public override int Export(ProcessFile file)
        {
            // Only InitialCatalog is used from these settings, to name the target database.
            SqlConnectionStringBuilder sb = GetConnectionSync();

            var k = new List<FieldDescriptor>();
            k.Add(new FieldDescriptor("ID_0602", "Id", "UNIQUEIDENTIFIER", null)); 
            // INN_0602 is a separate column from NAME_0602 and has its own source name.
            k.Add(new FieldDescriptor("INN_0602", "InternationalNonproprietaryName", "nvarchar(200)", null)); 
            k.Add(new FieldDescriptor("NAME_0602", "Name", "nvarchar(250)", null)); 
            k.Add(new FieldDescriptor("IDNO1_0602", "Idno1", "nvarchar(50)", null)); 
            k.Add(new FieldDescriptor("ADDDATE_0602", "CreatedDate", "datetime", null)); 
            k.Add(new FieldDescriptor("ADDUSER_0602", "CreatedUser", "nvarchar(50)", null)); 
            k.Add(new FieldDescriptor("CHANGEDATE_0602", "ChangedDate", "datetime", null)); 
            k.Add(new FieldDescriptor("CHANGEUSER_0602", "ChangedUser", "nvarchar(50)", null)); 
            k.Add(new FieldDescriptor("FLAG_0602", "Flag", "char(1)", null)); 
            // ORIGIN_0602 takes the literal 'C' instead of a source value.
            k.Add(new FieldDescriptor("ORIGIN_0602", null, null, "'C'")); 

            // IDNO1_0602 is passed as the last argument, and 602 matches the table prefix.
            string query = BuildCommand(k, QueryType.Insert, "T0602_MOLECULE", sb.InitialCatalog, file.Id, 602, "IDNO1_0602");
            Log.Debug(query);
            // The insert result is held in c so that it can be added to the update result.
            var c = SqlHelper.ExecuteNonQuery(query);

            query = BuildCommand(k, QueryType.Update, "T0602_MOLECULE", sb.InitialCatalog, file.Id, 602, "IDNO1_0602");
            Log.Debug(query);
            // The result is the sum of both calls. For example, 4 from the insert and 0 from the
            // update gives 4.
            return c + SqlHelper.ExecuteNonQuery(query);
        }
    }
}
