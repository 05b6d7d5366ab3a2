/*
 * Converts an input file into sales rows with the base class's ProcessAsReader mode turned off;
 * the base reader calls PopulateSalesRow with each field name and value. The columns fill the
 * date, product, quantity and pharmacy details, and an RAB flag marks a row as discounted.
 * CheckLine runs the base checks and then checks each row's date against the report file.
 */
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using System.Collections.Generic;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.CZ
{
    public class MefConverter : InputFileConverterProvider
    {
        public MefConverter()
        {
            ProcessAsReader = false;
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            var result = ReadSales(fileInfo.DownloadPath, PopulateSalesRow);
            return result;
        }

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            base.CheckLine(fileInfo, row);
            IsDateValid(fileInfo.ReportFile, row.Date);
        }

        /// <summary>
        /// Names are matched case-sensitively and unlisted columns are skipped, so a renamed column
        /// leaves its property unset; code columns go through ToString while text columns are cast
        /// to string.
        /// </summary>
        private void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
        {
            switch (fieldName)
            {
                case "DATOPOL":
                    parsed.Date = ConvertCzechDate(val);
                    break;
                case "KODPOL":
                    parsed.ProductCode = val.ToString();
                    break;
                case "NAZPOL":
                    parsed.ProductName = (string) val;
                    break;
                case "MNZPOL":
                    parsed.Quantity = ConvertToInt(val);
                    break;
                case "KODSTA":
                    parsed.Pharmacy.PlaceCode = val.ToString();
                    break;
                case "IC":
                    parsed.Pharmacy.PlaceIco = val.ToString();
                    break;
                case "NAZSTA":
                    parsed.Pharmacy.PlaceName = (string) val;
                    break;
                case "ADRSTA":
                    parsed.Pharmacy.PlaceAddress = (string) val;
                    break;
                case "PSC":
                    parsed.Pharmacy.PlacePostalCode = (string) val;
                    break;
                case "MESSTA":
                    parsed.Pharmacy.PlaceCity = (string) val;
                    break;
                case "RAB":
                    // bool.TryParse accepts only true or false text, in any letter case: "True"
                    // sets the price to 0.01, while "1", "false" or an empty value leave the price
                    // as it was.
                    if (bool.TryParse(val.ToString(), out var isDiscount) && isDiscount)
                    {
                        parsed.Price = 0.01m;
                    }
                    break;
            }
        }
    }
}
