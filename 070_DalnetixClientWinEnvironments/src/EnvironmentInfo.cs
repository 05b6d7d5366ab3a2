using Dalnetix.Client.Win.Environments.Resources;
using Dalnetix.Client.Win.Environments.Tunnel;

namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// One environment: a database on the local SQL Server instance, or a remote one reached through
/// a tunnel. A database name reads "COMPANY_COUNTRY", optionally followed by a name of its own, and
/// "_TRAINING" for the training copy.
/// </summary>
/// <param name="dbName">The database.</param>
/// <param name="customerName">The customer the environment belongs to, when known.</param>
/// <param name="appPath">The folder of the installation that set the environment up, when there was one.</param>
public sealed class EnvironmentInfo(string dbName, string? customerName, string? appPath)
{
    public const string TrainingMarker = "_TRAINING";

    /// <summary>
    /// The database of the environment.
    /// </summary>
    public string DbName { get; } = dbName;

    /// <summary>
    /// The customer the environment belongs to; null when unknown.
    /// </summary>
    public string? CustomerName { get; } = customerName;

    /// <summary>
    /// The folder of the (legacy) installation of the environment; null when there is none.
    /// </summary>
    public string? AppPath { get; } = appPath;

    /// <summary>
    /// The remote environment, for one reached through a tunnel; otherwise null.
    /// </summary>
    public RemoteEnvironment? Remote { get; private init; }

    public bool IsTunnel => Remote is not null;

    /// <summary>
    /// Whether the database is the training copy of another one.
    /// </summary>
    public bool IsTraining => DbName.EndsWith(TrainingMarker, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The database the training copy belongs to, or this one.
    /// </summary>
    public string MainDbName => IsTraining ? DbName[..^TrainingMarker.Length] : DbName;

    public string Company => Parts.Length > 0 ? Parts[0] : DbName;

    public string Country => Parts.Length > 1 ? Parts[1] : "";

    /// <summary>
    /// "COMPANY COUNTRY", then " - " and the database's own name when it has one, then the training
    /// marker for a training copy; a remote one shows its tenant's name and the remote marker.
    /// </summary>
    public string DisplayName
    {
        get
        {
            if (Remote is not null)
                return (Remote.TenantName ?? Remote.EnrollmentCode) + EnvironmentTexts.RemoteSuffix;

            string name = string.Join(" ", new[] { Company, Country }.Where(p => p.Length > 0));
            if (Parts.Length > 2)
                name += " - " + string.Join(" ", Parts[2..]);
            return IsTraining ? name + EnvironmentTexts.TrainingSuffix : name;
        }
    }

    private string[] Parts => MainDbName.Split('_', StringSplitOptions.RemoveEmptyEntries);

    /// <summary>
    /// The environment of a remote one; its database is the one the last lease named.
    /// </summary>
    public static EnvironmentInfo ForTunnel(RemoteEnvironment remote) =>
        new(remote.DbName ?? remote.EnrollmentCode, remote.TenantName, null) { Remote = remote };

    public override string ToString() => DisplayName;
}
