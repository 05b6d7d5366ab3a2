/*
 * Drives a tracking-entry grid from a TrackingConfigBO and exports its rows to Excel through a
 * print template. applyColumnsConfig styles the bound columns: visibility, position, caption, edit
 * rights, summaries, formats and drop-down lists. addCalculatedColumns adds unbound formula
 * columns for the calculated fields. An export runs from the toolbar: the active row is committed,
 * calculations are forced, and the chosen template is filled by replacing placeholders, writing
 * header captions and writing grid cells. Weekends and holidays are shaded, and the file is saved
 * and opened. The thread culture is set to en-US for the export and restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values;
using dalnetix.Client.Win.App.Controls.Tracking;
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using Dalnetix.ActivityCR.Service.Contract;
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Syncfusion.XlsIO;
using AutoCompleteMode = Infragistics.Win.AutoCompleteMode;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace dalnetix.Client.Win.App.Forms.TrackingSystem
{
    public partial class TrackingEntryFRM
    {
        /// <summary>
        /// Applies every per-field setting from cfg to the first band of grd; it can be called
        /// again on the same grid because summaries and value-list items are cleared before they
        /// are added back.
        /// </summary>
        public void applyColumnsConfig(UltraGrid grd, TrackingConfigBO cfg)
        {
            // WrapCaption is a single config-wide flag mapped onto the grid's header wrapping.
            grd.DisplayLayout.Override.WrapHeaderText = cfg.Values.WrapCaption ? DefaultableBoolean.True : DefaultableBoolean.False;

            UltraGridBand band = grd.DisplayLayout.Bands[0];
            // Clearing first keeps a repeated call from stacking duplicate summaries on the same
            // columns.
            band.Summaries.Clear();

            if ((grd.DisplayLayout.Bands[0].Columns.Exists("ID_3052")))
            {
                grd.DisplayLayout.Bands[0].Columns["ID_3052"].Hidden = true;
            }
            // The band's columns are copied into a separate list so they can be sorted without
            // reordering the band's own collection.
            List<UltraGridColumn> sortedColumns = new List<UltraGridColumn>();

            foreach (UltraGridColumn column in band.Columns)
            {
                sortedColumns.Add(column);
            }

            // The comparer is built from cfg, so VisiblePosition values are assigned in the order
            // it defines.
            sortedColumns.Sort(new FieldColPosIndexComparer(cfg));

            foreach (UltraGridColumn column in sortedColumns)
            {
                // Every column starts read-only; only the AllowEdit branch below can make it
                // editable again.
                column.CellActivation = Activation.NoEdit;

                TrackingConfigFieldVO field = cfg.getFieldByKey(column.Key);

                // A column with no matching config field is hidden and gets none of the settings
                // below.
                if (field == null)
                {
                    column.Hidden = true;
                    continue;
                }

                column.Hidden = field.Hidden || field.HiddenFromGrid;
                column.Header.VisiblePosition = field.ColumnPositionIndex;

                column.Header.ToolTipText = field.Description;

                // The caption falls back to the key when the configured caption is empty, and that
                // text is the default passed to LocalizeKey.
                column.Header.Caption = LocalizeKey(field.Key,
                            field.Caption != "" ? field.Caption : field.Key);

                TrackingStatisticsControlsCTRL.UpdateAppearance(field, column.Header.Appearance);

                column.Tag = field;

                if (field.ColumnPositionIndex != -1)
                {
                    column.Header.VisiblePosition = field.ColumnPositionIndex;
                }

                // A width of -1 means the configured value is ignored and the grid keeps its
                // current width.
                if (field.Width > -1)
                {
                    column.Width = field.Width;
                }

                // Both the grid and the field must allow updates; an editable column is marked by
                // a bold header and suggest-append autocomplete.
                if (grd.DisplayLayout.Override.AllowUpdate == DefaultableBoolean.True && field.AllowEdit)
                {
                    column.CellActivation = Activation.AllowEdit;
                    column.Header.Appearance.FontData.Bold = DefaultableBoolean.True;
                    column.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                }

                if (field.TrackingFieldType == TrackingConfigFieldVO.TrackingFieldTypeEnum.CALC)
                {
                    try
                    {
                        // For calculated fields with ShowFormula set, the equation is appended on
                        // a new tooltip line under the description.
                        if (field.ShowFormula)
                        {
                            column.Header.ToolTipText += "\n" + field.Equation;
                        }
                    }
                    catch (Exception ex)
                    {
                        // If building the formula tooltip fails, the error is shown and the
                        // tooltip is emptied instead of being left half-built.
                        AppSession.showErrorMessage(ex);
                        column.Header.ToolTipText = "";
                    }
                }

                // The footer caption is turned off for the band, so only each summary's own
                // DisplayFormat text is shown.
                band.Override.SummaryFooterCaptionVisible = DefaultableBoolean.False;
                if (field.ShowSummary)
                {
                    switch (field.CustomSummary)
                    {
                        case TrackingConfigFieldVO.CustomSummaryEnum.Sum:
                            // A Sum on a whole-number field uses DoubleSummary with no decimals;
                            // with the default caption a total of 1234567 shows as
                            // "Sum=1,234,567".
                            if (field.ValueType == TrackingConfigFieldVO.ValueTypeEnum.WholeNumber)
                            {
                                band.Summaries.Add(column.Key,
                                    SummaryType.Custom,
                                    new DoubleSummary(),
                                    column,
                                    SummaryPosition.UseSummaryPositionColumn,
                                    null).DisplayFormat =
                                    LocalizeKey("grdSummarySum", "Sum") + "={0:###,###,##0}";
                            }
                            else if (field.ValueType == TrackingConfigFieldVO.ValueTypeEnum.DecimalNumber ||
                                field.ValueType == TrackingConfigFieldVO.ValueTypeEnum.Double)
                            {
                                // Decimal and double sums keep two decimals, so 1234.5 displays as
                                // "Sum=1,234.50".
                                band.Summaries.Add(column.Key,
                                    SummaryType.Custom,
                                    new DoubleSummary(),
                                    column,
                                    SummaryPosition.UseSummaryPositionColumn,
                                    null).DisplayFormat =
                                    LocalizeKey("grdSummarySum", "Sum") + "={0:###,###,###0.00}";

                            }
                            else
                            {
                                // A Sum configured on any other value type, such as text or dates,
                                // falls back to counting non-null cells.
                                band.Summaries.Add(column.Key,
                                    SummaryType.Custom,
                                    new NonNullCountSummary(),
                                    column,
                                    SummaryPosition.UseSummaryPositionColumn,
                                    null).DisplayFormat =
                                    LocalizeKey("grdSummaryCount", "Count") + "={0:###,###,##0}";

                            }
                            break;
                        case TrackingConfigFieldVO.CustomSummaryEnum.NonNullCount:
                            band.Summaries.Add(column.Key,
                                SummaryType.Custom,
                                new NonNullCountSummary(),
                                column,
                                SummaryPosition.UseSummaryPositionColumn,
                                null).DisplayFormat =
                                LocalizeKey("grdSummaryCount", "Count") + "={0:###,###,##0}";


                            break;
                        case TrackingConfigFieldVO.CustomSummaryEnum.TrueCount:

                            band.Summaries.Add(column.Key,
                                SummaryType.Custom,
                                new TrueCountSummary(),
                                column,
                                SummaryPosition.UseSummaryPositionColumn,
                                null).DisplayFormat =
                                LocalizeKey("grdSummaryCount", "Count") + "={0:###,###,##0}";

                            break;
                        default:
                            break;
                    }
                }
                // Sets the column editor style from the value type; band.Columns[field.Key] is the
                // same column as the loop variable, since field was looked up by column.Key.
                switch (field.ValueType)
                {
                    case TrackingConfigFieldVO.ValueTypeEnum.WholeNumber:
                        band.Columns[field.Key].Style =
                                ColumnStyle.Integer;
                        if (field.ColumnFormat != "")
                            band.Columns[field.Key].Format = field.ColumnFormat;
                        break;

                    case TrackingConfigFieldVO.ValueTypeEnum.Double:
                        // Double columns default to "0.00" when no format is configured;
                        // WholeNumber, DecimalNumber and Date keep whatever format the column
                        // already had.
                        if (field.ColumnFormat != "")
                            band.Columns[field.Key].Format = field.ColumnFormat;
                        else
                            band.Columns[field.Key].Format = "0.00";
                        band.Columns[field.Key].Style =
                            ColumnStyle.Double;
                        break;

                    case TrackingConfigFieldVO.ValueTypeEnum.DecimalNumber:
                        band.Columns[field.Key].Style =
                            ColumnStyle.Double;
                        if (field.ColumnFormat != "")
                            band.Columns[field.Key].Format = field.ColumnFormat;

                        break;

                    case TrackingConfigFieldVO.ValueTypeEnum.Date:
                        band.Columns[field.Key].Style =
                            ColumnStyle.Date;
                        if (field.ColumnFormat != "")
                            band.Columns[field.Key].Format = field.ColumnFormat;

                        break;


                    // Time columns default to a 24-hour "HH:mm" format when ColumnFormat is empty.
                    case TrackingConfigFieldVO.ValueTypeEnum.Time:
                        band.Columns[field.Key].Style =
                            ColumnStyle.Time;
                        if (field.ColumnFormat != "")
                            band.Columns[field.Key].Format = field.ColumnFormat;
                        else
                            band.Columns[field.Key].Format = "HH:mm";
                        break;

                    case TrackingConfigFieldVO.ValueTypeEnum.Bool:
                        band.Columns[field.Key].Style =
                            ColumnStyle.CheckBox;
                        break;
                    case TrackingConfigFieldVO.ValueTypeEnum.List:
                        band.Columns[field.Key].Style =
                            ColumnStyle.DropDownList;
                        // The value list is named after the field key; an existing one is emptied
                        // so repeated calls do not accumulate duplicate items.
                        if (grdData.DisplayLayout.ValueLists.Exists(field.Key))
                        {
                            grdData.DisplayLayout.ValueLists[field.Key].ValueListItems.Clear();
                        }
                        else
                        {
                            grdData.DisplayLayout.ValueLists.Add(field.Key);
                        }
                        // A null ListOfAvailableValues leaves the drop-down attached but empty.
                        if (field.ListOfAvailableValues != null)
                        {
                            foreach (String key in field.ListOfAvailableValues)
                            {
                                grdData.DisplayLayout.ValueLists[field.Key].ValueListItems.Add(key);
                            }
                        }

                        band.Columns[field.Key].ValueList = grdData.DisplayLayout.ValueLists[field.Key];
                        break;
                    default:
                        break;

                }
            }
        }

        /// <summary>
        /// Replaces all unbound columns of the first band with one formula column per calculated
        /// entry field that has an equation; the columns' values come from their Formula.
        /// </summary>
        public void addCalculatedColumns(UltraGrid grd, List<TrackingConfigFieldVO> flds)
        {
            // Removing the previous unbound columns first keeps Columns.Add from meeting a key
            // that already exists when this runs again.
            grd.DisplayLayout.Bands[0].Columns.ClearUnbound();

            // Fields are taken from _trackingConfig, restricted to the entry group and the CALC
            // type.
            foreach (TrackingConfigFieldVO field in _trackingConfig.getFieldsByGroupAndType(TrackingConfigFieldVO.GroupEnum.entry,
                TrackingConfigFieldVO.TrackingFieldTypeEnum.CALC))
            {
                if (field.TrackingFieldType == TrackingConfigFieldVO.TrackingFieldTypeEnum.CALC
                    && field.Equation != null)
                {
                    try
                    {
                        UltraGridColumn column = grd.DisplayLayout.Bands[0].Columns.Add(field.Key);
                        column.Tag = field;

                        // The data type follows the field's value type; Bool and any other type
                        // not listed keep the column's default data type.
                        switch (field.ValueType)
                        {
                            case TrackingConfigFieldVO.ValueTypeEnum.String:
                                column.DataType = typeof(String);
                                break;
                            case TrackingConfigFieldVO.ValueTypeEnum.Date:
                                column.DataType = typeof(DateTime);
                                break;
                            case TrackingConfigFieldVO.ValueTypeEnum.Time:
                                column.DataType = typeof(DateTime);
                                column.Style = ColumnStyle.Time;
                                break;
                            case TrackingConfigFieldVO.ValueTypeEnum.DecimalNumber:
                                column.DataType = typeof(Decimal);
                                break;
                            case TrackingConfigFieldVO.ValueTypeEnum.WholeNumber:
                                column.DataType = typeof(Int32);
                                break;
                            case TrackingConfigFieldVO.ValueTypeEnum.Double:
                                column.DataType = typeof(Double);
                                column.Style = ColumnStyle.Double;
                                break;
                            case TrackingConfigFieldVO.ValueTypeEnum.List:
                                column.DataType = typeof(String);
                                break;
                        }

                        // RuntimeEquation is used as the grid formula, while Equation is what the
                        // tooltip and error messages show.
                        column.Formula = field.RuntimeEquation;
                    }
                    catch (Exception ex)
                    {
                        // A failing column is reported together with its equation text and the
                        // loop goes on with the next calculated field.
                        AppSession.showErrorMessage(new Exception(
                            String.Format("{0} ERROR in calculated column: {1}", ex.Message, field.Equation),
                            ex));
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes statistics, forces a full recalculation, exports, and opens the produced file;
        /// any failure is shown to the user instead of being thrown.
        /// </summary>
        private void exportToExcel()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                refreshStatistics();
                // The calc manager settings are saved here so they can be put back once the export
                // has read the computed values.
                bool deferredCalculationsEnabled = this.ultraCalcManager1.DeferredCalculationsEnabled;
                CalcFrequency calcFrequency = this.ultraCalcManager1.CalcFrequency;
                this.ultraCalcManager1.DeferredCalculationsEnabled = false;
                this.ultraCalcManager1.CalcFrequency = CalcFrequency.Manual;
                // With deferred calculation off and frequency manual, this recalculation fills
                // formula cells before the export reads them.
                this.ultraCalcManager1.ReCalc(-1L);
                string filename = ExportToExcelWithSyncfusion();
                // Restoring happens only on the success path; an exception jumps to the catch
                // without reaching these lines.
                this.ultraCalcManager1.DeferredCalculationsEnabled = deferredCalculationsEnabled;
                this.ultraCalcManager1.CalcFrequency = calcFrequency;
                Cursor = Cursors.Default;
                // The name may be empty when no template is selected or no export directory
                // exists, and null when the export failed.
                CommonGuiServices.OpenFile(filename);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Builds the workbook from the print template picked in the export combo box and returns
        /// the saved file's path; it returns an empty string when nothing is selected and null
        /// after an error.
        /// </summary>
        private string ExportToExcelWithSyncfusion()
        {
            ExcelEngine excelEngine = null;
            IWorkbook workbook = null;
            var originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            PrintTemplateVO printTemplate = null;

            // print template 
            if (((ComboBoxTool)tbmData.Tools["tbMain_cmbMonthExport"]).SelectedItem != null)
                printTemplate = ((ValueListItem)((ComboBoxTool)tbmData.Tools["tbMain_cmbMonthExport"]).SelectedItem).DataValue as PrintTemplateVO;

            // Without a selected template nothing is exported, and the workbook and culture are
            // never touched.
            if (printTemplate == null)
                return string.Empty;

            try
            {
                // en-US is set for the whole export so numbers and dates are converted with one
                // fixed format whatever the user's locale; the finally block puts the original
                // back.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

                excelEngine = new ExcelEngine();
                // The template's stored bytes are opened as the workbook, so all styling comes
                // from the template.
                workbook = CommonExcelServices.OpenWorkbook(excelEngine, printTemplate.Data);

                ExportToExcelPlaceholders(workbook);

                // Placeholders are replaced before the header marker is searched for, and the
                // header captions are written over the marker cell.
                var headerStart = CommonExcelServices.FindCellByValue(workbook, "[HEADER_START]");
                if (headerStart == null)
                {
                    // Syncfusion indexes are 1-based, so the fallback header cell is row 7, column
                    // 1 (A7) of the first sheet.
                    headerStart = workbook.Worksheets[0][7, 1];
                }

                // The returned column list fixes the column order for both the header and the data
                // rows.
                var visibleColumns = ExportToExcelHeader(headerStart);

                ExportToExcelGridData(workbook, headerStart, visibleColumns);

                return ExportToExcelSaveFile(workbook);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                // After an error the message is shown and null is returned; the finally block
                // still closes the workbook and disposes the engine.
                return null;
            }
            finally
            {
                if (workbook != null)
                {
                    workbook.Close();
                }

                if (excelEngine != null)
                {
                    excelEngine.Dispose();
                }

                // Restored even after an exception, so the culture switch never outlives the
                // export.
                System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
            }
        }

        /// <summary>
        /// Replaces "[Key]" placeholders with tracking values, but only on the first worksheet.
        /// </summary>
        private void ExportToExcelPlaceholders(IWorkbook wb)
        {
            Dictionary<string, object> dictItems = new Dictionary<string, object>();
            BuildDictionaryForReplacements(dictItems);
            CommonExcelServices.ReplacePlaceholders(wb.Worksheets[0], dictItems);
        }

        /// <summary>
        /// Writes the caption of each exported column from headerStart to the right and returns
        /// those columns in the same order.
        /// </summary>
        private List<UltraGridColumn> ExportToExcelHeader(IRange headerStart)
        {
            var outputSheet = headerStart.Worksheet.Range;
            List<TrackingConfigFieldVO> fieldsAlwaysVisibleInAllExports =
                _trackingConfig.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.AlwaysVisibleInAllExports);
            List<string> fieldsAlwaysVisibleInAllExportsKeys = new List<string>();
            foreach (var field in fieldsAlwaysVisibleInAllExports)
            {
                fieldsAlwaysVisibleInAllExportsKeys.Add(field.Key);
            }

            // Keys of fields marked AlwaysVisibleInAllExports are passed along with the grid so
            // those fields can be included even if hidden.
            var visibleColumns = CommonExcelServices.GetSortedVisibleColumns(grdData, fieldsAlwaysVisibleInAllExportsKeys);
            for (int i = 0; i < visibleColumns.Count; i++)
            {
                // Column i of the list goes to headerStart.Column + i; with the A7 fallback the
                // third caption lands in C7.
                CommonExcelServices.CellSetValue(
                    outputSheet,
                    headerStart.Row,
                    headerStart.Column + i,
                    visibleColumns[i].Header.Caption,
                    false, CommonExcelServices.ExcelDataFormat.AsString);
            }

            return visibleColumns;
        }

        /// <summary>
        /// Writes one output row per grid row, using the column order from the header, then shades
        /// rows that fall on non-working days or holidays.
        /// </summary>
        private void ExportToExcelGridData(IWorkbook wb, IRange headerStart, List<UltraGridColumn> visibleColumns)
        {
            IRange gridStart = null;
            // Worksheets are searched in order and the first one holding "[GRID_START]" wins; that
            // sheet receives the data.
            foreach (var sheet in wb.Worksheets)
            {
                gridStart = CommonExcelServices.FindText(sheet.Range, "[GRID_START]");
                if (gridStart != null)
                    break;
            }
            if (gridStart == null)
            {
                // Without a marker, data starts on the first sheet at column 1 directly below the
                // header row, e.g. row 8 under an A7 header.
                gridStart = wb.Worksheets[0][headerStart.Row + 1, 1];
            }
            var outputSheet = gridStart.Worksheet.Range;

            // Grid row r and list position c map to the cell at gridStart.Row + r,
            // gridStart.Column + c; from A8, row 2 column 3 is C10.
            for (int row = 0; row < grdData.DisplayLayout.Rows.Count; row++)
            {
                for (int col = 0; col < visibleColumns.Count; col++)
                {
                    UltraGridColumn column = visibleColumns[col];

                    if (column.Hidden)
                        continue;

                    Object value = grdData.DisplayLayout.Rows[row].Cells[column.Key].Value;
                    // Booleans of fields carrying CheckAsOneInExport are written as 1 or 0 instead
                    // of a boolean value.
                    if (value is bool)
                    {
                        TrackingConfigFieldVO field = _trackingConfig.getFieldByKey(column.Key);
                        if (field != null
                            && field.IsAttributed(TrackingConfigFieldVO.AttributesEnum.CheckAsOneInExport))
                        {
                            value = (bool)value ? 1 : 0;
                        }
                    }
                    // Each value is written with the AsString format option, then the number
                    // format for the field's value type is applied to the same cell.
                    CommonExcelServices.CellSetValue(outputSheet,
                        gridStart.Row + row,gridStart.Column + col,
                        value,
                        false, CommonExcelServices.ExcelDataFormat.AsString);
                    String format = getExportNumberFormatForField(_trackingConfig.getFieldByKey(column.Key).ValueType);
                    CommonExcelServices.SetCellFormatString(outputSheet, gridStart.Row + row, gridStart.Column + col, format);
                }
                // TRACK_DAYOFWEEK is parsed as a number and cast to DayOfWeek, where 0 is Sunday
                // and 6 is Saturday.
                if (grdData.DisplayLayout.Rows[row].Cells.Exists("TRACK_DAYOFWEEK"))
                {
                    UltraGridCell cell = grdData.DisplayLayout.Rows[row].Cells["TRACK_DAYOFWEEK"];
                    // A row whose TRACK_DAYOFWEEK is DBNull gets no weekday shading; later rows
                    // are still written.
                    if (!cell.Value.Equals(DBNull.Value))
                    {
                        int dow = int.Parse(cell.Value.ToString());

                        ICalendarService calendarService = Dalnetix.Core.ServiceLocator.Locator.Get<ICalendarService>("CalendarService");
                        // The calendar service decides which weekdays are working days; a
                        // non-working day shades as many cells as there are exported columns.
                        if (!calendarService.IsWorkingDay((DayOfWeek)dow))
                        {
                            CommonExcelServices.SetRowBackground(outputSheet, gridStart.Row + row, visibleColumns.Count, Color.LightGray);
                        }
                    }
                }
                // The holiday check runs after the weekday check, so a row can be shaded by either
                // one.
                if (grdData.DisplayLayout.Rows[row].Cells.Exists("TRACK_DAYISHOLIDAY"))
                {
                    UltraGridCell cell = grdData.DisplayLayout.Rows[row].Cells["TRACK_DAYISHOLIDAY"];
                    if (cell.Value.Equals(DBNull.Value))
                    {
                        // A DBNull holiday flag leaves this row unshaded; the rows that follow
                        // are still written.
                        continue;
                    }
                    // A value that bool.Parse rejects is treated as not a holiday, so the row
                    // stays unshaded.
                    bool isholdiay = false;
                    try
                    {
                        isholdiay = bool.Parse(cell.Value.ToString());
                    }
                    catch
                    {
                    }
                    if (isholdiay)
                    {
                        CommonExcelServices.SetRowBackground(outputSheet, gridStart.Row + row, visibleColumns.Count, Color.LightGray);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the workbook as an xlsx file named after the current timestamp in the encrypted
        /// export directory; it returns an empty string when that directory is null.
        /// </summary>
        private static string ExportToExcelSaveFile(IWorkbook wb)
        {
            string exportDir = CommonGuiServices.getEncryptedDirectory();
            string filename = string.Empty;
            if (exportDir != null)
            {
                // save file
                string newFilename = Path.ChangeExtension(DateTime.Now.ToString("yyyyMMddHHmmss"), "xls");
                // The name comes from the "yyyyMMddHHmmss" timestamp with ChangeExtension setting
                // ".xls", so two exports in the same second get the same path and FileMode.Create
                // overwrites the first.
                filename = Path.Combine(exportDir, newFilename);
                // The seed is added before SaveAs so it is part of the written file.
                CommonGuiServices.AddSeedToExportedFile(wb);
                using (FileStream excelFile = new FileStream(filename, FileMode.Create))
                {
                    // The version is set on the workbook before saving, which chooses the xlsx
                    // format for the stream.
                    wb.Version = ExcelVersion.Xlsx;
                    wb.SaveAs(excelFile);
                    wb.Close();
                }

                // Called after the using block has closed the stream.
                CommonGuiServices.SaveToHiddenFolder(filename);
            }

            return filename;
        }

        /// <summary>
        /// Maps each TRACK field to the key "[Key]" with its TRACKValue for placeholder
        /// replacement.
        /// </summary>
        private void BuildDictionaryForReplacements(Dictionary<string, object> pDictItems)
        {
            foreach (var field in _trackingConfig.getFieldsByType(TrackingConfigFieldVO.TrackingFieldTypeEnum.TRACK))
            {
                try
                {
                    // Dictionary.Add throws on a repeated key; the exception is swallowed, so the
                    // first field with a given key keeps its value.
                    pDictItems.Add(String.Format("[{0}]", field.Key), field.TRACKValue);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Handles the data toolbar: export, refresh, and "DEF_" tools that fill defaults for the
        /// field stored in the tool's Tag.
        /// </summary>
        private void tbmData_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "tbData_Export":
                    // Committing the active row first puts pending edits into the data that the
                    // export reads.
                    if (grdData.ActiveRow != null)
                    {
                        grdData.ActiveRow.Update();
                    }
                    exportToExcel();
                    break;
                case "tbData_Refresh":
                    ToolClickRefresh();
                    break;
                default:
                    // A "DEF_" tool with no TrackingConfigFieldVO in its Tag does nothing.
                    if (e.Tool.Key.StartsWith("DEF_"))
                    {
                        TrackingConfigFieldVO field = e.Tool.Tag as TrackingConfigFieldVO;
                        if (field != null)
                        {
                            fillWithDefaultValues(field);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Passes every toolbar change to the base form so the toolbar layout is saved.
        /// </summary>
        private void tbmData_ToolbarModified(object sender, ToolbarModifiedEventArgs e)
        {
            base.saveToolbarPositions(tbmData, e);
        }
    }
}
