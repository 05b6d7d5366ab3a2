/*
 * Reads a sales export record by record from a data reader, matching cells by column header and
 * building one SalesInputRow per record. Product name, region and units come from their columns.
 * Every row is dated with the report file's sale date rather than a date from the file, and then
 * goes through the inherited checks.
 */
using System;
using System.Configuration.Provider;
using System.Data.Common;
using System.Data.SqlTypes;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Syncfusion.XlsIO;
using Dalnetix.Common.Service.Contract;

namespace Welvolor.SalesDataProcessor.Providers.Providers.BG
{
  public class Ims : InputFileConverterProvider
  {
    public Ims()
    {
      NullRecordEndsProcessing = false;
    }

    public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
    {
      row.Date = fileInfo.ReportFile.DateOfSale;
      base.CheckLine(fileInfo, row);
    }

    public override InputRow ReadNextLine(DbDataReader reader)
    {
      var row = new SalesInputRow();
      string test = null;
      for (int i = 0; i < reader.FieldCount; i++)
      {
        var value = reader.GetValue(i);
        if (value == DBNull.Value)
        {
          // An empty Inf: Molecule (comb) cell makes the whole record null, even if earlier
          // columns were already read into the row.
          if (reader.GetName(i) == "Inf: Molecule (comb)")
          {
            return null;
          }
          continue;
        }

        switch (reader.GetName(i))
        {
          case "Product":
            row.ProductName = (string)value;
            break;
          case "Inf: Product":
            test = (string)value;
            break;
          case "Region":
            row.Pharmacy.PlaceCode = (string)value;
            row.Pharmacy.PlaceName = (string)value;
            row.Pharmacy.PlaceCity = (string)value;
            break;
          case "Units":
            // The boxed cell holds a double, so it is unboxed first and then truncated: 12.7
            // becomes 12.
            row.Quantity = (int)(double)value;
            break;
          case "Sales RET (BGN)":
            if (value is string)
            {
              // Text amounts are parsed with the current culture's number format.
              row.Price = Decimal.Parse((string) value);
            }
            else
            {
              row.Price = (decimal)(double)value;
            }
            break;
        }
      }

      if (!string.IsNullOrWhiteSpace(test))
      {
        // Appends the informational product text: a Product of "A" and an Inf: Product of "B" give
        // "A | B".
        row.ProductName = row.ProductName + " | " + test;
      }

      return row;
    }

    public override void PreProcess(InputFileInfo fileInfo)
    {
      switch (fileInfo.ReportFile.FileType)
      {
      }
    }
  }
}
