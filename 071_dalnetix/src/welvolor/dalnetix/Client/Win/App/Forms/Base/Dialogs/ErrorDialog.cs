/*
 * Shows an unexpected exception to the user in a styled error dialog, with the formatted exception
 * as its details. If the user picks the send-report button, the exception is passed to
 * ErrorReport.SendNotification. Any failure in sending is only logged as a warning, so reporting
 * one error cannot raise a second one to the user.
 */
using System;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using TelsaVio.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;
using Serilog;

namespace welvolor.dalnetix.Client.Win.App.Forms.Base.Dialogs
{
    /// <summary>
    /// Werft eine nicht erwartete Ausnahme dem Benutzer entgegen.
    /// </summary>
    public static class ErrorDialog
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(ErrorDialog));


        public static void Show(Exception exception)
        {
            var result = StyledDialog.ShowWithDetails(
                null,
                Strings.dlgErrorTitle,
                Strings.lblErrEncountered + Environment.NewLine + Strings.dlgErrorHint,
                StyledDialogImage.Error,
                BaseException.Format(exception),
                new StyledDialogButton(Strings.dlgSendReport, DialogResult.Yes, false, false, false),
                new StyledDialogButton(Strings.cmdClose, DialogResult.OK, true, true, false));

            // Any result other than Yes, including closing the dialog by other means, skips the
            // report.
            if (result != DialogResult.Yes)
                return;
            try
            {
                ErrorReport.SendNotification(exception, Strings.msgEnterDescr);
            }
            catch (Exception e)
            {
                Log.Warning(e, "Could not open the mail with the error report");
            }
        }
    }
}
