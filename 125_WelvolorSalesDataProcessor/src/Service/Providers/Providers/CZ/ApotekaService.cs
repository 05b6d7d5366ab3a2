/*
 * Reads sales rows through the Access-based converter base, taking them from the Apoteka table.
 * ReadSales hands the downloaded file's path and PopulateSalesRow to the base reader, which calls
 * it with field names and values to fill each SalesInputRow. CheckLine runs the base checks first
 * and then checks each row's date against the report file.
 */
using System.Collections.Generic;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.CZ
{
    public class ApotekaService : AccessInputFileConverterProvider
    {
        public ApotekaService()
        {
            // Names the table that the base converter reads the rows from.
            this.DatasetTable = "Apoteka";
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            return ReadSales(fileInfo.DownloadPath, PopulateSalesRow);
        }

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            base.CheckLine(fileInfo, row);
            IsDateValid(fileInfo.ReportFile, row.Date);
        }

        private void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
        {
            // Field names match case-sensitively, and columns with any other name are ignored, so
            // a renamed column leaves its property unset.
            switch (fieldName)
            {
                case "datum_pemedeje":
                    parsed.Date = ConvertCzechDate(val);
                    break;
                case "katalog_id":
                    // Codes go through ToString, so numeric values are accepted, whereas the text
                    // columns are cast and throw InvalidCastException if the value is not a
                    // string.
                    parsed.ProductCode = val.ToString();
                    break;
                case "nazev":
                    parsed.ProductName = (string) val;
                    break;
                case "pocet":
                    parsed.Quantity = ConvertToInt(val);
                    break;
                case "pracoviste_id":
                    parsed.Pharmacy.PlaceCode = val.ToString();
                    break;
                case "ico":
                    parsed.Pharmacy.PlaceIco = val.ToString();
                    break;
                case "nazev_pracoviste":
                    parsed.Pharmacy.PlaceName = (string) val;
                    break;
                case "adresa":
                    parsed.Pharmacy.PlaceAddress = (string) val;
                    break;
                case "PSC":
                    parsed.Pharmacy.PlacePostalCode = (string) val;
                    break;
                case "mesto":
                    parsed.Pharmacy.PlaceCity = (string) val;
                    break;
            }
        }
    }
}
