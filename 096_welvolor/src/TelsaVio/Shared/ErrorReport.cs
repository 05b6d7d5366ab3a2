/*
 * Builds a crash report for an exception and passes it to the shell as a mailto URI, so the
 * default mail program opens a prefilled message; it can also open the local log file in Notepad.
 * The body uses percent-encoded line breaks (%0D%0A) because it travels inside the URI query.
 */
#region Includes

using System;
using System.Diagnostics;
using System.Text;

#endregion

namespace TelsaVio.Shared;

#nullable disable

public static class ErrorReport
{
    /// <summary>
    /// Sends the exception information by mail to the hotline
    /// </summary>
    public static void SendNotification( Exception exception, string enterDescriptionText)
    {
        StringBuilder tmpErrorMessage = new StringBuilder();

        // The user's description comes first, followed by four blank lines that separate it from
        // the technical block.
        tmpErrorMessage.Append(enterDescriptionText + "%0D%0A%0D%0A%0D%0A%0D%0A");

        tmpErrorMessage.Append("-----------%0D%0A")
            .Append("Date: ")
            .Append( System.DateTime.Now.ToLongDateString() ).Append(" ")
            .Append( System.DateTime.Now.ToLongTimeString() ).Append("%0D%0A")
            .Append("Version: ")
            .Append( TelsaVio.Shared.BaseException.GetWinClientVersion()).Append("%0D%0A")
            .Append("-----------%0D%0A")
            .Append("| ").Append( exception.Message ).Append(" |%0D%0A%0D%0A");
        if (exception.StackTrace != null)
        {
            // Stack trace newlines become the same encoded break, so each frame stays on its own
            // line in the mail body.
            tmpErrorMessage.Append(exception.StackTrace.Replace("\n", "%0D%0A"));
        }
        tmpErrorMessage.Append( TelsaVio.Shared.BaseException.BuildEmailMessage(exception));
        Process lProcess = new Process();
        lProcess.EnableRaisingEvents = false;
        lProcess.StartInfo.FileName = "mailto:" + Problem.HotlineEmail + "?Subject=Dalnetix - Exception Notification&Body=" + tmpErrorMessage;
        lProcess.StartInfo.UseShellExecute = true;

        // The whole URI is cut to 2000 characters, not just the body, so a long report loses its
        // tail.
        if (lProcess.StartInfo.FileName.Length > 2000)
        {
            lProcess.StartInfo.FileName = lProcess.StartInfo.FileName.Substring(0, 2000);
        }
        lProcess.Start();

    }

    public static void OpenLog()
    {
        Process lProcess = new Process();
        lProcess.EnableRaisingEvents = false;
        lProcess.StartInfo.FileName = "notepad.exe";
        lProcess.StartInfo.Arguments = "logs/logs.clef";
        lProcess.Start();
    }
}
