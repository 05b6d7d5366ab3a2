/*
 * Reads Sybemex-format sales from an Excel file loaded into a DataTable and maps each row to a
 * SalesInputRow by exact column name. A place code is derived for each row, because none of the
 * mapped columns supplies one. Each row's date is checked against the report's sale period before
 * the base checks run.
 */
using System.Collections.Generic;
using System.Data;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
    public class PharexSybemex : InputFileConverterProvider
    {
        private static readonly ILogger log = Serilog.Log.ForContext<PharexSybemex>();

        public PharexSybemex()
        {
            ProcessAsReader = false;
        }

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            this.IsDateValid(fileInfo.ReportFile, row.Date);
            base.CheckLine(fileInfo, row);
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            var dt = ExcelUtil.Read(fileInfo.DownloadPath);

            // The switch below compares column names exactly, so Nazov_Tov must match with the
            // case as written; CheckRequiredColumns throws if any listed column is absent.
            CheckRequiredColumns(dt, null, "CISLO_TOV", "Nazov_Tov", "DATUMVYDAJ", "MNOZSTVO", "ICO", "MESTO_PRIJ", "PSC_PRIJ", "PRIJEMCA", "ULICA_PRIJ");

            foreach (DataRow row in dt.Rows)
            {
                var salesRow = new SalesInputRow();
                foreach (DataColumn col in dt.Columns)
                {
                    var cell = row[col];
                    // Null cells leave the field unset. The string casts below throw
                    // InvalidCastException if the table delivers a non-string value, for example a
                    // numeric ICO or postal code.
                    if (cell == System.DBNull.Value)
                    {
                        continue;
                    }
                    switch (col.ColumnName)
                    {
                        case "CISLO_TOV":
                            salesRow.ProductCode = (string)cell;
                            break;
                        case "Nazov_Tov":
                            salesRow.ProductName = (string)cell;
                            break;
                        case "DATUMVYDAJ":
                            // ConvertCzechDate and ConvertToInt take the raw cell object, whatever
                            // type the table produced.
                            salesRow.Date = ConvertCzechDate(cell);
                            break;
                        case "MNOZSTVO":
                            salesRow.Quantity = ConvertToInt(cell);
                            break;
                        case "ICO":
                            salesRow.Pharmacy.PlaceIco = (string)cell;
                            break;
                        case "MESTO_PRIJ":
                            salesRow.Pharmacy.PlaceCity = (string)cell;
                            break;
                        case "PSC_PRIJ":
                            salesRow.Pharmacy.PlacePostalCode = (string)cell;
                            break;
                        case "PRIJEMCA":
                            salesRow.Pharmacy.PlaceName = (string)cell;
                            break;
                        case "ULICA_PRIJ":
                            salesRow.Pharmacy.PlaceAddress = (string)cell;
                            break;
                    }
                }

                // Placed after the column loop so it runs once every pharmacy field of the row has
                // been filled.
                salesRow.Pharmacy.PlaceCode = salesRow.Pharmacy.GenerateUniquePlaceCode();
                yield return salesRow;
            }
        }
    }
}
