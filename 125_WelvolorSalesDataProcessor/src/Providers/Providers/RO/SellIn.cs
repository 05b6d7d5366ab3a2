/*
 * Maps reader columns to a sales row in ReadNextLine. CheckLine then overwrites the row date with
 * the report file's sale date before delegating to the base check, because ReadNextLine sets no
 * date.
 */
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using System;
using System.Data;
using System.Data.Common;

namespace Welvolor.SalesDataProcessor.Providers.Providers.RO
{
    public class SellIn : InputFileConverterProvider
    {
        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            // Set before the base call, so the base check sees the report's date.
            row.Date = fileInfo.ReportFile.DateOfSale;
            base.CheckLine(fileInfo, row);
        }

        public override InputRow ReadNextLine(DbDataReader reader)
        {
            SalesInputRow input = new SalesInputRow();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                object value = reader.GetValue(i);
                // Empty cells are passed over, and unlisted columns fall through the switch
                // untouched.
                if (value != DBNull.Value)
                {
                    switch (reader.GetName(i))
                    {
                        case "Product":
                            input.ProductName = (string)value;
                            break;
                        case "District":
                            input.Pharmacy.PlaceCode = (string)value;
                            input.Pharmacy.PlaceName = (string)value;
                            break;
                        case "Units":
                            // The cell must hold a double or the unboxing cast throws; the value
                            // is truncated toward zero, so -2.5 becomes -2.
                            input.Quantity = (int)(double)value;
                            break;
                        case "Price":
                            input.Price = Convert.ToDecimal(value);
                            break;
                    }
                }
            }

            return input;
        }
    }
}
