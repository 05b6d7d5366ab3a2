/*
 * Hosts a history view whose HistoryViewModel comes from DataContext; construction only loads the
 * XAML, and Initialize ignores its parameters.
 */
using System.Windows;
using System.Windows.Controls;
using dalnetix.Client.Presentation.Details;
using dalnetix.Client.Presentation.Shared;

namespace dalnetix.Client.Smart.Views.Details;

public partial class HistoryView : UserControl, IBaseControl<HistoryViewModel>
{
    public HistoryView()
    {
        InitializeComponent();
    }

    public void Initialize(params object[] parameters)
    {
    }

    public HistoryViewModel ViewModel => (HistoryViewModel)DataContext;
}
