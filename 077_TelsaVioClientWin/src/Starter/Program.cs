/*
 * Preloads the app's assemblies on a low-priority background thread and manages which database
 * environment this process works against. AssemblyPreloader walks the reference graph
 * breadth-first from the entry assembly, then loads resource assemblies for the UI culture and its
 * parents. EnvironmentHost opens a local database or a remote one reached through a tunnel
 * session. On success it stores the new lock in DatabaseLock after disposing the old one, records
 * the static Current, and points the configuration overrides at that database. The static flags
 * DatabaseFromCommandLine and PickerRequested steer IsPickerEnabled and AutoOpenSingle.
 */
using welvolor.dalnetix.Client.Win.Base.Forms.Login;
using welvolor.dalnetix.Client.Win.Base.Services;
using Dalnetix.Client.Win.Environments;
using Seltevan.Common.Utils;
using TelsaVio.Config;
using WinClient.Core;
using Serilog;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace TelsaVio.Client.Win.Starter
{
    /// <summary>
    /// Loads the application's referenced assemblies and its satellite resource assemblies from a
    /// background thread, so the loading happens while the user is still busy with the first window.
    /// </summary>
    internal static class AssemblyPreloader
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext(typeof(AssemblyPreloader));

        /// <summary>
        /// Returns at once. As a background thread, the walk is simply cut off if the app exits
        /// before it finishes.
        /// </summary>
        public static void Start(CultureInfo uiCulture)
        {
            new Thread(() => Run(uiCulture))
            {
                // Never delays process exit.
                IsBackground = true,
                Priority = ThreadPriority.BelowNormal,
                Name = "Assembly preloader"
            }.Start();
        }

        private static void Run(CultureInfo uiCulture)
        {
            var started = DateTime.UtcNow;
            string appDir = AppContext.BaseDirectory;
            // Keyed by simple name, case-insensitively. It is seeded with every assembly already
            // loaded, so those are not loaded again and their own references are not walked from
            // there.
            var visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var frontier = new Queue<Assembly>();
            int loaded = 0;

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                visited.Add(assembly.GetName().Name!);
            }

            // The entry assembly's name is already in visited, but it is queued directly, so its
            // references are still walked.
            frontier.Enqueue(Assembly.GetEntryAssembly()!);
            while (frontier.Count > 0)
            {
                foreach (AssemblyName reference in frontier.Dequeue().GetReferencedAssemblies())
                {
                    // A name is added to visited even when its file is missing, so it is never
                    // reconsidered. Only DLLs in the app directory are loaded. For example, a
                    // reference whose DLL sits in appDir is loaded and queued, while one with no
                    // file there, such as a framework assembly, is skipped.
                    if (!visited.Add(reference.Name!)
                        || !File.Exists(Path.Combine(appDir, reference.Name + ".dll")))
                    {
                        continue;
                    }
                    try
                    {
                        // Queuing the loaded assembly makes the walk continue into its own
                        // references, breadth-first.
                        frontier.Enqueue(Assembly.Load(reference));
                        loaded++;
                    }
                    catch (Exception e)
                    {
                        // A failed load is only logged at debug level; the walk goes on with the
                        // next reference.
                        Log.Debug(e, "Preloading {Assembly} failed", reference.Name);
                    }
                }
            }

            loaded += PreloadSatellites(appDir, uiCulture);

            Log.Information(
                "Preloaded {Count} assemblies in {Elapsed} ms",
                loaded,
                (int)(DateTime.UtcNow - started).TotalMilliseconds
            );
        }

        private static int PreloadSatellites(string appDir, CultureInfo uiCulture)
        {
            int loaded = 0;
            // Climbs the culture chain until the invariant culture, whose Name is empty, or a null
            // culture. For example, de-CH checks the de-CH folder, then de, then stops.
            for (var culture = uiCulture; !string.IsNullOrEmpty(culture?.Name); culture = culture.Parent)
            {
                string folder = Path.Combine(appDir, culture.Name);
                if (!Directory.Exists(folder))
                {
                    continue;
                }
                foreach (string path in Directory.EnumerateFiles(folder, "*.resources.dll"))
                {
                    try
                    {
                        // The file name minus ".dll" becomes the simple name, e.g.
                        // "App.resources.dll" gives "App.resources". The culture is attached so
                        // that loading resolves the satellite for this culture.
                        var name = new AssemblyName(Path.GetFileNameWithoutExtension(path))
                        { CultureInfo = culture };
                        // Skips satellites that are already loaded for this culture.
                        if (AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName())
                            .Any(a => a.Name == name.Name && a.CultureName == culture.Name))
                        {
                            continue;
                        }
                        // This runs only when no loaded assembly already has both this name and
                        // this culture.
                        Assembly.Load(name);
                        loaded++;
                    }
                    catch (Exception e)
                    {
                        Log.Debug(e, "Preloading {File} failed", path);
                    }
                }
            }
            return loaded;
        }
    }

    /// <summary>
    /// Implements the environment host for the environment picker and sign-in flow. It holds the
    /// lock that keeps one process per open environment.
    /// </summary>
    internal sealed class EnvironmentHost : IEnvironmentHost
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<EnvironmentHost>();

        private readonly Action _activateRequested;

        public static bool DatabaseFromCommandLine { get; set; }
        public static bool PickerRequested { get; set; }
        /// <summary>
        /// The lock for the currently open environment. It is replaced on every successful open and
        /// stays untouched when an open fails.
        /// </summary>
        public IDisposable? DatabaseLock { get; private set; }

        public static EnvironmentInfo? Current { get; private set; }

        public static bool IsTunnel => Current?.IsTunnel is true;

        /// <summary>
        /// The live remote session for the open tunnel environment, otherwise <c>null</c>.
        /// </summary>
        public static Dalnetix.Client.Win.Environments.Tunnel.TunnelSession? Tunnel { get; private set; }

        public string ServerName => TelsaVio.Config.DataCFG.SqlServer;

        /// <summary>
        /// A single environment is opened automatically unless the picker was requested or Shift
        /// was held at launch.
        /// </summary>
        public bool AutoOpenSingle => !PickerRequested && !AppBase.ShiftHeldAtLaunch;

        /// <summary>
        /// Whether the environment picker should be shown rather than going straight to sign-in, which
        /// is the behaviour when the app was configured for an instance somewhere other than this machine.
        /// </summary>
        public static bool IsPickerEnabled
        {
            get
            {
                // The order matters. A database given on the command line disables the picker
                // before any other check, and a non-local server disables it next.
                if (DatabaseFromCommandLine)
                {
                    return false;
                }

                if (!SingleInstanceChecker.IsLocalServer(DataCFG.SqlServer))
                {
                    return false;
                }

                // Any one condition enables the picker. For example, on a local server with
                // db-database configured and not packaged, an environment-picker setting of "TRUE"
                // still enables it because the comparison ignores case.
                return PickerRequested
                    || PackageInfo.IsPackaged
                    || !ApplicationHelper.IsConfigured("db-database")
                    || string.Equals(
                        ApplicationHelper.getAppConfigSetting("environment-picker", "false"),
                        "true",
                        StringComparison.OrdinalIgnoreCase);
            }
        }

        public EnvironmentHost(Action activateRequested)
        {
            _activateRequested = activateRequested;
        }

        public void UpdateJumpList(IReadOnlyList<EnvironmentInfo> environments) =>
            dalnetix.Client.Presentation.Store.StoreIntegration.UpdateJumpList(environments);

        public bool IsOpen(string dbName) =>
            SingleInstanceChecker.IsDatabaseOpen(DataCFG.SqlServer, dbName);

        public EnvironmentOpenResult Open(EnvironmentInfo environment)
        {
            // The lock is keyed by the server and database name, so two processes cannot open the
            // same database on the same server.
            var lockHandle = SingleInstanceChecker.AcquireForDatabase(DataCFG.SqlServer,
                                                                      environment.DbName,
                                                                      _activateRequested,
                                                                      out DatabaseLockResult outcome);
            // A null handle means the lock was not obtained. AlreadyOpen maps to activating the
            // running instance; any other outcome means another holder has it.
            if (lockHandle is null)
            {
                return outcome == DatabaseLockResult.AlreadyOpen
                    ? EnvironmentOpenResult.ActivatedRunningInstance
                    : EnvironmentOpenResult.HeldByOther;
            }

            // The previous lock is released only after the new one is held, so a failed open
            // leaves the earlier environment fully in place.
            DatabaseLock?.Dispose();
            DatabaseLock = lockHandle;

            Current = environment;
            ApplicationHelper.SetOverride("db-database", environment.DbName);
            // This must follow setting Current and the db-database override. It only adds folder
            // overrides and changes neither.
            UseLegacyWorkingFolders(environment);
            Log.Information("Environment {Database} opened", environment.DbName);
            return EnvironmentOpenResult.Opened;
        }

        /// <summary>
        /// Opens an environment whose database runs on a remote machine. The credentials have
        /// already been obtained from the remote service and the session already owns the
        /// tunnel, which is what gives this process the connection.
        /// </summary>
        public EnvironmentOpenResult OpenTunnel(
            EnvironmentInfo environment,
            Dalnetix.Client.Win.Environments.Tunnel.TunnelLeaseState lease,
            Dalnetix.Client.Win.Environments.Tunnel.TunnelSession session)
        {
            // One process per enrolment rather than per database.
            var lockHandle = SingleInstanceChecker.AcquireForDatabase(
                "tunnel",
                environment.Remote!.EnrollmentCode,
                _activateRequested,
                out DatabaseLockResult outcome);

            // Same outcome mapping as in Open, except the lock here is keyed by the enrolment code
            // under the "tunnel" namespace.
            if (lockHandle is null)
            {
                return outcome == DatabaseLockResult.AlreadyOpen
                    ? EnvironmentOpenResult.ActivatedRunningInstance
                    : EnvironmentOpenResult.HeldByOther;
            }

            DatabaseLock?.Dispose();
            // Wrapping the handle means disposing DatabaseLock also ends the tunnel session, for
            // example when another environment is opened later.
            DatabaseLock = new TunnelLock(lockHandle, session);

            Current = environment;
            Tunnel = session;
            var sql = lease.Lease.Sql;
            // The server comes from the live session, while the database and credentials come from
            // the lease.
            ApplicationHelper.SetOverride("db-server", session.SqlServer);
            ApplicationHelper.SetOverride("db-database", sql.Database);
            ApplicationHelper.SetOverride("db-user", sql.Login);
            ApplicationHelper.SetOverride("db-password", sql.Password);
            ApplicationHelper.SetOverride("db-password-enc", "");
            // Both sides of the login pairs take the same login.
            ApplicationHelper.SetOverride("db-user-schema", sql.Login);
            ApplicationHelper.SetOverride("db-password-schema", sql.Password);
            ApplicationHelper.SetOverride("db-password-schema-enc", "");
            Log.Information(
                "Remote environment {Code} opened: {Database} as {Login} through the tunnel ({Endpoint})",
                environment.Remote.EnrollmentCode,
                sql.Database,
                sql.Login,
                session.Endpoint);
            return EnvironmentOpenResult.Opened;
        }

        /// <summary>
        /// Signs in for a remote environment and returns the access token, or <c>null</c> when the
        /// sign-in did not succeed.
        /// </summary>
        public async Task<string?> SignInWithInceptionIdAsync(
            Dalnetix.Client.Win.Environments.Tunnel.RemoteEnvironment environment,
            Action onBrowserReturned,
            CancellationToken cancellationToken)
        {
            var result = await InceptionIdSignIn.SignInAsync(
                environment.EnrollmentCode,
                null,
                null,
                onBrowserReturned,
                cancellationToken,
                false);
            // Failure is logged with its error and reported only as a null token, so callers must
            // treat null as "not signed in".
            if (!result.Success)
            {
                Log.Information("Inception ID sign-in for the tunnel did not succeed: {Error}", result.Error);
                return null;
            }
            return result.AccessToken;
        }

        private sealed class TunnelLock : IDisposable
        {
            private readonly IDisposable _databaseLock;
            private readonly Dalnetix.Client.Win.Environments.Tunnel.TunnelSession _session;

            public TunnelLock(
                IDisposable databaseLock,
                Dalnetix.Client.Win.Environments.Tunnel.TunnelSession session)
            {
                _databaseLock = databaseLock;
                _session = session;
            }

            public void Dispose()
            {
                // The session is closed before the instance lock is released.
                _session.Dispose();
                _databaseLock.Dispose();
            }
        }

        /// <summary>Uses the working folders of the legacy installation when they are present locally.</summary>
        private static void UseLegacyWorkingFolders(EnvironmentInfo environment)
        {
            // This applies only to packaged installs whose environment records an application
            // path.
            if (!PackageInfo.IsPackaged || string.IsNullOrWhiteSpace(environment.AppPath))
            {
                return;
            }

            string clientPath = Path.Combine(environment.AppPath, "client");
            string syncScripts = Path.Combine(clientPath, "SyncScripts");
            // Only the SyncScripts folder is checked. The UpdateFiles override is set without
            // checking whether that folder exists.
            if (!Directory.Exists(syncScripts))
            {
                return;
            }

            ApplicationHelper.SetOverride("sync-scripts-folder", syncScripts);
            ApplicationHelper.SetOverride("update-filesfolder", Path.Combine(clientPath, "UpdateFiles"));
            Log.Information("Using the working folders of the legacy installation {Folder}", clientPath);
        }

        public static void StartPicker()
        {
            try
            {
                // Starts a second copy of this executable with the picker switch and does not wait
                // for it. A launch failure is logged rather than thrown.
                Process.Start(new ProcessStartInfo(Environment.ProcessPath!, "--pick-environment")
                {
                    UseShellExecute = false,
                });
            }
            catch (Exception e)
            {
                Log.Error(e, "Unable to start the environment picker");
            }
        }
    }
}
