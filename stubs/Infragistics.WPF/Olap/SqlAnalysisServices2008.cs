// Stand-in for Infragistics for WPF (Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008): the
// metadata objects of a SQL Server Analysis Services 2008 cube. The cube keeps its names; the
// hierarchy and measure types only name the parts an XMLA data source is composed of.
using Infragistics.Olap.Data;

namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008;

public class Cube : ICube
{
    public Cube(string name, string caption, string description, string uniqueName)
    {
        Name = name;
        Caption = caption;
        Description = description;
        UniqueName = uniqueName;
    }

    public string Name { get; }
    public string Caption { get; }
    public string Description { get; }
    public string UniqueName { get; }
}

public class Hierarchy
{
}

public class Measure
{
}
