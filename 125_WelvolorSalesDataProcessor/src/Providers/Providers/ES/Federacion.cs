/*
 * Imports a Spanish federation's semicolon-separated CSV sales files. IsValidImportFile takes the
 * reporting period from the last 17 characters of the file name. ReadSales maps each parsed line
 * straight onto a SalesInputRow. Institution mapping is switched off by returning null from
 * GetMappedInstitutionId.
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

namespace Welvolor.SalesDataProcessor.Providers.Providers.ES
{
    [ImportSupport]
    public class Federacion : BaseSpanishProvider
    {
        private static readonly ILogger Log_r = Log.ForContext<Federacion>();

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            // The file is split on ';' and each line becomes a dictionary keyed by the listed
            // column names, which are the only keys read below.
            List<Dictionary<string, string>> lines = fileInfo.DownloadPath.ParseFile(null, ';', "NIF", "NOMBRE", "FECHA", "C.NACIONAL", "DESCRIPCION", "CANTIDAD", "CODIGOPOSTAL", "DIRECC");

            foreach (Dictionary<string, string> parsed in lines)
            {
                var row = new SalesInputRow();

                row.Pharmacy.PlaceCode = parsed["NIF"];
                row.Pharmacy.PlaceName = parsed["NOMBRE"];
                row.Pharmacy.PlaceAddress = parsed["DIRECC"];
                row.Pharmacy.PlacePostalCode = parsed["CODIGOPOSTAL"];
                // Leading zeros are removed, so "0123456" becomes "123456"; a code made only of
                // zeros becomes an empty string.
                row.ProductCode = parsed["C.NACIONAL"].TrimStart('0');
                row.ProductName = parsed["DESCRIPCION"];
                // Quantity and date are parsed strictly, so a malformed value throws and ends the
                // enumeration.
                row.Quantity = int.Parse(parsed["CANTIDAD"]);
                row.Date = DateTime.ParseExact(parsed["FECHA"], "dd-MM-yyyy", CultureInfo.InvariantCulture);

                yield return row;
            }
        }

        /// <summary>
        /// Returns null for every pharmacy, so no institution id is mapped for this provider's
        /// rows.
        /// </summary>
        protected override Guid? GetMappedInstitutionId(TypeOfFile fileType, PharmacyConversion pharmacy, DateTime date)
        {
            return null;
        }

        protected override Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
        {
            string extension = Path.GetExtension(file.FileName).ToLowerInvariant();

            if (extension != ".csv")
            {
                Log_r.Information(file.FileName + " has unsupported extension");
                return Task.FromResult<ReportFile>(null);
            }
            var filename = Path.GetFileNameWithoutExtension(file.FileName);
            var result = new ReportFile() { FileType = TypeOfFile.Odbyt };
            // Seventeen characters are needed for two yyyyMMdd dates and one separator.
            if (filename.Length < 17)
            {
                Log_r.Information("Can't parse date from filename: " + file.FileName);
                return Task.FromResult<ReportFile>(null);
            }

            // For example, "ventas_20240101_20240131" keeps "20240101_20240131". The first eight
            // characters give the start date and the text after index 8 gives the end date. The
            // separator character itself is never checked.
            filename = filename.Substring(filename.Length - 17);
            if (!DateTime.TryParseExact(filename.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTime))
            {
                Log_r.Warning("Invalid date from suffix in filename: " + file.FileName);
                return Task.FromResult<ReportFile>(null);
            }

            result.DateOfSale = dateTime;

            // Substring(9) takes the rest of the suffix, which is exactly eight characters because
            // of the 17-character cut above.
            if (!DateTime.TryParseExact(filename.Substring(9), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var toDateTime))
            {
                Log_r.Warning("Invalid date to suffix in filename: " + file.FileName);
                return Task.FromResult<ReportFile>(null);
            }

            result.LastDateOfSale = toDateTime;
            return Task.FromResult(result);
        }
    }
}
