/*
 * Maps reader records to SalesInputRows by exact column name: customer, product code and name,
 * dispatched quantity, value and Brickname. Every row then receives the report's date of sale and
 * a generated place code in CheckLine before the base checks.
 */
using System;
using System.Data.Common;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Providers.Providers.UK;

public class Udg : InputFileConverterProvider
{
    public override InputRow ReadNextLine(DbDataReader reader)
    {
        var row = new SalesInputRow();
        for (int i = 0; i < reader.FieldCount; i++)
        {
            var value = reader.GetValue(i);
            if (value == DBNull.Value)
                continue;

            switch (reader.GetName(i))
            {
                case "Customer":
                    row.Info1 = (string)value;
                    break;
                case "Product Code":
                    row.ProductCode = value.ToString();
                    break;
                case "Product Name":
                    row.ProductName = (string)value;
                    break;
                case "Dispatched Qty":
                    // The value must arrive as a double. The fraction is truncated toward zero, so
                    // 4.5 becomes 4.
                    row.Quantity = (int)(double)value;
                    break;
                case "Value":
                    row.Price = (decimal)(double)value;
                    break;
                case "Brickname":
                    row.Pharmacy.PlaceCity = (string)value;
                    break;
            }
        }

        return row;
    }

    public override void CheckLine(Welvolor.SalesDataProcessor.Providers.Providers.InputFileInfo fileInfo, SalesInputRow row)
    {
        row.Date = fileInfo.ReportFile.DateOfSale;
        // Set before base.CheckLine so the base check sees a filled place code.
        row.Pharmacy.PlaceCode = row.Pharmacy.GenerateUniquePlaceCode();
        base.CheckLine(fileInfo, row);
    }
}
