namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// What the steps of a running operation share: the user interactions of the host.
/// </summary>
public sealed class EnvironmentOperationContext(IEnvironmentInteraction ui)
{
    public EnvironmentOperationContext(IEnvironmentInteraction ui, LocalSqlServer server, EnvironmentSettings settings) : this(ui)
    {
        Server = server;
        Settings = settings;
    }

    public IEnvironmentInteraction Ui { get; } = ui;

    /// <summary>
    /// The instance the environments' databases are on; null for operations that need none.
    /// </summary>
    public LocalSqlServer? Server { get; }

    public EnvironmentSettings? Settings { get; }

    /// <summary>
    /// The environment the operation made, for the user to open.
    /// </summary>
    public EnvironmentInfo? Result { get; set; }
}
