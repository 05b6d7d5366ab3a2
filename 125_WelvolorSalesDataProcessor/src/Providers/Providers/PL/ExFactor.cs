/*
 * Reads sales lines by column name from a data reader, using a product column, a 'cegla' code,
 * quantity and value. Every line is stamped with the report file's sale date.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using System;
using System.Data.Common;

namespace Welvolor.SalesDataProcessor.Providers.Providers.PL
{
    public class ExFactor : InputFileConverterProvider
    {
        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            row.Date = fileInfo.ReportFile.DateOfSale;

            base.CheckLine(fileInfo, row);
        }

        public override InputRow ReadNextLine(DbDataReader reader)
        {
            SalesInputRow row = new SalesInputRow();

            for (int j = 0; j < reader.FieldCount; j++)
            {
                object val = reader.GetValue(j);

                // When the product cell is null and 'cegla' is null too, the record yields null
                // instead of a row. A null in any other column is simply skipped. GetOrdinal
                // throws if the reader has no 'cegla' column.
                if (val == DBNull.Value || val == null)
                {
                    if (reader.GetName(j) == "sku walidowane")
                    {
                        object val2 = reader.GetValue(reader.GetOrdinal("cegla"));

                        if (val2 == DBNull.Value || val2 == null)
                            return null;
                    }

                    continue;
                }

                switch (reader.GetName(j))
                {
                    case "sku walidowane": row.ProductName = (string)val; break;
                    case "cegla":
                        // The same code serves as both place code and place name.
                        row.Pharmacy.PlaceCode = (string)val;
                        row.Pharmacy.PlaceName = (string)val;
                        break;
                    // Both numeric casts expect the reader to return a double; a quantity of 4.9
                    // truncates to 4.
                    case "ilosc sprzedazy": row.Quantity = (int)(double)val; break;
                    case "wartość total": row.Price = (decimal)(double)val; break;
                }
            }

            return row;
        }
    }
}
