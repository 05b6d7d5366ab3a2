/*
 * Reads a sales worksheet whose first row holds column headers and whose data starts on the second
 * row. Each cell is mapped to a row field by its header text. Reading stops at the first row with
 * a blank first cell, and the column scan stops at the first blank header. Before the base checks
 * run, each row's date is checked against the report file.
 */
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
    public class Gemed : InputFileConverterProvider
    {
        public Gemed()
            : base()
        {
            // Reading goes through the ReadSales override below, which opens the sheet directly.
            this.ProcessAsReader = false;
        }

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            IsDateValid(fileInfo.ReportFile, row.Date);
            base.CheckLine(fileInfo, row);
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            var sheet = ExcelUtil.OpenSheet(fileInfo.DownloadPath);
            // Row and column indexes are 1-based. The loop runs through Rows.Length, so the last
            // used row is read.
            for (int i = 2; i <= sheet.Rows.Length; i++)
            {
                // The first blank cell in column 1 ends the read, so data rows below a gap are
                // ignored.
                if (sheet[i, 1].IsBlank)
                    break;

                var row = new SalesInputRow();
                for (int j = 1; j <= sheet.Columns.Length; j++)
                {
                    // Columns to the right of the first blank header are never read, even if they
                    // have data.
                    if (sheet[1, j].IsBlank)
                        break;

                    var cell = sheet[i, j];
                    // Blank data cells leave that field at its default value.
                    if (cell.IsBlank)
                        continue;

                    switch (sheet[1, j].Text)
                    {
                        case "KOD_SUKL":
                            row.ProductCode = cell.Text;
                            break;
                        case "NAZ":
                            row.ProductName = cell.Text;
                            break;
                        case "PREDAJ":
                            // The cast truncates toward zero, so 3.9 becomes 3.
                            row.Quantity = (int)cell.Number;
                            break;
                        case "DATUM":
                            row.Date = cell.DateTime;
                            break;

                        case "ODBERATEL":
                            row.Pharmacy.PlaceName = cell.Text;
                            break;
                        case "ULICA":
                            row.Pharmacy.PlaceAddress = cell.Text;
                            break;
                        case "MESTO":
                            row.Pharmacy.PlaceCity = cell.Text;
                            break;
                        case "PSC":
                            row.Pharmacy.PlacePostalCode = cell.Text;
                            break;
                        case "ICO":
                            row.Pharmacy.PlaceIco = cell.Text;
                            break;
                        case "PZS":
                            row.Pharmacy.PlaceCode = cell.Text;
                            break;
                    }
                }
                yield return row;
            }
        }
    }
}
