/*
 * Edits a discount in a WPF window whose DataContext is a DiscountViewModelBase. Clicking the
 * header turns header editing on, and the show-detail button turns it off. Import reads one chosen
 * .xls/.xlsx file into bytes and passes them to ViewModel.Import. Its callback reports the outcome
 * and then reloads the items from the returned discount.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.GrossToNet.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet
{
    public partial class DiscountDetail : Window, IBaseControl<DiscountViewModelBase>
    {
        public DiscountDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent runs before the view
        /// model is bound.
        /// </summary>
        public DiscountDetail(DiscountViewModelBase viewModel) : this()
        {
            DataContext = viewModel;
        }

        /// <summary>
        /// Casts on each access: a DataContext of another type throws InvalidCastException, and an
        /// unset one yields null, so the handlers below fail.
        /// </summary>
        public DiscountViewModelBase ViewModel => (DiscountViewModelBase)DataContext;

        private void Header_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ViewModel.EditHeader = true;
        }

        private void ShowDetail_OnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.EditHeader = false;
        }

        public void Initialize(params object[] parameters)
        {
        }

        private void Import_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog();

            dialog.CheckFileExists = true;
            dialog.Multiselect = false;
            dialog.Filter = "Sešity Excel (*.xls, *.xlsx)|*.xls;*.xlsx";

            if (dialog.ShowDialog() != true)
                return;

            byte[] bytes;

            // Any read failure, such as the file being locked by another program, ends in a
            // warning instead of an exception.
            try
            {
                bytes = System.IO.File.ReadAllBytes(dialog.FileName);
            }
            catch
            {
                AppMessageBox.Show("Soubor nelze otevřít, zkontrolujte prosím, zda není otevřen v Excelu.", "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.None);

                return;
            }

            ViewModel.Import(bytes, (ImportResultDto result) =>
            {
                if (result.Succeeded)
                {
                    // Warnings are joined one per line into a single message; a success notice
                    // appears only when there are none.
                    if (result.Warnings.Any())
                        AppMessageBox.Show(string.Join(Environment.NewLine, result.Warnings), "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.None);
                    else
                        AppMessageBox.Show("Import proběhl úspěšně", "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None);
                }
                else
                {
                    // On failure the returned items are cleared, so the GetItems call below shows
                    // an empty list rather than partly imported rows.
                    result.Discount.Items.Clear();
                    AppMessageBox.Show(string.Join(Environment.NewLine, (IEnumerable<string>)result.Errors), "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None);
                }

                // Runs on both paths, so the view always reflects the discount returned by the
                // import.
                ViewModel.GetItems(result.Discount);
            });
        }
    }
}
