/*
 * Runs an EnvironmentOperation as soon as the page is built and serves as its
 * IEnvironmentInteraction. RunAsync marks the shell working for the run, then publishes Succeeded,
 * ResultText and IsRunning, and calls the success callback only when the operation succeeded.
 * Progress and step changes of the operation are forwarded as this page's own property changes.
 * Each prompt request from the operation goes through ShowPromptAsync, which posts the prompt
 * state onto the captured context. The returned task is completed by CompletePrompt when the user
 * presses OK or Cancel. Only one prompt is open at a time: opening a new one answers the previous
 * one with null.
 */
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Threading.Channels;
using System.Windows.Forms;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Client.Win.Environments;
using Dalnetix.Client.Win.Environments.Resources;
using ReactiveUI;
using Serilog;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages;

/// <summary>
/// Runs an environment operation and shows its step-by-step progress. The
/// operation does not know about the UI; its prompts and messages come back
/// through the page, where the prompt overlay lets the user answer them.
/// </summary>
public class ProgressPageViewModel : LoginPageViewModel, IEnvironmentInteraction
{
    private static readonly ILogger Log = Serilog.Log.ForContext<ProgressPageViewModel>();

    /// <summary>
    /// The context the page was created on; prompts are posted to it.
    /// </summary>
    private readonly SynchronizationContext _uiContext;

    private readonly Action? _onSucceeded;
    private TaskCompletionSource<string?>? _prompt;
    private bool _succeeded;
    private string _resultText = null!;
    private PromptKind _promptKind = PromptKind.None;
    private string? _promptText;
    private bool _promptIsError;
    private bool _isRunning = true;

    public ProgressPageViewModel(LoginViewModel shell, EnvironmentOperation operation,
        Action? onSucceeded = null) : base(shell, "progress")
    {
        Operation = operation;
        _onSucceeded = onSucceeded;
        // Without a current context, the plain SynchronizationContext posts prompts to the thread
        // pool.
        _uiContext = SynchronizationContext.Current ?? new SynchronizationContext();

        operation.PropertyChanged += Operation_PropertyChanged;

        // A confirm prompt answers "yes". Password and message prompts answer the typed password
        // or "", so OK always yields non-null and Cancel yields null.
        PromptOkCommand = ReactiveCommand.Create(() => CompletePrompt(
            PromptKind == PromptKind.Confirm ? "yes" : PromptPassword ?? ""));
        PromptCancelCommand = ReactiveCommand.Create(() => CompletePrompt(null));
        // Succeeded's setter raises CanOpenResult, which re-enables this command after a
        // successful run.
        OpenCommand = ReactiveCommand.Create(OpenResult, this.WhenAnyValue(x => x.CanOpenResult));
        BackToListCommand = ReactiveCommand.Create(Shell.ShowEnvironments);

        // Not awaited. RunAsync catches the operation's exceptions itself.
        _ = RunAsync();
    }

    public EnvironmentOperation Operation { get; }
    public string Title => Operation.Title;
    public int Progress => Operation.Progress;

    /// <summary>
    /// The detail of the current step, or its name.
    /// </summary>
    public string? CurrentStepName => Operation.CurrentStep?.Detail ?? Operation.CurrentStep?.Name;

    public bool IsRunning
    {
        get => _isRunning;
        private set
        {
            _isRunning = value;
            // IsFinished is derived from IsRunning, so both are announced together.
            RaisePropertyChanged(nameof(IsRunning), nameof(IsFinished));
        }
    }

    public bool IsFinished => !IsRunning;

    public bool Succeeded
    {
        get => _succeeded;
        private set
        {
            _succeeded = value;
            RaisePropertyChanged(nameof(Succeeded), nameof(CanOpenResult));
        }
    }

    public bool CanOpenResult => Succeeded && Operation.Result is not null;

    public string ResultText
    {
        get => _resultText;
        private set
        {
            _resultText = value;
            RaisePropertyChanged();
        }
    }

    public ReactiveCommand<Unit, Unit> OpenCommand { get; }
    public ReactiveCommand<Unit, Unit> BackToListCommand { get; }

    private async Task RunAsync()
    {
        // Set for the whole run and cleared in finally, even when the operation throws.
        Shell.IsWorking = true;
        bool ok;
        try
        {
            ok = await Operation.RunAsync(Shell.Server, Shell.EnvironmentSettings, this);
        }
        catch (Exception e)
        {
            Log.Error(e, "{Operation} failed", Operation.Title);
            ok = false;
        }
        finally
        {
            Shell.IsWorking = false;
        }

        Succeeded = ok;
        // On failure the operation's own Error is preferred over the generic text, also after an
        // exception.
        ResultText = ok
            ? EnvironmentTexts.OperationCompleted
            : Operation.Error ?? EnvironmentTexts.OperationFailed;
        IsRunning = false;

        // Called last, after the finished state is visible. For example, the prerequisites page's
        // callback resets the server and navigates away.
        if (ok)
            _onSucceeded?.Invoke();
    }

    private void Operation_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(Operation.Progress))
            RaisePropertyChanged(nameof(Progress));
        else if (e.PropertyName == nameof(Operation.CurrentStep))
            RaisePropertyChanged(nameof(CurrentStepName));
    }

    private void OpenResult()
    {
        // Only a non-null result has a DbName to pass to ShowEnvironments.
        if (Operation.Result is { } environment)
            Shell.ShowEnvironments(environment.DbName);
    }

    #region Prompts - IEnvironmentInteraction

    public PromptKind PromptKind
    {
        get => _promptKind;
        private set
        {
            _promptKind = value;
            RaisePropertyChanged(nameof(PromptKind), nameof(HasPrompt),
                nameof(IsPasswordPrompt), nameof(HasPromptCancel));
        }
    }

    public bool HasPrompt => PromptKind != PromptKind.None;
    public bool IsPasswordPrompt => PromptKind == PromptKind.Password;
    public bool HasPromptCancel => PromptKind is PromptKind.Password or PromptKind.Confirm;

    /// <summary>
    /// The prompt question or the error message, shown above the input.
    /// </summary>
    public string? PromptText
    {
        get => _promptText;
        private set
        {
            _promptText = value;
            RaisePropertyChanged();
        }
    }

    public bool PromptIsError
    {
        get => _promptIsError;
        private set
        {
            _promptIsError = value;
            RaisePropertyChanged();
        }
    }

    public string PromptOkText => PromptKind == PromptKind.Confirm ? EnvironmentTexts.Yes : EnvironmentTexts.Ok;
    public string PromptCancelText => PromptKind == PromptKind.Confirm ? EnvironmentTexts.No : EnvironmentTexts.Cancel;

    /// <summary>
    /// Bound to the password box. Cleared every time a new prompt opens.
    /// </summary>
    public string? PromptPassword { get; set; }

    public ReactiveCommand<Unit, Unit> PromptOkCommand { get; }
    public ReactiveCommand<Unit, Unit> PromptCancelCommand { get; }

    /// <summary>
    /// Raised when a new prompt opens, so the view can focus it.
    /// </summary>
    public event EventHandler? PromptOpened;

    private Task<string?> ShowPromptAsync(PromptKind kind, string text, bool isError = false)
    {
        // RunContinuationsAsynchronously keeps the operation's continuation from running inline
        // inside CompletePrompt on the UI thread.
        var tcs = new TaskCompletionSource<string?>(TaskCreationOptions.RunContinuationsAsynchronously);
        _uiContext.Post(_ =>
        {
            // A prompt still open is answered with null, so its awaiter sees cancel or false.
            _prompt?.TrySetResult(null);
            _prompt = tcs;
            PromptPassword = null;
            PromptIsError = isError;
            PromptText = text;
            // PromptKind is set last, so HasPrompt and the other derived flags change only after
            // the text and error flag are in place.
            PromptKind = kind;
            RaisePropertyChanged(nameof(PromptOkText), nameof(PromptCancelText));
            PromptOpened?.Invoke(this, EventArgs.Empty);
        }, null);
        // Returned at once. The prompt appears when the posted callback runs.
        return tcs.Task;
    }

    private void CompletePrompt(string? value)
    {
        // _prompt is cleared before completing, so a repeated press only resets the prompt state.
        var tcs = _prompt;
        _prompt = null;
        PromptKind = PromptKind.None;
        PromptPassword = null;
        tcs?.TrySetResult(value);
    }

    Task<string?> IEnvironmentInteraction.AskPasswordAsync(string message)
        => ShowPromptAsync(PromptKind.Password, message);

    /// <summary>
    /// True for any non-null answer, that is OK. Cancel or a superseded prompt gives false.
    /// </summary>
    async Task<bool> IEnvironmentInteraction.ConfirmAsync(string message)
        => await ShowPromptAsync(PromptKind.Confirm, message).ConfigureAwait(false) is not null;

    /// <summary>
    /// The task completes when the message is dismissed. The answer is discarded.
    /// </summary>
    Task IEnvironmentInteraction.ShowMessageAsync(string message, bool isError)
        => ShowPromptAsync(PromptKind.Message, message, isError);

    #endregion
}
