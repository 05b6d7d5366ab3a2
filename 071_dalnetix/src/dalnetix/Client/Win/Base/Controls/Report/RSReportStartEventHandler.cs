/*
 * Handler signature for the start of a report, taking a sender and plain EventArgs.
 */
namespace dalnetix.Client.Win.Base.Controls.Report;

public delegate void RSReportStartEventHandler(object sender, EventArgs e);
