/*
 * Imports a pipe-delimited sales text file with fixed field positions and takes a single sale day
 * from the file name. The constructor allows files with no rows. ReadSales yields one row per
 * line. IsValidImportFile accepts .csv names ending in an eight-digit date; for any other name it
 * logs the reason and returns null.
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
using Dalnetix.Core;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Providers.ES;

[ImportSupport]
public class Cofares : BaseSpanishProvider
{
    private static readonly ILogger Log = Serilog.Log.ForContext<Cofares>();

    public Cofares()
    {
        AllowEmptyFile = true;
    }

    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
    {
        // Field 0 is not read. Fields 1 to 5 hold the reference, product code, quantity, date and
        // pharmacy code. A date that is not exactly yyyyMMdd makes ParseExact throw.
        var lines = StringHelper.ReadFile(fileInfo.DownloadPath, delimiter: '|');
        foreach (var line in lines)
        {
            yield return new SalesInputRow
            {
                Info3 = line[1],
                ProductCode = line[2],
                Quantity = ConvertToInt(line[3]),
                Date = DateTime.ParseExact(line[4], "yyyyMMdd", CultureInfo.InvariantCulture),
                Pharmacy = { PlaceCode = line[5] },
            };
        }
    }

    protected override Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
    {
        if (Path.GetExtension(file.FileName).ToLowerInvariant() != ".csv")
        {
            Log.Information($"{file.FileName} has unsupported extension");
            return Task.FromResult<ReportFile>(null);
        }

        var fileNameNoExt = Path.GetFileNameWithoutExtension(file.FileName);
        if (fileNameNoExt.Length < 8)
        {
            Log.Information($"Can't parse date from filename: {file.FileName}");
            return Task.FromResult<ReportFile>(null);
        }

        // Only the last eight characters are parsed, and the file is treated as covering that one
        // day.
        fileNameNoExt = fileNameNoExt.Substring(fileNameNoExt.Length - 8);
        if (!DateTime.TryParseExact(fileNameNoExt, "yyyyMMdd", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var importDate))
        {
            Log.Warning($"Invalid date suffix in filename: {file.FileName}");
            return Task.FromResult<ReportFile>(null);
        }

        var rf = new ReportFile
        {
            DateOfSale = importDate,
            LastDateOfSale = importDate,
            FileType = TypeOfFile.Sales,
        };

        return Task.FromResult(rf);
    }
}
