namespace Dalnetix.Client.Win.Environments
{
    public enum SqlSetupMode
    {
        /// <summary>
        /// Install, upgrade and patch are the three setup paths.
        /// </summary>
        Install,
        Upgrade,
        Patch,
    }

    public enum SqlServerState
    {
        /// <summary>Service runs, queries answer.</summary>
        Ready,
        /// <summary>No instance on this machine.</summary>
        Install,
        /// <summary>Engine is too old for current databases: upgrade or replace.</summary>
        MajorUpgrade,
        /// <summary>Same generation, lower patch level.</summary>
        Patch,
        /// <summary>
        /// An instance exists but its service is not running.
        /// </summary>
        ServiceNotRunning,
        /// <summary>The instance is registered but its files are gone.</summary>
        Corrupted,
        /// <summary>The service is starting or stopping, or the server takes no logins now (script upgrade, single user).</summary>
        Busy,
        /// <summary>The service runs (or cannot be asked) but no connection could be made.</summary>
        Unreachable,
    }
}
