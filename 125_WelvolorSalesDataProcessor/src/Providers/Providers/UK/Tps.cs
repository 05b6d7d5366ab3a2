/*
 * Maps reader records to SalesInputRows by exact column name, taking the price from the Total Net
 * column. CheckLine treats the report as a ReportFileNoContent, copies its date of sale onto every
 * row, and generates a place code before the base checks.
 */
using System;
using System.Configuration.Provider;
using System.Data.Common;
using Syncfusion.XlsIO;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Providers.Providers.UK;

public class Tps : InputFileConverterProvider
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
                case "Sold To Name":
                    row.Info1 = (string)value;
                    break;
                case "Supplier Code":
                    row.ProductCode = value.ToString();
                    break;
                case "Supplier Description (Short)":
                    row.ProductName = (string)value;
                    break;
                case "Qty":
                    row.Quantity = (int)(double)value;
                    break;
                case "Total Net":
                    row.Price = (decimal)(double)value;
                    break;
                case "Brickname":
                    // When more than one Brickname column appears, the values are joined with ", "
                    // in column order. For example, "North" and then "East" give "North, East".
                    row.Pharmacy.PlaceCity = row.Pharmacy.PlaceCity != null ? row.Pharmacy.PlaceCity + ", " + (string)value : (string)value;
                    break;
            }
        }

        return row;
    }

    public override void CheckLine(Welvolor.SalesDataProcessor.Providers.Providers.InputFileInfo fileInfo, SalesInputRow row)
    {
        // The cast throws InvalidCastException if the report file is not a ReportFileNoContent.
        row.Date = ((ReportFileNoContent)fileInfo.ReportFile).DateOfSale;
        row.Pharmacy.PlaceCode = row.Pharmacy.GenerateUniquePlaceCode();
        base.CheckLine(fileInfo, row);
    }
}
