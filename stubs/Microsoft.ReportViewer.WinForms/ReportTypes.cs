// Stand-in for the ReportViewer control for Windows Forms: parameters, data sources, modes and
// event arguments of the viewer.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Microsoft.Reporting.WinForms;

public enum ProcessingMode
{
    Local,
    Remote,
}

public enum ZoomMode
{
    Percent,
    FullPage,
    PageWidth,
}

public class ReportParameter
{
    public ReportParameter(string name, string[] values)
    {
        Name = name;
        Values.AddRange(values);
    }

    public string Name { get; set; }
    public StringCollection Values { get; } = new();
}

/// <summary>
/// Only the name and values are kept here; the library's ReportParameterInfo also carries the
/// parameter's prompt, data type and other settings.
/// </summary>
public class ReportParameterInfo
{
    internal ReportParameterInfo(string name, IList<string> values)
    {
        Name = name;
        Values = values;
    }

    public string Name { get; }
    public IList<string> Values { get; }
}

public class ReportDataSource
{
    public ReportDataSource(string name, object value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; set; }
    public object Value { get; set; }
}

public class ReportErrorEventArgs : EventArgs
{
    public ReportErrorEventArgs(Exception exception) => Exception = exception;

    public Exception Exception { get; }
    public bool Handled { get; set; }
}

public class DrillthroughEventArgs : EventArgs
{
    public DrillthroughEventArgs(string reportPath, Report report)
    {
        ReportPath = reportPath;
        Report = report;
    }

    public string ReportPath { get; }
    public Report Report { get; }
    public bool Cancel { get; set; }
}

public class BackEventArgs : EventArgs
{
}
