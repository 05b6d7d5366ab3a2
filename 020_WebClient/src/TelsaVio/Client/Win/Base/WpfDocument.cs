using System;
using System.Windows;
using dalnetix.Client.Presentation.Shell;

namespace TelsaVio.Client.Win.Base;

/// <summary>
/// Adapter turning a WPF <c>FrameworkElement</c> into a document that can
/// be opened in the shell.
/// </summary>
public sealed class WpfDocument : IShellDocument, IDisposable
{
    private string _title;

    public WpfDocument(FrameworkElement view, string title = null, string restoreName = null)
    {
        View = view;
        _title = title;
        // A null view throws here, since the fallback reads its type name.
        RestoreName = restoreName ?? view.GetType().Name;
    }

    public FrameworkElement View { get; }
    object IShellDocument.View => View;

    public string Title
    {
        get => _title;
        // Raises TitleChanged only when the new title differs by ordinal string equality, so
        // setting the same title again notifies nobody; a null title is allowed and compares equal
        // to null.
        set { if (_title == value) return; _title = value; TitleChanged?.Invoke(this, EventArgs.Empty); }
    }

    public event EventHandler TitleChanged;

    /// <summary>Name used when restoring the document; defaults to the view type name.</summary>
    public string RestoreName { get; }

    public bool CanClose() => true;
    public event EventHandler CloseRequested;
    /// <summary>
    /// Closing only raises CloseRequested; the shell must handle it.
    /// </summary>
    public void Close() => CloseRequested?.Invoke(this, EventArgs.Empty);

    public void Activated() { }
    public void Deactivated() { }
    public void Dispose() { }
}
