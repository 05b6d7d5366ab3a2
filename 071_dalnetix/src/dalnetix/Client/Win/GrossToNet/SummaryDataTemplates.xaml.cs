/*
 * Code-behind for the SummaryDataTemplates XAML. It relays validation errors from bound controls
 * to their view model and opens an institution detail form when a customer-code grid row is
 * double-clicked.
 */
using System.Windows;
using System.Windows.Controls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Infragistics.Controls.Grids;
using Infragistics.Windows.Editors;
using TelsaVio.Client.Win.Base.Services;

namespace Dalnetix.Client.Win.GrossToNet
{
    public partial class SummaryDataTemplates
    {
        public SummaryDataTemplates()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes true when an error is added and false when one is removed, so the view model
        /// learns both when an error appears and when it clears.
        /// </summary>
        private void Validation_OnError(object sender, ValidationErrorEventArgs e)
        {
            // The cast throws if sender is not a FrameworkElement; the null check below only
            // handles a null sender.
            var control = (FrameworkElement) sender;
            if (control == null) return;

            var viewModel = control.DataContext as dalnetix.Client.Presentation.Shared.BaseViewModel;
            if (viewModel == null) return;

            viewModel.ValidationError(e.Action == ValidationErrorEventAction.Added);
        }

        /// <summary>
        /// Only rows bound to a CustomerCodeViewModel whose Selected entry has an InstitutionId
        /// open the form; all other double-clicks are ignored.
        /// </summary>
        private void XamGrid_OnCellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            if (e.Cell.Row.Data is CustomerCodeViewModel model)
            {
                if (model.Selected?.InstitutionId != null)
                {
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, new TelsaVio.Core.Values.InstitutionVO(model.Selected.InstitutionId.Value), true);
                }
            }
        }
    }
}
