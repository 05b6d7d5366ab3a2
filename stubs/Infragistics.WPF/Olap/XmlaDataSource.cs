// Stand-in for Infragistics for WPF (Infragistics.Olap.Xmla): an OLAP data source on an XMLA
// server (SQL Server Analysis Services). It keeps the server address, database, cube, measure
// group and credentials it is given and the filters set on it (it supports every value, top value
// and label condition); it sends no XMLA requests.
using System;
using System.Collections.Generic;
using System.Net;
using Infragistics.Olap.Data;

namespace Infragistics.Olap.Xmla;

public class XmlaDataSource : DataSourceBase, ISupportFilters
{
    public Uri? ServerUri { get; set; }
    public Database? Database { get; set; }
    public MeasureGroup? MeasureGroup { get; set; }
    public XmlaNetworkCredential? Credentials { get; set; }

    public IList<IFilterExpression>? FilterExpressions { get; } = new List<IFilterExpression>();
    public IEnumerable<TopValueCondition> SupportedTopValueConditions => Enum.GetValues<TopValueCondition>();
    public IEnumerable<ValueCondition> SupportedValueConditions => Enum.GetValues<ValueCondition>();
    public IEnumerable<LabelCondition> SupportedLabelConditions => Enum.GetValues<LabelCondition>();
}

public class XmlaNetworkCredential : NetworkCredential
{
    public XmlaNetworkCredential(string userName, string password) : base(userName, password)
    {
    }
}
