/*
 * Imports a distributor's sales spreadsheet and reads the covered date range from the file name.
 * ReadSales passes a column-mapping callback to the base reader and returns every row it produces,
 * without filtering. IsValidImportFile accepts only .xlsx names whose last thirteen characters
 * hold a start date and an end date. For any other name it logs the reason and returns null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Providers.ES;

[ImportSupport]
public class Cofano : BaseSpanishProvider
{
    private static readonly ILogger Log = Serilog.Log.ForContext<Cofano>();

    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
    {
        return base.ReadSales(fileInfo.DownloadPath, PopulateSalesRow);
    }

    void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
    {
        switch (fieldName)
        {
            case "NIF":
                parsed.Pharmacy.PlaceCode = val.ToString();
                break;

            case "EAN_CN":
                parsed.ProductCode = val.ToString();
                break;

            case "UDS":
                parsed.Quantity = ConvertToInt(val);
                break;

            case "PEDIDO_TRANSFER":
                parsed.Info3 = val.ToString();
                break;

            case "FECHA":
                // The text must be exactly eight digits in year, month, day order, or ParseExact
                // throws and the read fails.
                parsed.Date = DateTime.ParseExact(val.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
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
        // Thirteen characters are needed: two six-digit dates and one character between them.
        if (fileNameNoExt.Length < 13)
        {
            Log.Information($"Can't parse date from filename: {file.FileName}");
            return Task.FromResult<ReportFile>(null);
        }

        var rf = new ReportFile { FileType = TypeOfFile.Sales };

        // Characters 0 to 5 of the tail give the start date and characters 7 onward give the end
        // date, both as yyMMdd. The character at position 6 is never checked, so any separator is
        // accepted.
        fileNameNoExt = fileNameNoExt.Substring(fileNameNoExt.Length - 13);
        if (!DateTime.TryParseExact(fileNameNoExt.Substring(0, 6), "yyMMdd", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime importDate))
        {
            Log.Warning($"Invalid date from suffix in filename: {file.FileName}");
            return Task.FromResult<ReportFile>(null);
        }

        rf.DateOfSale = importDate;
        if (!DateTime.TryParseExact(fileNameNoExt.Substring(7), "yyMMdd", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime importEndDate))
        {
            Log.Warning($"Invalid date to suffix in filename: {file.FileName}");
            return Task.FromResult<ReportFile>(null);
        }

        rf.LastDateOfSale = importEndDate;

        return Task.FromResult(rf);
    }
}
