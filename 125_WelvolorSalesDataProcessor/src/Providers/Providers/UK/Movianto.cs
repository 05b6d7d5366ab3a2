/*
 * Maps reader records to SalesInputRows by exact column name and accepts a product-name header
 * with or without a trailing space. No product code is read. CheckLine gives every row the
 * report's date of sale and a generated place code, then runs the base checks.
 */
using System;
using System.Configuration.Provider;
using System.Data.Common;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Providers.Providers.UK;

public class Movianto : InputFileConverterProvider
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
                case "CUSTOMER NAME":
                    row.Info1 = (string)value;
                    break;
                case "Brickname":
                    row.Pharmacy.PlaceCity = (string)value;
                    break;
                case "PRODUCT NAME":
                case "PRODUCT NAME ":
                    row.ProductName = (string)value;
                    break;
                case "QUANTITY SUPPLIED":
                    // Quantity and value must both arrive as doubles. The quantity is truncated
                    // toward zero, and the value becomes a decimal.
                    row.Quantity = (int)(double)value;
                    break;
                case "VALUE":
                    row.Price = (decimal)(double)value;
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
