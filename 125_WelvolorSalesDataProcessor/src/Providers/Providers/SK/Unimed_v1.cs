/*
 * Imports sales and stock from an Excel file read whole into a DataTable, turning each data row
 * into a sales or stock row by column name. Sales rows get a pharmacy code built from the ICO and
 * the local code. A row with a discount count is split into a discount row and a remainder row.
 * Sales rows keep their file date and have it checked in CheckLine, while stock rows take the
 * report's sale date. Institution lookup uses that composed code.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service;
using Welvolor.SalesDataProcessor.Service.Providers.Providers.SK;
using System;
using System.Collections.Generic;
using System.Data;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
	/// <summary>
	/// Unimed sales provider
	/// </summary>
	public class Unimed_v1 : InputFileConverterProvider
    {
        /// <summary>
        /// Initializes an instance of <see cref="Unimed_v1"/> class
        /// </summary>
        public Unimed_v1()
        {
            // Cleared because this provider reads whole tables through ReadSales and ReadStock and
            // overrides no ReadNextLine.
            ProcessAsReader = false;
        }

        /// <summary>
        /// Check a row in the file before import
        /// </summary>
        /// <param name="fileInfo">File info</param>
        /// <param name="row">Row</param>
        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            // The date comes from the row's DATUM cell, so it is passed to IsDateValid with the
            // report file instead of being overwritten as the stock overload does.
            IsDateValid(fileInfo.ReportFile, row.Date);

            base.CheckLine(fileInfo, row);
        }


        /// <summary>
        /// Reads the sales row
        /// </summary>
        /// <param name="fileInfo">File info</param>
        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            DataTable dt = ExcelUtil.Read(fileInfo.DownloadPath);

            foreach (DataRow row in dt.Rows)
            {
                // Declared inside the loop, so the discount count, ICO and local code start empty
                // for each row and never carry over from the previous one.
                int rabatPieces = 0;
                SalesInputRow input = new SalesInputRow();
                string ico = string.Empty;
                string localCode = string.Empty;
                foreach (DataColumn column in dt.Columns)
                {
                    object value = row[column];

                    if (value == DBNull.Value)
                        continue;

                    switch (column.ColumnName)
                    {
                        case "SUKL":
                            input.ProductCode = (string)value;
                            break;
                        case "NAZOV":
                            input.ProductName = (string)value;
                            break;
                        case "LEKAREN_KOD":
                            localCode = (string)value;
                            break;
                        case "ICO":
                            ico = (string)value;
                            input.Pharmacy.PlaceIco = ico;
                            break;
                        case "LEKAREN":
                            input.Pharmacy.PlaceName = (string)value;
                            break;
                        case "LEKAREN_ULICA":
                            input.Pharmacy.PlaceAddress = (string)value;
                            break;
                        case "LEKAREN_MESTO":
                            input.Pharmacy.PlaceCity = (string)value;
                            break;
                        case "POCET":
                            // Accepts a numeric cell, truncated so that 5.9 gives 5, or text
                            // parsed by int.Parse, which throws on non-numeric text. Any other
                            // cell type fails the string cast.
                            input.Quantity = value is double ? (int)(double)value : int.Parse((string)value);
                            break;
                        case "DATUM":
                            // DATUM is passed raw, so the conversion can handle a date or text
                            // cell.
                            input.Date = ConvertCzechDate(value);
                            break;
                        case "POCET_RABAT":
                            rabatPieces = value is double ? (int)(double)value : int.Parse((string)value);
                            break;
                    }
                }

                //Build pharmacy code from ICO + local code
                input.Pharmacy.PlaceCode = $"{ico}_{localCode}";

                //Split into regular sales and discount sales
                if (rabatPieces != 0)
                {
                    // With POCET 10 and POCET_RABAT 2, a row of 2 marked IsRabat is yielded first,
                    // then the original with 8. Any non-zero count splits the row, and a negative
                    // count raises the remainder.
                    var rabatInput = input.Clone();

                    rabatInput.Quantity = rabatPieces;
                    rabatInput.IsRabat = true;

                    yield return rabatInput;

                    input.Quantity = input.Quantity - rabatPieces;
                }

                // Still yielded when the discount count equals the total, which gives a row with
                // quantity 0.
                yield return input;
            }
        }

        /// <summary>
        /// Reads the stock
        /// </summary>
        /// <param name="fileInfo">File info</param>
        public override IEnumerable<StockInputRow> ReadStock(InputFileInfo fileInfo)
        {
            DataTable dt = ExcelUtil.Read(fileInfo.DownloadPath);

            foreach (DataRow row in dt.Rows)
            {
                StockInputRow input = new StockInputRow();
                foreach (DataColumn column in dt.Columns)
                {
                    object value = row[column];

                    string columnName = column.ColumnName;
                    if (value == DBNull.Value)
                    {
                        // An empty product name ends the whole enumeration, not just this row, so
                        // no rows below it are read.
                        if (columnName == "Názov")
                            yield break;

                        continue;
                    }

                    // A whitespace-only name also stops reading. Columns are visited in table
                    // order, so fields already read from that row are discarded.
                    if (columnName == "Názov" && string.IsNullOrWhiteSpace((string)value))
                        yield break;

                    switch (columnName)
                    {
                        case "ŠUKL":
                            input.ProductCode = (string)value;
                            break;
                        case "Názov":
                            input.ProductName = (string)value;
                            break;
                        case "Počet":
                            input.Stock = value is double ? (int)(double)value : int.Parse((string)value);
                            break;
                        case "Šarža":
                            input.Batch = (string)value;
                            break;
                        case "Dát.exp.":
                            // As with DATUM, the raw value is passed so the conversion can handle a
                            // date or text cell.
                            input.ExpiryDate = ConvertCzechDate(value);
                            break;
                    }
                }

                yield return input;
            }
        }

        /// <summary>
        /// Check a line before import
        /// </summary>
        /// <param name="fileInfo">File info</param>
        /// <param name="row">Row</param>
        public override void CheckLine(InputFileInfo fileInfo, StockInputRow row)
        {
            // Unlike the sales overload, only the date is stamped here and the base CheckLine is
            // not called.
            row.Date = fileInfo.ReportFile.DateOfSale;
        }


		/// <summary>
		/// Gets the target institution id
		/// </summary>
		/// <param name="fileType">Type of file</param>
		/// <param name="pharmacy">Input pharmacy</param>
		/// <param name="date">Date of sales</param>
		protected override Guid? GetMappedInstitutionId(TypeOfFile fileType, PharmacyConversion pharmacy, DateTime date)
		{
			// Only the place code is used, which is the ICO and local-code pair built in
			// ReadSales; file type and date do not change the result.
			return SlovakCodeMapper.GetInstitutionId(pharmacy.PlaceCode);
		}
	}
}
