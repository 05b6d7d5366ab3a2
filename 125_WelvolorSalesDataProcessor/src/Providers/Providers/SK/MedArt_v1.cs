/*
 * Imports weekly sales, stock and discount workbooks read through ExcelUtil into DataTables,
 * mapping each column by one of several accepted header names. ReadSales, ReadStock and
 * ReadDiscount each stop the whole enumeration at the first row that looks like the end of the
 * data, such as an empty code column. Sales rows with a positive Rabat value are split into a
 * rabat row and a reduced sales row. IsValidImportFile accepts files by name and sets the report
 * week from the current clock rather than from the file. Institution and product mapping go to
 * SlovakCodeMapper by code alone.
 */
using System.Configuration.Provider;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Welvolor.SalesDataProcessor.Service.Providers.Providers.SK;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK;

[ImportSupport]
public class MedArt_v1 : InputFileConverterProvider
{
    /// <summary>
    /// Sets the inherited ProcessAsReader flag to false. The Read methods below open the workbook
    /// themselves through ExcelUtil.
    /// </summary>
    public MedArt_v1() => ProcessAsReader = false;

    public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
    {
        IsDateValid(fileInfo.ReportFile, row.Date);
        base.CheckLine(fileInfo, row);
    }

    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
    {
        var dt = ExcelUtil.Read(fileInfo.DownloadPath);
        // A row ends the data when any of these columns holds null, DBNull or an empty string.
        // Contains compares with Equals, so an empty string cell matches string.Empty.
        var endCheckColumns = new[] { "Kód prev.", "Kód prev#", "CODB", "Kód ADC" };
        var endCheckValues = new object[] { null, DBNull.Value, string.Empty };
        foreach (DataRow row in dt.Rows)
        {
            var parsed = new SalesInputRow();
            var rabat = 0;
            foreach (DataColumn column in dt.Columns)
            {
                var value = row[column];
                if (endCheckColumns.Contains(column.ColumnName) && endCheckValues.Contains(value))
                {
                    // Exception for an empty Kód ADC: if the table has a Názov prevádzky column
                    // and this row's value there is not empty, only this column is skipped and
                    // parsing continues.
                    if (column.ColumnName == "Kód ADC" && dt.Columns.Contains("Názov prevádzky"))
                    { //input file sometimes contains empty columns KodADC, but contains Place name
                        if (!string.IsNullOrEmpty(row["Názov prevádzky"]?.ToString()))
                        { //Not empty place name, continue in parsing
                            continue;
                        }
                    }
                    yield break; //Stop parsing other rows, end of data might contain sumarization or something
                }
                if (value == DBNull.Value)
                {
                    continue;
                }
                switch (column.ColumnName)
                {
                    // Kód tovaru and CIS always set the product code, while Šukl and Kód ADC fill
                    // it only while it is still null. So Kód tovaru or CIS wins whenever present;
                    // otherwise the first of Šukl and Kód ADC with a value, in column order, is
                    // kept.
                    case "Kód tovaru":
                    case "CIS":
                        parsed.ProductCode = (string)value;
                        break;
                    case "Šukl":
                        if (parsed.ProductCode == null) parsed.ProductCode = (string)value;
                        break;
                    case "Kód ADC":
                        if (parsed.ProductCode == null) parsed.ProductCode = (string)value;
                        break;
                    case "LIEK":
                    case "Názov tovaru":
                        parsed.ProductName = (string)value;
                        break;
                    case "PZS":
                    case "CODB":
                    case "Kód prev.":
                    case "Kód prev#":
                        parsed.Pharmacy.PlaceCode = (string)value;
                        break;
                    case "ODB":
                    case "Názov prevádzky":
                        parsed.Pharmacy.PlaceName = (string)value;
                        break;
                    case "Ulica":
                    case "UL":
                        parsed.Pharmacy.PlaceAddress = (string)value;
                        break;
                    case "Sídlo":
                    case "MESTO":
                        parsed.Pharmacy.PlaceCity = (string)value;
                        break;
                    case "PSC":
                    case "PSČ":
                        parsed.Pharmacy.PlacePostalCode = (string)value;
                        break;
                    case "Výdaj v MJ":
                    case "MNOZ":
                    case "Množstvo":
                        // A double is truncated toward zero. Any other cell must be a string,
                        // parsed by int.Parse with the current culture, which throws on text such
                        // as 2.5.
                        parsed.Quantity = value is double
                            ? (int)(double)value
                            : int.Parse((string)value);
                        break;
                    case "DAT":
                    case "Dátum":
                        // The raw cell, of any type, is handed to ConvertCzechDate.
                        parsed.Date = ConvertCzechDate(value);
                        break;
                    case "IČO":
                        parsed.Pharmacy.PlaceIco = (string)value;
                        break;
                    case "Rabat":
                        // Rabat uses the same double-or-string conversion as the quantity.
                        rabat = value is double
                            ? (int)(double)value
                            : int.Parse((string)value);
                        break;
                }
            }

            // A row with zero quantity and with both codes null or empty is taken as the end of
            // the data and stops the enumeration.
            if (parsed is { Quantity: 0, Pharmacy.PlaceCode: null or "", ProductCode: null or "" })
            {
                yield break; //End of processing
            }

            // A place code equal to this fixed literal, or a blank one, is replaced by
            // GenerateUniquePlaceCode on the parsed pharmacy.
            if (parsed.Pharmacy.PlaceCode == "XXXXXXXXXXXX" ||
                string.IsNullOrWhiteSpace(parsed.Pharmacy.PlaceCode))
            {
                parsed.Pharmacy.PlaceCode = parsed.Pharmacy.GenerateUniquePlaceCode();
            }

            // A positive rabat splits the line: a clone with Quantity set to the rabat and IsRabat
            // true is yielded first, then the original with the rabat subtracted. Quantity 10 with
            // Rabat 3 yields 3 and then 7, while Rabat 5 against Quantity 2 leaves the sales row
            // at -3.
            if (rabat > 0)
            {
                var rabatData = parsed.Clone();
                rabatData.Quantity = rabat;
                rabatData.IsRabat = true;
                yield return rabatData;
                parsed.Quantity -= rabat;
            }

            yield return parsed;
        }
    }

    public override IEnumerable<StockInputRow> ReadStock(InputFileInfo fileInfo)
    {
        // Stock rows use a single set of headers. A DBNull product code marks the end and stops
        // the enumeration, and null cells in other columns are skipped.
        var dt = ExcelUtil.Read(fileInfo.DownloadPath);
        foreach (DataRow row in dt.Rows)
        {
            var parsed = new StockInputRow();
            foreach (DataColumn column in dt.Columns)
            {
                var value = row[column];
                var columnName = column.ColumnName;
                if (value == DBNull.Value)
                {
                    if (columnName == "Kód tovaru")
                    { //Check for summarization
                        yield break;
                    }
                    continue;
                }
                switch (columnName)
                {
                    case "Kód tovaru":
                        parsed.ProductCode = (string)value;
                        break;
                    case "Krátky názov tovaru":
                        parsed.ProductName = (string)value;
                        break;
                    case "Dát.expirácie":
                    case "Dát#expirácie":
                        // Both the dot and hash spellings of the expiry header are matched, and
                        // the raw cell goes to ConvertCzechDate.
                        parsed.ExpiryDate = ConvertCzechDate(value);
                        break;
                    case "Šarža":
                        parsed.Batch = (string)value;
                        break;
                    case "Zásoba":
                        parsed.Stock = value is double
                            ? (int)(double)value
                            : int.Parse((string)value);
                        break;
                }
            }

            // Every row that reaches this point must have a Zásoba value. A row without one throws
            // ProviderException, which ends this enumeration instead of skipping the row.
            if (parsed.Stock == null)
            {
                throw new ProviderException("Invalid format, row doesn't contain column with stock amount (zásoba)");
            }

            yield return parsed;
        }
    }

    public override IEnumerable<DiscountInputRow> ReadDiscount(InputFileInfo fileInfo)
    {
        var dt = ExcelUtil.Read(fileInfo.DownloadPath);
        foreach (DataRow row in dt.Rows)
        {
            var parsed = new DiscountInputRow();
            foreach (DataColumn column in dt.Columns)
            {
                var columnName = column.ColumnName;
                var value = row[column];
                if (value == DBNull.Value)
                {
                    // A null place name or product code ends the whole enumeration with yield
                    // break. Null cells in other columns are skipped.
                    if (columnName == "Názov prevádzky" || columnName == "Kód tovaru")
                    {
                        yield break;
                    }
                    continue;
                }
                Log.Debug("Parsing column called: {0}", columnName);
                switch (columnName)
                {
                    case "Kód tovaru":
                        parsed.ProductCode = value.ToString();
                        break;
                    case "Krátky názov tovaru":
                        parsed.ProductName = (string)value;
                        break;
                    case "Názov prevádzky":
                        parsed.Pharmacy.PlaceName = (string)value;
                        break;
                    case "Sídlo":
                        parsed.Pharmacy.PlaceCity = (string)value;
                        break;
                    case "Množstvo":
                        parsed.Amount = ConvertToInt(value);
                        break;
                    case "Hodnota ref.":
                    case "Hodnota ref#":
                        // A double cell is converted directly. Any other value is read as text,
                        // each comma is turned into a dot, and the result is parsed with the
                        // invariant culture, so 12,5 becomes 12.5. Text such as 1.234,5 becomes
                        // 1.234.5 and fails to parse.
                        if (value is double dValue)
                        {
                            parsed.Discount = (decimal)dValue;
                            break;
                        }

                        var sValue = value.ToString()!.Replace(',', '.');
                        parsed.Discount = decimal.Parse(sValue, CultureInfo.InvariantCulture);
                        break;
                    case "Dátum":
                        parsed.Date = ConvertCzechDate(value);
                        break;
                }
            }

            // No column maps to PlaceCode, so every discount row gets a generated code from its
            // filled pharmacy.
            parsed.Pharmacy.PlaceCode = parsed.Pharmacy.GenerateUniquePlaceCode();
            yield return parsed;
        }
    }

    public override void CheckLine(InputFileInfo fileInfo, StockInputRow row)
    {
        // ReadStock maps no date column, so each stock row takes the report's DateOfSale.
        // base.CheckLine is not called for stock rows.
        row.Date = fileInfo.ReportFile.DateOfSale;
    }

    protected override Guid? GetMappedInstitutionId(TypeOfFile fileType, PharmacyConversion pharmacy,
        DateTime date)
    {
        // Only the place code is used for the lookup; file type and date are ignored.
        return SlovakCodeMapper.GetInstitutionId(pharmacy.PlaceCode);
    }

    protected override int? GetMappedProductId(Distributor distributor, DateTime date, string code,
        string name)
    {
        // Only the product code is used for the lookup; distributor, date and name are ignored.
        return SlovakCodeMapper.GetProductSalesId(code);
    }

    protected override Task<ReportFile> IsValidImportFile(ResolveResult file, Welvolor.SalesDataProcessor.Domain.DistributorBranch branch,
        CancellationToken cancellationToken)
    {
        // The file name must contain this fixed text followed by one or two digits and xlsx, in
        // any letter case. Any other name returns null.
        if (!Regex.Match(file.FileName,
                "Hlasenie_s_ADC_kodmi-SPOJENE_STR_3409_(\\d{1,2}).xlsx", RegexOptions.IgnoreCase).Success)
        {
            return Task.FromResult<ReportFile>(null);
        }

        var result = new ReportFile { FileType = TypeOfFile.SalesInformationFile };
        // Takes the week number of the date seven days before today, using FirstFourDayWeek with
        // Monday as the first day, so the report covers the week before the current one.
        var week = Calendar.GetWeekOfYear(DateTime.Today.AddDays(-7), CalendarWeekRule.FirstFourDayWeek,
            DayOfWeek.Monday);
        // Example: in the first days of January, seven days back lies in late December and gives
        // week 52, while Today.Year is already the new year. The check below moves the year back
        // by one.
        var year = DateTime.Today.Year;
        //task can start day after we reach new year and new calendar week, but we still need to process files from last year
        if (DateTime.Today.Month == 1 && week >= 51)
        {
            year--; //In January, week 51 or later began last year, so we need to process old files
        }

        // Week and year are handed to the inherited SetWeekSaleDates together with result. The
        // file name and message body play no part in the dates.
        SetWeekSaleDates(result, week, year);
        return Task.FromResult(result);
    }

    /// <summary>
    /// Calendar of the sk-SK culture, used only for the week calculation above. It is static, so it
    /// is created once per type.
    /// </summary>
    private static readonly Calendar Calendar = new CultureInfo("sk-SK").Calendar;
    private static readonly ILogger Log = Serilog.Log.ForContext<MedArt_v1>();
}
