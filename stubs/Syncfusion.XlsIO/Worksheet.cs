// Stand-in for Syncfusion.XlsIO.IWorksheet (Syncfusion Essential XlsIO), over a ClosedXML worksheet. Row and
// column numbers are 1-based; the Rows and Columns arrays run from row 1 and column 1 to the last one in use.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public interface IWorksheet : ITabSheet
    {
        string Name { get; set; }

        /// <summary>0-based position in the workbook.</summary>
        int Index { get; }

        IWorkbook Workbook { get; }

        WorksheetVisibility Visibility { get; set; }

        /// <summary>The cells from A1 to the last cell in use; its indexers address any cell of the sheet.</summary>
        IRange Range { get; }

        IRange UsedRange { get; }

        IRange[] Rows { get; }

        IRange[] Columns { get; }

        /// <summary>The cells from A1 to the last cell in use, row by row.</summary>
        IRange[] Cells { get; }

        IListObjects ListObjects { get; }

        IRange this[int row, int column] { get; }

        IRange this[int row, int column, int lastRow, int lastColumn] { get; }

        IRange this[string name] { get; }

        void Activate();

        void Move(int newIndex);

        void Remove();

        /// <summary>Formulas are worked out when their values are read, so this only keeps them on.</summary>
        void EnableSheetCalculations();

        /// <summary>Ranges are not kept between calls here, so there is none to free.</summary>
        void FreeRange(int row, int column);

        void InsertRow(int rowIndex);

        void InsertRow(int rowIndex, int rowCount);

        void InsertRow(int rowIndex, int rowCount, ExcelInsertOptions insertOptions);

        void DeleteRow(int index);

        void DeleteRow(int index, int count);

        void DeleteColumn(int index);

        void DeleteColumn(int index, int count);

        void AutofitColumn(int columnIndex);

        IRange FindFirst(string findValue, ExcelFindType flags);

        /// <summary>Writes the table from the given cell, its column names first when asked; returns the rows written.
        /// Text values are parsed like typed input (a number, a date, TRUE/FALSE).</summary>
        int ImportDataTable(DataTable dataTable, bool isFieldNameShown, int firstRow, int firstColumn);

        /// <summary>As above; with preserveTypes every value keeps its .NET type, text stays text.</summary>
        int ImportDataTable(DataTable dataTable, bool isFieldNameShown, int firstRow, int firstColumn, bool preserveTypes);

        /// <summary>Reads maxRows rows (the name row included) and maxColumns columns from the given cell.</summary>
        DataTable ExportDataTable(int firstRow, int firstColumn, int maxRows, int maxColumns, ExcelExportDataTableOptions options);

        DataTable ExportDataTable(IRange dataRange, ExcelExportDataTableOptions options);
    }

    internal sealed class Worksheet : IWorksheet
    {
        private ListObjects _listObjects;

        internal Worksheet(Workbook workbook, IXLWorksheet sheet)
        {
            Book = workbook;
            Sheet = sheet;
        }

        internal Workbook Book { get; }

        internal IXLWorksheet Sheet { get; }

        public string Name
        {
            get => Sheet.Name;
            set => Sheet.Name = value;
        }

        public int Index => Sheet.Position - 1;

        public IWorkbook Workbook => Book;

        /// <summary>
        /// Only two states are kept: StrongHidden is written as plain hidden and a very hidden
        /// sheet reads as Hidden, unlike Syncfusion, which keeps StrongHidden apart.
        /// </summary>
        public WorksheetVisibility Visibility
        {
            get => Sheet.Visibility == XLWorksheetVisibility.Visible ? WorksheetVisibility.Visible : WorksheetVisibility.Hidden;
            set => Sheet.Visibility = value == WorksheetVisibility.Visible ? XLWorksheetVisibility.Visible : XLWorksheetVisibility.Hidden;
        }

        public IRange Range => new Range(this, 1, 1, Math.Max(1, LastRow), Math.Max(1, LastColumn));

        public IRange UsedRange
        {
            get
            {
                var used = Sheet.RangeUsed(XLCellsUsedOptions.Contents);
                return used == null
                    ? new Range(this, 1, 1, 1, 1)
                    : new Range(this, used.FirstRow().RowNumber(), used.FirstColumn().ColumnNumber(),
                        used.LastRow().RowNumber(), used.LastColumn().ColumnNumber());
            }
        }

        public IRange[] Rows => Range.Rows.Take(LastRow).ToArray();

        public IRange[] Columns => Range.Columns.Take(LastColumn).ToArray();

        public IRange[] Cells => LastRow == 0 ? new IRange[0] : Range.Cells;

        public IListObjects ListObjects => _listObjects ??= new ListObjects();

        /// <summary>Last row holding a value or formula, 0 for an empty sheet.</summary>
        internal int LastRow => Sheet.LastRowUsed(XLCellsUsedOptions.Contents)?.RowNumber() ?? 0;

        internal int LastColumn => Sheet.LastColumnUsed(XLCellsUsedOptions.Contents)?.ColumnNumber() ?? 0;

        public IRange this[int row, int column] => new Range(this, row, column, row, column);

        public IRange this[int row, int column, int lastRow, int lastColumn] => new Range(this, row, column, lastRow, lastColumn);

        public IRange this[string name] => Range[name];

        public void Activate()
        {
            foreach (var sheet in Sheet.Workbook.Worksheets)
            {
                sheet.TabActive = false;
                sheet.TabSelected = false;
            }
            Sheet.Visibility = XLWorksheetVisibility.Visible;
            Sheet.TabActive = true;
            Sheet.TabSelected = true;
        }

        public void Move(int newIndex)
        {
            Sheet.Position = newIndex + 1;
        }

        public void Remove()
        {
            Book.Forget(Sheet);
            Sheet.Delete();
        }

        public void EnableSheetCalculations()
        {
        }

        public void FreeRange(int row, int column)
        {
        }

        public void InsertRow(int rowIndex) => InsertRow(rowIndex, 1, ExcelInsertOptions.FormatAsBefore);

        public void InsertRow(int rowIndex, int rowCount) => InsertRow(rowIndex, rowCount, ExcelInsertOptions.FormatAsBefore);

        public void InsertRow(int rowIndex, int rowCount, ExcelInsertOptions insertOptions)
        {
            if (rowCount < 1)
            {
                return;
            }
            Sheet.Row(rowIndex).InsertRowsAbove(rowCount);
            var inserted = Sheet.Range(rowIndex, 1, rowIndex + rowCount - 1, XLHelper.MaxColumnNumber);
            inserted.Clear(XLClearOptions.AllFormats);
            // Only FormatAsBefore copies a format; FormatAsAfter leaves the new rows unformatted
            // here, unlike Syncfusion, which copies the format of the row below.
            if (insertOptions == ExcelInsertOptions.FormatAsBefore && rowIndex > 1)
            {
                var above = Sheet.Row(rowIndex - 1);
                for (var r = rowIndex; r < rowIndex + rowCount; r++)
                {
                    Sheet.Row(r).Height = above.Height;
                    foreach (var cell in above.CellsUsed(XLCellsUsedOptions.AllFormats))
                    {
                        Sheet.Cell(r, cell.Address.ColumnNumber).Style = cell.Style;
                    }
                }
            }
        }

        public void DeleteRow(int index) => DeleteRow(index, 1);

        public void DeleteRow(int index, int count)
        {
            Sheet.Rows(index, index + count - 1).Delete();
        }

        public void DeleteColumn(int index) => DeleteColumn(index, 1);

        public void DeleteColumn(int index, int count)
        {
            Sheet.Columns(index, index + count - 1).Delete();
        }

        public void AutofitColumn(int columnIndex)
        {
            Sheet.Column(columnIndex).AdjustToContents();
        }

        public IRange FindFirst(string findValue, ExcelFindType flags) => Range.FindFirst(findValue, flags);

        public int ImportDataTable(DataTable dataTable, bool isFieldNameShown, int firstRow, int firstColumn) =>
            ImportDataTable(dataTable, isFieldNameShown, firstRow, firstColumn, false);

        public int ImportDataTable(DataTable dataTable, bool isFieldNameShown, int firstRow, int firstColumn, bool preserveTypes)
        {
            var row = firstRow;
            if (isFieldNameShown)
            {
                for (var c = 0; c < dataTable.Columns.Count; c++)
                {
                    Sheet.Cell(row, firstColumn + c).Value = dataTable.Columns[c].ColumnName;
                }
                row++;
            }
            foreach (DataRow dataRow in dataTable.Rows)
            {
                for (var c = 0; c < dataTable.Columns.Count; c++)
                {
                    CellValues.Write(Sheet.Cell(row, firstColumn + c), dataRow[c], !preserveTypes);
                }
                row++;
            }
            return dataTable.Rows.Count;
        }

        public DataTable ExportDataTable(IRange dataRange, ExcelExportDataTableOptions options) =>
            ExportDataTable(dataRange.Row, dataRange.Column, dataRange.LastRow - dataRange.Row + 1, dataRange.LastColumn - dataRange.Column + 1, options);

        public DataTable ExportDataTable(int firstRow, int firstColumn, int maxRows, int maxColumns, ExcelExportDataTableOptions options)
        {
            var lastRow = Math.Min(firstRow + maxRows - 1, LastRow);
            var lastColumn = Math.Min(firstColumn + maxColumns - 1, LastColumn);
            var table = new DataTable(Name);
            var names = new List<string>();
            for (var c = firstColumn; c <= lastColumn; c++)
            {
                var name = options.HasFlag(ExcelExportDataTableOptions.ColumnNames) ? Sheet.Cell(firstRow, c).GetFormattedString() : "";
                if (string.IsNullOrEmpty(name))
                {
                    name = "Column" + (c - firstColumn + 1);
                }
                var unique = name;
                for (var n = 1; names.Contains(unique, StringComparer.OrdinalIgnoreCase); n++)
                {
                    unique = name + n;
                }
                names.Add(unique);
            }
            var dataStart = options.HasFlag(ExcelExportDataTableOptions.ColumnNames) ? firstRow + 1 : firstRow;
            var rows = new List<object[]>();
            for (var r = dataStart; r <= lastRow; r++)
            {
                var values = new object[names.Count];
                for (var c = 0; c < names.Count; c++)
                {
                    values[c] = CellValues.Export(Sheet.Cell(r, firstColumn + c), options) ?? DBNull.Value;
                }
                rows.Add(values);
            }
            for (var c = 0; c < names.Count; c++)
            {
                var type = typeof(object);
                if (options.HasFlag(ExcelExportDataTableOptions.DetectColumnTypes))
                {
                    var types = rows.Select(v => v[c]).Where(v => v != DBNull.Value).Select(v => v.GetType()).Distinct().ToList();
                    type = types.Count == 1 ? types[0] : typeof(object);
                }
                else if (options.HasFlag(ExcelExportDataTableOptions.ExtractDisplayText))
                {
                    type = typeof(string);
                }
                table.Columns.Add(names[c], type);
            }
            foreach (var values in rows)
            {
                table.Rows.Add(values);
            }
            return table;
        }
    }

    public interface IListObjects
    {
        /// <summary>A table over the range; its columns are named by the range's first row.</summary>
        IListObject Create(string name, IRange range);
    }

    public interface IListObject
    {
        string Name { get; }

        IRange Location { get; }

        IList<IListObjectColumn> Columns { get; }
    }

    public interface IListObjectColumn
    {
        string Name { get; }

        /// <summary>1-based position in the table.</summary>
        int Index { get; }
    }

    internal sealed class ListObjects : List<IListObject>, IListObjects
    {
        /// <summary>
        /// The table is kept only in this in-memory list and no Excel table is added to the sheet,
        /// so it is not saved with the workbook, unlike Syncfusion, where Create adds a real table
        /// to the worksheet.
        /// </summary>
        public IListObject Create(string name, IRange range)
        {
            var columns = new List<IListObjectColumn>();
            for (var c = range.Column; c <= range.LastColumn; c++)
            {
                columns.Add(new ListObjectColumn(range.Worksheet[range.Row, c].DisplayText, c - range.Column + 1));
            }
            var table = new ListObject(name, range, columns);
            Add(table);
            return table;
        }
    }

    internal sealed record ListObject(string Name, IRange Location, IList<IListObjectColumn> Columns) : IListObject;

    internal sealed record ListObjectColumn(string Name, int Index) : IListObjectColumn;
}
