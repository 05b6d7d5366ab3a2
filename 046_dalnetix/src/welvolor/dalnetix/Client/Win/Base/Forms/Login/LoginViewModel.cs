/*
 * Runs one login window whose content is a ReactiveUI routing stack of page view models, each
 * created on first use and then reused. Host code starts a step with one of the public async
 * methods. Each method resolves any earlier pending task of the same kind as cancelled, resets the
 * stack to its page and returns a new task. Pages then call the matching internal Complete method,
 * which clears the stored completion source, shows the loading page and resolves the task.
 * CurrentPage mirrors the router's top page so that IsLoadingPage and CanClose update with it.
 * Close resolves whichever step is pending as cancelled before it asks the host to close the
 * window.
 */
using welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages;
using dalnetix.Client.Presentation.Shared;
using Seltevan.Common.Utils;
using TelsaVio.Core.Values;
using TelsaVio.Shared;
using System;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using ReactiveUI;
using LoginPageViewModel = welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages.LoginPageViewModel;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login
{
	/// <summary>
	/// Login and sign-in window. Drives a navigation stack so the window can be re-used for
	///  - the regular sign-in
	///  - the mandatory password change of a password-expired account
	///  - choosing the database owner
	///  - confirming who the "Login As" user is about to impersonate
	///  - selecting the environment to work in
	/// </summary>
	public class LoginViewModel : BaseViewModel, IScreen
	{
		SignInPageViewModel _signIn;
		ChangePasswordPageViewModel _changePassword;
		LoginAsPageViewModel _loginAs;
		LoadingPageViewModel _loading;
		PasswordExpiryPageViewModel _passwordExpiry;
		ConfirmImpersonationPageViewModel _confirmImpersonation;
		DatabaseOwnerPageViewModel _databaseOwner;

		/// <summary>
		/// There is one completion source per awaited step, and null means no step of that kind is
		/// waiting. Close checks which of them is non-null to decide what to cancel.
		/// </summary>
		TaskCompletionSource<bool> _signInTcs;
		TaskCompletionSource<string> _expiryTcs;
		TaskCompletionSource<bool> _impersonationTcs;
		TaskCompletionSource<DatabaseOwnerChoice> _dbOwnerTcs;
		TaskCompletionSource<bool> _environmentTcs;

		bool _ssoEnabled;
		bool _passwordLoginEnabled = true;
		bool _isTestServer;
		string _customerName;
		string _serverUrl;
		string _databaseName;
		bool _isLoginNameReadOnly;
		string _loginName = "";
		bool _isWorking;
		string _loadingStatus;
		string _welcomeText;
		UserVO _impersonatedUser;

		LoginPageViewModel _currentPage;

		public LoginViewModel(ILoginBackend backend, LoginWindowMode mode, bool startupWindow = false)
		{
			Backend = backend;
			Mode = mode;
			IsStartupWindow = startupWindow;
			// The version comes from the assembly that holds BaseException. It is null when that
			// assembly reports no version.
			Version = typeof(BaseException).Assembly.GetName().Version?.ToString();

			// ImmediateScheduler makes the navigation commands run synchronously. The stack is
			// therefore already updated when Push and ResetTo set CurrentPage and when GoBack
			// reads GetCurrentViewModel.
			Router = new RoutingState(ImmediateScheduler.Instance);

			CloseCommand = ReactiveCommand.Create(Close);

			// A startup window always opens on the loading page, which keeps CanClose false,
			// whatever the mode. ChangePasswordOnly only matters for other windows.
			if (startupWindow)
			{
				ResetTo(Loading);
			}
			else if (mode == LoginWindowMode.ChangePasswordOnly)
			{
				ResetTo(ChangePassword);
			}
			else
			{
				ResetTo(SignIn);
			}
		}

		public RoutingState Router { get; }

		internal ILoginBackend Backend { get; }

		/// <summary>
		/// Raised when the window should close; the argument tells whether the sign-in succeeded.
		/// </summary>
		public event EventHandler<bool> CloseRequested;
		
		public event EventHandler MinimizeRequested;
		
		public event EventHandler RestoreRequested;
		
		internal void RequestMinimize()
		{
			MinimizeRequested?.Invoke(this, EventArgs.Empty);
		}
		
		internal void RequestRestore()
		{
			RestoreRequested?.Invoke(this, EventArgs.Empty);
		}

		internal void RequestClose(bool success)
		{
			CloseRequested?.Invoke(this, success);
		}

		public LoginWindowMode Mode { get; }

		public bool SsoEnabled
		{
			get => _ssoEnabled;
			set
			{
				_ssoEnabled = value;
				RaisePropertyChanged(nameof(SsoEnabled));
				// The SignIn property creates the sign-in page if it does not exist yet, so it can
				// react to the new setting.
				SignIn.RaiseConfigurationChanged();
			}
		}

		/// <summary>
		/// Whether username/password is offered at all. Independent of
		/// <see cref="SsoEnabled"/>.
		/// </summary>
		public bool PasswordLoginEnabled
		{
			get => _passwordLoginEnabled;
			set
			{
				_passwordLoginEnabled = value;
				RaisePropertyChanged(nameof(PasswordLoginEnabled));
				SignIn.RaiseConfigurationChanged();
			}
		}

		public bool IsTestServer
		{
			get => _isTestServer;
			set
			{
				_isTestServer = value;
				RaisePropertyChanged(nameof(IsTestServer));
			}
		}

		public string CustomerName
		{
			get => _customerName;
			set
			{
				_customerName = value;
				RaisePropertyChanged(nameof(CustomerName), nameof(HasCustomerName));
			}
		}

		public bool HasCustomerName => !string.IsNullOrWhiteSpace(CustomerName);

		public string ServerUrl
		{
			get => _serverUrl;
			set
			{
				_serverUrl = value;
				RaisePropertyChanged(nameof(ServerUrl));
			}
		}

		public string DatabaseName
		{
			get => _databaseName;
			set
			{
				_databaseName = value;
				RaisePropertyChanged(nameof(DatabaseName));
			}
		}

		public bool IsLoginNameReadOnly
		{
			get => _isLoginNameReadOnly;
			set
			{
				_isLoginNameReadOnly = value;
				RaisePropertyChanged(nameof(IsLoginNameReadOnly));
			}
		}

		public bool IsStartupWindow { get; }

		public string Version { get; }

		/// <summary>
		/// Strips access-key markers. "&amp;&amp;" is parked as "\0", every single "&amp;" is
		/// dropped, and then "\0" becomes a literal "&amp;". For example, "&amp;OK" becomes "OK"
		/// and "A&amp;&amp;B" becomes "A&amp;B". A null resource yields null for the whole chain.
		/// </summary>
		public static string OkText => global::dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdOk?.Replace("&&", "\0").Replace("&", "").Replace("\0", "&");

		public string LoginName
		{
			get => _loginName;
			set
			{
				// Pages are notified only on a real change. The null-conditional calls avoid
				// creating a page just to notify it.
				if (_loginName == value)
				{
					return;
				}
				_loginName = value ?? "";
				RaisePropertyChanged(nameof(LoginName));
				_signIn?.OnLoginNameChanged();
				_changePassword?.OnLoginNameChanged();
			}
		}

		public bool IsWorking
		{
			get => _isWorking;
			internal set
			{
				_isWorking = value;
				// IsIdleState is derived, so it must be raised here too. WorkingChanged lets
				// internal listeners react without property-change plumbing.
				RaisePropertyChanged(nameof(IsWorking), nameof(IsIdleState));
				WorkingChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool IsIdleState => !IsWorking;

		internal event EventHandler WorkingChanged;

		public string LoadingStatus
		{
			get => _loadingStatus;
			set
			{
				_loadingStatus = value;
				RaisePropertyChanged(nameof(LoadingStatus));
			}
		}

		public string WelcomeText
		{
			get => _welcomeText;
			private set
			{
				_welcomeText = value;
				RaisePropertyChanged(nameof(WelcomeText));
			}
		}

		/// <summary>
		/// Sets the welcome text for the signed-in user; clears it when no name is given.
		/// </summary>
		public void SetSignedInUser(string userName)
		{
			WelcomeText = string.IsNullOrWhiteSpace(userName)
				? null
				: string.Format(global::dalnetix.Client.Win.SharedStrings.Resources.Strings.Login_Welcome, userName);
		}

		public UserVO ImpersonatedUser
		{
			get => _impersonatedUser;
			internal set
			{
				_impersonatedUser = value;
				RaisePropertyChanged(nameof(ImpersonatedUser));
				_signIn?.OnImpersonationChanged();
			}
		}

		public bool LoggedInViaSso { get; internal set; }

		public PasswordExpiryVO PasswordExpiry { get; internal set; }

		public string NewPasswordHash { get; internal set; }

		/// <summary>
		/// Pages live for the window's lifetime, so their state survives resets. That is why
		/// WaitForSignInAsync clears the password explicitly.
		/// </summary>
		internal SignInPageViewModel SignIn => _signIn ??= new(this);
		
		internal ChangePasswordPageViewModel ChangePassword => _changePassword ??= new(this);
		
		internal LoginAsPageViewModel LoginAs => _loginAs ??= new(this);
		
		internal LoadingPageViewModel Loading => _loading ??= new(this);
		
		internal PasswordExpiryPageViewModel PasswordExpiryPage => _passwordExpiry ??= new(this);
		
		internal ConfirmImpersonationPageViewModel ConfirmImpersonation => _confirmImpersonation ??= new(this);
		
		internal DatabaseOwnerPageViewModel DatabaseOwner => _databaseOwner ??= new(this);

		internal EnvironmentPageViewModel Environments => _environments ??= new(this);

		EnvironmentPageViewModel _environments;

		public LoginPageViewModel CurrentPage
		{
			get => _currentPage;
			private set
			{
				_currentPage = value;
				RaisePropertyChanged(nameof(CurrentPage), nameof(IsLoadingPage), nameof(CanClose));
			}
		}

		public bool IsLoadingPage => CurrentPage is LoadingPageViewModel;

		/// <summary>
		/// Closing is barred while the loading page is shown.
		/// </summary>
		public bool CanClose => !IsLoadingPage;

		/// <summary>
		/// Push stacks the page so that GoBack can return to the one below. ResetTo instead
		/// replaces the whole stack.
		/// </summary>
		internal void Push(LoginPageViewModel page)
		{
			Router.Navigate.Execute(page).Subscribe();
			CurrentPage = page;
		}

		internal void ResetTo(LoginPageViewModel page)
		{
			// Skips navigation when the page is already the only entry, so repeated resets to the
			// same page do not re-navigate.
			if (ReferenceEquals(CurrentPage, page) && Router.NavigationStack.Count == 1)
			{
				return;
			}

			Router.NavigateAndReset.Execute(page).Subscribe();
			CurrentPage = page;
		}

		internal void GoBack()
		{
			// With fewer than two entries there is nothing to go back to, so Back closes the
			// window as unsuccessful.
			if (Router.NavigationStack.Count < 2)
			{
				RequestClose(false);
				return;
			}

			Router.NavigateBack.Execute().Subscribe();
			CurrentPage = (LoginPageViewModel)Router.GetCurrentViewModel();
		}

		public Task<bool> WaitForSignInAsync()
		{
			_signInTcs?.TrySetResult(false);
			// RunContinuationsAsynchronously keeps the awaiting host code from running inline
			// inside the page's Complete call when TrySetResult is hit.
			_signInTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
			WelcomeText = null;
			SignIn.Password = "";
			ResetTo(SignIn);
			return _signInTcs.Task;
		}

		public Task<string> ShowPasswordExpiryAsync(string loginName, int days)
		{
			_expiryTcs?.TrySetResult(null);
			_expiryTcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

			// A null login name keeps the current one. The name is locked while the expiry page is
			// shown and unlocked again in CompletePasswordExpiry.
			LoginName = loginName ?? LoginName;
			IsLoginNameReadOnly = true;
			NewPasswordHash = null;
			PasswordExpiryPage.Text = string.Format(
				global::dalnetix.Client.Win.SharedStrings.Resources.Strings.txtPasswordExpirationWarning, days);
			ResetTo(PasswordExpiryPage);

			return _expiryTcs.Task;
		}

		internal bool IsPasswordExpiryPending => _expiryTcs != null;

		public Task<bool> ConfirmImpersonationAsync(string loginName, string userName)
		{
			_impersonationTcs?.TrySetResult(false);
			_impersonationTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

			ConfirmImpersonation.LoginName = loginName;
			ConfirmImpersonation.UserName = userName;
			ResetTo(ConfirmImpersonation);

			return _impersonationTcs.Task;
		}

		public Task<DatabaseOwnerChoice> ShowDatabaseOwnerAsync(DatabaseOwnerKind kind, bool canUseImpersonatedUser = false)
		{
			_dbOwnerTcs?.TrySetResult(DatabaseOwnerChoice.Cancel);
			_dbOwnerTcs = new TaskCompletionSource<DatabaseOwnerChoice>(TaskCreationOptions.RunContinuationsAsynchronously);

			DatabaseOwner.Show(kind, canUseImpersonatedUser);
			ResetTo(DatabaseOwner);

			return _dbOwnerTcs.Task;
		}

		internal void CompleteDatabaseOwner(DatabaseOwnerChoice choice)
		{
			// The field is cleared before resolving, so a continuation that starts a new step does
			// not find this one still pending. Loading is shown first, so the window displays it
			// while the caller works.
			var tcs = _dbOwnerTcs;
			_dbOwnerTcs = null;
			ResetTo(Loading);
			tcs?.TrySetResult(choice);
		}

		internal void CompleteImpersonation(bool confirmed)
		{
			var tcs = _impersonationTcs;
			_impersonationTcs = null;
			ResetTo(Loading);
			tcs?.TrySetResult(confirmed);
		}

		internal void CompleteSignIn()
		{
			// A non-startup window simply closes with success. The sign-in task is not resolved on
			// this path.
			if (!IsStartupWindow)
			{
				RequestClose(true);
				return;
			}

			SignIn.Password = "";

			ResetTo(Loading);

			var tcs = _signInTcs;
			_signInTcs = null;
			tcs?.TrySetResult(true);
		}

		internal void CompletePasswordExpiry(string newPasswordHash)
		{
			var tcs = _expiryTcs;
			_expiryTcs = null;

			IsLoginNameReadOnly = false;
			ResetTo(Loading);
			tcs?.TrySetResult(newPasswordHash);
		}

		internal void ShowChangePassword()
		{
			ChangePassword.Reset();
			SignIn.ClearAuthError();
			Push(ChangePassword);
		}

		internal IEnvironmentHost EnvironmentHost { get; private set; }
		Dalnetix.Client.Win.Environments.LocalSqlServer _server;
		Dalnetix.Client.Win.Environments.EnvironmentSettings _environmentSettings;

		/// <summary>
		/// Created once on first access. It uses the host's server name, or a fixed local instance
		/// name when no host has been set. A later change of host does not replace the cached
		/// instance.
		/// </summary>
		internal Dalnetix.Client.Win.Environments.LocalSqlServer Server =>
			_server ??= new(EnvironmentHost?.ServerName ?? ".\\DALNETIX");

		internal Dalnetix.Client.Win.Environments.EnvironmentSettings EnvironmentSettings =>
			_environmentSettings ??= Dalnetix.Client.Win.Environments.EnvironmentSettings.Load();

		internal bool RemoteOnly { get; set; }

		internal string LogsFolder => Path.Combine(PackageInfo.LocalDataRoot, "logs");

		/// <summary>
		/// Resolves to whether an environment was chosen; false is a cancel.
		/// </summary>
		public Task<bool> SelectEnvironmentAsync(IEnvironmentHost host)
		{
			EnvironmentHost = host;
			_environmentTcs?.TrySetResult(false);
			_environmentTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

			ResetTo(Environments);
			// The load is started but not awaited, and the task is returned at once.
			Environments.LoadAsync(true);

			return _environmentTcs.Task;
		}

		internal void ShowEnvironments() => ShowEnvironments(null);

		/// <summary>
		/// The named environment is selected and opened as soon as the list is read.
		/// </summary>
		internal void ShowEnvironments(string selectDbName)
		{
			ResetTo(Environments);
			// The page is shown immediately while loading and auto-selection run in the
			// background.
			_ = LoadAndSelectAsync();

			async System.Threading.Tasks.Task LoadAndSelectAsync()
			{
				await Environments.LoadAsync(false);
				if (selectDbName != null)
				{
					// Matching ignores case. When no name is given or nothing matches, the list is
					// just shown.
					var item = Environments.Items.FirstOrDefault(
						i => string.Equals(i.DbName, selectDbName, StringComparison.OrdinalIgnoreCase));
					if (item != null)
					{
						Environments.Selected = item;
						Environments.OpenCommand.Execute().Subscribe();
					}
				}
			}
		}

		internal void CompleteEnvironmentSelection(Dalnetix.Client.Win.Environments.EnvironmentInfo environment)
		{
			EnvironmentName = environment.DisplayName;
			CustomerName = environment.CustomerName;
			// Once an environment has been chosen, switching to another one is offered.
			CanSwitchEnvironment = true;
			ResetTo(Loading);

			var tcs = _environmentTcs;
			_environmentTcs = null;
			tcs?.TrySetResult(true);
		}

		public string EnvironmentName
		{
			get => _environmentName;
			set
			{
				_environmentName = value;
				RaisePropertyChanged(nameof(EnvironmentName));
			}
		}

		public bool CanSwitchEnvironment
		{
			get => _canSwitchEnvironment;
			set
			{
				_canSwitchEnvironment = value;
				RaisePropertyChanged(nameof(CanSwitchEnvironment));
			}
		}

		/// <summary>
		/// Supplied by the host: the presentation holds no file dialog of its own.
		/// </summary>
		public Func<string, string> PickFile { get; set; }

		/// <summary>
		/// Supplied by the host.
		/// </summary>
		public Action SwitchEnvironment { get; set; }

		public ReactiveCommand<Unit, Unit> SwitchEnvironmentCommand => _switchEnvironmentCommand ??=
			ReactiveCommand.Create(
				() =>
				{
					// Ignored while working or when the host supplied no action. After the host's
					// action runs, Close still applies all of its usual rules.
					if (IsWorking || SwitchEnvironment == null)
					{
						return;
					}
					SwitchEnvironment();
					Close();
				});

		public ReactiveCommand<Unit, Unit> CloseCommand { get; }

		ReactiveCommand<Unit, Unit> _switchEnvironmentCommand;
		string _environmentName;
		bool _canSwitchEnvironment;

		void Close()
		{
			// The order of checks matters. A running SSO attempt is cancelled first. Closing is
			// then refused while working or loading. Next a single pending step is resolved,
			// checking database owner, then impersonation, then expiry. Only when none of these
			// applies is the window closed, with sign-in and environment selection resolved as
			// false.
			if (_signIn?.IsSsoWorking == true)
			{
				_signIn.CancelSso();
				return;
			}

			if (IsWorking || IsLoadingPage)
			{
				return;
			}

			if (_dbOwnerTcs != null)
			{
				// For the SetOwner kind, closing counts as Ok. Every other kind counts as Cancel.
				CompleteDatabaseOwner(DatabaseOwner.Kind == DatabaseOwnerKind.SetOwner
					? DatabaseOwnerChoice.Ok
					: DatabaseOwnerChoice.Cancel);
				return;
			}

			if (_impersonationTcs != null)
			{
				CompleteImpersonation(false);
				return;
			}

			if (_expiryTcs != null)
			{
				// The change-password form is cleared, and the expiry task resolves to null with
				// no new hash.
				ChangePassword.Reset();
				CompletePasswordExpiry(null);
				return;
			}

			RequestClose(false);
			_signInTcs?.TrySetResult(false);
			_signInTcs = null;
			_environmentTcs?.TrySetResult(false);
			_environmentTcs = null;
		}
	}
}
