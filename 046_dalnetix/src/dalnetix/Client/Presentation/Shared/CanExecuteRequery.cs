/*
 * Turns a boolean condition into an observable that is re-read each time Refresh is called.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace dalnetix.Client.Presentation.Shared;

public sealed class CanExecuteRequery
{
    private readonly Subject<Unit> _requery = new();

    /// <summary>
    /// StartWith gives each subscriber an immediate value before any Refresh.
    /// </summary>
    public IObservable<bool> When(Func<bool> condition) => _requery
        .StartWith(Unit.Default)
        .Select(_ => condition());

    public void Refresh() => _requery.OnNext(Unit.Default);
}
