/*
 * Handler signature for report errors that carries the WinForms ReportViewer ReportErrorEventArgs.
 */
namespace dalnetix.Client.Win.Base.Controls.Report;

public delegate void RSReportErrorEventHandler(object sender, Microsoft.Reporting.WinForms.ReportErrorEventArgs e);
