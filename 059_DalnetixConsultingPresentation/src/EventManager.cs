using System;
using System.Reactive.Subjects;

namespace Dalnetix.Consulting.Presentation;

/// <summary>
/// Central in-process event bus used across the presentation layer.
/// </summary>
public class EventManager
{
    /// <summary>
    /// Single shared instance; the constructor is private, so this is the only bus.
    /// </summary>
    public static EventManager Instance { get; } = new EventManager();

    private readonly Subject<Contract> _recalculate = new Subject<Contract>();

    private EventManager() { }

    /// <summary>
    /// Stream of contracts that should be recalculated.
    /// </summary>
    public IObservable<Contract> Recalculate => _recalculate;

    public void PublishRecalculate(Contract contract)
    {
        // Delivered synchronously to current subscribers on the caller's thread; late subscribers
        // miss earlier items.
        _recalculate.OnNext(contract);
    }
}
