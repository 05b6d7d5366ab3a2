/*
 * User control bound to a ProfilePictureViewModel. When an OAuth login is requested, it opens a
 * modal window on the UI thread that hosts a WebBrowser pointed at the login URI.
 */
using Dalnetix.Core.Values;
using Dalnetix.Social.Presentation;
using Dalnetix.Social.Views.Presentation;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Dalnetix.Social.Views
{
    /// <summary>
    /// Interaction logic for ProfilePictureView.xaml
    /// </summary>
    public partial class ProfilePictureView : UserControl
    {
        /// <summary>
        /// Holds the most recent login window; each request replaces it.
        /// </summary>
        private Window _loginWindow;

        public ProfilePictureView()
        {
            InitializeComponent();
        }

        public ProfilePictureViewModel ViewModel
        {
            get { return (ProfilePictureViewModel)DataContext; }
        }

        /// <summary>
        /// The event may come from a worker thread. WPF windows must be created on the dispatcher
        /// thread, so the call runs directly or through a synchronous Invoke.
        /// </summary>
        private void FacebookConnector_OAuthRequested(object sender, OAuthEventArgs e)
        {
            var showLoginForm = new Action(delegate()
                {
                    ShowLoginForm(e.OAuthUri);
                });

            if (Dispatcher.CheckAccess())
            {
                showLoginForm();
            }
            else
            {
                Dispatcher.Invoke(showLoginForm);
            }
        }

        private void ShowLoginForm(Uri loginUri)
        {
            _loginWindow = new Window();
            _loginWindow.Title = "Facebook logon";

            var browser = new WebBrowser();
            browser.Navigating += browser_Navigating;
            _loginWindow.Content = browser;

            browser.Navigate(loginUri);

            // ShowDialog blocks until the window closes; when reached through Invoke, the raising
            // thread waits as well.
            _loginWindow.ShowDialog();
        }

        private void browser_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
        }
    }
}
