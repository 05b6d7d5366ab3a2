/*
 * Code-behind for the transfer order detail view that forwards most handlers to
 * OrderDetailViewModel, read from DataContext. Action buttons run a state machine transition named
 * by the button's Tag while the owning window is disabled, then report success or validation
 * errors. Choosing a template swaps four content templates by a resource key built from the
 * module's template prefix and the template's FSM type key. Importing items from an .xlsx file
 * asks for confirmation when items already hold values and reports the text returned by the view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using Welvolor.StateMachine;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values.TransferOrder;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core.Dto;
using Dalnetix.WinClient.Base.Controls;
using Dalnetix.WinClient.Controls.TransferOrder.ViewModels;
using Microsoft.Win32;
using System.Linq;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Core.ServiceLocator;
using TelsaVio.Client.Win.Base.Services;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    /// <summary>
    /// Interaction logic for OrderDetail.xaml
    /// </summary>
    public partial class OrderDetail : IBaseControl<OrderDetailViewModel>
    {
        public OrderDetail()
        {
            InitializeComponent();
        }
        public void Initialize(params object[]? parameters)
        {
            Title = Strings.TO_Detail;

            // Deferred to Loaded so the focus call happens once the box is displayed.
            cmbInstitution.Loaded += (sender, e) => ((FocusableAutoCompleteBox)sender).Focus();
        }

        public OrderDetailViewModel ViewModel => (OrderDetailViewModel)this.DataContext;

        private void PrintButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Print();
        }

        private void ActionButton_Click(object sender, RoutedEventArgs e)
        {
            var parent = Window.GetWindow(this);
            // Disabling the whole window blocks further clicks while the transition runs; every
            // path through the callback re-enables it.
            parent.IsEnabled = false;
            ViewModel.ExecuteTransition(((Button)sender).Tag.ToString(), ret =>
            {
                // These results are treated as not final, so the window is re-enabled with no
                // message shown.
                if (ret?.Result is StateMachineActionResult.Validating or StateMachineActionResult.Processing)
                {
                    parent.IsEnabled = true;
                    return;
                }

                // A null result falls to the error branch, since null?.IsValid is not true.
                if (ret?.IsValid == true)
                    AppMessageBox.Show(parent, Strings.msg_ActionCompleted, "Inception", MessageBoxButton.OK, MessageBoxImage.Information);
                else
                {
                    var msg = Strings.TO_Validation_Errors;
                    // Error messages, when present, are appended one per line below the generic
                    // validation text.
                    if (ret?.ErrorMessages?.Any() == true) msg += $"{Environment.NewLine}{string.Join(Environment.NewLine, ret.ErrorMessages)}";
                    AppMessageBox.Show(parent, msg, "Inception", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                parent.IsEnabled = true;
            });
        }

        private void Validation_OnError(object sender, ValidationErrorEventArgs e)
        {
            // Passes true when a binding error is added and false when one is removed.
            ViewModel.ValidationError(e.Action == ValidationErrorEventAction.Added);
        }

        private void cmbTemplate_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var moduleSetting = AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>();
            var prefix = moduleSetting.WPF_TemplatePrefix;

            // The view model is notified before the null check, so clearing the template still
            // reaches it but leaves the current content templates in place.
            ViewModel.TemplateChanged();
            if (ViewModel.Order.Template == null)
                return;
            // With prefix "A" and FSMTypeKey "B" the key is OrderDetailTemplate_A_B; a missing key
            // or a resource that is not a DataTemplate falls back to the generic
            // OrderDetailTemplate. The three lines below follow the same pattern.
            OrderDetailCc.ContentTemplate = (Resources[$"OrderDetailTemplate_{prefix}_{ViewModel.Order.Template.FSMTypeKey}"] as DataTemplate ??
                                             Resources["OrderDetailTemplate"]) as DataTemplate;
            ItemsControl.ContentTemplate = (Resources[$"OrderItemTemplate_{prefix}_{ViewModel.Order.Template.FSMTypeKey}"] as DataTemplate ?? Resources["OrderItemTemplate"]) as DataTemplate;
            SummaryCc.ContentTemplate = (Resources[$"OrderSummaryTemplate_{prefix}_{ViewModel.Order.Template.FSMTypeKey}"] as DataTemplate ?? Resources["OrderSummaryTemplate"]) as DataTemplate;
            InstitutionDetailCc.ContentTemplate = (Resources[$"InstitutionDetailTemplate_{prefix}_{ViewModel.Order.Template.FSMTypeKey}"] as DataTemplate ?? Resources["InstitutionDetailTemplate"]) as DataTemplate;
        }

        public void ImportItems(object sender, EventArgs e)
        {
            // Confirmation appears only when some existing item reports a value; answering No
            // abandons the import before the file dialog opens.
            if (ViewModel.Items.Any(i => i.HasValue()))
            {
                if (AppMessageBox.Show(Strings.WarnOrderNotEmpty, Strings.TransferOrders, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                    return;
            }

            var openFileDialog = new OpenFileDialog()
            {
                Filter = $"{Strings.ExcelSheets}|*.xlsx",
            };

            if (openFileDialog.ShowDialog() != true)
                return;

            try
            {
                // A null or empty return means success; otherwise the text is formatted into the
                // ImportFailed message. The items change is raised in both cases before the
                // message.
                var ret = ViewModel.ImportItems(openFileDialog.FileName);
                ViewModel.RaiseItemsChanged();
                if (string.IsNullOrEmpty(ret))
                    AppMessageBox.Show(Strings.ImportSucceeded, Strings.TransferOrders, MessageBoxButton.OK, MessageBoxImage.Information);
                else
                    AppMessageBox.Show(String.Format(Strings.ImportFailed, ret), Strings.TransferOrders, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exception)
            {
                // Exceptions from the import or the change notification end here instead of
                // reaching the caller.
                AppSession.showErrorMessage(exception, "Unable to import items");
            }
        }

        private void ExportTemplateForImportItems(object sender, RoutedEventArgs e)
        {
            try
            {
                // A false return and a thrown exception are reported with separate messages.
                if (!ViewModel.ExportTemplateForImportItems())
                {
                    AppMessageBox.Show("Unable to export excel TO Items import template.", Strings.TransferOrders, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, "Unable to export TO Items import template.");
            }
        }

        private void SearchContract_Clicked(object sender, RoutedEventArgs e)
        {
            ViewModel.SearchContracts();
        }

        private void CopyToClipboard(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ViewModel.CopyToClipboard();
        }
    }
}
