/*
 * Asks for a certificate password through a GUI request and hands it back as ReturnObject, with
 * the option of reusing the last password entered in this session. DisplayDialog either returns
 * the cached password at once or opens the form and subscribes to the shared completion event.
 * browse_DialogCompletedExt then filters by token, sets the result, unsubscribes and stores the
 * remember-password choice in the user settings.
 */
using welvolor.dalnetix.Core.Objects;
using dalnetix.Client.Presentation.Shared;
using TelsaVio.Client.Win.Base.Services;
using System;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.Base.Forms.ViewModel
{
    public class CertificatePasswordViewModel : BaseViewModel
    {
        private readonly GuiRequestor.DialogListener _browseDL = new GuiRequestor.DialogListener();
        private string _password = "";
        private string _CertificateFilePath = "";
        private bool _rememberPassword;
        /// <summary>
        /// User-setting key under which RememberPassword is stored as "True" or "False".
        /// </summary>
        private const string CertificatePasswordRememberPasswordKey = "CertificatePassword\\RememberPassword";

        public CertificatePasswordViewModel() : base()
        {
            this._browseDL.EventExtHandler = new GuiRequestor.DialogCompletedEventHandler(this.browse_DialogCompletedExt);
            // A missing or unparsable setting leaves _rememberPassword false.
            bool.TryParse(AppSession.Instance.WinClientUserSetting.GetWinClientUserSetting(CertificatePasswordRememberPasswordKey), out _rememberPassword);
        }

        public CertificatePasswordViewModel(string certificateFilePath) : this()
        {
            this.CertificateFilePath = certificateFilePath;
        }

        public string CertificateFilePath
        {
            get { return this._CertificateFilePath; }
            set
            {
                this._CertificateFilePath = value;
                this.RaisePropertyChanged("CertificateFilePath");
            }
        }

        public string Password
        {
            get { return this._password; }
            set
            {
                this._password = value;
                this.RaisePropertyChanged("Password");
            }
        }

        public bool RememberPassword
        {
            get { return this._rememberPassword; }
            set
            {
                this._rememberPassword = value;
                this.RaisePropertyChanged(nameof(RememberPassword));
            }
        }

        public void DisplayDialog(Form parentForm)
        {
            // Skips the dialog when remembering is on and a password is cached, unless Shift is
            // held, which forces the prompt again.
            if (this.RememberPassword &&
                !string.IsNullOrEmpty(AppSession.Instance.LastCertificatePassword) &&
                (Control.ModifierKeys != Keys.Shift))
            {
                this.ReturnObject = AppSession.Instance.LastCertificatePassword;
                return;
            }

            // A new token for each request lets the completion handler ignore events raised for
            // other dialogs on the shared GuiRequestor event.
            this._browseDL.NewToken();
            GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += this._browseDL.EventExtHandler;
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.CertificatePassword, this._browseDL.Token, this, parentForm);
        }

        private void browse_DialogCompletedExt(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                if (e == null || e.Token == null)
                {
                    return;
                }

                // Events for other tokens are ignored and leave this subscription in place.
                if (!e.Token.Equals(this._browseDL.Token))
                {
                    return;
                }

                // Only OK returns and caches the password; any other result yields null.
                if (e.DialogResult.Equals(DialogResult.OK))
                {
                    this.ReturnObject = this.Password;
                    AppSession.Instance.LastCertificatePassword = this.Password;
                }
                else
                {
                    this.ReturnObject = null;
                }

                // The subscription is removed once the matching dialog has completed, so the next
                // DisplayDialog call subscribes afresh.
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= this._browseDL.EventExtHandler;

                var winClientUserSetting = AppSession.Instance.WinClientUserSetting;
                // The remember choice is saved after every completed prompt, whatever its result.
                winClientUserSetting.UpdateWinClientUserSetting(CertificatePasswordRememberPasswordKey, this.RememberPassword.ToString());
                winClientUserSetting.SaveDirty(AppSession.Instance.CurrentUser.Values);

            }
            catch (Exception ex2)
            {
                AppSession.showErrorMessage(ex2);
            }
        }

        public override void UninitializeData()
        {
            this.Password = null;
            this.CertificateFilePath = null;
            this.RememberPassword = false;
            base.UninitializeData();
        }
    }
}
