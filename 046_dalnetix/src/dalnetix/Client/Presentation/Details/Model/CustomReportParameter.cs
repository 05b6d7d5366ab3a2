/*
 * Describes one custom report parameter: its caption, type, choices, defaults and database
 * binding. Only Values notifies bindings when it changes.
 */
using System.Collections.Generic;
using System.Data;
using ReactiveUI;

namespace dalnetix.Client.Presentation.Details.Model;

public class CustomReportParameter : ReactiveObject
{
    private List<object> _values;

    public string Caption { get; set; }
    public ReportParameterType Type { get; set; }
    public List<KeyValuePair<object, string>> PossibleValues { get; set; }
    public List<object> DefaultValues { get; set; }
    public string DbParameterName { get; set; }
    public SqlDbType DbType { get; set; }

    public List<object> Values
    {
        get => _values;
        // Change is raised only when a different list instance is assigned.
        set => this.RaiseAndSetIfChanged(ref _values, value);
    }
}
