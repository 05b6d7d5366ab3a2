/*
 * Unpivots each IMS worksheet into a pipe-separated text file of district, product and value
 * lines. The workbook is then deleted and DownloadPath points at the text file, which ReadNextLine
 * reads back with every line dated to the report's sale date. LineConvertFormat decides whether a
 * value lands in Units or Price.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using dalnetix.Core.Objects;
using System;
using System.Configuration.Provider;
using System.Data.Common;
using System.IO;

namespace Welvolor.SalesDataProcessor.Providers.Providers.PL
{
    public class Ims : InputFileConverterProvider
    {
        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            row.Date = fileInfo.ReportFile.DateOfSale;

            base.CheckLine(fileInfo, row);
        }

        public override InputRow ReadNextLine(DbDataReader reader)
        {
            SalesInputRow row = new SalesInputRow();

            for (int j = 0; j < reader.FieldCount; j++)
            {
                var val = reader.GetValue(j);

                // Empty text is skipped as well as DBNull, so the empty Units or Price field in
                // the text file leaves Quantity at 0 or Price null.
                if (val == DBNull.Value || string.Empty.Equals(val))
                    continue;

                switch (reader.GetName(j))
                {
                    case "Product": row.ProductName = (string)val; break;
                    case "District":
                        row.Pharmacy.PlaceCode = (string)val;
                        row.Pharmacy.PlaceName = (string)val;
                        break;
                    // Units may arrive as text or as a double, and is truncated to an int either
                    // way.
                    case "Units": row.Quantity = (int)(val is string s ? double.Parse(s) : (double)val); break;
                    case "Price": row.Price = Convert.ToDecimal(val); break;
                }
            }

            return row;
        }

        public override void PreProcess(InputFileInfo fileInfo)
        {
            string newFile = Path.ChangeExtension(fileInfo.DownloadPath, ".txt");

            using (var stream = new StreamWriter(newFile))
            {
                stream.WriteLine("District|Product|Units|Price");

                var file = ExcelUtil.Open(fileInfo.DownloadPath);
                for (int i = 0; i < file.Worksheets.Count; i++)
                {
                    var worksheet = file.Worksheets[i];

                    //Clear up the header (first newr has something in the second row, so we don't need to replace anything
                    while (worksheet.Rows.Length > 2)
                    {
                        // Row 1 is deleted until the second row has a value in column 1, stopping
                        // once only two rows remain.
                        if (!string.IsNullOrEmpty(worksheet[2, 1].Value))
                            break;

                        worksheet.DeleteRow(1);
                    }

                    if (worksheet.Rows.Length < 2)
                        continue;

                    // The last row with SUBTERRITORIES in column 1 is used. It is deleted together
                    // with every row above the one just before it. For example, a match at row 5
                    // removes row 5 and rows 1 to 3, leaving old row 4 as the header.
                    int subterritoriesRow = -1;

                    for (int j = 1; j <= worksheet.Rows.Length; j++)
                    {
                        //Find poistion of SUBTERRITORIES
                        if (worksheet[j, 1].Value == "SUBTERRITORIES")
                            subterritoriesRow = j;
                    }

                    if (subterritoriesRow > 0)
                    {
                        worksheet.DeleteRow(subterritoriesRow);
                        if (subterritoriesRow > 2)
                            worksheet.DeleteRow(1, subterritoriesRow - 2);
                    }

                    for (int row = 2; row <= worksheet.Rows.Length; row++)
                    {
                        // Data starts at row 2 under the product header, and at column 2 beside
                        // the district column.
                        for (int column = 2; column <= worksheet.Columns.Length; column++)
                        {
                            var cellValue = worksheet[row, column];
                            var value = cellValue.Value;

                            // Blank, '-' and '0' cells write no line.
                            if (string.IsNullOrEmpty(value) || value == "-" || value == "0")
                                continue;

                            double databaseProductPrice;
                            // Check that product is number
                            if (!double.TryParse(value, out databaseProductPrice))
                                throw new ProviderException($"Cell {cellValue.AddressGlobal} after removing useless header contains invalid value '{value}'");

                            // Writes district from column 1 of the row, product from row 1 of the
                            // column, and the cell text unchanged.
                            stream.WriteLine(LineConvertFormat, worksheet[row, 1].Value.Trim(), worksheet[1, column].Value.Trim(), value);
                        }
                    }
                }
            }

            // The text file replaces the workbook, so later reading sees only the converted data.
            File.Delete(fileInfo.DownloadPath);
            fileInfo.DownloadPath = newFile;
        }

        //used in ImsPrice provider
        protected virtual string LineConvertFormat => "{0}|{1}|{2}|";
    }

    public class ImsPrice : Ims
    {
        /// <summary>
        /// Leaves Units empty and puts the value in Price, so a cell of 5 becomes
        /// 'district|product||5', giving Quantity 0 and Price 5.
        /// </summary>
        protected override string LineConvertFormat => "{0}|{1}||{2}";
    }
}
