/*
 * Turns an input file into sales rows with ProcessAsReader off. The base reader calls the static
 * PopulateSalesRow with each field name and value, which fills the date, product, quantity and
 * pharmacy details, while a RABAT flag marks a discounted row. CheckLine runs the base checks and
 * then checks each row's date against the report file.
 */
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using System.Collections.Generic;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.CZ
{
    public class SgVet : InputFileConverterProvider
    {
        public SgVet()
        {
            this.ProcessAsReader = false;
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            return ReadSales(fileInfo.DownloadPath, PopulateSalesRow);
        }

        /// <summary>
        /// Uses only static helpers, so it can be static; names match case-sensitively and other
        /// columns are ignored.
        /// </summary>
        private static void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
        {
            switch (fieldName)
            {
                case "DATUM":
                    parsed.Date = ConvertCzechDate(val);
                    break;
                case "KOD_ZBO":
                    parsed.ProductCode = val.ToString();
                    break;
                case "NAZEV":
                    parsed.ProductName = (string)val;
                    break;
                case "POCET":
                    parsed.Quantity = ConvertToInt(val);
                    break;
                case "KOD_ICZ":
                    parsed.Pharmacy.PlaceCode = val.ToString();
                    break;
                case "ICO":
                    parsed.Pharmacy.PlaceIco = val.ToString();
                    break;
                case "JMENO":
                    parsed.Pharmacy.PlaceName = (string)val;
                    break;
                case "ULICE":
                    parsed.Pharmacy.PlaceAddress = (string)val;
                    break;
                case "PSC":
                    parsed.Pharmacy.PlacePostalCode = (string)val;
                    break;
                case "MESTO":
                    parsed.Pharmacy.PlaceCity = (string)val;
                    break;
                case "RABAT":
                    // A RABAT value of "true", in any letter case, sets the price to 0.01; text
                    // that is not a boolean, such as "1", leaves the price unchanged.
                    if (bool.TryParse(val.ToString(), out var isDiscount) && isDiscount)
                    {
                        parsed.Price = 0.01m;
                    }
                    break;
            }
        }

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            base.CheckLine(fileInfo, row);
            IsDateValid(fileInfo.ReportFile, row.Date);
        }
    }
} 
