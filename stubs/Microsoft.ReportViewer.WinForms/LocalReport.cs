// Stand-in for the ReportViewer control for Windows Forms: the report processed on the client,
// holding its definition path, parameter values and data sources.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.Reporting.WinForms;

public abstract class Report
{
    private readonly Dictionary<string, ReportParameter> _parameters = new();

    public void SetParameters(IEnumerable<ReportParameter> parameters)
    {
        if (parameters == null)
        {
            return;
        }

        foreach (var parameter in parameters)
        {
            _parameters[parameter.Name] = parameter;
        }
    }

    /// <summary>
    /// Lists only the parameters passed to SetParameters, each holding its values as strings; a
    /// later call with the same name replaces the earlier entry. The ReportViewer's report lists
    /// every parameter its definition declares, whether or not it was set.
    /// </summary>
    public ReportParameterInfoCollection GetParameters() =>
        new(_parameters.Values.Select(p => new ReportParameterInfo(p.Name, p.Values.Cast<string>().ToList())).ToList());
}

public class LocalReport : Report
{
    public string? ReportPath { get; set; }
    public bool EnableExternalImages { get; set; }
    public ReportDataSourceCollection DataSources { get; } = new();
}

public class ReportDataSourceCollection : Collection<ReportDataSource>
{
}

public class ReportParameterInfoCollection : ReadOnlyCollection<ReportParameterInfo>
{
    public ReportParameterInfoCollection(IList<ReportParameterInfo> list) : base(list)
    {
    }
}
