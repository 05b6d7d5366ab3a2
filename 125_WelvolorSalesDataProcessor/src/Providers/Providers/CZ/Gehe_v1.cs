/*
 * Reads Gehe files for sales, stock and discounts, and recognises importable sales files by their
 * name and message subject. Initialize sets the reading flags by file type. PreProcess then
 * reshapes the file on disk: discount workbooks are merged into one normalised table, and pharmacy
 * stock workbooks have their IDs replaced through a mapping sheet. Sales rows accept several
 * spellings of each column and pipe-delimited .txt files in code page 1250. Stock workbooks are
 * split so that each product row yields one row per warehouse.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.Dalnetix.Common;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Service.Contract;
using Syncfusion.XlsIO;
using Path = System.IO.Path;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{
	[ImportSupport]
	public class Gehe_v1 : InputFileConverterProvider
	{
		public Gehe_v1()
		{
            AllowEmptyFile = true;
		}

		public override void Initialize(InputFileInfo fileInfo)
		{
			base.Initialize(fileInfo);

			// && binds tighter than ||, so this is true for any pharmacy sales file, or for a
			// pharmacy stock file with the .xlsx extension.
			if (fileInfo.ReportFile.FileType == TypeOfFile.Pharmacy_Sales ||
			    fileInfo.ReportFile.FileType == TypeOfFile.Pharmacy_Stock &&
			    Path.GetExtension(fileInfo.DownloadPath) == ".xlsx")
			{

				ProcessAsReader = false;
			}

			if (fileInfo.ReportFile.FileType == TypeOfFile.Discount)
			{
				AllowTrimLeadingZeros = true;
			}
		}

		public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
		{
			IEnumerable<SalesInputRow> result = ReadSales(fileInfo.DownloadPath, PopulateSalesRow);
            foreach (SalesInputRow salesRow in result)
		    {
		        // The price read is per unit, so 3 units at 20 give a Price of 60.
		        salesRow.Price *= salesRow.Quantity;
		        yield return salesRow;
		    }
		}

		protected override IEnumerable<SalesInputRow> ReadSales(string filename, Action<string, object, SalesInputRow> loadCellFund)
		{
			// The extension is lower-cased first, so .TXT also takes the pipe-delimited path.
			if (Path.GetExtension(filename).ToLowerInvariant() == ".txt")
			{
				return  Utils.CsvUtil.Read(filename, loadCellFund, null, '|', Encoding.GetEncoding(1250));
			}

			return base.ReadSales(filename, loadCellFund);
		}

        private void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
        {
            switch (fieldName)
            {
                case "SUKL":
                    // SUKL codes given as text lose their leading zeros, so "0012345" becomes
                    // "12345". Numeric cells are converted as they are.
                    parsed.ProductCode = val as string != null ? ((string)val).TrimStart('0') : val.ToString();
                    break;
                case "NAZEV":
                case "NÁZEV":
                    parsed.ProductName = DbfUtil.ChangeEncoding((string)val, Encoding.GetEncoding("windows-1250"));
                    break;
                case "ADR":
                case "KODODB":
                case "ODBĚRATEL":
                    // A numeric code is formatted with "#", so 1234.0 becomes "1234". A value of
                    // zero gives an empty string, because # drops insignificant zeros.
                    parsed.Pharmacy.PlaceCode = val as string != null ? (string) val : $"{(double) val:#}";
                    break;
                case "ODBERATEL":
                case "NÁZEV ODBĚRATELE":
                    parsed.Pharmacy.PlaceName = (string)val;
                    break;
                case "ULICE":
                    parsed.Pharmacy.PlaceAddress = (string)val;
                    break;
                case "OBEC":
                case "MĚSTO":
                    parsed.Pharmacy.PlaceCity = (string)val;
                    break;
                case "PSC":
                case "PSČ":
                    parsed.Pharmacy.PlacePostalCode = (string)val;
                    break;
                case "ICO":
                case "IČO":
                    parsed.Pharmacy.PlaceIco = val.ToString();
                    break;

                case "KUSY":
                case "MNOZSTVI":
                case "MNOŽSTVÍ":
                    parsed.Quantity = ConvertToInt(val);
                    break;
                case "DATUM":
                case "Datum":
                    parsed.Date = ConvertCzechDate(val);
                    break;
                case "CENA":
                case "SCENA":
                    // Text is parsed with Czech culture first, so "12,50" gives 12.50. If that
                    // throws FormatException, English culture is tried, so "12.50" also works. A
                    // failure on the second parse propagates.
                    if (val as string != null)
                    {
						try
						{

							parsed.Price = decimal.Parse((string) val, new CultureInfo("cs"));
                        }
						catch (FormatException)
                        {
							parsed.Price = decimal.Parse((string)val, new CultureInfo("en"));
						}
                    }
                    else
                    {
                        parsed.Price = (decimal)(double) val;
                    }
                    break;
            }
        }

	    public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
	    {
		    // A span of exactly 6 days between the first and last date marks a seven-day report.
		    // In that case a row dated before the start is validated one day later, so a row from
		    // the day before the start passes as the first day.
		    if (((fileInfo.ReportFile.LastDateOfSale - fileInfo.ReportFile.DateOfSale).TotalDays == 6)
		        && fileInfo.ReportFile.DateOfSale > row.Date)
		    {
			    IsDateValid(fileInfo.ReportFile, row.Date.AddDays(1));
		    }
		    else
		    {
			    IsDateValid(fileInfo.ReportFile, row.Date);
		    }

		    base.CheckLine(fileInfo, row);
	    }
		public override void CheckLine(InputFileInfo fileInfo, StockInputRow row)
		{
			// loads without date
			row.Date = fileInfo.ReportFile.DateOfSale;

			base.CheckLine(fileInfo, row);
		}

		public override IEnumerable<StockInputRow> ReadStock(InputFileInfo fileInfo)
		{
			// Deletes the first eight rows, so the table read next begins at what was row 9.
			IWorksheet s = ExcelUtil.OpenSheet(fileInfo.DownloadPath);
			s.DeleteRow(1, 8);
			DataTable rows = ExcelUtil.Read(s);
			foreach (DataRow row in rows.Rows)
			{

				// The three rows share product, batch and expiry and differ only in Stock, taken
				// from the Praha, Brno and Ostrava columns.
				StockInputRow prahaData = new StockInputRow();
				StockInputRow brnoData = new StockInputRow();
				StockInputRow ostravaData = new StockInputRow();
				brnoData.ProductCode = ostravaData.ProductCode = prahaData.ProductCode = row["Kód"].ToString().TrimStart('0');
				prahaData.ProductName = brnoData.ProductName = ostravaData.ProductName = (string)row["Název"];
				prahaData.Batch = brnoData.Batch = ostravaData.Batch = row["Šarže"].ToString();
				prahaData.ExpiryDate = brnoData.ExpiryDate = ostravaData.ExpiryDate = ConvertCzechDate(row["Expirace"]);
				prahaData.Stock = ConvertToInt(row["Stav Praha"]);
				// Zero stock is skipped for each warehouse separately, so Praha 5, Brno 0 and
				// Ostrava 2 yield two rows.
				if(prahaData.Stock != 0 )
					yield return prahaData;
				// Each row reads the stock column of its own warehouse.
				brnoData.Stock = ConvertToInt(row["Stav Brno"]);
				if(brnoData.Stock != 0 )
					yield return brnoData;
				ostravaData.Stock = ConvertToInt(row["Stav Ostrava"]);
				if(ostravaData.Stock != 0 )
					yield return ostravaData;
			} // end foreach

		}

		public override List<StockInputRow> StockReadNextLine(DbDataReader reader)
		{
			StockInputRow row = new StockInputRow();

			for (int i = 0; i < reader.FieldCount; i++)
			{
				object val = reader.GetValue(i);

				if (val != DBNull.Value)
				{
					switch (reader.GetName(i))
					{
						case "KOD":
						case "Kód PDK":
							// The (string) cast needs a text code and throws on a numeric cell.
							// Leading zeros are trimmed as in the sales mapping.
							row.ProductCode = ((string) val).TrimStart('0');
							break;

						case "NAZEV":
						case "Název produktu":
							row.ProductName = DbfUtil.ChangeEncoding((string) val, Encoding.GetEncoding("windows-1250"));
							break;

						case "STAV":
						case "Množství":
							// Quantities are read as double and truncated to int, and any other
							// type throws.
							row.Stock = (int)(double)val;
							break;

						case "LEKAR":
							row.OutMarket = (int)(double)val;
							break;

						case "PRIJEM":
							row.ToMarket = (int)(double)val;
							break;

						case "POHYB":
							row.InMarket = (int)(double)val;
							break;
						case "ZC":
							// ZC is the column header that PreProcessStock writes over ID on the
							// data sheet.
							row.Pharmacy.PlaceCode = val.ToString();
							break;
					}
				}
			}

			return new List<StockInputRow>(new[] { row });
		}

		public override void PreProcess(InputFileInfo fileInfo)
		{
			// Other file types get no preprocessing.
			switch (fileInfo.ReportFile.FileType)
			{
				case TypeOfFile.Discount:
					PreProcessDiscount(fileInfo);
						break;
				case TypeOfFile.Pharmacy_Stock:
					PreProcessStock(fileInfo);
						break;
			}
		}
		
		public override DiscountInputRow DiscountReadNextLine(DbDataReader reader)
		{
			DiscountInputRow data = base.DiscountReadNextLine(reader);
			// Left-pads the place code with zeros to ten characters, so "12345" becomes
			// "0000012345". Longer codes are left unchanged.
			data.Pharmacy.PlaceCode = data.Pharmacy.PlaceCode.PadLeft(10, '0');

			return data;
		}
        
		/// <summary>
		/// Collects every sheet whose A1 reads "POB." or "Pob", maps its varying headers onto the
		/// fixed discount table, and replaces the downloaded file with that table.
		/// </summary>
		private static void PreProcessDiscount(InputFileInfo fileInfo)
		{
			IWorkbook excelFile = ExcelUtil.Open(fileInfo.DownloadPath);
			DataTable outputTable = GetDiscountTable();

			DataSet dataSet = new DataSet();
			foreach (IWorksheet page in excelFile.Worksheets)
			{
				// On a "rabat" sheet with an empty A2, the first two rows are removed so the
				// header reaches row 1 for the A1 check below.
				if (page.Name == "rabat" && string.IsNullOrWhiteSpace(page[2, 1].Value))
				{
					page.DeleteRow(1, 2);
				}

				if (page[1, 1].Value == "POB." || page[1, 1].Value == "Pob")
				{
					// D1 is renamed to ProductName so it maps to the product rather than to the
					// customer-name NÁZEV. Deleting column 7 shifts later columns left, so the
					// check at 17 looks at what was column 18.
					if (page[1, 4].Value == "NÁZEV")
					{
						page[1, 4].Value = "ProductName";
						if (page[1, 7].Value == "NÁZEV")
						{
							page.DeleteColumn(7);
						}
						if (page[1, 17].Value == "NÁZEV")
						{
							page.DeleteColumn(17);
						}
					}

					// c advances only when nothing is deleted, because a deletion shifts the next
					// column into position c.
					byte c = 1;
					while (c <= page.Columns.Length)
					{
						if (page[1, c].Value == "Snížená cena")
						{
							page.DeleteColumn(c);
						}
						else
						{
							c++;
						}
					}

					DataTable dt = page.ExportDataTable(1, 1, page.Rows.Length, page.Columns.Length,
						ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ComputedFormulaValues);
					dt.TableName = page.Name;
					dataSet.Tables.Add(dt);
				}
				
			}

			foreach (DataTable table in dataSet.Tables)
			{
				foreach (DataRow row in table.Rows)
				{
					DataRow rd = outputTable.NewRow();
					string campaign = null;
					string campaignId = null;
					foreach (DataColumn column in table.Columns)
					{
						if (row[column] != DBNull.Value)
						{
							switch (column.ColumnName)
							{
								case "ID":
								case "ID přípravek":
								case "PŘÍPRAVEK":
									rd["ProductCode"] = row[column];
									break;
								
								case "Přípravek":
								case "ProductName":
									rd["ProductName"] = row[column];
									break;
								
								case "IDPobZák.":
								case "ID zákazník":
								case "ZÁKAZNÍK":
									rd["PlaceCode"] = row[column];
									break;
								
								case "Zákazník":
								case "NÁZEV":
									rd["PlaceName"] = row[column];
									break;
								case "Ulice":
								case "ULICE":
									rd["PlaceAddress"] = row[column];
									break;
								
								case "Město":
								case "MĚSTO":
									rd["PlaceCity"] = row[column];
									break;
								
								case "PSČ":
									rd["PlacePostalCode"] = row[column];
									break;
								
								case "Kompenzace":
								case "Celkový rozdíl":
								case "Kompenzace Souhrn":
								case "Kompenzace celkem":
								case "Kompenzace Celkem":
									rd["Discount"] = row[column];
									break;
								
								case "Množství":
								case "MNOŽSTVÍ":
								case "Zdarma vydané kusy":
								case "Kusy":
									// Quantities go through double and are truncated, so 2.7
									// becomes 2.
									rd["Amount"] = (int) Convert.ToDouble(row[column]);
									break;

								case "Akce":
								case "R.akce":
								case "T.akce":
									string value = row[column].ToString();
									// A "0" campaign is ignored. When several campaign columns are
									// set, the last one in column order wins.
									if (value != "0")
									{
										campaign = value;
									}
									break;
                                case "ID akce":
                                    campaignId = row[column].ToString();
                                    break;
							}
						}
					}

					// Rows without a product name are dropped. SheetName joins campaign and
					// campaign ID with ";", so a row without either gets ";".
					if (rd["ProductName"] != DBNull.Value)
					{
						rd["SheetName"] = string.Format("{0};{1}", campaign , campaignId);
						outputTable.Rows.Add(rd);
					}
				}
			}

			// The workbook is closed and deleted before the normalised table is saved under the
			// same path.
			excelFile.Close();
			File.Delete(fileInfo.DownloadPath);

			//Write the table to destination Excel file.
			ExcelUtil.SaveDataTable(fileInfo.DownloadPath, outputTable);
		}
		
		public override Encoding SalesFilEncoding { get { return Encoding.GetEncoding(1250); } }
	    private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<Gehe_v1>();

		private void PreProcessStock(InputFileInfo fileInfo)
		{
			// Anything but .xls or .xlsx, or a workbook without exactly two sheets, is left as it
			// is.
			string[] supportedExtensions = new[] {".xls", ".xlsx"};
			if (!supportedExtensions.Contains(Path.GetExtension(fileInfo.DownloadPath).ToLowerInvariant()))
			{
				return;
			}

			var excelFile = ExcelUtil.Open(fileInfo.DownloadPath);
			if (excelFile.Worksheets.Count != 2)
			{
				return;
			}

			var workSheet = excelFile.Worksheets[0];
			// The export starts at column B, so Columns[0] and Columns[1] are columns B and C of
			// the mapping sheet.
			var data = workSheet.ExportDataTable(1, 2, workSheet.Rows.Length, workSheet.Columns.Length,
				ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ComputedFormulaValues);
			// The method returns here only when both header checks fail, so one matching header is
			// enough to go on.
			if (data.Columns[0].ColumnName != "ID" && data.Columns[1].ColumnName != "ZC")
			{
			    Log.Information("File {0} is not Velnevan pharmacy stock format", fileInfo.ReportFile.Id);
				return;
			}

			StringBuilder errors = new StringBuilder();
			// For a duplicated ID the first mapping is kept and the duplicate is recorded as an
			// error.
			Dictionary<string, string> idZC = new Dictionary<string, string>(data.Rows.Count);
			foreach (DataRow row in data.Rows)
			{
				string id = row["ID"].ToString();
				string zc = row["ZC"].ToString();

				if (idZC.ContainsKey(id))
				{
					errors.AppendFormat("Id {0} is duplicate in mapping sheet", id).AppendLine();
				}
				else
				{
					idZC.Add(id, zc);
				}
			}
			
			// Removing the mapping sheet leaves the data sheet at index 0, and only that sheet is
			// saved at the end.
			excelFile.Worksheets.Remove(0);
			workSheet = excelFile.Worksheets[0];

			if (workSheet[1, 2].Text != "ID")
			{
				throw new ProviderException("Cell B1 on 2nd list should be ID");
			}

			workSheet[1, 2].Text = "ZC";
			// Walks column B from row 2 and stops at the first blank cell, replacing each ID with
			// its ZC. A missing mapping is recorded once, however often it occurs.
			for (int i = 2; i <= workSheet.Rows.Length; i++)
			{
				var cell = workSheet[i, 2];
				if(cell.IsBlank)
				{
					break;
				}
			    if (!idZC.ContainsKey(cell.Value))
			    {
			        string e = $"Mapping for ID {cell.Value} not found";
			        if (!errors.ToString().Contains(e))
			        {
			            errors.AppendLine(e);
			        }
			    }
			    else
			        cell.Value = idZC[cell.Value];
			}

			// All mapping errors are thrown together, and in that case the workbook is not saved.
			if (errors.Length > 0)
			{
				throw new ProviderException(errors.ToString());
			}

			// Saves the remapped sheet over the downloaded file so the reader sees a ZC column.
			excelFile.Close(true, fileInfo.DownloadPath);
		}
		/// <summary>
		/// Only pharmacy sales files qualify. For every other type the task completes with null.
		/// </summary>
		protected override Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
		{
			if (file.TypeOfFile != TypeOfFile.Pharmacy_Sales)
			{
				return Task.FromResult((ReportFile)null);
			}

			var result = new ReportFile
			{
				FileType = TypeOfFile.Pharmacy_Sales,
				DistributorBranch = new DistributorBranch() { Id = file.DistributorBranchId }
			};

		    // Characters 4–5 give a two-digit year and characters 6–7 a number, so a name starting
		    // "ABCD0712" gives 2007 and 12. A name too short or not numeric there throws.
		    int year = 2000 + int.Parse(file.FileName.Substring(4, 2));
		    int weekNumber = int.Parse(file.FileName.Substring(6, 2));
		    // A subject containing "týden" selects weekly dates, otherwise the same two digits go
		    // to the monthly setter.
		    if (file.MessageSubject.Contains("týden"))
			{
                SetWeekSaleDates(result, weekNumber, year);
			}
			else
			{
                SetMonthlySaleDates(result, weekNumber, year);
			}

			return Task.FromResult(result);
		}
	}
}
