// Stand-in for the .xls (BIFF) and text file reading of Syncfusion XlsIO: ExcelDataReader reads the sheets'
// values, number formats and merged cells into a ClosedXML workbook.
using System;
using System.IO;
using System.Text;
using ClosedXML.Excel;
using ExcelDataReader;
using ExcelDataReader.Exceptions;

namespace Syncfusion.XlsIO
{
    internal static class LegacyReader
    {
        static LegacyReader()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>A compound file (.xls, or an xlsx under a password) or else delimited text.</summary>
        internal static XLWorkbook Read(byte[] bytes, Func<string> askPassword)
        {
            var isCompound = bytes.Length > 3 && bytes[0] == 0xD0 && bytes[1] == 0xCF && bytes[2] == 0x11 && bytes[3] == 0xE0;
            try
            {
                return Read(bytes, isCompound, null);
            }
            catch (InvalidPasswordException)
            {
                return Read(bytes, isCompound, askPassword());
            }
        }

        /// <summary>
        /// Only cell values, number formats, merged cells and hidden sheets are copied. A workbook
        /// read this way therefore has no formulas, fonts, fills, borders, column widths or row
        /// heights, whereas XlsIO keeps these when it opens an .xls file.
        /// </summary>
        private static XLWorkbook Read(byte[] bytes, bool isCompound, string password)
        {
            var configuration = new ExcelReaderConfiguration { Password = password };
            using var reader = isCompound
                ? ExcelReaderFactory.CreateReader(new MemoryStream(bytes), configuration)
                : ExcelReaderFactory.CreateCsvReader(new MemoryStream(bytes), configuration);
            var book = new XLWorkbook();
            do
            {
                var name = string.IsNullOrEmpty(reader.Name) ? "Sheet" + (book.Worksheets.Count + 1) : reader.Name;
                var sheet = book.Worksheets.Add(name);
                if (reader.VisibleState == "hidden")
                {
                    sheet.Visibility = XLWorksheetVisibility.Hidden;
                }
                var row = 0;
                while (reader.Read())
                {
                    row++;
                    for (var column = 0; column < reader.FieldCount; column++)
                    {
                        var value = reader.GetValue(column);
                        if (value == null)
                        {
                            continue;
                        }
                        var cell = sheet.Cell(row, column + 1);
                        cell.Value = value switch
                        {
                            string text => text,
                            bool flag => flag,
                            DateTime date => date,
                            TimeSpan time => time,
                            _ => Convert.ToDouble(value)
                        };
                        var format = isCompound ? reader.GetNumberFormatString(column) : null;
                        if (!string.IsNullOrEmpty(format) && format != "General")
                        {
                            cell.Style.NumberFormat.Format = format;
                        }
                    }
                }
                if (reader.MergeCells != null)
                {
                    foreach (var merge in reader.MergeCells)
                    {
                        sheet.Range(merge.FromRow + 1, merge.FromColumn + 1, merge.ToRow + 1, merge.ToColumn + 1).Merge();
                    }
                }
            }
            while (reader.NextResult());
            return book;
        }
    }
}
