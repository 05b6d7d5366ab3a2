/*
 * Is the base for one synchronization step: a subclass supplies TaskType, Name and Exec, and Run
 * wraps Exec, setting Status to Running and then turning the result into Completed or Failed.
 * Failures reach Run in two ways. An exception thrown out of Exec is logged and marks the task
 * Failed, while an exception a subclass stores in ProxyException is turned into a localized
 * ErrorMessage. Status, Progress, StatusMessage and ErrorMessage each raise notifications for
 * themselves and for FormatedMessage, which combines them into one display line.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Seltevan.Common.Utils;
using TelsaVio.Shared;
using ReactiveUI;
using Serilog;

namespace dalnetix.Client.Presentation.Synchronization.Tasks;

public abstract class BaseTask : ReactiveObject
{
    public abstract TaskType TaskType { get; }

    public abstract string Name { get; }

    /// <summary>
    /// Overrides should perform required algorithm
    /// </summary>
    /// <returns></returns>
    protected abstract Task Exec();

    public bool CloseImmediately { get; set; }

    public string StatusMessage
    {
        get => _statusMessage;
        set
        {
            if (_statusMessage == value)
            {
                return;
            }

            _statusMessage = value;
            // FormatedMessage is built from this value, so it is notified too; without that, bound
            // text would keep showing the old message.
            this.RaisePropertyChanged(nameof(FormatedMessage));
            this.RaisePropertyChanged(nameof(this.StatusMessage));
        }
    }

    public TaskStatus Status
    {
        get => _status;
        set
        {
            if (_status == value)
            {
                return;
            }

            _status = value;
            this.RaisePropertyChanged(nameof(Status));
            this.RaisePropertyChanged(nameof(FormatedMessage));
        }
    }

    public byte Progress
    {
        get => _progress;
        set
        {
            if (_progress == value)
            {
                return;
            }

            _progress = value;
            this.RaisePropertyChanged(nameof(Progress));
            this.RaisePropertyChanged(nameof(FormatedMessage));
        }
    }
    
    /// <summary>
    /// Returns one string with status message and progrss percentage
    /// </summary>
    public string FormatedMessage
    {
        get
        {
            // A failed task shows ErrorMessage, or StatusMessage when no error text was set.
            if (Status == TaskStatus.Failed)
            {
                return $"{Name}: {(ErrorMessage ?? StatusMessage)}";
            }

            // Any state other than Running or Failed shows only the name.
            if (Status != TaskStatus.Running)
            {
                return Name;
            }
            
            if (string.IsNullOrEmpty(StatusMessage))
            {
                // Progress/100d with the P0 format gives a whole percent in the current culture,
                // so Progress 45 shows as about 45%.
                return $"{Name} ({Progress / 100d:P0})";
            }

            return $"{Name} ({Progress / 100d:P0}): {StatusMessage}";
        }
    }

    private static readonly ILogger Log = Serilog.Log.ForContext<BaseTask>();

    public async Task Run()
    {
        try
        {
            Log.Information("Executing task: '{0}'", Name);
            // Running is set before Exec so that OverallProgress counts this task's Progress while
            // it works.
            Status = TaskStatus.Running;
            await Exec().ConfigureAwait(false);

            // Exec can return normally and still have stored a failure in ProxyException, so that
            // is checked only after Exec returns.
            if (ProxyException != null)
            {
                if (ProxyException is WebException wex)
                {
                    // The kind of web failure picks the text: each known kind maps to its own text
                    // key.
                    WebServiceException.ExceptionType type = WebServiceException.GetType(wex);

                    Log.Warning("Synchronization failed due to: " + type, ProxyException);
                    
                    switch (type)
                    {
                        case WebServiceException.ExceptionType.UserNotAuthorized:
                            this.ErrorMessage = SharedStringsHelper.Text("msgWsExceptionUserNotAuthorized", "User not authorized");
                            break;

                        case WebServiceException.ExceptionType.SynchronizationNotAllowed:
                            this.ErrorMessage = SharedStringsHelper.Text("msgWsExceptionSynchronizationNotAllowed", "Synchronization is not allowed");
                            break;

                        case WebServiceException.ExceptionType.TooMuchLoginAttempts:
                            this.ErrorMessage = SharedStringsHelper.Text("msgWsExceptionTooMuchLoginAttempts", "Too much login attempts");
                            break;

                        case WebServiceException.ExceptionType.PasswordExpired:
                            this.ErrorMessage = SharedStringsHelper.Text("msgWsExceptionPasswordExpired", "Your password has expired");
                            break;

                        case WebServiceException.ExceptionType.LoginNameNotFoundOrDuplicate:
                            this.ErrorMessage = SharedStringsHelper.Text("msgWsExceptionLoginNameNotFoundOrDuplicate", "Login name not found");
                            break;

                        case WebServiceException.ExceptionType.PasswordExistsInHistory:
                            this.ErrorMessage = SharedStringsHelper.Text("msgWsExceptionPasswordExistsInHistory", "The password has already been used");
                            break;

                        case WebServiceException.ExceptionType.PasswordNotComplexEnough:
                            this.ErrorMessage = SharedStringsHelper.Text("msgWsExceptionPasswordNotComplexEnough", "The password does not meet complexity requirements");
                            break;

                        case WebServiceException.ExceptionType.AccountLockedOut:
                            this.ErrorMessage = SharedStringsHelper.Text("captionAccountLockedOut", "Account locked out");
                            break;

                        default:
                            // The text is formatted with Name, so a {0} in it receives the task's
                            // name.
                            this.ErrorMessage = string.Format(SharedStringsHelper.Text("msgServerOperationFailed", "Server process failed"), Name);
                            break;
                    }
                }
                else
                {
                    // log me
                    await LogFailure(ProxyException).ConfigureAwait(false);

                    // Other exceptions are logged first, and the text is formatted with an empty
                    // string, so any {0} in it is left blank.
                    this.ErrorMessage = string.Format(SharedStringsHelper.Text("taskFailed", "Task {0} failed"), string.Empty);
                }

                this.Status = TaskStatus.Failed;
            }
            else if (this.Status == TaskStatus.Running)
            {
                // Completed is set only if Exec left Status at Running, so a status a subclass set
                // itself, such as Cancelled, is kept.
                this.Status = TaskStatus.Completed;
            }

            // This is cleared so the next Run of the same task object does not report an old
            // failure.
            ProxyException = null;
        }
        catch (Exception ex)
        {
            // An exception does not propagate: Run ends normally with the task Failed and
            // ErrorMessage unchanged, so FormatedMessage falls back to StatusMessage.
            await LogFailure(ex).ConfigureAwait(false);
            this.Status = TaskStatus.Failed;
        }
    }

    private async Task LogFailure(Exception ex)
    {
        // The connectivity check sets the log level: when offline, only the message is logged as a
        // warning; otherwise the full exception is logged as an error.
        if (await Welvolor.Dalnetix.Common.Connectivity.IsClientOfflineAsync(ex).ConfigureAwait(false))
        {
            Log.Warning("Task '{0}' failed, this computer is offline: {Error}", Name, ex.Message);
        }
        else
        {
            Log.Error(ex, "Task '{0}' failed", Name);
        }
    }

    // Used to catch exception between iOverallProgress Tasks.BaseTask task interface and specific service implememtnation
    // It will be read and throwned somewhere inside task body, like Exec(), but should be stored here first
    protected Exception ProxyException { get; set; }

    private string _statusMessage;
    private TaskStatus _status;
    private byte _progress;

    public string ErrorMessage
    {
        get => _errorMessage;
        set
        {
            if (_errorMessage == value)
            {
                return;
            }

            _errorMessage = value;
            // FormatedMessage is raised as well because a failed task's display text comes from
            // this value.
            this.RaisePropertyChanged(nameof(ErrorMessage));
            this.RaisePropertyChanged(nameof(FormatedMessage));
        }
    }

    private string _errorMessage;
}
