// Stand-in for the ReportViewer control for Windows Forms (Microsoft.Reporting.WinForms), which is
// not served: a plain viewer that keeps the local report it is given (path, parameters, data
// sources) and, on RefreshReport, shows the report path and the rows of its first data source in a
// grid instead of rendering the RDL layout.
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms;

public class ReportViewer : UserControl
{
    private readonly Label _title = new() { Dock = DockStyle.Top, AutoSize = true };
    private readonly DataGridView _grid = new() { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

    public ReportViewer()
    {
        Controls.Add(_grid);
        Controls.Add(_title);
    }

    public event EventHandler<BackEventArgs>? Back;
    public event EventHandler<DrillthroughEventArgs>? Drillthrough;
    public event CancelEventHandler? ReportRefresh;
    public event EventHandler<ReportErrorEventArgs>? ReportError;

    public LocalReport LocalReport { get; private set; } = new();
    public ProcessingMode ProcessingMode { get; set; }
    public bool PromptAreaCollapsed { get; set; }
    public bool ShowPrintButton { get; set; } = true;
    public bool ShowExportButton { get; set; } = true;
    public bool ShowToolBar { get; set; } = true;
    public ZoomMode ZoomMode { get; set; } = ZoomMode.Percent;
    public int ZoomPercent { get; set; } = 100;

    /// <summary>Drops the report definition, parameters and data sources.</summary>
    public void Reset()
    {
        LocalReport = new LocalReport();
        _title.Text = string.Empty;
        _grid.DataSource = null;
    }

    /// <summary>Raises ReportRefresh and, unless cancelled, shows the report again.</summary>
    public void RefreshReport()
    {
        var args = new CancelEventArgs();
        ReportRefresh?.Invoke(this, args);
        if (args.Cancel)
        {
            return;
        }

        try
        {
            _title.Text = LocalReport.ReportPath ?? string.Empty;
            _grid.DataSource = LocalReport.DataSources.Count > 0 ? LocalReport.DataSources[0].Value : null;
        }
        catch (Exception e)
        {
            var error = new ReportErrorEventArgs(e);
            ReportError?.Invoke(this, error);
            if (!error.Handled)
            {
                throw;
            }
        }
    }

    protected virtual void OnBack(BackEventArgs e) => Back?.Invoke(this, e);

    protected virtual void OnDrillthrough(DrillthroughEventArgs e) => Drillthrough?.Invoke(this, e);
}
