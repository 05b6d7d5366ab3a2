/*
 * Hosts the application's main window. A WPF shell window is built around a view model that brings
 * together the menu, sync status, notifications and a per-user layout store. The window is exposed
 * through IDocumentHost, so WinForms forms and IShellDocument views open as tabs, and tabs are
 * looked up by their content so showing an open document re-activates its tab instead of adding a
 * second one. Tab closes go through TryCloseTab, which either asks the shell document or closes
 * the form and lets Form_Closed remove the tab. A thread-wide message hook keeps the user culture,
 * does resize hit-testing at the window edges and routes key-downs to shortcuts. Window_Closing
 * confirms, saves the layout, closes every tab, unhooks the message filter and saves placement;
 * Closed then disposes the sync status and raises Closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Welvolor.Dalnetix.Common;
using welvolor.dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Themes;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using Dalnetix.CallCenter.Views;
using Dalnetix.Templates;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Presentation.Shell;
using dalnetix.Client.Presentation.Synchronization;
using dalnetix.Client.Presentation.Update;
using dalnetix.Client.Win.SharedStrings.Resources;
using dalnetix.Client.Win.Wpf.Shell;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Infragistics.Windows.Editors;
using Serilog;
using WebClient.Mobile.Queries.Sync;
using Keys = System.Windows.Forms.Keys;

namespace TelsaVio.Client.Win.Base
{
	/// <summary>
	/// Main window host around the ShellWindow chrome; keeps the <see cref="IDocumentHost"/> surface
	/// (WinForms forms and shell documents as tabs) while the menu and the header are MVVM.
	/// </summary>
	public sealed class ShellHost : IDocumentHost, System.Windows.Forms.IWin32Window
	{
		private static readonly ILogger Log = Serilog.Log.ForContext<ShellHost>();
		/// <summary>
		/// Per-user setting keys that SaveWindowPlacement writes and RestoreWindowPlacement reads:
		/// the window state, then the normal width and height.
		/// </summary>
		private const string WindowStateKey		= "Forms\\AppContainerFRM.WindowState";
		private const string WidthKey			= "Forms\\AppContainerFRM.Width";
		private const string HeightKey			= "Forms\\AppContainerFRM.Height";

		private readonly ShellWindow _window;
		private readonly ShellViewModel _viewModel;
		private readonly ShellMenu _menu;
		private readonly ShortcutHandler _shortcutHandler;
		/// <summary>
		/// Created in the constructor before the window is shown, so Handle is valid as a dialog
		/// owner and for comparisons in the message hook from the start.
		/// </summary>
		private readonly nint _handle;
		/// <summary>
		/// Number of wait requests still open; the override cursor is cleared only when this count
		/// returns to zero.
		/// </summary>
		private int _waitCursorCount;
		/// <summary>
		/// Document whose activation was last raised. Tabs_PropertyChanged compares against it so
		/// activation callbacks fire only on a real change. It is cleared when that document is
		/// released, so a closed document is never deactivated afterwards.
		/// </summary>
		private object? _activeDocument;
		/// <summary>
		/// Set once quit handling has succeeded; any later Closing event then passes straight
		/// through without asking again.
		/// </summary>
		private bool _closeConfirmed;
		/// <summary>
		/// Created on the first toggle and reused afterwards, so the call-center control survives
		/// while its side panel is hidden.
		/// </summary>
		private WindowsFormsHost? _callCenterHost;

		public ShellHost()
		{
			_menu = new ShellMenu(this);
			var sync = new SyncStatusViewModel(new SyncStatusSource(), _menu.SyncCommands,
				uptime: new UptimeSource());
			var notifications = new NotificationCentreViewModel(new NotificationSource());
			_viewModel = new ShellViewModel(_menu.Navigation, _menu.UserMenu, sync, notifications,
				new UserSettingsShellStateStore(), AppSession.Instance.CurrentUserName,
				new BackgroundDispatcherScheduler());
			// Closing a tab is delegated to TryCloseTab, which can refuse by returning false.
			_viewModel.Tabs.TryCloseContent = TryCloseTab;
			// Active-tab changes drive the Activated/Deactivate callbacks of the documents.
			_viewModel.Tabs.PropertyChanged += Tabs_PropertyChanged;
			_window = new ShellWindow(_viewModel);
			_window.Resources.MergedDictionaries.Add(CustomerBrand.Get(ClientWinCFG.ResourceAssemblyFolders));
			if (AppSession.Icon != null)
				_window.Icon = ToImageSource(AppSession.Icon);
			// EnsureHandle creates the native window without showing it, so placement and
			// handle-based calls work before Show.
			_handle = new WindowInteropHelper(_window).EnsureHandle();

			RestoreWindowPlacement();

			_window.Closing += Window_Closing;
			// Runs once the window has really closed; it disposes the sync status view model and
			// then notifies host listeners.
			_window.Closed += (_, _) =>
			{
				sync.Dispose();
				Closed?.Invoke(this, EventArgs.Empty);
			};

			// keyboard beyond the ShellWindow shortcuts (AppContainerFRM attached the same handler)
			ElementHost.EnableModelessKeyboardInterop(_window);
			// Every message on this thread passes through ThreadPreprocessMessage before dispatch;
			// Window_Closing removes this hook again.
			_shortcutHandler = ShortcutHandler.Create();
			System.Windows.Interop.ComponentDispatcher.ThreadPreprocessMessage += ThreadPreprocessMessage;

			// A class handler fires for every XamNumericEditor instance in the app, not only for
			// those inside this window.
			EventManager.RegisterClassHandler(typeof(XamNumericEditor), ValueEditor.EditModeStartedEvent, (RoutedEventHandler)((_, _) => _window.Dispatcher.BeginInvoke(
				System.Windows.Threading.DispatcherPriority.ApplicationIdle,
				(System.Action)(() => GC.WaitForPendingFinalizers()))));
			// StartUpdates adds its pre-release toggle to this same sync view model, so it
			// receives the instance.
			sync.Start();
			StartUpdates(sync);
		}

		/// <summary>
		/// Auto-update surface (restart banner, pre-release switch); a no-op without an update service.
		/// </summary>
		private void StartUpdates(SyncStatusViewModel sync)
		{
			// Without an update service, no restart, SQL-update or channel wiring takes place.
			var update = UpdateService.Current;
			if (update == null)
				return;

			_viewModel.Update = update;
			update.RestartRequested += (_, _) => GuiRequestor.Instance.DemandAction(GuiRequestor.ActionTypes.AutoRestart);
			// A required update that is ready demands the restart without a prompt rather than the prompting
			// restart.
			update.RequiredUpdateReady += (_, _) => GuiRequestor.Instance.DemandAction(GuiRequestor.ActionTypes.AutoRestartNoMessage);

			// SQL bundle updates only when running against the local database
			if (!AppSession.RunAgainstServerDb)
			{
				update.EnableSqlUpdates(new LocalSqlUpdateSource());
				update.SqlUpdateRequested += (_, _) =>
				{
					// The arguments are set before the restart is demanded, so the restarted
					// process receives them.
					PackageRestart.NextStartArguments = new[] { "--pick-environment", "--sql-update" };
					GuiRequestor.Instance.DemandAction(GuiRequestor.ActionTypes.AutoRestart);
				};
			}

			// Checkable item initialised to the current channel. Each click flips between Stable
			// and Preview and then re-reads IsPreview, so the check mark shows the channel the
			// service actually holds rather than the one requested.
			var preRelease = NavItemViewModel.Check("mnuSync_PreRelease", Strings.Update_PreRelease, update.IsPreview,
				item =>
				{
					update.SetChannel(update.IsPreview ? UpdateChannel.Stable : UpdateChannel.Preview);
					item.IsChecked = update.IsPreview;
				});
			// Visibility follows ShowChannelSwitch now and again whenever the service reports a
			// change to that property.
			sync.SetCommandVisible(preRelease, update.ShowChannelSwitch);
			update.PropertyChanged += (_, e) =>
			{
				if (e.PropertyName == nameof(UpdateService.ShowChannelSwitch))
					sync.SetCommandVisible(preRelease, update.ShowChannelSwitch);
			};
			// The service gets a function rather than a fixed value. Each time it is called, it
			// reads the current VersionCheckInterval in minutes. For example, 30 gives 30 minutes,
			// while a missing setting, 0 or a negative value gives one hour.
			update.Start(() =>
			{
				int interval = AppSession.Instance.GetModuleSetting<SyncModuleSetting>()?.VersionCheckInterval ?? 0;
				return interval > 0 ? TimeSpan.FromMinutes(interval) : TimeSpan.FromHours(1);
			});
		}

		/// <summary>
		/// Scheduler whose actions run on the creating thread's dispatcher at background priority.
		/// </summary>
		private sealed class BackgroundDispatcherScheduler : LocalScheduler
		{
			/// <summary>
			/// Captured at construction, so the scheduler has to be created on the UI thread; from
			/// then on, actions run on that thread whichever thread schedules them.
			/// </summary>
			private readonly System.Windows.Threading.Dispatcher _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

			/// <summary>
			/// Positive due times use a one-shot DispatcherTimer; zero or negative ones (Normalize
			/// clamps negatives to zero) are posted to the dispatcher directly. Both paths check
			/// for disposal before running, so work that was disposed first never runs.
			/// </summary>
			public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
			{
				var work = new SingleAssignmentDisposable();
				var due = Scheduler.Normalize(dueTime);
				if (due > TimeSpan.Zero)
				{
					var timer = new System.Windows.Threading.DispatcherTimer(due, System.Windows.Threading.DispatcherPriority.Background, (sender, _) =>
					{
						((System.Windows.Threading.DispatcherTimer)sender!).Stop();
						if (!work.IsDisposed)
							work.Disposable = action(this, state);
					}, _dispatcher);
					// Disposing the result stops a timer that has not fired yet and also disposes
					// whatever the action returned.
					return new CompositeDisposable(work, Disposable.Create(timer.Stop));
				}
				_dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
				{
					if (!work.IsDisposed)
						work.Disposable = action(this, state);
				}));
				return work;
			}
		}

		/// <summary>
		/// Layout state in the per-user settings (`WinClientUserSetting`).
		/// </summary>
		private sealed class UserSettingsShellStateStore : IShellStateStore
		{
			private const string Key = "Shell.Layout";

			public ShellLayoutState Load() => ShellLayoutState.Deserialize(
				AppSession.Instance.WinClientUserSetting.GetWinClientUserSettingOrNull(Key));

			public void Save(ShellLayoutState state)
			{
				var settings = AppSession.Instance.WinClientUserSetting;
				settings.UpdateWinClientUserSetting(Key, state.Serialize());
				// The layout is saved right away for the current user each time Save is called,
				// not held until quit.
				settings.SaveDirty(AppSession.Instance.CurrentUser.Values);
			}
		}

		/// <summary>
		/// Bridges <see cref="NotificationManager"/> to the <see cref="INotificationSource"/> protocol;
		/// changes are posted to the UI synchronization context when there is one.
		/// </summary>
		private sealed class NotificationSource : INotificationSource
		{
			/// <summary>
			/// Captured at construction; when the source is created on the UI thread, Changed is
			/// raised there even if the manager signals from another thread.
			/// </summary>
			private readonly SynchronizationContext? _ui = SynchronizationContext.Current;

			public NotificationSource()
			{
				NotificationManager.Instance.NotificationListChanged += (_, e) =>
				{
					// Only an addition carries the converted notification; every other list change
					// raises Changed with null.
					var added = e.IsAddded ? ToInfo(e.Notification) : null;
					if (_ui != null)
						_ui.Post(_ => Changed?.Invoke(this, added), null);
					else
						Changed?.Invoke(this, added);
				};
			}

			public event EventHandler<NotificationInfo?>? Changed;

			public IReadOnlyList<NotificationInfo> GetNotifications()
			{
				List<Notification> snapshot;
				// Locks the manager's list only while copying it, so the conversion to infos runs
				// on a snapshot outside the lock.
				lock (NotificationManager.Instance.Notifications)
					snapshot = NotificationManager.Instance.Notifications.ToList();
				return snapshot.Select(ToInfo).ToList();
			}

			private static NotificationInfo? ToInfo(Notification? n) => n == null
				? null
				: new NotificationInfo(n, n.Text, ToLevel(n.Importance), n.DateTime, n.Action);

			// High importance asks the user to act (open the form named by the notice); the rest informs.
			private static NotificationLevel ToLevel(NotificationImportance importance) =>
				importance == NotificationImportance.High ? NotificationLevel.ActionRequired : NotificationLevel.Information;
		}

		/// <summary>
		/// Tick-based uptime and the app start time; hidden unless the sync module setting enables them.
		/// </summary>
		private sealed class UptimeSource : IUptimeSource
		{
			/// <summary>
			/// Read once when the source is built; a missing module setting hides both uptime
			/// values.
			/// </summary>
			private readonly SyncModuleSetting _setting = AppSession.Instance.GetModuleSetting<SyncModuleSetting>();

			public bool ShowPcUptime => _setting?.ShowPcUptime ?? false;
			public bool ShowAppUptime => _setting?.ShowAppUptime ?? false;
			/// <summary>
			/// TickCount64 counts milliseconds since the system started, which makes this the
			/// machine's uptime.
			/// </summary>
			public TimeSpan GetPcUptime() => TimeSpan.FromMilliseconds(Environment.TickCount64);
			public DateTime GetAppStartTime() => System.Diagnostics.Process.GetCurrentProcess().StartTime;
		}

		private sealed class SyncStatusSource : ISyncStatusSource
		{
			/// <summary>
			/// Created on the first status request and then reused.
			/// </summary>
			private MobileProxy? _proxy;

			public SyncStatusSource()
			{
				GlobalEvents.Instance.SynchronizationFinished += (_, _) => SynchronizationFinished?.Invoke(this, EventArgs.Empty);
			}

			public event EventHandler? SynchronizationFinished;

			public async Task<SyncStatusSnapshot?> GetStatusAsync(CancellationToken cancellationToken)
			{
				// If Create yields null, the call throws and the field stays null, so the next
				// request tries to create the proxy again.
				_proxy ??= await MobileProxy.Create();
				if (_proxy == null)
					throw new InvalidOperationException("Proxy not initialized");

				// The server status is requested for this client's id.
				var query = new PRIVONOR.Core.Query.IdQuery(AppSession.Instance.SystemInfo.Values.ClientId);
				var result = await _proxy.CallRestServiceAsync<SyncStatusResult>("Sync/Status", query, cancellationToken);
				// A null reply from the service gives a null snapshot, not an empty one.
				return result == null ? null : new SyncStatusSnapshot(result.SyncedTo, result.OwnPending);
			}

			public SyncStatusSnapshot? GetLocalStatus()
			{
				// The local fallback uses the last processed sync time; an unset (default) value
				// yields null instead of a snapshot dated DateTime.MinValue.
				var lastSync = SystemInfoDO.Instance.FindDateTimeValue("LAST_PROCESSED_SYNC");
				return lastSync == default ? null : new SyncStatusSnapshot(lastSync);
			}
		}

		public event EventHandler? Closing;
		public event EventHandler? Closed;
		public nint Handle => _handle;

		/// <summary>
		/// Only forms and shell documents count; other tab contents are left out.
		/// </summary>
		public IReadOnlyList<object> Documents => _viewModel.Tabs.Tabs.Select(t => t.Content).Where(IsDocument).ToList();

		public object? ActiveDocument
		{
			get
			{
				var content = _viewModel.Tabs.ActiveTab?.Content;
				// A tab whose content is not a document reports no active document.
				return content != null && IsDocument(content) ? content : null;
			}
		}

		private static bool IsDocument(object content) => content is System.Windows.Forms.Form || content is IShellDocument;

		public IEnumerable<string> MenuKeys => _menu.CommandKeys;

		public void Show()
		{
			_window.Show();
			_window.Activate();
		}

		public void Activate()
		{
			if (_window.WindowState == WindowState.Minimized)
				_window.WindowState = WindowState.Normal;
			_window.Activate();
		}

		public void BeginInvoke(Action action) => _window.Dispatcher.BeginInvoke(action);

		public void Invoke(Action action) => _window.Dispatcher.Invoke(action);

		public bool ExecuteMenu(string key) => _menu.Execute(key);

		/// <summary>
		/// When called off the UI thread, the call is re-posted to the dispatcher. A true
		/// increments the count at once, while a false decrements it at ContextIdle priority, after
		/// pending work has run. With two waits started and one ended, the cursor stays busy. A
		/// false at a count of zero changes nothing.
		/// </summary>
		public void SetWaitCursor(bool wait)
		{
			if (!_window.Dispatcher.CheckAccess())
			{
				_window.Dispatcher.BeginInvoke(() => SetWaitCursor(wait));
				return;
			}

			if (wait)
			{
				_waitCursorCount++;
				Mouse.OverrideCursor = Cursors.Wait;
			}
			else
			{
				// count-based override so nested waits (and waits from concurrent screens) do not drop
				// the busy cursor while an outer wait is still in progress
				_window.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, () =>
				{
					if (_waitCursorCount > 0 && --_waitCursorCount == 0)
						Mouse.OverrideCursor = null;
				});
			}
		}

		/// <summary>
		/// Shell documents go to the typed overload, and anything that is neither a form nor a live
		/// form is ignored. An open form only re-activates its tab, taking a new descriptor and
		/// title when one is passed. A new form gets listeners and, if no descriptor is given, one
		/// from the menu.
		/// </summary>
		public void ShowDocument(object document, RestoreDescriptor? restore = null)
		{
			if (document is IShellDocument shellDocument)
			{
				ShowDocument(shellDocument, restore);
				return;
			}

			if (document is not System.Windows.Forms.Form form || form.IsDisposed)
				return;

			// activating an already open form re-focuses its tab (AppContainerFRM.AlreadyShownForm)
			var existing = _viewModel.Tabs.Find(form);
			if (existing != null)
			{
				_viewModel.Tabs.Activate(existing);
				if (restore != null)
				{
					existing.Restore = restore;
					existing.Title = TitleOf(form, restore);
				}
				return;
			}

			// FormClosed and Disposed both lead to Form_Closed, which detaches all three handlers,
			// so whichever event comes first removes the tab and the handler runs only once per
			// form.
			form.TextChanged += Form_TextChanged;
			form.FormClosed += Form_Closed;
			form.Disposed += Form_Closed;
			restore ??= ShellMenu.DescribeDocument(form);
			_viewModel.Tabs.Open(form, TitleOf(form, restore), restore);
		}

		/// <summary>
		/// Shows a document-tab view; closing the tab (and quit) disposes the view.
		/// </summary>
		private void ShowDocument(IShellDocument document, RestoreDescriptor? restore)
		{
			var existing = _viewModel.Tabs.Find(document);
			if (existing != null)
			{
				_viewModel.Tabs.Activate(existing);
				if (restore != null)
				{
					existing.Restore = restore;
					existing.Title = TitleOf(document, restore);
				}
				return;
			}

			document.TitleChanged += Document_TitleChanged;
			document.CloseRequested += Document_CloseRequested;
			restore ??= ShellMenu.DescribeDocument(document);
			_viewModel.Tabs.Open(document, TitleOf(document, restore), restore);
		}

		public void SaveLayout() => _viewModel.SaveLayout();

		/// <summary>
		/// Restoring reopens tabs through the menu and titles them from their saved descriptors.
		/// </summary>
		public void RestoreLayout() => _viewModel.RestoreLayout(_menu.OpenRestored, d => _menu.TitleOf(d));

		/// <summary>
		/// Menu title first, then the form's own title, then the class name.
		/// </summary>
		private string TitleOf(System.Windows.Forms.Form form, RestoreDescriptor? restore)
		{
			string? menu = MenuTitleOf(restore);
			if (menu != null)
				return menu;
			string title = form.Text;
			return string.IsNullOrWhiteSpace(title) ? form.GetType().Name : title;
		}

		/// <summary>
		/// Menu title first, then the document's own title, then the class name.
		/// </summary>
		private string TitleOf(IShellDocument document, RestoreDescriptor? restore)
		{
			string? menu = MenuTitleOf(restore);
			if (menu != null)
				return menu;
			string title = document.Title;
			return string.IsNullOrWhiteSpace(title) ? document.GetType().Name : title;
		}

		/// <summary>
		/// Only descriptors of kind Menu yield a menu title; any other kind, or null, gives null.
		/// </summary>
		private string? MenuTitleOf(RestoreDescriptor? restore) => restore?.Kind == "Menu" ? _menu.TitleOf(restore) : null;

		private void Document_TitleChanged(object? sender, EventArgs e)
		{
			if (sender is IShellDocument document)
			{
				var tab = _viewModel.Tabs.Find(document);
				if (tab != null)
					tab.Title = TitleOf(document, tab.Restore);
			}
		}

		private void Document_CloseRequested(object? sender, EventArgs e)
		{
			if (sender is IShellDocument document)
			{
				var tab = _viewModel.Tabs.Find(document);
				// Goes through Close rather than Remove, the same path a user close takes.
				if (tab != null)
					_viewModel.Tabs.Close(tab);
			}
		}

		/// <summary>
		/// Releases a document-tab view on tab close or quit: tear-down listeners, clear the active
		/// marker, dispose.
		/// </summary>
		private void ReleaseDocument(IShellDocument document)
		{
			document.TitleChanged -= Document_TitleChanged;
			document.CloseRequested -= Document_CloseRequested;
			if (_activeDocument == document)
				_activeDocument = null;
			try
			{
				document.Dispose();
			}
			catch (Exception ex)
			{
				Log.Warning(ex, "Disposing {Document} failed", document.GetType().Name);
			}
		}

		private void Form_TextChanged(object? sender, EventArgs e)
		{
			if (sender is not System.Windows.Forms.Form form)
				return;
			var tab = _viewModel.Tabs.Find(form);
			if (tab != null)
				tab.Title = TitleOf(form, tab.Restore);
		}

		private void Form_Closed(object? sender, EventArgs e)
		{
			if (sender is not System.Windows.Forms.Form form)
				return;
			form.TextChanged -= Form_TextChanged;
			form.FormClosed -= Form_Closed;
			form.Disposed -= Form_Closed;
			if (_activeDocument == form)
				_activeDocument = null;
			var tab = _viewModel.Tabs.Find(form);
			// Remove is used, not Close, because the form has already closed and needs no further
			// asking.
			if (tab != null)
				_viewModel.Tabs.Remove(tab);
		}

		/// <summary>
		/// A form handles its own close confirmation; the tab closes once the form actually did.
		/// </summary>
		private bool TryCloseTab(DocumentTabViewModel tab)
		{
			if (tab.Content is IShellDocument document)
			{
				if (!document.CanClose())
					return false;
				_viewModel.Tabs.Remove(tab);
				ReleaseDocument(document);
				return true;
			}

			if (tab.Content is not System.Windows.Forms.Form form || form.IsDisposed)
				return true;
			form.Close();
			return form.IsDisposed || !form.Visible || _viewModel.Tabs.Find(form) == null;
		}

		/// <summary>
		/// Dispatches OnActivated/OnDeactivate to the documents when the active tab changes.
		/// </summary>
		private void Tabs_PropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != nameof(DocumentTabsViewModel.ActiveTab))
				return;
			object? previous = _activeDocument;
			_activeDocument = ActiveDocument;
			if (previous == _activeDocument)
				return;
			RaiseActivation(previous, activated: false);
			RaiseActivation(_activeDocument, activated: true);
		}

		/// <summary>
		/// The protected Form.OnActivated and OnDeactivate are reached by reflection, so a form
		/// hosted in a tab sees activation like a top-level window. If the lookup finds nothing,
		/// the field is null and the call does nothing.
		/// </summary>
		private static readonly MethodInfo? OnActivatedMethod = typeof(System.Windows.Forms.Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance);
		private static readonly MethodInfo? OnDeactivateMethod = typeof(System.Windows.Forms.Form).GetMethod("OnDeactivate", BindingFlags.NonPublic | BindingFlags.Instance);

		private static void RaiseActivation(object? document, bool activated)
		{
			if (document is IShellDocument shellDocument)
			{
				try
				{
					if (activated)
						shellDocument.Activated();
					else
						shellDocument.Deactivated();
				}
				catch (Exception ex)
				{
					Log.Warning(ex, "Activation of {Document} failed", document.GetType().Name);
				}
				return;
			}

			RaiseFormEvent(activated ? OnActivatedMethod : OnDeactivateMethod, document as System.Windows.Forms.Form);
		}

		/// <summary>
		/// Only TargetInvocationException is caught; its inner exception, the one thrown by the
		/// form's own handler, is what gets logged.
		/// </summary>
		private static void RaiseFormEvent(MethodInfo? method, System.Windows.Forms.Form? form)
		{
			if (form == null || form.IsDisposed)
				return;
			try
			{
				method?.Invoke(form, new object[] { EventArgs.Empty });
			}
			catch (TargetInvocationException ex)
			{
				Log.Warning(ex.InnerException, "{Event} of {Form} failed", method!.Name, form.GetType().Name);
			}
		}

		/// <summary>
		/// The call-center work deck as a non-modal side dock beside the document area.
		/// </summary>
		public void ToggleCallCenterDesk()
		{
			if (_window.SidePanel != null)
			{
				_window.SidePanel = null;
				return;
			}

			_callCenterHost ??= new WindowsFormsHost { Child = new CallCenterDeskCTRL { Dock = System.Windows.Forms.DockStyle.Fill } };
			_window.SidePanel = _callCenterHost;
		}

		/// <summary>
		/// Layouts match the Win32 POINT and RECT that GetCursorPos and GetWindowRect fill, in
		/// screen pixels.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct POINT
		{
			public int X;
			public int Y;
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		/// <summary>
		/// The notification text is cut to its first 32 characters, while the header receives the
		/// full message and the company names followed by a space.
		/// </summary>
		public void HandleTestServer(string url)
		{
			string msg = String.Format(SharedStringsHelper.Text("msgWarningTestServer", "TEST SERVER={0}"), url);
			NotificationManager.Instance.AddNotification(
				new TestServerNotification(msg.Length < 32 ? msg : msg.Substring(0, 32)));
			string? companyName = CompanyNames();
			_viewModel.SetTestServer(msg, companyName == null ? null : companyName + " ");
		}

		public void ShowCompany()
		{
			_viewModel.CompanyName = CompanyNames();
		}

		/// <summary>
		/// Organization names are sorted and joined with commas, so B and A give "A,B"; no
		/// organizations yields null.
		/// </summary>
		private static string? CompanyNames()
		{
			var organizations = OrgUnitSL.Instance.Organizations;
			return organizations.Count > 0
				? String.Join(",", organizations.Cast<OrgUnitVO>().OrderBy(i => i.OrgUnitName).Select(i => i.OrgUnitName))
				: null;
		}

		/// <summary>
		/// Win32 message ids checked by the message hook.
		/// </summary>
		private const int WM_KEYDOWN = 0x100;
		private const int WM_SYSKEYDOWN = 0x104;
		private const int WM_MOUSEMOVE = 0x200;
		private const int WM_LBUTTONDOWN = 0x201;
		private const int WM_NCLBUTTONDOWN = 0xA1;
		/// <summary>
		/// Width of the edge zone in device-independent pixels; HandleResizeBorder scales it by the
		/// window's DPI.
		/// </summary>
		private const double ResizeBorder = 6d; // logical px with borderless chrome

		/// <summary>
		/// Reasserts the current user culture on the UI thread when it differs.
		/// </summary>
		private static void KeepUserCulture()
		{
			var culture = LocalizationHelper.Instance.Culture;
			if (culture != null && !Equals(Thread.CurrentThread.CurrentUICulture, culture))
			{
				Thread.CurrentThread.CurrentCulture = culture;
				Thread.CurrentThread.CurrentUICulture = culture;
			}
		}

		/// <summary>
		/// Only mouse moves and left clicks aimed at child windows of this window count, because at
		/// the edge those children receive the messages instead of the window itself.
		/// </summary>
		private bool HandleResizeBorder(ref System.Windows.Interop.MSG msg)
		{
			if (msg.message != WM_MOUSEMOVE && msg.message != WM_LBUTTONDOWN)
				return false;
			// act only for child HWNDs of the window in its normal state
			if (msg.hwnd == _handle || _window.WindowState != WindowState.Normal || !IsChild(_handle, msg.hwnd))
				return false;
			// If either native call fails, the message is left for normal handling.
			if (!GetCursorPos(out var p) || !GetWindowRect(_handle, out var rect))
				return false;
			double scale = VisualTreeHelper.GetDpi(_window).DpiScaleX;
			// The border is rounded up to whole physical pixels; at 150% scaling, 6 becomes 9, so
			// a cursor x below rect.Left + 9 counts as the left edge.
			int border = (int)Math.Ceiling(ResizeBorder * scale);
			bool left = p.X < rect.Left + border;
			bool right = p.X >= rect.Right - border;
			bool top = p.Y < rect.Top + border;
			bool bottom = p.Y >= rect.Bottom - border;
			// Corners are matched before edges, so a point inside two zones picks the diagonal
			// resize.
			var (hit, cursor) = (top, left, bottom, right) switch
			{
				(true, true, _, _) => (13, 32642),  // HTTOPLEFT, SIZENWSE
				(true, _, _, true) => (14, 32643),  // HTTOPRIGHT, SIZENESW
				(_, true, true, _) => (16, 32643),  // HTBOTTOMLEFT, SIZENESW
				(_, _, true, true) => (17, 32642),  // HTBOTTOMRIGHT, SIZENWSE
				(_, true, _, _) => (10, 32644),     // HTLEFT, SIZEWE
				(_, _, _, true) => (11, 32644),     // HTRIGHT, SIZEWE
				(true, _, _, _) => (12, 32645),     // HTTOP, SIZENS
				(_, _, true, _) => (15, 32645),     // HTBOTTOM, SIZENS
				_ => (0, 0)
			};
			if (hit == 0)
				return false;
			SetCursor(LoadCursor(IntPtr.Zero, cursor));
			// A click releases the mouse capture and sends a non-client button-down carrying the
			// hit code, which lets the system start its own resize loop from that edge.
			if (msg.message == WM_LBUTTONDOWN)
			{
				ReleaseCapture();
				SendMessage(_handle, WM_NCLBUTTONDOWN, hit, IntPtr.Zero);
			}
			return true;
		}

		private void ThreadPreprocessMessage(ref System.Windows.Interop.MSG msg, ref bool handled)
		{
			KeepUserCulture();
			// borderless chrome has no DWM resize frame: the hit-testing + cursor/drag-resize are app-side
			if (!handled && HandleResizeBorder(ref msg))
			{
				handled = true;
				return;
			}

			// Keys are handled only when nothing else claimed the message, only for key-down
			// messages and only while this window is active, so typing in dialogs or other
			// top-level windows is not intercepted.
			if (handled || (msg.message != WM_KEYDOWN && msg.message != WM_SYSKEYDOWN) || GetActiveWindow() != _handle)
				return;
			// wParam holds the virtual key code and the current modifier state is OR'ed in, so
			// Ctrl+W becomes Keys.Control | Keys.W.
			var keys = (Keys)(int)msg.wParam | System.Windows.Forms.Control.ModifierKeys;
			handled = HandleShortcut(keys);
		}

		private bool HandleShortcut(Keys keys)
		{
			var tabs = _viewModel.Tabs;
			switch (keys)
			{
				case Keys.Control | Keys.Tab: tabs.NextCommand.Fire(); return true;
				case Keys.Control | Keys.Shift | Keys.Tab: tabs.PreviousCommand.Fire(); return true;
				case Keys.Control | Keys.W:
				case Keys.Control | Keys.F4:
					var active = tabs.ActiveTab;
					if (active is { IsPinned: false })
						tabs.Close(active);
					// The key is consumed even when the active tab is pinned or there is none, so
					// nothing further acts on it.
					return true;
				case Keys.Control | Keys.K: _window.FocusSearch(); return true;
			}

			string? menuKey = _menu.KeyOf(keys);
			if (menuKey != null)
				return _menu.Execute(menuKey);
			return _shortcutHandler?.ProcessCmdKey(keys) ?? false;
		}

		private void Window_Closing(object? sender, CancelEventArgs e)
		{
			if (_closeConfirmed)
				return;
			if (!ConfirmClosing() || !SyncViewModel.ApplicationIsClosing())
			{
				e.Cancel = true;
				return;
			}

			// quit handling: layout, document tabs, host events, the message pump hookup and the
			// window placement
			_viewModel.SaveLayout();
			// ToList copies the tabs first because closing removes them from the collection. Any
			// refusal cancels the quit and leaves the remaining tabs open.
			foreach (var tab in _viewModel.Tabs.Tabs.ToList())
			{
				if (!_viewModel.Tabs.Close(tab))
				{
					e.Cancel = true;
					return;
				}
			}
			// Set only after every tab has closed, so a cancelled attempt asks again next time.
			_closeConfirmed = true;
			Closing?.Invoke(this, EventArgs.Empty);
			System.Windows.Interop.ComponentDispatcher.ThreadPreprocessMessage -= ThreadPreprocessMessage;

			// Placement saving is timed as the container's close action.
			Guid measure = PerfMonAuditor.StartMeasure(PerfMonAuditor.AuditActionType.Close, "AppContainerFRM");
			SaveWindowPlacement();
			PerfMonAuditor.EndMeasure(measure, false);
		}

		private bool ConfirmClosing()
		{
			if (SystemInfoDO.Instance.findValue("WIN_CONFIRM_CLOSE", false) == "0")
				return true;
			if (StyledDialog.ShowWithCheckbox(this, _viewModel.Title, dalnetix.Client.Win.SharedStrings.Resources.Strings.msgConfirmClose, StyledDialogImage.Question, dalnetix.Client.Win.SharedStrings.Resources.Strings.cbDontAskAgain, out bool dontAskAgain,
				    new StyledDialogButton(dalnetix.Client.Win.SharedStrings.Resources.Strings.btnCancel, System.Windows.Forms.DialogResult.Cancel, IsDefault: false, IsCancel: true),
				    new StyledDialogButton(dalnetix.Client.Win.SharedStrings.Resources.Strings.btnClose, System.Windows.Forms.DialogResult.OK, IsDefault: true))
			    != System.Windows.Forms.DialogResult.OK)
				return false;
			if (dontAskAgain)
				SystemInfoBO.updateValueForKey("WIN_CONFIRM_CLOSE", "0");
			return true;
		}

		private void RestoreWindowPlacement()
		{
			try
			{
				var settings = AppSession.Instance.WinClientUserSetting;
				string state = settings.GetWinClientUserSetting(WindowStateKey);
				var area = SystemParameters.WorkArea;
				if (int.TryParse(settings.GetWinClientUserSetting(WidthKey), out int width) && width > 400)
					_window.Width = width;
				if (int.TryParse(settings.GetWinClientUserSetting(HeightKey), out int height) && height > 300)
					_window.Height = height;
				_window.Width = Math.Min(_window.Width, area.Width);
				_window.Height = Math.Min(_window.Height, area.Height);
				_window.WindowStartupLocation = WindowStartupLocation.Manual;
				_window.Left = area.Left + (area.Width - _window.Width) / 2;
				_window.Top = area.Top + (area.Height - _window.Height) / 2;
				_window.WindowState = string.Equals(state, "Normal", StringComparison.OrdinalIgnoreCase) ? WindowState.Normal : WindowState.Maximized;
			}
			catch (Exception ex)
			{
				Log.Warning(ex, "Restoring the main window placement failed");
			}
		}

		private void SaveWindowPlacement()
		{
			try
			{
				var settings = AppSession.Instance.WinClientUserSetting;
				bool maximized = _window.WindowState == WindowState.Maximized;
				settings.UpdateWinClientUserSetting(WindowStateKey, maximized ? "Maximized" : "Normal");
				var bounds = maximized ? _window.RestoreBounds : new Rect(_window.Left, _window.Top, _window.Width, _window.Height);
				settings.UpdateWinClientUserSetting(WidthKey, ((int)bounds.Width).ToString());
				settings.UpdateWinClientUserSetting(HeightKey, ((int)bounds.Height).ToString());
				settings.SaveDirty(AppSession.Instance.CurrentUser.Values);
			}
			catch (Exception ex)
			{
				Log.Warning(ex, "Saving the main window placement failed");
			}
		}

		/// <summary>
		/// Converts the native icon handle into a WPF image for the window icon.
		/// </summary>
		private static ImageSource ToImageSource(System.Drawing.Icon icon) =>
			System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

		/// <summary>
		/// Win32 imports used by the resize hit-testing and the active-window check in the message
		/// hook.
		/// </summary>
		[DllImport("user32.dll")] private static extern bool IsChild(nint parent, nint window);
		[DllImport("user32.dll")] private static extern bool GetCursorPos(out POINT point);
		[DllImport("user32.dll")] private static extern bool GetWindowRect(nint window, out RECT rect);
		[DllImport("user32.dll")] private static extern nint SetCursor(nint cursor);
		[DllImport("user32.dll")] private static extern nint LoadCursor(nint instance, int cursorName);
		[DllImport("user32.dll")] private static extern bool ReleaseCapture();
		[DllImport("user32.dll")] private static extern nint SendMessage(nint window, int msg, int wParam, nint lParam);
		[DllImport("user32.dll")] private static extern nint GetActiveWindow();
	}
}
