/*
 * Reads sales rows from a DbDataReader, matching headers after trimming and upper-casing them, and
 * checks sales and stock row dates against the report. A null product name makes ReadNextLine
 * return null, and other null cells are skipped. Sales rows go through IsDateValid and then the
 * base check. Stock rows must fall in the month and year of DateOfSale.
 */
using System.Data.Common;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK;

public class Neomed : InputFileConverterProvider
{
    public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
    {
        IsDateValid(fileInfo.ReportFile, row.Date);
        base.CheckLine(fileInfo, row);
    }

    public override InputRow ReadNextLine(DbDataReader reader)
    {
        SalesInputRow result = new SalesInputRow();
        for (int i = 0; i < reader.FieldCount; i++)
        {
            // Headers are trimmed and upper-cased with invariant rules, so " Nazev produktu"
            // matches NAZEV PRODUKTU. That is why every case below is written in upper case,
            // including MĚSTO.
            var name = reader.GetName(i).ToUpperInvariant().Trim();
            object value = reader.GetValue(i);
            if (value == DBNull.Value)
            {
                if (name == "NAZEV PRODUKTU")
                { //Result must have name of product
                    return null;
                }

                continue;
            }

            switch (name)
            {
                case "SUKL/KOD PRODUKTU":
                    result.ProductCode = (string)value;
                    break;
                case "NAZEV PRODUKTU":
                    result.ProductName = (string)value;
                    break;
                case "CENA":
                    // Convert.ToDecimal takes numeric cells directly and parses string cells with
                    // the current culture.
                    result.Price = Convert.ToDecimal(value);
                    break;
                case "ODBERATEL":
                    result.Pharmacy.PlaceName = (string)value;
                    break;
                case "ULICE":
                    result.Pharmacy.PlaceAddress = (string)value;
                    break;
                case "MĚSTO":
                    result.Pharmacy.PlaceCity = (string)value;
                    break;
                case "PSC":
                    result.Pharmacy.PlacePostalCode = (string)value;
                    break;
                case "MNOZSTVI":
                    result.Quantity = ConvertToInt(value);
                    break;
                case "DATUM VYDEJE":
                    // A DateTime cell is used directly, and any other value goes to
                    // ConvertCzechDate.
                    if (value is DateTime date)
                    {
                        result.Date = date;
                    }
                    else
                    {
                        result.Date = ConvertCzechDate(value);
                    }

                    break;
            }
        }

        return result;
    }

    public override void CheckLine(InputFileInfo fileInfo, StockInputRow row)
    {
        // Only month and year are compared with DateOfSale. This stock check throws on a mismatch
        // and does not call base.CheckLine.
        if (row.Date.Month != fileInfo.ReportFile.DateOfSale.Month ||
            row.Date.Year != fileInfo.ReportFile.DateOfSale.Year)
        {
            throw new ApplicationException(
                $"Date {row.Date} is not within month of sale {fileInfo.ReportFile.DateOfSale.ToShortDateString()}");
        }
    }
}
