/*
 * Reads Czech direct-sales rows by mapping each named column onto a sales row, and ends the read
 * at the first row without a product name. Each customer code is carried down to the rows below it
 * that have no code of their own. The unit price is then turned into a line total, and a place
 * code is generated when no code is available. CheckLine validates the sale date against the
 * report file before the base checks run.
 */
using System;
using System.Collections.Generic;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Dalnetix.TOrder.Service.Contract;
using dalnetix.Data.Sql;
using System.Data.Common;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{
    public class DirectSales : InputFileConverterProvider
    {
        public DirectSales()
        {
            ProcessAsReader = false;
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            // last not empty value
            string lastPlaceCode = null;
            // The callback fills one field per matching column and ignores any column it doesn't
            // list, so extra columns in the file have no effect.
            foreach (SalesInputRow row in ReadSales(fileInfo.DownloadPath, (fieldName, val, parsed) =>
            {
                switch (fieldName)
                {
                    case "KOD_PRODUKTU":
                        // ToString accepts numeric cells as well as text, while the (string) casts
                        // on the name and address fields need text cells and throw on numbers.
                        parsed.ProductCode = val.ToString();
                        break;
                    case "PRODUKT":
                        parsed.ProductName = (string)val;
                        break;
                    case "ID_ODBERATELE":
                        parsed.Pharmacy.PlaceCode = val.ToString();
                        break;
                    case "ODBERATEL":
                        parsed.Pharmacy.PlaceName = (string)val;
                        break;
                    case "ULICE":
                        parsed.Pharmacy.PlaceAddress = (string)val;
                        break;
                    case "MĚSTO":
                        parsed.Pharmacy.PlaceCity = (string)val;
                        break;
                    case "PSC":
                        parsed.Pharmacy.PlacePostalCode = val.ToString();
                        break;
                    case "KUSU":
                        // Convert.ToInt32 rounds a fractional value to the nearest integer, with
                        // halves going to the even neighbour, so 2.5 becomes 2.
                        parsed.Quantity = Convert.ToInt32(val);
                        break;
                    case "DATUM":
                        parsed.Date = ConvertCzechDate(val);
                        break;
                    case "JEDNCENA":
                        parsed.Price = Convert.ToDecimal(val);
                        break;
                }
            }))
            {
                // This ends the whole enumeration, not just this row, so nothing after the first
                // nameless row is returned.
                if (string.IsNullOrEmpty(row.ProductName))
                {
                    break;
                }

                // If three rows arrive with codes A, empty and empty, all three leave with A. Rows
                // before the first code keep null and get a generated code further down.
                if (!string.IsNullOrEmpty(row.Pharmacy.PlaceCode))
                {
                    lastPlaceCode = row.Pharmacy.PlaceCode;
                }
                else
                {
                    row.Pharmacy.PlaceCode = lastPlaceCode;
                }

                // JEDNCENA holds a unit price, so 4 pieces at 12.50 give a Price of 50.00.
                row.Price *= row.Quantity;


                if (string.IsNullOrEmpty(row.Pharmacy.PlaceCode))
                {
                    row.Pharmacy.PlaceCode = row.Pharmacy.GenerateUniquePlaceCode();
                }

                yield return row;
            }
        }

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            IsDateValid(fileInfo.ReportFile, row.Date);

            base.CheckLine(fileInfo, row);
        }
    }
}
