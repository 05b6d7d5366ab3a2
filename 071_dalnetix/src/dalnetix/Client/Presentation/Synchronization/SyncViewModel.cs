/*
 * Runs synchronization through one shared instance. That instance holds a fixed set of tasks,
 * sorted by TaskType. StartSync runs, one at a time in that order, the tasks whose TaskType has a
 * bit in the requested flags. While a task runs, its Progress changes are passed on as
 * OverallProgress notifications, and after the loop the run's statistics, the per-type history
 * times and the follow-up refreshes are written. ApplicationIsClosing decides at exit whether to
 * wait for a running sync, start a background data sync, or raise SynchronizationStopped at once,
 * and whoever is waiting to close listens for that event.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using welvolor.dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Shared;
using ReactiveUI;
using Serilog;

namespace dalnetix.Client.Presentation.Synchronization;

public class SyncViewModel : ReactiveObject
{
    public Tasks.BaseTask[] AvailableTasks { get; }

    public SyncHistory History { get; }

    private static SyncViewModel _instance;
    private SyncViewModel()
    {
        // In design mode the constructor returns early, so History and AvailableTasks stay null.
        if (Client.Smart.Shared.Extensions.IsDesignMode())
        {
            return;
        }

        this.History = new SyncHistory();

        Log.Information("Creating web proxies");

        Log.Information("Creating available sync tasks");
        
        // The task objects are built once and reused by every run, so their state carries over
        // until StartSync resets it; sorting by TaskType sets the order in which the tasks run.
        AvailableTasks = new Tasks.BaseTask[]
        {
            new welvolor.dalnetix.Client.Win.App.Presentation.Synchronization.Tasks.DataSyncTask(),
            new Tasks.MaintenanceTask(),
            new Tasks.DataCheckTask(),
            new Tasks.VersionCheckTask()
        }.OrderBy(t => t.TaskType).ToArray();
    }
    
    public string SynchronizerUrl => AppSession.Instance.MobileWebUrl;

    public bool IsRunning { get; private set; }

    public static SyncViewModel Instance
    {
        get
        {
            // The lock makes the lazy creation happen once even when several threads read Instance
            // together; the same _lock object also guards IsRunning in StartSync.
            lock (_lock)
            {
                _instance ??= new SyncViewModel();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Indicates if application of synchronizer is closing
    /// </summary>
    /// <returns></returns>
    public static bool ApplicationIsClosing()
    {
        // If Instance was never read, no sync can have run, so this returns true without raising
        // SynchronizationStopped.
        if (_instance == null)
        {
            return true;
        }
        
        if (Instance.IsRunning) // Sync is running, offer ability to exit immediately, which must be handled by subscribtion
        {
            // The handler waits for the IsRunning notification that StartSync raises at its end,
            // and raises SynchronizationStopped only once the value is false.
            _instance.PropertyChanged += (_, args) =>
                                         {
                                             if (args.PropertyName != nameof(IsRunning)) return;

                                             if (_instance.IsRunning) return;
                                             _instance.RaiseSynchronizationStopped();
                                         };
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.SynchronizatorFRM, SyncWindowActions.IsClosing);
            return true;
        }

        // A sync on exit is skipped for superusers, for impersonation and for test sessions; in
        // those cases the method returns true at once.
        if (AppSession.Instance.GetModuleSetting<SyncModuleSetting>().SyncOnExit)
        {
            if (AppSession.Instance.IsSuperuser() || AppSession.Instance.IsImpersonating)
            {
                Log.Information("Auto sync is disabled, because user is superuser");
                return true;
            }

            if (AppSession.Instance.IsTest)
            {
                Log.Information("Auto sync is disabled, because is not connected to live server");
                return true;
            }

            // sync background
            Task.Run(async () =>
            {
                // The data sync runs on a thread-pool task so this method can return straight
                // away; SynchronizationStopped follows only after StartSync has finished.
                await Instance.StartSync(Tasks.TaskType.DataSync);
                Instance.RaiseSynchronizationStopped();
            });

            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.SynchronizatorFRM, SyncWindowActions.SyncOnExit);
            return true;
        }

        // No sync is running and none is wanted on exit, so listeners are told at once.
        Instance.RaiseSynchronizationStopped();
        return true;
    }
    
    public event EventHandler SynchronizationStopped;

    private void RaiseSynchronizationStopped()
    {
        // Null is passed as the event args, so handlers cannot read anything from them.
        this.SynchronizationStopped?.Invoke(this, null);
    }

    public bool ShouldCloseImmediatelly { get; set; }

    /// <summary>
    /// types is a flag combination. For example, DataSync | VersionCheck runs those two tasks and
    /// marks the maintenance and data check tasks Skipped.
    /// </summary>
    public async Task StartSync(Tasks.TaskType types)
    {
        if (types == Tasks.TaskType.None)
        {
            return;
        }

        // The check without the lock is a quick exit. The second check inside the lock settles the
        // race when two callers pass the first one together, so only one of them sets IsRunning.
        if (IsRunning)
        {
            // block, because we dont want multiple tasks at the same time
            return;
        }

        lock (_lock)
        {
            if (IsRunning)
            {
                return;
            }

            IsRunning = true;
        }

        // This is raised outside the lock, so subscribers such as the closing handler run without
        // holding it.
        this.RaisePropertyChanged(nameof(IsRunning));

        SyncNotification.Notify(SharedStringsHelper.Text("syncIng"));

        Statistics = new SyncStatistics
                     {
                         StartTime = DateTime.Now,
                         Status = Tasks.TaskStatus.Running
                     };

        // Reset before check if skip task
        foreach (Tasks.BaseTask task in AvailableTasks)
        {
            // A task is skipped when its TaskType shares no bit with types. Tasks that will run
            // have their progress and messages cleared, so values from the last run don't show.
            if ((task.TaskType & types) == 0) // skip task
            {
                task.Status = Tasks.TaskStatus.Skipped;
            }
            else
            {
                task.Status = Tasks.TaskStatus.NotStarted;
                task.Progress = 0;
                task.ErrorMessage = null;
                task.StatusMessage = null;
            }
        }

        // Start only tasks with correct options
        foreach (Tasks.BaseTask task in AvailableTasks.Where(t => t.Status != Tasks.TaskStatus.Skipped).OrderBy(t => t.TaskType))
        {
            CurrentTaskName = task.Name;
            // Subscribing only for the task's own run means only the running task's Progress
            // reaches OverallProgress.
            task.PropertyChanged += TaskPropertyChanged;
            
            // this will hapen on background thread
            await task.Run().ConfigureAwait(false);
            // After the ConfigureAwait(false) await, the rest of this method, including
            // notifications and History.Save, may go on running on a thread-pool thread.
            task.PropertyChanged -= TaskPropertyChanged;

            this.RaisePropertyChanged(nameof(OverallProgress));
            
            // ReSharper disable once ConvertIfStatementToSwitchStatement
            if (ShouldCloseImmediatelly)
            {
                // The loop stops after the current task ends, and the remaining tasks stay
                // NotStarted.
                break;
            }
        }

        CurrentTaskName = string.Empty;
        SyncNotification.Notify(null);

        // The overall status set next is Failed only if some task ended Cancelled or Failed, so
        // skipped and never-started tasks do not count against the run.
        Statistics.EndTime = DateTime.Now;

        // OK or ERROR depending on all tasks
        Statistics.Status = AvailableTasks.Any(t => t.Status == Tasks.TaskStatus.Cancelled || t.Status == Tasks.TaskStatus.Failed) ? Tasks.TaskStatus.Failed : Tasks.TaskStatus.Completed;

        // Update LastSync in History
        if ((types & Tasks.TaskType.DataSync) == Tasks.TaskType.DataSync)
        {
            // A type's timestamp changes only when that type was requested and every task of that
            // type completed; otherwise the previous time is kept.
            if (AvailableTasks.Where(t => t.TaskType == Tasks.TaskType.DataSync).All(t => t.Status == Tasks.TaskStatus.Completed))
            {
                History.LastDataSync = DateTime.Now;
            }
        }

        if ((types & Tasks.TaskType.VersionCheck) == Tasks.TaskType.VersionCheck)
        {
            if (AvailableTasks.Where(t => t.TaskType == Tasks.TaskType.VersionCheck).All(t => t.Status == Tasks.TaskStatus.Completed))
            {
                History.LastVersionCheck = DateTime.Now;
            }
        }
        
        if ((types & Tasks.TaskType.Maintainance) == Tasks.TaskType.Maintainance)
        {
            if (AvailableTasks.Where(t => t.TaskType == Tasks.TaskType.Maintainance).All(t => t.Status == Tasks.TaskStatus.Completed))
            {
                History.LastMaintenance = DateTime.Now;
            }
        }

        if ((types & Tasks.TaskType.DataCheck) == Tasks.TaskType.DataCheck)
        {
            if (AvailableTasks.Where(t => t.TaskType == Tasks.TaskType.DataCheck).All(t => t.Status == Tasks.TaskStatus.Completed))
            {
                History.LastDataCheck = DateTime.Now;
            }
        }
        
        // The history is saved whatever the outcome of the run.
        History.Save();

        if ((types & Tasks.TaskType.DataSync) == Tasks.TaskType.DataSync)
        {
            // Refresh data of mobile report
            if (AvailableTasks.Any(t => t.TaskType == Tasks.TaskType.DataSync && t.Status != Tasks.TaskStatus.Skipped))
            {
                // This runs when a DataSync task took part in the run, even if that task failed.
                ExpenseDiaryAppStartupChecker.Instance.OnDataSyncCompleted(AppSession.Instance);
            }
        }

        // reload
        SystemMessagesChecker.ReloadSystemMessagesInBackground();

        // run again, after GUI sync
        if (RunDataSyncImmediatelly)
        {
            // The flag and IsRunning are cleared first, so the nested data-only run is not
            // rejected by its own guard and does not repeat unless the flag is set again.
            RunDataSyncImmediatelly = false;
            IsRunning = false;
            await StartSync(Tasks.TaskType.DataSync);
        }

        IsRunning = false;
        this.RaisePropertyChanged(nameof(IsRunning));
    }
    
    private static readonly ILogger Log = global::Serilog.Log.ForContext(MethodBase.GetCurrentMethod()!.DeclaringType);

    private void TaskPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only Progress is passed on; status changes reach OverallProgress through the
        // notification after each task in the loop.
        if (e.PropertyName != nameof(Tasks.BaseTask.Progress))
        {
            return;
        }

        if (sender is not Tasks.BaseTask)
        {
            throw new ArgumentOutOfRangeException(nameof(sender), sender.GetType(), "Not a task type");
        }

        this.RaisePropertyChanged(nameof(OverallProgress));
    }
    
    public byte OverallProgress
    {
        get
        {
            // Compute overall progress
            Tasks.BaseTask[] startedTasks = AvailableTasks.Where(t => t.Status != Tasks.TaskStatus.Skipped).ToArray();

            // Each task that is not skipped adds Progress/100 while Running, 1 when Completed and
            // 0 otherwise, and the average is taken as a percent. For example, one Completed task,
            // one Running task at 50 and one NotStarted task give 100*(1+0.5+0)/3 = 50.
            return (byte) Math.Round(
                                     100d
                                   * startedTasks.Sum(t => t.Status == Tasks.TaskStatus.Running ? t.Progress / 100d
                                                         : t.Status == Tasks.TaskStatus.Completed ? 1
                                                         : 0)
                                   / startedTasks.Length);
        }
    }

    public string CurrentTaskName
    {
        get => _currentTaskName;
        set
        {
            if (_currentTaskName == value)
            {
                return;
            }

            _currentTaskName = value;
            this.RaisePropertyChanged(nameof(CurrentTaskName));
        }
    }

    public SyncStatistics Statistics
    {
        get => _statistics;
        set
        {
            // The comparison is by reference, so a new object per run notifies, but changing
            // EndTime or Status on the current object does not.
            if (ReferenceEquals(_statistics, value))
            {
                return;
            }

            _statistics = value;
            this.RaisePropertyChanged(nameof(Statistics));
        }
    }

    /// <summary>
    /// This is read once, at the end of StartSync, to queue a single data-only run afterwards.
    /// </summary>
    public bool RunDataSyncImmediatelly { get; set; }
    
    /// <summary>
    /// This is used to object locking mechanism, but internally it ends up in lock statement :)
    /// Don't change it
    /// </summary>
    private static readonly object _lock = new object();

    private string _currentTaskName;
    private SyncStatistics _statistics;
}
