/*
 * Code-behind for an institution's discount list: InitializeControl creates the sales data view
 * model for the given institution, sets it as DataContext, and then loads the discounts.
 */
using System.Threading;
using System.Windows.Controls;
using dalnetix.Client.Presentation.SalesData;
using TelsaVio.Core.Values;

namespace dalnetix.Client.Smart.Views.SalesData;

/// <summary>
/// Interaction logic for InstitutionDiscountListControl.xaml
/// </summary>
public partial class InstitutionDiscountListControl : UserControl
{
    public InstitutionDiscountListControl()
    {
        InitializeComponent();
    }
    
    public void InitializeControl(InstitutionVO institution)
    {
        var viewModel = new InstitutionSalesDataViewModel(institution);
        DataContext = viewModel;
        // The discount list loads on a thread-pool thread, after DataContext is assigned, so the
        // UI thread does not wait for it.
        ThreadPool.QueueUserWorkItem(_ => viewModel.GetDiscountList());
    }
}
