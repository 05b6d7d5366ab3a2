/*
 * Reports readiness from a static flag that any code can set and every instance shares. Once
 * application exit has been requested, it reports unhealthy regardless of the flag.
 */
using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace PRIVONOR.Configuration.Monitoring;

public class ReadyHealthCheck: IHealthCheck
{
    /// <summary>
    /// Starts false, so the check reports not ready until some code sets it.
    /// </summary>
    public static bool IsReady { set; get; }
    private static readonly global::Serilog.ILogger Log = global::Serilog.Log.ForContext<ReadyHealthCheck>();
    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = new CancellationToken())
    {
        if (AppConfiguration.ApplicationExitingTokenSource.IsCancellationRequested)
        {
            Log.Debug("Not ready, application is stopping");
            return Task.FromResult(HealthCheckResult.Unhealthy("Application is stopping"));
        }
        
        if (IsReady)
        {
            Log.Debug("Is ready");
            return Task.FromResult(HealthCheckResult.Healthy());
        }

        Log.Information("Not ready");
        return Task.FromResult(HealthCheckResult.Unhealthy());
    }
}
