using System.Diagnostics;
using AopAlliance.Intercept;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Events;

namespace Dalnetix.Core.Server.Logging;

/// <summary>
/// Logs each intercepted service call: entry with its arguments, exit with the return value and
/// the time taken, and any exception, at the configured level.
/// </summary>
public class LoggingAdvice : IMethodInterceptor
{
    private static readonly Serilog.ILogger DefaultLog = Log.ForContext<LoggingAdvice>();

    private readonly JsonLoggingSerializer _serializer = new();

    public bool LogUniqueIdentifier { get; set; }

    public bool LogExecutionTime { get; set; }

    public bool LogMethodArguments { get; set; }

    public bool LogReturnValue { get; set; }

    public string Separator { get; set; } = ", ";

    public LogLevel LogLevel { get; set; } = LogLevel.Trace;

    /// <summary>
    /// Names the target type instead of the generated proxy type.
    /// </summary>
    public bool HideProxyTypeNames { get; set; }

    /// <summary>
    /// Logs under the target type's logger instead of this advice's.
    /// </summary>
    public bool UseDynamicLogger { get; set; }

    /// <summary>
    /// Simple names of the types whose values are logged by type name only, not serialized
    /// (large payloads such as files and attachments).
    /// </summary>
    public HashSet<string> DefaultTypes { get; set; } = new();

    public object Invoke(IMethodInvocation invocation)
    {
        var level = ToSerilogLevel(LogLevel);
        var type = HideProxyTypeNames ? invocation.TargetType ?? invocation.Method.DeclaringType : invocation.Target?.GetType() ?? invocation.Method.DeclaringType;
        var log = UseDynamicLogger && type != null ? Log.ForContext(type) : DefaultLog;
        if (LogLevel == LogLevel.None || !log.IsEnabled(level))
        {
            return invocation.Proceed();
        }

        var id = LogUniqueIdentifier ? Guid.NewGuid().ToString("N") : null;
        var name = $"{type?.Name}.{invocation.Method.Name}";
        var prefix = id == null ? name : id + Separator + name;
        if (LogMethodArguments)
        {
            var args = string.Join(Separator, (invocation.Arguments ?? []).Select(Render));
            log.Write(level, "Entering {Call}{Separator}{Arguments}", prefix, Separator, args);
        }
        else
        {
            log.Write(level, "Entering {Call}", prefix);
        }

        var watch = Stopwatch.StartNew();
        try
        {
            var result = invocation.Proceed();
            watch.Stop();
            var exit = "Exiting {Call}";
            var values = new List<object?> { prefix };
            if (LogReturnValue && invocation.Method.ReturnType != typeof(void))
            {
                exit += "{Separator}return {ReturnValue}";
                values.Add(Separator);
                values.Add(Render(result));
            }
            if (LogExecutionTime)
            {
                exit += "{Separator}{Elapsed} ms";
                values.Add(Separator);
                values.Add(watch.ElapsedMilliseconds);
            }
            log.Write(level, exit, values.ToArray());
            return result;
        }
        catch (Exception ex)
        {
            watch.Stop();
            log.Write(LogEventLevel.Error, ex, "Exception thrown in {Call}{Separator}{Elapsed} ms", prefix, Separator, watch.ElapsedMilliseconds);
            throw;
        }
    }

    private string Render(object? value)
    {
        if (value == null)
        {
            return "null";
        }
        var typeName = value.GetType().Name;
        return DefaultTypes != null && DefaultTypes.Contains(typeName) ? typeName : _serializer.Serialize(value);
    }

    private static LogEventLevel ToSerilogLevel(LogLevel level) => level switch
    {
        LogLevel.Trace => LogEventLevel.Verbose,
        LogLevel.Debug => LogEventLevel.Debug,
        LogLevel.Information => LogEventLevel.Information,
        LogLevel.Warning => LogEventLevel.Warning,
        LogLevel.Error => LogEventLevel.Error,
        _ => LogEventLevel.Fatal,
    };
}
