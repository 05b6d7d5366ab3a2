/*
 * Builds a yearly Excel report of contract amounts per name and month with Syncfusion XlsIO, saves
 * it to a file and offers to open it. Export creates the workbook and calls
 * ExportReportToExcelData. That method first has ExportReportToExcelFillData write one row per
 * distinct NAME from row 4 down. It then has FormatExcelSheetWithoutInterop add the title, year,
 * month headings, column totals, four-month group sums and grand totals. With a secondary
 * currency, each month gets two columns, primary amounts on odd columns and converted amounts on
 * even ones; otherwise one column per month.
 */
using Seltevan.Common.Utils;
using Dalnetix.Contract.Service.Contract;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values.SearchConfig;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Values.Finance;
using Syncfusion.XlsIO;
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
    /// <summary>
    /// Holds the currencies, conversion date, contract service and search configuration for one
    /// export; create it for a report and call Export.
    /// </summary>
    internal sealed class ContractReportExport
    {
        /// <summary>
        /// Its abbreviation labels the month headings and total rows, and its Code is the source
        /// currency for the secondary conversion.
        /// </summary>
        private readonly CurrencyVO _priCur;
        /// <summary>
        /// When null the sheet has 12 month columns (B to M); when set it has 24 columns (B to Y)
        /// in primary/secondary pairs.
        /// </summary>
        private readonly CurrencyVO _secCur;
        /// <summary>
        /// The same date is passed to the secondary-currency conversion for every cell, regardless
        /// of each data row's own DATE.
        /// </summary>
        private readonly DateTime _date;
        /// <summary>
        /// Read through GetSetting for the DisplayGridOnlyInAmounts and SkipSubSumsInExportByCC
        /// switches.
        /// </summary>
        private readonly IContractService ContractService;
        /// <summary>
        /// Wrapped in a SearchConfigBO to decide which rows count as amounts when
        /// DisplayGridOnlyInAmounts is on.
        /// </summary>
        private readonly SearchConfigVO _config;

        public ContractReportExport(CurrencyVO priCur, CurrencyVO secCur, DateTime date, IContractService contractService, SearchConfigVO config)
        {
            _priCur = priCur;
            _secCur = secCur;
            _date = date;
            ContractService = contractService;
            _config = config;
        }

        /// <summary>
        /// Passes both the key and the fallback text to SharedStringsHelper.Text and returns its
        /// result.
        /// </summary>
        private static string LocalizeKey(string key, string fallback)
        {
            return SharedStringsHelper.Text(key, fallback);
        }

        /// <summary>
        /// Turns a zero-based column index and a row number into an A1 address by adding 65 ('A'):
        /// getRange(0, 2) is "A2", getRange(12, 3) is "M3", getRange(24, 3) is "Y3". Indexes 0 to
        /// 25 give the single letters A to Z, which covers the widest layout here (column Z in the
        /// dual-currency title).
        /// </summary>
        string getRange(int iMonth, int iRow)
        {
            return ((char)(iMonth + 65)).ToString() + iRow.ToString();
        }
        /// <summary>
        /// Runs the four formatting passes in order. It must run after ExportReportToExcelFillData,
        /// because the totals read the data cells written there and rowCounter must be the first
        /// row after the last name row.
        /// </summary>
        private void FormatExcelSheetWithoutInterop(IWorksheet worksheet, int rowCounter, CultureInfo oldLocale, int pYear)
        {
            FormatExcelSheetFillHeader(worksheet);
            FormatExcelSheetFillYear(worksheet, pYear);
            FormatExcelSheetFillMonths(worksheet, oldLocale);
            FormatExcelSheetFillColorize(worksheet, rowCounter);
        }

        /// <summary>
        /// Styles headings and names and writes every total below the data. With rowCounter = 6
        /// (names in rows 4 and 5), column totals go in row 6 and group sums in row 8, plus row 9
        /// for the secondary currency. The grand total goes in L10:M10 and the secondary grand
        /// total in K11:L11, with currency abbreviations in column A beside them.
        /// </summary>
        private void FormatExcelSheetFillColorize(IWorksheet worksheet, int rowCounter)
        {
            // The month heading row 3: B3:M3 for one currency, B3:Y3 for two.
            string range = _secCur == null ? getRange(1, 3) + ":" + getRange(12, 3) : getRange(1, 3) + ":" + getRange(24, 3);
            IRange r = worksheet.Range[range];
            r.CellStyle.Font.Bold = true;
            r.CellStyle.Font.Color = ExcelKnownColors.White;
            r.CellStyle.Interior.ColorIndex = ExcelKnownColors.Light_blue;

            // Name column A, from the heading row down to the last data row.
            range = getRange(0, 3) + ":" + getRange(0, rowCounter - 1);
            r = worksheet.Range[range];
            r.CellStyle.Font.Bold = true;
            r.CellStyle.Interior.ColorIndex = ExcelKnownColors.Green;
            r.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
            r.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;

            // Column totals: each month column is summed as integers over rows 4 to rowCounter-1,
            // skipping empty cells. The sum is written as plain number text into the Formula
            // property of the total-row cell.
            for (int idx = 1; idx <= 12; idx++)
            {
                range = getRange(idx, rowCounter);
                r = worksheet.Range[range];
                r.CellStyle.Font.Bold = true;
                r.CellStyle.Interior.ColorIndex = ExcelKnownColors.Grey_25_percent;
                r.Borders[ExcelBordersIndex.EdgeRight ].LineStyle = ExcelLineStyle.Thin;
                r.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;
                r.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
                r.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;

                int sum = 0;
                for (int iRw = 4; iRw < rowCounter; iRw++)
                {
                    IRange v = worksheet.Range[getRange(idx, iRw)];
                    if (v.Value2 != null && !string.IsNullOrEmpty(v.Value2.ToString()))
                    {
                        sum += Convert.ToInt32(v.Value2);
                    }
                }
                r.Formula = sum.ToString();
            }
            // With two currencies the first 12 totals are recomputed and overwritten as doubles
            // across all 24 columns, since the converted even columns can hold fractions.
            if (_secCur != null)
            {
                for (int idx = 1; idx <= 24; idx++)
                {
                    range = getRange(idx, rowCounter);
                    r = worksheet.Range[range];
                    r.CellStyle.Font.Bold = true;
                    r.CellStyle.Interior.ColorIndex = ExcelKnownColors.Grey_25_percent;
                    r.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Thin;
                    r.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;
                    r.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
                    r.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;

                    double sum = 0;
                    for (int iRw = 4; iRw < rowCounter; iRw++)
                    {
                        IRange v = worksheet.Range[getRange(idx, iRw)];
                        if (v.Value2 != null && !string.IsNullOrEmpty(v.Value2.ToString()))
                        {
                            sum += Convert.ToDouble(v.Value2);
                        }
                    }
                    r.Formula = sum.ToString();
                }
            }

            // nSum collects the primary grand total and nSum2 the secondary one, both built from
            // the group sums below.
            int nSum = 0;
            double nSum2 = 0d;
            if (_secCur == null)
            {
                // Three groups of four months (B:E, F:I, J:M), each summed from the total row.
                // nSum grows even when the setting hides the merged group cells.
                for (int idx = 1; idx <= 12; idx += 4)
                {
                    range = getRange(idx, rowCounter + 2) + ":" + getRange(idx + 3, rowCounter + 2);
                    r = worksheet.Range[range];
                    int sum = 0;
                    for (int i = 0; i <= 3; i++)
                    {
                        IRange v = worksheet.Range[getRange(idx + i, rowCounter)];
                        if (v.Value2 != null && !string.IsNullOrEmpty(v.Value2.ToString()))
                        {
                            // Any '=' is removed from the cell text before it is parsed as an
                            // integer.
                            sum += Convert.ToInt32(v.Value2.ToString().Replace("=", ""));
                        }
                    }
                    nSum += sum;
                    // When SkipSubSumsInExportByCC is set, the merged group cell and the medium
                    // frame around the group's columns are left out, and only the grand total
                    // remains.
                    if (!ContractService.GetSetting().SkipSubSumsInExportByCC)
                    {
                        r.Merge();
                        r.CellStyle.Font.Bold = true;
                        r.CellStyle.Font.Size = 14;
                        r.CellStyle.Interior.ColorIndex = ExcelKnownColors.Grey_25_percent;
                        r.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                        r.Formula = sum.ToString();
                        r.Borders.LineStyle = ExcelLineStyle.Medium;
                        r.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
                        r.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;
                        r.CellStyle.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
                        r.CellStyle.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;

                        // Draws a medium frame around the group's columns from the heading row to
                        // the total row, setting the top, bottom, left and right edges in turn.
                        r = worksheet.Range[getRange(idx, 3) + ":" + getRange(idx + 3, 3)];
                        r.CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;
                        r = worksheet.Range[getRange(idx, rowCounter) + ":" + getRange(idx + 3, rowCounter)];
                        r.CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;
                        r = worksheet.Range[getRange(idx, 3) + ":" + getRange(idx, rowCounter)];
                        r.CellStyle.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Medium;
                        r = worksheet.Range[getRange(idx + 3, 3) + ":" + getRange(idx + 3, rowCounter)];
                        r.CellStyle.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Medium;
                    }
                }
            }
            else
            {
                // Dual layout: three groups of eight columns (B:I, J:Q, R:Y), each holding four
                // months of pairs. Row rowCounter+2 gets the primary sum, read from the odd
                // columns idx, idx+2, idx+4 and idx+6; for idx = 1 these are B, D, F and H.
                for (int idx = 1; idx <= 24; idx += 8)
                {
                    IRange r2 = worksheet.Range[getRange(idx, rowCounter + 2) + ":" + getRange(idx + 7, rowCounter + 2)];
                    r2.Merge();
                    r2.CellStyle.Font.Bold = true;
                    r2.CellStyle.Font.Size = 14;
                    r2.CellStyle.Interior.ColorIndex = ExcelKnownColors.Grey_25_percent;
                    r2.HorizontalAlignment = ExcelHAlign.HAlignCenter;

                    int sum = 0;
                    for (int i = 0; i <= 3; i++)
                    {
                        IRange v = worksheet.Range[getRange(idx + i * 2, rowCounter)];
                        if (v.Value2 != null && !string.IsNullOrEmpty(v.Value2.ToString()))
                        {
                            sum += Convert.ToInt32(v.Value2.ToString().Replace("=", ""));
                        }
                    }
                    r2.Formula = sum.ToString();
                    nSum += sum;
                    r2.Borders.LineStyle = ExcelLineStyle.Medium;
                    r2.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
                    r2.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;
                    r2.CellStyle.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
                    r2.CellStyle.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;

                    r2 = worksheet.Range[getRange(idx, 3) + ":" + getRange(idx + 7, 3)];
                    r2.CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;
                    r2 = worksheet.Range[getRange(idx, rowCounter) + ":" + getRange(idx + 7, rowCounter)];
                    r2.CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;
                    r2 = worksheet.Range[getRange(idx, 3) + ":" + getRange(idx, rowCounter)];
                    r2.CellStyle.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Medium;
                    r2 = worksheet.Range[getRange(idx + 7, 3) + ":" + getRange(idx + 7, rowCounter)];
                    r2.CellStyle.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Medium;
                }
                // Row rowCounter+3 sums the even, converted columns idx+1 to idx+7 as doubles into
                // nSum2. The frame drawn here reaches one row further, to rowCounter+1.
                for (int idx = 1; idx <= 24; idx += 8)
                {
                    IRange r2 = worksheet.Range[getRange(idx, rowCounter + 3) + ":" + getRange(idx + 7, rowCounter + 3)];
                    r2.Merge();
                    r2.CellStyle.Font.Bold = true;
                    r2.CellStyle.Font.Size = 14;
                    r2.CellStyle.Interior.ColorIndex = ExcelKnownColors.Grey_25_percent;
                    r2.HorizontalAlignment = ExcelHAlign.HAlignCenter;

                    double sum = 0;
                    for (int i = 0; i <= 3; i++)
                    {
                        IRange v = worksheet.Range[getRange(idx + i * 2 + 1, rowCounter)];
                        if (v.Value2 != null && !string.IsNullOrEmpty(v.Value2.ToString()))
                        {
                            sum += Convert.ToDouble(v.Value2.ToString().Replace("=", ""));
                        }
                    }
                    r2.Formula = sum.ToString();
                    nSum2 += sum;
                    r2.Borders.LineStyle = ExcelLineStyle.Medium;
                    r2.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
                    r2.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;
                    r2.CellStyle.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
                    r2.CellStyle.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;

                    r2 = worksheet.Range[getRange(idx, 3) + ":" + getRange(idx + 7, 3)];
                    r2.CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;
                    r2 = worksheet.Range[getRange(idx, rowCounter + 1) + ":" + getRange(idx + 7, rowCounter + 1)];
                    r2.CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;
                    r2 = worksheet.Range[getRange(idx, 3) + ":" + getRange(idx, rowCounter + 1)];
                    r2.CellStyle.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Medium;
                    r2 = worksheet.Range[getRange(idx + 7, 3) + ":" + getRange(idx + 7, rowCounter + 1)];
                    r2.CellStyle.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Medium;
                }
            }

            // Grand total of the primary currency, merged over columns L and M four rows below the
            // total row.
            range = getRange(11, rowCounter + 4) + ":" + getRange(12, rowCounter + 4);
            r = worksheet.Range[range];
            r.Merge();
            r.CellStyle.Font.Bold = true;
            r.CellStyle.Font.Color = ExcelKnownColors.White;
            r.CellStyle.Font.Size = 14;
            r.CellStyle.Interior.ColorIndex = ExcelKnownColors.Red;
            r.HorizontalAlignment = ExcelHAlign.HAlignCenter;
            r.Borders.LineStyle = ExcelLineStyle.Medium;
            r.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
            r.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;
            r.Formula = nSum.ToString();

            // Primary abbreviation label: beside the group row at rowCounter+2, or in the total
            // row itself when group sums are skipped.
            range = getRange(0, rowCounter + (ContractService.GetSetting().SkipSubSumsInExportByCC ? 0 : 2));
            r = worksheet.Range[range];
            r.Value = _priCur.Abbreviation;
            r.CellStyle.Font.Bold = true;
            r.CellStyle.Font.Size = 14;
            r.HorizontalAlignment = ExcelHAlign.HAlignCenter;
            r.Borders.LineStyle = ExcelLineStyle.Medium;
            r.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
            r.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;

            // A second primary label, next to the grand total row.
            if (!ContractService.GetSetting().SkipSubSumsInExportByCC)
            {
                range = getRange(0, rowCounter + 4);
                r = worksheet.Range[range];
                r.Value = _priCur.Abbreviation;
                r.CellStyle.Font.Bold = true;
                r.CellStyle.Font.Size = 14;
                r.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                r.Borders.LineStyle = ExcelLineStyle.Medium;
                r.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
                r.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;
            }

            // Secondary grand total in K:L one row below the primary one, with labels beside the
            // secondary group row (rowCounter+3) and beside this total (rowCounter+5).
            if (_secCur != null)
            {
                range = getRange(10, rowCounter + 5) + ":" + getRange(11, rowCounter + 5);
                r = worksheet.Range[range];
                r.Merge();
                r.CellStyle.Font.Bold = true;
                r.CellStyle.Font.Color = ExcelKnownColors.White;
                r.CellStyle.Font.Size = 14;
                r.CellStyle.Interior.ColorIndex = ExcelKnownColors.Blue;
                r.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                r.Borders.LineStyle = ExcelLineStyle.Medium;
                r.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
                r.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;
                r.Formula = nSum2.ToString();

                range = getRange(0, rowCounter + 3);
                r = worksheet.Range[range];
                r.Value = _secCur.Abbreviation;
                r.CellStyle.Font.Bold = true;
                r.CellStyle.Font.Size = 14;
                r.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                r.Borders.LineStyle = ExcelLineStyle.Medium;
                r.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
                r.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;

                range = getRange(0, rowCounter + 5);
                r = worksheet.Range[range];
                r.Value = _secCur.Abbreviation;
                r.CellStyle.Font.Bold = true;
                r.CellStyle.Font.Size = 14;
                r.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                r.Borders.LineStyle = ExcelLineStyle.Medium;
                r.Borders[ExcelBordersIndex.DiagonalDown].ShowDiagonalLine = false;
                r.Borders[ExcelBordersIndex.DiagonalUp].ShowDiagonalLine = false;
            }
        }
        //Set specific header & row style.
        private void FormatExcelSheetFillMonths(IWorksheet worksheet, CultureInfo oldLocale)
        {
            // The single layout writes the month name plus abbreviation into B3..M3. The month
            // name uses the given culture's format; the year and day only serve to build a valid
            // DateTime.
            if (_secCur == null)
            {
                for (int idx = 1; idx <= 12; idx++)
                {
                    DateTime dt = new DateTime(DateTime.Now.Year, idx, 2);
                    string sDt = String.Format(oldLocale.DateTimeFormat, "{0:MMMM}", dt) + " " + _priCur.Abbreviation;
                    IRange r = worksheet.Range[getRange(idx, 3)];
                    r.Text = sDt;
                    r.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                }
                return;
            }
            // The dual layout writes each month twice, with the primary abbreviation on odd column
            // 2*idx-1 and the secondary on even column 2*idx. January lands in B3 and C3, December
            // in X3 and Y3. Here the heading text goes into Formula rather than Text.
            for (int idx = 1; idx <= 12; idx++)
            {
                DateTime dt = new DateTime(DateTime.Now.Year, idx, 2);
                var dateTimeFormat = oldLocale.DateTimeFormat;
                string sDt = String.Format(dateTimeFormat, "{0:MMMM}", dt) + " " + _priCur.Abbreviation;
                IRange r = worksheet.Range[getRange(2 * idx - 1, 3)];
                r.Formula = sDt;
                r.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                sDt = String.Format(dateTimeFormat, "{0:MMMM}", dt) + " " + _secCur.Abbreviation;
                r = worksheet.Range[getRange(2 * idx, 3)];
                r.Formula = sDt;
                r.HorizontalAlignment = ExcelHAlign.HAlignCenter;
            }
        }

        /// <summary>
        /// Writes the localized "Year" label into A2 and the selected year into B2.
        /// </summary>
        private void FormatExcelSheetFillYear(IWorksheet worksheet, int pYear)
        {
            IRange excelRange = worksheet.Range[getRange(0, 2)];
            excelRange.CellStyle.Font.Bold = true;
            excelRange.CellStyle.Font.Size = 13.5;
            excelRange.Value2 = LocalizeKey("ConracList_export_year", "Year");
            excelRange = worksheet.Range[getRange(1, 2)];
            excelRange.CellStyle.Font.Bold = true;
            excelRange.CellStyle.Font.Size = 13.5;
            excelRange.Value2 = pYear.ToString();
        }

        /// <summary>
        /// Merges the title across A1:N1, or A1:Z1 with two currencies (one column beyond the last
        /// month column), and sets the localized title text.
        /// </summary>
        private void FormatExcelSheetFillHeader(IWorksheet worksheet)
        {
            string range = _secCur == null ? getRange(0, 1) + ":" + getRange(13, 1) : getRange(0, 1) + ":" + getRange(25, 1);
            IRange r = worksheet.Range[range];
            r.Merge();
            r.CellStyle.Font.Bold = true;
            r.CellStyle.Font.Size = 13.5;
            r.HorizontalAlignment = ExcelHAlign.HAlignCenter;
            r.Value2 = LocalizeKey("ConracList_export_label", "Northbrook Export from Contracts across Cost Centers");
        }


        /// <summary>
        /// Fills and formats the active sheet, saves it and returns the file path. It returns null
        /// when no row passed the filters (after telling the user) or when no destination directory
        /// is available.
        /// </summary>
        private string ExportReportToExcelData(IWorkbook wb, DataSet ds, int pSelectedYear)
        {
            IWorksheet worksheet = wb.ActiveSheet;

            string sFile = null;
            int rowCounter;
            if (!ExportReportToExcelFillData(ds, pSelectedYear, worksheet, out rowCounter))
            {
                AppMessageBox.Show(LocalizeKey("Nothing_To_Export", "Nothing to Export"));
                return null;
            }
            // The current thread culture supplies the month names in the headings.
            CultureInfo oldLocale = Thread.CurrentThread.CurrentCulture;
            FormatExcelSheetWithoutInterop(worksheet, rowCounter, oldLocale, pSelectedYear);
            // A null directory ends the export without saving, and Export then shows no prompt.
            string sDestDir = CommonGuiServices.getEncryptedDirectory();
            if (sDestDir == null)
            {
                return null;
            }
            // The file name is the current local time as fourteen digits, year down to second,
            // with an .xls extension; FileMode.Create replaces any existing file of that name.
            string sFileName = Path.ChangeExtension(DateTime.Now.ToString("yyyyMMddHHmmss"), "xls"); ;
            sFile = Path.Combine(sDestDir, sFileName);
            // The seed is added to the workbook before saving, so it becomes part of the written
            // file.
            CommonGuiServices.AddSeedToExportedFile(wb);
            using (FileStream stream = new FileStream(sFile, FileMode.Create))
            {
                wb.SaveAs(stream);
                wb.Close();
            }

            // The path is passed to SaveToHiddenFolder after the stream is closed, and is still
            // returned to the caller for the preview prompt.
            CommonGuiServices.SaveToHiddenFolder(sFile);
            return sFile;
        }

        /// <summary>
        /// Writes one row per distinct NAME and adds up SUM per month, reading only the first
        /// table. Returns true if at least one row passed the filters. rowCounter comes back as the
        /// row after the last name, for example 6 after two names in rows 4 and 5.
        /// </summary>
        private bool ExportReportToExcelFillData(DataSet ds, int pSelectedYear, IWorksheet worksheet, out int rowCounter)
        {
            bool retVal = false;
            rowCounter = 4;
            int rowCounter2 = 4;
            ArrayList arNames = new ArrayList();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // With DisplayGridOnlyInAmounts on, a row is kept only if its third column equals
                // the caption of a visible Amount-type field in the search configuration. The BO
                // is rebuilt for every row.
                if (ContractService.GetSetting().DisplayGridOnlyInAmounts)
                {
                    SearchConfigBO config = new SearchConfigBO(_config);
                    if (!config.Values.Fields.Any(p => !p.Hidden && p.MainFieldType == welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigFieldVO.AsociatedFieldType.Amount && p.Caption == dr[2].ToString()))
                    {
                        continue;
                    }
                }
                // Rows without a DATE, or from a year other than the selected one, are skipped.
                if (dr["DATE"] == null)
                {
                    continue;
                }
                if (Convert.IsDBNull(dr["DATE"]))
                {
                    continue;
                }
                DateTime dtDate = Convert.ToDateTime(dr["DATE"]);
                if (dtDate.Year != pSelectedYear)
                {
                    continue;
                }
                // Linear search of the names seen so far. rowCounter2 ends at 4 plus the index of
                // the match, which is the row that name was given.
                bool bExists = false;
                rowCounter2 = 4;
                foreach (string sName in arNames)
                {
                    if (sName.Equals(dr["NAME"].ToString()))
                    {
                        bExists = true;
                        break;
                    }
                    rowCounter2++;
                }
                // A new name takes the next free row, because rowCounter is post-incremented. Its
                // text goes into column A with a thin border.
                if (!bExists)
                {
                    rowCounter2 = rowCounter++;
                    string range = "A" + rowCounter2.ToString();
                    IRange excelRange = worksheet.Range[range];
                    excelRange.Value2 = dr["NAME"].ToString();
                    excelRange.Borders.LineStyle = ExcelLineStyle.Thin;
                    arNames.Add(dr["NAME"].ToString());
                }
                // The month number 1..12 comes from the DATE value formatted as MM and picks the
                // month column.
                int iMonth = Convert.ToInt32(String.Format("{0:MM}", dr["DATE"]));
                IRange r;
                if (_secCur == null)
                {
                    r = worksheet.Range[getRange(iMonth, rowCounter2)];
                }
                else
                {
                    r = worksheet.Range[getRange(2 * iMonth - 1, rowCounter2)];
                }
                // Amounts add up in the cell: the existing text is parsed as an integer (0 if
                // empty or unparsable) and SUM is added after Convert.ToInt32, which rounds
                // fractions to whole numbers. Two rows for the same name and month, 100 and 250,
                // leave 350.
                int nExists = 0, nSum = 0;
                if (r.Value2 != null)
                {
                    Int32.TryParse(r.Value2.ToString(), out nExists);
                }
                if (dr["SUM"] != null)
                {
                    if (!Convert.IsDBNull(dr["SUM"]))
                    {
                        nSum = nExists + Convert.ToInt32(dr["SUM"]);
                    }
                }
                r.Value2 = nSum.ToString();
                // The primary amount is copied into the paired secondary column and converted
                // after the loop, so conversion is applied once to the finished monthly total.
                if (_secCur != null)
                {
                    r = worksheet.Range[getRange(2 * iMonth, rowCounter2)];
                    r.Value2 = nSum.ToString();
                }
                retVal = true;
            }

            // Converts every non-empty even column of every data row from the primary currency,
            // using the fixed _date.
            if (_secCur != null)
            {
                for (int idxR = 4; idxR < rowCounter; idxR++)
                {
                    for (int idxC = 1; idxC < 13; idxC++)
                    {
                        IRange r = worksheet.Range[getRange(2 * idxC, idxR)];
                        if (r.Value2 != null && !string.IsNullOrEmpty(r.Value2.ToString()))
                        {
                            r.Value2 = CurrencyBO.getAmountInSecondaryCurrencyForDate(Convert.ToDouble(r.Value2), _priCur.Code, _date).ToString();
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Entry point: builds an engine and workbook, writes the report and asks whether to open
        /// the saved file. Any exception is shown through AppSession rather than rethrown. The
        /// finally block closes the workbook and disposes the engine on every path, including the
        /// early return for an empty data set.
        /// </summary>
        public void Export(DataSet ds, int pSelectedYear)
        {
            ExcelEngine oApp = null;
            IWorkbook wb = null;
            try
            {
                oApp = new ExcelEngine();
                wb = CommonExcelServices.CreateNewWorkbook(oApp.Excel);
                // A null data set or an empty first table ends the export here; a data set with no
                // tables throws and lands in the catch.
                if (ds == null || ds.Tables[0].Rows.Count == 0)
                {
                    AppMessageBox.Show(LocalizeKey("Nothing_To_Export", "Nothing to Export"));
                    return;
                }
                string sFile = ExportReportToExcelData(wb, ds, pSelectedYear);
                // A null or empty path means nothing was saved, and the user gets no preview
                // prompt.
                if (!string.IsNullOrEmpty(sFile))
                {
                    if (AppMessageBox.Show("Exported to: " + sFile +
                        "\nDo you want to preview the file?",
                        "Export",
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Question)
                        == System.Windows.Forms.DialogResult.Yes)
                    {
                        CommonGuiServices.OpenFile(sFile);
                    }
                }
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
            }
            finally
            {
                if (wb != null)
                {
                    wb.Close();
                }
                if (oApp != null)
                {
                    oApp.Dispose();
                }
            }
        }
    }
}
