/*
 * Reads Polish sales exports. PreProcess strips header rows from the downloaded workbook in place,
 * ReadNextLine builds one row per reader record from named columns, and CheckLine rejects lines
 * outside the report month. Only lines with a realized status keep their values, and Price ends as
 * a line total after a percentage discount.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using System;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;

namespace Welvolor.SalesDataProcessor.Providers.Providers.PL
{
    public class Farmaprom : InputFileConverterProvider
    {
        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            // Month and year must both match the report's DateOfSale, so the same month in another
            // year is rejected.
            if (row.Date.Month != fileInfo.ReportFile.DateOfSale.Month
                || row.Date.Year != fileInfo.ReportFile.DateOfSale.Year)
                throw new ApplicationException(string.Format("Date {0:yyyy-MM-dd} is not within selected month {1:MM/yyyy}", row.Date, fileInfo.ReportFile.DateOfSale));

            base.CheckLine(fileInfo, row);
        }

        public override InputRow ReadNextLine(DbDataReader reader)
        {
            const int floatingPointArithmeticCompensation = 100;

            SalesInputRow row = new SalesInputRow();

            bool IsRealizedState = false;
            int discount = 0;

            for (int j = 0; j < reader.FieldCount; j++)
            {
                var val = reader.GetValue(j);

                if (val == DBNull.Value || val == null)
                    continue;

                switch (reader.GetName(j))
                {
                    case "Produkt": row.ProductName = (string)val; break;
                    case "Cegiełka IMS 509":
                        row.Pharmacy.PlaceCode = (string)val;
                        row.Pharmacy.PlaceName = (string)val;
                        break;
                    case "Ilość": row.Quantity = (int)(double)val; break;
                    case "Cena": row.Price = (decimal)(double)val; break;
                    // Accepts a DateTime cell, or text in exactly yyyy-MM-dd form; any other text
                    // throws FormatException.
                    case "Data zmiany statusu": row.Date = val is DateTime d ? d : DateTime.ParseExact((string)val, "yyyy-MM-dd", CultureInfo.GetCultureInfo("pl")); break;
                    // Status is trimmed but compared case-sensitively.
                    case "Status": if (((string)val).Trim().Equals("zrealizowane")) IsRealizedState = true; break;
                    case "Rabat": discount = (int)(double)val; break;
                    // This amount goes to Discount and is separate from the 'Rabat' percentage,
                    // which only feeds the price below.
                    case "Kwota do zwrotu": row.Discount = (decimal)(double)val; break;
                }
            }

            if (!IsRealizedState)
            {
                row.Quantity = 0;
                row.Price = 0;
                row.Discount = 0;
            }

            // Turns unit price into a discounted line total: price 10, quantity 3 and Rabat 20
            // give 10 * 3 * 80 / 100 = 24. A missing Cena keeps Price null.
            row.Price = (row.Price * row.Quantity) * (100 - discount) / floatingPointArithmeticCompensation;

            return row;
        }

        public override void PreProcess(InputFileInfo fileInfo)
        {
            // Rows 1 and 2 of the first sheet are removed. File.Create then truncates the
            // downloaded file, so the edited workbook replaces it at the same path for the later
            // read.
            var workbook = ExcelUtil.Open(fileInfo.DownloadPath);
            
            //Remove useless header
            workbook.Worksheets[0].DeleteRow(1, 2);

            //Re-save the file
            using (Stream stream = File.Create(fileInfo.DownloadPath))
            {
                workbook.SaveAs(stream);
            }
        }
    }
}
