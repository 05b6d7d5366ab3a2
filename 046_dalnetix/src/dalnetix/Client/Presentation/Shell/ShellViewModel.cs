using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using dalnetix.Client.Presentation.Update;
using ReactiveUI;
using Serilog;
using SharedStrings = dalnetix.Client.Win.SharedStrings.Resources.Strings;

namespace dalnetix.Client.Presentation.Shell
{
    /// <summary>
    /// Application chrome with the Visual Studio tool / document-tab docking model: a navigation
    /// rail on the left (tool windows that can be collapsed to icons), content hosted in document
    /// tabs on the right, search, notifications and account surfaces in a header band.
    /// </summary>
    public class ShellViewModel : ReactiveObject
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<ShellViewModel>();

        private readonly IShellStateStore _store;
        private readonly IScheduler _scheduler;

        // Handed over by RestoreLayout() and kept for the lifetime of the shell: deferred tabs need
        // it whenever they are (re)activated later (F5, badge jumps), not just at startup.
        private Action<RestoreDescriptor> _open;

        // The active tab, tracked ourselves: by the time DocumentTabsViewModel.TabOpened fires for
        // a replaced placeholder the tabs viewmodel has already moved on to the replacement.
        private DocumentTabViewModel _activeTab;
        /// <summary>
        /// The tab that was active before the latest ActiveTab change. Tabs_TabOpened uses it to
        /// give focus back when a placeholder opened in the background is replaced.
        /// </summary>
        private DocumentTabViewModel _previousActive;
        /// <summary>
        /// True only while RestoreTabs runs. It stops Tabs_PropertyChanged from scheduling opens
        /// for tabs that become active in passing during the restore.
        /// </summary>
        private bool _restoring;

        private bool _isRailExpanded = true;
        private bool _isTestServer;
        private string _title = "Inception";
        private string _testServerText;
        private string _companyName;
        private UpdateService _update;

        public ShellViewModel(
            NavigationViewModel navigation,
            NavigationViewModel userMenu,
            SyncStatusViewModel sync,
            NotificationCentreViewModel notifications,
            IShellStateStore store,
            string userName,
            IScheduler scheduler = null)
        {
            Tabs = new DocumentTabsViewModel();
            // Defaults to the UI scheduler so deferred opens run on the UI thread after the
            // current work. Tests can pass their own scheduler.
            _scheduler = scheduler ?? RxApp.MainThreadScheduler;
            Navigation = navigation;
            UserMenu = userMenu;
            Sync = sync;
            Notifications = notifications;
            _store = store;

            UserName = userName ?? string.Empty;
            UserInitials = Initials(UserName);

            // Load never throws. A missing store or a store that fails gives a default layout.
            var layout = Load();
            _isRailExpanded = layout.RailExpanded;
            RestoreTabsOnStart = NavItemViewModel.Check(
                "mnuShell_RestoreTabs",
                SharedStrings.Shell_RestoreTabs,
                layout.RestoreTabs,
                item => item.IsChecked = !item.IsChecked);

            // Account items are listed with the restore-tabs toggle appended, so F1 search can
            // reach the toggle as well. A null navigation or sync source gives a null group.
            Search = new ModuleSearchViewModel(
                (null, (IEnumerable<NavItemViewModel>)navigation?.Items),
                (SharedStrings.Shell_Synchronization, (IEnumerable<NavItemViewModel>)sync?.Commands),
                (SharedStrings.Shell_Account, userMenu?.Items.Append(RestoreTabsOnStart)));

            ToggleRailCommand = ReactiveCommand.Create(() => { IsRailExpanded = !IsRailExpanded; });
            Tabs.TabOpened += Tabs_TabOpened;
            Tabs.PropertyChanged += Tabs_PropertyChanged;
        }

        public NavigationViewModel Navigation { get; }

        /// <summary>The "Account" item: profile, help and logout.</summary>
        public NavigationViewModel UserMenu { get; }

        /// <summary>The right-aligned sync status item.</summary>
        public SyncStatusViewModel Sync { get; }

        /// <summary>
        /// Application update status and installation.
        /// Assigned once the update manifest could be checked; drives the progress bar under the
        /// header and the prominence of the Update button in the account menu. Null until then.
        /// </summary>
        public UpdateService Update
        {
            get => _update;
            set => this.RaiseAndSetIfChanged(ref _update, value);
        }

        /// <summary>The notification bell.</summary>
        public NotificationCentreViewModel Notifications { get; }

        /// <summary>Document tabs — every selected transaction, browsing view and report.</summary>
        public DocumentTabsViewModel Tabs { get; }

        /// <summary>F1 module search: types → group → item → Enter opens.</summary>
        public ModuleSearchViewModel Search { get; }

        /// <summary>Account-menu item toggling whether the tab set is restored on login.</summary>
        public NavItemViewModel RestoreTabsOnStart { get; }

        public string UserName { get; }
        public string UserInitials { get; }

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public bool IsRailExpanded
        {
            get => _isRailExpanded;
            set => this.RaiseAndSetIfChanged(ref _isRailExpanded, value);
        }

        public bool IsTestServer
        {
            get => _isTestServer;
            private set => this.RaiseAndSetIfChanged(ref _isTestServer, value);
        }

        public string CompanyName
        {
            get => _companyName;
            set => this.RaiseAndSetIfChanged(ref _companyName, value);
        }

        public string TestServerText
        {
            get => _testServerText;
            private set => this.RaiseAndSetIfChanged(ref _testServerText, value);
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ToggleRailCommand { get; }

        public void SetTestServer(string text, string titlePrefix)
        {
            TestServerText = text;
            IsTestServer = true;
            // Only adds the prefix if the title doesn't already start with it, so calling this
            // again doesn't stack prefixes. An empty prefix leaves the title unchanged.
            if (!string.IsNullOrEmpty(titlePrefix) && !Title.StartsWith(titlePrefix, StringComparison.Ordinal))
                Title = titlePrefix + "Inception";
        }

        /// <summary>
        /// Reopens the tabs the previous session left open. Each restored tab is a placeholder that
        /// becomes the real viewmodel the first time it is shown (only the active tab and pinned
        /// tabs are materialized up front). <paramref name="titleOf"/> may return null for a view whose
        /// view/viewmodel pair no longer exists: its placeholder is discarded.
        /// </summary>
        public void RestoreLayout(Action<RestoreDescriptor> open, Func<RestoreDescriptor, string> titleOf = null)
        {
            _open = open;
            // The flag is cleared in finally, so a restore that throws can't leave the shell
            // ignoring later tab activations.
            _restoring = true;
            DocumentTabViewModel active;
            try
            {
                active = RestoreTabs(titleOf);
            }
            finally
            {
                _restoring = false;
            }

            // Only a restored tab marked Active is activated. Without one, the active tab from
            // startup navigation stays active.
            if (active != null)
                Tabs.Activate(active);

            // Materialize the active tab once the shell is on screen, off the initialization path:
            // opening a view constructs its viewmodel, which for heavy modules immediately fetches
            // from the network.
            var placeholder = Tabs.ActiveTab;
            // The open is scheduled rather than run inline. _restoring is already cleared here, so
            // Tabs_PropertyChanged may also schedule an open for this tab. OpenDeferred's
            // IsOpening check makes the second call do nothing.
            if (placeholder != null && placeholder.IsDeferred)
                Scheduler.Schedule(_scheduler, () => OpenDeferred(placeholder));
        }

        private DocumentTabViewModel RestoreTabs(Func<RestoreDescriptor, string> titleOf)
        {
            DocumentTabViewModel active = null;
            // The layout is loaded a second time so that tab state saved since the constructor ran
            // is picked up.
            foreach (var state in Load().TabsToRestore())
            {
                var descriptor = state.ToDescriptor();
                // Matching uses descriptor equality. A view that startup already opened is kept,
                // not duplicated.
                var existing = Tabs.Tabs.FirstOrDefault(t => descriptor.Equals(t.Restore));
                if (existing != null)
                {
                    // Already shown by startup navigation — normally the active view, materialized
                    // by OpenStartingView. Keep it, just restore its pinned state.
                    Tabs.SetPinned(existing, state.Pinned);
                }
                else
                {
                    // Without a titleOf, the descriptor key serves as the title. A title saved
                    // with the tab takes precedence over either.
                    var title = titleOf == null ? descriptor.Key : titleOf(descriptor);
                    if (title == null)
                        continue; // unknown view — nothing to restore (and nothing to request)
                    // The last argument is false, so the tab is opened without being activated.
                    // Activation is decided once, after the loop.
                    existing = Tabs.Open(new DeferredTabContent(descriptor), state.Title ?? title, descriptor, state.Pinned, false);
                }

                if (state.Active)
                    active = existing;
            }

            return active;
        }

        private void Tabs_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(DocumentTabsViewModel.ActiveTab))
                return;

            // _previousActive and _activeTab are updated even while restoring, so they always
            // reflect the latest change.
            _previousActive = _activeTab;
            _activeTab = Tabs.ActiveTab;

            if (_restoring)
                return;

            // The user (or an F5 jump) brought a deferred tab forward: fetch its data now.
            if (_activeTab is DocumentTabViewModel placeholder &&
                placeholder.Content is DeferredTabContent deferred &&
                !deferred.IsOpening)
            {
                Scheduler.Schedule(_scheduler, () => OpenDeferred(placeholder));
            }
        }

        private void OpenDeferred(DocumentTabViewModel placeholder)
        {
            // Re-checked when the scheduled call runs, because the user may have switched tabs or
            // the tab may already be opening or replaced since it was scheduled.
            if (!ReferenceEquals(placeholder, Tabs.ActiveTab) || placeholder.Content is not DeferredTabContent deferred || deferred.IsOpening)
                return;

            // Set before invoking, so a re-entrant activation doesn't start a second open.
            deferred.IsOpening = true;
            try
            {
                _open?.Invoke(deferred.Descriptor);
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Restoring tab {Descriptor} failed", deferred.Descriptor);
                // A failed open drops the placeholder rather than leaving a tab that can never
                // load.
                Tabs.Remove(placeholder);
            }
        }

        private void Tabs_TabOpened(object sender, DocumentTabViewModel tab)
        {
            if (tab.Restore is null)
                return;

            // The new view replaces the deferred placeholder with an equal descriptor. Views with
            // no placeholder are left alone.
            var placeholder = Tabs.Tabs.FirstOrDefault(t => t.IsDeferred && tab.Restore.Equals(t.Restore));
            if (placeholder is null)
                return;

            var wasPreviouslyActive = _previousActive;
            // Focus goes back to the previous tab only if this placeholder was being opened, the
            // previous tab was another one, and that tab still exists. This covers a view that
            // took focus while it loaded in the background.
            var activateAfterReplace =
                ((DeferredTabContent)placeholder.Content).IsOpening &&
                wasPreviouslyActive != placeholder &&
                wasPreviouslyActive != null &&
                Tabs.Tabs.Contains(wasPreviouslyActive);

            Tabs.Replace(placeholder, tab);

            if (activateAfterReplace)
                Tabs.Activate(wasPreviouslyActive);
        }

        public void SaveLayout()
        {
            // Failures are logged, not thrown, so a store error can't block shutdown. A null store
            // skips saving.
            try { _store?.Save(ShellLayoutState.Capture(Tabs, IsRailExpanded, RestoreTabsOnStart.IsChecked)); }
            catch (Exception ex) { Log.Warning(ex, "Saving the shell layout failed"); }
        }

        private ShellLayoutState Load()
        {
            try { return _store?.Load() ?? new ShellLayoutState(); }
            catch (Exception ex)
            {
                Log.Warning(ex, "Loading the shell layout failed");
                return new ShellLayoutState();
            }
        }

        internal static string Initials(string name)
        {
            // Examples: "ann marie smith" gives "AS", "bob" gives "BO", "x" gives "X", and an
            // empty or blank name gives "?".
            string[] parts = (name ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            return parts.Length switch
            {
                0 => "?",
                1 => parts[0][..Math.Min(2, parts[0].Length)].ToUpperInvariant(),
                _ => (char.ToUpperInvariant(parts[0][0]).ToString()) + char.ToUpperInvariant(parts[^1][0])
            };
        }
    }
}
