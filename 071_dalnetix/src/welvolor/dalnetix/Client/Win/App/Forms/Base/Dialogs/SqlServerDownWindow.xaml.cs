using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using welvolor.dalnetix.Client.Win.App.Themes;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using dalnetix.Client.Win.SharedStrings.Resources;
using Serilog;
using WpfImaging = System.Windows.Interop.Imaging;

namespace welvolor.dalnetix.Client.Win.App.Forms.Base.Dialogs
{
    /// <summary>
    /// Warn window shown when the SQL Server is not to be reached.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The window checks the SQL Server service every second while a count down runs.
    /// Once the service is running, trying again is offered as the default button; when
    /// the count down has expired the window closes with a request to try again.
    /// </para>
    /// </remarks>
    public partial class SqlServerDownWindow : DialogWindowBase
    {
        /// <summary>
        /// With a one-second timer, the window closes with a try-again result after 20 ticks unless
        /// the user closes it first.
        /// </summary>
        private const int CountdownSeconds = 20;

        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        /// <summary>
        /// Counts down once per tick; reaching 0 ends the dialog.
        /// </summary>
        private int _secondsLeft = CountdownSeconds;

        /// <summary>
        /// Guards against overlapping checks when a status query takes longer than the one-second
        /// tick.
        /// </summary>
        private bool _checking;

        /// <summary>
        /// Ensures the buttons are swapped and focus moved only once, on the first Running status.
        /// </summary>
        private bool _running;

        private static readonly ILogger Log = Serilog.Log.ForContext<SqlServerDownWindow>();


        public SqlServerDownWindow()
        {
            InitializeComponent();
            btnTryAgain.Content = Mnemonic.ToWpf(Strings.btnTryAgain);
            btnClose.Content = Mnemonic.ToWpf(Strings.cmdClose);
            // Shows Unknown until the first check completes.
            ShowServerState(ServiceHelper.ServiceControllerStatus.Unknown);
            ShowCountdown();
            _timer.Tick += Timer_Tick;
            Loaded += delegate
            {
                btnClose.Focus();
                _timer.Start();
                // Checks immediately instead of waiting for the first tick; the task is not
                // awaited.
                CheckServiceAsync();
            };
            Closed += delegate
            {
                // Stops ticks after closing so no further DialogResult is set on a closed window.
                _timer.Stop();
            };
        }

        /// <summary>
        /// Shows the window and returns <c>true</c> if it should be tried again.
        /// </summary>
        public static bool ShowDialog(System.Windows.Forms.IWin32Window owner)
        {
            // Without an owner the active form is used; if that is null too, SetOwner leaves the
            // window unowned.
            if (owner == null)
                owner = System.Windows.Forms.Form.ActiveForm;
            var window = new SqlServerDownWindow();
            window.SetIcon(AppSession.Icon);
            window.SetOwner(WindowOwner.TopLevelHandle(owner));
            // ShowDialog returns bool?; cancelling yields false or null, both mapped to false.
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Shows the window with the active form as owner.
        /// </summary>
        public static bool AskTryAgain()
        {
            return ShowDialog(null);
        }

        private async void Timer_Tick(object sender, EventArgs e)
        {
            _secondsLeft--;
            ShowCountdown();
            // Sets true at expiry, so a timeout asks the caller to try again, the same as the
            // button.
            if (_secondsLeft <= 0)
            {
                _timer.Stop();
                DialogResult = true;
                return;
            }
            await CheckServiceAsync();
        }

        /// <summary>
        /// Checks the SQL Server service, shows its state and offers trying again once
        /// it is running.
        /// </summary>
        private async Task CheckServiceAsync()
        {
            // A check already running is skipped, not queued.
            if (_checking)
                return;
            _checking = true;
            try
            {
                var serverName = DataCFG.SqlServer;
                ServiceHelper.ServiceControllerStatus status;
                try
                {
                    // The status query runs off the UI thread; the await resumes on the dispatcher
                    // before the controls are touched.
                    status = await Task.Run(() => ServiceHelper.GetServiceStatus(serverName));
                }
                catch (Exception ex)
                {
                    Log.Debug(ex, "State of the SQL Server service of {Server} is unknown", serverName);
                    // Any query failure is shown as Unknown rather than ending the dialog.
                    status = ServiceHelper.ServiceControllerStatus.Unknown;
                }
                // The window may have closed while the query ran; its controls are then left
                // unchanged.
                if (!IsLoaded)
                    return;
                ShowServerState(status);
                if (status == ServiceHelper.ServiceControllerStatus.Running)
                    OfferTryAgain();
            }
            finally
            {
                _checking = false;
            }
        }

        private void ShowServerState(ServiceHelper.ServiceControllerStatus status)
        {
            txtServerState.Text = string.Format(Strings.lblServerState, status);
        }

        private void ShowCountdown()
        {
            // Clamped so the text never shows a negative number.
            var seconds = Math.Max(_secondsLeft, 0);
            txtCountdown.Text = string.Format(Strings.lblWhat1, seconds);
        }

        /// <summary>
        /// Makes trying again the primary and default button.
        /// </summary>
        private void OfferTryAgain()
        {
            if (_running)
                return;
            _running = true;
            btnTryAgain.Style = (Style)FindResource("App.PrimaryButton");
            btnClose.Style = (Style)FindResource("App.SecondaryButton");
            btnClose.IsDefault = false;
            btnTryAgain.IsDefault = true;
            btnTryAgain.Focus();
        }

        private void TryAgain_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void SetOwner(IntPtr ownerHandle)
        {
            if (ownerHandle == IntPtr.Zero)
                return;
            // The WPF window cannot take a Windows Forms owner directly, so the owner is set
            // through its native handle.
            new WindowInteropHelper(this) { Owner = ownerHandle };
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
        }

        private void SetIcon(Icon icon)
        {
            if (icon == null)
                return;
            Icon = WpfImaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }

    }
}
