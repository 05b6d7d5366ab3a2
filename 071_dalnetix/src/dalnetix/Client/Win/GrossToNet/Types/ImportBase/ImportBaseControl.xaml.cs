/*
 * Code-behind of the import control: it reads the discount view model from its data context and
 * handles uploading a spreadsheet of discount items and choosing a parent discount. An upload asks
 * for confirmation when items already exist and reads the chosen file. It sends the bytes with the
 * current discount DTO to the local G2N import service, reports warnings, success or errors, and
 * refills the view model from that DTO.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Editors;
using dalnetix.Client.Presentation.Shared;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Microsoft.Win32;

namespace Dalnetix.Client.Win.GrossToNet.Types.ImportBase
{
    public class ImportBaseControl : UserControl, IBaseControl<G2NDiscountDetailViewModel>
    {
        /// <summary>
        /// Required by IBaseControl; the parameters are not used.
        /// </summary>
        public void Initialize(params object[] parameters)
        {
        }

        public G2NDiscountDetailViewModel ViewModel
        {
            // A DataContext of another type makes this cast throw InvalidCastException.
            get { return (G2NDiscountDetailViewModel)DataContext; }
        }

        public DiscountViewModelImport DiscountViewModel
        {
            // Expects the detail's Discount to be an import view model; the cast throws otherwise.
            get { return (DiscountViewModelImport)ViewModel.Discount; }
        }

        protected void UploadFile_Click(object sender, RoutedEventArgs e)
        {
            // Replacing existing items needs an explicit Yes; any other answer cancels before the
            // file dialog opens.
            if (DiscountViewModel.Items != null && DiscountViewModel.Items.Any())
                if (AppMessageBox.Show("Dojde k nahrazení existujících dat. Opravdu chcete pokračovat?", "Dalnetix", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                    return;

            var open = new OpenFileDialog
            {
                CheckFileExists = true,
                Multiselect = false,
                Filter = "Sešity Excel (*.xls, *.xlsx)|*.xls;*.xlsx",
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
        };

            if (open.ShowDialog() != true)
                return;

            byte[] data = null;
            try
            {
                // A read failure, for example a file locked by Excel, ends the handler with a
                // warning before any busy state is set.
                data = System.IO.File.ReadAllBytes(open.FileName);
            }
            catch
            {
                AppMessageBox.Show("Soubor nelze otevřít, zkontrolujte prosím, zda není otevřen v Excelu.", "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            DiscountViewModel.BusyMessage = "Probíhá import dat...";
            DiscountViewModel.SetBusy();

            var importService = Locator.Get<IG2NLocal>("G2NLocal");
            var discount = DiscountViewModel.CreateDto();
            // The same discount DTO is passed to FillViewModel afterwards, so the view shows its
            // items as they stand after this call.
            ImportResultDto importResult = importService.ImportDiscountItems(discount, data);

            if (importResult.Succeeded)
            {
                if (importResult.Warnings.Any())
                    AppMessageBox.Show(string.Join(Environment.NewLine, importResult.Warnings), "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                    AppMessageBox.Show("Import proběhl úspěšně", "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                // On failure the items are cleared, so the refill below shows none rather than a
                // partial import.
                discount.Items.Clear();
                AppMessageBox.Show(string.Join(Environment.NewLine, importResult.Errors), "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // The view model is refilled on success and failure alike, then set idle, and the busy
            // message is cleared last.
            DiscountViewModel.FillViewModel(discount);
            DiscountViewModel.SetIdle();
            DiscountViewModel.BusyMessage = "";
        }

        protected void cmbParent_SelectionChanged(object sender, EventArgs eventArgs)
        {
            // Expects the sender to be a XamComboEditor whose selected item is a G2NDiscountDto; a
            // null selection clears Parent.
            DiscountViewModel.Parent = (G2NDiscountDto)((XamComboEditor)sender).SelectedItem;
        }
    }
}
