using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Dalnetix.Client.Win.Environments;
using TelsaVio.Config;

namespace TelsaVio.Client.Win.Starter;

/// <summary>
/// Invocations the desktop app makes of its own executable, e.g. destroying an environment through the
/// software uninstall list, run as one-shot actions and exited without entering any UI.
/// </summary>
internal static class HelperVerbs
{
    public const string DestroyEnvironment = "--destroy-environment";

    public static bool TryRun(string[] args, out int exitCode)
    {
        exitCode = 0;
        // No arguments means a normal start; false tells the caller to go on into the UI.
        if (args.Length == 0)
        {
            return false;
        }

        try
        {
            // A destroy verb without a database name is not taken as a verb and falls through to
            // the normal start.
            if (string.Equals(args[0], DestroyEnvironment, StringComparison.OrdinalIgnoreCase)
                && args.Length >= 2)
            {
                // The process id is optional; a missing or unparsable value gives 0, which skips
                // the wait.
                int pid = args.Length > 2 && int.TryParse(args[2], out int p) ? p : 0;
                exitCode = DestroyAsync(args[1], pid).GetAwaiter().GetResult();
                return true;
            }
        }
        catch (Exception e)
        {
            Serilog.Log.ForContext(typeof(HelperVerbs)).Error(e, "{Verb} failed", args[0]);
            exitCode = 1;
            return true;
        }

        return false;
    }

    private static async Task<int> DestroyAsync(string dbName, int processId)
    {
        // The desktop app may still be shutting down; wait for that process to exit.
        if (processId > 0)
        {
            try
            {
                using Process p = Process.GetProcessById(processId);
                // The wait is capped at 60 seconds; after that the destroy goes ahead even if the
                // process is still running.
                p.WaitForExit(60000);
            }
            catch (ArgumentException)
            {
                // The process has already exited.
            }
        }

        var server = new LocalSqlServer(DataCFG.SqlServer);
        SqlServerState state = await server.ConnectAsync();
        // Exit code 2 means the local SQL Server could not be used; 3 below means the destroy
        // itself failed.
        if (state is SqlServerState.Install or SqlServerState.Unreachable)
        {
            return 2;
        }

        EnvironmentInfo? db = await server.LoadEnvironmentAsync(dbName);
        // A database without stored environment data still gets a minimal record, so it can be
        // destroyed anyway.
        db ??= new EnvironmentInfo(dbName, null, null);
        var settings = EnvironmentSettings.Load();

        bool ok = await EnvironmentOperations.Destroy(db).RunAsync(
            server,
            settings,
            new NoInteraction());
        return ok ? 0 : 3;
    }

    private sealed class NoInteraction : IEnvironmentInteraction
    {
        /// <summary>
        /// Without a user, passwords are refused and every confirmation is accepted, so the destroy
        /// never stops to ask.
        /// </summary>
        public Task<string?> AskPasswordAsync(string message) => Task.FromResult<string?>(null);
        public Task<bool> ConfirmAsync(string message) => Task.FromResult(true);
        public Task ShowMessageAsync(string message, bool isError) => Task.CompletedTask;
    }
}
