/*
 * Shows why the local SQL Server cannot be used, based on the SqlServerState it is given, and
 * offers install or upgrade, picking local setup files, going back, retrying or continuing
 * remote-only. All commands are idle-gated. Install and select-local also need CanInstall, so in
 * the ServiceNotRunning state only the back, retry and skip commands can run. In that state a
 * one-second timer counts down in the message and polls the service on every fifth tick. It stops
 * once the service runs, which returns to the environment list, or once this page is no longer
 * current. Installing pushes a progress page whose success resets the server and shows the
 * environments.
 */
using System.Reactive;
using System.Reactive.Linq;
using Dalnetix.Client.Win.Environments;
using Dalnetix.Client.Win.Environments.Resources;
using TelsaVio.Client.Win.Base.Services;
using ReactiveUI;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages;

/// <summary>
/// The local SQL Server is missing, outdated or its service is not running.
/// While the service is not running it is re-checked every 5 seconds, and the
/// login returns to the environment list once it runs.
/// </summary>
public class PrerequisitesPageViewModel : LoginPageViewModel
{
    private const int RetryInterval = 5; // seconds

    private readonly SqlServerState _state;
    private readonly IDisposable? _timer;
    private int _seconds;
    private string _message = null!;

    public PrerequisitesPageViewModel(LoginViewModel shell, SqlServerState state,
        bool required = false, string prefetched = null)
        : base(shell, "prerequisites")
    {
        _state = state;
        IsRequired = required;

        // The prefetched folder is passed to Install as given and may be null.
        InstallCommand = IdleCommand(() => Install(prefetched), () => CanInstall);
        SelectLocalCommand = IdleCommand(SelectLocal, () => CanInstall);
        NotNowCommand = IdleCommand(shell.GoBack);
        RetryCommand = IdleCommand(shell.ShowEnvironments);
        SkipToRemoteCommand = IdleCommand(() =>
        {
            shell.RemoteOnly = true;
            shell.ShowEnvironments();
        });

        // The timer exists only in this state. Otherwise _timer stays null, which is why it is
        // disposed with ?. below.
        if (state == SqlServerState.ServiceNotRunning)
        {
            // Ticks on the main-thread scheduler, so Timer_Tick can update Message and navigate
            // directly.
            _timer = Observable.Interval(TimeSpan.FromSeconds(1), RxApp.MainThreadScheduler)
                .Subscribe(_ => Timer_Tick());
        }

        UpdateMessage();
    }

    public ReactiveCommand<Unit, Unit> InstallCommand { get; }
    public ReactiveCommand<Unit, Unit> SelectLocalCommand { get; }
    public ReactiveCommand<Unit, Unit> NotNowCommand { get; }
    public ReactiveCommand<Unit, Unit> RetryCommand { get; }
    public ReactiveCommand<Unit, Unit> SkipToRemoteCommand { get; }

    public bool IsRequired { get; }

    public bool IsOptional => !IsRequired;

    /// <summary>
    /// Installing is not offered while only the service is not running.
    /// </summary>
    public bool CanInstall => _state != SqlServerState.ServiceNotRunning;

    public string InstallText => _state == SqlServerState.Install
        ? EnvironmentTexts.Install
        : EnvironmentTexts.Upgrade;

    public string Message
    {
        get => _message;
        private set
        {
            _message = value;
            RaisePropertyChanged();
        }
    }

    private void UpdateMessage()
    {
        // The countdown is RetryInterval - _seconds % RetryInterval: it shows 5 at start, 2 after
        // three ticks, and 5 again after the fifth tick, which is the tick that polls.
        string detail = _state switch
        {
            SqlServerState.Install => EnvironmentTexts.SqlInstallation,
            SqlServerState.MajorUpgrade => EnvironmentTexts.SqlMajorUpgrade,
            SqlServerState.ServiceNotRunning => string.Format(
                EnvironmentTexts.SqlServiceNotRunning, RetryInterval - _seconds % RetryInterval),
            _ => EnvironmentTexts.SqlMinorUpgrade,
        };

        Message = detail;

        // The administrator note is appended only when installing is offered and the process lacks
        // admin rights.
        if (CanInstall && !SqlServerSetup.IsAdministrator)
            Message += Environment.NewLine + Environment.NewLine + EnvironmentTexts.SqlAdminRequired;
    }

    private void Timer_Tick()
    {
        // Navigating away does not stop the timer. It disposes itself on the first tick after this
        // page stops being current.
        if (!ReferenceEquals(Shell.CurrentPage, this))
        {
            _timer?.Dispose();
            return;
        }

        _seconds++;
        UpdateMessage();

        if (_seconds % RetryInterval != 0)
            return;

        // Only a true result ends the wait. False or null keeps polling on the next fifth tick.
        bool? serviceRunning = LocalSqlServer.IsServiceRunning();
        if (serviceRunning == true)
        {
            _timer?.Dispose();
            Shell.ShowEnvironments();
        }
    }

    private void SelectLocal()
    {
        var required = SqlServerSetup.RequiredFiles(_state);
        // The filter has the form "label (pattern)|pattern". With exactly one required file the
        // pattern is that file's name, otherwise *.exe. If PickFile is null or the user cancels,
        // file is null and nothing happens.
        string file = Shell.PickFile?.Invoke(
            $"{EnvironmentTexts.InstallationFiles} ({(required.Count == 1 ? required[0] : "*.exe")})|{(required.Count == 1 ? required[0] : "*.exe")}");
        if (file is null)
            return;

        string folder = Path.GetDirectoryName(file)!;
        // Each required file is looked for in the folder of the picked file.
        var missing = required.Where(f => !File.Exists(Path.Combine(folder, f))).ToList();
        // When files are missing the user can still proceed by answering Yes. Any other answer
        // cancels.
        if (missing.Count > 0 && MessageDialog.Show(
                string.Format(EnvironmentTexts.RequiredPrerequisiteFilesMissing, string.Join(", ", missing)),
                EnvironmentTexts.SqlServerTitle, global::System.Windows.Forms.MessageBoxButtons.YesNo,
                global::System.Windows.Forms.MessageBoxIcon.Warning) != global::System.Windows.Forms.DialogResult.Yes)
        {
            return;
        }

        Install(folder);
    }

    private void Install(string localFolder)
    {
        var operation = SqlServerSetup.CreateOperation(_state, localFolder);
        // The success callback runs from the progress page after its operation reports success.
        Shell.Push(new ProgressPageViewModel(Shell, operation, onSucceeded: () =>
        {
            // Refresh the server so the new version is picked up and go back
            // to the environment list.
            Shell.Server.Reset();
            Shell.ShowEnvironments();
        }));
    }
}
