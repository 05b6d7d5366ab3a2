/*
 * Reads sales from an Excel sheet that ExcelUtil.Read loads into a DataTable. The nine required
 * columns are checked before any row is processed. Each data row becomes a SalesInputRow, with
 * columns matched by exact name. A generated place code fills in when PZS kód is blank. ReadSales
 * yields rows lazily, and CheckLine adds the report-file date check before the base checks.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Data;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK;

public class EvoPharm : InputFileConverterProvider
{
    public EvoPharm()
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
        // Because this is an iterator, the whole sheet is loaded and checked only on the first
        // MoveNext, not when ReadSales is called.
        var dt = ExcelUtil.Read(fileInfo.DownloadPath!);
        CheckRequiredColumns(dt, null, ["Datum", "Mesto", "IČO", "ŠUKL-Kód", "Produkt", "Počet", "Názov lekárne", "Lekáreň (Ulica)", "PZS kód"]);
        foreach (DataRow row in dt.Rows)
        {
            var row2 = new SalesInputRow();
            foreach (DataColumn col in dt.Columns)
            {
                var value = row[col];
                // Empty cells are skipped and leave the row's defaults in place.
                if (value == DBNull.Value)
                    continue;

                switch (col.ColumnName)
                {
                    case "Datum":
                        row2.Date = ConvertCzechDate(value);
                        break;
                    case "Mesto":
                        // The direct string casts throw InvalidCastException if a cell was loaded
                        // as another type, such as a number. The ToString calls used elsewhere
                        // accept any type.
                        row2.Pharmacy.PlaceCity = (string) value;
                        break;
                    case "IČO":
                        row2.Pharmacy.PlaceIco = value.ToString()!;
                        break;
                    case "ŠUKL-Kód":
                        row2.ProductCode = value.ToString()!;
                        break;
                    case "Produkt":
                        row2.ProductName = (string) value;
                        break;
                    case "Počet":
                        row2.Quantity = ConvertToInt(value);
                        break;
                    case "Názov lekárne":
                        row2.Pharmacy.PlaceName = (string) value;
                        break;
                    case "PZS kód":
                        row2.Pharmacy.PlaceCode = (string) value;
                        break;
                    case "Lekáreň (Ulica)":
                        row2.Pharmacy.PlaceAddress = value.ToString()!;
                        break;
                }
            }

            // Whitespace-only codes count as missing here.
            if (string.IsNullOrWhiteSpace(row2.Pharmacy.PlaceCode))
                row2.Pharmacy.PlaceCode = row2.Pharmacy.GenerateUniquePlaceCode();

            yield return row2;
        }
    }
}
