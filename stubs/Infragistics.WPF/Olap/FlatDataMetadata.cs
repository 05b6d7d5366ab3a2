// Stand-in for Infragistics for WPF (Infragistics.Olap.FlatData): the cube metadata (dimensions,
// measures) and hierarchy descriptors that describe a flat data source.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Infragistics.Olap.FlatData;

public enum DimensionType
{
    Dimension,
    Measure,
}

public class CubeMetadata
{
    /// <summary>Full name of the item type the cube is built over.</summary>
    public string? DataTypeFullName { get; set; }
    public List<DimensionMetadata> DimensionSettings { get; } = new();
}

public class DimensionMetadata
{
    public string? SourcePropertyName { get; set; }
    public string? DisplayName { get; set; }
    public DimensionType DimensionType { get; set; }
    public string? DisplayFormat { get; set; }
    public List<HierarchyDescriptor> HierarchyDescriptors { get; } = new();
}

/// <summary>A hierarchy of a dimension: its levels, from the top ("all") level down.</summary>
public class HierarchyDescriptor
{
    private string? _hierarchyName;

    public HierarchyDescriptor()
    {
    }

    public HierarchyDescriptor(string hierarchyName)
    {
        _hierarchyName = hierarchyName;
        HierarchyDisplayName = hierarchyName;
    }

    /// <summary>The name given, else the source property's name.</summary>
    public string? HierarchyName
    {
        get => _hierarchyName ?? SourcePropertyName;
        set => _hierarchyName = value;
    }

    public string? HierarchyDisplayName { get; set; }
    public string? SourcePropertyName { get; set; }
    public Type? AppliesToPropertiesOfType { get; set; }
    public List<HierarchyLevelDescriptor> LevelDescriptors { get; } = new();

    /// <summary>Adds a level with a single member, e.g. the "all" level.</summary>
    public void AddLevel(string levelName, string memberName) =>
        LevelDescriptors.Add(new HierarchyLevelDescriptor { LevelName = levelName, LevelExpression = (Expression<Func<object, object>>)(_ => memberName) });

    /// <summary>Adds a level whose members are the values the expression gives for each item.</summary>
    public void AddLevel<T>(Expression<Func<T, object>> levelExpression, string levelName) =>
        LevelDescriptors.Add(new HierarchyLevelDescriptor { LevelName = levelName, LevelExpression = levelExpression });
}

public class HierarchyLevelDescriptor
{
    public string? LevelName { get; set; }

    /// <summary>Path of the item property whose values are the level's members.</summary>
    public string? LevelExpressionPath { get; set; }

    public LambdaExpression? LevelExpression { get; set; }
    public LambdaExpression? OrderByKeyExpression { get; set; }
    public string? DisplayFormat { get; set; }
}
