/*
 * Imports a distributor's sales workbook in .xls or .xlsx form and reads the covered date range
 * from two dotted dates in the file name. ReadSales maps trimmed column headers onto each row
 * through a callback given to the base reader. CheckLine ties each row's pharmacy to the
 * distributor of the file's branch. IsValidImportFile logs the reason and returns null for any
 * name it cannot read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
public class Cofarca : BaseSpanishProvider
{
    private static readonly ILogger Log = Serilog.Log.ForContext<Cofarca>();

    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
    {
        return ReadSales(fileInfo.DownloadPath, PopulateSalesRow);
    }

    void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
    {
        // Headers are trimmed so that padded names still match; a null header falls through every
        // case and is ignored.
        switch (fieldName?.Trim())
        {
            case "NIF":
                parsed.Pharmacy.PlaceCode = val.ToString();
                break;

            case "Nomber":
                parsed.Pharmacy.PlaceName = val.ToString();
                break;

            case "Fecha":
            case "Fecha Alb.":
                // Either date header is accepted. A cell already typed as a date is kept; text
                // must be day.month.year with a four-digit year, or ParseExact throws.
                parsed.Date = val is DateTime d ? d : DateTime.ParseExact(val.ToString(), "dd.MM.yyyy", CultureInfo.InvariantCulture);
                break;

            case "Pdo.FNV":
                // The cell is split on whitespace, and the first token starting with L: supplies
                // Info3 without that prefix, so X L:123 yields 123. With no such token, Info3
                // stays unchanged.
                var po = val.ToString().Split().FirstOrDefault(c => c.StartsWith("L:"));
                if (po != null)
                {
                    parsed.Info3 = po.Substring(2);
                }

                break;

            case "EAN13":
                parsed.ProductCode = val.ToString();
                break;

            case "Descripción":
                parsed.ProductName = val.ToString();
                break;

            case "Cantidad":
                parsed.Quantity = ConvertToInt(val);
                break;
        }
    }

    public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
    {
        // Requires fileInfo.ReportFile and its DistributorBranch to be set; the row's pharmacy is
        // attached to that branch's distributor.
        row.Pharmacy.Distributor = fileInfo.ReportFile.DistributorBranch.Distributor;
    }

    protected override Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
    {
        var ext = Path.GetExtension(file.FileName).ToLowerInvariant();
        if (ext != ".xls" && ext != ".xlsx")
        {
            Log.Information($"{file.FileName} has unsupported extension");
            return Task.FromResult<ReportFile>(null);
        }

        var fileNameNoExt = Path.GetFileNameWithoutExtension(file.FileName);
        if (fileNameNoExt.Length < 23)
        {
            Log.Information($"Can't parse date from filename: {file.FileName}");
            return Task.FromResult<ReportFile>(null);
        }

        var rf = new ReportFile { FileType = TypeOfFile.Sales };

        // Matches day.month.year groups whose year has two to four digits. Exactly two groups must
        // appear: the first is taken as the start of the range and the second as the end.
        var ms = System.Text.RegularExpressions.Regex.Matches(fileNameNoExt, @"\d\d\.\d\d\.\d{2,4}");
        if (ms.Count != 2)
        {
            Log.Warning($"Can't find date patterns in filename: {file.FileName}");
            return Task.FromResult<ReportFile>(null);
        }

        // Both two- and four-digit years parse here; a three-digit year matches the pattern above
        // but fails at this step.
        if (!DateTime.TryParseExact(ms[0].Value, new string[] { "dd.MM.yy", "dd.MM.yyyy" }, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime importDate))
        {
            Log.Warning($"Invalid date from suffix in filename: {file.FileName}");
            return Task.FromResult<ReportFile>(null);
        }

        rf.DateOfSale = importDate;
        if (!DateTime.TryParseExact(ms[1].Value, new string[] { "dd.MM.yy", "dd.MM.yyyy" }, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime importEndDate))
        {
            Log.Warning($"Invalid date to suffix in filename: {file.FileName}");
            return Task.FromResult<ReportFile>(null);
        }

        rf.LastDateOfSale = importEndDate;

        return Task.FromResult(rf);
    }
}
