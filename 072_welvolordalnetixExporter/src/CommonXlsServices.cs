/*
 * Static helpers over the Syncfusion XlsIO API for opening or creating workbooks, finding cells by
 * text, replacing placeholders and writing typed cell values with number formats. Delegate
 * properties act as hooks that outside code assigns and only this assembly reads; for example, the
 * contracts exporter asks GetFilename for a file name. Public writers route through the private
 * CellSetValue, which picks the cell formatting from the runtime type of the value.
 */
using TelsaVio.Core.Values;
using welvolor.Common.Utils;
using System;
using System.Collections.Generic;
using System.IO;

using Syncfusion.XlsIO;

namespace welvolor.dalnetix.Exporter
{
  public static class CommonXlsServices
  {
		public static Action<IWorkbook> AddSeedToExportedFile
		{
			internal get;
			set;
		}

		public static Func<string> GetEncryptedDirectory
		{
			internal get;
			set;
		}

		public static Func<string, string> GetFilename
		{
			internal get;
			set;
		}

		public static Func<UserVO> GetDataOwner
		{
			internal get;
			set;
		}

		public static Func<string> GetCurrentUserName { get; set; }

    [Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
		public static IRange FindCellByValue(IWorksheet sheet, string value)
    {
      // A null sheet or an empty search text returns null without searching.
      if (sheet == null || string.IsNullOrEmpty(value))
        return null;

      return sheet.FindFirst(value, ExcelFindType.Text);
    }

    [Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
		public static IWorkbook OpenWorkbook(ExcelEngine excelEngine, string path)
    {
      var ExcelApp = excelEngine.Excel;
      try
      {
        // A missing file and any failure while opening both yield a fresh one-sheet workbook, so
        // callers cannot tell an unreadable file from an absent one.
        if (File.Exists(path))
        {
          using (var fileStream = File.OpenRead(path))
          {
            return ExcelApp.Workbooks.Open(fileStream, ExcelOpenType.Automatic);
          }
        }
        else
        {
          return CreateNewWorkbook(ExcelApp);
        }
      }
      catch
      {
        return CreateNewWorkbook(ExcelApp);
      }
    }

    [Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
		public static IWorkbook OpenWorkbook(ExcelEngine excelEngine, byte[] data)
    {
      var ExcelApp = excelEngine.Excel;
      try
      {
        // Null data, like any exception while opening, falls back to a new workbook.
        if (data != null)
        {
          return ExcelApp.Workbooks.Open(new MemoryStream(data), ExcelOpenType.Automatic);
        }
        else
        {
          return CreateNewWorkbook(ExcelApp);
        }
      }
      catch
      {
        return CreateNewWorkbook(ExcelApp);

      }
    }

    [Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
    public static IWorkbook CreateNewWorkbook(IApplication application)
    {
      // Creates the workbook with exactly one worksheet.
      return application.Workbooks.Create(1);
    }

    [Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
		public static void ReplacePlaceholders(IWorksheet sheet,
    Dictionary<string, object> pDictItems)
    {
      foreach (KeyValuePair<string, object> rItem in pDictItems)
      {
        // The search restarts after every write, so each cell matching the key is overwritten
        // until none is left. This loop ends only if the written value no longer matches the key.
        IRange cell = sheet.FindFirst(rItem.Key, ExcelFindType.Text);
        while (cell != null)
        {
          CellSetValue(cell, rItem.Value);
          cell = sheet.FindFirst(rItem.Key, ExcelFindType.Text);
        }
      }
    }

    [Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
		public static IRange FindCellByValue(IWorkbook workbook, string value)
    {
      if (workbook == null || string.IsNullOrEmpty(value))
        return null;

      // Sheets are searched in workbook order, and the first match wins.
      foreach (var ws in workbook.Worksheets)
      {

        var cell = CommonXlsServices.FindCellByValue(ws, value);
        if (cell != null)
          return cell;
      }

      return null;
    }

    [Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
		public static IRange FindText(IRange cells, string text)
    {
      return cells.FindFirst(text, ExcelFindType.Text);
    }

    /// <summary>
    /// Nastaví hodnotu do buňky pomocí indexů.
    /// </summary>
    /// <param name="isRelative">zda indexy jsou relativní k aktuální buňce nebo absolutní k listu</param>
    /// <param name="rowIndex">řádek v listu excel</param>
    /// <param name="columnIndex">sloupěc v listu excel</param>
    /// <param name="value">Hodnota k vložení</param>
    [Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
		public static void CellSetValue(IRange cells, int rowIndex, int columnIndex, object value = null, bool isRelative = false, ExcelDataFormat dataFormat = ExcelDataFormat.Unknown)
    {
      if (cells == null)
        return;

      IRange cell = null;

      if (isRelative)
      {
        // Relative indexes are 1-based from the top-left of the range. For a range starting at row
        // 5, column 3, rowIndex 2 and columnIndex 3 address row 6, column 5.
        cell = cells[cells.Row + rowIndex - 1, cells.Column + columnIndex - 1];
      }
      else
      {
        cell = cells[rowIndex, columnIndex];
      }

      CellSetValue(cell, value, dataFormat);

    }

    [Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
		private static void CellSetValue(IRange cell, object value, ExcelDataFormat dataFormat = ExcelDataFormat.Unknown)
    {
      if (cell == null)
        return;
      // The runtime type of value chooses the handling: ints get a space-grouped integer format
      // and decimals are written with no format change. Doubles are handled below, and anything
      // else, null included, goes to Value2.
      if (value is string)
      {
        cell.Text = value == null ? string.Empty : value.ToString();
      }
      else if (value is int)
      {
        cell.Number = Convert.ToDouble(value);
        cell.NumberFormat = "### ### ##0";
      }
      else if (value is decimal)
      {
        cell.Number = Convert.ToDouble(value);
      }
      else if (value is double)
      {
        int intValue;
        // A double counts as whole when its string form parses as an int. 42.0 prints as "42" and
        // gets the integer format unless AsDouble was requested; 42.5 prints as "42.5", fails the
        // parse and gets two decimals. A whole number beyond the int range also fails and gets two
        // decimals.
        if (int.TryParse(value.ToString(), out intValue))
        {
          cell.Number = Convert.ToDouble(value);
          if (dataFormat == ExcelDataFormat.AsDouble)
          {
            cell.NumberFormat = "#,##0.00";
          }
          else
          {
            cell.NumberFormat = "### ### ##0";
          }
        }
        else
        {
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
		public static object CellGetValue(IRange cells, int rowIndex, int columnIndex)
    {
      if (cells == null)
        return null;
      IRange cell = cells[rowIndex, columnIndex];
      if (cell == null)
        return null;
      // Returns the raw stored value, not the displayed text.
      return cell.Value2;
    }

    [Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
		public static IRange GetGridStart(string key, IWorkbook wb)
    {

      IRange r = null;
      // Returns the first match found, searching sheet by sheet; null when no sheet has the key.
      foreach (IWorksheet sheet in wb.Worksheets)
      {
        r = FindText(sheet.Range, key);
        if (r != null)
          break;
      }
      return r;
    }

    [Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
		public static void CellCopy(IRange cells, int srcRowIndex, int srcColumnIndex, int destRowIndex, int destColumnIndex)
    {
      if (cells == null)
        return;
      IRange srcCell = cells[srcRowIndex, srcColumnIndex];
      IRange destCell = cells[destRowIndex, destColumnIndex];
      if (srcCell == null || destCell == null)
        return;
      // Copying goes through CopyTo, so both cells must exist or nothing happens.
      srcCell.CopyTo(destCell);
    }

    [Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
		public static void SetCellFormatString(IRange cells, int rowIndex, int columnIndex, string format)
    {
      if (cells == null || format == null || format == "")
        return;
      IRange cell = cells[rowIndex, columnIndex];
      if (cell == null)
        return;
      cell.NumberFormat = format;
    }

    [Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
		public static void SetRowBackground(IRange cells, int rowIndex, int upToColumnIndex, System.Drawing.Color color)
    {
      if (cells == null)
        return;
      // Colors columns 1 through upToColumnIndex inclusive; a value below 1 colors nothing.
      for (int i = 1; i <= upToColumnIndex; i++)
      {
        IRange cell = cells[rowIndex, i];
        if (cell != null)
          cell.CellStyle.Interior.Color = GetSyncfusionColor(color);
      }
    }

		internal static Syncfusion.Drawing.Color GetSyncfusionColor(System.Drawing.Color color)
    {
      // This packs the colour as a Win32 COLORREF (0x00BBGGRR) and drops alpha. For example, R=1,
      // G=2, B=3 gives 1 + 512 + 196608 = 197121.
      int colValue = color.R + (color.G * 256) + (color.B * 256 * 256);
      return Syncfusion.Drawing.ColorTranslator.FromWin32(colValue);
    }

    [Obsolete("Use Dalnetix.Tools.ExcelWorkbook instead")]
		public enum ExcelDataFormat
    {
      Unknown,
      AsInt,
      AsDouble,
      AsDate,
      AsString
    }


  }
}
