/*
 * Drives the remote-connection page. The code is resolved through TunnelApi into the shared
 * _remote environment, and the user signs in by password or browser. A lease is then acquired
 * through TunnelLeases, and ConnectCoreAsync starts a TunnelSession and hands it to
 * Shell.EnvironmentHost. Every action runs inside RunAsync, which clears Error, sets
 * Shell.IsWorking and turns tunnel failures into the page's message. The static Open method can
 * skip sign-in when the stored lease still works. ResolveEnvironmentAsync fills or refreshes
 * _remote, and this must happen before leasing.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Client.Win.Environments;
using Dalnetix.Client.Win.Environments.Resources;
using Dalnetix.Client.Win.Environments.Tunnel;
using Serilog;
using ReactiveUI;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages
{
    /// <summary>
    /// The login window's page for connecting remotely. One page with two uses: adding a new
    /// remote environment, and signing back in to one that has been tunneled before. The
    /// difference is only whether the code is editable and whether the environment is saved into
    /// <see cref="EnvironmentSettings"/> once the lease is acquired.
    /// </summary>
    public class TunnelPageViewModel : LoginPageViewModel
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<TunnelPageViewModel>();

        /// <summary>
        /// Null while a new environment is being added until ResolveEnvironmentAsync creates it.
        /// LeaseAndConnectAsync and ConnectCoreAsync dereference it, so they only run after a
        /// successful resolve or from Open with a known environment.
        /// </summary>
        private RemoteEnvironment _remote;
        /// <summary>
        /// Decides both whether the code can be edited and whether the environment is written into
        /// the settings once a lease is acquired.
        /// </summary>
        private readonly bool _adding;
        /// <summary>
        /// Exists only while a browser sign-in is running; otherwise it is null, which turns
        /// CancelSsoCommand into a no-op.
        /// </summary>
        private CancellationTokenSource _ssoCts;

        /// <summary>Adds a new remote environment by its enrollment code.</summary>
        public TunnelPageViewModel(LoginViewModel shell, string enrollmentCode)
            : this(shell, null, enrollmentCode, true)
        {
        }

        /// <summary>Signs back in to an environment already known.</summary>
        public TunnelPageViewModel(LoginViewModel shell, RemoteEnvironment remote)
            : this(shell, remote, remote.EnrollmentCode, false)
        {
        }

        /// <summary>
        /// A null code becomes "" and the code is trimmed only here; later edits through
        /// EnrollmentCode are kept as typed. The sign-back-in title falls back to the code when the
        /// tenant name is null.
        /// </summary>
        private TunnelPageViewModel(LoginViewModel shell, RemoteEnvironment remote, string enrollmentCode, bool adding)
            : base(shell, "tunnel")
        {
            _remote = remote;
            _adding = adding;
            _enrollmentCode = enrollmentCode?.Trim() ?? "";
            Title = adding ? EnvironmentTexts.ConnectRemotely
                           : string.Format(EnvironmentTexts.TunnelSignInTitle, remote.TenantName ?? remote.EnrollmentCode);

            // The login the stored lease is for, otherwise the shell's login name.
            LoginName = (remote != null ? TunnelLeaseStore.Load(remote.EnrollmentCode)?.Login : null) ?? shell.LoginName;

            BackCommand = IdleCommand(Shell.GoBack);
            // The login and code must contain non-space text, but the password only has to be
            // non-empty, so a password of spaces is accepted. Each input setter calls
            // RaiseCanExecuteChanged so the predicate is checked again.
            SignInCommand = IdleCommand(() => SignInAsync(), () =>
                !string.IsNullOrWhiteSpace(EnrollmentCode) &&
                !string.IsNullOrWhiteSpace(LoginName) &&
                !string.IsNullOrEmpty(Password));
            // Browser sign-in needs only the code, because the login name comes from the browser
            // flow.
            SsoCommand = IdleCommand(() => SignInWithInceptionIdAsync(), () =>
                !string.IsNullOrWhiteSpace(EnrollmentCode));
            // Built directly rather than through IdleCommand and with no guard, so it can be
            // pressed while a sign-in is busy.
            CancelSsoCommand = ReactiveCommand.Create(() => _ssoCts?.Cancel());
        }

        #region Inputs

        private string _enrollmentCode;

        public string EnrollmentCode
        {
            get { return _enrollmentCode; }
            // Turns null into "" so the whitespace check and the TunnelApi lookup never see null.
            set { _enrollmentCode = value ?? ""; RaisePropertyChanged(nameof(EnrollmentCode)); RaiseCanExecuteChanged(); }
        }

        /// <summary>The code is only typed when a new environment is added.</summary>
        public bool IsCodeReadOnly { get { return !_adding; } }

        public ReactiveUI.ReactiveCommand<Unit, Unit> BackCommand { get; }

        public ReactiveUI.ReactiveCommand<Unit, Unit> SignInCommand { get; }

        public ReactiveUI.ReactiveCommand<Unit, Unit> SsoCommand { get; }

        public ReactiveUI.ReactiveCommand<Unit, Unit> CancelSsoCommand { get; }

        /// <summary>“Connect remotely” or the environment's name — set once, by the constructor.</summary>
        public string Title { get; }

        private string _loginName;
        public string LoginName
        {
            get { return _loginName; }
            // Unlike the code and password, null is stored as is; the SignInCommand predicate
            // tolerates it, and SignInAsync only runs after that predicate passes.
            set { _loginName = value; RaisePropertyChanged(nameof(LoginName)); RaiseCanExecuteChanged(); }
        }

        private string _password = "";
        public string Password
        {
            get { return _password; }
            // Starts as "" and turns null into "". LeaseAndConnectAsync clears it once a lease is
            // acquired.
            set { _password = value ?? ""; RaisePropertyChanged(nameof(Password)); RaiseCanExecuteChanged(); }
        }

        private bool _isConnecting;
        public bool IsConnecting
        {
            get { return _isConnecting; }
            // IsSignIn is derived from this value, so both names are raised together.
            private set { _isConnecting = value; RaisePropertyChanged(nameof(IsConnecting), nameof(IsSignIn)); }
        }

        public bool IsSignIn { get { return !IsConnecting; } }

        private bool _isSsoWorking;
        public bool IsSsoWorking
        {
            get { return _isSsoWorking; }
            private set { _isSsoWorking = value; RaisePropertyChanged(nameof(IsSsoWorking)); }
        }

        /// <summary>
        /// Uses the tenant name once _remote is known, otherwise the typed code.
        /// ResolveEnvironmentAsync raises this property by hand because it has no setter.
        /// </summary>
        public string ConnectingText { get { return string.Format(EnvironmentTexts.TunnelConnecting, _remote?.TenantName ?? EnrollmentCode); } }

        private string _error;
        public string Error
        {
            get { return _error; }
            // HasError is derived from Error, so its change is raised too.
            private set { _error = value; RaisePropertyChanged(nameof(Error), nameof(HasError)); }
        }

        public bool HasError { get { return !string.IsNullOrEmpty(Error); } }

        #endregion

        #region Actions

        /// <summary>Shows the page for signing back in to a remote environment that has been tunneled before.</summary>
        public static void Open(LoginViewModel shell, EnvironmentInfo environment)
        {
            // The page is pushed before any connecting starts. The page constructor reads
            // environment.Remote.EnrollmentCode, so the environment must carry a Remote.
            var page = new TunnelPageViewModel(shell, environment.Remote);
            shell.Push(page);

            var lease = TunnelLeaseStore.Load(environment.Remote.EnrollmentCode);
            // ConnectAsync's task is not awaited, so Open returns while connecting goes on;
            // failures that RunAsync catches end up in the page's Error.
            if (!TunnelLeases.NeedsSignIn(lease))
            {
                // The stored lease is still there — the tunnel can be brought straight back up.
                page.ConnectAsync(lease);
            }
        }

        private async Task SignInAsync()
        {
            // RunAsync always passes CancellationToken.None, so ct here never cancels.
            await RunAsync(async ct =>
            {
                // On false, Error already holds the unknown-code text and the page stays as it was
                // for another try.
                if (!await ResolveEnvironmentAsync(ct))
                {
                    return;
                }
                var mobileToken = await TunnelApi.SignInAsync(_remote, LoginName.Trim(), Password, ct);
                // A null token means the credentials were refused; the password is kept so it can
                // be corrected.
                if (mobileToken == null)
                {
                    Error = EnvironmentTexts.TunnelWrongCredentials;
                    return;
                }
                // The shell gets the trimmed login before leasing, so it keeps it even if the
                // lease then fails.
                Shell.LoginName = LoginName.Trim();
                await LeaseAndConnectAsync(mobileToken, LoginName.Trim(), ct);
            });
        }

        /// <summary>
        /// Signs in through the browser instead of with a password; the window is minimized while
        /// the browser is open.
        /// </summary>
        private async Task SignInWithInceptionIdAsync()
        {
            // Cancels itself after five minutes, or earlier through CancelSsoCommand. Either way
            // the cancellation comes out as an OperationCanceledException, which RunAsync swallows
            // without showing a message.
            _ssoCts = new CancellationTokenSource(TimeSpan.FromMinutes(5));
            IsSsoWorking = true;
            // The window is minimized for the browser. It is restored by the host's
            // onBrowserReturned callback and again in the finally block.
            Shell.RequestMinimize();
            try
            {
                // RunAsync's token is ignored, and the lookup and browser sign-in use
                // _ssoCts.Token instead.
                await RunAsync(async _ =>
                {
                    if (!await ResolveEnvironmentAsync(_ssoCts.Token))
                    {
                        return;
                    }

                    var mobileToken = await Shell.EnvironmentHost.SignInWithInceptionIdAsync(
                        _remote, onBrowserReturned: Shell.RequestRestore, _ssoCts.Token);
                    // Unlike the password path, a null token sets no error; the page just returns
                    // to its idle state.
                    if (mobileToken == null)
                    {
                        return;
                    }
                    // Passing no login makes LeaseAndConnectAsync use LoginName. After the browser
                    // step nothing is cancellable, because the timeout or cancel button no longer
                    // reaches the lease.
                    await LeaseAndConnectAsync(mobileToken, login: null, CancellationToken.None);
                });
            }
            finally
            {
                // This runs even when RunAsync lets an exception through. Nulling the source after
                // disposing means a later cancel press finds nothing to cancel instead of reaching
                // a disposed source.
                IsSsoWorking = false;
                Shell.RequestRestore();
                _ssoCts.Dispose();
                _ssoCts = null;
            }
        }

        /// <summary>Turns the code the user typed into a known remote environment.</summary>
        private async Task<bool> ResolveEnvironmentAsync(CancellationToken cancellationToken)
        {
            // The code is sent as it stands in EnrollmentCode, without trimming.
            var discovery = await TunnelApi.FindEnvironmentAsync(EnrollmentCode, cancellationToken);
            if (discovery == null)
            {
                Error = EnvironmentTexts.UnknownCode;
                return false;
            }
            // An existing environment is updated in place, so fields not set here, such as
            // LastEndpoint and DbName, are kept. The stored code becomes the one discovery
            // returns, not the typed text.
            _remote = _remote ?? new RemoteEnvironment();
            _remote.EnrollmentCode = discovery.EnrollmentCode;
            _remote.TenantName = discovery.TenantName;
            _remote.MobileApiUrl = discovery.MobileApiUrl;
            _remote.BundleId = discovery.BundleId;
            RaisePropertyChanged(nameof(ConnectingText));
            return true;
        }

        private async Task LeaseAndConnectAsync(string mobileToken, string login, CancellationToken cancellationToken)
        {
            // Set before the lease is requested. RunAsync resets it afterwards only on error or
            // when the shell is not loading a page.
            IsConnecting = true;
            // A lease failure throws out of here before the password is cleared or the settings
            // are touched.
            var state = await TunnelLeases.AcquireAsync(_remote, mobileToken, login ?? LoginName, cancellationToken);
            Password = "";

            if (_adding)
            {
                // Only once the lease worked — a code that was mistyped or already taken is not saved.
                var settings = Shell.EnvironmentSettings;
                // Any entry with the same code, ignoring case, is removed first. For example
                // "ab12" replaces an earlier "AB12", so the list never holds two entries for one
                // code.
                settings.RemoteEnvironments.RemoveAll(r => string.Equals(r.EnrollmentCode, _remote.EnrollmentCode, StringComparison.OrdinalIgnoreCase));
                settings.RemoteEnvironments.Add(_remote);
                settings.Save();
            }

            await ConnectCoreAsync(state);
        }

        /// <summary>
        /// Used by Open when the stored lease still works. With no lease step before it, it sets
        /// IsConnecting itself.
        /// </summary>
        private Task ConnectAsync(TunnelLeaseState state)
        {
            return RunAsync(async _ =>
            {
                IsConnecting = true;
                await ConnectCoreAsync(state);
            });
        }

        private async Task ConnectCoreAsync(TunnelLeaseState state)
        {
            // The session gets the endpoint remembered from the last run, and the endpoint it
            // actually uses is stored back for next time.
            var session = await TunnelSession.StartAsync(state, _remote.LastEndpoint, CancellationToken.None);
            _remote.LastEndpoint = session.Endpoint;
            // The endpoint and database name are saved before the host is asked to open. They
            // therefore persist even when the open fails.
            _remote.DbName = state.Lease.Sql.Database;
            Shell.EnvironmentSettings.Save();

            var environment = EnvironmentInfo.ForTunnel(_remote);
            switch (Shell.EnvironmentHost.OpenTunnel(environment, state, session))
            {
                case EnvironmentOpenResult.Opened:
                    // LastUsed is stamped and the selection is completed only when this process
                    // really opened the environment.
                    Shell.EnvironmentSettings.GetState(environment.DbName).LastUsed = DateTime.Now;
                    Shell.EnvironmentSettings.Save();
                    Shell.CompleteEnvironmentSelection(environment);
                    break;
                case EnvironmentOpenResult.ActivatedRunningInstance:
                    // The environment is already shown by another running instance, so this
                    // process disposes its own session and goes back to the list.
                    session.Dispose();
                    Shell.ShowEnvironments();
                    break;
                // HeldByOther, or any value not listed above, disposes the session and throws.
                // RunAsync then shows the held-elsewhere text inside the TunnelFailed message.
                default:
                    session.Dispose();
                    throw new TunnelException(EnvironmentTexts.EnvHeldByOther);
            }
        }

        /// <summary>
        /// Turns the tunnel-specific errors into a field message and logs them; the page stays in
        /// its mode so it can be retried.
        /// </summary>
        private async Task RunAsync(Func<CancellationToken, Task> action)
        {
            // The previous message is cleared at the start, so a retry begins clean.
            Error = null;
            Shell.IsWorking = true;
            try
            {
                await action(CancellationToken.None);
            }
            catch (TunnelBlockedException e)
            {
                Log.Warning(e, "Tunnel to {Code} blocked", EnrollmentCode);
                // The message names each distinct port once. For example, endpoints "host-a:3478"
                // and "host-b:3478" give the single entry "UDP 3478".
                Error = string.Format(EnvironmentTexts.TunnelBlocked, string.Join(", ", e.Endpoints.Select(Port).Distinct()));
            }
            catch (TunnelApiException e)
            {
                Log.Warning(e, "Tunnel lease for {Code} refused: {ErrorCode}", EnrollmentCode, e.Code);
                // Only the tunnel_not_available code gets its own text, with the server's message
                // in parentheses; any other code uses the general TunnelFailed format.
                Error = e.Code == "tunnel_not_available"
                    ? EnvironmentTexts.TunnelNotAvailable + " (" + e.Message + ")"
                    : string.Format(EnvironmentTexts.TunnelFailed, e.Message);
            }
            catch (Exception e) when (e is TunnelException ||
                                       e is System.DllNotFoundException ||
                                       e is System.EntryPointNotFoundException ||
                                       e is OperationCanceledException)
            {
                Log.Error(e, "Tunnel to {Code} failed", EnrollmentCode);
                // Cancellation is logged but shows no message.
                Error = e is OperationCanceledException ? null : string.Format(EnvironmentTexts.TunnelFailed, e.Message);
            }
            finally
            {
                Shell.IsWorking = false;
                // IsConnecting stays true only when there is no error and the shell reports it is
                // loading a page; in every other case it is reset.
                if (HasError || !Shell.IsLoadingPage)
                {
                    IsConnecting = false;
                }
            }
        }

        /// <summary>
        /// Keeps the text after the last colon and prefixes it with "UDP ". For example,
        /// "host:3478" gives "UDP 3478", while "host" with no colon comes back unchanged.
        /// </summary>
        private static string Port(string endpoint)
        {
            var i = endpoint.LastIndexOf(':');
            return i < 0 ? endpoint : "UDP " + endpoint.Substring(i + 1);
        }

        #endregion
    }
}
