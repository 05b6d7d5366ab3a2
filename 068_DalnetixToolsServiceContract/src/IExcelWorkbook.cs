/*
 * Declares a spreadsheet workbook over byte-array content: loading it, filling placeholders from
 * merge-field dictionaries or data tables, finding and editing cells, and exporting bytes,
 * optionally as PDF. Load, the Replace methods and Export act on held state, while FillExcel takes
 * content and returns bytes in one call.
 */
using System.Collections.Generic;
using System.Data;

namespace Dalnetix.Tools.Service.Contract
{
    public interface IExcelWorkbook
    {
        byte[] FillExcel(byte[] content, Dictionary<string, object> mergeFields, List<Dictionary<string, object>> itemMergeFields);

        void Load(byte[] content = null);

        void ReplacePlaceholders(Dictionary<string, object> mergeFields);

        void ReplaceItemPlaceholders(List<Dictionary<string, object>> itemMergeFields, string startPlaceholder = "[GRID_START]");

        void ReplaceItemPlaceholdersByDataTable(List<Dictionary<string, object>> itemMergeFields, string startPlaceholder = "[GRID_START]");

        void ReplaceItemPlaceholdersByDataTable(dynamic dataTable, string startPlaceholder = "[GRID_START]");

        /// <summary>
        /// The returned cell is the type that CellSetValue and CellCopy take.
        /// </summary>
        Dto.ExcelCell FindText(string value);
 
        void CellSetValue(Dto.ExcelCell cell, object value, bool numberAsDouble = false, string format = null);

        void CellCopy(Dto.ExcelCell cell, int destRowIndex, int destColumnIndex);

        void SetRowBackground(int sheetNo, int rowIndex, int upToColumnIndex, string color);

        /// <summary>
        /// A call to Export() with no argument binds to this overload, not the optional-parameter
        /// one.
        /// </summary>
        byte[] Export();
        byte[] Export(bool exportpdf = false);

        byte[] ExportToPdf(IDictionary<string, object> settings);

        byte[] FillExcelWithDataTable(System.Collections.Generic.List<object> list);

        byte[] FillExcelWithDataTable(DataSet dataSet);

        List<string> ListItemPlaceholders(string startPlaceholder = "[GRID_START]");
    }
}
