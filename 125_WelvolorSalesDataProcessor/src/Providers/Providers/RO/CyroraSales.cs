/*
 * Turns each reader row into a sales row by matching column names in ReadNextLine. CheckLine then
 * gives the row the report file's sale date before the base check runs, since no date column is
 * read here.
 */
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using System;
using System.Data;
using System.Data.Common;

namespace Welvolor.SalesDataProcessor.Providers.Providers.RO
{
    public class CyroraSales : InputFileConverterProvider
    {
        public override void CheckLine(
            InputFileInfo fileInfo, 
            SalesInputRow row)
        {
            row.Date = fileInfo.ReportFile.DateOfSale;
            base.CheckLine(fileInfo, row);
        }

        public override InputRow ReadNextLine(DbDataReader reader)
        {
            SalesInputRow input = new SalesInputRow();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                object value = reader.GetValue(i);
                // Null cells are skipped and leave that field at its default; columns not named in
                // the switch are ignored.
                if (value != DBNull.Value)
                {
                    switch (reader.GetName(i))
                    {
                        case "Product":
                            input.ProductName = (string)value;
                            break;
                        case "District":
                            // The district text serves as both place code and place name.
                            input.Pharmacy.PlaceCode = (string)value;
                            input.Pharmacy.PlaceName = (string)value;
                            break;
                        case "Units":
                            // Throws InvalidCastException unless the cell holds a double;
                            // fractions are truncated, so 3.7 becomes 3.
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
