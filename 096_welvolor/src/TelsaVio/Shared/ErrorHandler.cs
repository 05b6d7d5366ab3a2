using System;
using System.Reactive.Concurrency;
using System.Threading;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Shared;
using Microsoft.Data.SqlClient;
using Serilog;

namespace TelsaVio.Shared;

#nullable disable

/// <summary>
/// Static entry points for reporting failures. The dialog delegates and the UI context are
/// process-wide, so setting them once affects every caller.
/// </summary>
public static class ErrorHandler
{
    public static bool ShowErrorMessage { get; set; } = true;

    /// <summary>
    /// Optional delegate for showing error dialogs without depending on Windows Forms.
    /// When set, takes precedence over ErrorFRM.
    /// </summary>
    public static Action<Exception> ShowErrorDialog { get; set; }

    /// <summary>
    /// Optional delegate for sql server down dialog. Returns true to retry, false to exit.
    /// </summary>
    public static Func<bool> ShowSqlServerDownDialog { get; set; }

    /// <summary>
    /// Both fields are written together by SetUiContext. While the context is null, every call is
    /// handled on the calling thread.
    /// </summary>
    private static SynchronizationContext _uiContext;
    private static int _uiThreadId;

    /// <summary>
    /// Set the UI thread's SynchronizationContext so that dialogs can be
    /// marshalled back to the UI thread when exceptions occur on the logic thread.
    /// </summary>
    public static void SetUiContext(SynchronizationContext context)
    {
        _uiContext = context;
        _uiThreadId = Environment.CurrentManagedThreadId;
    }

    public static bool HandleOpenDbException(SqlException pSqlException)
    {
        // If called from a worker thread, marshal to the UI thread
        if (_uiContext != null && Environment.CurrentManagedThreadId != _uiThreadId)
        {
            bool result = false;
            // Send blocks the worker until the UI thread answers. On the UI thread the ids match,
            // so the recursive call does not marshal again.
            _uiContext.Send(_ =>
            {
                result = HandleOpenDbException(pSqlException);
            }, null);
            return result;
        }

        // Stays false when the exception carries no errors or no dialog delegate is set, so the
        // caller does not retry.
        bool shouldRetry = false;

        if (pSqlException.Errors.Count > 0 && ShowSqlServerDownDialog != null)
        {
            shouldRetry = ShowSqlServerDownDialog();
        }

        return shouldRetry;
    }

    public static void HandleException(string message, Exception exception)
    {
        // Logging always happens, even when ShowErrorMessage is false.
        BaseException.Log(exception, message);

        // Dispatch to UI thread via ReactiveUI scheduler
        if (ShowErrorMessage)
        {
            // The dialog is queued rather than shown inline, so this returns before the user
            // closes it.
            ReactiveUI.RxApp.MainThreadScheduler.Schedule(() =>
            {
                if (ShowErrorDialog != null)
                {
                    ShowErrorDialog(exception);
                }
                else
                {
                    using (ErrorFRM frm = new ErrorFRM(exception))
                    {
                        frm.ShowDialog();
                    }
                }
            });
        }
    }

    public static void HandleException(Exception pException)
    {
        HandleException("(n/a)", pException);
    }

    public static void HandleWSProblem(string caption, string description = null)
    {
        if (!ShowErrorMessage)
            return;

        if (!string.IsNullOrEmpty(description))
        {
            caption = caption + Environment.NewLine + description;
        }
        // Unlike HandleException, this shows the box on the calling thread.
        MessageBox.Show(caption);
    }
}
