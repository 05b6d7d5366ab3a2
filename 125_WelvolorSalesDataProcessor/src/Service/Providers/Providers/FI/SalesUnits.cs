/*
 * Reads a cross-tab sheet: product names run across header row 1 from column 2, and district names
 * run down column 1 from row 2. Each non-blank cell at the crossing becomes one sales row. The
 * row's quantity comes from that cell, and the district gives both the place name and the place
 * code. The sale date is not in the sheet; CheckLine takes it from the report file.
 */
using System.Collections.Generic;
using Syncfusion.XlsIO;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.FI
{
    public class SalesUnits : InputFileConverterProvider
    {
        public SalesUnits()
        {
            ProcessAsReader = false;
        }

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            // The date is set before the base check so that the base check already sees it.
            row.Date = fileInfo.ReportFile.DateOfSale;
            base.CheckLine(fileInfo, row);
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            var sheet = ExcelUtil.OpenSheet(fileInfo.DownloadPath);
      
            // Both arrays get one extra slot so that the sheet's 1-based row and column numbers
            // can index them directly.
            var products = new string[sheet.Columns.Length + 1];
            var districts = new string[sheet.Rows.Length + 1];
            for (int r = 2; r <= sheet.Rows.Length; r++)
            {
              
                if (sheet[r, 1].IsBlank)
                {
                    break;
                }

                for (int c = 2; c <= sheet.Columns.Length; c++)
                {
                    // Product headers are cached only while the first data row is scanned, so
                    // every column of that row is visited even when its cells are blank.
                    if(r==2)
                    {
                        products[c] = sheet[1, c].Text;
                    }

                    if( c== 2)
                    {
                        // The district is cached on the first column step of each row, before any
                        // of that row's cells are read.
                        districts[r] = sheet[r, 1].Text;
                    }
                    
                    if(sheet[r, c].IsBlank)
                    {
                        continue;
                    }
                    // For example, a cell at row 3, column 4 holding 5.9 gives quantity 5, the
                    // product from the header in column 4, and the place from cell A3.
                    var qty = sheet[r, c].Number;
                    var s = new SalesInputRow() { Quantity = (int)qty, ProductName = products[c]};
                    s.Pharmacy.PlaceName = districts[r];
                    s.Pharmacy.PlaceCode = districts[r];
                    yield return s;
                }
            }
        }
    }
}
