// Stand-in for Syncfusion.Data (Syncfusion.Data.WPF): the entries of a grid view, records holding
// the data item and groups holding their sub-groups or records.
using System.Collections.Generic;

namespace Syncfusion.Data;

public class NodeEntry
{
    public int Level { get; internal set; }
}

public class RecordEntry : NodeEntry
{
    public RecordEntry(object data)
    {
        Data = data;
    }

    public object Data { get; }
}

/// <summary>
/// A group of the view. A group that is split further holds Groups (Records is null); a group on
/// the last level holds Records (Groups is null). The top-level group holds the whole view.
/// </summary>
public class Group : NodeEntry
{
    internal Group(object key, string columnName, int level)
    {
        Key = key;
        ColumnName = columnName;
        Level = level;
    }

    public object Key { get; }

    public string ColumnName { get; }

    public List<Group> Groups { get; internal set; }

    public List<RecordEntry> Records { get; internal set; }

    /// <summary>Number of records in the group and all its sub-groups.</summary>
    public int ItemsCount { get; internal set; }

    public bool IsExpanded { get; set; } = true;

    /// <summary>Data items of the group and all its sub-groups, in view order.</summary>
    public IEnumerable<object> GetItems()
    {
        if (Groups != null)
        {
            foreach (var group in Groups)
            {
                foreach (var item in group.GetItems())
                {
                    yield return item;
                }
            }
        }
        if (Records != null)
        {
            foreach (var record in Records)
            {
                yield return record.Data;
            }
        }
    }
}
