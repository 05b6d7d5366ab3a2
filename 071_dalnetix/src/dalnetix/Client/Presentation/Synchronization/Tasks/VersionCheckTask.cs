using System.Threading.Tasks;
using dalnetix.Client.Presentation.Update;
using Seltevan.Common.Utils;
using Serilog;

namespace dalnetix.Client.Presentation.Synchronization.Tasks;

/// <summary>
/// Asks the update feed whether a newer version of the client exists and stages it when there is
/// one (the restart banner then offers it). Runs only where the client updates itself, i.e. when an
/// <see cref="UpdateService"/> is set up for a packaged run; elsewhere the task is skipped.
/// </summary>
public class VersionCheckTask : BaseTask
{
    private static readonly ILogger Log = Serilog.Log.ForContext<VersionCheckTask>();

    public override TaskType TaskType => TaskType.VersionCheck;

    public override string Name => SharedStringsHelper.Text("syncVersionCheck", "Version check");

    protected override async Task Exec()
    {
        var update = UpdateService.Current;
        if (update == null)
        {
            Log.Information("No self-update is set up for this installation, version check skipped");
            Status = TaskStatus.Skipped;
            return;
        }

        Progress = 10;
        var result = await update.CheckNowAsync().ConfigureAwait(false);
        switch (result)
        {
            case UpdateCheckResult.UpToDate:
                StatusMessage = string.Format(SharedStringsHelper.Text("Update_UpToDate", "Version {0} is up to date"), update.InstalledVersion);
                break;
            case UpdateCheckResult.Updating:
                // The newer version is being downloaded; the restart is offered once it is staged.
                StatusMessage = SharedStringsHelper.Text("syncNewVersionAvailable", "New version is available");
                break;
            case UpdateCheckResult.Busy:
                // Another check (the periodic one) is already running and will report itself.
                Status = TaskStatus.Skipped;
                break;
            default:
                ErrorMessage = SharedStringsHelper.Text("syncVersionCheckServerFailure", "Version check failed");
                Status = TaskStatus.Failed;
                break;
        }

        Progress = 100;
    }
}
