using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using System.IO;
using welvolor.dalnetix.Client.Win.Base.Forms.Login;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Presentation.Update;
using Dalnetix.Client.Win.Environments;
using Dalnetix.Client.Win.Environments.Tunnel;
using Seltevan.Common.Utils;
using ReactiveUI;
using Resources = Dalnetix.Client.Win.Environments.Resources.EnvironmentTexts;
using Serilog;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages;

/// <summary>
/// One environment as it is displayed in the selection list.
/// </summary>
public class EnvironmentItemViewModel : BaseViewModel
{
    private bool _isOpen;

    /// <summary>The environment.</summary>
    public EnvironmentInfo Info { get; }

    /// <inheritdoc cref="EnvironmentInfo.DisplayName"/>
    public string Name => Info.CustomerName ?? Info.DisplayName;

    /// <summary>A secondary line: the database name, preceded by the display name without the redundant
    /// head and, for a training environment, its marker when a customer name is known.</summary>
    public string Detail
    {
        get
        {
            // Without a customer name, Name already shows the display name, so only the database
            // name is added.
            if (Info.CustomerName is null)
            {
                return DbName;
            }

            var name = Info.DisplayName;
            // For example, company "A" and country "B" give the head "A B - ", which is stripped
            // from "A B - Main".
            var head = $"{Info.Company} {Info.Country} - ";
            // Case is ignored when removing the head.
            if (name.StartsWith(head, StringComparison.OrdinalIgnoreCase))
            {
                name = name[head.Length..];
            }

            // The training marker is left to the view and removed from the text only for training
            // environments.
            if (IsTraining && name.EndsWith(Resources.TrainingSuffix, StringComparison.Ordinal))
            {
                name = name[..^Resources.TrainingSuffix.Length];
            }

            return name + " · " + DbName;
        }
    }

    /// <inheritdoc cref="EnvironmentInfo.DbName"/>
    public string DbName => Info.DbName;

    /// <inheritdoc cref="EnvironmentInfo.IsTraining"/>
    public bool IsTraining => Info.IsTraining;

    /// <summary><see langword="true"/> for regular environments, which have a training environment to
    /// refresh over.</summary>
    public bool CanRefreshTraining => !Info.IsTraining && !Info.IsTunnel;

    /// <inheritdoc cref="EnvironmentSettings.EnvironmentState.LastUsed"/>
    public DateTime? LastUsed { get; }

    /// <summary>Indicates that the environment is held open.</summary>
    public bool IsOpen
    {
        get => _isOpen;
        set
        {
            _isOpen = value;
            RaisePropertyChanged(nameof(IsOpen));
        }
    }

    /// <param name="info">The environment.</param>
    /// <param name="isOpen">Whether it is held open.</param>
    /// <param name="lastUsed">When it was last opened, from the local settings.</param>
    public EnvironmentItemViewModel(EnvironmentInfo info, bool isOpen, DateTime? lastUsed)
    {
        Info = info;
        IsOpen = isOpen;
        LastUsed = lastUsed;
    }
}

/// <summary>
/// The page on which the user picks an environment to sign in to – or adds one.
/// </summary>
public class EnvironmentPageViewModel : LoginPageViewModel
{
    private static readonly ILogger Log = Serilog.Log.ForContext<EnvironmentPageViewModel>();

    private bool _upgradeOffered;
    private bool _autoOpenTried;
    private EnvironmentItemViewModel _selected;
    private bool _isLoading;
    private EnvironmentItemViewModel _autoSelected;
    private SqlServerState _serverState;
    private string _message;
    private bool _isError;
    /// <summary>
    /// Starts true so the add and open commands are not blocked before the first load has checked
    /// the server.
    /// </summary>
    private bool _isServerReady = true;

    /// <summary>The environments the list is made of, most recently used first.</summary>
    public ObservableCollection<EnvironmentItemViewModel> Items { get; } = [];

    /// <param name="shell">The window hosting the login flow.</param>
    public EnvironmentPageViewModel(LoginViewModel shell) : base(shell, "environments")
    {
        OpenCommand = IdleCommand(() => Open(Selected), () => Selected is not null);
        OpenItemCommand = IdleCommand<EnvironmentItemViewModel>(Open);
        AddCommand = IdleCommand(
            () => Shell.Push(IsServerReady ? new AddEnvironmentPageViewModel(Shell) : new TunnelPageViewModel(Shell, "")),
            () => !IsLoading && (IsServerReady || IsRemoteAllowed));
        RefreshCommand = IdleCommand(() => LoadAsync(false), () => !IsLoading);
        DeleteCommand = IdleCommand<EnvironmentItemViewModel>(Delete);
        RefreshTrainingCommand = IdleCommand<EnvironmentItemViewModel>(RefreshTraining);
        AdminModeCommand = IdleCommand(() => Shell.Push(new AdminModePageViewModel(Shell)),
                                 () => AdminMode.IsAvailable);
        OpenLogsCommand = IdleCommand(() => OpenFolder(Shell.LogsFolder), () => AdminMode.IsActive);
        OpenDataFolderCommand = IdleCommand(() => OpenFolder(Shell.EnvironmentSettings.EffectiveDbFolder),
                                  () => AdminMode.IsActive);
        CheckSqlServerCommand = IdleCommand(() => Shell.Push(new PrerequisitesPageViewModel(Shell, SqlServerState.Patch)),
                                    () => AdminMode.IsActive && IsServerReady);
        SetUpSqlServerCommand = IdleCommand(() => Shell.Push(new PrerequisitesPageViewModel(Shell, _serverState)),
                                    () => !IsLoading && !IsServerReady);
        // This handler holds the page for as long as AdminMode raises Changed.
        AdminMode.Changed += (_, _) => RaisePropertyChanged(nameof(IsAdminMode));
    }

    /// <summary>Opens the selected environment.</summary>
    public ReactiveCommand<Unit, Unit> OpenCommand { get; }

    /// <summary>Opens the environment the item belongs to.</summary>
    public ReactiveCommand<EnvironmentItemViewModel, Unit> OpenItemCommand { get; }

    /// <summary>Shows the form that adds an environment.</summary>
    public ReactiveCommand<Unit, Unit> AddCommand { get; }

    /// <summary>Reloads the list.</summary>
    public ReactiveCommand<Unit, Unit> RefreshCommand { get; }

    /// <summary>Deletes the environment the item belongs to.</summary>
    public ReactiveCommand<EnvironmentItemViewModel, Unit> DeleteCommand { get; }

    /// <summary>Rebuilds the training environment of the item's environment.</summary>
    public ReactiveCommand<EnvironmentItemViewModel, Unit> RefreshTrainingCommand { get; }

    /// <summary>Lets the user enter or leave admin mode.</summary>
    public ReactiveCommand<Unit, Unit> AdminModeCommand { get; }

    /// <summary>Opens the folder the client logs into.</summary>
    public ReactiveCommand<Unit, Unit> OpenLogsCommand { get; }

    /// <summary>Opens the folder the environments' database files are stored in.</summary>
    public ReactiveCommand<Unit, Unit> OpenDataFolderCommand { get; }

    /// <summary>Shows the prerequisites page for the local SQL Server instance.</summary>
    public ReactiveCommand<Unit, Unit> CheckSqlServerCommand { get; }

    /// <summary>Shows the prerequisites page to set up the missing or unreachable SQL Server instance.</summary>
    public ReactiveCommand<Unit, Unit> SetUpSqlServerCommand { get; }

    /// <summary>The environment that is currently highlighted in the list.</summary>
    public EnvironmentItemViewModel Selected
    {
        get => _selected;
        set
        {
            _selected = value;
            RaisePropertyChanged(nameof(Selected));
            RaiseCanExecuteChanged();
        }
    }

    /// <summary>Indicates that the list is being (re)loaded.</summary>
    public bool IsLoading
    {
        get => _isLoading;
        private set
        {
            _isLoading = value;
            // Emptiness and the spinner both depend on loading, so they are raised together.
            RaisePropertyChanged(nameof(IsLoading), nameof(IsEmpty), nameof(ShowSpinner));
            RaiseCanExecuteChanged();
        }
    }

    /// <summary>Indicates whether the loading spinner is shown – only while there is nothing else to show yet.</summary>
    public bool ShowSpinner => IsLoading && Items.Count == 0;

    /// <summary>Indicates whether the SQL Server instance the client needs exists and could be reached.</summary>
    private bool IsServerReady
    {
        get => _isServerReady;
        set
        {
            _isServerReady = value;
            RaisePropertyChanged(nameof(IsRemoteOnly));
            RaiseCanExecuteChanged();
        }
    }

    /// <summary>Indicates whether remote environments are registered in the settings.</summary>
    private bool HasRemote => Shell.EnvironmentSettings.RemoteEnvironments.Count > 0;

    /// <summary>Indicates whether the client can do anything besides point at the missing server instance.</summary>
    private bool IsRemoteAllowed => HasRemote || Shell.RemoteOnly;

    /// <summary>Indicates that only remote environments can be reached.</summary>
    public bool IsRemoteOnly => !IsServerReady;

    /// <summary>Indicates that there are no environments to show and nothing else is happening.</summary>
    public bool IsEmpty => !IsLoading && (IsServerReady || IsRemoteAllowed) && Items.Count == 0;

    /// <summary>Indicates whether admin mode is currently on.</summary>
    public bool IsAdminMode => AdminMode.IsActive;

    /// <summary>Indicates whether admin mode can still be enabled in this build.</summary>
    public bool IsAdminModeAvailable => AdminMode.IsAvailable;

    /// <summary>A message shown below the list; <see langword="null"/> if none.</summary>
    public string Message
    {
        get => _message;
        private set
        {
            _message = value;
            RaisePropertyChanged(nameof(Message));
        }
    }

    /// <summary>Indicates whether <see cref="Message"/> is about an error.</summary>
    public bool IsError
    {
        get => _isError;
        private set
        {
            _isError = value;
            RaisePropertyChanged(nameof(IsError));
        }
    }

    /// <summary>Loads the environments – the registered remote ones and those on the local SQL Server instance.</summary>
    /// <param name="autoOpen">
    /// <see langword="true"/> to open the only environment the machine is configured for right away, as on
    /// the first start with the application; <see langword="false"/> to leave the user a choice, as on
    /// reopening the login window to sign out.
    /// </param>
    public async Task LoadAsync(bool autoOpen)
    {
        // A second call while loading is ignored rather than queued.
        if (IsLoading)
        {
            return;
        }

        IsLoading = true;
        Message = null;
        try
        {
            var state = _serverState = await Shell.Server.ConnectAsync();
            // Patch (an update available, or outdated) still counts as usable; an upgrade is only offered
            // below.
            IsServerReady = state is SqlServerState.Ready or SqlServerState.Patch;

            if (!IsServerReady && !IsRemoteAllowed)
            {
                // With no server and no remote option the list would be useless, so the flow is
                // replaced by the setup page.
                Shell.ResetTo(new PrerequisitesPageViewModel(Shell, state, true));
                return;
            }

            var host = Shell.EnvironmentHost;
            var settings = Shell.EnvironmentSettings;
            // Taken before the list is cleared so the same database can be selected again after
            // the reload.
            var selectedDb = Selected?.DbName;
            _autoSelected = null;
            Items.Clear();
            void Add(EnvironmentInfo env)
            {
                settings.Environments.TryGetValue(env.DbName, out var envState);
                // Remote environments are never marked open, since the local host does not know
                // them.
                var item = new EnvironmentItemViewModel(env, !env.IsTunnel && host.IsOpen(env.DbName), envState?.LastUsed);
                var index = 0;
                // Insertion sort keeps the list ordered while items stream in; an item that
                // compares equal goes after those already there.
                while (index < Items.Count && Compare(Items[index], item) <= 0)
                {
                    index++;
                }

                Items.Insert(index, item);
                RaisePropertyChanged(nameof(IsEmpty), nameof(ShowSpinner));
                // Runs after every insert so an entry is selected while the list is still filling.
                SelectDefault();
            }

            // No entry would be selected otherwise, and pressing Open would do nothing.
            void SelectDefault()
            {
                // A choice the user made is kept; only the automatic choice may be replaced.
                if (Selected is not null && Selected != _autoSelected)
                {
                    return;
                }

                // Prefers the previously selected database, then one that is not open, then any;
                // null when the list is empty.
                Selected = _autoSelected = Items.FirstOrDefault(i => i.DbName == selectedDb) ??
                                           Items.FirstOrDefault(i => !i.IsOpen) ?? Items.FirstOrDefault();
            }

            // Remote ones need no local server, so they are always on offer.
            foreach (var remote in settings.RemoteEnvironments.Select(EnvironmentInfo.ForTunnel))
            {
                Add(remote);
            }

            var local = new List<EnvironmentInfo>();
            if (IsServerReady)
            {
                await foreach (var env in Shell.Server.StreamEnvironmentsAsync())
                {
                    local.Add(env);
                    Add(env);
                }
            }

            SelectDefault();
            // Only local environments go into the jump list.
            host.UpdateJumpList(local);

            var updateRequested = SqlUpdate.RequestedAtStart;
            // The upgrade is offered at most once per page, and only when there is no update
            // service or an update was requested at start.
            if (IsServerReady && state != SqlServerState.Ready && !_upgradeOffered &&
                (UpdateService.Current is null || updateRequested))
            {
                _upgradeOffered = true;
                // Cleared so a later start does not ask again.
                SqlUpdate.RequestedAtStart = false;
                Shell.Push(new PrerequisitesPageViewModel(Shell, state, false,
                                                          updateRequested ? SqlUpdate.FindPrefetched() : null));
                // Returning skips the auto-open, as the upgrade page is now on top.
                return;
            }

            // Auto-open needs exactly one entry that is not already open, and is tried only once.
            if (autoOpen && !_autoOpenTried && host.AutoOpenSingle && Items.Count == 1 && !Items[0].IsOpen)
            {
                // Only on the first look at the list; coming back to it via Escape leaves
                // the user with the choice.
                _autoOpenTried = true;
                Open(Items[0]);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Unable to load the environments");
            ShowMessage(Resources.ErrLoadClients + ": " + ex.Message, true);
        }
        finally
        {
            IsLoading = false;
            // Raised again after loading ends in case an early return or exception skipped the
            // per-item notifications.
            RaisePropertyChanged(nameof(IsEmpty));
        }
    }

    /// <summary>Orders the environments most recently used first, the rest by name.</summary>
    private static int Compare(EnvironmentItemViewModel a, EnvironmentItemViewModel b)
    {
        // The arguments are swapped to sort newest first; with Nullable.Compare a null sorts as
        // oldest, so never-used entries come last.
        var byUse = Nullable.Compare(b.LastUsed, a.LastUsed);

        // Ties, including two never-used entries, fall back to the display name ignoring case.
        return byUse == 0 ? StringComparer.CurrentCultureIgnoreCase.Compare(a.Info.DisplayName, b.Info.DisplayName) : byUse;
    }

    private void Open(EnvironmentItemViewModel item)
    {
        // Ignored while the shell is busy so a double click cannot open twice.
        if (item is null || Shell.IsWorking)
        {
            return;
        }

        // A remote one is not a local database; the tunnel page takes care of it.
        if (item.Info.IsTunnel)
        {
            TunnelPageViewModel.Open(Shell, item.Info);
            return;
        }

        switch (Shell.EnvironmentHost.Open(item.Info))
        {
            case EnvironmentOpenResult.Opened:
                // Recorded only on a real open, so failed attempts do not move the entry to the
                // top.
                Shell.EnvironmentSettings.GetState(item.DbName).LastUsed = DateTime.Now;
                Shell.EnvironmentSettings.Save();
                Shell.CompleteEnvironmentSelection(item.Info);
                break;

            case EnvironmentOpenResult.ActivatedRunningInstance:
                // Already open in a running instance, which has been brought to the front.
                item.IsOpen = true;
                ShowMessage(Resources.EnvAlreadyOpen, false);
                break;

            default:
                // Held open by another session.
                item.IsOpen = true;
                ShowMessage(Resources.EnvHeldByOther, true);
                break;
        }
    }

    private void Delete(EnvironmentItemViewModel item)
    {
        if (item is null)
        {
            return;
        }

        // Remote ones are client-side bookkeeping only; the database is not local.
        if (item.Info.IsTunnel)
        {
            // Matches by reference or by enrollment code ignoring case, so duplicate registrations
            // of the same code go too.
            Shell.EnvironmentSettings.RemoteEnvironments.RemoveAll(r => ReferenceEquals(r, item.Info.Remote) ||
                                                                   string.Equals(r.EnrollmentCode,
                                                                              item.Info.Remote.EnrollmentCode,
                                                                              StringComparison.OrdinalIgnoreCase));
            Shell.EnvironmentSettings.Save();
            // The settings are saved before the lease and user settings for the code are removed.
            TunnelLeaseStore.Delete(item.Info.Remote.EnrollmentCode);
            LocalUserSettings.RemoveEnvironment(item.DbName);
            Items.Remove(item);
            RaisePropertyChanged(nameof(IsEmpty));
            return;
        }

        // An open database is not deleted; the user must close it first.
        if (Shell.EnvironmentHost.IsOpen(item.DbName))
        {
            ShowMessage(Resources.ErrCloseEnvironmentFirst, true);
            return;
        }

        Shell.Push(new ProgressPageViewModel(Shell,
            EnvironmentOperations.Delete(item.Info, AdminMode.IsActive)));
    }

    /// <summary>Rebuilds the item's training environment; the training database must not be open.</summary>
    private void RefreshTraining(EnvironmentItemViewModel item)
    {
        if (item is null || !item.CanRefreshTraining)
        {
            return;
        }

        // Builds the training database name as the name plus "_TRAINING"; for "ABC" it checks
        // "ABC_TRAINING".
        if (Shell.EnvironmentHost.IsOpen($"{item.DbName}_TRAINING"))
        {
            ShowMessage(Resources.ErrCloseEnvironmentFirst, true);
            return;
        }

        Shell.Push(new ProgressPageViewModel(Shell, EnvironmentOperations.RefreshTraining(item.Info)));
    }

    private void ShowMessage(string message, bool isError)
    {
        // Set before the message so the view shows the text with the right style.
        IsError = isError;
        Message = message;
    }

    /// <summary>Opens the folder in the file explorer, creating it first if it does not exist yet.</summary>
    private static void OpenFolder(string folder)
    {
        try
        {
            // Creating it first keeps the explorer from failing on a folder not yet written to.
            Directory.CreateDirectory(folder);
            Process.Start(new ProcessStartInfo("explorer.exe", $"\"{folder}\"") { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            // Failures are only logged; opening a folder is not worth an error on the sign-in
            // page.
            Log.Warning(ex, "Unable to open {Folder}", folder);
        }
    }
}
