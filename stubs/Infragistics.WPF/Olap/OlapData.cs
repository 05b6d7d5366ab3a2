// Stand-in for Infragistics for WPF (Infragistics.Olap.Data): the OLAP metadata objects (database,
// cube, measure group) and the cells and members of a result.
namespace Infragistics.Olap.Data;

public interface ICube
{
    string Name { get; }
    string Caption { get; }
}

public interface ICell
{
    object? Value { get; }
}

public interface IMember
{
    string Caption { get; }
    bool IsTotal { get; }
}

public class Database
{
    public Database(string name, string caption, string description, string uniqueName)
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

public class MeasureGroup
{
    public MeasureGroup(string name, string caption, string description)
    {
        Name = name;
        Caption = caption;
        Description = description;
    }

    public string Name { get; }
    public string Caption { get; }
    public string Description { get; }
}
