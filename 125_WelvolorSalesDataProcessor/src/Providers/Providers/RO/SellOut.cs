/*
 * Builds sales rows from reader columns holding a product name, an area and a unit count, with no
 * price. Dates come from the report file in CheckLine. PreProcess is overridden with an empty
 * body, so no base pre-processing runs for this provider.
 */
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using System;
using System.Data;
using System.Data.Common;

namespace Welvolor.SalesDataProcessor.Providers.Providers.RO
{
    public class SellOut : InputFileConverterProvider
    {
        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            // Stamped before the base check, which therefore sees the report's date rather than an
            // empty one.
            row.Date = fileInfo.ReportFile.DateOfSale;
            base.CheckLine(fileInfo, row);
        }

        public override InputRow ReadNextLine(DbDataReader reader)
        {
            SalesInputRow input = new SalesInputRow();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                object value = reader.GetValue(i);

                if (value != DBNull.Value)
                {
                    switch (reader.GetName(i))
                    {
                        case "Product_CEGEDIM":
                            input.ProductName = (string)value;
                            break;
                        case "Area_CEGEDIM":
                            // The area text is used as both the place code and the place name.
                            input.Pharmacy.PlaceCode = (string)value;
                            input.Pharmacy.PlaceName = (string)value;
                            break;
                        case "Units":
                            // Requires a double cell; 4.9 is truncated to 4.
                            input.Quantity = (int)(double)value;
                            break;
                    }
                }
            }

            return input;
        }

        public override void PreProcess(InputFileInfo fileInfo)
        {
        }
    }
}
