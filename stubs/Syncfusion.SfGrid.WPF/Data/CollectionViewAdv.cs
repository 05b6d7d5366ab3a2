// Stand-in for Syncfusion.Data (Syncfusion.Data.WPF): the view a grid shows over its items source.
// It filters (a predicate plus the grid's column conditions), sorts by the grid's sort columns and
// groups by its group columns, and keeps the resulting records and group tree; refreshes can be deferred.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Syncfusion.Data;

public abstract class CollectionViewAdv
{
    private static readonly IReadOnlyList<RecordEntry> NoRecords = Array.Empty<RecordEntry>();
    private int _deferLevel;
    private bool _refreshPending;

    protected CollectionViewAdv(IEnumerable source, bool followSource = true)
    {
        SourceCollection = source;
        if (!followSource)
        {
            return;
        }
        if (source is INotifyCollectionChanged notifying)
        {
            notifying.CollectionChanged += Source_CollectionChanged;
        }
        else if (source is IBindingList binding)
        {
            binding.ListChanged += Source_ListChanged;
        }
    }

    public IEnumerable SourceCollection { get; }

    /// <summary>Extra condition a record must meet; takes effect on the next refresh.</summary>
    public Predicate<object> Filter { get; set; }

    /// <summary>Records that passed the filters, in sorted (and grouped) order.</summary>
    public IReadOnlyList<RecordEntry> Records { get; private set; } = NoRecords;

    /// <summary>The group tree while the view is grouped, otherwise null.</summary>
    public Group TopLevelGroup { get; private set; }

    /// <summary>Sort columns in priority order, handed in by the grid.</summary>
    internal Func<IEnumerable<(string Column, ListSortDirection Direction)>> SortColumns { get; set; }

    /// <summary>Group columns, outermost first, handed in by the grid.</summary>
    internal Func<IEnumerable<string>> GroupColumns { get; set; }

    /// <summary>The grid's column filter conditions.</summary>
    internal Func<object, bool> ColumnFilter { get; set; }

    /// <summary>Raised after each refresh.</summary>
    internal event EventHandler Refreshed;

    public IPropertyAccessProvider GetPropertyAccessProvider()
    {
        return PropertyAccessProvider.Default;
    }

    /// <summary>Holds refreshes back until the returned object is disposed; nested calls end with the outermost.</summary>
    public IDisposable DeferRefresh()
    {
        _deferLevel++;
        return new Deferral(this);
    }

    public void RefreshFilter(bool resetting)
    {
        Refresh();
    }

    public void Refresh()
    {
        if (_deferLevel > 0)
        {
            _refreshPending = true;
            return;
        }
        _refreshPending = false;

        var accessor = PropertyAccessProvider.Default;
        IEnumerable<object> items = SourceItems().Where(item => item != null);
        var filter = Filter;
        var columnFilter = ColumnFilter;
        if (filter != null)
        {
            items = items.Where(item => filter(item));
        }
        if (columnFilter != null)
        {
            items = items.Where(columnFilter);
        }

        var groups = (GroupColumns?.Invoke() ?? Enumerable.Empty<string>()).Where(g => !string.IsNullOrEmpty(g)).ToList();
        var sorts = (SortColumns?.Invoke() ?? Enumerable.Empty<(string, ListSortDirection)>()).Where(s => !string.IsNullOrEmpty(s.Item1)).ToList();
        // groups come first in the order, each in the direction its column is sorted in (ascending otherwise)
        var keys = groups.Select(g => (Column: g, Direction: sorts.FirstOrDefault(s => s.Item1 == g).Item2))
            .Concat(sorts.Where(s => !groups.Contains(s.Item1)).Select(s => (Column: s.Item1, Direction: s.Item2)))
            .ToList();
        IOrderedEnumerable<object> ordered = null;
        foreach (var (column, direction) in keys)
        {
            Func<object, object> key = item => Normalize(accessor.GetValue(item, column));
            ordered = ordered == null
                ? direction == ListSortDirection.Ascending ? items.OrderBy(key, ValueComparer.Instance) : items.OrderByDescending(key, ValueComparer.Instance)
                : direction == ListSortDirection.Ascending ? ordered.ThenBy(key, ValueComparer.Instance) : ordered.ThenByDescending(key, ValueComparer.Instance);
        }
        var list = (ordered ?? items).ToList();

        Records = list.Select(item => new RecordEntry(item)).ToList();
        TopLevelGroup = groups.Count == 0 ? null : BuildGroup(null, null, 0, Records, groups);
        Refreshed?.Invoke(this, EventArgs.Empty);
    }

    private static Group BuildGroup(object key, string column, int level, IReadOnlyList<RecordEntry> records, IList<string> groups)
    {
        var group = new Group(key, column, level) { ItemsCount = records.Count };
        if (level == groups.Count)
        {
            group.Records = records.ToList();
            return group;
        }
        var accessor = PropertyAccessProvider.Default;
        var childColumn = groups[level];
        // records are already ordered by the group columns, so equal keys lie next to each other
        group.Groups = new List<Group>();
        var start = 0;
        for (var i = 1; i <= records.Count; i++)
        {
            if (i < records.Count && ValueComparer.Instance.Compare(Normalize(accessor.GetValue(records[i].Data, childColumn)), Normalize(accessor.GetValue(records[start].Data, childColumn))) == 0)
            {
                continue;
            }
            var childKey = Normalize(accessor.GetValue(records[start].Data, childColumn));
            group.Groups.Add(BuildGroup(childKey, childColumn, level + 1, records.Skip(start).Take(i - start).ToList(), groups));
            start = i;
        }
        return group;
    }

    internal static object Normalize(object value)
    {
        return value is DBNull ? null : value;
    }

    /// <summary>The items of the source, before filtering and sorting.</summary>
    protected abstract IEnumerable<object> SourceItems();

    /// <summary>Stops following the source's changes.</summary>
    public virtual void Detach()
    {
        if (SourceCollection is INotifyCollectionChanged notifying)
        {
            notifying.CollectionChanged -= Source_CollectionChanged;
        }
        else if (SourceCollection is IBindingList binding)
        {
            binding.ListChanged -= Source_ListChanged;
        }
    }

    private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        Refresh();
    }

    protected void Source_ListChanged(object sender, ListChangedEventArgs e)
    {
        // edits of single values keep the records where they are until the next refresh
        if (e.ListChangedType is ListChangedType.ItemAdded or ListChangedType.ItemDeleted or ListChangedType.Reset)
        {
            Refresh();
        }
    }

    private sealed class Deferral : IDisposable
    {
        private CollectionViewAdv _view;

        public Deferral(CollectionViewAdv view)
        {
            _view = view;
        }

        public void Dispose()
        {
            var view = _view;
            _view = null;
            if (view == null)
            {
                return;
            }
            view._deferLevel--;
            if (view._deferLevel == 0 && view._refreshPending)
            {
                view.Refresh();
            }
        }
    }

    /// <summary>Orders blanks first, then values of one kind by their own order, unlike kinds by text.</summary>
    internal sealed class ValueComparer : IComparer<object>
    {
        public static readonly ValueComparer Instance = new();

        public int Compare(object x, object y)
        {
            if (x == null || y == null)
            {
                return x == null ? (y == null ? 0 : -1) : 1;
            }
            if (x is string a && y is string b)
            {
                return string.Compare(a, b, StringComparison.CurrentCulture);
            }
            if (x.GetType() == y.GetType() && x is IComparable comparable)
            {
                return comparable.CompareTo(y);
            }
            if (IsNumber(x) && IsNumber(y))
            {
                return Convert.ToDecimal(x, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(y, CultureInfo.InvariantCulture));
            }
            return string.Compare(Convert.ToString(x, CultureInfo.CurrentCulture), Convert.ToString(y, CultureInfo.CurrentCulture), StringComparison.CurrentCulture);
        }

        private static bool IsNumber(object value)
        {
            return value is byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal;
        }
    }
}

/// <summary>View over a list or enumerable of objects.</summary>
public class QueryableCollectionView : CollectionViewAdv
{
    public QueryableCollectionView(IEnumerable source)
        : base(source)
    {
    }

    protected override IEnumerable<object> SourceItems()
    {
        return SourceCollection?.Cast<object>().ToList() ?? Enumerable.Empty<object>();
    }
}
