/*
 * Reads monthly sales workbooks through ExcelUtil and yields SalesInputRow objects.
 * IsValidImportFile decides from the file name and the message body whether a file is accepted and
 * which date range it covers. ReadSales first checks the top-left cell for a layout that needs
 * rows and columns removed, then converts the sheet to a DataTable and maps each column by its
 * header. Rows stop being produced at the first row missing a pharmacy code or recipient, or at
 * the first row with no quantity, place code or product code. CheckLine then rejects any row dated
 * outside the month and year of the report's DateOfSale.
 */
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Serilog;
using Syncfusion.XlsIO;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK;

[ImportSupport]
public class MedArtMonth_v1 : MedArtBase
{
    /// <summary>
    /// Sets the inherited ProcessAsReader flag to false. This class supplies ReadSales, which opens
    /// the workbook itself.
    /// </summary>
    public MedArtMonth_v1() => ProcessAsReader = false;

    public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
    {
        // Only month and year are compared, so any day in the sale month passes and the same month
        // of a different year throws. The base checks run only after this passes.
        if (row.Date.Month != fileInfo.ReportFile.DateOfSale.Month ||
            row.Date.Year != fileInfo.ReportFile.DateOfSale.Year)
        {
            throw new ApplicationException(
                $"Date {row.Date} is not within month of sale {fileInfo.ReportFile.DateOfSale.ToShortDateString()}");
        }

        base.CheckLine(fileInfo, row);
    }

    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
    {
        var worksheet = ExcelUtil.OpenSheet(fileInfo.DownloadPath);
        // Cell indices are 1-based. Only a sheet whose first cell holds exactly this text is
        // reshaped before reading.
        if (worksheet[1, 1].Value.Equals("PREHĽAD PREDAJOV:"))
        {
            PreProcessObviroTalnomex(worksheet);
        }
        var dt = ExcelUtil.Read(worksheet);
        foreach (DataRow row in dt.Rows)
        {
            var parsed = new SalesInputRow();
            var rabat = 0;
            foreach (DataColumn column in dt.Columns)
            {
                var value = row[column];
                if (value == DBNull.Value)
                {
                    // A null pharmacy-code or Príjemca cell ends the whole enumeration with yield
                    // break, not just this row, so rows after it are never read.
                    if (new[] { "Kód prev.", "Kód prev#", "Príjemca" }.Contains(column.ColumnName))
                    {
                        yield break; //End of processing, no pharmacy code or pharmacy
                    }
                    continue;
                }
                switch (column.ColumnName)
                {
                    case "KOC1100":
                    case "Kód tovaru":
                        parsed.ProductCode = value.ToString();
                        break;
                    case "NAC1100":
                    case "Názov tovaru":
                        parsed.ProductName = (string)value;
                        break;
                    case "KOC1200":
                    case "Kód prev.":
                    case "Kód prev#":
                        parsed.Pharmacy.PlaceCode = (string)value;
                        break;
                    case "NAC1200":
                    case "Názov prevádzky":
                        parsed.Pharmacy.PlaceName = (string)value;
                        break;
                    case "NAC1203":
                    case "Ulica":
                        parsed.Pharmacy.PlaceAddress = (string)value;
                        break;
                    case "NAC1202":
                    case "Sídlo":
                        parsed.Pharmacy.PlaceCity = (string)value;
                        break;
                    case "NAC1204":
                    case "PSČ":
                        parsed.Pharmacy.PlacePostalCode = (string)value;
                        break;
                    case "MNN3200":
                    case "Množstvo":
                        parsed.Quantity = ConvertToInt(value);
                        break;
                    case "DAD3200":
                    case "Dátum":
                        // The date cell must hold a string here, because it is cast before
                        // ConvertCzechDate.
                        parsed.Date = ConvertCzechDate((string)value);
                        break;
                    case "Príjemca": // "Name, Sídlo"
                        var name = (string)value;
                        // Text after the last comma becomes the city and text before it the name.
                        // Without a comma, the whole value is the name.
                        var lastIndexOf = name.LastIndexOf(',');
                        if (lastIndexOf < 0)
                        {
                            parsed.Pharmacy.PlaceName = name;
                        }
                        else
                        {
                            parsed.Pharmacy.PlaceName = name.Substring(0, lastIndexOf).Trim();
                            parsed.Pharmacy.PlaceCity = name.Substring(lastIndexOf + 1).Trim();
                        }
                        break;
                    case "IČO":
                        parsed.Pharmacy.PlaceIco = (string)value;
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

    private static void PreProcessObviroTalnomex(IWorksheet worksheet)
    {
        // Syncfusion indices are 1-based and each deletion shifts later cells, so the order
        // matters. Three rows from row 1 go first, then three columns from column 3, then the
        // columns at positions 4 and then 6, counted after the earlier deletions.
        worksheet.DeleteRow(1, 3); 
        worksheet.DeleteColumn(3, 3);
        worksheet.DeleteColumn(4);
        worksheet.DeleteColumn(6);
        // Writes the header text that ReadSales maps to Quantity into column 4 of the new first
        // row.
        worksheet.Range[1, 4].Value = "Množstvo";
    }


    protected override Task<ReportFile> IsValidImportFile(ResolveResult file, Welvolor.SalesDataProcessor.Domain.DistributorBranch branch,
        CancellationToken cancellationToken)
    {
        // The name must contain one of the two prefixes, an underscore, one or two digits and
        // .XLSX, in any letter case. The pattern is unanchored, so surrounding text is allowed.
        // Any other name is logged and rejected with a null result.
        if (!Regex.IsMatch(file.FileName,
                "(PREDAJ_TOVARU_FIR_447|HlasenieGaltevan_STR_446)_\\d{1,2}\\.XLSX",
                RegexOptions.IgnoreCase))
        {
            Log.Information("Not supported filename: " + file.FileName);
            return Task.FromResult<ReportFile>(null);
        }

        var result = new ReportFile { FileType = TypeOfFile.SalesInformationFile };
        // The report period comes from the message body, not the file. It must contain text of the
        // form od 'D.MM.20YY' do 'D.MM.20YY', with a one- or two-digit day and a two-digit month;
        // without it, the file is rejected.
        var match = Regex.Match(file.MessageBody,
            @"od '(\d{1,2}\.\d{2}\.20\d{2})' do '(\d{1,2}\.\d{2}\.20\d{2})'");
        if (!match.Success)
        {
            return Task.FromResult<ReportFile>(null);
        }

        // The d.M.yyyy format accepts the one- or two-digit day and month captured above. The
        // first date becomes DateOfSale and the second becomes LastDateOfSale.
        result.DateOfSale =
            DateTime.ParseExact(match.Groups[1].Value, "d.M.yyyy", CultureInfo.InvariantCulture);
        result.LastDateOfSale =
            DateTime.ParseExact(match.Groups[2].Value, "d.M.yyyy", CultureInfo.InvariantCulture);
        return Task.FromResult(result);
    }

    /// <summary>
    /// Static logger tagged with this type. It hides the Serilog.Log class inside the class, so the
    /// initializer qualifies it fully.
    /// </summary>
    private static readonly ILogger Log = Serilog.Log.ForContext<MedArtMonth_v1>();
}
