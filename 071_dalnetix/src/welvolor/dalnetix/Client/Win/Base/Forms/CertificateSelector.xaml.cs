/*
 * Modal dialog over a CertificateSelectorViewModel handed in through Initialize. Two WinForms file
 * pickers write the chosen certificate path and visible-signature image path into the view model,
 * and OK or Cancel sets DialogResult for the caller of ShowDialog.
 */
using System.Linq;
using System.Windows;
using dalnetix.Client.Presentation.Shared;
using welvolor.dalnetix.Client.Win.Base.Forms.ViewModel;
using welvolor.dalnetix.Client.Win.App.Themes;
using dalnetix.Client.Win.SharedStrings.Resources;

namespace welvolor.dalnetix.Client.Win.Base.Forms
{
    public partial class CertificateSelector : DialogWindowBase, IBaseControl<CertificateSelectorViewModel>
    {
        #region Implementation of IBaseControl

        public CertificateSelectorViewModel ViewModel => (CertificateSelectorViewModel)DataContext;

        public CertificateSelector()
        {
            InitializeComponent();
        }

        /// <inheritdoc />
        public void Initialize( params object[] parameters )
        {
            // The first CertificateSelectorViewModel among the arguments is used; with none,
            // DataContext and ViewModel are null.
            DataContext = parameters.OfType<CertificateSelectorViewModel>().FirstOrDefault();
        }

        #endregion

        #region Form events

        private void OK_Click( object sender, RoutedEventArgs e )
        {
            // On a window shown with ShowDialog, setting DialogResult also closes it.
            DialogResult = true;
        }

        private void Browse_OnClick( object sender, RoutedEventArgs e )
        {
            // One filter entry covers .pfx, .p12 and .cer files; the view model changes only when
            // the picker returns OK.
            var dialog = new System.Windows.Forms.OpenFileDialog { Filter = Strings.CertificateFiles + "|*.pfx;*.p12;*.cer" };

            if ( dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK )
            {
                ViewModel.CertificateFilePath = dialog.FileName;
            }
        }

        private void BrowseSignatureFile_OnClick( object sender, RoutedEventArgs e )
        {
            var dialog = new System.Windows.Forms.OpenFileDialog { Filter = Strings.ImageFiles + " (*.jpg;*.png;*.bmp)|*.jpg;*.png;*.bmp" };

            if ( dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK )
            {
                // Cancelling the picker keeps the previous image path.
                ViewModel.VisibleSignatureImageFilePath = dialog.FileName;
            }
        }

        private void Cancel_Click( object sender, RoutedEventArgs e )
        {
            DialogResult = false;
        }

        #endregion
    }
}
