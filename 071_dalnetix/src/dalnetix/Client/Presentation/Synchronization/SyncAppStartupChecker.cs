using System;
using System.Linq;
using System.Threading;
using dalnetix.Client.Presentation.Synchronization.Tasks;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Shared;
using Serilog;

namespace dalnetix.Client.Presentation.Synchronization;

/// <summary>
/// Keeps the local database in step with the server as the sync settings ask: at startup it runs
/// the full synchronization when "sync-on-startup" (or "force-sync-on-startup") is set, and it then
/// checks every shortest configured interval which tasks are due (data sync, version check,
/// maintenance, each after its own interval since its last success in the sync history). Called
/// again after a manual synchronization, it restarts the schedule from that moment.
/// Clients that work directly on the server database have nothing to synchronize.
/// </summary>
public static class SyncAppStartupChecker
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(SyncAppStartupChecker));
    private static readonly object _lock = new object();
    private static Timer _timer;

    /// <param name="e">the startup check's arguments; null when called after a manual
    /// synchronization, which only restarts the schedule</param>
    public static void OnAppStartupCheckEvent(AppStartupChecker.AppStartupCheckEventArgs e)
    {
        if (AppSession.RunAgainstServerDb)
        {
            return;
        }

        var setting = AppSession.Instance.GetModuleSetting<SyncModuleSetting>();
        if (e != null && (setting.ForceSyncOnStartup || (setting.SyncOnStartup && AutomaticSyncAllowed())))
        {
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.SynchronizatorFRM, SyncWindowActions.RunFullSync);
        }

        Schedule(setting);
    }

    /// <summary>
    /// Superusers, impersonated sessions and clients of a test server are not synchronized
    /// automatically (the same rule as the synchronization on exit).
    /// </summary>
    private static bool AutomaticSyncAllowed()
    {
        if (AppSession.Instance.IsSuperuser() || AppSession.Instance.IsImpersonating)
        {
            Log.Information("Auto sync is disabled, because user is superuser");
            return false;
        }

        if (AppSession.Instance.IsTest)
        {
            Log.Information("Auto sync is disabled, because is not connected to live server");
            return false;
        }

        return true;
    }

    private static void Schedule(SyncModuleSetting setting)
    {
        // No positive interval means no periodic synchronization.
        int[] intervals = new[] { setting.DataSyncInterval, setting.VersionCheckInterval, setting.MaintenanceInterval }.Where(i => i > 0).ToArray();
        lock (_lock)
        {
            _timer?.Dispose();
            _timer = null;
            if (intervals.Length == 0)
            {
                return;
            }

            TimeSpan period = TimeSpan.FromMinutes(setting.ShortestInterval());
            _timer = new Timer(_ => RunDueTasks(), null, period, period);
        }
    }

    private static void RunDueTasks()
    {
        try
        {
            if (!AutomaticSyncAllowed())
            {
                return;
            }

            var setting = AppSession.Instance.GetModuleSetting<SyncModuleSetting>();
            var history = SyncViewModel.Instance.History;
            DateTime now = DateTime.Now;
            TaskType due = TaskType.None;
            if (IsDue(history.LastDataSync, setting.DataSyncInterval, now))
            {
                // the data check runs on the data just synchronized
                due |= TaskType.DataSync | TaskType.DataCheck;
            }
            if (IsDue(history.LastVersionCheck, setting.VersionCheckInterval, now))
            {
                due |= TaskType.VersionCheck;
            }
            if (IsDue(history.LastMaintenance, setting.MaintenanceInterval, now))
            {
                due |= TaskType.Maintainance;
            }

            // StartSync itself does nothing while another synchronization runs.
            if (due != TaskType.None)
            {
                AsyncHelper.LogExceptions(SyncViewModel.Instance.StartSync(due));
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Scheduled synchronization failed");
        }
    }

    /// <summary>A task with a positive interval is due when it never ran or ran that many minutes ago.</summary>
    private static bool IsDue(DateTime? lastRun, int intervalMinutes, DateTime now)
    {
        return intervalMinutes > 0 && (lastRun == null || lastRun.Value.AddMinutes(intervalMinutes) <= now);
    }
}
