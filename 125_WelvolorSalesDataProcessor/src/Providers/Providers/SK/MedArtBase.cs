/*
 * Maps the current record of a DbDataReader into a sales row or a discount row, matching each
 * column by its header text. Several header spellings can feed the same field. ReadNextLine fills
 * a SalesInputRow and DiscountReadNextLine fills a DiscountInputRow. Both walk the columns left to
 * right, so a later column overwrites an earlier one mapped to the same field. Both return null
 * instead of a row as soon as a required column holds DBNull. The class is abstract, and the two
 * methods share only the static logger.
 */
using System.Data;
using System.Data.Common;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK;

public abstract class MedArtBase : InputFileConverterProvider
{
    /// <summary>
    /// Reads only the reader's current record and returns a row holding whichever mapped columns
    /// had values, or null when a required column is empty.
    /// </summary>
    public override InputRow ReadNextLine(DbDataReader reader)
    {
        // Date starts at DateTime.MinValue, so a record with no date column, or with a null date
        // cell, keeps that value.
        SalesInputRow result = new SalesInputRow { Date = DateTime.MinValue };
        for (int i = 0; i < reader.FieldCount; i++)
        {
            object value = reader.GetValue(i);
            if (value == DBNull.Value)
            {
                // A null pharmacy code (dot or hash spelling) or a null Príjemca cell returns null
                // for the whole row and discards the columns already read. A null in any other
                // column, including KOC1200, is just skipped.
                if (reader.GetName(i) == "Kód prev." ||
                    reader.GetName(i) == "Kód prev#" ||
                    reader.GetName(i) == "Príjemca")
                { //Result must have pharmacy code
                    return null;
                }
                continue;
            }
            switch (reader.GetName(i))
            {
                case "KOC1100":
                case "Kód tovaru":
                    result.ProductCode = value.ToString();
                    break;
                case "NAC1100":
                case "Názov tovaru":
                    result.ProductName = (string)value;
                    break;
                case "KOC1200":
                case "Kód prev.":
                case "Kód prev#":
                    result.Pharmacy.PlaceCode = (string)value;
                    break;
                case "NAC1200":
                case "Názov prevádzky":
                    result.Pharmacy.PlaceName = (string)value;
                    break;
                case "NAC1203":
                case "Ulica":
                    result.Pharmacy.PlaceAddress = (string)value;
                    break;
                case "NAC1202":
                case "Sídlo":
                    result.Pharmacy.PlaceCity = (string)value;
                    break;
                case "NAC1204":
                case "PSČ":
                    result.Pharmacy.PlacePostalCode = (string)value;
                    break;
                case "MNN3200":
                case "Množstvo":
                    // The cell must be boxed as a double. The fraction is truncated toward zero,
                    // so 2.9 becomes 2 and -1.5 becomes -1.
                    result.Quantity = (int)(double)value;
                    break;
                case "DAD3200":
                case "Dátum":
                    // A cell already typed as DateTime is used as is. Any other cell must be a
                    // string and goes through ConvertCzechDate.
                    if (value is DateTime)
                        result.Date = (DateTime)value;
                    else
                        result.Date = ConvertCzechDate((string)value);
                    break;
                case "Príjemca":// "Name, Sídlo"
                    var name = (string)value;
                    // Splits at the last comma, so "Alpha, Beta, Gamma" gives PlaceName "Alpha,
                    // Beta" and PlaceCity "Gamma", both trimmed. With no comma, the whole text
                    // becomes the name and the city is left untouched.
                    var lastIndexOf = name.LastIndexOf(',');
                    if (lastIndexOf < 0)
                    {
                        result.Pharmacy.PlaceName = name;
                    }
                    else
                    {
                        result.Pharmacy.PlaceName = name.Substring(0, lastIndexOf).Trim();
                        result.Pharmacy.PlaceCity = name.Substring(lastIndexOf + 1).Trim();
                    }
                    break;
                case "IČO":
                    result.Pharmacy.PlaceIco = (string)value;
                    break;
            }
        }
        return result;
    }

    public override DiscountInputRow DiscountReadNextLine(DbDataReader reader)
    {
        DiscountInputRow result = new DiscountInputRow();
        for (int i = 0; i < reader.FieldCount; i++)
        {
            var name = reader.GetName(i);
            object value = reader.GetValue(i);
            if (value == DBNull.Value)
            {
                // A null place name or product code returns null for the row. Other null cells are
                // skipped.
                if (name == "Názov prevádzky" || name == "Kód tovaru")
                { //Result must have place name
                    return null;
                }
                continue;
            }
            Log.Debug("Parsing column called: {0}", name);
            switch (name)
            {
                case "Kód tovaru":
                    result.ProductCode = value.ToString();
                    break;
                case "Krátky názov tovaru":
                    result.ProductName = (string)value;
                    break;
                case "Názov prevádzky":
                    result.Pharmacy.PlaceName = (string)value;
                    break;
                case "Sídlo":
                    result.Pharmacy.PlaceCity = (string)value;
                    break;
                case "Množstvo":
                    result.Amount = (int)(double)value;
                    break;
                case "Hodnota ref.":
                case "Hodnota ref#":
                    // Quantity and discount cells must be boxed doubles. The quantity truncates
                    // toward zero and the discount is converted to decimal.
                    result.Discount = (decimal)(double)value;
                    break;
                case "Dátum":
                    // Unlike ReadNextLine, the date cell is cast straight to DateTime, with no
                    // string fallback.
                    result.Date = (DateTime)value;
                    break;
            }
        }
        // No column maps to PlaceCode here, so every discount row gets its code from
        // GenerateUniquePlaceCode on the pharmacy filled above.
        result.Pharmacy.PlaceCode = result.Pharmacy.GenerateUniquePlaceCode();
        return result;
    }

    /// <summary>
    /// The field named Log hides the Serilog.Log class inside this type, so the initializer
    /// qualifies it fully. The context tags entries with MedArtBase.
    /// </summary>
    private static readonly ILogger Log = Serilog.Log.ForContext<MedArtBase>();
}
