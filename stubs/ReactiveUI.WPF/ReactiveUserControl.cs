// Stand-in for ReactiveUI.WPF (not served): ReactiveUserControl<TViewModel>, a WPF UserControl that
// is an IViewFor<TViewModel> of the served ReactiveUI package, so WhenActivated and the binding
// helpers work on it.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Splat;

namespace ReactiveUI;

public class ReactiveUserControl<TViewModel> : UserControl, IViewFor<TViewModel>
    where TViewModel : class
{
    static ReactiveUserControl()
    {
        // Registered once, before the first view is built, so WhenActivated in a view's
        // constructor finds a fetcher for WPF elements.
        lock (typeof(ActivationForViewFetcher))
        {
            if (!Locator.Current.GetServices<IActivationForViewFetcher>().OfType<ActivationForViewFetcher>().Any())
            {
                Locator.CurrentMutable.Register(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));
            }
        }
    }

    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(TViewModel), typeof(ReactiveUserControl<TViewModel>), new PropertyMetadata(null));

    public TViewModel? ViewModel
    {
        get => (TViewModel?)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (TViewModel?)value;
    }
}
