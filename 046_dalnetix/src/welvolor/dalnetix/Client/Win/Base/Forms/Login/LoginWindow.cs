using System;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ReactiveUI;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login
{
	/// <summary>
	/// The window of <see cref="LoginViewModel"/>: shows the view of the view model's current page
	/// (found through ReactiveUI's view locator) and closes, minimizes or restores itself when the
	/// view model asks. Shown modal for a sign-in during the session, modeless as the startup window.
	/// </summary>
	public class LoginWindow : Window
	{
		private readonly LoginViewModel _viewModel;
		private readonly ContentControl _page = new ContentControl { Focusable = false };
		private readonly IDisposable _pageSubscription;
		private bool _closingByViewModel;
		private bool _isModal;

		public LoginWindow(LoginViewModel viewModel)
		{
			_viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
			DataContext = viewModel;
			Title = viewModel.IsStartupWindow ? "Dalnetix" : viewModel.WelcomeText ?? "Dalnetix";
			SizeToContent = SizeToContent.WidthAndHeight;
			MinWidth = 420;
			MinHeight = 320;
			ResizeMode = ResizeMode.CanMinimize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// The startup window stands alone before the shell exists, so it has its own taskbar
			// button; the dialogs during the session belong to their owner.
			ShowInTaskbar = viewModel.IsStartupWindow;
			Content = _page;

			_pageSubscription = viewModel.WhenAnyValue(x => x.CurrentPage)
				.Subscribe(ShowPage);

			viewModel.CloseRequested += OnCloseRequested;
			viewModel.MinimizeRequested += OnMinimizeRequested;
			viewModel.RestoreRequested += OnRestoreRequested;
		}

		/// <summary>Uses the application's icon; a missing icon keeps the default one.</summary>
		public void SetIcon(System.Drawing.Icon icon)
		{
			if (icon == null)
			{
				return;
			}
			Icon = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
		}

		/// <summary>Makes the window of the given handle (e.g. the shell) the owner; zero leaves it unowned.</summary>
		public void SetOwner(IntPtr ownerHandle)
		{
			if (ownerHandle == IntPtr.Zero)
			{
				return;
			}
			new WindowInteropHelper(this).Owner = ownerHandle;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
		}

		/// <summary>Shows the window modal; true when the view model closed it after a successful sign-in.</summary>
		public new bool? ShowDialog()
		{
			_isModal = true;
			return base.ShowDialog();
		}

		/// <summary>Shows the window without waiting for it, as the startup window.</summary>
		public void ShowModeless()
		{
			Show();
			Activate();
		}

		/// <summary>
		/// Lets the window paint pending changes (e.g. a new loading status) while the caller keeps
		/// the UI thread busy with startup work.
		/// </summary>
		public void FlushRender()
		{
			Dispatcher.Invoke(DispatcherPriority.Render, new Action(() => { }));
		}

		/// <summary>Closes the startup window once the shell takes over, whatever page it shows.</summary>
		public void CloseStartupWindow()
		{
			_closingByViewModel = true;
			Close();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Closed by the user: the view model decides (a running sign-in is cancelled, a pending
			// prompt declined); while it loads, the window stays.
			if (!_closingByViewModel)
			{
				if (!_viewModel.CanClose)
				{
					e.Cancel = true;
					return;
				}
			}
			base.OnClosing(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			_viewModel.CloseRequested -= OnCloseRequested;
			_viewModel.MinimizeRequested -= OnMinimizeRequested;
			_viewModel.RestoreRequested -= OnRestoreRequested;
			_pageSubscription.Dispose();
			base.OnClosed(e);
		}

		private void ShowPage(object page)
		{
			if (page == null)
			{
				_page.Content = null;
				return;
			}

			// A registered view of the page is shown with the page as its view model; without one
			// the page itself is the content, left to the data templates in the resources.
			IViewFor view = ViewLocator.Current.ResolveView(page);
			if (view is UIElement element)
			{
				view.ViewModel = page;
				_page.Content = element;
			}
			else
			{
				_page.Content = page;
			}
		}

		private void OnCloseRequested(object sender, bool success)
		{
			_closingByViewModel = true;
			// A modal window reports the outcome through DialogResult, which also closes it.
			if (_isModal)
			{
				DialogResult = success;
			}
			else
			{
				Close();
			}
		}

		private void OnMinimizeRequested(object sender, EventArgs e) => WindowState = WindowState.Minimized;

		private void OnRestoreRequested(object sender, EventArgs e)
		{
			if (WindowState == WindowState.Minimized)
			{
				WindowState = WindowState.Normal;
			}
			Activate();
		}
	}
}
