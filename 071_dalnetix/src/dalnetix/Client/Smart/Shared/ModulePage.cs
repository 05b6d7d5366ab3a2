/*
 * provides a reactive base for a page view model with a caption, dialog and busy flags, and
 * OK/Cancel commands. The commands and Close only raise CloseRequested with a result, leaving the
 * actual closing to the subscriber. LoadAsync sets IsBusy around the overridable LoadDataAsync and
 * clears it again even when loading throws
 */
using System;
using System.Reactive;
using System.Threading.Tasks;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Shared;
using ReactiveUI;

namespace dalnetix.Client.Smart.Shared;

public abstract class ModulePage : ReactiveObject, IDisposable
{
    private string _caption;
    private bool _isDialog;
    private bool _isBusy;

    protected ModulePage(IWin32Window owner, string caption)
    {
        Owner = owner;
        _caption = caption;
        OkCommand = ReactiveCommand.Create(() => Close(System.Windows.Forms.DialogResult.OK));
        CancelCommand = ReactiveCommand.Create(() => Close(System.Windows.Forms.DialogResult.Cancel));
    }

    protected IWin32Window Owner { get; }

    public string Caption
    {
        get => _caption;
        protected set => this.RaiseAndSetIfChanged(ref _caption, value);
    }

    public bool IsDialog
    {
        get => _isDialog;
        set => this.RaiseAndSetIfChanged(ref _isDialog, value);
    }

    public bool IsBusy
    {
        get => _isBusy;
        protected set => this.RaiseAndSetIfChanged(ref _isBusy, value);
    }

    public async Task LoadAsync()
    {
        IsBusy = true;
        try
        {
            await LoadDataAsync();
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// the default loads nothing and completes at once; subclasses override it to fetch their data
    /// </summary>
    protected virtual Task LoadDataAsync()
    {
        return Task.CompletedTask;
    }

    public ReactiveCommand<Unit, Unit> OkCommand { get; }
    public ReactiveCommand<Unit, Unit> CancelCommand { get; }

    public event EventHandler<DialogResult>? CloseRequested;

    public void Close(DialogResult result)
    {
        CloseRequested?.Invoke(this, result);
    }

    public virtual void Dispose()
    {
    }
}
