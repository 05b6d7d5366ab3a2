/*
 * Base for pages shown in the login window: each page holds the shell as its ReactiveUI host
 * screen and builds its commands through the IdleCommand helpers. Those commands can run only
 * while the shell is not working and the page's own optional condition holds. The constructor
 * subscribes to the shell's WorkingChanged so every change of the working flag re-evaluates them.
 * Subclasses call RaiseCanExecuteChanged when their own condition changes.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using dalnetix.Client.Presentation.Shared;
using ReactiveUI;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages;

/// <summary>
/// A page shown inside the login window.
/// </summary>
public abstract class LoginPageViewModel : BaseViewModel, IRoutableViewModel
{
    /// <summary>
    /// Shared trigger for every Idle observable of this page; each OnNext makes all of them
    /// recompute.
    /// </summary>
    private readonly Subject<Unit> _canExecuteChanged = new();

    protected LoginPageViewModel(LoginViewModel shell, string urlPathSegment)
    {
        Shell = shell;
        UrlPathSegment = urlPathSegment;
        shell.WorkingChanged += (_, _) => RaiseCanExecuteChanged();
    }

    public LoginViewModel Shell { get; }
    public IScreen HostScreen => Shell;
    public string UrlPathSegment { get; }

    // Re-evaluated whenever the shell's working state changes or
    // RaiseCanExecuteChanged is called.
    private IObservable<bool> Idle(Func<bool> canExecute)
    {
        // StartWith gives each command a state before any trigger fires. A null canExecute counts
        // as true. DistinctUntilChanged emits only when the result flips, so two triggers that
        // both yield true send one value.
        return _canExecuteChanged
            .StartWith(Unit.Default)
            .Select(_ => !Shell.IsWorking && (canExecute?.Invoke() ?? true))
            .DistinctUntilChanged();
    }

    protected ReactiveCommand<Unit, Unit> IdleCommand(Action execute,
        Func<bool>? canExecute = null)
    {
        return ReactiveCommand.Create(execute, Idle(canExecute));
    }

    protected ReactiveCommand<T, Unit> IdleCommand<T>(Action<T> execute,
        Func<bool>? canExecute = null)
    {
        return ReactiveCommand.Create(execute, Idle(canExecute));
    }

    protected ReactiveCommand<Unit, Unit> IdleAsyncCommand(Func<Task> execute,
        Func<bool>? canExecute = null)
    {
        return ReactiveCommand.CreateFromTask(execute, Idle(canExecute));
    }

    protected void RaiseCanExecuteChanged()
    {
        _canExecuteChanged.OnNext(Unit.Default);
    }
}
