/*
 * Two providers. FarmapromShifts reads district-level units and discounts and dates every line
 * with the report's sale date. FarmapromWartosc reuses the Farmaprom reader, then replaces the
 * computed price with an estimated sales value column.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Serilog;
using System;
using System.Data;
using System.Data.Common;

namespace Welvolor.SalesDataProcessor.Providers.Providers.PL
{
    public class FarmapromShifts : InputFileConverterProvider
    {
        private static readonly ILogger log = Log.ForContext<FarmapromShifts>();

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            // Lines carry no date of their own, so the report's DateOfSale is used.
            row.Date = fileInfo.ReportFile.DateOfSale;
            base.CheckLine(fileInfo, row);
        }

        public override InputRow ReadNextLine(DbDataReader reader)
        {
            // No column read here sets Price, so it starts at 0 instead of null.
            SalesInputRow row = new SalesInputRow { Price = 0 };

            for (int j = 0; j < reader.FieldCount; j++)
            {
                var val = reader.GetValue(j);

                // Only DBNull is skipped. District fills both the place code and the place name.
                if (val == DBNull.Value)
                    continue;

                switch (reader.GetName(j))
                {
                    case "Product": row.ProductName = (string)val; break;
                    case "District":
                        row.Pharmacy.PlaceCode = (string)val;
                        row.Pharmacy.PlaceName = (string)val;
                        break;
                    case "Units": row.Quantity = (int)(double)val; break;
                    // Convert.ToDecimal accepts numeric cells and numeric text alike.
                    case "Discount": row.Discount = Convert.ToDecimal(val); break;
                }
            }

            return row;
        }

        public override void PreProcess(InputFileInfo fileInfo)
        {
            DataTable tableExcel = new DataTable();
            tableExcel.Columns.Add("District", typeof(string));
            tableExcel.Columns.Add("Product", typeof(string));
            tableExcel.Columns.Add("Units", typeof(int));
            tableExcel.Columns.Add("Discount", typeof(decimal));

            ExcelUtil.Open(fileInfo.DownloadPath);

            throw new NotImplementedException("Nutno zmigrovat z Aspose");
        }
    }

    public class FarmapromWartosc : Farmaprom
    {
        public override InputRow ReadNextLine(DbDataReader reader)
        {
            // The base call reads the current record first and already applies the status check,
            // the zeroing and the price computation. The loop below then reads the same record
            // again.
            SalesInputRow row = (SalesInputRow)base.ReadNextLine(reader);
            bool IsRealizedState = false;

            for (int j = 0; j < reader.FieldCount; j++)
            {
                var val = reader.GetValue(j);

                if (val == DBNull.Value)
                    continue;

                switch (reader.GetName(j))
                {
                    // Here only an exact, untrimmed 'zrealizowane' counts as realized; any other
                    // status zeroes quantity, price and discount.
                    case "Status": if (val.Equals("zrealizowane"))
                            IsRealizedState = true;
                        break;
                    // When present, this value replaces the base's computed line total; otherwise
                    // that total stays.
                    case "Szacunkowa wartość sprzedaży": row.Price = (decimal)(double)val; break;
                }
            }

            if (!IsRealizedState)
            {
                row.Quantity = 0;
                row.Price = 0;
                row.Discount = 0;
            }

            return row;
        }
    }
}
