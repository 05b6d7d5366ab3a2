/*
 * Handler signature for the end of a report, taking a sender and plain EventArgs.
 */
namespace dalnetix.Client.Win.Base.Controls.Report;

public delegate void RSReportFinishEventHandler(object sender, EventArgs e);
