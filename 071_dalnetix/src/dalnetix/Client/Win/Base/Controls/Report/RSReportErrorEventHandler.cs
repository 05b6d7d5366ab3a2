namespace dalnetix.Client.Win.Base.Controls.Report;

public delegate void RSReportErrorEventHandler(object sender, RSReportErrorEventHandler e);
