/*
 * Exports an Infragistics UltraGrid to an Excel workbook through one shared
 * UltraGridExcelExporter, reached via the lazily created Instance singleton. MyExport first
 * changes the grid itself by adding a hidden color column, clearing formulas, hiding minimum-date
 * cells and truncating long values; these changes stay on the grid after the export. Exporter
 * events, subscribed once in the constructor, finish the work. BeginExport reveals the color
 * column using the static _hidden flag that MyExport set. InitializeColumn maps .NET number
 * formats to Excel formats and applies the date format from the options that MyExport stored.
 */
using System.Globalization;
using System.Reflection;
using System.Threading;
using Dalnetix.Common.Service.Contract.Settings;
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Documents.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Serilog;
using System;
using System.Drawing;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
    public class ExcelExport
    {

        private static readonly ILogger log = Serilog.Log.ForContext(MethodInfo.GetCurrentMethod().DeclaringType);
        private static ExcelExport _instance = null;
        private static UltraGridExcelExporter _excelExporter = new UltraGridExcelExporter();
        /// <summary>
        /// Set by MyExport when it fills HiddenColumn, then read and cleared by
        /// ExcelExporter_BeginExport so the column is revealed for that export only.
        /// </summary>
        private static bool _hidden = false;
        public Workbook ExportedWorkbook{ get; set; }
        /// <summary>
        /// Holds the last non-null options passed to MyExport. A later call with null options does
        /// not reset it, so an earlier date format still applies.
        /// </summary>
        public ExcelExportOptions _ExportOption;

        /// <summary>
        /// The constructor runs once through Instance, so each handler is attached to the static
        /// exporter only once.
        /// </summary>
        private ExcelExport()
        {
            _excelExporter.BeginExport += new BeginExportEventHandler(ExcelExporter_BeginExport);
            _excelExporter.InitializeColumn += new InitializeColumnEventHandler(OnInitializeColumnDataExcelExporter);
            _excelExporter.HeaderCellExporting += new HeaderCellExportingEventHandler(_excelExporter_HeaderCellExporting);
            
        }

        public static ExcelExport Instance
        {

            get
            {
                if (_instance == null)
                {
                    _instance = new ExcelExport();
                }
                return _instance;
            }

        }

        /// <summary>
        /// Errors are logged, not rethrown. The thread culture is always restored in finally.
        /// </summary>
        public void MyExport(UltraGrid ug, string filename, ExcelExportOptions options)
        {
            CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                // Runs only when the first row has a row-selector back color. Each row's selector
                // color is copied into a hidden leading column, so the colors travel into the
                // export as cell colors.
                if (ug.Rows.Count>0 && ug.Rows[0].RowSelectorAppearance.BackColor != Color.Empty)
                {
                    ug.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
                    if (!ug.DisplayLayout.Bands[0].Columns.Contains("HiddenColumn"))
                    {
                        // Any error from adding the column is ignored, and the lines below then
                        // index the column by key.
                        try
                        {
                            ug.DisplayLayout.Bands[0].Columns.Add("HiddenColumn");
                        }
                        catch { }
                    }
                    ug.DisplayLayout.Bands[0].Columns["HiddenColumn"].Header.VisiblePosition = 0;
                    // The column width is the row-selector width plus 15.
                    ug.DisplayLayout.Bands[0].Columns["HiddenColumn"].Width = ug.DisplayLayout.Override.RowSelectorWidth + 15;
                    // Hidden in the on-screen grid. BeginExport unhides it in the layout passed to
                    // the export.
                    ug.DisplayLayout.Bands[0].Columns["HiddenColumn"].Hidden = true;

                    foreach (UltraGridRow ugr in ug.Rows)
                    {
                        ugr.Cells["HiddenColumn"].Appearance.BackColor = ugr.RowSelectorAppearance.BackColor;
                    }
                    _hidden = true;
                }
                if (options != null)
                {
                    foreach (string columnKey in options.ColumnsToRemoveFormula)
                    {
                        if (ug.DisplayLayout.Bands.Count > 0 && ug.DisplayLayout.Bands[0].Columns.Exists(columnKey))
                        {
                            // Clears the formula on the live grid column, not only in the export.
                            // Only band 0 is checked.
                            ug.DisplayLayout.Bands[0].Columns[columnKey].Formula = "";
                        }
                    }

                    foreach (string columnKey in options.ColumnsToRemoveMinDateValues)
                    {
                        if (ug.DisplayLayout.Bands.Count > 0 && ug.DisplayLayout.Bands[0].Columns.Exists(columnKey))
                        {
                            foreach (UltraGridRow ugr in ug.Rows)
                            {
                                UltraGridCell cell = ugr.Cells[columnKey];
                                // Cells holding DateTime.MinValue are hidden on the grid so the
                                // empty-date sentinel is not exported.
                                if (cell.Value.Equals(DateTime.MinValue))
                                {
                                    cell.Hidden = true;
                                }
                            }
                        }
                    }

                    foreach (ExportDataSettings.ExportGridRestriction egr in options.ExportGridRestrictions)
                    {
                        if (egr.RestrictionType == ExportDataSettings.ExportGridRestrictionType.MaxSizeTakeFirst ||
                            egr.RestrictionType == ExportDataSettings.ExportGridRestrictionType.MaxSizeTakeLast)
                        {
                            if (ug.DisplayLayout.Bands.Count > 0 && ug.DisplayLayout.Bands[0].Columns.Exists(egr.GridColumnKey))
                            {
                                foreach (UltraGridRow ugr in ug.Rows)
                                {
                                    UltraGridCell cell = ugr.Cells[egr.GridColumnKey];
                                    int length = cell.Value != null ? cell.Value.ToString().Length : 0;

                                    // Example with egr.Value 5 and "ABCDEFGH" (length 8):
                                    // MaxSizeTakeFirst gives Substring(0,5) = "ABCDE", and
                                    // MaxSizeTakeLast gives Substring(3,5) = "DEFGH". Values of
                                    // length 5 or less are left unchanged. The truncation is
                                    // written back into the grid cell.
                                    if (length > (int)egr.Value)
                                    {
                                        if (egr.RestrictionType == ExportDataSettings.ExportGridRestrictionType.MaxSizeTakeFirst)
                                        {
                                            cell.Value = cell.Value.ToString().Substring(0, (int)egr.Value);
                                        }

                                        if (egr.RestrictionType == ExportDataSettings.ExportGridRestrictionType.MaxSizeTakeLast)
                                        {
                                            cell.Value = cell.Value.ToString().Substring(length - (int)egr.Value, (int)egr.Value);
                                        }
                                        
                                    }
                                }
                            }
                        }
                    }





                    _ExportOption = options;

                }
                // Only a Turkish culture is swapped for en-US during the export. The finally block
                // puts the saved culture back even if the export throws.
                if (currentCulture.TwoLetterISOLanguageName == "tr")
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                }

                // If the export throws, ExportedWorkbook keeps its previous value because the
                // exception is caught below.
                ExportedWorkbook = _excelExporter.Export(ug, filename);
                
            }
            catch (Exception ex)
            {
                log.Error(ex, "Exporting grid to Excel failed");
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
            }

            


        }

        /// <summary>
        /// Makes the hidden color column visible with an empty header in the export layout, then
        /// clears the flag so later exports without colors leave it hidden.
        /// </summary>
        private void ExcelExporter_BeginExport(object sender, BeginExportEventArgs e)
        {
            if (_hidden)
            {
                e.Layout.Bands[0].Columns["HiddenColumn"].Hidden = false;
                e.Layout.Bands[0].Columns["HiddenColumn"].Header.Caption = "";
                _hidden = false;
            }
        }

        /// <summary>
        /// N2, n2 and C become "#,##0.00"; N0 becomes "# ##0"; p2 and P2 become "0.00%". Other
        /// formats are left untouched. A DateTime column then takes the stored DateFormatString
        /// when one is set, overriding any match above.
        /// </summary>
        private void OnInitializeColumnDataExcelExporter(object sender, InitializeColumnEventArgs e)
        {
            switch (e.Column.Format)
            {
                case "N2":
                case "n2":
                case "C":
                    e.ExcelFormatStr = "#,##0.00";
                    break;
                case "N0":
                    e.ExcelFormatStr = "# ##0";
                    break;
                case "p2":
                case "P2":
                    e.ExcelFormatStr = "0.00%";
                    break;
            }
            if (_ExportOption != null && !string.IsNullOrEmpty(_ExportOption.DateFormatString) &&
                e.Column.DataType.Equals(typeof(DateTime)))
            {
                e.ExcelFormatStr = _ExportOption.DateFormatString;
            }

        }

        /// <summary>
        /// Forces black text for every exported header cell.
        /// </summary>
        private void _excelExporter_HeaderCellExporting(object sender, HeaderCellExportingEventArgs e)
        {
            e.GridHeader.Appearance.ForeColor = Color.Black;
        }

        

    }
}
