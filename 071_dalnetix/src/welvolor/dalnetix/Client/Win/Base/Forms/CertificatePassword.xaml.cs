/*
 * Modal dialog that asks for a certificate password and hands it back through a view model
 * supplied by Initialize: OK copies the password box into ViewModel.Password and closes with true,
 * Cancel closes with false.
 */
using System.Linq;
using System.Windows;
using dalnetix.Client.Presentation.Shared;
using welvolor.dalnetix.Client.Win.Base.Forms.ViewModel;

namespace welvolor.dalnetix.Client.Win.Base.Forms
{
    public partial class CertificatePassword : Window, IBaseControl<CertificatePasswordViewModel>
    {
        #region Implementation of IBaseControl

        public CertificatePasswordViewModel ViewModel => (CertificatePasswordViewModel)DataContext;

        public CertificatePassword()
        {
            InitializeComponent();
        }

        /// <inheritdoc />
        public void Initialize( params object[] parameters )
        {
            // The first CertificatePasswordViewModel among the arguments is used; with none,
            // ViewModel is null.
            DataContext = parameters.OfType<CertificatePasswordViewModel>().FirstOrDefault();
        }

        #endregion

        #region Form events

        private void OK_Click( object sender, RoutedEventArgs e )
        {
            // The password is copied only on OK, so Cancel leaves the model's Password untouched.
            ViewModel.Password = txtPassword.Password;
            DialogResult = true;
            Close();
        }

        private void Cancel_Click( object sender, RoutedEventArgs e )
        {
            DialogResult = false;
            Close();
        }

        #endregion
    }
}
