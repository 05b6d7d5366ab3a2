/*
 * Maps reader records from a sales file to SalesInputRows by exact column name. Because the file
 * has no date or place code, CheckLine stamps every row with the report's date of sale and a
 * generated place code before the base checks.
 */
using System;
using System.Data.Common;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Providers.Providers.UK;

public class Alliance : InputFileConverterProvider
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
                case "Customer Account Name":
                    row.Info1 = (string)value;
                    break;
                case "Product Code":
                    row.ProductCode = value.ToString();
                    break;
                case "Product Name":
                    row.ProductName = (string)value;
                    break;
                case "Net Qty":
                    // Unboxing requires a double. The fraction is truncated, so 3.7 becomes 3.
                    row.Quantity = (int)(double)value;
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
        // Both values are set before base.CheckLine so the base check sees them filled.
        row.Pharmacy.PlaceCode = row.Pharmacy.GenerateUniquePlaceCode();
        row.Date = fileInfo.ReportFile.DateOfSale;
        base.CheckLine(fileInfo, row);
    }
}
