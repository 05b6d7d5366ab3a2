using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Configuration.Serilog;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.FileProviders;
using Serilog;
using Serilog.Debugging;
using Serilog.Events;
using Serilog.Sinks.Grafana.Loki;
using Serilog.Sinks.SystemConsole.Themes;

namespace PRIVONOR.Configuration;

/// <summary>
/// Initializes application configuration and Serilog logging.
/// </summary>
public static class AppConfiguration
{
    /// <summary>
    /// Initializes configuration from standard JSON files and environment variables.
    /// </summary>
    /// <param name="environmentName">Application environment, such as Development, Staging or Production.</param>
    /// <param name="basePath">Base path used to locate configuration files.</param>
    public static void Init(string environmentName = null, string basePath = null)
    {
        // The switch is set before any SqlClient connection is built, so the failover partner sent
        // by the server is ignored for every later connection.
        AppContext.SetSwitch("Switch.Microsoft.Data.SqlClient.IgnoreServerProvidedFailoverPartner", true);

        // Init may run more than once; the exchange makes sure the ProcessExit handler is attached
        // a single time.
        if (Interlocked.Exchange(ref _processExitHooked, 1) == 0)
        {
            // SIGTERM/SIGINT handling is owned by ShutdownSignals while a work delegate runs.
            // The hook makes every other process exit graceful as well.
            AppDomain.CurrentDomain.ProcessExit += (_, _) => RequestExit();
        }

        // An environment name set earlier, by a caller or a previous Init, wins over both the
        // argument and ASPNETCORE_ENVIRONMENT.
        if (EnvironmentName == null)
            EnvironmentName = environmentName ?? Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT");
        if (basePath == null)
            basePath = Path.GetDirectoryName(typeof(AppConfiguration).Assembly.Location);

        // Later sources override earlier ones: embedded core settings, then optional app and
        // customer files, then environment variables on top. With a null EnvironmentName the
        // per-environment names become "coresettings..json" and "appsettings..json".
        Configuration = new ConfigurationBuilder()
            .SetFileProvider(new PhysicalFileProvider(basePath))
            .AddJsonResource("coresettings.json")
            .AddJsonResource($"coresettings.{EnvironmentName}.json")
            .AddJsonFile("appsettings.json", true, false)
            .AddJsonFile($"appsettings.{EnvironmentName}.json", true, false)
            .AddJsonFile("settings/appsettings.customer.json", true, false)
            .AddJsonFile("appsettings.customer.json", true, false)
            .AddJsonFile("appsettings.app.json", true, false)
            .AddEnvironmentVariables()
            .Build();

        // The APP_NAME environment variable takes precedence over the AppName setting; a value
        // already assigned is kept.
        AppName ??= Environment.GetEnvironmentVariable("APP_NAME") ?? Configuration.GetValue<string>(nameof(AppName));
        Version ??= (Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).GetName().Version?.ToString();
        // Runs after Configuration is built because the customer is read from the connection
        // string.
        InitCustomer();
    }
    /// <summary>
    /// Seconds from the ShutdownTimeout setting; 20 seconds when it is missing or configuration is
    /// not loaded yet.
    /// </summary>
    public static TimeSpan ShutdownTimeout => TimeSpan.FromSeconds(Configuration?.GetValue<int?>(nameof(ShutdownTimeout)) ?? 20);

    /// <summary>
    /// Cancels ApplicationExitingTokenSource once per process, whichever of the signal handler,
    /// ProcessExit or a caller gets there first.
    /// </summary>
    public static void RequestExit()
    {
        // Signal and process-exit handlers may overlap on SIGTERM/SIGINT.
        if (Interlocked.Exchange(ref _exitRequested, 1) != 0)
            return;

        try
        {
            ApplicationExitingTokenSource.Cancel();
        }
        // Callbacks run synchronously; a throwing callback must not skip the rest of shutdown.
        catch (AggregateException e)
        {
            Log.Error(e, "Application exit callback failed");
        }
    }

    public static bool IsProduction => EnvironmentName == "Production";
    public static bool IsStaging => EnvironmentName == "Staging";
    public static bool IsDevelopment => EnvironmentName == "Development";
    /// <summary>The directory for log files; created on first access (defaults to <c>logs</c>).</summary>
    public static string LogDir
    {
        get
        {
            if (_logDir == null)
            {
                // The app.config LogPath wins over the JSON LogPath; a path naming an existing
                // file uses that file's directory.
                string logPath = System.Configuration.ConfigurationManager.AppSettings["LogPath"] ?? Configuration?.GetValue<string>("LogPath") ?? "logs";
                if (File.Exists(logPath))
                    logPath = Path.GetDirectoryName(logPath);
                Directory.CreateDirectory(logPath);
                _logDir = logPath;
            }
            return _logDir;
        }

        // The setter creates the directory immediately, so an invalid path throws here rather than
        // when logging starts.
        set
        {
            _logDir = value;
            Directory.CreateDirectory(_logDir);
        }
    }

    /// <summary>
    /// Global application CancellationTokenSource.
    /// </summary>
    public static CancellationTokenSource ApplicationExitingTokenSource { get; } = new CancellationTokenSource();
    public static string Company { get; set; }
    public static string Country { get; set; }
    static ILogger Log => _log ?? global::Serilog.Log.Logger;
    public static IConfiguration Configuration { get; private set; }
    public static string AppName { get; set; }
    public static string Version { get; set; }
    public static string EnvironmentName { get; set; }

    /// <summary>
    /// Does nothing when Company was already set, so a value assigned by the caller is never
    /// overwritten.
    /// </summary>
    static void InitCustomer()
    {
        if (Company != null)
            return;

        string connectionString = GetConnectionString() ?? System.Configuration.ConfigurationManager.ConnectionStrings["main"]?.ConnectionString;
        // Falls back to the db-database app setting only when no connection string exists at all.
        string dbName = connectionString == null ? System.Configuration.ConfigurationManager.AppSettings["db-database"] : new SqlConnectionStringBuilder(connectionString).InitialCatalog;
        if (dbName == null)
            return;

        // The database name is split at underscores: "acme_de_prod" gives Company "acme" and
        // Country "de"; a name with no underscore leaves Country null.
        string[] parts = dbName.Split('_');
        Company = parts[0].ToLowerInvariant();
        Country = parts.Length > 1 ? parts[1].ToLowerInvariant() : null;
    }

    /// <summary>
    /// Gets a connection string and ensures that diagnostics contain <c>Application Name</c>.
    /// </summary>
    /// <param name="name">Connection string name in <c>ConnectionStrings:{name}</c>.</param>
    public static string GetConnectionString(string name = "Default")
    {
        string connectionString = Configuration?.GetConnectionString(name);
        if (connectionString == null)
            return null;
        // The check ignores case, so "Application Name" already present in any casing is kept.
        // Otherwise AppName is appended, e.g. "Server=x" becomes "Server=x;Application
        // Name=orders".
        return !connectionString.ToLowerInvariant().Contains("application name") ? connectionString + ";Application Name=" + AppName : connectionString;
    }

    /// <summary>
    /// Initializes Serilog console, file and optional Loki sinks.
    /// </summary>
    /// <param name="extendLogging">Callback for customizing the logger configuration.</param>
    public static void InitLogging(Func<global::Serilog.LoggerConfiguration, global::Serilog.LoggerConfiguration> extendLogging = null)
    {
        string logPath = $"{LogDir}/log.clef";
        // Serilog's own diagnostics go to logs/serilog-selflog.txt, mirroring the rolling file names.
        string selfLogPath = $"{LogDir}/serilog-selflog.txt";
        try
        {
            // File.CreateText truncates the self-log from the previous run.
            _selfLogFile = File.CreateText(selfLogPath);
        }
        // IOException: "already in use"/"being used by another process" when a previous
        // incarnation still holds the file (an interrupted shutdown, a sibling process).
        catch (IOException)
        {
            // Second-resolution timestamp; two starts within the same second can still collide and
            // throw.
            selfLogPath = $"{LogDir}/serilog-selflog-{DateTime.Now:yyyyMMddHHmmss}.txt";
            _selfLogFile = File.CreateText(selfLogPath);
        }
        SelfLog.Enable(TextWriter.Synchronized(_selfLogFile));
        var consoleLogTemplate = Configuration?.GetValue<string>("SerilogConsoleTemplate") ?? "{Timestamp:yyyy/MM/dd HH:mm:ss.fff zzz} [{Level:u3}] [{ThreadId}:{SourceContext}] {Message:lj}{NewLine}{Exception}";
        // ANSI colors are used only on Windows 10+; other platforms get the literate system theme.
        ConsoleTheme theme = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && Environment.OSVersion.Version.Major == 10 ? AnsiConsoleTheme.Code : SystemConsoleTheme.Literate;

        var logger = new LoggerConfiguration()
            .Destructure.ToMaximumDepth(5)
            .Destructure.ToMaximumCollectionCount(20)
            .Destructure.ToMaximumStringLength(10000)
            .Destructure.With<DestructuringPolicy>()
            .ReadFrom.Configuration(Configuration)
            .Enrich.WithEnvironmentUserName()
            .Enrich.WithThreadId()
            .Enrich.FromLogContext()
            .Enrich.WithEventType()
            .Enrich.WithCustomer();

        // In Development the console sink is always added, even when SkipConsoleLog is true.
        if (IsDevelopment || Configuration?.GetValue<bool>("SkipConsoleLog") != true)
            logger = logger.WriteTo.Console(restrictedToMinimumLevel: LogEventLevel.Verbose, outputTemplate: consoleLogTemplate, theme: theme);

        logger = EnvironmentLoggerConfigurationExtensions.WithMachineName(logger.Enrich);
        if (!string.IsNullOrEmpty(AppName))
            logger = logger.Enrich.WithProperty("app", AppName);
        if (!string.IsNullOrEmpty(Version))
            logger = logger.Enrich.WithProperty("ver", Version);

        // Rolling file logging is a local-development concern; container orchestrators own log
        // capture via the console sink and the process output.
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            logger = logger.WriteTo.File(new global::Serilog.Formatting.Compact.CompactJsonFormatter(), logPath,
                fileSizeLimitBytes: 100_000_000, rollingInterval: RollingInterval.Day, rollOnFileSizeLimit: true, retainedFileCountLimit: 90);

        // Each label key becomes a Loki stream label, so high-cardinality properties must not be
        // added here.
        if (Configuration?.GetValue<bool>("RemoteLog") == true)
        {
            string[] labelKeys = ["level", "country", "company", "env", "app"];
            LokiCredentials credentials;
            string scheme;
            TimeSpan? writePeriod;
            // The secure endpoint batches writes every five minutes; the plain endpoint keeps the
            // sink's default period.
            if (Configuration.GetValue<bool>("RemoteLogSecure"))
            {
                credentials = new() { Login = "<loki-login>", Password = "<loki-password>" };
                scheme = "https";
                writePeriod = TimeSpan.FromMinutes(5);
            }
            else
            {
                credentials = null;
                scheme = "http";
                writePeriod = null;
            }

            logger = logger.WriteTo.GrafanaLoki(scheme + "://loki.logs.example", propertiesAsLabels: labelKeys, credentials: credentials, queueLimit: 50000, textFormatter: new LokiJsonTextFormatter(),
                period: writePeriod);
        }

        // The callback runs after the built-in sinks and enrichers but before "env" is added, so
        // it cannot change that property.
        if (extendLogging != null)
            logger = extendLogging(logger);

        if (!string.IsNullOrEmpty(EnvironmentName))
            logger = logger.Enrich.WithProperty("env", EnvironmentName);

        global::Serilog.Log.Logger = logger.CreateLogger();

        // Until this point Log falls back to the global logger, which is still the default silent
        // logger.
        _log = global::Serilog.Log.ForContext(typeof(AppConfiguration));
        Log.Information("Starting {AppName}, version: {Version}", AppName, Version);
        // When the console sink is skipped (SkipConsoleLog), the start still reaches the console.
        if (!IsDevelopment && Configuration?.GetValue<bool>("SkipConsoleLog") == true)
            Console.WriteLine("Starting {0}, version: {1}", AppName, Version);
    }

    /// <summary>
    /// Initializes configuration and logging before running <paramref name="work"/>.
    /// </summary>
    /// <param name="work">Application work to run synchronously.</param>
    /// <param name="extendLogging">Callback for customizing the logger configuration.</param>
    public static void StartApp(Action work, Func<global::Serilog.LoggerConfiguration, global::Serilog.LoggerConfiguration> extendLogging = null)
    {
        try
        {
            // The TLS 1.2 flag is added to whatever protocols are already allowed and none are
            // removed.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            Init();
            // The registrations cover only the synchronous work delegate; startup and shutdown stay on the default signal behavior.
            using var signals = ShutdownSignals.Register();
            try
            {
                InitLogging(extendLogging);
                work();
            }
            // A host exception must not skip the shutdown below; the console gets it as well.
            catch (Exception e)
            {
                Log.Fatal(e, "Host terminated unexpectedly");
                Console.WriteLine("Host terminated unexpectedly: " + e);
            }
            finally
            {
                // Runs before CloseAndFlush so that a signal exit code stays in place even if
                // flushing hangs or fails.
                signals.SetExitCode();
                Log.Information("Application is shutting down...");
                Console.WriteLine("Application is shutting down...");
                // Flushes queued events, including the Loki batch, before the self-log closes, so
                // sink failures still reach the self-log.
                global::Serilog.Log.CloseAndFlush();
                _selfLogFile?.Flush();
                _selfLogFile?.Dispose();
            }
        }
        // Logging may not be initialized; stderr is the last remaining output.
        catch (Exception e)
        {
            Console.Error.WriteLine("Application initialization failed" + Environment.NewLine + e);
        }
    }

    /// <summary>
    /// Initializes configuration and logging before running asynchronous <paramref name="work"/>.
    /// </summary>
    /// <param name="work">Application work to run asynchronously.</param>
    /// <param name="extendLogging">Callback for customizing the logger configuration.</param>
    public static async Task StartApp(Func<Task> work, Func<global::Serilog.LoggerConfiguration, global::Serilog.LoggerConfiguration> extendLogging = null)
    {
        try
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            Init();
            // The registrations cover only the asynchronous work delegate; startup and shutdown stay on the default signal behavior.
            using var signals = ShutdownSignals.Register();
            try
            {
                InitLogging(extendLogging);
                // ConfigureAwait(false): the shutdown steps below need no synchronization context.
                await work().ConfigureAwait(false);
            }
            // A host exception must not skip the shutdown below.
            catch (Exception e)
            {
                Log.Fatal(e, "Host terminated unexpectedly");
            }
            finally
            {
                signals.SetExitCode();
                Log.Information("Application is shutting down...");
                global::Serilog.Log.CloseAndFlush();
                if (_selfLogFile != null)
                {
                    await _selfLogFile.FlushAsync().ConfigureAwait(false);
                    _selfLogFile.Dispose();
                }
            }
        }
        // Logging may not be initialized; stderr is the last remaining output.
        catch (Exception e)
        {
            await Console.Error.WriteLineAsync("Application initialization failed" + Environment.NewLine + e).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// A missing embedded resource is skipped silently, which keeps coresettings files optional.
    /// </summary>
    static IConfigurationBuilder AddJsonResource(this IConfigurationBuilder builder, string name)
    {
        Assembly assembly = typeof(AppConfiguration).Assembly;
        // Manifest names are the assembly name, a dot, then the file name, e.g.
        // "PRIVONOR.Configuration.coresettings.json".
        Stream resource = assembly.GetManifestResourceStream(assembly.GetName().Name + "." + name);
        if (resource == null)
            return builder;

        return builder.AddJsonStream(resource);
    }

    static ILogger _log;
    static string _logDir;
    static int _processExitHooked;
    static int _exitRequested;
    /// <summary>The log file Serilog's self-logging goes to; opened in <see cref="InitLogging"/>, flushed on shutdown.</summary>
    static StreamWriter _selfLogFile;
}
