/*
 * Converts reader rows into sales rows with negated quantities and a fixed pharmacy code. Reading
 * happens after PreProcess has removed the first two rows of the first worksheet and saved the
 * workbook over the downloaded file. A row without a Sukl value yields null instead of a sales
 * row.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Syncfusion.XlsIO;
using System;
using System.Data;
using System.Data.Common;
using System.IO;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
	/// <summary>
	/// Unipharma sales provider
	/// </summary>
	public class UnipharmaRabat_v1 : InputFileConverterProvider
    {
        #region Methods


        /// <summary>
        /// Reads the next line
        /// </summary>
        /// <param name="reader"></param>
        public override InputRow ReadNextLine(DbDataReader reader)
        {
            // Every row carries place code "0", because no column below sets PlaceCode.
            SalesInputRow input = new SalesInputRow
            {
                Pharmacy =
                {
                    PlaceCode = "0"
                }
            };
            for (int i = 0; i < reader.FieldCount; i++)
            {
                object value = reader.GetValue(i);

                if (value == DBNull.Value)
                {
                    // Checked per cell, so an empty Sukl discards the row no matter which columns
                    // were read before it.
                    if (reader.GetName(i) == "Sukl")
                        return null;

                    continue;
                }

                switch (reader.GetName(i))
                {
                    case "Sukl":
                        input.ProductCode = value.ToString();
                        break;
                    case "Preparat":
                        input.ProductName = ((string)value).Trim();
                        break;
                    case "Datum Predaja":
                        // Requires a date cell; a text cell makes this cast throw.
                        input.Date = (DateTime)value;
                        break;
                    case "Adr1":
                        input.Pharmacy.PlaceName = (string)value;
                        break;
                    case "Adr2":
                        input.Pharmacy.PlaceAddress = (string)value;
                        break;
                    case "Mesto":
                        input.Pharmacy.PlaceCity = (string)value;
                        break;
                    case "Mnozstvo":
                        // The cast binds before the multiplication, so 2.9 becomes 2 and then -2.
                        input.Quantity = (int)(double)value * (-1); //Filled negatively to subtraction is made. Use abs if you want to add
                        break;
                }
            }

            return input;
        }

        /// <summary>
        /// Fixes the file before read, removes first two rows
        /// </summary>
        /// <param name="fileInfo">File information</param>
        public override void PreProcess(InputFileInfo fileInfo)
        {
            IWorkbook workbook = ExcelUtil.Open(fileInfo.DownloadPath);

            IWorksheet worksheet = workbook.Worksheets[0];

            // Removes rows 1 and 2 of the first sheet. The result replaces the file, so running
            // this twice on one download would drop two more rows.
            worksheet.DeleteRow(1, 2);

            // File.Create truncates the existing download before the edited workbook is written to
            // it.
            using (FileStream s = File.Create(fileInfo.DownloadPath))
            {
                workbook.SaveAs(s);
            }
        }

        #endregion Methods
    }
}
