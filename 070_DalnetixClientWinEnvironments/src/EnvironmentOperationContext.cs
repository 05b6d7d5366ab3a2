namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// What the steps of a running operation share: the user interactions of the host.
/// </summary>
public sealed class EnvironmentOperationContext(IEnvironmentInteraction ui)
{
    public IEnvironmentInteraction Ui { get; } = ui;
}
