/*
 * Registers checks with the standard health-check service and tags the database check "healthz"
 * and the ready check "ready", so endpoints can filter checks by tag.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace PRIVONOR.Configuration.Monitoring;

public static class HealthExtensions
{
    public static void AddDbHealthCheck<T>(this IServiceCollection services)
        where T : class, IHealthCheck
    {
        services.AddHealthChecks().AddCheck<T>("db", tags: ["healthz"]);
    }

    public static void AddReadyCheck(this IServiceCollection services)
    {
        services.AddHealthChecks().AddCheck<ReadyHealthCheck>("ready", tags: ["ready"]);
    }
}
