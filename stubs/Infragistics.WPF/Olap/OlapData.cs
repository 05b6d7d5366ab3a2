// Stand-in for Infragistics for WPF (Infragistics.Olap.Data): the OLAP metadata objects (database,
// measure group, hierarchies, levels, measures), the cells and members of a result and the members
// of a hierarchy's filter.
using System.Collections.Generic;
using System.Collections.ObjectModel;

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
    string UniqueName { get; }
    bool IsCalculated { get; }
    int LevelDepth { get; }
}

/// <summary>A member defined by an MDX expression.</summary>
public interface ICalculatedMember : IMember
{
    string Expression { get; }
}

/// <summary>A cube element with a unique name (hierarchy, measure).</summary>
public interface IOlapElement
{
    string UniqueName { get; }
}

public interface IHierarchy : IOlapElement
{
    ReadOnlyCollection<ILevel> Levels { get; }

    /// <summary>The member that stands for all members; null when the hierarchy has none.</summary>
    IMember? AllMember { get; }
}

public interface ILevel
{
    string UniqueName { get; }
    IHierarchy ParentHierarchy { get; }
}

public interface IMeasure : IOlapElement
{
}

/// <summary>A member in the filter of a hierarchy and whether it is selected (null: some children are).</summary>
public interface IFilterMember
{
    string UniqueName { get; }
    IMember Member { get; }
    bool? IsSelected { get; }
    IEnumerable<IFilterMember> FilterMembers { get; }
    IFilterViewModel FilterViewModel { get; }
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
