/*
 * Reads a sales workbook for one Czech source by using row 1 as the header row and matching each
 * header text to a field of a SalesInputRow, one row per data line. Reading stops at the first
 * data row whose first cell is blank. DirectSalesWithCustomerName extends the shared direct-sales
 * handling: after the base line check, it copies the pharmacy name into Info3.
 */
using System.Collections.Generic;
using Syncfusion.XlsIO;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers;
using Serilog;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.CZ
{
    public class Arlego : InputFileConverterProvider
    {
        private static readonly Serilog.ILogger log = Serilog.Log.ForContext<Arlego>();
        public Arlego()
        {
            ProcessAsReader = false;
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            var sheet = ExcelUtil.OpenSheet(fileInfo.DownloadPath);
      
            // Row 1 holds headers, so data starts at row 2.
            for (int r = 2; r <= sheet.Rows.Length; r++)
            {
              
                if (sheet[r, 1].IsBlank)
                {
                    break;
                }

                var s = new SalesInputRow();
                // Columns are read left to right only up to the first blank header, so any header
                // after a gap is never mapped.
                for (int c = 1; c <= sheet.Columns.Length; c++)
                {
                    if(sheet[1, c].IsBlank)
                    {
                        break;
                    }
                    // A blank cell leaves the field at its default, which matters for Quantity
                    // because of the filter below.
                    if(sheet[r, c].IsBlank)
                    {
                        continue;
                    }
                    IRange rng = sheet[r, c];
                    // Header text must match exactly, including the accented "MĚSTO"; an unknown
                    // header is ignored.
                    switch(sheet[1,c].Text)
                    {
                        case "SUKL":
                            s.ProductCode = rng.FormulaStringValue;
                            break;
                        case "NAZEV_PRODUKTU":
                            s.ProductName = rng.FormulaStringValue;
                            break;
                        case "MNOZSTVI":
                            // The cast truncates toward zero, so a cell holding 2.7 becomes 2.
                            s.Quantity = (int)rng.FormulaNumberValue;
                            break;
                        case "DATUM":
                            s.Date = rng.FormulaDateTime;
                            break;
                        case "NAZEV_PROVOZOVNY":
                            s.Pharmacy.PlaceName = rng.FormulaStringValue;
                            break;
                        case "ULICE":
                            s.Pharmacy.PlaceAddress = rng.FormulaStringValue;
                            break;
                         case "MĚSTO":
                            s.Pharmacy.PlaceCity = rng.FormulaStringValue;
                            break;
                        case "PSC":
                            s.Pharmacy.PlacePostalCode = rng.FormulaStringValue;
                            break;
                        case "IC":
                            // IC and ZC are read as numbers and then formatted as text, so they
                            // lose any leading zeros the sheet showed.
                            s.Pharmacy.PlaceIco = rng.FormulaNumberValue.ToString();
                            break;
                        case "ZC":
                            s.Pharmacy.PlaceCode = rng.FormulaNumberValue.ToString();
                            break;              
                    }
                }
                // A row with no MNOZSTVI cell, or one whose value truncates to 0, is not returned.
                if (s.Quantity != 0)
                {
                    yield return s;
                }
            }
        }
    }

    public class DirectSalesWithCustomerName: Welvolor.SalesDataProcessor.Providers.Providers.CZ.DirectSales
    {
        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            base.CheckLine(fileInfo, row);

            // Runs after the base check, so Info3 gets the pharmacy name as it stands after that
            // check.
            row.Info3 = row.Pharmacy.PlaceName;
        }
    }
}
