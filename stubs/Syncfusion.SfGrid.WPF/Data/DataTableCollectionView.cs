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
        : this((object)table)
    {
    }

    public DataTableCollectionView(DataView view)
        : this((object)view)
    {
    }

    private DataTableCollectionView(object source)
        : base((System.Collections.IEnumerable)source, followSource: false)
    {
        if (source is DataView view)
        {
            _rows = new DataView(view.Table, view.RowFilter, view.Sort, view.RowStateFilter);
            _baseFilter = view.RowFilter;
        }
        else
        {
            _rows = new DataView((DataTable)source);
        }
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
