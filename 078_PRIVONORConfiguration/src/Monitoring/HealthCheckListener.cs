/*
 * Serves probe results over HTTP on port 8080 for any host name. Start runs an accept loop on a
 * background task and hands each request to the thread pool, where the request path picks either
 * the readiness list or the liveness list. Probes are registered through the Add methods, and each
 * request runs them synchronously.
 */
using Microsoft.Extensions.Diagnostics.HealthChecks;
using System.Net;

namespace PRIVONOR.Configuration.Monitoring;

public class HealthCheckListener : IDisposable
{
    private readonly List<IHealthCheck> _readinessProbes = new();
    private readonly List<IHealthCheck> _livenessProbes = new();

    private readonly HttpListener _listener = new();
    public HealthCheckListener()
    {
        _listener.Prefixes.Add("http://*:8080/");
    }

    public void Start()
    {
        Task.Run(() =>
        {
            _listener.Start();
            while (true)
            {
                // GetContext blocks until a request arrives, so the loop waits instead of
                // spinning.
                ThreadPool.QueueUserWorkItem(Process, _listener.GetContext());
            }
        });
    }

    private void Process(object? o)
    {
        if (o is not HttpListenerContext ctx)
        {
            return;
        }

        var rsp = ctx.Response;
        // "/ready" and "/healthz" map to the two probe lists, and any other path or a missing URL
        // gets 400.
        rsp.StatusCode = ctx.Request.Url?.AbsolutePath switch
        {
            "/ready" => (int)Check(_readinessProbes),
            "/healthz" => (int)Check(_livenessProbes),
            _ => (int)HttpStatusCode.BadRequest
        };

        // Closing the output stream sends the status-only response with no body.
        rsp.OutputStream.Close();
    }

    /// <summary>
    /// Returns 400 at the first Unhealthy probe; a Degraded result still yields 204, and so does an
    /// empty list.
    /// </summary>
    private static HttpStatusCode Check(IEnumerable<IHealthCheck> checks)
    {
        var context = new HealthCheckContext();
        var worst = HealthStatus.Healthy;
        foreach (var check in checks)
        {
            var status = check.CheckHealthAsync(context).Result.Status;
            if (status == HealthStatus.Unhealthy)
            {
                return HttpStatusCode.BadRequest;
            }

            if (status < worst)
            {
                worst = status;
            }
        }

        return HttpStatusCode.NoContent;
    }

    public void AddLivenessProbe<T>()
        where T : IHealthCheck, new()
    {
        _livenessProbes.Add(new T());
    }
    
    public void AddLivenessProbe<T>(T check)
        where T : IHealthCheck
    {
        _livenessProbes.Add(check);
    }

    /// <summary>
    /// Registers a ready check whose result follows the static ReadyHealthCheck.IsReady flag.
    /// </summary>
    public void AddReadinessProbe()
    {
        _readinessProbes.Add(new ReadyHealthCheck());
    }
    public void AddReadinessProbe<T>()
        where T : IHealthCheck, new()
    {
        _readinessProbes.Add(new T());
    }
    
    public void AddReadinessProbe<T>(T check)
        where T : IHealthCheck
    {
        _readinessProbes.Add(check);
    }

    public void Dispose()
    {
        _listener.Stop();
        ((IDisposable)_listener).Dispose();
    }
}
