// Stand-in for ReactiveUI.WPF: tells ReactiveUI when a WPF element is activated (Loaded) and
// deactivated (Unloaded), so WhenActivated blocks of WPF views run and are disposed.
using System;
using System.Reactive.Linq;
using System.Windows;

namespace ReactiveUI;

public class ActivationForViewFetcher : IActivationForViewFetcher
{
    public int GetAffinityForView(Type view) =>
        typeof(FrameworkElement).IsAssignableFrom(view) ? 10 : 0;

    public IObservable<bool> GetActivationForView(IActivatableView view)
    {
        if (view is not FrameworkElement element)
        {
            return Observable.Return(false);
        }

        var loaded = Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => element.Loaded += h, h => element.Loaded -= h)
            .Select(_ => true);
        var unloaded = Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => element.Unloaded += h, h => element.Unloaded -= h)
            .Select(_ => false);

        // An element already in a loaded tree counts as active from the start.
        return loaded.Merge(unloaded)
            .StartWith(element.IsLoaded)
            .DistinctUntilChanged();
    }
}
