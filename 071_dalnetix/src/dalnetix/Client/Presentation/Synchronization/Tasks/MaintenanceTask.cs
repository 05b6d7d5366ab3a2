/*
 * Runs the configured maintenance SQL scripts in order against the schema database, each on its
 * own connection, then calls the historical-data removal procedure for the data owner with
 * deletion switched on. A failure is logged and marks the task Failed, but it stops neither the
 * later scripts nor the removal. The performance auditor times the whole run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using welvolor.dalnetix.Client.Win.Base.Services;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using Serilog;

namespace dalnetix.Client.Presentation.Synchronization.Tasks;

public class MaintenanceTask : BaseTask
{
    private static readonly ILogger Log = Serilog.Log.ForContext<MaintenanceTask>();
    public override TaskType TaskType => TaskType.Maintainance;

    public override string Name => SharedStringsHelper.Text("syncSystemMaintenance");

    protected override Task Exec()
    {
        var auditId = PerfMonAuditor.StartMeasure(PerfMonAuditor.AuditActionType.ExternalTask, "MaintenanceTask");
        var syncSetting = AppSession.Instance.GetModuleSetting<welvolor.dalnetix.Core.Values.ModuleSettings.SyncModuleSetting>();
        // With an empty list the loop is skipped, progress is not updated, and only the removal
        // runs.
        for (int i = 0; i < syncSetting.MaintenanceScripts.Count; i++)
        {
            string scriptName = syncSetting.MaintenanceScripts[i].Key;
            string scriptText = syncSetting.MaintenanceScripts[i].Value;
            Log.ForContext("Script", scriptText).Debug("Executing {Script}", scriptName);
            StatusMessage = string.Format("{0}/{1}: {2}", i + 1, syncSetting.MaintenanceScripts.Count, scriptName);
            // Disposed at the end of each iteration, so each script gets a fresh connection.
            using var conn = new SqlConnection(SqlConnector.SchemaConnectionString);
            using var sqlCommand = conn.CreateCommand();

            conn.InfoMessage += (_, e) => Log.Information("Sql message: {0}", e.Message);
            // Scripts can reference @winClientUSER_ID, which is bound to the data owner's id.
            sqlCommand.Parameters.Add(SqlHelper.createSqlParameter("@winClientUSER_ID", SqlDbType.UniqueIdentifier, AppSession.Instance.DataOwnerUser.Values.Id));

            sqlCommand.CommandType = CommandType.Text;
            // One hour in seconds, the same limit the removal call below uses.
            sqlCommand.CommandTimeout = 3600;
            sqlCommand.CommandText = scriptText;

            try
            {
                conn.Open();
                sqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.ForContext("Script", scriptText).Error(ex, "Executing {Step} failed", scriptName);
                Status = TaskStatus.Failed;
            }

            // Percentage done, truncated by the byte cast: with 3 scripts, after the second the
            // value is 2*100/3 = 66.67, stored as 66; the last script always gives 100.
            Progress = (byte)((double)(i + 1) * 100 / syncSetting.MaintenanceScripts.Count);
        }

        var parameters = new List<SqlParameter>
        {
            SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, AppSession.Instance.DataOwnerUser.Values.Id),
            SqlHelper.createSqlParameter("@DeleteData", SqlDbType.Bit, true)
        };

        try
        {
            SqlHelper.ExecuteSchemaNonQuery("sproc_HistoricalDataRemoval", parameters, CommandType.StoredProcedure, 60 * 60);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Removing historical data failed");
            Status = TaskStatus.Failed;
        }

        PerfMonAuditor.EndMeasure(auditId);
        return Task.CompletedTask;
    }
}
