using System.Net.Http.Json;
using System.Reactive;
using System.Reactive.Linq;
using ReactiveUI;
using Serilog;
using SharedStrings = dalnetix.Client.Win.SharedStrings;

namespace dalnetix.Client.Presentation.Update;

/// <summary>
/// Checks the update feed at an interval for a newer application and SQL Server and, when
/// there is one, downloads and stages it while the application keeps running.
///
/// State changes are posted to the synchronization context on which <see cref="Start"/>
/// was called, because an update can arrive on any thread.
/// </summary>
public sealed class UpdateService : ReactiveObject, IDisposable
{
    public const string DefaultFeedUrl = "https://updates.example/winclient/";

    /// <summary>
    /// The setting holds "Preview" for the preview channel; any other value or none means stable.
    /// </summary>
    internal const string ChannelSetting = "UpdateChannel";
    /// <summary>
    /// "1" lets the stable channel install a version older than the installed one; it is cleared
    /// once the installed version matches.
    /// </summary>
    internal const string DowngradeSetting = "UpdateAllowDowngrade";

    private static readonly ILogger Log = Serilog.Log.ForContext<UpdateService>();
    private static readonly TimeSpan FirstCheckDelay = TimeSpan.FromSeconds(20);

    private readonly IPackageDeployer _deployer;
    private readonly HttpClient _http;
    private readonly Uri _feed;
    private readonly BundleCache _cache;
    /// <summary>
    /// Allows one application check at a time; a second caller gets Busy instead of waiting.
    /// </summary>
    private readonly SemaphoreSlim _checking = new(1, 1);
    private readonly CancellationTokenSource _stop = new();
    /// <summary>
    /// Replaced on every channel switch, so checks started on the old channel see their token
    /// cancelled.
    /// </summary>
    private CancellationTokenSource _current = new();
    private SynchronizationContext _context;
    private UpdateChannelInfo _target;
    private string _readyFile;

    public static UpdateService Current { get; set; }

    public event EventHandler RestartRequested;

    /// <summary>
    /// The version that was staged is required: the client must be restarted even though
    /// it is still in the middle of working.
    /// </summary>
    public event EventHandler RequiredUpdateReady;

    public UpdateService(IPackageDeployer deployer, HttpClient http, string feedUrl = null)
    {
        _deployer = deployer;
        _http = http;
        _feed = new Uri((string.IsNullOrWhiteSpace(feedUrl) ? DefaultFeedUrl : feedUrl).TrimEnd('/') + "/");
        _cache = new BundleCache(Path.Combine(deployer.CacheFolder, "update"), http);

        var ready = this.WhenAnyValue(x => x.State).Select(s => s == UpdateState.Ready);
        ApplyCommand = ReactiveCommand.Create(() => RestartRequested?.Invoke(this, EventArgs.Empty), ready);

        var sqlReady = this.WhenAnyValue(x => x.SqlState).Select(s => s == SqlUpdateState.Ready);
        SqlUpdateCommand = ReactiveCommand.Create(() => SqlUpdateRequested?.Invoke(this, EventArgs.Empty), sqlReady);
        SqlDismissCommand = ReactiveCommand.Create(DismissSql);
    }

    public ReactiveCommand<Unit, Unit> ApplyCommand { get; }

    /// <summary>Raised when the user chooses to install the prepared SQL Server.</summary>
    public event EventHandler SqlUpdateRequested;

    public ReactiveCommand<Unit, Unit> SqlUpdateCommand { get; }
    public ReactiveCommand<Unit, Unit> SqlDismissCommand { get; }

    private UpdateState _state;

    public UpdateState State
    {
        get => _state;
        private set
        {
            // The other properties depend on State, so each change must also refresh them for
            // bindings.
            this.RaiseAndSetIfChanged(ref _state, value);
            this.RaisePropertyChanged(nameof(IsVisible));
            this.RaisePropertyChanged(nameof(IsSqlVisible));
            this.RaisePropertyChanged(nameof(Text));
            this.RaisePropertyChanged(nameof(ToolTip));
        }
    }

    private double _progress;

    public double Progress
    {
        get => _progress;
        private set
        {
            this.RaiseAndSetIfChanged(ref _progress, value);
            this.RaisePropertyChanged(nameof(Text));
        }
    }

    public bool IsVisible => State != UpdateState.Idle;

    /// <summary>Portion of the progress bar the download accounts for; the staging takes the rest.</summary>
    private const double DownloadShare = 85d;

    public Version InstalledVersion => _deployer.InstalledVersion;
    public string TargetVersion => _target?.Version;
    /// <summary>Every client must take this version.</summary>
    public bool IsRequired => _target?.Required == true;

    public string Text => State switch
    {
        UpdateState.Downloading or UpdateState.Staging => string.Format(SharedStrings.Resources.Strings.Update_Preparing, (int)Progress),
        UpdateState.Ready => SharedStrings.Resources.Strings.Update_Restart,
        _ => string.Empty,
    };

    public string ToolTip => State switch
    {
        UpdateState.Downloading => string.Format(SharedStrings.Resources.Strings.Update_DownloadingToolTip, TargetVersion),
        UpdateState.Staging => string.Format(SharedStrings.Resources.Strings.Update_StagingToolTip, TargetVersion),
        UpdateState.Ready => string.Format(SharedStrings.Resources.Strings.Update_ReadyToolTip, TargetVersion),
        _ => string.Empty,
    };

    // ------------------------------------------------------------------
    // Update channel
    // ------------------------------------------------------------------

    /// <summary>Where the installed application gets its versions from.</summary>
    public UpdateChannel Channel => string.Equals(_deployer.GetSetting(ChannelSetting), "Preview",
        StringComparison.OrdinalIgnoreCase)
        ? UpdateChannel.Preview
        : UpdateChannel.Stable;

    public bool IsPreview => Channel == UpdateChannel.Preview;

    /// <summary>
    /// The switch is shown on a preview client, and otherwise only once it has been
    /// unlocked - see <see cref="UnlockChannelSwitch"/>.
    /// </summary>
    public bool ShowChannelSwitch => IsPreview || _channelUnlocked;

    private bool _channelUnlocked;

    /// <summary>Show the switch on a non-preview client.</summary>
    public void UnlockChannelSwitch()
    {
        _channelUnlocked = true;
        this.RaisePropertyChanged(nameof(ShowChannelSwitch));
    }

    /// <summary>
    /// Update the installed application to the chosen channel: download its newest version
    /// even when that is older than the one running.
    /// </summary>
    public void SetChannel(UpdateChannel channel)
    {
        // Switching to the current channel would otherwise cancel a running download and start
        // over for nothing.
        if (channel == Channel)
        {
            return;
        }

        _deployer.SetSetting(ChannelSetting, channel == UpdateChannel.Preview ? "Preview" : null);
        // Switching to stable may land on an older version, so downgrading is allowed until it is
        // installed.
        _deployer.SetSetting(DowngradeSetting, channel == UpdateChannel.Stable ? "1" : null);
        Log.Information("Update channel switched to {Channel}", channel);

        // The old source is cancelled only after it is swapped out, so any check that starts later
        // reads the new token.
        Interlocked.Exchange(ref _current, new CancellationTokenSource()).Cancel();
        Post(() =>
        {
            _target = null;
            _readyFile = null;
            Progress = 0;
            State = UpdateState.Idle;
            this.RaisePropertyChanged(nameof(Channel));
            this.RaisePropertyChanged(nameof(IsPreview));
            this.RaisePropertyChanged(nameof(ShowChannelSwitch));
        });

        // A check that is already running was started on the previous channel. Wait until it is
        // gone before checking this one, so that it cannot turn the taskbar button back off.
        _ = CheckAfterRunningAsync();
    }

    private async Task CheckAfterRunningAsync()
    {
        // Taking and releasing the semaphore at once waits for a running check to end without
        // holding it, so CheckNowAsync can take it itself.
        await _checking.WaitAsync().ConfigureAwait(false);
        _checking.Release();
        await CheckNowAsync().ConfigureAwait(false);
    }

    public void Start(Func<TimeSpan> interval)
    {
        // Must be called on the UI thread: this context is where Post sends every state change.
        _context = SynchronizationContext.Current;
        _ = LoopAsync(interval, _stop.Token);
    }

    /// <summary>
    /// Check for an update once, and download it when there is one.
    ///
    /// The check is cancelled when the channel is switched, so the new choice is never
    /// answered with an update that was fetched for the old one.
    /// </summary>
    public async Task<UpdateCheckResult> CheckNowAsync()
    {
        if (!_deployer.IsPackaged)
        {
            return UpdateCheckResult.Failed;
        }

        // A zero timeout returns at once when a check is already running.
        if (!await _checking.WaitAsync(0).ConfigureAwait(false))
        {
            return UpdateCheckResult.Busy; // A check is already running
        }

        // Read once, so the token cannot change under this check when the channel is switched
        // midway.
        var token = _current.Token;
        try
        {
            var result = await CheckAsync(token).ConfigureAwait(false);
            // The SQL Server update is separate - it is only downloaded, never installed
            // in the background, because that needs administrator rights.
            if (result == UpdateCheckResult.UpToDate)
            {
                // The SQL Server check runs only when the application is up to date, and it is not
                // awaited, so this result is returned without waiting for it.
                SqlCheck = CheckSqlAsync(token);
            }

            return result;
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested)
        {
            return UpdateCheckResult.Busy;
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "Update check failed");
            // Do not reset a version that is already ready to be installed
            Post(() => { if (State != UpdateState.Ready) State = UpdateState.Idle; });
            return UpdateCheckResult.Failed;
        }
        finally
        {
            _checking.Release();
        }
    }

    /// <summary>
    /// Take the staged version and restart the application into it.
    /// Returns <c>false</c> when there is nothing staged yet.
    /// </summary>
    public async Task<bool> TryRestartIntoUpdate(string restartArguments)
    {
        // Copied first so that the value checked is the one passed on, even if a post clears the
        // field meanwhile.
        var file = _readyFile;
        if (State != UpdateState.Ready || file == null)
        {
            return false;
        }

        Log.Information("Restarting into version {Version}", TargetVersion);
        await _deployer.RegisterAndRestartAsync(file, restartArguments).ConfigureAwait(false);
        return true; // The process is replaced from here on
    }

    private async Task LoopAsync(Func<TimeSpan> interval, CancellationToken stop)
    {
        try
        {
            // The first check is delayed so that it does not compete with startup.
            await Task.Delay(FirstCheckDelay, stop).ConfigureAwait(false);
            while (!stop.IsCancellationRequested)
            {
                await CheckNowAsync().ConfigureAwait(false);
                var delay = interval();
                // A zero or negative interval would cause a tight loop, so one hour is used
                // instead.
                await Task.Delay(delay > TimeSpan.Zero ? delay : TimeSpan.FromHours(1), stop).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    // ------------------------------------------------------------------
    // Checking and downloading
    // ------------------------------------------------------------------

    /// <returns>
    /// <see cref="UpdateCheckResult.Failed"/> when the channel file could not be read or the
    /// installed version is unknown.
    /// </returns>
    private async Task<UpdateCheckResult> CheckAsync(CancellationToken token)
    {
        var channel = Channel;
        var target = await ReadChannelAsync(channel, token).ConfigureAwait(false);
        var installed = _deployer.InstalledVersion;
        if (target == null || installed == null)
        {
            return UpdateCheckResult.Failed;
        }

        // After switching back to the stable channel its version may be older than what is
        // installed: that is accepted while the downgrade setting is set.
        var allowDowngrade = _deployer.GetSetting(DowngradeSetting) == "1";
        // A target equal to the installed version, or older while downgrade is not allowed, means
        // there is nothing to install.
        if (target.ParsedVersion == installed || (target.ParsedVersion < installed && !allowDowngrade))
        {
            if (target.ParsedVersion == installed)
            {
                _deployer.SetSetting(DowngradeSetting, null);
            }

            // With no target, every cached bundle can be removed.
            _cache.Prune(null);
            Post(() =>
            {
                _target = null;
                _readyFile = null;
                State = UpdateState.Idle;
            });
            return UpdateCheckResult.UpToDate;
        }

        // A staged version that matches in both version and required flag is kept; a change of the
        // required flag stages it again so the event is raised.
        if (State == UpdateState.Ready && _target?.Version == target.Version
                                       && _target.Required == target.Required)
        {
            return UpdateCheckResult.Updating; // Already staged - nothing to do
        }

        Log.Information("Version {Version} of the {Channel} channel is available (installed {Installed})",
            target.Version, channel, installed);
        Post(() =>
        {
            _target = target;
            _readyFile = null;
            Progress = 0;
            State = UpdateState.Downloading;
        });

        // The download covers 0 to 85 percent; a download fraction of 0.5 shows as 42.5.
        var downloadProgress = new Progress<double>(p => Post(() => Progress = p * DownloadShare));
        var file = await _cache.DownloadAsync(target, downloadProgress, token).ConfigureAwait(false);

        Post(() =>
        {
            Progress = DownloadShare;
            State = UpdateState.Staging;
        });
        // Staging reports 0 to 100 and fills the remaining 15 percent; 50 shows as 92.5.
        var stagingProgress = new Progress<double>(p => Post(() => Progress = DownloadShare + p * (100 - DownloadShare) / 100));
        await _deployer.StageAsync(file, stagingProgress, token).ConfigureAwait(false);
        // A switch during staging must not mark the old channel's version as ready.
        token.ThrowIfCancellationRequested();

        Log.Information("Version {Version} is staged", target.Version);
        Post(() =>
        {
            _readyFile = file;
            Progress = 100;
            State = UpdateState.Ready;
            if (target.Required)
            {
                // Raised on the UI thread, only after the file is ready, so a handler can restart
                // at once.
                RequiredUpdateReady?.Invoke(this, EventArgs.Empty);
            }
        });
        return UpdateCheckResult.Updating;
    }

    private async Task<UpdateChannelInfo> ReadChannelAsync(UpdateChannel channel, CancellationToken token)
    {
        var url = new Uri(_feed, channel == UpdateChannel.Preview ? "preview.json" : "stable.json");
        var info = await _http.GetFromJsonAsync<UpdateChannelInfo>(url, token).ConfigureAwait(false);
        // A missing body or a file that fails validation is logged and treated as no update, not
        // as an exception.
        if (info?.IsValid != true)
        {
            Log.Warning("The channel file {Url} is not valid", url);
            return null;
        }

        return info;
    }

    /// <summary>Run an action on the UI thread - the one processing the taskbar button.</summary>
    private void Post(Action action)
    {
        // Runs inline before Start has captured a context, or when already on the UI thread, so
        // state changes happen in order.
        if (_context == null || SynchronizationContext.Current == _context)
        {
            action();
            return;
        }

        _context.Post(_ => action(), null);
    }

    public void Dispose()
    {
        // Stops both the loop and any running check; _current is not disposed because a running
        // check may still read its token.
        _stop.Cancel();
        _current.Cancel();
        _stop.Dispose();
    }

    // ------------------------------------------------------------------
    // SQL Server
    // ------------------------------------------------------------------

    private ISqlUpdateSource _sql;
    private SqlUpdateState _sqlState;
    private double _sqlProgress;
    private bool _sqlDismissed;
    private readonly SemaphoreSlim _sqlChecking = new(1, 1);

    /// <summary>The last SQL Server check.</summary>
    internal Task SqlCheck { get; private set; } = Task.CompletedTask;

    public SqlUpdateState SqlState
    {
        get => _sqlState;
        private set
        {
            this.RaiseAndSetIfChanged(ref _sqlState, value);
            this.RaisePropertyChanged(nameof(IsSqlVisible));
            this.RaisePropertyChanged(nameof(SqlText));
            this.RaisePropertyChanged(nameof(SqlToolTip));
        }
    }

    public double SqlProgress
    {
        get => _sqlProgress;
        private set
        {
            this.RaiseAndSetIfChanged(ref _sqlProgress, value);
            this.RaisePropertyChanged(nameof(SqlText));
        }
    }

    /// <summary>
    /// Hidden while the application itself is being updated, and once it has been dismissed.
    /// </summary>
    public bool IsSqlVisible => SqlState != SqlUpdateState.Idle && State == UpdateState.Idle && !_sqlDismissed;

    public string SqlText => SqlState switch
    {
        SqlUpdateState.Downloading => string.Format(SharedStrings.Resources.Strings.Update_SqlPreparing, (int)SqlProgress),
        SqlUpdateState.Ready => SharedStrings.Resources.Strings.Update_SqlReady,
        _ => string.Empty,
    };

    public string SqlToolTip => SqlState switch
    {
        SqlUpdateState.Downloading => SharedStrings.Resources.Strings.Update_SqlDownloadingToolTip,
        SqlUpdateState.Ready => SharedStrings.Resources.Strings.Update_SqlReadyToolTip,
        _ => string.Empty,
    };

    /// <summary>Check for a newer SQL Server with the given source after each check that finds the application up to date.</summary>
    public void EnableSqlUpdates(ISqlUpdateSource source)
    {
        _sql = source;
    }

    private void DismissSql()
    {
        // Not stored, so the item comes back after the application is restarted.
        _sqlDismissed = true; // Until the application is restarted
        this.RaisePropertyChanged(nameof(IsSqlVisible));
    }

    private async Task CheckSqlAsync(CancellationToken token)
    {
        // A prepared setup is kept, not downloaded again, until it is used.
        if (_sql is not { CanOffer: true } || SqlState == SqlUpdateState.Ready)
        {
            return;
        }

        // A zero timeout skips this run when a check is already running; cancellation throws here
        // and is caught below.
        if (!await _sqlChecking.WaitAsync(0, token).ConfigureAwait(false))
        {
            return; // A check is already running
        }

        try
        {
            var release = await _sql.GetReleaseAsync(token).ConfigureAwait(false);
            var mode = await _sql.NeededAsync(release, token).ConfigureAwait(false);
            if (mode == null)
            {
                Post(() => SqlState = SqlUpdateState.Idle);
                return;
            }

            Log.Information("SQL Server {Mode} {Version} is available", mode, release.Version);
            Post(() =>
            {
                SqlProgress = 0;
                SqlState = SqlUpdateState.Downloading;
            });
            // The source reports a fraction from 0 to 1, and it is shown as a percentage.
            var progress = new Progress<double>(p => Post(() => SqlProgress = p * 100));
            await _sql.PrefetchAsync(release, mode.Value, progress, token).ConfigureAwait(false);

            Post(() =>
            {
                SqlProgress = 100;
                SqlState = SqlUpdateState.Ready;
            });
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested)
        {
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "SQL Server update check failed");
            Post(() => SqlState = SqlUpdateState.Idle);
        }
        finally
        {
            _sqlChecking.Release();
        }
    }
}
