/*
 * Turns distributor sales and stock spreadsheets into input rows, and recognizes which incoming
 * files are this distributor's weekly sales reports. Sales rows come from a semicolon-separated
 * CSV reader for .csv files and from the base reader otherwise. PopulateSalesRow then matches each
 * cell's column header against two alternative header sets and fills the row. Reading stops at the
 * first row lacking a product or place code. Stock rows come from an Excel table, and the read
 * stops at the first row whose "Kód tovaru" cell is empty. IsValidImportFile takes the week number
 * from the file name.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Welvolor.SalesDataProcessor.Service.Providers.Providers.SK;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
	[ImportSupport]
	public class Farmakol_v1 : InputFileConverterProvider
	{
		public Farmakol_v1()
			: base()
		{
			// Set in the constructor, so it applies to sales and stock files alike, unlike
			// Martek_v1, which clears it only for stock files.
			this.ProcessAsReader = false;
		}

		public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
		{
			IsDateValid(fileInfo.ReportFile, row.Date);
			base.CheckLine(fileInfo, row);
		}
		protected override IEnumerable<SalesInputRow> ReadSales(string filename, Action<string, object, SalesInputRow> loadCellFund)
		{
			// The extension is lower-cased, so ".CSV" also matches. CSV files are decoded as code
			// page 1250 (Windows Central European) with ';' as the separator. Every other
			// extension goes to the base reader with the same cell callback.
			return Path.GetExtension(filename).ToLowerInvariant() == ".csv"
					? CsvUtil.Read(filename, loadCellFund, null, ';', Encoding.GetEncoding(1250), [])
					: base.ReadSales(filename, loadCellFund);
		}
		public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
		{
			foreach (var row in this.ReadSales(fileInfo.DownloadPath, PopulateSalesRow))
			{
				// This is a break rather than a skip, so the first row with a null product or
				// place code ends the whole sales read and later rows are never returned. Empty
				// strings pass this null check.
				if (row.ProductCode == null || row.Pharmacy.PlaceCode == null)
				{
					break;
				}
				yield return row;
			}
		}

		private void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
		{
			switch (fieldName)
			{
				case "Kód tovaru":
					// "Kód tovaru" only fills an empty code, while "CIS" and "Šukl" overwrite it
					// when they hold a value, so the registration code wins in any column order.
					// For example, Kód tovaru "A1" with Šukl "12345" gives "12345" in either
					// order.
					if (string.IsNullOrEmpty(parsed.ProductCode))
					{
						parsed.ProductCode = (string)val;
					}
					break;
				case "CIS":
				case "Šukl":
					if (!string.IsNullOrEmpty((string)val))
					{
						parsed.ProductCode = (string)val;
					}
					break;
				case "LIEK":
				case "Názov tovaru":
					parsed.ProductName = (string)val;
					break;

				case "CODB":
					// CODB overwrites unconditionally, "Kód prev." fills only when the code is
					// empty, and a non-empty PZS overwrites. Whether CODB or PZS wins therefore
					// depends on which column comes later.
					parsed.Pharmacy.PlaceCode = (string)val;
					break;
				case "Kód prev.":
					if (string.IsNullOrEmpty(parsed.Pharmacy.PlaceCode))
					{
						parsed.Pharmacy.PlaceCode = (string)val;
					}
					break;
				case "PZS":
					if (!string.IsNullOrEmpty((string)val))
					{
						parsed.Pharmacy.PlaceCode = (string)val;
					}
					break;
				case "ODB":
				case "Názov prevádzky":
					parsed.Pharmacy.PlaceName = (string)val;
					break;
				case "UL":
				case "Ulica":
					parsed.Pharmacy.PlaceAddress = (string)val;
					break;
				case "MESTO":
				case "Sídlo":
					parsed.Pharmacy.PlaceCity = (string)val;
					break;

				case "MNOZ":
				case "Množstvo":
					parsed.Quantity = ConvertToInt(val);
					break;
				case "DAT":
				case "Dátum":
					parsed.Date = ConvertCzechDate(val);
					break;
				case "ICO":
				case "IČO":
					parsed.Pharmacy.PlaceIco = (string)val;
					break;
				case "PSČ":
					parsed.Pharmacy.PlacePostalCode = (string)val;
					break;
				case "NAT.RABAT":
				case "NAT#RABAT":
					// Only a value equal to the string "R" sets the flag. Any other value leaves
					// IsRabat as it was; it is never reset to false here.
					if ("R".Equals(val))
					{
						parsed.IsRabat = true;
					}
					break;
			}
		}

		public override IEnumerable<StockInputRow> ReadStock(InputFileInfo fileInfo)
		{
			var dt = ExcelUtil.Read(fileInfo.DownloadPath, null, null);
			foreach (DataRow row in dt.Rows)
			{
				var result = new StockInputRow();
				foreach (DataColumn item in dt.Columns)
				{
					object val = row[item];
					// Empty cells are skipped, but an empty "Kód tovaru" cell ends the whole stock
					// read and discards the partly filled row. If the sheet has no such column,
					// every row is returned.
					if (val == DBNull.Value)
					{
						if (item.ColumnName == "Kód tovaru")
						{
							yield break;
						}
						continue;
					}
					switch (item.ColumnName)
					{
						case "MNN3000":
						case "Zásoba":
							result.Stock = ConvertToInt(val);
							break;
						case "KOC1100":
						case "Šukl":
							result.ProductCode = (string)val;
							break;
						case "NAC1105":
						case "Krátky názov tovaru":
							result.ProductName = (string)val;
							break;
						case "DAD1150":
						case "Dát#expirácie":
						case "Dát.expirácie":
							// Excel may already supply a DateTime. Text must be exactly
							// "dd.MM.yyyy", parsed with the current culture; any other form makes
							// ParseExact throw.
							result.ExpiryDate = val is DateTime dateTime
								? dateTime
								: DateTime.ParseExact((string)val, "dd.MM.yyyy", null);
							break;
						case "TXC1150":
						case "Šarža":
							result.Batch = (string)val;
							break;
					}
				}
				yield return result;
			}
		}
		public override void CheckLine(InputFileInfo fileInfo, StockInputRow row)
		{
			// Every stock row's date is overwritten with the report's sale date. The base
			// CheckLine is not called for stock rows.
			row.Date = fileInfo.ReportFile.DateOfSale;
		}
		protected override Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
		{
			// The name must contain "PREDAJE BGP", a space, a one- or two-digit week and then
			// ".T..xlsx", with either case of T. For example, "PREDAJE BGP X 7.T..xlsx" gives week
			// 7. A name that does not match returns null.
			var match = Regex.Match(file.FileName, @"PREDAJE BGP.* (\d{1,2})\.(T|t)\.\.xlsx", RegexOptions.IgnoreCase);
			if (!match.Success)
				return Task.FromResult<ReportFile>(null);

			var result = new ReportFile { FileType = TypeOfFile.Sales };
			int week = int.Parse(match.Groups[1].Value);
			SetWeekSaleDates(result, week, 0);
			return Task.FromResult(result);
		}
	}
}
