/*
 * Reads sales from the first worksheet of an Excel file. Row 1 holds the headers, and each later
 * row becomes a SalesInputRow. Cells are matched to fields by their trimmed header text, and
 * several fields accept more than one header spelling. ReadSales yields rows lazily. CheckLine
 * adds the report-file date check before the base checks.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using Syncfusion.XlsIO;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK;

public class Dcx : InputFileConverterProvider
{
    public Dcx()
    {
        // Set false, as in the other providers here that override ReadSales instead of
        // ReadNextLine.
        ProcessAsReader = false;
    }

    public override void CheckLine(Welvolor.SalesDataProcessor.Providers.Providers.InputFileInfo fileInfo, SalesInputRow row)
    {
        IsDateValid(fileInfo.ReportFile, row.Date);
        base.CheckLine(fileInfo, row);
    }

    public override IEnumerable<SalesInputRow> ReadSales(Welvolor.SalesDataProcessor.Providers.Providers.InputFileInfo fileInfo)
    {
        var sheet = ExcelUtil.OpenSheet(fileInfo.DownloadPath!);
        // Data starts on row 2. The first row whose column-1 cell is blank ends the sheet, even if
        // rows below it hold data.
        for (int row = 2; row <= sheet.Rows.Length; row++)
        {
            if (sheet[row, 1].IsBlank) break;
            var row2 = new SalesInputRow();
            for (int col = 1; col <= sheet.Columns.Length; col++)
            {
                // The first blank header cell ends the columns, so anything to its right is never
                // read.
                if (sheet[1, col].IsBlank) break;
                var cell = sheet[row, col];
                if (cell.IsBlank) continue;
                switch (sheet[1, col].Text.Trim())
                {
                    case "Šukl":
                    case "SUKL":
                        // Falls back to the raw cell value when Text is null.
                        row2.ProductCode = cell.Text ?? cell.Value;
                        break;
                    case "Názov tovaru":
                        row2.ProductName = cell.Text;
                        break;
                    case "Cena bez DPH":
                        // The numeric cell value is converted from double to decimal.
                        row2.Price = (decimal)cell.Number;
                        break;
                    case "Šarža":
                        row2.Info1 = cell.Text;
                        break;
                    case "Názov prevádzky":
                        row2.Pharmacy.PlaceName = cell.Text;
                        break;
                    case "Ulica":
                        row2.Pharmacy.PlaceAddress = cell.Text;
                        break;
                    case "Mesto":
                    case "Sídlo":
                        row2.Pharmacy.PlaceCity = cell.Text;
                        break;
                    case "PSČ":
                        row2.Pharmacy.PlacePostalCode = cell.Text ?? cell.Value;
                        break;
                    case "Množstvo":
                        // Truncates any fraction of the numeric cell.
                        row2.Quantity = (int)cell.Number;
                        break;
                    case "Kód prev.":
                    case "Kód prevádzky":
                        row2.Pharmacy.PlaceCode = cell.Text ?? cell.Value;
                        break;
                    case "IČO":
                        // Uses the raw value rather than the displayed text.
                        row2.Pharmacy.PlaceIco = cell.Value;
                        break;
                    case "Dátum":
                        // Three date forms are tried in order: a real date cell, eight-digit
                        // yyyyMMdd text in the invariant culture, and finally ConvertCzechDate.
                        if (cell.HasDateTime)
                            row2.Date = cell.DateTime;
                        else
                            if (!DateTime.TryParseExact(cell.Value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                                row2.Date = ConvertCzechDate(cell.Value);
                            else
                                row2.Date = date;
                        break;
                }
            }
            yield return row2;
        }
    }
}
