/*
 * Names the update channels, the results of an update check, and the stages an update passes
 * through from idle to ready.
 */
namespace dalnetix.Client.Presentation.Update
{
    public enum UpdateChannel
    {
        Stable,
        Preview,
    }

    public enum UpdateCheckResult
    {
        UpToDate,
        Updating,
        Busy,
        Failed,
    }

    public enum UpdateState
    {
        Idle,
        Downloading,
        Staging,
        Ready,
    }
}
