using System.ComponentModel;

namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// One step of an environment operation. Weight is its share of the operation's progress; Progress
/// runs from 0 to 100 within the step.
/// </summary>
public abstract class EnvironmentStep(string name, int weight) : INotifyPropertyChanged
{
    private int _progress;
    private string? _detail;
    private EnvironmentStepState _state = EnvironmentStepState.Pending;

    public string Name { get; } = name;

    public int Weight { get; } = weight;

    public int Progress
    {
        get => _progress;
        protected internal set
        {
            _progress = Math.Clamp(value, 0, 100);
            OnPropertyChanged(nameof(Progress));
        }
    }

    /// <summary>
    /// What the step is doing at the moment, when it says more than its name.
    /// </summary>
    public string? Detail
    {
        get => _detail;
        protected set
        {
            _detail = value;
            OnPropertyChanged(nameof(Detail));
        }
    }

    public EnvironmentStepState State
    {
        get => _state;
        internal set
        {
            _state = value;
            OnPropertyChanged(nameof(State));
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Runs the step; false when it failed or was refused, and the operation stops there.
    /// </summary>
    public abstract Task<bool> RunAsync(EnvironmentOperationContext context, CancellationToken cancellationToken);

    protected void OnPropertyChanged(string propertyName) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
