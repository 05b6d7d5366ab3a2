// Stand-in for Infragistics for WPF (Infragistics.Olap): the OLAP data source the pivot grid and
// OLAP charts show. It keeps the cube and the items placed on rows, columns, filters and measures
// (with their initial unique names), saves and loads those placements as customizations and
// raises ResultChanged when the grid is refreshed. It runs no OLAP queries. DataSourceState is a
// copy of the area items, which query builders read.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008;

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

/// <summary>A hierarchy placed in an area, with the members its filter selects.</summary>
public interface IFilterViewModel : IAreaItemViewModel
{
    IHierarchy Hierarchy { get; }

    /// <summary>The top filter members; null until the members are loaded.</summary>
    IEnumerable<IFilterMember>? FilterMembers { get; }

    /// <summary>True when every member is selected, null when some are.</summary>
    bool? IsAllSelected { get; }
}

/// <summary>A calculated member placed in an area.</summary>
public interface ICalculatedItemViewModel : IAreaItemViewModel
{
    ICalculatedMember Member { get; }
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
    /// <summary>A copy of the items of each area that does not follow later changes.</summary>
    public class DataSourceState
    {
        public DataSourceState(IEnumerable<IAreaItemViewModel> rows, IEnumerable<IAreaItemViewModel> columns,
            IEnumerable<IAreaItemViewModel> filters, IEnumerable<IAreaItemViewModel> measures)
        {
            Rows = rows.ToList().AsReadOnly();
            Columns = columns.ToList().AsReadOnly();
            Filters = filters.ToList().AsReadOnly();
            Measures = measures.ToList().AsReadOnly();
        }

        public IList<IAreaItemViewModel> Rows { get; }
        public IList<IAreaItemViewModel> Columns { get; }
        public IList<IAreaItemViewModel> Filters { get; }
        public IList<IAreaItemViewModel> Measures { get; }
    }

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
