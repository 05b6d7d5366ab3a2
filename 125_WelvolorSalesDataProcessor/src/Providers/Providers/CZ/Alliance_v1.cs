/*
 * Turns one distributor's exports into sales, stock and discount rows for the shared converter
 * pipeline. Sales records pass through the base ReadSales with PopulateSalesRow as the field
 * mapper, and the price is then scaled by quantity. Stock files switch off reader mode and are
 * read record by record in StockReadNextLine, which folds movement columns into three counters and
 * drops records with no stock and no movement. Discount workbooks are rewritten by PreProcess into
 * one uniform discount table saved over the download path, either through a fixed single-sheet
 * layout picked by matching a cell's text or by merging every sheet. IsValidImportFile accepts a
 * file as a stock report and takes its period from the last two characters of the file name.
 */
using System.Data;
using System.Data.Common;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Serilog;
using Syncfusion.XlsIO;
using FileUtil = Welvolor.SalesDataProcessor.Providers.Utils.FileUtil;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{
	public class Alliance_v1 : InputFileConverterProvider
	{
		private static readonly ILogger Log = Serilog.Log.ForContext<Alliance_v1>();
		/// <summary>
		/// The base setup runs first; only stock files turn ProcessAsReader off, and every other
		/// file type keeps whatever the base set.
		/// </summary>
		public override void Initialize(InputFileInfo fileInfo)
		{
			base.Initialize(fileInfo);

			switch (fileInfo.ReportFile.FileType)
			{
				case TypeOfFile.Stock:
					ProcessAsReader = false;
					break;

			}
		}

		public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
		{
			IsDateValid(fileInfo.ReportFile, row.Date);
			base.CheckLine(fileInfo, row);
		}

		public override void CheckLine(InputFileInfo fileInfo, StockInputRow row)
		{
			// Stock records carry no date column in StockReadNextLine, so each row takes the
			// report's DateOfSale before the base checks see it.
			row.Date = fileInfo.ReportFile.DateOfSale;
			base.CheckLine(fileInfo, row);
		}

		public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
		{
			// The parsed price is multiplied by Quantity, so the row holds a line total: a price
			// of 12.50 with quantity 4 becomes 50.00. A null price stays null.
			foreach (var row in ReadSales(fileInfo.DownloadPath, PopulateSalesRow))
			{
				if (row.Price!=null)
					row.Price = row.Price * row.Quantity;
				yield return row;
			}
		}
		/// <summary>
		/// Called once per field with the column name and its value; names not listed are ignored.
		/// The string casts expect text cells, and two header spellings map to the city and to the
		/// date.
		/// </summary>
		private static void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
		{
			switch (fieldName)
			{
				case "PDK":
					parsed.ProductCode = (string)val;
					break;
				case "NAZEVPR":
					parsed.ProductName = (string)val;
					break;
				case "KODSU":
					// Leading zeros are stripped, so "007123" becomes "7123".
					parsed.Pharmacy.PlaceCode = ((string)val).TrimStart('0');
					break;
				case "NAZEVSU":
					parsed.Pharmacy.PlaceName = (string)val;
					break;
				case "ULICE":
					parsed.Pharmacy.PlaceAddress = (string)val;
					break;
				case "MISTO":
				case "MESTO":
					parsed.Pharmacy.PlaceCity = (string)val;
					break;
				case "MNOZSTVI":
					parsed.Quantity = ConvertToInt(val);
					break;
				case "DATUM":
				case "Datum":
					parsed.Date = ConvertCzechDate(val);
					break;
				case "PSC":
					parsed.Pharmacy.PlacePostalCode = (string)val;
					break;
				case "ICO":
					parsed.Pharmacy.PlaceIco = (string)val;
					break;
				case "SKL_CEN":
					parsed.Price = (decimal)ConvertToDouble(val);
					break;
				case "EXPIRACE":
					parsed.ExpiryDate = ConvertCzechDate(val);
					break;
				case "SARZE":
					parsed.Batch = val.ToString();
					break;
			}
		}

		/// <summary>
		/// Builds one stock row per record. The three counters start at zero so that each movement
		/// column adds or subtracts; null cells are skipped. Numbers are read as double and
		/// truncated to int, so 3.0 becomes 3.
		/// </summary>
		public override List<StockInputRow> StockReadNextLine(DbDataReader reader)
		{
			var stockInputRow = new StockInputRow()
			{
				InMarket = 0,
				OutMarket = 0,
				ToMarket = 0
			};
			

			for (int i = 0; i < reader.FieldCount; i++)
			{
				var val = reader.GetValue(i);
				if (val != DBNull.Value)
				{
					switch (reader.GetName(i))
					{
						case "KOD":
							stockInputRow.ProductCode =(string)val;
							break;
						case "NAZEV":
							stockInputRow.ProductName = (string)val;
							break;
						case "SARZE":
							stockInputRow.Batch = val.ToString();
							break;
						case "EXPIRACE":
							stockInputRow.ExpiryDate = ConvertCzechDate(val);
							break;
						case "KON_ST":
							stockInputRow.Stock = (int?)(double)val;
							break;
						case "V_PRODEJ":
							stockInputRow.OutMarket += (int)(double)val;
							break;
						//P_PREVOD Příchozí přemístění - vstup z jiné pobočky --> positive amount
						case "P_PREVOD":
							// InMarket nets inbound and outbound transfers: P_PREVOD 5 and
							// V_PREVOD 2 give 3. OutMarket adds V_PRODEJ and V_SPOTR and subtracts
							// P_VRATKY.
							stockInputRow.InMarket += (int)(double)val;
							break;
						//P_VRATKY - příchozí vratky z trhu --> positive amount
						case "P_VRATKY":
							stockInputRow.OutMarket -= (int)(double)val;
							break;
						//P_PRIJMY - příjmy zboží --> positive amount
						case "P_PRIJMY":
							stockInputRow.ToMarket += (int)(double)val;
							break;
						//V_PREVOD - výdej - přemístění ven - z pobočky --> negativní
						case "V_PREVOD":
							stockInputRow.InMarket -= (int)(double)val;
							break;
						//V_SPOTR - výdej ze skladu do spotřeby --> negative amount
						case "V_SPOTR":
							stockInputRow.OutMarket += (int)(double)val;
							break;
					}
				}
			}

			// Returns an empty list when Stock is null or 0 and all three counters are 0. For
			// example, Stock 0 with OutMarket 4 - 4 = 0 and no other movement is dropped.
			if (!new int?[]
			    {
				    stockInputRow.Stock, stockInputRow.OutMarket, stockInputRow.InMarket, stockInputRow.ToMarket
			    }.Any(x => x is not (null or 0)))
				return new List<StockInputRow>();

			return new List<StockInputRow>() { stockInputRow };
		}

		/// <summary>
		/// Discount files are rebuilt on disk before reading, and dislocation files turn
		/// NullRecordEndsProcessing off; other types are left unchanged.
		/// </summary>
		public override void PreProcess(InputFileInfo fileInfo)
		{
			switch (fileInfo.ReportFile.FileType)
			{
				case TypeOfFile.Discount:
					PreProcessDiscount(fileInfo);
					break;
				case TypeOfFile.Dislocation:
					NullRecordEndsProcessing = false;
					break;
			}
		}

		/// <summary>
		/// Every branch ends by closing the workbook and overwriting DownloadPath with a table from
		/// GetDiscountTable. The later reading step therefore always sees the same discount
		/// columns, whatever layout arrived.
		/// </summary>
		private void PreProcessDiscount(InputFileInfo fileInfo)
		{
			var exists = false;
			var workbook = ExcelUtil.Open(fileInfo.DownloadPath);

			// A fixed text in row 7, column 1 (XlsIO indexes from 1) marks a single-sheet layout.
			// Its handler saves the file itself, so this method returns straight away.
			if (workbook.Worksheets[0][7, 1].Value.Equals("IKEM, Vídeňská 1958/9, 140 21 Praha 4"))
			{
				PreProcessIKEM(fileInfo, workbook);
				return;
			}

			// A second fixed layout is recognised by the trimmed text in row 2, column 3.
			if (workbook.Worksheets[0][2, 3].Value.Trim().Equals("Nemocnice České Budějovice, a.s."))
			{
				PreProcessNemCBudejovice(fileInfo, workbook);
				return;
			}

			var dtDestination = GetDiscountTable();

			foreach (var sheet in workbook.Worksheets)
			{
				// Sheets whose first cell starts with this prefix have a fixed header in row 3 and
				// are parsed by ParseDiscountHlaseniTable. Every other sheet loses its leading
				// rows until column B of row 1 holds a header.
				if (sheet[1, 1].Value.StartsWith("Stada Pharma"))
				{
					ParseDiscountHlaseniTable(sheet, dtDestination);	
					continue;
				}

				while (ShouldDeleteRow())
					sheet.DeleteRow(1);

				// The Rows.Length > 1 guard keeps the last row, so the deleting loop ends even on
				// a sheet whose column B is empty.
				bool ShouldDeleteRow() => sheet.Rows.Length > 1 && String.IsNullOrEmpty(sheet[1, 2].Value);
				
				// A sheet reduced to a single row holds at most a header and adds no data.
				if (sheet.Rows.Length < 2)
					continue;
					
				// A "Kod" header in column B is renamed because "Kod" in the switch below maps to
				// ProductCode; after renaming, that column fills PlaceCode instead.
				if (sheet[1, 2].Value == "Kod")
					sheet[1, 2].Value = "KOD_ODB";

				var data = ExcelUtil.Read(sheet);

				foreach (DataRow raw in data.Rows)
				{
					var next = dtDestination.NewRow();
					// Set to true for each row; a Datum column then overwrites it with whether the
					// date falls in the report's month. Rows from sheets without a date column are
					// therefore kept.
					exists = true;
					foreach (DataColumn column in data.Columns)
					{
						if (raw[column] == DBNull.Value) continue;

						var strValue = raw[column].ToString();
						switch (column.ColumnName)
						{
							case "KOD_ODB" or "KOD_ODBER" or "Kodlek" or "KODLEK":
								// A blank code leaves PlaceCode unset instead of storing an empty
								// string.
								if (String.IsNullOrEmpty(strValue)) continue;
								next["PlaceCode"] = strValue.TrimStart('0');
								break;
							case "NAZ_ODBER" or "ODBERATEL" or "NAZLEK" or "Nazlek" or "Nazev lekarny":
								next["PlaceName"] = strValue;
								break;
							case "ADRESA" or "ULICE_ODBER" or "Ulice" or "ULICE":
								next["PlaceAddress"] = strValue;
								break;
							case "MISTO_ODBER" or "SIDLO" or "Mesto" or "Misto" or "MISTO":
								next["PlaceCity"] = strValue;
								break;
							case "PSC_ODBER" or "PSC" or "Psc":
								next["PlacePostalCode"] = strValue;
								break;
							case "CELK_RAB" or "kompenzace" or "Kompenzace" or "Rozdil Vc Celk" or "ROZDIL_VC_CELK":
								if (string.IsNullOrEmpty(strValue)) continue;
								// The currency suffix is removed before parsing, so "150 Kč"
								// becomes 150. If parsing fails, TryParse leaves 0, and Discount
								// is stored as 0.
								strValue = strValue.Replace("Kč", "").Trim();
								Decimal.TryParse(strValue, out var compensation);
								next["Discount"] = compensation;
								break;
							case "VYD_RAB" or "POC_KS" or "MNOZSTVI" or "Mnozstvi":
								next["Amount"] = strValue;
								break;
							case "KOD_PR" or "KODPR" or "Kodpr" or "Kod" or "KOD_RABATU":
								// Only leading lowercase 's' characters are removed, so "s12345"
								// becomes "12345".
								next["ProductCode"] = strValue.TrimStart('s');
								break;
							case "PRODUKT" or "NAZPR" or "Nazpr" or "NAZ_RABATU" or "Nazev produktu":
								next["ProductName"] = strValue;
								break;
							case "Datum" or "DATUM":
								var date = ConvertCzechDate(raw[column]);
								exists =
									IsDateValid(PeriodType.Monthly, fileInfo.ReportFile.DateOfSale, date);
								break;
							case "SEZNAM":
								if (string.IsNullOrEmpty(strValue)) continue;
								// SEZNAM is always put in front and TRANS_PRIPAD always goes at
								// the end. Values "A" and "B" therefore give "A_B" whichever
								// column is read first.
								next["SheetName"] = string.IsNullOrEmpty(next["SheetName"] as string)
									? strValue
									: (strValue + "_" + next["SheetName"]);
								break;
							case "TRANS_PRIPAD":
								if (!string.IsNullOrEmpty(strValue))
									next["SheetName"] = string.IsNullOrEmpty(next["SheetName"] as string)
										? strValue
										: (next["SheetName"] + "_" + strValue);
								break;
						}
					}

					//Treat 0 quantity as missing total discount row. Only close to this date within report any entries should remain
					if (exists && next["Amount"] != DBNull.Value && next["ProductName"] != DBNull.Value)
						dtDestination.Rows.Add(next);
				}
			}

			// The workbook is closed before the same path is overwritten with the merged table.
			workbook.Close();
			ExcelUtil.SaveDataTable(fileInfo.DownloadPath, dtDestination);
		}

		/// <summary>
		/// The header row is the first row with a value in column B. The sheet is exported from
		/// there to its end, using that row as column names and taking display text. A "Celkem"
		/// cell in the sold-quantity column leaves Amount empty, so the total row fails the final
		/// check and is skipped. Rows without a product name are skipped too.
		/// </summary>
		private static void PreProcessIKEM(InputFileInfo fileInfo, IWorkbook workbook)
		{
			Log.Information("Processing file id: {0} as IKEM", fileInfo.ReportFile.Id);
			var sheet = workbook.Worksheets[0];

			var i = 1;
			while (string.IsNullOrEmpty(sheet[i, 2].Value))
			{
				i++;
			}
			var data = sheet.ExportDataTable(i, 1, sheet.Rows.Length - i + 1, sheet.Columns.Length, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ExtractDisplayText);
			var dtDestination = GetDiscountTable();
			foreach (DataRow raw in data.Rows)
			{
				var next = dtDestination.NewRow();
				foreach (DataColumn column in data.Columns)
				{
					if (raw[column] == DBNull.Value) continue;
					var strValue = raw[column].ToString();
					switch (column.ColumnName)
					{
						case "Kompenzace":
							if (string.IsNullOrEmpty(strValue)) continue;
							strValue = strValue.Replace("Kč", "").Trim();
							Decimal.TryParse(strValue, out var compensation);
							next["Discount"] = compensation;
							break;
						case "Prodané ks":
							if (strValue != "Celkem")
								next["Amount"] = strValue;
							break;
						case "SÚKL":
							next["ProductCode"] = strValue;
							break;
						case "Název":
							// Název and Balení join into one ProductName with the name first,
							// whatever the column order: "X" and "10 tbl" give "X 10 tbl".
							next["ProductName"] = strValue +
							                      (next["ProductName"] != DBNull.Value
								                      ? " " + next["ProductName"]?.ToString()
								                      : "");
							break;
						case "Balení":
							next["ProductName"] = (next["ProductName"] != DBNull.Value
								                      ? next["ProductName"].ToString() + " "
								                      : "") +
							                      strValue;
							break;
					}
				}

				//Static parameters per IKEM 
				next["PlaceCode"] = "11232";
				// The sheet has no pharmacy columns, so every row gets the same fixed place
				// fields.
				next["PlaceName"] = "IKEM";
				next["PlaceAddress"] = "Vídeňská 1958/9";
				next["PlaceCity"] = "Praha 4";
				next["PlacePostalCode"] = "140 21";

				if (next["Amount"] != DBNull.Value && next["ProductName"] != DBNull.Value)
					dtDestination.Rows.Add(next);
			}

			workbook.Close();
			ExcelUtil.SaveDataTable(fileInfo.DownloadPath, dtDestination);
		}

		/// <summary>
		/// From row 11 on, each row whose first cell is merged is deleted. The index does not
		/// advance after a delete because the next row moves up into place. The sheet is then
		/// exported with row 10 as the header.
		/// </summary>
		private static void PreProcessNemCBudejovice(InputFileInfo fileInfo, IWorkbook workbook)
		{
			Log.Information("Processing file id: {0} as Nemocnice CB", fileInfo.ReportFile.Id);
			var sheet = workbook.Worksheets[0];
			// Remove watermark rows - They are usually merged per row, 
			for (var i = 11; i < sheet.Rows.Length;)
			{
				if (sheet[i, 1].IsMerged)
				{
					sheet.DeleteRow(i);
					continue;
				}

				i++;
			}

			var data = sheet.ExportDataTable(10, 1, sheet.Rows.Length, sheet.Columns.Length, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ExtractDisplayText);
			var dtDestination = GetDiscountTable();
			foreach (DataRow raw in data.Rows)
			{
				var next = dtDestination.NewRow();
				foreach (DataColumn column in data.Columns)
				{
					if (raw[column] == DBNull.Value) continue;
					var strValue = raw[column].ToString();
					switch (column.ColumnName)
					{
						case "Kompenzace za položku **":
							if (string.IsNullOrEmpty(strValue)) continue;
							strValue = strValue.Replace("Kč", "").Trim();
							Decimal.TryParse(strValue, out var compensation);
							next["Discount"] = compensation;
							break;
						case "Prodané ks **":
							if (strValue != "Celkem")
								next["Amount"] = strValue;
							break;
						case "Přípravek / název, počet, množství / ":
							next["ProductName"] = strValue;
							break;
					}
				}

				//Static parameters per Nemocnice CB 
				next["PlaceCode"] = "020644";
				next["PlaceName"] = "Nemocnice České Budějovice, a.s.";
				next["PlaceAddress"] = "B. Němcové 585/54";
				next["PlaceCity"] = "České Budějovice";
				next["PlacePostalCode"] = "370 01";

				// The first row without a product name ends the loop, so nothing below it is read.
				// A row is skipped when both its amount and its discount are zero.
				if (next["ProductName"] == DBNull.Value) break;
				if (next["Amount"] is not DBNull && (int)next["Amount"] == 0 &&
				    next["Discount"] is not DBNull && (decimal)next["Discount"] == 0m) continue;

				dtDestination.Rows.Add(next);
			}

			workbook.Close();
			ExcelUtil.SaveDataTable(fileInfo.DownloadPath, dtDestination);
		}

		private static void ParseDiscountHlaseniTable(IWorksheet sheet, DataTable dt)
		{
			// The pharmacy-code header sits at row 3, column 1 and is renamed so that it maps by
			// name.
			sheet[3,1].Value = "PlaceCode";
			var data = sheet.ExportDataTable(3, 1, sheet.Rows.Length, sheet.Columns.Length, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ExtractDisplayText);
			foreach (DataRow raw in data.Rows)
			{
				// Treat 0 quantity as missing total discount row. Only close to this date within report any entries should remain
				if (raw["Mnozstvi"] != DBNull.Value)
				{
					DataRow next = dt.NewRow();
					// Leading zeros are stripped from the pharmacy code. The other columns are
					// copied by fixed header names, and SheetName records the tab that each row
					// came from.
					next["PlaceCode"] = raw["PlaceCode"].ToString()?.TrimStart('0');
					next["PlaceName"] = raw["Nazev lekarny"];
					next["PlaceAddress"] = raw["Ulice"];
					next["PlaceCity"] = raw["Mesto"];
					next["PlacePostalCode"] = raw["PSC"];
					next["Discount"] = raw["Kompenzace"];
					next["Amount"] = raw["Mnozstvi"];
					next["ProductCode"] = raw["Kod"];
					next["ProductName"] = raw["Nazev produktu"];
					next["SheetName"] = ((ITabSheet)sheet).Name;
					dt.Rows.Add(next);
				}
			}
		}

		/// <summary>
		/// The last two characters of the file name, without its extension, give the period:
		/// "t_stav_07" gives 7. A "t_" prefix selects weekly sale dates; any other name selects
		/// monthly ones. Every accepted file is typed as Stock, and a name whose ending is not a
		/// number is rejected with null.
		/// </summary>
		protected override Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
		{
			var fn = Path.GetFileNameWithoutExtension(file.FileName);
			if (!int.TryParse(fn.Substring(fn.Length - 2), out var period))
			{
				Log.Warning("Can't parse period from {Filename}", fn);
				return Task.FromResult<ReportFile>(null);
			}

			var report = new ReportFile()
			{
				FileType = TypeOfFile.Stock,
				DistributorBranch = new DistributorBranch()
				{
					Id = file.DistributorBranchId
				}
			};

			if (fn.StartsWith("t_"))
			{
				SetWeekSaleDates(report, period);
			}
			else
			{
				SetMonthlySaleDates(report, period);
			}
			return Task.FromResult(report);
		}
	}
}
