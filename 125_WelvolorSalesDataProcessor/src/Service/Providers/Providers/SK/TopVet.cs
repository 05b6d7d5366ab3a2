/*
 * Converts a Slovak sales file by passing the download path and a per-field callback to the
 * inherited ReadSales overload. That overload is expected to call the callback with each column
 * name and value for the row being built. PopulateSalesRow fills product, quantity, date and
 * customer fields from known column names and ignores the rest. CheckLine runs a date validity
 * check against the report file before the base checks.
 */
using System;
using System.Collections.Generic;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.SK
{
    public class TopVet : InputFileConverterProvider
    {
        public TopVet()
        {
            ProcessAsReader = false;
        }

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            IsDateValid(fileInfo.ReportFile, row.Date);
            base.CheckLine(fileInfo, row);
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            // PopulateSalesRow is static and keeps no state of its own; all values go into the row
            // it is given.
            return ReadSales(fileInfo.DownloadPath,PopulateSalesRow);
        }

        private static void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
        {
            switch (fieldName)
            {
                // A non-empty manufacturer code always wins over "Kod" whatever the column order.
                // If it comes first, "Kod" sees a filled ProductCode and is skipped. If it comes
                // later, it overwrites "Kod".
                case "kod_vyrobcu":
                    {
                        string s = (string)val;
                        if(!string.IsNullOrEmpty(s))
                        {
                           parsed.ProductCode = s.Trim();
                        }
                       
                        break;
                    }
                case "Kod":
                    {
                         if(string.IsNullOrEmpty(parsed.ProductCode))
                         {  
                            parsed.ProductCode = (string)val;
                         }
                        break;
                    }
                // The header is matched exactly, including the characters before "Nazov".
                case "ˇ Nazov":
                    parsed.ProductName = (string)val;
                    break;
                case "Pocet":
                    parsed.Quantity = ConvertToInt(val);
                    break;
                case "Datum dokladu":
                    // The date uses the inherited Czech date conversion.
                    parsed.Date = ConvertCzechDate(val);
                    break;
                case "Odberatel":
                    parsed.Pharmacy.PlaceName = (string)val;
                    break;
                case "Obec":
                    parsed.Pharmacy.PlaceCity = (string)val;
                    break;
                case "Ulica":
                    parsed.Pharmacy.PlaceAddress = (string)val;
                    break;
                case "PSC":
                    parsed.Pharmacy.PlacePostalCode = (string)val;
                    break;
                // The ICO value is used as both the place code and the company number.
                case "ICO":
                    parsed.Pharmacy.PlaceCode = (string)val;
                    parsed.Pharmacy.PlaceIco = (string)val;
                    break;
            }
        }
    }
}
