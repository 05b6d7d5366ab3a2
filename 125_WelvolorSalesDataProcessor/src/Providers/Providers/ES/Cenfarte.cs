/*
 * Turns a distributor's sales spreadsheet into SalesInputRow objects and decides from the file
 * name alone whether a file can be imported and which ten-day period of which month it covers.
 * ReadSales lets the base reader walk the cells and maps each named column onto the row through a
 * callback. It then drops rows left without a product code. IsValidImportFile logs the reason and
 * returns null for any name it cannot read.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Providers.ES;

[ImportSupport]
public class Cenfarte : BaseSpanishProvider
{
    private static readonly ILogger Log = Serilog.Log.ForContext<Cenfarte>();
    private static readonly System.Globalization.CultureInfo Culture = new("es-ES");

    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
    {
        return base.ReadSales(fileInfo.DownloadPath, PopulateSalesRow).Where(r => !String.IsNullOrEmpty(r.ProductCode));
    }

    void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
    {
        switch (fieldName)
        {
            case "Artículo":
                parsed.ProductCode = val.ToString();
                break;

            case "Descripción":
                parsed.ProductName = val.ToString();
                break;

            case "Fecha":
                // A cell already typed as a date is kept as is; text must match one of the two
                // patterns exactly, or ParseExact throws and the read fails.
                parsed.Date = val is DateTime d ? d : DateTime.ParseExact(val.ToString(), ["M/d/yyyy", "dd.MM.yyyy"], Culture, System.Globalization.DateTimeStyles.None);
                break;

            case "CIF":
            case "Cif Cliente Unne":
                parsed.Pharmacy.PlaceCode = val.ToString();
                break;

            case "Nombre Unne":
            case "Nombre":
                parsed.Pharmacy.PlaceName = val.ToString();
                break;

            case "Diferencia unidades":
                parsed.Quantity = ConvertToInt(val);
                break;

            case "Num.Referencia":
                parsed.Info3 = val.ToString();
                break;
        }
    }

    protected override Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
    {
        if (Path.GetExtension(file.FileName).ToLowerInvariant() != ".xlsx")
        {
            Log.Information($"{file.FileName} has unsupported extension");
            return Task.FromResult<ReportFile>(null);
        }

        var fileNameNoExt = Path.GetFileNameWithoutExtension(file.FileName);

        var rf = new ReportFile { FileType = TypeOfFile.Sales };

        // The first single digit anywhere in the name is taken as the period number, whatever text
        // comes before it.
        var match = System.Text.RegularExpressions.Regex.Match(fileNameNoExt, @"\d");
        if (!match.Success)
        {
            Log.Warning($"Can't find decena in filename: {file.FileName}");
            return Task.FromResult<ReportFile>(null);
        }

        var day = int.Parse(match.Value);
        --day;

        var parts = fileNameNoExt.Split();
        if (parts.Length < 2)
        {
            Log.Warning($"Can't find month part in filename: {file.FileName}");
            return Task.FromResult<ReportFile>(null);
        }

        // MonthNames has thirteen entries, the last one empty. An unknown word therefore gives
        // month 0. An empty second part, left by doubled spaces, matches that last entry and gives
        // 13. Both fail the range check below.
        var month = Array.IndexOf(Culture.DateTimeFormat.MonthNames, parts[1].ToLowerInvariant()) + 1;
        if (month is < 1 or > 12)
        {
            Log.Warning($"Can't find month name in filename: {file.FileName}");
            return Task.FromResult<ReportFile>(null);
        }

        // The name carries no year, so a month later than the current one is taken to belong to
        // last year.
        var year = DateTime.Today.Year;
        if (month > DateTime.Today.Month)
        {
            --year;
        }

        // Period 2 gives day 1, so the range runs from the 11th to the 20th. Period 3 gives day 2,
        // so it starts on the 21st and ends ten days later.
        rf.DateOfSale = new DateTime(year, month, 1 + 10 * day);
        rf.LastDateOfSale = day < 2 ? rf.DateOfSale.AddDays(9) : rf.DateOfSale.AddDays(10);
        if (rf.LastDateOfSale.Month != rf.DateOfSale.Month)
        {
            // Stepping back by the day of month pulls an end date that spilled into the next month
            // back to the start month's last day. For example, the 1st after a 30-day month
            // becomes the 30th.
            rf.LastDateOfSale = rf.LastDateOfSale.AddDays(-rf.LastDateOfSale.Day);
        }

        return Task.FromResult(rf);
    }
}
