/*
 * Builds the main window's whole visual tree in code and binds it by property path to the
 * ShellViewModel set as DataContext. The constructor docks the header and status bar, fills the
 * rest with the body, then subscribes to three notifications: the view model's IsRailExpanded, the
 * tab strip's ActiveTab, and the tab collection's changes. Document elements are made lazily by
 * ViewOf and cached in _views by content, so the single _document control swaps between kept
 * elements instead of rebuilding them. Tab selection is bound two-way to ActiveTab, and the close
 * button goes through DocumentTabsViewModel.Close, which may refuse.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Shell;
using dalnetix.Client.Presentation.Shell;

namespace dalnetix.Client.Win.Wpf.Shell
{
	/// <summary>
	/// The main window's chrome around <see cref="ShellViewModel"/>: a borderless window with the
	/// header band (rail toggle, title, test-server text, module search, notifications, account
	/// menu, window buttons), the navigation rail on the left, the document tabs with the active
	/// document, an optional side panel on the right and the sync status bar. Documents are shown
	/// as they come: WinForms forms inside a <see cref="WindowsFormsHost"/>, shell documents by
	/// their WPF view, restored placeholders as their title until the view model opens them.
	/// </summary>
	public class ShellWindow : Window
	{
		/// <summary>
		/// Absolute pixel widths for the rail column; the collapsed value of zero hides the rail
		/// entirely rather than leaving a narrow strip.
		/// </summary>
		private const double RailWidth = 240d;
		private const double CollapsedRailWidth = 0d;

		private readonly ShellViewModel _viewModel;
		/// <summary>
		/// Kept as a field because ApplyRailWidth resizes this first body column whenever
		/// IsRailExpanded changes.
		/// </summary>
		private readonly ColumnDefinition _railColumn = new ColumnDefinition();
		/// <summary>
		/// The one element below the tab strip; its Content is set to the cached view of whichever
		/// tab is active.
		/// </summary>
		private readonly ContentControl _document = new ContentControl { Focusable = false };
		private readonly ContentControl _sidePanel = new ContentControl { Focusable = false, Visibility = Visibility.Collapsed };
		/// <summary>
		/// Search box, popup and result list are fields so the key handler and OpenSearchResult can
		/// reach them after BuildSearch wires them.
		/// </summary>
		private readonly TextBox _search = new TextBox { MinWidth = 260, VerticalContentAlignment = VerticalAlignment.Center };
		private readonly Popup _searchPopup = new Popup { StaysOpen = false, Placement = PlacementMode.Bottom };
		private readonly ListBox _searchResults = new ListBox { MinWidth = 260, MaxHeight = 400 };
		// The element each document is shown by, kept while its tab is open so switching tabs does
		// not rebuild the hosts (a re-parented WinForms form would lose its state).
		private readonly Dictionary<object, UIElement> _views = new Dictionary<object, UIElement>();

		public ShellWindow(ShellViewModel viewModel)
		{
			// DataContext is set before any binding is made, so every path below resolves against
			// this view model.
			_viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
			DataContext = viewModel;
			Width = 1280;
			Height = 800;
			MinWidth = 640;
			MinHeight = 480;
			// No system frame; the WindowChrome below gives back resizing and makes the 36-pixel
			// header act as the caption, matching the header's height.
			WindowStyle = WindowStyle.None;
			ResizeMode = ResizeMode.CanResize;
			// Borderless chrome: the header is the caption; the resize band over WinForms child
			// windows is handled by the host (ShellHost), over WPF content by the chrome.
			WindowChrome.SetWindowChrome(this, new WindowChrome
			{
				CaptionHeight = 36,
				ResizeBorderThickness = new Thickness(6),
				GlassFrameThickness = new Thickness(0),
				UseAeroCaptionButtons = false
			});
			SetBinding(TitleProperty, new Binding(nameof(ShellViewModel.Title)));

			// With LastChildFill, the header and status bar are docked first and the body, added
			// last, takes all remaining space; added earlier, it would dock left instead.
			var root = new DockPanel { LastChildFill = true };
			var header = BuildHeader();
			DockPanel.SetDock(header, Dock.Top);
			root.Children.Add(header);
			var status = BuildStatusBar();
			DockPanel.SetDock(status, Dock.Bottom);
			root.Children.Add(status);
			root.Children.Add(BuildBody());
			Content = root;

			// Applies the starting rail width, since no change notification arrives for the
			// initial value.
			ApplyRailWidth();
			_viewModel.PropertyChanged += ViewModel_PropertyChanged;
			_viewModel.Tabs.PropertyChanged += Tabs_PropertyChanged;
			((INotifyCollectionChanged)_viewModel.Tabs.Tabs).CollectionChanged += Tabs_CollectionChanged;
			// Shows a tab that may already be active before the window was built.
			ShowActiveDocument();
		}

		/// <summary>
		/// The non-modal panel docked beside the documents (e.g. the call-center desk); null hides it.
		/// </summary>
		public object SidePanel
		{
			get => _sidePanel.Content;
			set
			{
				_sidePanel.Content = value;
				// Collapsed takes the panel out of layout, so its Auto column shrinks to nothing.
				_sidePanel.Visibility = value == null ? Visibility.Collapsed : Visibility.Visible;
			}
		}

		/// <summary>Puts the keyboard into the module search box (Ctrl+K).</summary>
		public void FocusSearch()
		{
			_search.Focus();
			Keyboard.Focus(_search);
			// Selecting the existing text makes the next keystroke replace the previous query.
			_search.SelectAll();
		}

		private FrameworkElement BuildHeader()
		{
			// LastChildFill is off so the last right-docked child (the search box) keeps its own
			// width instead of stretching across the header.
			var header = new DockPanel { Height = 36, LastChildFill = false };

			var rail = ChromeButton("\u2630", _viewModel.ToggleRailCommand);
			header.Children.Add(rail);

			var title = new TextBlock { Margin = new Thickness(8, 0, 8, 0), VerticalAlignment = VerticalAlignment.Center, FontWeight = FontWeights.SemiBold };
			title.SetBinding(TextBlock.TextProperty, new Binding(nameof(ShellViewModel.Title)));
			header.Children.Add(title);

			var testServer = new TextBlock { Margin = new Thickness(8, 0, 8, 0), VerticalAlignment = VerticalAlignment.Center, Foreground = System.Windows.Media.Brushes.Firebrick };
			testServer.SetBinding(TextBlock.TextProperty, new Binding(nameof(ShellViewModel.TestServerText)));
			testServer.SetBinding(VisibilityProperty, new Binding(nameof(ShellViewModel.IsTestServer)) { Converter = new BooleanToVisibilityConverter() });
			header.Children.Add(testServer);

			var company = new TextBlock { Margin = new Thickness(8, 0, 8, 0), VerticalAlignment = VerticalAlignment.Center };
			company.SetBinding(TextBlock.TextProperty, new Binding(nameof(ShellViewModel.CompanyName)));
			header.Children.Add(company);

			// window buttons, right-aligned in reverse order
			foreach (var button in new[]
			         {
				         ChromeButton("\u2715", null, (_, _) => Close()),
				         ChromeButton("\u25A1", null, (_, _) => WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized),
				         ChromeButton("\u2013", null, (_, _) => WindowState = WindowState.Minimized)
			         })
			{
				DockPanel.SetDock(button, Dock.Right);
				header.Children.Add(button);
			}

			// The menu is rebuilt on every click from UserMenu's items plus the restore-tabs
			// entry; a null UserMenu gives only the extra entry, and a null extra is dropped in
			// OpenMenu.
			var account = ChromeButton(null, null, (s, _) => OpenMenu((FrameworkElement)s, _viewModel.UserMenu?.Items, _viewModel.RestoreTabsOnStart));
			account.SetBinding(ContentControl.ContentProperty, new Binding(nameof(ShellViewModel.UserInitials)));
			account.SetBinding(ToolTipProperty, new Binding(nameof(ShellViewModel.UserName)));
			DockPanel.SetDock(account, Dock.Right);
			header.Children.Add(account);

			// With no Notifications the command is null; the content shows the bell glyph and the
			// unread count, for example a count of 3 renders as the glyph followed by 3.
			var bell = ChromeButton(null, _viewModel.Notifications?.ToggleCommand);
			bell.SetBinding(ContentControl.ContentProperty, new Binding("Notifications.UnreadCount") { StringFormat = "\U0001F514 {0}" });
			DockPanel.SetDock(bell, Dock.Right);
			header.Children.Add(bell);

			// Docked right after the bell, so it sits just left of it.
			var search = BuildSearch();
			DockPanel.SetDock(search, Dock.Right);
			header.Children.Add(search);
			return header;
		}

		private FrameworkElement BuildSearch()
		{
			_search.Margin = new Thickness(8, 4, 8, 4);
			// The box lies in the caption area and would otherwise start a window drag instead of
			// taking clicks.
			WindowChrome.SetIsHitTestVisibleInChrome(_search, true);
			// Updating on every keystroke sets Search.Query each time, whose setter refilters the
			// results at once.
			_search.SetBinding(TextBox.TextProperty, new Binding("Search.Query") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
			_searchResults.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Search.Results"));
			// Two-way with Search.Selected; Filter selects the first match, so the list highlights
			// it as soon as results appear.
			_searchResults.SetBinding(Selector.SelectedItemProperty, new Binding("Search.Selected") { Mode = BindingMode.TwoWay });
			_searchResults.DisplayMemberPath = "Item.Caption";
			_searchResults.MouseDoubleClick += (_, _) => OpenSearchResult();
			_searchPopup.Child = _searchResults;
			_searchPopup.PlacementTarget = _search;

			// Opens only for non-blank text; blank text also yields no results, because Filter
			// splits the query on spaces.
			_search.TextChanged += (_, _) => _searchPopup.IsOpen = !string.IsNullOrWhiteSpace(_search.Text);
			// Preview stage so arrows, Enter and Escape are taken before the TextBox handles them
			// itself.
			_search.PreviewKeyDown += Search_PreviewKeyDown;

			var panel = new Grid();
			panel.Children.Add(_search);
			// The popup sits in the tree so its list inherits the window's DataContext for the
			// Search bindings.
			panel.Children.Add(_searchPopup);
			return panel;
		}

		private void Search_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			var results = _searchResults.Items;
			switch (e.Key)
			{
				case Key.Down when results.Count > 0:
					// Moves the selection and clamps it: with 3 results at index 2, Down stays at
					// 2; with no selection (index -1), Down gives 0 and Up gives max(-2, 0) = 0.
					_searchResults.SelectedIndex = Math.Min(_searchResults.SelectedIndex + 1, results.Count - 1);
					e.Handled = true;
					break;
				case Key.Up when results.Count > 0:
					_searchResults.SelectedIndex = Math.Max(_searchResults.SelectedIndex - 1, 0);
					e.Handled = true;
					break;
				// Enter with no match still goes through OpenSearchResult; the command's handler
				// returns without running anything.
				case Key.Enter:
					OpenSearchResult();
					e.Handled = true;
					break;
				case Key.Escape:
					// Clearing sets Query to empty, which empties the results; the popup is also
					// closed explicitly here.
					_search.Clear();
					_searchPopup.IsOpen = false;
					e.Handled = true;
					break;
			}
		}

		private void OpenSearchResult()
		{
			var command = (ICommand)_viewModel.Search.OpenCommand;
			// CanExecute is checked because the command is driven from both Enter and
			// double-click.
			if (command.CanExecute(null))
				command.Execute(null);
			_searchPopup.IsOpen = false;
			// The command clears the query only when it finds a match; clearing here also resets
			// the box when nothing was run.
			_search.Clear();
		}

		private FrameworkElement BuildBody()
		{
			// Three columns: the rail with its field-held width, the documents taking all
			// remaining width, and the side panel sized to itself.
			var body = new Grid();
			body.ColumnDefinitions.Add(_railColumn);
			body.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			body.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			var rail = new TreeView { BorderThickness = new Thickness(0) };
			rail.ItemTemplate = NavItemTemplate();
			rail.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Navigation.Items"));
			Grid.SetColumn(rail, 0);
			body.Children.Add(rail);

			var documents = new DockPanel();
			var tabs = new TabControl { Padding = new Thickness(0) };
			tabs.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Tabs.Tabs"));
			// Two-way: clicking a tab sets ActiveTab, whose change notification reaches
			// Tabs_PropertyChanged and swaps the shown document.
			tabs.SetBinding(Selector.SelectedItemProperty, new Binding("Tabs.ActiveTab") { Mode = BindingMode.TwoWay });
			tabs.ItemTemplate = TabHeaderTemplate();
			// The strip only selects; the document itself is shown below it, so a tab switch does
			// not re-create its host.
			tabs.ContentTemplate = new DataTemplate();
			DockPanel.SetDock(tabs, Dock.Top);
			documents.Children.Add(tabs);
			// Added last to the DockPanel, so the document fills the space under the tab strip.
			documents.Children.Add(_document);
			Grid.SetColumn(documents, 1);
			body.Children.Add(documents);

			_sidePanel.Width = 360;
			Grid.SetColumn(_sidePanel, 2);
			body.Children.Add(_sidePanel);
			return body;
		}

		/// <summary>
		/// Each navigation node is a flat button carrying the item's command, with its shortcut as
		/// tooltip; nested entries come from Children.
		/// </summary>
		private static HierarchicalDataTemplate NavItemTemplate()
		{
			var button = new FrameworkElementFactory(typeof(Button));
			button.SetBinding(ContentControl.ContentProperty, new Binding(nameof(NavItemViewModel.Caption)));
			button.SetBinding(ButtonBase.CommandProperty, new Binding(nameof(NavItemViewModel.Command)));
			button.SetBinding(ToolTipProperty, new Binding(nameof(NavItemViewModel.Shortcut)));
			button.SetValue(Control.BackgroundProperty, System.Windows.Media.Brushes.Transparent);
			button.SetValue(Control.BorderThicknessProperty, new Thickness(0));
			button.SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Left);
			return new HierarchicalDataTemplate(typeof(NavItemViewModel))
			{
				ItemsSource = new Binding(nameof(NavItemViewModel.Children)),
				VisualTree = button
			};
		}

		/// <summary>
		/// Not static, because the close button's handler is the instance method CloseTab_Click.
		/// </summary>
		private DataTemplate TabHeaderTemplate()
		{
			var panel = new FrameworkElementFactory(typeof(StackPanel));
			panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
			var title = new FrameworkElementFactory(typeof(TextBlock));
			title.SetBinding(TextBlock.TextProperty, new Binding(nameof(DocumentTabViewModel.Title)));
			title.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
			panel.AppendChild(title);
			var close = new FrameworkElementFactory(typeof(Button));
			close.SetValue(ContentControl.ContentProperty, "\u2715");
			close.SetValue(MarginProperty, new Thickness(6, 0, 0, 0));
			close.SetValue(Control.BackgroundProperty, System.Windows.Media.Brushes.Transparent);
			close.SetValue(Control.BorderThicknessProperty, new Thickness(0));
			// pinned tabs have no close button
			close.SetBinding(VisibilityProperty, new Binding(nameof(DocumentTabViewModel.IsPinned)) { Converter = new InverseBooleanToVisibilityConverter() });
			// Registered on the factory, so every generated close button gets the handler.
			close.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(CloseTab_Click));
			panel.AppendChild(close);
			return new DataTemplate(typeof(DocumentTabViewModel)) { VisualTree = panel };
		}

		private void CloseTab_Click(object sender, RoutedEventArgs e)
		{
			// The button inherits the tab as its DataContext from the header template; Close may
			// keep the tab if TryCloseContent refuses.
			if ((sender as FrameworkElement)?.DataContext is DocumentTabViewModel tab)
				_viewModel.Tabs.Close(tab);
			// Marked handled so the click routes no further up the tree.
			e.Handled = true;
		}

		private FrameworkElement BuildStatusBar()
		{
			// Sync text and its command buttons flow from the left; the uptime texts dock from the
			// right edge.
			var bar = new DockPanel { LastChildFill = false, Margin = new Thickness(4, 2, 4, 2) };

			var sync = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4, 0, 8, 0) };
			sync.SetBinding(TextBlock.TextProperty, new Binding("Sync.Text"));
			sync.SetBinding(ToolTipProperty, new Binding("Sync.ToolTip"));
			bar.Children.Add(sync);

			var commands = new ItemsControl { VerticalAlignment = VerticalAlignment.Center };
			var row = new FrameworkElementFactory(typeof(StackPanel));
			row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
			commands.ItemsPanel = new ItemsPanelTemplate(row);
			var command = new FrameworkElementFactory(typeof(Button));
			command.SetBinding(ContentControl.ContentProperty, new Binding(nameof(NavItemViewModel.Caption)));
			command.SetBinding(ButtonBase.CommandProperty, new Binding(nameof(NavItemViewModel.Command)));
			command.SetValue(MarginProperty, new Thickness(2, 0, 2, 0));
			commands.ItemTemplate = new DataTemplate(typeof(NavItemViewModel)) { VisualTree = command };
			commands.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Sync.Commands"));
			bar.Children.Add(commands);

			var appUptime = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(8, 0, 4, 0) };
			appUptime.SetBinding(TextBlock.TextProperty, new Binding("Sync.AppUptimeText"));
			appUptime.SetBinding(VisibilityProperty, new Binding("Sync.ShowAppUptime") { Converter = new BooleanToVisibilityConverter() });
			// Added before the PC uptime, so the app uptime is rightmost and the PC uptime sits to
			// its left.
			DockPanel.SetDock(appUptime, Dock.Right);
			bar.Children.Add(appUptime);

			var pcUptime = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(8, 0, 4, 0) };
			pcUptime.SetBinding(TextBlock.TextProperty, new Binding("Sync.PcUptimeText"));
			pcUptime.SetBinding(VisibilityProperty, new Binding("Sync.ShowPcUptime") { Converter = new BooleanToVisibilityConverter() });
			DockPanel.SetDock(pcUptime, Dock.Right);
			bar.Children.Add(pcUptime);
			return bar;
		}

		/// <summary>
		/// Content and command may be null; callers then bind the content or use the click handler.
		/// Not focusable, so clicking a header button leaves keyboard focus where it was.
		/// </summary>
		private static Button ChromeButton(object content, ICommand command, RoutedEventHandler click = null)
		{
			var button = new Button
			{
				Content = content,
				Command = command,
				MinWidth = 36,
				Padding = new Thickness(8, 0, 8, 0),
				Background = System.Windows.Media.Brushes.Transparent,
				BorderThickness = new Thickness(0),
				Focusable = false
			};
			if (click != null)
				button.Click += click;
			// Buttons in the caption area must take the mouse themselves, not drag the window.
			WindowChrome.SetIsHitTestVisibleInChrome(button, true);
			return button;
		}

		/// <summary>Drops the account menu below its button: its items, then the extra ones.</summary>
		private static void OpenMenu(FrameworkElement target, IEnumerable<NavItemViewModel> items, params NavItemViewModel[] extra)
		{
			// A fresh menu is built for each opening, so it reflects the current items.
			var menu = new ContextMenu { PlacementTarget = target, Placement = PlacementMode.Bottom };
			foreach (var item in (items ?? Enumerable.Empty<NavItemViewModel>()).Concat(extra.Where(x => x != null)))
				menu.Items.Add(MenuItemOf(item));
			menu.IsOpen = true;
		}

		private static MenuItem MenuItemOf(NavItemViewModel item)
		{
			// Recursive: a group becomes a submenu of its children, and a leaf gets the item's
			// command.
			var menuItem = new MenuItem { Header = item.Caption, InputGestureText = item.Shortcut ?? string.Empty };
			if (item.IsLeaf)
			{
				menuItem.Command = item.Command;
				// WPF does not toggle the check itself; the mark only follows item.IsChecked
				// through the one-way binding.
				menuItem.IsCheckable = false;
				if (item.IsCheckable)
					menuItem.SetBinding(MenuItem.IsCheckedProperty, new Binding(nameof(NavItemViewModel.IsChecked)) { Source = item, Mode = BindingMode.OneWay });
			}
			else
			{
				foreach (var child in item.Children)
					menuItem.Items.Add(MenuItemOf(child));
			}
			return menuItem;
		}

		private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(ShellViewModel.IsRailExpanded))
				ApplyRailWidth();
		}

		private void ApplyRailWidth()
		{
			// For example, expanded gives a 240-pixel rail and collapsed gives zero.
			_railColumn.Width = new GridLength(_viewModel.IsRailExpanded ? RailWidth : CollapsedRailWidth);
		}

		private void Tabs_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(DocumentTabsViewModel.ActiveTab))
				ShowActiveDocument();
		}

		/// <summary>
		/// Forgets the hosts of the documents whose tabs went away; a replaced placeholder shows its
		/// real document on the next activation.
		/// </summary>
		private void Tabs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// After any change to the strip, every cached view whose content no longer belongs to
			// an open tab is dropped.
			var open = new HashSet<object>(_viewModel.Tabs.Tabs.Select(t => t.Content));
			foreach (var content in _views.Keys.Where(k => !open.Contains(k)).ToList())
			{
				var view = _views[content];
				_views.Remove(content);
				// The shown content is cleared if it is the dropped view, so a disposed host is
				// never left on screen.
				if (ReferenceEquals(_document.Content, view))
					_document.Content = null;
				// The host lets go of the form; the form itself is closed and disposed by its owner.
				if (view is WindowsFormsHost host)
				{
					host.Child = null;
					host.Dispose();
				}
			}
			// Re-shows the active tab, since the view that was shown may have just been dropped.
			ShowActiveDocument();
		}

		private void ShowActiveDocument()
		{
			var tab = _viewModel.Tabs.ActiveTab;
			// With no active tab the document area is empty.
			_document.Content = tab == null ? null : ViewOf(tab);
		}

		private UIElement ViewOf(DocumentTabViewModel tab)
		{
			var content = tab.Content;
			// A cache hit returns the same element, so switching back to a tab reuses its host and
			// keeps a form's state.
			if (_views.TryGetValue(content, out var view))
				return view;

			switch (content)
			{
				case System.Windows.Forms.Form form:
					// a form shown as a document: a child control without its own caption
					form.TopLevel = false;
					form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
					form.Dock = System.Windows.Forms.DockStyle.Fill;
					form.WindowState = System.Windows.Forms.FormWindowState.Normal;
					view = new WindowsFormsHost { Child = form };
					// Shown after being hosted, so it becomes visible inside the host.
					form.Show();
					break;
				case IShellDocument document:
					// A document whose View is missing or is not a UIElement shows its title
					// instead.
					view = document.View as UIElement ?? new TextBlock { Text = document.Title };
					break;
				// The placeholder is cached under its own content; when the view model puts the
				// real document in its place, that content gets its own view on activation.
				case DeferredTabContent:
					// shown until the view model opens the restored document in its place
					view = new TextBlock
					{
						Text = tab.Title,
						HorizontalAlignment = HorizontalAlignment.Center,
						VerticalAlignment = VerticalAlignment.Center
					};
					break;
				case UIElement element:
					view = element;
					break;
				default:
					// Any other content is shown as its ToString text.
					view = new TextBlock { Text = content?.ToString() };
					break;
			}

			// Cached until Tabs_CollectionChanged finds the content's tab gone.
			_views[content] = view;
			return view;
		}

		/// <summary>Collapsed for true, visible for false (the close button of a pinned tab).</summary>
		private sealed class InverseBooleanToVisibilityConverter : IValueConverter
		{
			public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
				=> value is true ? Visibility.Collapsed : Visibility.Visible;

			/// <summary>
			/// Visible maps back to false; Collapsed or Hidden maps to true, and a non-Visibility
			/// value gives false.
			/// </summary>
			public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
				=> value is Visibility visibility && visibility != Visibility.Visible;
		}
	}
}
