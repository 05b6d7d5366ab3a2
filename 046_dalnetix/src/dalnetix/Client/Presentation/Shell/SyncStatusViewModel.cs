using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ReactiveUI;
using SharedStrings = dalnetix.Client.Win.SharedStrings.Resources.Strings;

namespace dalnetix.Client.Presentation.Shell
{
    /// <summary>
    /// State behind the right-aligned sync status item: <see cref="Text"/> in the
    /// <see cref="State"/> colour, the full result as <see cref="ToolTip"/>, the synchronization
    /// actions in <see cref="Commands"/>, and — independent of synchronization — the machine and
    /// application uptime in <see cref="ShowPcUptime"/>/<see cref="ShowAppUptime"/>.
    /// </summary>
    public class SyncStatusViewModel : ReactiveUI.ReactiveObject, IDisposable
    {
        public static readonly TimeSpan ShortInterval = TimeSpan.FromSeconds(15);
        public static readonly TimeSpan LongInterval = TimeSpan.FromMinutes(5);

        /// <summary>How often the uptime texts are refreshed (one minute suffices for a text to the minute).</summary>
        public static readonly TimeSpan UptimeInterval = TimeSpan.FromMinutes(1);

        /// <summary>Application uptime above this warns orange.</summary>
        public static readonly TimeSpan AppUptimeWarning = TimeSpan.FromHours(4);

        /// <summary>Application uptime above this shows red.</summary>
        public static readonly TimeSpan AppUptimeError = TimeSpan.FromHours(8);

        private readonly ISyncStatusSource _source;
        private readonly IUptimeSource _uptime;
        private readonly ObservableCollection<NavItemViewModel> _commands;
        private readonly Func<DateTime> _now;
        private readonly CancellationTokenSource _stop = new();
        /// <summary>
        /// Not readonly. PollAsync replaces it after each wake, because a cancelled source can't be
        /// reset.
        /// </summary>
        private CancellationTokenSource _wake = new();
        private SyncState _state;
        private UptimeLevel _appUptimeLevel;
        private string _text = string.Empty;
        private string _toolTip = string.Empty;
        private string _pcUptimeText = string.Empty;
        private string _appUptimeText = string.Empty;

        public SyncStatusViewModel(
            ISyncStatusSource source,
            IEnumerable<NavItemViewModel> commands,
            Func<DateTime> now = null,
            IUptimeSource uptime = null)
        {
            _source = source;
            _uptime = uptime;
            _now = now ?? (() => DateTime.Now);
            // Null entries in commands are dropped. Passing a null sequence throws.
            _commands = new ObservableCollection<NavItemViewModel>(commands.Where(c => c is not null));
            Commands = new ReadOnlyObservableCollection<NavItemViewModel>(_commands);

            if (_source != null)
                _source.SynchronizationFinished += (_, _) => _wake.Cancel();
        }

        public ReadOnlyObservableCollection<NavItemViewModel> Commands { get; }

        public void SetCommandVisible(NavItemViewModel command, bool visible)
        {
            // The visibility check prevents duplicates. Hiding a command that isn't in the list
            // does nothing.
            if (visible && !_commands.Contains(command))
                _commands.Add(command);
            else if (!visible)
                _commands.Remove(command);
        }

        public SyncState State
        {
            get => _state;
            private set => this.RaiseAndSetIfChanged(ref _state, value);
        }

        public string Text
        {
            get => _text;
            private set => this.RaiseAndSetIfChanged(ref _text, value);
        }

        public string ToolTip
        {
            get => _toolTip;
            private set => this.RaiseAndSetIfChanged(ref _toolTip, value);
        }

        /// <summary>Whether a machine uptime should be shown at all (the setting switch).</summary>
        public bool ShowPcUptime => _uptime?.ShowPcUptime ?? false;

        /// <summary>Whether the application uptime helper should be shown at all (the setting switch).</summary>
        public bool ShowAppUptime => _uptime?.ShowAppUptime ?? false;

        /// <summary>Machine uptime as text (e.g. "3d 7h"), refreshed every <see cref="UptimeInterval"/>.</summary>
        public string PcUptimeText
        {
            get => _pcUptimeText;
            private set => this.RaiseAndSetIfChanged(ref _pcUptimeText, value);
        }

        /// <summary>Warning level of the application uptime helper (green up to 4h, orange 4–8h, red above).</summary>
        public UptimeLevel AppUptimeLevel
        {
            get => _appUptimeLevel;
            private set => this.RaiseAndSetIfChanged(ref _appUptimeLevel, value);
        }

        /// <summary>Application uptime as text (e.g. "2h 15m").</summary>
        public string AppUptimeText
        {
            get => _appUptimeText;
            private set => this.RaiseAndSetIfChanged(ref _appUptimeText, value);
        }

        /// <summary>
        /// Starts the polling loop and returns at once. The first poll runs after
        /// <see cref="ShortInterval"/> (the item shows "pending" until then), then every
        /// <see cref="ShortInterval"/> while the server cannot be asked, every
        /// <see cref="LongInterval"/> otherwise. A <c>SynchronizationFinished</c> event polls immediately.
        /// </summary>
        public void Start()
        {
            // Applied on the UI thread, which is why the loop remembers the presentation context.
            var context = SynchronizationContext.Current;

            // The uptime helpers update cheaply, decoupled from the network poll below — refreshed
            // right away, then once per uptime interval.
            if (ShowPcUptime || ShowAppUptime)
            {
                RefreshUptime();
                _ = Task.Run(() => UptimeLoopAsync(context, _stop.Token));
            }

            if (_source is null)
                return;

            _ = Task.Run(() => PollAsync(context, _stop.Token));
        }

        /// <summary>Recomputes the uptime texts — called on the polling interval and right after start.</summary>
        public void RefreshUptime()
        {
            if (ShowPcUptime)
                PcUptimeText = FormatUptime(_uptime.GetPcUptime());

            if (ShowAppUptime)
            {
                // Measured with the injected clock, so tests can pin the uptime. Example: started
                // 5 hours ago gives Warning, "5h 0m".
                var uptime = _now() - _uptime.GetAppStartTime();
                AppUptimeLevel = uptime < AppUptimeWarning
                    ? UptimeLevel.Ok
                    : uptime < AppUptimeError ? UptimeLevel.Warning : UptimeLevel.Error;
                AppUptimeText = FormatUptime(uptime);
            }
        }

        /// <summary>Formats an uptime for the status bar: "45m" / "2h 15m" / "3d 7h".</summary>
        public static string FormatUptime(TimeSpan uptime)
        {
            // A negative span, for example after a clock change, shows as "0m".
            if (uptime < TimeSpan.Zero)
                uptime = TimeSpan.Zero;

            // Example: 3 days 7 hours 20 minutes gives "3d 7h". Minutes are dropped once the
            // uptime passes a day.
            if (uptime.TotalDays >= 1)
                return $"{(int)uptime.TotalDays}d {uptime.Hours}h";

            if (uptime.TotalHours >= 1)
                return $"{(int)uptime.TotalHours}h {uptime.Minutes}m";

            return $"{uptime.Minutes}m";
        }

        /// <summary>
        /// Presents a status. Own pending work is shown at once and regardless of age.
        /// Otherwise the age decides: a synchronization of today less than six hours old is green,
        /// older orange, one from a previous day — or none ever — red.
        /// </summary>
        public void Apply(SyncStatusSnapshot status)
        {
            if (status is null)
                return;

            var now = _now();

            // No synchronization ever reported: treat it as long overdue.
            var syncedToLocal = status.SyncedToUtc.HasValue
                ? TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(status.SyncedToUtc.Value, DateTimeKind.Unspecified), TimeZoneInfo.Local)
                : now.Date.AddDays(-90);

            bool today = syncedToLocal.Date == now.Date;
            // Example: synced 08:00 and now 15:00 is today but 7 hours old, so Warning.
            bool fresh = (now - syncedToLocal).TotalHours < 6;

            State = status.OwnPending || !today ? SyncState.Error : fresh ? SyncState.Ok : SyncState.Warning;

            // Own pending work outranks the age in the text as well as the colour: the first thing
            // a cashier wants to know.
            Text = status.OwnPending ? SharedStrings.SyncStatusOwnError
                : today ? syncedToLocal.ToString("t")
                : string.Format(SharedStrings.SyncStatusDaysMissing, (int)(now.Date - syncedToLocal.Date).TotalDays);

            string toolTip = string.Format(today ? SharedStrings.SyncStatusOkToolTip : SharedStrings.SyncStatusErrorToolTip, syncedToLocal);
            if (status.OwnPending)
                toolTip += " " + SharedStrings.SyncStatusOwnToolTip;

            ToolTip = toolTip;
        }

        /// <summary>Runs on a background thread, refreshing the uptime texts on the interval.</summary>
        private async Task UptimeLoopAsync(SynchronizationContext context, CancellationToken stop)
        {
            try
            {
                while (!stop.IsCancellationRequested)
                {
                    // Waits before refreshing because Start has already refreshed once.
                    await Task.Delay(UptimeInterval, stop).ConfigureAwait(false);

                    if (context is not null)
                        context.Post(_ => RefreshUptime(), null);
                    else
                        RefreshUptime();
                }
            }
            catch (OperationCanceledException)
            {
                // Dispose() cancelled the wait — done polling.
            }
        }

        /// <summary>Runs on a background thread until disposed.</summary>
        private async Task PollAsync(SynchronizationContext context, CancellationToken stop)
        {
            TimeSpan interval = ShortInterval;

            while (!stop.IsCancellationRequested)
            {
                bool woken = await WaitOrWakeAsync(interval, stop).ConfigureAwait(false);
                // A woken wait means _wake was cancelled. A fresh source is needed, or every later
                // wait would end at once.
                if (woken)
                    _wake = new CancellationTokenSource();

                if (stop.IsCancellationRequested)
                    return;

                SyncStatusSnapshot status;
                try
                {
                    // The wake token also cancels the query. A wake that arrives mid-query ends up
                    // in the catch and gives the local status.
                    status = await _source.GetStatusAsync(_wake.Token).ConfigureAwait(false);
                    interval = LongInterval;
                }
                catch (Exception) when (!stop.IsCancellationRequested)
                {
                    // The server could not be asked: show what can be seen locally and retry soon.
                    status = SafeLocalStatus();
                    interval = ShortInterval;
                }

                if (status is null)
                    continue;

                if (context is not null)
                    context.Post(_ => Apply(status), null);
                else
                    Apply(status);
            }
        }

        private async Task<bool> WaitOrWakeAsync(TimeSpan interval, CancellationToken stop)
        {
            using var linked = CancellationTokenSource.CreateLinkedTokenSource(stop, _wake.Token);
            try
            {
                await Task.Delay(interval, linked.Token).ConfigureAwait(false);
                return false;
            }
            catch (OperationCanceledException)
            {
                // Returns true only when the wake token caused the cancellation. A stop returns
                // false.
                return !stop.IsCancellationRequested;
            }
        }

        private SyncStatusSnapshot SafeLocalStatus()
        {
            try
            {
                return _source.GetLocalStatus();
            }
            catch (Exception)
            {
                // No local status either: nothing to show.
                return null;
            }
        }

        public void Dispose()
        {
            _stop.Cancel();
            // The loops still hold the token. Once disposed, their checks and delays only see it
            // as cancelled.
            _stop.Dispose();
        }
    }
}
