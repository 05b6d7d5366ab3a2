// Stand-in for Syncfusion.Data (Syncfusion.Data.WPF): the grid view over a DataTable or DataView.
// Records are the DataRowViews of the rows; RowFilter is a DataColumn expression applied on top of the
// source view's own filter.
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace Syncfusion.Data;

public class DataTableCollectionView : CollectionViewAdv
{
    private readonly DataView _rows;
    private readonly string _baseFilter;
    private string _rowFilter;

    public DataTableCollectionView(DataTable table)
        : this(new DataView(table), null)
    {
    }

    public DataTableCollectionView(DataView view)
        : this(new DataView(view.Table, view.RowFilter, view.Sort, view.RowStateFilter), view.RowFilter)
    {
    }

    /// <summary>The rows are read through a view of the stand-in's own, so the source view is never changed.</summary>
    private DataTableCollectionView(DataView rows, string baseFilter)
        : base(rows, followSource: false)
    {
        _rows = rows;
        _baseFilter = baseFilter;
        _rows.ListChanged += Source_ListChanged;
    }

    public DataTable Table => _rows.Table;

    /// <summary>Row filter expression (DataColumn.Expression syntax), null for none; taken on the next refresh.</summary>
    public string RowFilter
    {
        get => _rowFilter;
        set => _rowFilter = value;
    }

    protected override IEnumerable<object> SourceItems()
    {
        var filter = string.IsNullOrEmpty(_rowFilter)
            ? _baseFilter
            : string.IsNullOrEmpty(_baseFilter) ? _rowFilter : "(" + _baseFilter + ") AND (" + _rowFilter + ")";
        if ((_rows.RowFilter ?? string.Empty) != (filter ?? string.Empty))
        {
            _rows.ListChanged -= Source_ListChanged;
            try
            {
                _rows.RowFilter = filter;
            }
            finally
            {
                _rows.ListChanged += Source_ListChanged;
            }
        }
        return _rows.Cast<DataRowView>().ToList();
    }

    public override void Detach()
    {
        _rows.ListChanged -= Source_ListChanged;
    }
}
