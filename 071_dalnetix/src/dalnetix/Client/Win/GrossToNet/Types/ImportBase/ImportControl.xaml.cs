/*
 * Handles an import view's two buttons. Upload reads a user-chosen Excel workbook into bytes and
 * passes them to the DiscountViewModelImport in DataContext. Its Import callback reports warnings
 * or errors and refills the view model. Download asks the view model to generate an Excel file.
 * The upload steps run in a fixed order: confirm replacement, pick the file, read the bytes, clear
 * the items, then import.
 */
using Microsoft.Win32;
using Spring.Context;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;

namespace Dalnetix.Client.Win.GrossToNet.Types.ImportBase
{
    /// <summary>
    /// Interaction logic for ImportControl.xaml
    /// </summary>
    public partial class ImportControl : UserControl
    {
        public ImportControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast runs on each access. A DataContext of another type throws InvalidCastException,
        /// and a null DataContext makes ViewModel null.
        /// </summary>
        public DiscountViewModelImport ViewModel => (DiscountViewModelImport)this.DataContext;

        protected void UploadFile_Click(object sender, RoutedEventArgs e)
        {

            // Clearing happens only after the user confirms and the file has been read, so
            // cancelling the file dialog or failing to read the file keeps the existing items.
            if (ViewModel.Items != null && ViewModel.Items.Any())
            {
                // The question is asked only when items already exist. Any answer other than Yes
                // leaves the data untouched.
                if (AppMessageBox.Show("Dojde k nahrazení existujících dat. Opravdu chcete pokračovat?", "Dalnetix", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    return;
                }
            }

            var fileDialog = new OpenFileDialog
            {
                CheckFileExists = true,
                Multiselect = false,
                Filter = "Sešity Excel (*.xls, *.xlsx)|*.xls;*.xlsx"
            };

            // ShowDialog returns bool?, so both false and null count as a cancel.
            if (fileDialog.ShowDialog() != true)
            {
                return;
            }

            byte[] result;
            try
            {
                // Any read failure, such as the file being locked by another program, is caught
                // here and reported as a warning.
                result = File.ReadAllBytes(fileDialog.FileName);
            }
            catch
            {
                AppMessageBox.Show("Soubor nelze otevřít, zkontrolujte prosím, zda není otevřen v Excelu.", "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            ViewModel.Items?.Clear();

            ViewModel.Import(result, (importResult) =>
            {
                if (importResult.Succeeded)
                {
                    if (importResult.Warnings.Any())
                    {
                        AppMessageBox.Show(string.Join(Environment.NewLine, importResult.Warnings), "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else
                    {
                        AppMessageBox.Show("Import proběhl úspěšně", "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else
                {
                    // On failure the returned discount's items are emptied, so FillViewModel shows
                    // no partial rows. ImportedDiscounts is still taken from the result.
                    importResult.Discount.Items.Clear();
                    AppMessageBox.Show(string.Join(Environment.NewLine, importResult.Errors), "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                ViewModel.FillViewModel(importResult.Discount);
                ViewModel.ImportedDiscounts = importResult.ImportedDiscounts;
            });
        }


        /// <summary>
        /// This is an async void event handler, so an exception from GenerateExcel is not caught
        /// here and surfaces on the UI dispatcher.
        /// </summary>
        protected async void DownloadFile_Click(object sender, RoutedEventArgs e)
        {
            await ViewModel.GenerateExcel();
        }
    }
}
