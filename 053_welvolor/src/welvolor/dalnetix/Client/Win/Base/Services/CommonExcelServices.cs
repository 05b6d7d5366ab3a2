/*
 * Helpers for Syncfusion XlsIO workbooks: opening or creating them, finding and replacing text,
 * reading and writing single cells with number formats, and exporting Infragistics grids. Both
 * ExportToExcel overloads ask CommonGuiServices for a file name and build a fresh workbook in
 * memory. They then save it as xlsx and pass the file to SaveToHiddenFolder and OpenFile. Every
 * cell write goes through the private CellSetValue, which picks the number format from the runtime
 * type of the value. GetSortedVisibleColumns returns the visible first-band columns in on-screen
 * order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using Infragistics.Controls.Grids;
using Infragistics.Olap.Data;
using Infragistics.Windows.DataPresenter;
using Infragistics.Win.UltraWinGrid;
using Syncfusion.XlsIO;

namespace welvolor.dalnetix.Client.Win.Base.Services;

public static class CommonExcelServices
{
	/// <summary>
	/// Orders columns by their header's VisiblePosition, ascending, so the sorted list follows the
	/// displayed order rather than the band's collection order.
	/// </summary>
	private class VisiblePositionComparer : IComparer<UltraGridColumn>
	{
		public int Compare(UltraGridColumn x, UltraGridColumn y)
		{
			return x.Header.VisiblePosition.CompareTo(y.Header.VisiblePosition);
		}
	}

	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	public enum ExcelDataFormat
	{
		Unknown = 0,
		AsInt = 1,
		AsDouble = 2,
		AsDate = 3,
		AsString = 4
	}

	/// <summary>
	/// Open an existing workbook. If the file does not exist or cannot be opened, a new workbook is created.
	/// </summary>
	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	public static IWorkbook OpenWorkbook(ExcelEngine excelEngine, string path)
	{
		IApplication app = excelEngine.Excel;
		try
		{
			// A missing file and any exception while opening both fall back to CreateNewWorkbook.
			if (File.Exists(path))
			{
				using (FileStream fileStream = File.OpenRead(path))
				{
					return app.Workbooks.Open(fileStream);
				}
			}

			return CreateNewWorkbook(app);
		}
		catch
		{
			return CreateNewWorkbook(app);
		}
	}

	/// <summary>
	/// Open an existing workbook. If the Data array is null or cannot be opened, a new workbook is created.
	/// </summary>
	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	public static IWorkbook OpenWorkbook(ExcelEngine excelEngine, byte[] data)
	{
		var app = excelEngine.Excel;
		try
		{
			// Null data gives a new workbook, and bytes that fail to open end in the catch with
			// the same result.
			return data != null ? app.Workbooks.Open(new MemoryStream(data)) : CreateNewWorkbook(app);
		}
		catch
		{
			return CreateNewWorkbook(app);
		}
	}

	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	public static IWorkbook CreateNewWorkbook(IApplication application)
	{
		// Create(1) builds a workbook holding a single worksheet.
		return application.Workbooks.Create(1);
	}

	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	public static void ReplacePlaceholders(IWorksheet sheet, Dictionary<string, object> pDictItems)
	{
		foreach (var item in pDictItems)
		{
			IRange range = sheet.FindFirst(item.Key, ExcelFindType.Text);

			// The search restarts from the start of the sheet after each replacement, because the
			// replaced cell no longer contains the key; the loop ends once FindFirst returns null.
			while (range != null)
			{
				CellSetValue(range, item.Value);
				range = sheet.FindFirst(item.Key, ExcelFindType.Text);
			}
		}
	}

	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	public static IRange? FindCellByValue(IWorkbook? workbook, string? value)
	{
		if (workbook == null || string.IsNullOrEmpty(value))
		{
			return null;
		}

		// Worksheets are searched in collection order, and the first sheet with a match wins.
		foreach (IWorksheet sheet in workbook.Worksheets)
		{
			IRange cell = FindCellByValue(sheet, value);
			if (cell != null)
			{
				return cell;
			}
		}

		return null;
	}

	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	public static IRange? FindCellByValue(IWorksheet? sheet, string? value)
	{
		if (sheet == null || string.IsNullOrEmpty(value))
		{
			return null;
		}

		return sheet.FindFirst(value, ExcelFindType.Text);
	}

	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	public static IRange? FindText(IRange cells, string text)
	{
		return cells.FindFirst(text, ExcelFindType.Text);
	}

	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	public static void CellSetValue(IRange cells, int rowIndex, int columnIndex, object value, bool isRelative = false, ExcelDataFormat dataFormat = ExcelDataFormat.Unknown)
	{
		if (cells == null)
		{
			return;
		}
		// With isRelative the indexes are 1-based offsets from the range's top-left cell: for a
		// range starting at row 5, column 3, rowIndex 1 and columnIndex 2 give 5+1-1 = row 5 and
		// 3+2-1 = column 4. Otherwise the indexes go straight to the range indexer.
		CellSetValue(isRelative ? cells[cells.Row + rowIndex - 1, cells.Column + columnIndex - 1] : cells[rowIndex, columnIndex], value, dataFormat);
	}

	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	private static void CellSetValue(IRange cell, object value, ExcelDataFormat dataFormat = ExcelDataFormat.Unknown)
	{
		if (cell == null)
		{
			return;
		}

		// Types are tested in the order string, int, decimal, double. Anything else, including
		// null (which fails `is string`), is written raw through Value2.
		if (value is string)
		{
			cell.Text = (value == null) ? string.Empty : value.ToString();
		}
		else if (value is int)
		{
			cell.Number = Convert.ToDouble(value);
			// Ints get space-grouped thousands and no decimals.
			cell.NumberFormat = "### ### ##0";
		}
		else if (value is decimal)
		{
			// Decimals set no format, so the cell keeps whatever number format it already had.
			cell.Number = Convert.ToDouble(value);
		}
		else if (value is double)
		{
			int zero;
			// A double takes this branch only when its ToString text parses as an int, meaning a
			// whole number in int range: 42.0 prints as "42" and passes, while 42.5 does not.
			if (int.TryParse(value.ToString(), out zero))
			{
				cell.Number = Convert.ToDouble(value);
				if (dataFormat == ExcelDataFormat.AsDouble)
				{
					cell.NumberFormat = "#,##0.00";
				}
				else
				{
					//усечение децималите за int
					cell.NumberFormat = "### ### ##0";
				}
			}
			else
			{
				// Fractional or out-of-int-range doubles are shown with two decimals and a
				// thousands separator.
				cell.Value2 = value;
				cell.NumberFormat = "#,##0.00";
			}
		}
		else
		{
			cell.Value2 = value;
		}
	}

	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	public static object? CellGetValue(IRange cells, int rowIndex, int columnIndex)
	{
		if (cells == null)
		{
			return null;
		}
		// Unlike the relative option of CellSetValue, these indexes are always passed to the range
		// indexer as given.
		var cellR = cells[rowIndex, columnIndex];
		if (cellR == null)
		{
			return null;
		}
		return cellR.Value2;
	}

	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	public static void CellCopy(IRange? cells, int srcRowIndex, int srcColumnIndex, int destRowIndex, int destColumnIndex)
	{
		if (cells == null)
		{
			return;
		}
		var cellSrc = cells[srcRowIndex, srcColumnIndex];
		var cellDest = cells[destRowIndex, destColumnIndex];

		if (cellSrc == null || cellDest == null)
		{
			return;
		}
		cellSrc.CopyTo(cellDest);
	}

	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	public static void SetCellFormatString(IRange? cells, int rowIndex, int columnIndex, string? format)
	{
		// A null or empty format leaves the cell untouched.
		if (cells == null || format == null || format == "")
		{
			return;
		}
		var cell = cells[rowIndex, columnIndex];
		if (cell == null)
		{
			return;
		}
		cell.NumberFormat = format;
	}

	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	public static void SetRowBackground(IRange? cells, int rowIndex, int upToColumnIndex, Color color)
	{
		if (cells == null)
		{
			return;
		}
		// Columns 1 through upToColumnIndex inclusive are coloured, so zero or a negative value
		// colours nothing.
		for (var i = 1; i <= upToColumnIndex; i++)
		{
			var cell = cells[rowIndex, i];
			if (cell != null)
			{
				cell.CellStyle.Interior.Color = GetSyncfusionColor(color);
			}
		}
	}

	internal static Syncfusion.Drawing.Color GetSyncfusionColor(Color color)
	{
		// Packs the colour as a Win32 integer with red in the low byte; for R=1, G=2, B=3 this is
		// 1 + 512 + 196608 = 197121.
		return Syncfusion.Drawing.ColorTranslator.FromWin32(color.R + 256 * color.G + 65536 * color.B);
	}

	/// <summary>
	/// Walks records recursively. Group-by records are replaced by the data records beneath them at
	/// any nesting depth, and records of any other kind are dropped.
	/// </summary>
	private static IEnumerable<DataRecord> GetDataRecords(System.Collections.IEnumerable records)
	{
		foreach (var item in records)
		{
			if (item is GroupByRecord groupBy)
			{
				foreach (var child in GetDataRecords(groupBy.ChildRecords))
				{
					yield return child;
				}
			}
			else if (item is DataRecord dataRecord)
			{
				yield return dataRecord;
			}
		}
	}

	/// <summary>
	/// Builds and sorts the data columns by their visible position
	/// </summary>
	public static List<UltraGridColumn> GetSortedVisibleColumns(UltraGrid grdData)
	{
		// Only band 0 is read, so child bands never contribute columns.
		List<UltraGridColumn> columns = new List<UltraGridColumn>();
		for (int i = 0; i < grdData.DisplayLayout.Bands[0].Columns.Count; i++)
		{
			UltraGridColumn column = grdData.DisplayLayout.Bands[0].Columns[i];

			if (!column.Hidden)
			{
				columns.Add(column);
			}
		}

		columns.Sort(new VisiblePositionComparer());

		return columns;
	}

	public static List<UltraGridColumn> GetSortedVisibleColumns(UltraGrid grdData, List<string> nonExportableKeys)
	{
		List<UltraGridColumn> columns = new List<UltraGridColumn>();
		for (int i = 0; i < grdData.DisplayLayout.Bands[0].Columns.Count; i++)
		{
			UltraGridColumn col = grdData.DisplayLayout.Bands[0].Columns[i];

			// Keys are excluded on an exact, case-sensitive match.
			if (!col.Hidden && !nonExportableKeys.Exists(e => e == col.Key))
			{
				columns.Add(col);
			}
		}

		columns.Sort(new VisiblePositionComparer());

		return columns;
	}

	/// <summary>
	/// Creates and saves a workbook containing the given data.
	/// </summary>
	public static void ExportToExcel(XamDataGrid dataGrid)
	{
		var filename = CommonGuiServices.GetFilename("xlsx");
		// Nothing is exported when GetFilename returns null or empty.
		if(string.IsNullOrEmpty(filename))
			return;

		var document = CreateWorkbookFromXamDataGrid(dataGrid);
		
		using(var stream = new FileStream(filename, FileMode.Create))
		{
			// Xlsx is set just before saving, overriding the Excel2007 version set while the
			// workbook was built.
			document.Version = ExcelVersion.Xlsx;
			document.SaveAs(stream);
			document.Close();
		}
		// The file is handed on only after the using block has disposed the stream, so it is fully
		// written.
		CommonGuiServices.SaveToHiddenFolder(filename);
		CommonGuiServices.OpenFile(filename);
	}

	/// <summary>
	/// Creates a workbook containing the given data.
	/// </summary>
	/// <param name="dataGrid">The data grid.</param>
	private static IWorkbook CreateWorkbookFromXamDataGrid(XamDataGrid dataGrid)
	{
		const int headerRow = 1;
		int headerCol = dataGrid.FieldLayouts[0].Fields.Count;
		ExcelEngine engine = new ExcelEngine();
		IApplication app = engine.Excel;
		IWorkbook workbook = app.Workbooks.Create(1);
		workbook.Version = ExcelVersion.Excel2007;
		IWorksheet sheet = workbook.Worksheets[0];
		sheet.Name = "Data";

		sheet.FreeRange(headerRow, headerCol);

		int colIndex = 0; // Keeps track of the current column number.
		int colSpan;
		int rowIndex;
		int rowSpan;
		string value;
		foreach (Field headerField in dataGrid.FieldLayouts[0].Fields)
		{
			colSpan = headerField.ColumnSpan;
			// Both counters advance by one per field, and because the sheet indexer is [row,
			// column], "column" acts as the sheet row and "rowIndex" as the sheet column. Field
			// i's label therefore lands in row 1, column i; a third field with ColumnSpan 2 merges
			// row 1, columns 3 to 4.
			rowIndex = colIndex = colIndex + 1;
			rowSpan = (int)headerField.RowSpan;
			var column = 1;
			value = headerField.Label.ToString();

			if (colSpan > 1 || rowSpan > 1)
			{
				sheet[column, rowIndex, column + rowSpan - 1, rowIndex + colSpan - 1].Merge();
			}

			sheet[column, rowIndex].Text = value;
			sheet[column, rowIndex].CellStyle.Font.Bold = true;
		}

		// Export the data rows
		int rowNo = 2;
		// Data rows start at row 2, under the header row.
		foreach(var item in GetDataRecords(dataGrid.Records))
		{
			// Group-by records are expanded into the data records they contain.
			var record = (DataRecord)item;

			var colNo = 1;
			foreach (var cell in record.Cells)
			{
				// A null ConvertedValue leaves the cell empty, but colNo still advances so later
				// values stay under their own field's header; non-null values are written as text.
				if (cell.ConvertedValue != null)
				{
					var cellValue = cell.ConvertedValue;
					sheet[rowNo, colNo].Value = cellValue.ToString();
				}

				colNo++;
			}
			rowNo++;
		}
		
		// Resize columns to remove unnecessary whitespace.
		sheet[1, 1, sheet.Rows.Length, sheet.Columns.Length].AutofitColumns();
		
		return workbook;
	}

	/// <summary>
	/// Creates and saves a workbook containing the given data.
	/// </summary>
	public static void ExportToExcel(XamPivotGrid pivotGrid, List<string> columnKeys)
	{
		// Export stops without asking for a file name when CommonGuiServices reports forbidden
		// profiles among the column keys.
		if (CommonGuiServices.ContainsForbiddenProfiles(columnKeys))
			return;

		var filename = CommonGuiServices.GetFilename("xlsx");
		if(string.IsNullOrEmpty(filename))
			return;

		var document = CreateWorkbook(pivotGrid);

		using(var stream = new FileStream(filename, FileMode.Create))
		{
			document.Version = ExcelVersion.Xlsx;
			document.SaveAs(stream);
			document.Close();
		}
		
		CommonGuiServices.SaveToHiddenFolder(filename);
		CommonGuiServices.OpenFile(filename);
	}

	/// <summary>
	/// Creates a workbook containing the given data.
	/// </summary>
	/// <param name="pivotGrid">The pivot grid.</param>
	private static IWorkbook CreateWorkbook(XamPivotGrid pivotGrid)
	{
		// Compact layout is switched off while the header panels are read and is switched back on
		// only after the sheet is built.
		var isCompactLayout = pivotGrid.AllowCompactLayout;
		if (isCompactLayout)
		{
			pivotGrid.AllowCompactLayout = false;
		}
		// These counts give the height of the column-header block and the width of the row-header
		// block; all data cells are offset by them.
		var topHeaderRow = pivotGrid.GridLayout.PrivateRowsForColumnPanel.Count;
		var leftHeaderCol = pivotGrid.GridLayout.PrivateColumnsForRowPanel.Count;
		ExcelEngine engine = new ExcelEngine();
		IApplication app = engine.Excel;
		IWorkbook workbook = app.Workbooks.Create(1);
		workbook.Version = ExcelVersion.Excel2007;
		IWorksheet sheet = workbook.Worksheets[0];
		sheet.Name = "Sales";

		sheet.FreeRange(topHeaderRow, leftHeaderCol);
		
		int colSpan;
		int rowIndex;
		int rowSpan;
		string value;
		foreach (PivotColumnHeaderCell headerCell in pivotGrid.GridLayout.ColumnHeaderCells)
		{
			colSpan = headerCell.RealColumnSpan;
			// As in the grid export, "column" holds the sheet row and "rowIndex" the sheet column.
			// With leftHeaderCol 2, a header over data column 0 in panel row 1 lands at sheet row
			// 2, column 3.
			rowIndex = 1 + pivotGrid.GridLayout.Columns.IndexOf(headerCell.Column as PivotDataColumn) + leftHeaderCol;
			rowSpan = headerCell.RowSpan;
			var column = 1 + pivotGrid.GridLayout.PrivateRowsForColumnPanel.IndexOf(headerCell.Row as PivotHeaderRow);
			value = headerCell.Member.Caption;

			// *syncfusion* get the text for total column
			if (headerCell.Member.IsTotal && !headerCell.IsToggleVisible)
			{
				// Total members whose toggle is hidden get " Total" appended to their caption.
				value += " Total";
			}

			if (colSpan > 1 || rowSpan > 1)
			{
				// The merge covers rowSpan rows down and colSpan columns right from the header's
				// cell.
				sheet[column, rowIndex, column + rowSpan - 1, rowIndex + colSpan - 1].Merge();
			}

			sheet[column, rowIndex].Text = value;
			sheet[column, rowIndex].CellStyle.Font.Bold = true;
		}

		foreach (PivotRowHeaderCell headerCell in pivotGrid.GridLayout.RowHeaderCells)
		{
			colSpan = headerCell.ColumnSpan;
			// Row headers sit left of the data: the sheet column comes from the header column's
			// panel position, and the sheet row is the data row's index plus 1 plus topHeaderRow.
			rowIndex = 1 + pivotGrid.GridLayout.PrivateColumnsForRowPanel.IndexOf(headerCell.Column as PivotHeaderColumn);
			rowSpan = headerCell.RealRowSpan;
			var column = 1 + pivotGrid.GridLayout.Rows.IndexOf(headerCell.Row as PivotDataRow) + topHeaderRow;
			value = headerCell.Member.Caption;

			// *syncfusion* get the text for total column
			if (headerCell.Member.IsTotal && !headerCell.IsToggleVisible)
			{
				value += " Total";
			}

			if (colSpan > 1 || rowSpan > 1)
			{
				sheet[column, rowIndex, column + rowSpan - 1, rowIndex + colSpan - 1].Merge();
			}

			sheet[column, rowIndex].Text = value;
			sheet[column, rowIndex].CellStyle.Font.Bold = true;
		}

		// Export the data rows
		{
			// Data cell (r, c), counted from 1, goes to sheet row r + topHeaderRow and column c +
			// leftHeaderCol: with 2 header rows and 1 header column, the first cell lands at row
			// 3, column 2.
			var rowNo = 1;
			foreach (PivotDataRow row in pivotGrid.GridLayout.Rows)
			{
				var colNo = 1;
				foreach (PivotCell cell in row.Cells)
				{
					if (cell.Data != null)
					{
						var cellValue = ((ICell)cell.Data).Value;
						try
						{
							// Values that convert to double are stored as numbers; a
							// FormatException falls back to the value's text.
							sheet[rowNo + topHeaderRow, colNo + leftHeaderCol].Number = Convert.ToDouble(cellValue);
						}
						catch(FormatException)
						{
							sheet[rowNo + topHeaderRow, colNo + leftHeaderCol].Value = cellValue.ToString();
						}
					}
					// colNo advances for empty cells too, keeping each value under its header
					// column.
					colNo++;
				}
				rowNo++;
			}
		}
		// Resize columns to remove unnecessary whitespace.
		sheet[1, 1, sheet.Rows.Length, sheet.Columns.Length].AutofitColumns();

		// Restores compact layout only if it was on when export began.
		if (isCompactLayout)
		{
			pivotGrid.AllowCompactLayout = true;
		}
		return workbook;
	}

	[Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
	public static IRange? GetGridStart(string key, IWorkbook wb)
	{
		// Returns the first cell, in worksheet order, whose text contains the key, or null when no
		// sheet has it.
		IRange? posPUPPlans = null;
		foreach (IWorksheet sheet in wb.Worksheets)
		{
			posPUPPlans = FindText(sheet.Range, key);
			if (posPUPPlans != null)
			{
				break;
			}
		}
		return posPUPPlans;
	}
}
