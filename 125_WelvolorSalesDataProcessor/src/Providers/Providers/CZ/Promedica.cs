/*
 * Reads sales and discount files by handing each field name and value to a populate callback,
 * which fills one input row from Czech column headers. A sales row that ends without a pharmacy
 * code gets a generated one. Discount rows are filtered and cut off at the first row lacking a
 * pharmacy code, and each discount pharmacy is tied to the report's distributor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using dBASE.NET;
using Syncfusion.XlsIO;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{
  public class Promedica : InputFileConverterProvider
  {
    public Promedica()
    {
      ProcessAsReader = false;
    }

    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
    {
      foreach (var row in ReadSales(fileInfo.DownloadPath, PopulateSalesRow))
      {
        // This runs after all of a row's fields are read, so a code from KOD_LEK or ZAK_CISLO
        // always takes precedence over a generated one.
        if (row.Pharmacy.PlaceCode == null)
        {
          row.Pharmacy.PlaceCode = row.Pharmacy.GenerateUniquePlaceCode();
        }

        yield return row;
      }

    }

    public override IEnumerable<DiscountInputRow> ReadDiscount(InputFileInfo fileInfo)
    {
      // Zero discounts are filtered out first, so only a row with a non-zero discount and an empty
      // pharmacy code stops reading; a zero-discount row with no code is simply dropped.
      return ExcelUtil.Read<DiscountInputRow>(fileInfo.DownloadPath, PopulateDiscountRow)
                      .Where(r => r.Discount != 0)
                      .TakeWhile(r => !String.IsNullOrEmpty(r.Pharmacy.PlaceCode));
    }

    public override void CheckLine(InputFileInfo fileInfo, DiscountInputRow row)
    {
      // Only the pharmacy's distributor is set here; no base check is called.
      row.Pharmacy.Distributor = fileInfo.ReportFile.DistributorBranch.Distributor;
    }

    static void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
    {
      switch (fieldName)
      {
        case "KOD": 
          // Leading zeros are stripped, so 000123 becomes 123.
          parsed.ProductCode = val.ToString().TrimStart('0');
          break;
        case "NAZEV":
          parsed.ProductName = (string)val;
          break;
        case "POCET":
          parsed.Quantity = ConvertToInt(val);
          break;
        case "ZAK_CISLO":
          // KOD_LEK wins over ZAK_CISLO in either column order, because ZAK_CISLO fills only an
          // empty code while KOD_LEK always overwrites.
          if (parsed.Pharmacy.PlaceCode == null)
          {
            parsed.Pharmacy.PlaceCode = (string)val;
          }
          break;
        case "KOD_LEK":
          parsed.Pharmacy.PlaceCode = (string)val;
          break;
        case "DATUM":
          parsed.Date = ConvertCzechDate(val);
          break;
        case "FIRMA":
          parsed.Pharmacy.PlaceName = (string)val;
          break;
        case "MESTO":
          parsed.Pharmacy.PlaceCity = (string)val;
          break;
        case "ULICE":
          parsed.Pharmacy.PlaceAddress = (string)val;
          break;
        case "PSC":
          parsed.Pharmacy.PlacePostalCode = val.ToString();
          break;
        case "ICO":
          parsed.Pharmacy.PlaceIco = (string)val;
          break;
      }
    }

    static void PopulateDiscountRow(string fieldName, object val, DiscountInputRow parsed)
    {
      switch (fieldName)
      {
        case "Firma":
          parsed.Pharmacy.PlaceName = (string)val;
          break;
        case "IČO":
          // ToString accepts numeric cells as well as text.
          parsed.Pharmacy.PlaceIco = val.ToString();
          break;
        case "Zákaznické číslo":
          parsed.Pharmacy.PlaceCode = val.ToString();
          break;
        case "Kod":
          parsed.ProductCode = val.ToString();
          break;
        case "Název karty":
          parsed.ProductName = (string)val;
          break;
        case "Datum":
          parsed.Date = ConvertCzechDate(val);
          break;
        case "Doklad":
          parsed.SheetName = (string)val;
          break;
        case "Počet":
          parsed.Amount = ConvertToInt(val);
          break;
        case "celková kompenzace bez marže":
          parsed.Discount = Convert.ToDecimal(val);
          break;
      }
    }
  }
}
