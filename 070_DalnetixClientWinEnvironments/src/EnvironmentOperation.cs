using System.ComponentModel;
using Serilog;

namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// A named run of steps, one after the other, with the progress of the whole. The cleanup step,
/// when there is one, runs after a step failed, to take back what the earlier steps did.
/// </summary>
public sealed class EnvironmentOperation : INotifyPropertyChanged
{
    private static readonly ILogger Log = Serilog.Log.ForContext<EnvironmentOperation>();

    private EnvironmentStep? _currentStep;

    public EnvironmentOperation(string title, IReadOnlyList<EnvironmentStep> steps, EnvironmentStep? cleanup)
    {
        Title = title;
        Steps = steps;
        Cleanup = cleanup;
        foreach (EnvironmentStep step in steps)
            step.PropertyChanged += Step_PropertyChanged;
    }

    public string Title { get; }

    public IReadOnlyList<EnvironmentStep> Steps { get; }

    public EnvironmentStep? Cleanup { get; }

    /// <summary>
    /// The progress of the whole, 0 to 100: each step counts by its weight.
    /// </summary>
    public int Progress
    {
        get
        {
            int total = Steps.Sum(s => s.Weight);
            return total <= 0 ? 0 : Steps.Sum(s => s.Weight * s.Progress) / total;
        }
    }

    public EnvironmentStep? CurrentStep
    {
        get => _currentStep;
        private set
        {
            _currentStep = value;
            OnPropertyChanged(nameof(CurrentStep));
        }
    }

    /// <summary>
    /// The message of the failure that stopped the operation, if an exception stopped it.
    /// </summary>
    public string? Error { get; private set; }

    /// <summary>
    /// The environment the operation made, once it succeeded; null when it makes none.
    /// </summary>
    public EnvironmentInfo? Result { get; private set; }

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Runs the steps against the local server and the environment settings, with the host's user
    /// interactions.
    /// </summary>
    public async Task<bool> RunAsync(LocalSqlServer server, EnvironmentSettings settings, IEnvironmentInteraction ui,
        CancellationToken cancellationToken = default)
    {
        var context = new EnvironmentOperationContext(ui, server, settings);
        bool ok = await RunAsync(context, cancellationToken).ConfigureAwait(false);
        Result = ok ? context.Result : null;
        return ok;
    }

    /// <summary>
    /// Runs the steps in order and stops at the first one that fails; true when all succeeded.
    /// </summary>
    public async Task<bool> RunAsync(EnvironmentOperationContext context, CancellationToken cancellationToken = default)
    {
        Error = null;
        foreach (EnvironmentStep step in Steps)
        {
            CurrentStep = step;
            step.State = EnvironmentStepState.Running;
            bool ok;
            try
            {
                ok = await step.RunAsync(context, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Log.Error(e, "Step {Step} of {Operation} failed", step.Name, Title);
                Error = e.Message;
                ok = false;
            }

            if (!ok)
            {
                step.State = EnvironmentStepState.Failed;
                await RunCleanupAsync(context).ConfigureAwait(false);
                return false;
            }

            step.Progress = 100;
            step.State = EnvironmentStepState.Done;
        }
        return true;
    }

    private async Task RunCleanupAsync(EnvironmentOperationContext context)
    {
        if (Cleanup is null) return;
        CurrentStep = Cleanup;
        try
        {
            // Not cancellable: the cleanup takes back the work of a run that was itself cancelled.
            Cleanup.State = await Cleanup.RunAsync(context, CancellationToken.None).ConfigureAwait(false)
                ? EnvironmentStepState.Done : EnvironmentStepState.Failed;
        }
        catch (Exception e)
        {
            Log.Error(e, "Cleanup of {Operation} failed", Title);
            Cleanup.State = EnvironmentStepState.Failed;
        }
    }

    private void Step_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(EnvironmentStep.Progress))
            OnPropertyChanged(nameof(Progress));
    }

    private void OnPropertyChanged(string propertyName) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
