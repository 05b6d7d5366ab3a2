/*
 * Window that shows a synchronization run. InitializeView picks an action from its parameters and
 * then either starts the view model's sync on a background task or waits for the sync to stop so
 * it can close. Changes to the view model's IsRunning switch the layout between running, failed
 * and finished, and the update is moved onto the UI thread when needed. For the IsClosing and
 * IsStarting actions the user cannot close the window; only SynchronizationStopped closes it,
 * after it detaches the closing guard.
 */
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Shared;
using dalnetix.Client.Presentation.Synchronization;
using dalnetix.Client.Presentation.Synchronization.Tasks;
using Serilog;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Navigation;
using System.Threading.Tasks;
using System.Windows.Shapes;
using Forms = System.Windows.Forms;
using TaskStatus = dalnetix.Client.Presentation.Synchronization.Tasks.TaskStatus;

namespace dalnetix.Client.Smart.Synchronization
{
	/// <summary>
	/// Interaction logic for SyncView.xaml
	/// </summary>
	public partial class SyncView : Window
	{
		private SyncWindowActions _action;

		private SyncViewModel ViewModel => DataContext as SyncViewModel;
		private static readonly ILogger log = Log.ForContext<SyncView>();

		#region Constructor

		public SyncView()
		{
			InitializeComponent();

			WpfStyleHelper.ApplyColorTheme(this, "/dalnetix.Client.Win.Wpf;component/Themes/AppTheme", false);
			WpfWindowCentering.CenterOnInteropOwner(this);
			// The running layout is shown before any DataContext exists; SetState copes with a
			// null view model.
			SetState(running: true, failed: false);
		}

		#endregion

		public void InitializeView(object[] parameters)
		{
			// A boxed byte is accepted as well as the enum, and the unboxing cast below needs it
			// to match the enum's underlying type. If nothing matches, no work starts.
			var action = parameters.FirstOrDefault(p => p is byte || p is SyncWindowActions);
			if ( action != null )
			{
				_action = (SyncWindowActions)action;
				switch ( _action )
				{
					case SyncWindowActions.UpdateOnly:
						StartSync(TaskType.VersionCheck);
						break;

					case SyncWindowActions.RunFullSync:
						// The task flags are combined, so the view model gets the whole set in one
						// call.
						StartSync(TaskType.VersionCheck | TaskType.DataSync | TaskType.DataCheck);
						break;

					case SyncWindowActions.Maintenance:
						StartSync(TaskType.Maintainance);
						break;

					case SyncWindowActions.IsClosing:
						// The handler is attached before IsRunning is checked, so a stop that
						// comes after the check still closes the window.
						ViewModel.SynchronizationStopped += ViewModel_SynchronizationStopped;

						if ( !ViewModel.IsRunning )
						{
							// With no sync running there is nothing to wait for, so the window
							// closes at once without asking.
							ViewModel_SynchronizationStopped(this, EventArgs.Empty);
							break;
						}

						// The question is shown only while a sync is still running.
						var result = StyledDialog.Show(null, Strings.Synchronize_frmCaption, Strings.syncCloseRunningMessage, StyledDialogImage.Warning,
							new[]
							{
								new StyledDialogButton(Strings.dlgKeepWaiting, Forms.DialogResult.No, true, true, false),
								new StyledDialogButton(Strings.dlgCloseAnyway, Forms.DialogResult.Yes, false, false, false)
							});
						if ( result == Forms.DialogResult.Yes )
						{
							// Yes only sets the flag; the window still closes through
							// SynchronizationStopped.
							ViewModel.ShouldCloseImmediatelly = true;
						}
						break;

					case SyncWindowActions.SyncOnExit:
						ViewModel.SynchronizationStopped += ViewModel_SynchronizationStopped;

						if ( !ViewModel.IsRunning )
						{
							Close();
						}
						break;
				}
			}
		}

		private void StartSync(TaskType types)
		{
			var vm = ViewModel;
			// The view model is read on the UI thread first, because DataContext must not be read
			// from the background task.
			Task.Run(() => vm.StartSync(types));
		}

		private void ViewModel_SynchronizationStopped(object sender, EventArgs e)
		{
			// Detaching the guard lets this Close go through even for IsClosing or IsStarting.
			Closing -= Window_Closing;
			// The stop event may come from the background sync thread.
			if ( Dispatcher.CheckAccess() )
				Close();
			else
				Dispatcher.Invoke(Close);
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			switch ( _action )
			{
				case SyncWindowActions.IsClosing:
				case SyncWindowActions.IsStarting:
					// In these modes a close request from the user is cancelled, and the window
					// stays open until the sync stops.
					e.Cancel = true;
					break;
			}

			((INotifyPropertyChanged)DataContext).PropertyChanged -= DataContext_PropertyChanged;
		}

		private void ServerUrl_RequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			try
			{
				ShellHelper.OpenFile(e.Uri.AbsoluteUri);
			}
			catch ( Exception ex )
			{
				log.Error(ex, "Could not open Url: '{0}' viewer", e.Uri.AbsoluteUri);
			}
			// The event is marked handled even when opening fails, and the error is only logged.
			e.Handled = true;
		}


		private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			((INotifyPropertyChanged)DataContext).PropertyChanged += DataContext_PropertyChanged;
		}

		private void DataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if ( e.PropertyName != "IsRunning" )
				return;

			Action action = () =>
			{
				// The run counts as failed only once it has stopped and Statistics reports Failed.
				// A null Statistics does not match the pattern.
				var failed = !ViewModel.IsRunning && ViewModel.Statistics is { Status: TaskStatus.Failed };
				SetState(ViewModel.IsRunning, failed);

				if ( failed )
				{
					// Shows the message of the first failed task, or nothing if no task has the
					// Failed status.
					txtErrorMessage.Text = ViewModel.AvailableTasks.Where(t => t.Status == TaskStatus.Failed).Select(t => t.FormatedMessage).FirstOrDefault();
				}
			};
			if ( Dispatcher.CheckAccess() )
			{
				// If opened in DispatchAction
				action();
			}
			else
			{
				Dispatcher.Invoke(action);
			}
		}

		private static Visibility BoolToVisibilityConvert(bool  value)
		{
			return value ? Visibility.Visible : Visibility.Collapsed;
		}

		private void SetState(bool running, bool failed)
		{
			// The detail panel and the buttons swap: one is visible while running and the other
			// once stopped.
			spDetail.Visibility = BoolToVisibilityConvert(running);
			dpButtons.Visibility = BoolToVisibilityConvert(!running);

			ccStatistics.Visibility = BoolToVisibilityConvert(!running && ViewModel?.Statistics != null);
			txtErrorMessage.Visibility = BoolToVisibilityConvert(failed);
			btnCopy.Visibility = BoolToVisibilityConvert(failed);

			string icon;
			string accentKey;
			string title;
			if ( running )
			{
				icon = "\uE895"; // sync
				accentKey = "App.Accent";
				title = Strings.Synchronize_frmCaption;
			}
			else if ( failed )
			{
				icon = "\uEA39"; // error badge
				accentKey = "App.Error";
				title = Strings.syncFailedTitle;
			}
			else
			{
				icon = "\uE930"; // success tick
				accentKey = "App.SuccessIcon";
				title = Strings.syncFinishedTitle;
			}

			this.icon.Text = icon;
			// Using a resource reference lets the colour follow theme changes.
			this.icon.SetResourceReference(TextBlock.ForegroundProperty, accentKey);
			iconBackground.SetResourceReference(Shape.FillProperty, accentKey);
			txtTitle.Text = title;
		}

		private void Close_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void CopyDetails_Click(object sender, RoutedEventArgs e)
		{
			// Skipped tasks are left out, and each remaining task gives one line.
			var clipboardText = string.Join(Environment.NewLine, ViewModel.AvailableTasks.Where(t => t.Status != TaskStatus.Skipped).Select(t => t.FormatedMessage));
			try
			{
				// Clipboard access throws COMException when another process holds the clipboard;
				// that case is only logged.
				Clipboard.SetText(clipboardText);
			}
			catch ( COMException ex)
			{
				log.Warning(ex, "Could not copy the synchronization result to the clipboard");
			}
		}

		private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// While a sync is running, Enter is left unhandled and does not close the window.
			if ( e.Key == Key.Enter && !ViewModel.IsRunning )
			{
				e.Handled = true;
				Close();
			}
		}

		private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove needs the left button held down, hence the check.
			if (e.ButtonState == MouseButtonState.Pressed)
			{
				DragMove();
			}
		}
	}
}
