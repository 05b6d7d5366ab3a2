/*
 * Imports sales from a line-based order message text file and skips files that were already
 * imported. ReadSales parses all lines into one message and yields a row for each order item. It
 * stops with an exception at the first order that reports parse errors. Product mapping looks up
 * the code alone through a shared helper. IsValidImportFile takes the sale day from the file name
 * and rejects a file whose bytes equal a sales file already stored for the same branch on that
 * day.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.Fedicom;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Dalnetix.TOrder.Export.Custom.Provider.ES;
using Dalnetix.TOrder.Service.Contract.Dto;
using NHibernate.Linq;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Providers.ES;

[ImportSupport]
public class CentroFarmaceutico : BaseSpanishProvider
{
    private static readonly ILogger Log = Serilog.Log.ForContext<CentroFarmaceutico>();

    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
    {
        // Because this is an iterator, the file is read only when enumeration starts. Rows of
        // earlier orders have already been yielded by the time a later order's errors throw.
        var lines = File.ReadAllLines(fileInfo.DownloadPath);
        var msg = FedMessage.Create(lines);
        foreach (var order in msg.Orders)
        {
            if (order.Errors.Any())
            {
                // Repeated error messages are collapsed, and each one goes on its own line.
                throw new ProviderException(String.Join(System.Environment.NewLine, order.Errors.Distinct()));
            }

            foreach (var fedItem in order.Items)
            {
                var row = new SalesInputRow
                {
                    Date = msg.Date.Date,
                };
                // The order's Nif fills both pharmacy identifier fields with the same value.
                row.Pharmacy.PlaceIco = row.Pharmacy.PlaceCode = order.Nif;
                if (!String.IsNullOrWhiteSpace(order.OrderNumber))
                {
                    row.Info3 = order.OrderNumber;
                }

                row.ProductCode = fedItem.ProductCode;
                row.Quantity = fedItem.Amount;
                yield return row;
            }
        }
    }

    protected override int? GetMappedProductId(Distributor distributor, DateTime date, String code, String name)
    {
        // Distributor, date and name are ignored; a code the helper does not find yields null
        // through the null-conditional access.
        return ZalrolinEsHelper.FindProduct(code, ProductIdentifierType.Code)?.SalesId;
    }

    protected override async Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
    {
        if (Path.GetExtension(file.FileName).ToLowerInvariant() != ".txt")
        {
            Log.Information($"{file.FileName} has unsupported extension");
            return null;
        }

        var fileNameNoExt = Path.GetFileNameWithoutExtension(file.FileName);
        if (fileNameNoExt.Length < 8)
        {
            Log.Information($"Can't parse date suffix filename: {file.FileName}");
            return null;
        }

        // Only the last eight characters are parsed, so any prefix before the date is allowed.
        fileNameNoExt = fileNameNoExt.Substring(fileNameNoExt.Length - 8);
        if (!DateTime.TryParseExact(fileNameNoExt, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var importDate))
        {
            Log.Warning($"Invalid date suffix in filename: {file.FileName}");
            return null;
        }

        var rf = new ReportFile
        {
            DateOfSale = importDate,
            LastDateOfSale = importDate,
            FileType = TypeOfFile.Sales,
        };

        // Candidates are sales files of this same branch listed for the single import date, with
        // only their Id and content loaded.
        var import = await ReportFileDao.List(importDate, importDate)
            .Where(f => f.FileType == TypeOfFile.Sales && f.DistributorBranch == branch)
            .Select(f => new { f.Id, f.Content })
            .ToListAsync(cancellationToken);
        if (import.Any())
        {
            // The incoming file is read only when candidates exist. Comparing lengths first skips
            // the byte-by-byte comparison for files that cannot be equal.
            var content = File.ReadAllBytes(Path.Combine(Path.GetTempPath(), file.FullPath));
            var next = import.FirstOrDefault(f => f.Content.Length == content.Length && f.Content.SequenceEqual(content));
            if (next != null)
            {
                Log.Information($"Report file {next.Id} is found as duplicate of: {file.FileName}");
                return null;
            }
        }

        return rf;
    }
}
