/*
 * Code-behind for the voucher detail window. The constructor sets the title and icon, the view
 * model is read from DataContext, and the save button handler calls the view model's Save and
 * reports the outcome in a message box.
 */
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.WinClient.Controls.TransferOrder.ViewModels;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    /// <summary>
    /// Interaction logic for VoucherDetail.xaml
    /// </summary>
    public partial class VoucherDetail : Window, IBaseControl<VoucherDetailViewModel>
    {
        #region Constructors

        public VoucherDetail()
        {
            InitializeComponent();
            Title = Strings.tbData_ShowVoucherDetail;
            // The WinForms icon is turned into a GDI bitmap handle and then into a WPF
            // BitmapSource, because a WPF Window's Icon needs an ImageSource.
            Icon = Imaging.CreateBitmapSourceFromHBitmap(ImageListFRM.GetIcon(ImageListFRM.Icons.adOrderByAssortment).ToBitmap().GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        #endregion

        #region Implementation of IBaseControl

        public void Initialize(params object[] parameters)
        {
        }

        public VoucherDetailViewModel ViewModel
        {
            // The cast expects DataContext to be a VoucherDetailViewModel, and any other type
            // throws InvalidCastException.
            get { return (VoucherDetailViewModel)DataContext; }
        }

        #endregion
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            // The owning window is disabled while Save runs so it takes no further input, and it
            // is re-enabled after the message box closes.
            window.IsEnabled = false;
            var actionResultDto = ViewModel.Save();
            if (actionResultDto?.IsValid == true) {
                AppMessageBox.Show(window, Strings.msg_ActionCompleted, "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Information);
                
            } else {
                var message = Strings.TO_Validation_Errors;
                // A null result counts as failure. Listed errors are appended one per line, so
                // errors A and B give the validation heading, then A, then B.
                if (actionResultDto?.ErrorMessages?.Any() == true) {
                    message += Environment.NewLine + string.Join(Environment.NewLine, actionResultDto.ErrorMessages);
                }
                AppMessageBox.Show(window, message, "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            window.IsEnabled = true;
        }
    }
}
