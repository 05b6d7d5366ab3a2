// Stand-in for Infragistics.Documents.Excel (Infragistics Excel document library, used with the
// grid exporter): an in-memory workbook of named worksheets whose cells hold values, written to an
// .xlsx file with ClosedXML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;

namespace Infragistics.Documents.Excel
{
    public class Workbook
    {
        public Workbook() { Worksheets = new WorksheetCollection(); }

        public WorksheetCollection Worksheets { get; }

        /// <summary>Writes every worksheet's cells (with their number formats) to an .xlsx file.</summary>
        public void Save(string fileName)
        {
            // The file is always written as .xlsx through ClosedXML, whatever the extension of
            // fileName, whereas Infragistics writes the workbook in its current format.
            using var book = new XLWorkbook();
            foreach (var sheet in Worksheets)
            {
                var target = book.Worksheets.Add(sheet.Name);
                foreach (var row in sheet.Rows.Used)
                    foreach (var cell in row.Cells.Used)
                    {
                        var xl = target.Cell(row.Index + 1, cell.ColumnIndex + 1);
                        xl.Value = XLCellValue.FromObject(cell.Value is DBNull ? null : cell.Value);
                        if (!string.IsNullOrEmpty(cell.FormatString)) xl.Style.NumberFormat.Format = cell.FormatString;
                    }
            }
            if (Worksheets.Count == 0) book.Worksheets.Add("Sheet1");
            book.SaveAs(fileName);
        }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly List<Worksheet> _items = new List<Worksheet>();

        public int Count => _items.Count;
        public Worksheet this[int index] => _items[index];
        public Worksheet this[string name] => _items.First(w => w.Name == name);

        public Worksheet Add(string name)
        {
            var sheet = new Worksheet(name);
            _items.Add(sheet);
            return sheet;
        }

        public IEnumerator<Worksheet> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Worksheet
    {
        internal Worksheet(string name) { Name = name; }
        public string Name { get; set; }
        public WorksheetRowCollection Rows { get; } = new WorksheetRowCollection();
    }

    public class WorksheetRowCollection
    {
        private readonly SortedDictionary<int, WorksheetRow> _rows = new SortedDictionary<int, WorksheetRow>();

        public WorksheetRow this[int index] => _rows.TryGetValue(index, out var row) ? row : _rows[index] = new WorksheetRow(index);
        internal IEnumerable<WorksheetRow> Used => _rows.Values;
    }

    public class WorksheetRow
    {
        internal WorksheetRow(int index) { Index = index; }
        public int Index { get; }
        public WorksheetCellCollection Cells { get; } = new WorksheetCellCollection();
    }

    public class WorksheetCellCollection
    {
        private readonly SortedDictionary<int, WorksheetCell> _cells = new SortedDictionary<int, WorksheetCell>();

        public WorksheetCell this[int index] => _cells.TryGetValue(index, out var cell) ? cell : _cells[index] = new WorksheetCell(index);
        internal IEnumerable<WorksheetCell> Used => _cells.Values;
    }

    public class WorksheetCell
    {
        internal WorksheetCell(int columnIndex) { ColumnIndex = columnIndex; }
        public int ColumnIndex { get; }
        public object Value { get; set; }
        /// <summary>The Excel number format of the cell.</summary>
        public string FormatString { get; set; }
    }

    /// <summary>Writes a workbook to a file.</summary>
    public static class BIFF8Writer
    {
        /// <summary>
        /// This goes through Workbook.Save, so the file gets .xlsx content, not the BIFF8 (.xls)
        /// binary format the writer is named for.
        /// </summary>
        public static void WriteWorkbookToFile(Workbook workbook, string fileName) => workbook.Save(fileName);
    }
}
