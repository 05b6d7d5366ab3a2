// Stand-in for Infragistics.Win.UltraWinGrid.ExcelExport (Infragistics Windows Forms grid to Excel
// export): writes the grid's visible columns (header captions, then the rows' cell values) into a
// worksheet, raising the events the screens use to adjust columns, headers and rows, and saves the
// workbook through the Excel stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Documents.Excel;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    public class UltraGridExcelExporter : Component
    {
        public UltraGridExcelExporter() { }
        public UltraGridExcelExporter(IContainer container) { container?.Add(this); }

        public event BeginExportEventHandler BeginExport;
        public event InitializeColumnEventHandler InitializeColumn;
        public event HeaderCellExportingEventHandler HeaderCellExporting;
        public event RowExportingEventHandler RowExporting;

        /// <summary>Exports the grid into a new workbook saved as <paramref name="fileName"/>.</summary>
        public Workbook Export(UltraGrid grid, string fileName)
        {
            var workbook = new Workbook();
            Export(grid, workbook.Worksheets.Add("Sheet1"), 0, 0);
            workbook.Save(fileName);
            return workbook;
        }

        /// <summary>Writes the grid into the worksheet from the given row and column on.</summary>
        public void Export(UltraGrid grid, Worksheet worksheet, int startRow, int startColumn)
        {
            var layout = grid.DisplayLayout;
            BeginExport?.Invoke(this, new BeginExportEventArgs(layout, grid.Rows));
            if (layout.Bands.Count == 0) return;
            // Only band 0 and the grid's top-level rows are written here: child bands, group-by
            // rows, summaries and cell appearances are left out, whereas the library's exporter
            // also writes child rows and summaries.
            var columns = layout.Bands[0].Columns.Where(c => !c.Hidden).OrderBy(c => c.Header.VisiblePosition).ToList();
            var formats = new string[columns.Count];
            for (int i = 0; i < columns.Count; i++)
            {
                var args = new InitializeColumnEventArgs(columns[i]);
                InitializeColumn?.Invoke(this, args);
                formats[i] = args.ExcelFormatStr;
                HeaderCellExporting?.Invoke(this, new HeaderCellExportingEventArgs(columns[i].Header));
                worksheet.Rows[startRow].Cells[startColumn + i].Value = columns[i].Header.Caption ?? columns[i].Key;
            }
            int r = startRow + 1;
            foreach (var row in grid.Rows)
            {
                if (row.Hidden) continue;
                var rowArgs = new RowExportingEventArgs(row);
                RowExporting?.Invoke(this, rowArgs);
                if (rowArgs.Cancel) continue;
                for (int i = 0; i < columns.Count; i++)
                {
                    var cell = worksheet.Rows[r].Cells[startColumn + i];
                    cell.Value = row.Cells[columns[i]].Value;
                    cell.FormatString = formats[i];
                }
                r++;
            }
        }
    }

    public class BeginExportEventArgs : EventArgs
    {
        public BeginExportEventArgs(UltraGridLayout layout, RowsCollection rows) { Layout = layout; Rows = rows; }
        public UltraGridLayout Layout { get; }
        public RowsCollection Rows { get; }
    }
    public delegate void BeginExportEventHandler(object sender, BeginExportEventArgs e);

    public class HeaderCellExportingEventArgs : EventArgs
    {
        public HeaderCellExportingEventArgs(ColumnHeader header) { GridHeader = header; }
        public ColumnHeader GridHeader { get; }
    }
    public delegate void HeaderCellExportingEventHandler(object sender, HeaderCellExportingEventArgs e);

    public class InitializeColumnEventArgs : EventArgs
    {
        public InitializeColumnEventArgs(UltraGridColumn column) { Column = column; }
        public UltraGridColumn Column { get; }
        public string ExcelFormatStr { get; set; }
    }
    public delegate void InitializeColumnEventHandler(object sender, InitializeColumnEventArgs e);

    public class RowExportingEventArgs : CancelEventArgs
    {
        public RowExportingEventArgs(UltraGridRow row) { GridRow = row; }
        public UltraGridRow GridRow { get; }
    }
    public delegate void RowExportingEventHandler(object sender, RowExportingEventArgs e);
}
