using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Serilog;

namespace TelsaVio.Shared;

#nullable disable

/// <summary>
/// The client's own exception. Its assembly's version is the client's version, and it logs any
/// exception with the message that tells where it happened.
/// </summary>
public class BaseException : Exception
{
    private static readonly ILogger Logger = Serilog.Log.ForContext<BaseException>();

    public BaseException(string message) : base(message) { }

    public BaseException(string message, Exception innerException) : base(message, innerException) { }

    /// <summary>
    /// An error raised by <paramref name="sender"/> while <paramref name="userName"/> was logged
    /// in; both are named in the message after the given text.
    /// </summary>
    public BaseException(object sender, string message, Exception innerException, string userName)
        : base(ComposeMessage(sender, message, userName), innerException) { }

    private static string ComposeMessage(object sender, string message, string userName)
    {
        var text = new StringBuilder(message ?? "");
        if (sender != null)
        {
            text.Append(" [").Append(sender.GetType().FullName).Append(']');
        }
        if (!string.IsNullOrEmpty(userName))
        {
            text.Append(" [user: ").Append(userName).Append(']');
        }
        return text.ToString();
    }

    /// <summary>
    /// Logs this exception, with its inner exception, as an error.
    /// </summary>
    public void Log()
    {
        Log(this, Message);
    }

    public static void Log(Exception exception, string message)
    {
        Logger.Error(exception, "{Message}", message);
    }

    public static string GetWinClientVersion()
    {
        return typeof(BaseException).Assembly.GetName().Version?.ToString();
    }

    /// <summary>
    /// The part of an error mail that follows the exception's own message and stack trace: the
    /// values put in the exception's Data, then each inner exception with its stack trace. Line
    /// breaks are written "%0D%0A", as a mailto body needs them.
    /// </summary>
    public static string BuildEmailMessage(Exception exception)
    {
        StringBuilder message = new StringBuilder();
        if (exception == null)
        {
            return string.Empty;
        }

        foreach (DictionaryEntry entry in exception.Data)
        {
            string value = entry.Value is IEnumerable values && entry.Value is not string
                ? string.Join(", ", Enumerate(values))
                : Convert.ToString(entry.Value);
            message.Append("%0D%0A").Append(entry.Key).Append(": ").Append(value);
        }

        for (Exception inner = exception.InnerException; inner != null; inner = inner.InnerException)
        {
            message.Append("%0D%0A-----------%0D%0A")
                .Append(inner.GetType().FullName).Append("%0D%0A")
                .Append("| ").Append(inner.Message).Append(" |%0D%0A%0D%0A");
            if (inner.StackTrace != null)
            {
                message.Append(inner.StackTrace.Replace("\n", "%0D%0A"));
            }
        }
        return message.ToString();
    }

    /// <summary>
    /// Plain-text details of an exception for an error dialog: type, message and stack trace of the
    /// exception and of each inner exception, then the values put in its Data.
    /// </summary>
    public static string Format(Exception exception)
    {
        if (exception == null)
        {
            return string.Empty;
        }

        StringBuilder text = new StringBuilder();
        for (Exception current = exception; current != null; current = current.InnerException)
        {
            if (current != exception)
            {
                text.AppendLine().AppendLine("-----------");
            }
            text.Append(current.GetType().FullName).Append(": ").AppendLine(current.Message);
            if (current.StackTrace != null)
            {
                text.AppendLine(current.StackTrace);
            }
        }

        foreach (DictionaryEntry entry in exception.Data)
        {
            string value = entry.Value is IEnumerable values && entry.Value is not string
                ? string.Join(", ", Enumerate(values))
                : Convert.ToString(entry.Value);
            text.AppendLine().Append(entry.Key).Append(": ").Append(value);
        }
        return text.ToString();
    }

    private static IEnumerable<string> Enumerate(IEnumerable values)
    {
        foreach (object value in values)
        {
            yield return Convert.ToString(value);
        }
    }
}
