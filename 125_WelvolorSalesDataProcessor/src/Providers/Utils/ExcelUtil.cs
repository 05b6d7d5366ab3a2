/*
 * Wraps the spreadsheet library to open workbooks, export a sheet to a DataTable, save a DataTable
 * to a new file and read rows into T objects through a loader. Read(filename) opens the sheet,
 * optionally drops named columns, exports the data and closes the workbook, and Read<T> builds on
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Syncfusion.XlsIO;

namespace Welvolor.SalesDataProcessor.Providers.Utils;

public static class ExcelUtil
{
    public static IWorksheet OpenSheet(string filename, string sheetName = null, string password = null)
    {
        var workbook = Open(filename, password);

        // Takes the first sheet named sheetName, or the first sheet when no name is given, and an
        // unmatched name falls back to sheet index 0.
        var sheet = workbook.Worksheets.FirstOrDefault(w => sheetName == null || w.Name == sheetName);
        return sheet ?? workbook.Worksheets[0];
    }

    public static DataTable Read(IWorksheet sheet)
    {
        // Exports from cell (1,1) across all rows and columns, using the first row as column names
        // and formula results instead of formulas.
        return sheet.ExportDataTable(1, 1, sheet.Rows.Length, sheet.Columns.Length,
            ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ComputedFormulaValues);
    }
    
    public static DataTable Read(string filename, string sheetName = null, List<string> ExcelColumnsToDelete = null)
    {
        var activeSheet = OpenSheet(filename, sheetName);

        if (ExcelColumnsToDelete != null)
        {
            //Creates Excel Table with the given range (i.e entire UsedRange)
            var excelColumns = activeSheet.ListObjects.Create("Table1", activeSheet.UsedRange).Columns;
            var excelColumnIndexToDelete = new List<int>();
            foreach (var column in excelColumns)
            {
                //Check and delete columns which are not required for processing according to input
                if (ExcelColumnsToDelete.Contains(column.Name))
                {
                    excelColumnIndexToDelete.Add(column.Index);
                }
            }
            // Deleting from the highest index down keeps the remaining indices valid: for columns
            // 2 and 4, removing 4 first leaves 2 in place, whereas removing 2 first would move 4
            // to 3.
            foreach (var columnIndex in excelColumnIndexToDelete.OrderByDescending(c => c))
            {
                activeSheet.DeleteColumn(columnIndex, 1);
            }
        }
        
        //Export the Excel Table into a DataTable
        var dataTable = Read(activeSheet);
        // The workbook is closed only after the DataTable has been filled.
        activeSheet.Workbook.Close();
        return dataTable;
    }
    
    public static void SaveDataTable(string filename, DataTable data)
    {
        using ExcelEngine excelEngine = new ExcelEngine();
        // Builds a one-sheet workbook and imports the table at A1 with column names as the header
        // row.
        IWorkbook workbook = excelEngine.Excel.Workbooks.Create(1);
        IWorksheet workSheet = workbook.Worksheets[0];
        workSheet.ImportDataTable(data, true, 1, 1);
        // Create truncates an existing file, so no bytes from a longer file remain past the
        // new content.
        using (FileStream FileStream = File.Create(filename))
            workbook.SaveAs(FileStream);        
    }
    
    public static IWorkbook Open(string filename, string password = null)
    {
        using var fs = File.OpenRead(filename);

        var excelEngine = new ExcelEngine();
        if (password != null)
        {
            // The handler answers every password prompt with the given password, and without a
            // password no handler is attached.
            excelEngine.Excel.Application.OnPasswordRequired += (sender, args) =>
            {
                args.NewPassword = password;
            };
        }
        var workbook = excelEngine.Excel.Application.Workbooks.Open(fs, ExcelOpenType.Automatic);
        return workbook;
    }

    public static IEnumerable<T> Read<T>(string filename, Action<string, object, T> loadCellFund) where T: InputRow, new()
    {
        var dt = Read(filename);
        foreach (DataRow row in dt.Rows)
        { 
            var parsed = new T();
            
            //Iterate through the column data set for each row in DataTable/Excel
            foreach (DataColumn column in dt.Columns)
            {
                var val = row[column];
                if (val != DBNull.Value && val != null)
                {
                    loadCellFund(column.ColumnName, val, parsed);
                }
            }

            yield return parsed;
        }
    }

    public static IWorkbook CreateWorkbook()
    {
        var excelEngine = new ExcelEngine();
        var workbook = excelEngine.Excel.Workbooks.Create(1);
        // New workbooks are set to the Excel 2013 format.
        workbook.Version = ExcelVersion.Excel2013;
        return workbook;
    }

    public static void AutofitColumns(this IWorksheet sheet)
    {
        for (var i = 1; i <= sheet.Columns.Length; i++)
        {
            // Each column is autofitted on its own, so an exception on one column is swallowed and
            // the loop goes on with the next.
            try
            {
                sheet.AutofitColumn(i);
            } 
            catch (Exception e)
            {
                // ignore
            }
        }
    }
}
