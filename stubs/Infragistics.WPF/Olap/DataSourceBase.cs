// Stand-in for Infragistics for WPF (Infragistics.Olap): the OLAP data source the pivot grid and
// OLAP charts show. It keeps the cube and the items placed on rows, columns, filters and measures
// (with their initial unique names), saves and loads those placements as customizations and
// raises ResultChanged when the grid is refreshed. It runs no OLAP queries.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Infragistics.Olap.Data;

namespace Infragistics.Olap;

public enum OlapAxisSource
{
    Rows,
    Columns,
}

public interface IAreaItemViewModel
{
    string Caption { get; }
    string UniqueName { get; }
}

public interface IHierarchy
{
    string UniqueName { get; }
    ReadOnlyCollection<ILevel> Levels { get; }
}

public interface ILevel
{
    string UniqueName { get; }
}

public interface IFilterViewModel : IAreaItemViewModel
{
    IHierarchy Hierarchy { get; }
}

public class ResultChangedEventArgs : EventArgs
{
}

public interface IOlapViewModel
{
    event EventHandler<ResultChangedEventArgs> ResultChanged;
}

/// <summary>
/// Items placed in one area of the pivot. InitialValue holds the comma-separated unique names the
/// area starts with.
/// </summary>
public class AreaItemsCollection : ObservableCollection<IAreaItemViewModel>
{
    public string? InitialValue { get; set; }
}

public abstract class DataSourceBase : IOlapViewModel
{
    public event EventHandler<ResultChangedEventArgs>? ResultChanged;

    public ICube? Cube { get; set; }
    public AreaItemsCollection Rows { get; set; } = new();
    public AreaItemsCollection Columns { get; set; } = new();
    public AreaItemsCollection Filters { get; set; } = new();
    public AreaItemsCollection Measures { get; set; } = new();

    public static ICube GenerateInitialCube(string cubeName) => new Cube(cubeName, cubeName, cubeName, cubeName);

    public static AreaItemsCollection GenerateInitialItems(string uniqueNames) => new() { InitialValue = uniqueNames };

    /// <summary>Expands the hierarchy of the item down to the given level.</summary>
    public Task ExpandToLevelAsync(IFilterViewModel item, int levelIndex, bool refresh)
    {
        if (refresh)
        {
            RefreshGrid();
        }

        return Task.CompletedTask;
    }

    public void RefreshGrid() => ResultChanged?.Invoke(this, new ResultChangedEventArgs());

    /// <summary>The cube and the items of each area as XML.</summary>
    public string SaveCustomizations()
    {
        static XElement Area(string name, AreaItemsCollection items) =>
            new(name,
                new XAttribute("initial", items.InitialValue ?? string.Empty),
                items.Select(i => new XElement("item", i.UniqueName)));

        return new XElement("customizations",
            new XAttribute("cube", Cube?.Name ?? string.Empty),
            Area("rows", Rows), Area("columns", Columns), Area("filters", Filters), Area("measures", Measures)).ToString();
    }

    /// <summary>Places the items saved by SaveCustomizations; null or empty text changes nothing.</summary>
    public void LoadCustomizations(string? customizations)
    {
        if (string.IsNullOrWhiteSpace(customizations))
        {
            return;
        }

        var root = XElement.Parse(customizations);

        static void Load(XElement? area, AreaItemsCollection items)
        {
            if (area == null)
            {
                return;
            }

            var names = area.Elements("item").Select(e => e.Value).ToList();
            items.InitialValue = names.Count > 0 ? string.Join(",", names) : (string?)area.Attribute("initial");
        }

        Load(root.Element("rows"), Rows);
        Load(root.Element("columns"), Columns);
        Load(root.Element("filters"), Filters);
        Load(root.Element("measures"), Measures);
        RefreshGrid();
    }
}
