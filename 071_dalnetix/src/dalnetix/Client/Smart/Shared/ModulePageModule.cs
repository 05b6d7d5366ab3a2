/*
 * adapts a WPF view and its ModulePage to a shell document that can also be shown as a modal
 * dialog. A subclass calls Host to attach both; the view's first Loaded, or an explicit Start,
 * runs OnShown and queues the page load. A page close request closes the dialog window with the
 * page's result when one is open, and otherwise raises CloseRequested for the shell. Caption
 * changes update the dialog title and raise TitleChanged. Dispose detaches the handlers and
 * disposes the registered objects and the page, once only
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;
using IWin32Window = System.Windows.Forms.IWin32Window;
using Size = System.Windows.Size;
using dalnetix.Client.Presentation.Shell;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Shared;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Shared;
using TelsaVio.Client.Win.Base.Services;

namespace dalnetix.Client.Smart.Shared;

public abstract class ModulePageModule : IShellDocument, IDisposable
{
    private ModulePage? _page;
    private FrameworkElement? _view;
    private ModulePageWindow? _window;
    private bool _shown;
    private readonly List<IDisposable> _disposables = new();
    private DialogResult _dialogResult = System.Windows.Forms.DialogResult.Cancel;

    /// <summary>
    /// size of the dialog window in WPF units; subclasses may change it before ShowDialog
    /// </summary>
    public Size DialogSize { get; protected set; } = new(1184, 640);

    protected ModulePageModule()
    {
        // the owner works out its handle on every read, so it follows whichever window holds the
        // view at that moment
        Owner = new ViewWindowOwner(this);
    }

    protected IWin32Window Owner { get; }

    public string? Title => _page?.Caption;
    public event EventHandler? TitleChanged;
    public FrameworkElement? View => _view;
    object? IShellDocument.View => _view;
    public virtual string RestoreName => GetType().Name;
    public System.Windows.Media.ImageSource? Icon { get; protected set; }
    public virtual SectionType SectionType => SectionType.Other;
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// must run before the view loads or a dialog is shown; without it ShowDialog returns Abort and
    /// Start does nothing
    /// </summary>
    protected void Host(FrameworkElement view, ModulePage page)
    {
        _view = view;
        _page = page;
        page.CloseRequested += Page_CloseRequested;
        page.PropertyChanged += Page_PropertyChanged;
        WpfStyleHelper.ApplyColorTheme(view, "/dalnetix.Client.Win.Wpf;component/Themes/AppTheme", false);
        view.Loaded += View_Loaded;
    }

    /// <summary>
    /// objects registered here are disposed and the list cleared in Dispose(bool)
    /// </summary>
    protected void DisposeWith(IDisposable disposable)
    {
        _disposables.Add(disposable);
    }

    public virtual void Initialize(params object?[] parameters)
    {
    }

    protected virtual void OnShown()
    {
    }

    protected virtual bool CanClose(DialogResult result)
    {
        return true;
    }

    /// <summary>
    /// the shell's parameterless check calls the overridable check with Cancel as the result
    /// </summary>
    public bool CanClose() => CanClose(DialogResult.Cancel);

    public event EventHandler? CloseRequested;

    public virtual void Activated()
    {
    }

    public virtual void Deactivated()
    {
    }

    public DialogResult ShowDialog(IWin32Window? owner = null, bool maximized = false)
    {
        if (_view == null || IsDisposed)
            return DialogResult.Abort;
        // owner order: explicit owner, then the win32 active window, then the document host
        var hwnd = owner?.Handle ?? GetActiveWindow();
        if (hwnd == IntPtr.Zero)
            hwnd = DocumentHost.Current?.Handle ?? IntPtr.Zero;
        // the result is reset to Cancel, so a window closed without a page request is checked as
        // Cancel
        _dialogResult = DialogResult.Cancel;
        _page!.IsDialog = true;
        // the window's close check maps a true result to the result the page last requested and
        // anything else to Cancel, so the subclass sees OK only when the page closed with OK
        _window = new ModulePageWindow(_view, hwnd)
        {
            Title = Title,
            Icon = Icon,
            Width = DialogSize.Width,
            Height = DialogSize.Height,
            WindowState = maximized ? WindowState.Maximized : WindowState.Normal,
            CanClose = result => CanClose(result == true ? _dialogResult : DialogResult.Cancel)
        };
        try
        {
            // only a true window result maps to OK; false or null give Cancel
            return _window.ShowDialog() == true ? DialogResult.OK : DialogResult.Cancel;
        }
        finally
        {
            // clearing the content detaches the view from the window so it can be hosted again,
            // and IsDialog is reset even when showing throws
            _window.Content = null;
            _window = null;
            _page.IsDialog = false;
        }
    }

    // inside a dialog the page's result closes the window; otherwise the host is asked to close
    private void Page_CloseRequested(object? sender, DialogResult result)
    {
        if (_window != null)
        {
            // the result is stored before closing because the window's close check reads it
            _dialogResult = result;
            _window.Close(result == DialogResult.OK);
            return;
        }
        CloseRequested?.Invoke(this, EventArgs.Empty);
    }

    private void Page_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // only caption changes matter; every other page property is ignored
        if (e.PropertyName != nameof(ModulePage.Caption))
            return;
        if (_window != null)
            _window.Title = Title;
        TitleChanged?.Invoke(this, EventArgs.Empty);
    }

    // resolves the top-level window of the hosted view, falling back to the document host
    // and then to the active window
    private sealed class ViewWindowOwner : IWin32Window
    {
        private const uint GA_ROOT = 2;

        private readonly ModulePageModule _module;

        public ViewWindowOwner(ModulePageModule module)
        {
            _module = module;
        }

        public IntPtr Handle
        {
            get
            {
                if (_module._view != null && PresentationSource.FromVisual(_module._view) is HwndSource source)
                    return GetAncestor(source.Handle, GA_ROOT);
                return DocumentHost.Current?.Handle ?? GetActiveWindow();
            }
        }
    }

    [DllImport("user32.dll")]
    private static extern IntPtr GetActiveWindow();

    [DllImport("user32.dll")]
    private static extern IntPtr GetAncestor(IntPtr hwnd, uint flags);

    private void View_Loaded(object? sender, RoutedEventArgs e)
    {
        Start();
    }

    public void Start()
    {
        // Loaded can fire each time the view re-enters a visual tree; _shown keeps OnShown and the
        // load to a single run
        if (_shown || _view == null || IsDisposed)
            return;
        _shown = true;
        OnShown();
        // the load is queued at Background priority, below rendering, so the view draws first; its
        // exceptions go to the logging helper instead of being awaited here
        _view.Dispatcher.BeginInvoke(DispatcherPriority.Background, () => AsyncHelper.LogExceptions(_page!.LoadAsync()));
    }

    public void Dispose()
    {
        if (IsDisposed)
            return;
        // the flag is set before the virtual cleanup, so repeat calls return at once and
        // ShowDialog and Start refuse a disposed module
        IsDisposed = true;
        Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!disposing)
            return;
        // handlers are removed first so no view or page event reaches this module during or after
        // teardown
        if (_view != null)
            _view.Loaded -= View_Loaded;
        if (_page != null)
        {
            _page.CloseRequested -= Page_CloseRequested;
            _page.PropertyChanged -= Page_PropertyChanged;
        }
        foreach (var disposable in _disposables)
            disposable.Dispose();
        _disposables.Clear();
        _page?.Dispose();
    }
}
