/*
 * Imports a Spanish distributor's Excel delivery reports. IsValidImportFile accepts an .xls or
 * .xlsx file only if the name ends in a dd-MM-yyyy date, and it dates the report one day before
 * that date. ReadSales verifies the required headers and then yields one SalesInputRow per sheet
 * row, with no filtering. Mapping goes by column name, so column order matters only where two
 * columns write the same field.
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
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Providers.ES
{
    /// <summary>
    /// Marked with ImportSupport; empty files are allowed, and the extension and date rules for
    /// file names are defined below.
    /// </summary>
    [ImportSupport]
    public class Cofas : BaseSpanishProvider
    {
        private static readonly ILogger Log_r = Log.ForContext<Cofas>();

        /// <summary>
        /// "Pedido" is mapped below but is not required, so a sheet without it is still accepted
        /// and Info2 stays unset.
        /// </summary>
        private static readonly string[] RequiredColumns = new[]
        {
            "Fecha Pedido",
            "Fecha Entrega",
            "Nº Ped. Lab.",
            "Código",
            "Descripción",
            "Cliente NIF",
            "Cliente Nombre",
            "Uds. servidas"
        };

        public Cofas()
        {
            AllowEmptyFile = true;
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            var dt = ExcelUtil.Read(fileInfo.DownloadPath);
            CheckRequiredColumns(dt, null, RequiredColumns.ToArray());

            for (int r = 0; r < dt.Rows.Count; r++)
            {
                var parsed = new SalesInputRow();

                for (int c = 0; c < dt.Columns.Count; c++)
                    if (dt.Rows[r][c] != DBNull.Value)
                        switch (dt.Columns[c].ColumnName)
                        {
                            case ("Fecha Pedido"):
                                {
                                    // An order date is used only when no date has been set yet, so
                                    // it acts as a fallback for the delivery date.
                                    if (parsed.Date == default)
                                        parsed.Date = DateTime.ParseExact(dt.Rows[r][c].ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);

                                    break;
                                }

                            case ("Fecha Entrega"):
                                {
                                    // The delivery date always overwrites the order date,
                                    // whichever column comes first. For example, Pedido 20240105
                                    // and Entrega 20240108 give 8 January 2024.
                                    parsed.Date = DateTime.ParseExact(dt.Rows[r][c].ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);

                                    break;
                                }

                            case ("Código"):
                                {
                                    parsed.ProductCode = dt.Rows[r][c].ToString();

                                    break;
                                }

                            case ("Descripción"):
                                {
                                    parsed.ProductName = dt.Rows[r][c].ToString();

                                    break;
                                }

                            case ("Cliente NIF"):
                                {
                                    parsed.Pharmacy.PlaceCode = dt.Rows[r][c].ToString();

                                    break;
                                }

                            case ("Cliente Nombre"):
                                {
                                    parsed.Pharmacy.PlaceName = dt.Rows[r][c].ToString();

                                    break;
                                }

                            // Conversion is delegated to the shared InputFileConverterProvider
                            // helper rather than parsed here.
                            case ("Uds. servidas"):
                                {
                                    parsed.Quantity = InputFileConverterProvider.ConvertToInt(dt.Rows[r][c]);

                                    break;
                                }

                            case ("Pedido"):
                                {
                                    parsed.Info2 = dt.Rows[r][c].ToString();

                                    break;
                                }

                            case ("Nº Ped. Lab."):
                                {
                                    parsed.Info3 = dt.Rows[r][c].ToString();

                                    break;
                                }
                        }
                
                // Every row is yielded, even one whose cells were all empty, because ReadSales has
                // no stop or skip condition.
                yield return parsed;
            }
        }

        /// <summary>
        /// Returns null, after logging, for any file that cannot be imported; a non-null ReportFile
        /// is dated from the file name.
        /// </summary>
        protected override Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
        {
            string extension = Path.GetExtension(file.FileName).ToLowerInvariant();

            if (extension != ".xls" && extension != ".xlsx")
            {
                Log_r.Information(file.FileName + " has unsupported extension");
                return Task.FromResult<ReportFile>(null);
            }
            var filename = Path.GetFileNameWithoutExtension(file.FileName);
            // A name shorter than 10 characters cannot hold the dd-MM-yyyy suffix that is parsed
            // next.
            if (filename.Length < 10)
            {
                Log_r.Information("Can't parse date from filename: " + file.FileName);
                return Task.FromResult<ReportFile>(null);
            }

            // For example, "ventas_15-03-2024" keeps "15-03-2024", which parses to 15 March 2024.
            filename = filename.Substring(filename.Length - 10);
            if (!DateTime.TryParseExact(filename, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTime))
            {
                Log_r.Warning("Invalid date suffix in filename: " + file.FileName);
                return Task.FromResult<ReportFile>(null);
            }

            // The sale date is the day before the suffix date, so the example above gives 14 March
            // 2024 as both the first and the last sale date.
            dateTime = dateTime.AddDays(-1);
            return Task.FromResult(new ReportFile()
            {
                DateOfSale = dateTime,
                LastDateOfSale = dateTime,
                FileType = TypeOfFile.Odbyt
            });
        }
    }
}
