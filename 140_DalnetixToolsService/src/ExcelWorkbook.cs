/*
 * Fills, builds and exports Excel workbooks with Syncfusion XlsIO. All instances share one static
 * engine, but each instance holds its own current workbook in _workbook. Load or one of the
 * FillExcelWithDataTable methods must run before any other member, because every other method
 * reads _workbook. Templates mark places with bracketed text such as "[NAME]", and a
 * "[GRID_START]" cell marks where a table of repeated rows begins. The placeholder routines find
 * that text and overwrite whole cells with typed values. Export and ExportToPdf then serialize the
 * current workbook to xlsx or PDF bytes.
 */
using Dalnetix.Tools.Service.Contract;
using Dalnetix.Tools.Service.Contract.Dto;
using Serilog;
using System.Collections;
using System.ComponentModel;
using System.Data;
using Syncfusion.XlsIO;
using Syncfusion.Pdf;
using Syncfusion.XlsIORenderer;
using Syncfusion.Drawing;

namespace Dalnetix.Tools.Service;

public class ExcelWorkbook : IExcelWorkbook
{
    private static readonly ILogger Log = Serilog.Log.ForContext<ExcelWorkbook>();

    private IWorkbook _workbook;

    /// <summary>
    /// A single application object shared by every instance; each instance opens or creates its
    /// workbooks through it.
    /// </summary>
    public static IApplication Excel = new ExcelEngine().Excel;

    public ExcelWorkbook()
    {
    }

    public byte[] FillExcel(byte[] content, Dictionary<string, object> mergeFields,
        List<Dictionary<string, object>> itemMergeFields)
    {
        // The order matters: the scalar fields are replaced before the grid, so keys shared by
        // both are used up in the header area first.
        Load(content);
        ReplacePlaceholders(mergeFields);
        ReplaceItemPlaceholders(itemMergeFields);

        return Export();
    }

    public void Load(byte[] content = null)
    {
        // With no content, a new empty workbook is created instead of parsing bytes.
        if (content == null)
        {
            _workbook = Excel.Workbooks.Create();
            return;
        }

        var stream = new MemoryStream(content);
        Log.Information("Stream length: {0}, position: {1}", stream.Length, stream.Position);
        _workbook = Excel.Workbooks.Open(stream);
        Log.Information("Workbook successfully loaded");
    }

    public void ReplacePlaceholders(Dictionary<string, object> mergeFields)
    {
        // Every field is searched across every sheet's used range, so one key fills all of its
        // occurrences in the workbook.
        foreach (var field in mergeFields)
        {
            foreach (var sheet in _workbook.Worksheets)
            {
                ReplacePlaceholder(sheet.UsedRange, field);
            }
        }
    }

    /// <summary>
    /// Sort of mail merge for Excel, expected format: table is created by user, it contains at least two or three lines:
    /// first with placeholders for column headings (e.g. '[NO]' or '[INDIVIDUAL_CODE]')
    /// second contains column headings when filling excel,
    /// third in the example contains placeholders for column contents
    /// </summary>
    /// <param name="itemMergeFields">List of column values</param>
    public void ReplaceItemPlaceholders(List<Dictionary<string, object>> itemMergeFields,
        string startPlaceholder = "[GRID_START]")
    {
        var cell = FindText(startPlaceholder);
        if (cell == null)
            return;

        // The marker cell is cleared because its row becomes the first item row.
        CellSetValue(cell, string.Empty);

        var worksheet = _workbook.Worksheets[cell.SheetNo];

        // The template row sits just below the marker. For 3 items with the marker on row 5, one
        // row is inserted at 6, which pushes the template to row 7 (5+3-1). Row 7 is then copied
        // onto rows 5 and 6, so rows 5 to 7 each hold the template.
        if (itemMergeFields.Count > 1)
        {
            if (itemMergeFields.Count > 2)
            {
                // FormatAsBefore gives the new rows the formatting of the row above them.
                worksheet.InsertRow(cell.Row + 1, itemMergeFields.Count - 2, ExcelInsertOptions.FormatAsBefore);
            }

            var rangeSource = worksheet.Range[
                cell.Row + itemMergeFields.Count - 1, 1,
                cell.Row + itemMergeFields.Count - 1, 255];

            for (var i2 = 0; i2 < itemMergeFields.Count - 1; i2++)
            {
                var rangeDest = worksheet.Range[cell.Row + i2, 1, cell.Row + i2, 255];
                rangeSource.CopyTo(rangeDest);
            }
        }
        else
        {
            // With one item or none, deleting the marker row moves the template row up into its
            // place. With an empty list, no row is filled afterwards.
            worksheet.DeleteRow(cell.Row);
        }

        // cell.Row is one-based, while Rows is indexed from zero, so Rows[cell.Row - 1] is the
        // marker's own sheet row.
        var row = cell.Row - 1;

        for (var i = 0; i < itemMergeFields.Count; i++)
        {
            var itemMergeField = itemMergeFields[i];

            // for each row check for each key and generate new row
            foreach (var field in itemMergeField)
            {
                ReplacePlaceholder(worksheet.Rows[row + i], field);
            }

            //for each row add number 
            ReplacePlaceholder(
                worksheet
                .Rows[row + i],
                new KeyValuePair<string, object>("[NO]", i + 1));
        }
    }

    public void ReplaceItemPlaceholdersByDataTable(List<Dictionary<string, object>> itemMergeFields,
        string startPlaceholder = "[GRID_START]")
    {
        var cell = FindText(startPlaceholder);
        if (cell == null)
            return;

        DataTable dt = new DataTable();

        var worksheet = _workbook.Worksheets[cell.SheetNo];

      
        // Column names come from the non-empty cell values of Rows[cell.Row]. Dictionary keys that
        // match no column are ignored, and columns with no key stay null.
        if (itemMergeFields.Count > 0)
        {
            //Get columns
            for (int i = 0; i < worksheet.Columns.Length; i++)
             {
                if (!string.IsNullOrEmpty(worksheet.Rows[cell.Row].Cells[i].Value))
                {
                    dt.Columns.Add(worksheet.Rows[cell.Row].Cells[i].Value);
                }
            }
                
        }
        else
        {
            worksheet.DeleteRow(cell.Row);
        }

        for (int i = 0; i < itemMergeFields.Count; i++)
        {
            var val = new object[dt.Columns.Count];


            var tmp = itemMergeFields[i];

            foreach (DataColumn column in dt.Columns)
            {
                if (tmp.ContainsKey(column.ColumnName))
                    val[column.Ordinal] = tmp[column.ColumnName];
            }

            dt.Rows.Add(val);

        }

        // The data goes in without a header row, starting at the marker cell.
        worksheet.ImportDataTable(dt, false, cell.Row, cell.Column);
    }

    public void ReplaceItemPlaceholdersByDataTable(object dataTable,
        string startPlaceholder = "[GRID_START]")
    {
        var cell = FindText(startPlaceholder);
        if (cell == null)
            return;

        DataTable dt = dataTable as DataTable;

        var worksheet = _workbook.Worksheets[cell.SheetNo];

        //Remove header row
        worksheet.DeleteRow(cell.Row);

        // Rows shift up after the first deletion, so this removes the row that was first two below
        // the marker; the row that was just below it now sits at cell.Row.
        worksheet.DeleteRow(cell.Row + 1);

        worksheet.ImportDataTable(dt, false, cell.Row, cell.Column);
    }

    /// <summary>
    /// Find text in the worksheet and return it's location
    /// </summary>
    /// <param name="value">Value to be found</param>
    /// <returns>Returns object ExcelCell which identifies location of the value in the workbook (worksheet number, row index and column index)</returns>
    public ExcelCell FindText(string value)
    {
        // Sheets are searched in order, and the first text match in the first sheet that has one
        // is returned.
        for (var i = 0; i < _workbook.Worksheets.Count; i++)
        {
            var range = _workbook.Worksheets[i].Range.FindFirst(value, ExcelFindType.Text);
            if (range != null)
            {
                return new ExcelCell(i, range.Row, range.Column);
            }
        }

        return null;
    }

    public void CellSetValue(ExcelCell cell, object value, bool numberAsDouble = false, string format = null)
    {
        CellSetValue(GetCell(cell), value, numberAsDouble, format);
    }

    public void CellCopy(ExcelCell cell, int destRowIndex, int destColumnIndex)
    {
        var worksheet = _workbook.Worksheets[cell.SheetNo];

        var rangeSource = worksheet[cell.Row, cell.Column];
        var rangeDest = worksheet[destRowIndex, destColumnIndex];

        rangeSource.CopyTo(rangeDest);
    }

    /// <summary>
    /// Set background color of a whole row
    /// </summary>
    /// <param name="sheetNo">Sheet index</param>
    /// <param name="rowIndex">Row index</param>
    /// <param name="upToColumnIndex">Row index limiting an area to colorize</param>
    /// <param name="color">Colorize color (in HTML hexadecimal representation or 16 ANSI colors)</param>
    public void SetRowBackground(int sheetNo, int rowIndex, int upToColumnIndex, string color)
    {
        if (string.IsNullOrEmpty(color))
            throw new ArgumentNullException(nameof(color));
        Color colorStruct;
        // A leading '#' marks HTML hex notation; anything else is treated as a known color name.
        if (color[0]=='#')
            colorStruct = ColorTranslator.FromHtml(color);
        else
            colorStruct = GetColorFromName(color);

        // Columns 1 to upToColumnIndex inclusive are colored, so passing 0 colors nothing.
        for (var c = 1; c <= upToColumnIndex; c++)
        {
            var cell = _workbook.Worksheets[sheetNo][rowIndex, c];
            
            if (cell != null)
            {
                cell.CellStyle.Interior.Color = colorStruct;
            }
        }
    }

    private static Color GetColorFromName(string colorName)
    {
        var color = System.Drawing.Color.FromName(colorName);
        // Packs the channels in Win32 order with red in the low byte; for example, "Red" (255,0,0)
        // gives 255.
        return ColorTranslator.FromWin32(color.R + 256 * color.G + 256 * 256 * color.B);
    }

    private void ReplacePlaceholder(IRange range, KeyValuePair<string, object> pair)
    {
        // Each found cell is overwritten completely, and the search runs again until the key no
        // longer appears in the range.
        var cell = range.FindFirst(pair.Key, ExcelFindType.Text);
        while (cell != null)
        {
            CellSetValue(cell, pair.Value);
            cell = range.FindFirst(pair.Key, ExcelFindType.Text);
        }
    }

    private IRange GetCell(ExcelCell cell)
    {
        return _workbook.Worksheets[cell.SheetNo][cell.Row, cell.Column];
    }

    private static void CellSetValue(IRange cell, object value, bool numberAsDouble = false, string format = null)
    {
        if (cell == null)
            return;

        // Value type decides how the cell is written, and any explicit format given in the call
        // overrides the chosen one at the end.
        if (value is string)
            cell.Text = (string)value;
        else if (value is int)
        {
            cell.Number = Convert.ToDouble((int)value);
            cell.NumberFormat = "### ### ##0";
        }
        else if (value is decimal)
        {
            cell.Number = Convert.ToDouble((decimal)value);
        }
        else if (value is double)
        {
            // A double counts as whole when its text parses as an int. For example, 5.0 prints as
            // "5" and gets integer grouping unless numberAsDouble is set, while 5.25 keeps two
            // decimals.
            if (int.TryParse(value.ToString(), out var v))
            {
                cell.Number = Convert.ToDouble((double)value);
                cell.NumberFormat = numberAsDouble ? "#,##0.00" : "### ### ##0";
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

        if (!string.IsNullOrEmpty(format))
            cell.NumberFormat = format;
    }

    /// <summary>
    /// A call with no arguments binds to this parameterless overload, not to Export(bool).
    /// </summary>
    public byte[] Export()
    {
        var stream = new MemoryStream();
        _workbook.Version = ExcelVersion.Xlsx;
        _workbook.SaveAs(stream);
        return stream.ToArray();
    }

    /// <summary>
    /// Exports document to workbook file format (.xlsx)
    /// </summary>
    /// <param name="exportpdf">if exportpdf is true output is converted to PDF</param>
    /// <returns>Byte array of exported excel or pdf</returns>
    public byte[] Export(bool exportpdf = false)
    {
        byte[] outputDocument;
        using (var exportStream = new MemoryStream())
        {
            if (!exportpdf)
            {
                _workbook.Version = ExcelVersion.Xlsx;
                _workbook.SaveAs(exportStream);
            }
            else
            {
                // The PDF route renders the workbook with default settings and does not change its
                // Version.
                XlsIORenderer render = new XlsIORenderer();
                PdfDocument pdfDocument = render.ConvertToPDF(_workbook);
                pdfDocument.Save(exportStream);
            }

            outputDocument = exportStream.ToArray();
        }

        return outputDocument;
    }

    
    public byte[] ExportToPdf(IDictionary<string, object> settings)
    {
        byte[] outputDocument;
        using (var exportStream = new MemoryStream())
        {
            
            //Instantiate the Excel to PDF rendering implementation.
            XlsIORenderer renderer = new XlsIORenderer();

            PdfDocument pdfDocument;
            
            if (settings == null)
            {
                pdfDocument = renderer.ConvertToPDF(_workbook);
            }
            else
            {

                XlsIORendererSettings rendererSettings = new XlsIORendererSettings
                {
                    TemplateDocument = new PdfDocument(),
                };


                // Margins are parsed with float.Parse under the current culture, so a decimal
                // separator that does not match it throws.
                if (settings.ContainsKey("MARGIN_LEFT"))
                {
                    var v = float.Parse(settings["MARGIN_LEFT"].ToString());
                    rendererSettings.TemplateDocument.PageSettings.Margins.Left = v;
                }
                if (settings.ContainsKey("MARGIN_RIGHT"))
                {
                    var v = float.Parse(settings["MARGIN_RIGHT"].ToString());
                    rendererSettings.TemplateDocument.PageSettings.Margins.Right = v;
                }

                if (!settings.TryGetValue("SCALING", out var scaling))
                    scaling = "None";

                // A SCALING value that names a LayoutOptions member, case-sensitively, is used as
                // is. Otherwise "Automatic" in any case gives FitSheetOnOnePage and anything else
                // gives FitAllColumnsOnOnePage.
                if (!Enum.TryParse(scaling.ToString(), out LayoutOptions layoutOptios))
                {
                    rendererSettings.LayoutOptions = "Automatic".Equals(scaling.ToString(), StringComparison.InvariantCultureIgnoreCase) ? LayoutOptions.FitSheetOnOnePage : LayoutOptions.FitAllColumnsOnOnePage;
                }
                else
                {
                    rendererSettings.LayoutOptions = layoutOptios;
                }

                rendererSettings.TemplateDocument.PageSettings.Size = PdfPageSize.A4;

                pdfDocument = renderer.ConvertToPDF(_workbook, rendererSettings);
            }


            pdfDocument.Save(exportStream);

            outputDocument = exportStream.ToArray();
        }

        return outputDocument;
    }

    /// <summary>
    /// Fill excel with data table. Data table wroks only whole numbers.
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public byte[] FillExcelWithDataTable(List<Object> list)
    {
        _workbook = Excel.Workbooks.Create();
        // Adds one more worksheet to the newly created workbook; the data goes only into the
        // first.
        _workbook.Worksheets.Create();

        // Column headers are written on row 1 and data begins at row 2.
        _workbook.Worksheets[0].ImportDataTable(ToDataTable(list), true,
                           1, 1);
    
        return Export();
    }

   

    /// <summary>
    /// Fill excel with data table. Result is more numbers for import. Dataset represents multiple worksheets.
    /// </summary>
    /// <param name="dataSet"></param>
    /// <returns></returns>
    public byte[] FillExcelWithDataTable( DataSet dataSet)
    {

        _workbook = Excel.Workbooks.Create();
       
        var i = 0;
        foreach ( DataTable dt in dataSet.Tables)
        {
            // Sheets that already exist are reused, and new ones are created only when there are
            // more tables than sheets.
            if (_workbook.Worksheets.Count <= i)
            {
                _workbook.Worksheets.Create();
            }

            // Each sheet is named after its table.
            _workbook.Worksheets[i].Name = dt.TableName;

            _workbook.Worksheets[i].ImportDataTable(dt, true, 1, 1);

            _workbook.Worksheets[i].UsedRange.AutofitColumns();

            i++;
        }

        return Export();
    }

    public static DataTable ToDataTable<T>(IList<T> data)
    {
        PropertyDescriptorCollection props =
            TypeDescriptor.GetProperties(typeof(T));
        DataTable table = new DataTable();
        for (int i = 0; i < props.Count; i++)
        {
            PropertyDescriptor prop = props[i];
            // Nullable property types are unwrapped, because DataTable columns cannot use
            // Nullable<T>; an int? property gives an int column.
            table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
        }
        // One buffer is reused for every row, because Rows.Add copies its values into a new
        // DataRow.
        object[] values = new object[props.Count];
        foreach (T item in data)
        {
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = props[i].GetValue(item);
            }
            table.Rows.Add(values);
        }

        return table;
    }

    public List<string> ListItemPlaceholders(string startPlaceholder = "[GRID_START]")
    {
        var t = new List<string>();

        var cell = FindText(startPlaceholder);
        if (cell == null)
            return t;

        var worksheet = _workbook.Worksheets[cell.SheetNo];

        var row = worksheet.Rows[cell.Row];

        for (int i = 1; i <= row.Columns.Length; i++)
        {
            // Names are read from the row just below the marker, and the brackets are stripped, so
            // "[NO]" becomes "NO"; empty cells are skipped.
            var value = worksheet[cell.Row + 1, i].Text;
            if (value != null)
            {
                value = value.TrimStart('[').TrimEnd(']');
                if (value != string.Empty)
                {
                    t.Add(value);
                }
            }
        }

        return t;
    }
}
