/*
 * Reports the database as healthy when a connection built from the "Default" connection string
 * opens and a trivial query runs; any exception is logged and reported as unhealthy.
 */
using System.Data;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Serilog;

namespace PRIVONOR.Configuration.Monitoring;

public class DbHealthCheck : IHealthCheck
{
    private static readonly ILogger Log = global::Serilog.Log.ForContext<DbHealthCheck>();
    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = new CancellationToken())
    {
        try
        {
            using var conn = new SqlConnection(AppConfiguration.GetConnectionString("Default"));
            conn.Open();
            using var cmd = conn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // The query only returns a formatted timestamp literal, so success proves a round trip
            // without touching any table.
            cmd.CommandText = $"select '{DateTime.Now:yyyy-MM-dd HH:mm:ss:fff}'";
            cmd.ExecuteScalar();
            Log.Debug("Db accessible");
            return Task.FromResult(HealthCheckResult.Healthy());
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Health check failed");
            return Task.FromResult(HealthCheckResult.Unhealthy());
        }
    }
}
