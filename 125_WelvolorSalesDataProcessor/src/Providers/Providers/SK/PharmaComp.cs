/*
 * Reads PharmaComp sales from an Excel sheet. An optional merged title row is dropped, the sheet
 * is loaded into a DataTable, and each row becomes a SalesInputRow with a derived place code. The
 * first row whose Počet cell is null or empty ends reading altogether. Every row's date is checked
 * against the report's sale period.
 */
using System.Collections.Generic;
using System.Data;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
    public class PharmaComp : InputFileConverterProvider
    {
        public PharmaComp()
        {
            ProcessAsReader = false;
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            var sheet = ExcelUtil.OpenSheet(fileInfo.DownloadPath);
            // A merged A1 marks a title row above the headers; deleting it leaves the header row
            // first for ExcelUtil.Read.
            if (sheet[1, 1].IsMerged)
            {
                sheet.DeleteRow(1);
            }
            var dt = ExcelUtil.Read(sheet);

            // Each inner array lists the accepted spellings of one column (date, name and product
            // code); the remaining names must appear exactly as written.
            CheckRequiredColumns(dt, new[] { new[] { "Dátum predaja", "ˇ Dátum predaja" }, new[] { "Názov", "ˇ Názov" }, new[] { "Kód", "SUKL" } }, "Počet", "Odberateľ", "IČO", "Obec", "Ulica", "PSČ");

            foreach (DataRow row in dt.Rows)
            {
                var salesRow = new SalesInputRow();
                foreach (DataColumn col in dt.Columns)
                {
                    var cell = row[col];
                    if (cell == System.DBNull.Value)
                    {
                        // A missing quantity marks the end of the data, so enumeration stops
                        // entirely, not only for this row; any fields already read into the
                        // current row are dropped.
                        if (col.ColumnName == "Počet")
                        {
                            yield break;
                        }
                        continue;
                    }
                    switch (col.ColumnName)
                    {
                        case "Dátum predaja":
                        case "ˇ Dátum predaja":
                            salesRow.Date = ConvertCzechDate(cell);
                            break;
                        case "Názov":
                        case "ˇ Názov":
                            salesRow.ProductName = (string)cell;
                            break;
                        case "Kód":
                        case "SUKL":
                            salesRow.ProductCode = (string)cell;
                            break;
                        case "Počet":
                            // The same stop applies to a quantity stored as an empty string rather
                            // than null.
                            if (cell.Equals(string.Empty)) yield break;
                            
                            salesRow.Quantity = ConvertToInt(cell);
                            break;
                        case "Odberateľ":
                            salesRow.Pharmacy.PlaceName = (string)cell;
                            break;
                        case "IČO":
                            // ToString also accepts a numeric ICO, while the other fields cast to
                            // string and throw on non-string cells.
                            salesRow.Pharmacy.PlaceIco = cell.ToString();
                            break;
                        case "Obec":
                            salesRow.Pharmacy.PlaceCity = (string)cell;
                            break;
                        case "Ulica":
                            salesRow.Pharmacy.PlaceAddress = (string)cell;
                            break;
                        case "PSČ":
                            salesRow.Pharmacy.PlacePostalCode = (string)cell;
                            break;
                    }
                }

                // Placed after the column loop so it runs once every pharmacy field of the row has
                // been filled.
                salesRow.Pharmacy.PlaceCode = salesRow.Pharmacy.GenerateUniquePlaceCode();
                yield return salesRow;
            }
        }

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            this.IsDateValid(fileInfo.ReportFile, row.Date);
            base.CheckLine(fileInfo, row);
        }
    }
}
