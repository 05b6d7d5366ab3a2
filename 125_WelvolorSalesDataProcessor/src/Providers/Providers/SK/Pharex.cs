/*
 * Reads Pharex distributor sales from an Excel sheet whose first row holds the column headers, and
 * reads stock from a data reader. Each parsed row is checked against the report's sale period.
 * ReadSales trims optional leading rows and a trailing row-count line, checks the required
 * headers, then maps each data row's cells to a SalesInputRow by header text. Import candidates
 * are accepted only when the file name carries a two-digit month and a year, which set monthly
 * sale dates. Initialize picks reader-based processing only for EscoReport files.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Syncfusion.XlsIO;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
    [ImportSupport]
    public class Pharex : InputFileConverterProvider
    {
        public Pharex()
        {
            AllowEmptyFile = true;
        }

        public override void Initialize(InputFileInfo fileInfo)
        {
            // Set on every Initialize call, so an instance used for several files follows each
            // file's type.
            ProcessAsReader = fileInfo.ReportFile.FileType == TypeOfFile.EscoReport;
        }

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            // The sales date is checked against the report file's sale period before the base
            // checks run.
            this.IsDateValid(fileInfo.ReportFile, row.Date);
            base.CheckLine(fileInfo, row);
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            var sheet = ExcelUtil.OpenSheet(fileInfo.DownloadPath);

            // A DOKLAD header in B1 marks the variant with no leading title rows and no trailing
            // row-count line, so both trims below are skipped for it.
            var isEcho = sheet["B1"].Value == "DOKLAD";

            // Otherwise a blank B2 means the sheet starts with two rows above the header; removing
            // rows 1 and 2 moves the header up to row 1, where the loop below and
            // CheckRequiredColumns expect it.
            if (!isEcho && sheet["B2"].IsBlank)
            {
                sheet.DeleteRow(1, 2);
            }

            // Walks up from the last used row to the last row with a value in column A; maxRow
            // ends at 0 if column A is entirely blank.
            int maxRow = sheet.Rows.Length;
            while (maxRow >= 1)
            {
                if (!sheet[maxRow, 1].IsBlank)
                {
                    break;
                }
                maxRow--;
            }

            if (!isEcho && maxRow >= 1)
            {
                // A non-numeric last cell raises FormatException, which is swallowed; that row is
                // then kept and read as data.
                try
                {
                    // The trailer holds the count of data rows, excluding the header and itself:
                    // with the header in row 1 and data in rows 2 to 10, the trailer sits in row
                    // 11 and must read 9 (11 - 2). A leading apostrophe, used to store the number
                    // as text, is stripped first.
                    if (int.Parse(sheet[maxRow, 1].Text.TrimStart('\'')) != maxRow - 2)
                    {
                        throw new ProviderException("File format is incorrect, last row should contain number of rows");
                    }

                    // A matching trailer is removed so it is not read as a sales row.
                    sheet.DeleteRow(maxRow);
                    maxRow--;
                }
                catch (FormatException)
                {
                    // no number at last column
                }
            }

            // Throws if any listed header is missing; null means no alternative header spellings
            // are accepted.
            CheckRequiredColumns(sheet, null, "ICO", "PSC", "CISLO_ODB", "ULICA_PRIJ", "MESTO", "NAZOV_ODB", "MNOZSTVO", "NAZOV_TOV", "DATUMVYDAJ", "CISLO_TOV");
            for (int i = 2; i <= maxRow; i++)
            {
                // Reading stops at the first row with an empty column A, even if rows further down
                // still hold data.
                if (sheet[i, 1].IsBlank)
                {
                    break;
                }

                var salesRow = new SalesInputRow();
                for (int j = 1; j <= sheet.Columns.Length; j++)
                {
                    var cell = sheet[i, j];
                    if (cell.IsBlank)
                    {
                        continue;
                    }
                    // Headers are matched after trimming and upper-casing, so case and surrounding
                    // spaces in the file do not matter; unknown headers are ignored, and blank
                    // cells leave the field at its default.
                    switch (sheet[1, j].Text.Trim().ToUpperInvariant())
                    {
                        case "CISLO_TOV":
                            salesRow.ProductCode = cell.Text;
                            break;
                        case "NAZOV_TOV":
                            salesRow.ProductName = cell.Text;
                            break;
                        case "CISLO_ODB":
                            salesRow.Pharmacy.PlaceCode = cell.Text;
                            break;
                        case "NAZOV_ODB":
                            salesRow.Pharmacy.PlaceName = cell.Text;
                            break;
                        case "ULICA_PRIJ":
                            salesRow.Pharmacy.PlaceAddress = cell.Text;
                            break;
                        case "MESTO":
                            salesRow.Pharmacy.PlaceCity = cell.Text;
                            break;
                        case "MNOZSTVO":
                            // The numeric value is truncated toward zero, so 2.9 becomes 2.
                            salesRow.Quantity = (int)cell.Number;
                            break;
                        case "DATUMVYDAJ":
                            // Cells stored as Excel dates are used directly; text dates go through
                            // ConvertCzechDate.
                            if (cell.HasDateTime)
                            {
                                salesRow.Date = cell.DateTime;
                            }
                            else
                            {
                                salesRow.Date = ConvertCzechDate(cell.Text);
                            }
                            break;
                        case "PSC":
                            salesRow.Pharmacy.PlacePostalCode = cell.Text;
                            break;
                        case "ICO":
                            // Uses the raw cell value instead of the displayed text, so number
                            // formatting does not change the ICO.
                            salesRow.Pharmacy.PlaceIco = cell.Value;
                            break;
                    }
                }

                yield return salesRow;
            }
        }

        /// <summary>
        /// Maps one reader record to a single stock row and accepts two header spellings for each
        /// field. DBNull values are skipped and unknown columns are ignored. The string casts throw
        /// if a code or name column holds a non-string value.
        /// </summary>
        public override List<StockInputRow> StockReadNextLine(DbDataReader reader)
        {
            var row = new StockInputRow();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                var value = reader.GetValue(i);
                if (value is DBNull)
                {
                    continue;
                }

                switch (reader.GetName(i))
                {
                    case "Kod tovaru":
                    case "ŠÚKL":
                        row.ProductCode = (string)value;
                        continue;
                    case "Nazov tovaru":
                    case "Názov tovaru":
                        row.ProductName = (string)value;
                        continue;
                    case "Počet":
                    case "Mnozstvo":
                        row.Stock = ConvertToInt(value);
                        continue;
                    case "Datum":
                    case "K dátumu":
                        row.Date = ConvertCzechDate(value);
                        continue;
                }
            }

            return new List<StockInputRow> { row };
        }

        public override void CheckLine(InputFileInfo fileInfo, StockInputRow row)
        {
            // Stock rows must fall in the same calendar month and year as the report's DateOfSale.
            // A row dated in month 4 is rejected against a sale month of 3, even within the same
            // year.
            if (row.Date.Month != fileInfo.ReportFile.DateOfSale.Month || row.Date.Year != fileInfo.ReportFile.DateOfSale.Year)
            {
                throw new ApplicationException("Date " + row.Date + " is not within month of sale " + fileInfo.ReportFile.DateOfSale.ToShortDateString());
            }
        }

        private static readonly ILogger Log = Serilog.Log.ForContext<Pharex>();

        protected override Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
        {
            // The name must contain MH, a space, two digits for the month, a space, a four-digit
            // year starting with 20, and later .xlsx. The pattern is unanchored and
            // case-sensitive, so other text may come before MH. Names that do not match are logged
            // and get a null result.
            var mhMatch = Regex.Match(file.FileName, @"MH (\d{2}) (20\d{2}).*\.xlsx");
            if (!mhMatch.Success)
            {
                Log.Information("Invalid filename: " + file.FileName);
                return Task.FromResult<ReportFile>(null);
            }

            var result = new ReportFile()
            {
                FileType = TypeOfFile.XlsReport,
            };
            // Group 1 is passed as the month and group 2 as the year; int.Parse cannot fail here
            // because both groups hold digits only.
            SetMonthlySaleDates(result, int.Parse(mhMatch.Groups[1].Value), int.Parse(mhMatch.Groups[2].Value));
            return Task.FromResult(result);
        }
    }
}
