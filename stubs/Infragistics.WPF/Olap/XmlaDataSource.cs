// Stand-in for Infragistics for WPF (Infragistics.Olap.Xmla): an OLAP data source on an XMLA
// server (SQL Server Analysis Services). It keeps the server address, database, cube, measure
// group and credentials it is given; it sends no XMLA requests.
using System;
using System.Net;
using Infragistics.Olap.Data;

namespace Infragistics.Olap.Xmla;

public class XmlaDataSource : DataSourceBase
{
    public Uri? ServerUri { get; set; }
    public Database? Database { get; set; }
    public MeasureGroup? MeasureGroup { get; set; }
    public XmlaNetworkCredential? Credentials { get; set; }
}

public class XmlaNetworkCredential : NetworkCredential
{
    public XmlaNetworkCredential(string userName, string password) : base(userName, password)
    {
    }
}
