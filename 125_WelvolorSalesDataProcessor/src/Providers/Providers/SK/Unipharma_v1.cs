using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Welvolor.SalesDataProcessor.Service.Providers.Providers.SK;
using welvolor.dalnetix.Common.Utils.Cryptography;
using PRIVONOR.Configuration;
using NHibernate.Linq;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
	/// <summary>
	/// Unipharma provider
	/// </summary>
	[ImportSupport]
	public class Unipharma_v1 : InputFileConverterProvider
	{
		#region Constructors

		/// <summary>
		/// Initializes an instance of <see cref="Unipharma_v1"/> class
		/// </summary>
		public Unipharma_v1()
		{
			// Rows are read through the Read* methods on a DataTable, not through ReadNextLine.
			ProcessAsReader = false;
		}

		#endregion Constructors


		#region Methods

		/// <summary>
		/// Reads the sales row
		/// </summary>
		/// <param name="fileInfo">File info</param>
		public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
		{
			// For these companies, a missing PZS code falls back to the ICO instead of a generated
			// code.
			var withoutPZSprocessing = new[] { "SYBEMEX", "VELNEVAN", "TORROLIX" }.Contains(AppConfiguration.Company.ToUpperInvariant());
			IWorksheet sheet = ExcelUtil.OpenSheet(fileInfo.DownloadPath);

			string firstCell = sheet["A1"].Text;
			// Report variants with a title row start with this header text and have two rows above
			// the column names.
			if (firstCell.Contains("Hlásenia") &&  firstCell.Contains("Predaje"))
				sheet.DeleteRow(1, 2);

			DataTable dt = ExcelUtil.Read(sheet);

			foreach (DataRow row in dt.Rows)
			{
				SalesInputRow input = new SalesInputRow();
				foreach (DataColumn column in dt.Columns)
				{
					object value = row[column];
					if (value == DBNull.Value)
					{
						// A missing date leaves the column loop, so later columns of that row are
						// skipped, yet the partly filled row is still yielded.
						if (column.ColumnName == "DATUM")
							break;
						if (column.ColumnName == "Datum Predaja")
							break;

						continue;
					}

					switch (column.ColumnName)
					{
						case "KOD":
						case "SUKL":
							input.ProductCode = (string)value;
							break;
						// Adc Kod is used only when no KOD or SUKL value was read earlier in
						// column order.
						case "Adc Kod":
							if (string.IsNullOrEmpty(input.ProductCode))
								input.ProductCode = (string)value;
							break;
						case "PRODUKT":
						case "PREPARAT":
						case "Preparat":
							input.ProductName = ((string)value).Trim();
							break;
						case "Popis Polozky":
							// Appends to any name already read; if none, the result starts with a
							// space.
							input.ProductName = $"{input.ProductName} {value}";
							break;
						case "PZS KOD":
						case "Pzs Kod":
							input.Pharmacy.PlaceCode = (string)value;
							break;
						case "ICO":
							input.Pharmacy.PlaceIco = (string)value;
							break;
						case "NAZOV":
						case "ODBERATEL":
							input.Pharmacy.PlaceName = (string)value;
							break;
						case "ULICA":
							input.Pharmacy.PlaceAddress = (string)value;
							break;
						case "MESTO":
							input.Pharmacy.PlaceCity = (string)value;
							break;
						case "PSC":
							input.Pharmacy.PlacePostalCode = (string)value;
							break;
						case "KUS":
							input.Quantity = ConvertToInt(value);
							break;
						case "Datum Predaja":
						case "DATUM":
							input.Date = ConvertCzechDate(value);
							break;
						case "Rabat":
							// Only the exact string "A" marks a discount row.
							if ("A".Equals(value))
								input.IsRabat = true;
							break;
						case "HIST_JEDN_CENA":
							input.Price = (decimal)ConvertToDouble(value);
							break;
					}
				}

				//Price is currently in source data for a single piece, not for whole quantity of sales! So we need to update it. Special value of 1 is not possible, price must be calculated
				if (input.Price.HasValue)
				{
					// Unit price times quantity; for 12.50 and 4 pieces the row price is 50.00. It
					// is null when HIST_JEDN_CENA is missing.
					input.Price = input.Price.Value * input.Quantity;
				}

				//sometimes, institutions are presented without PZS code, so it needs to be generated
				if(string.IsNullOrEmpty(input.Pharmacy.PlaceCode))
				{
					// This runs before the duplicate step below, so the ICO fallback then gets a
					// name hash appended when a name is present.
					input.Pharmacy.PlaceCode = withoutPZSprocessing ? input.Pharmacy.PlaceIco : input.Pharmacy.GenerateUniquePlaceCode();
				}

				//some of the sales has the same ICO and will get into the same target institution code, we need to make it unique
				if (!string.IsNullOrWhiteSpace(input.Pharmacy.PlaceName) && input.Pharmacy.PlaceCode == input.Pharmacy.PlaceIco || input.Pharmacy.PlaceIco == "36594849")
				{
					// The hash of the place name tells apart pharmacies sharing one ICO; changing
					// it changes all mapped codes.
					input.Pharmacy.PlaceCode = input.Pharmacy.PlaceCode + "_" + Cipher.CalculateKnutHash(input.Pharmacy.PlaceName);
				}

				//another duplicates - not possible to identify duplicates, create unique identificators using address + city + postalcode
				if(input.Pharmacy.PlaceCode == "43859046_429B549B8771F063")
				{
					input.Pharmacy.PlaceCode = input.Pharmacy.PlaceCode + "_" + Cipher.CalculateKnutHash(input.Pharmacy.PlaceAddress + input.Pharmacy.PlaceCity + input.Pharmacy.PlacePostalCode);
				}

				yield return input;
			}
		}

		/// <summary>
		/// Check a row in the file before import
		/// </summary>
		/// <param name="fileInfo">File info</param>
		/// <param name="row">Row</param>
		public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
		{
			// The row date must fall within the report file's sales period.
			IsDateValid(fileInfo.ReportFile, row.Date);

			base.CheckLine(fileInfo, row);
		}

		/// <summary>
		/// Reads the dicsounts sheet
		/// </summary>
		/// <param name="fileInfo">File info</param>
		public override IEnumerable<DiscountInputRow> ReadDiscount(InputFileInfo fileInfo)
		{
			IWorkbook workbook = ExcelUtil.Open(fileInfo.DownloadPath);
			foreach (IWorksheet sheet in workbook.Worksheets)
			{
				// Each sheet is one discount: E1 is its name and E2 the product for all of its
				// rows.
				string discountName = sheet["E1"].Text;
				string productName = sheet["E2"].Text;

				// Header cells are checked, ignoring case, so a changed layout fails loudly rather
				// than mapping the wrong columns.
				if(!"Lekáreň (Adresa)".Equals(sheet["A4"].Text, StringComparison.InvariantCultureIgnoreCase))
				{
					throw new ProviderException("Cell A4 on sheet "+sheet.Name+" should contain Lekáreň (Adresa)");
				}

				if (!"Zákazník (IČO)".Equals(sheet["B4"].Text, StringComparison.InvariantCultureIgnoreCase))
				{
					throw new ProviderException("Cell B4 on sheet " + sheet.Name + " should contain Zákazník (IČO)");
				}

				if (!"Lekáreň (Mesto)".Equals(sheet["C4"].Text, StringComparison.InvariantCultureIgnoreCase))
				{
					throw new ProviderException("Cell C4 on sheet " + sheet.Name + " should contain Lekáreň (Mesto)");
				}

				if (!"Počet položiek".Equals(sheet["E4"].Text, StringComparison.InvariantCultureIgnoreCase))
				{
					throw new ProviderException("Cell E4 on sheet " + sheet.Name + " should contain Počet položiek");
				}

				// Lowercased before comparing, so case does not matter; any of the three labels is
				// accepted.
				if (!new[] { "10% zlava", "10% sleva", "10% odmena v eur" }.Contains(sheet["F4"].Text.ToLowerInvariant()))
				{
					throw new ProviderException("Cell F4 on sheet " + sheet.Name + " should contain 10% zlava");
				}

				// Data starts at row 5 and ends at the first blank place name.
				for (int i = 5; i <= sheet.Rows.Length; i++)
				{
					if (sheet[i, 1].IsBlank)
						break;

					DiscountInputRow input = new DiscountInputRow();
					input.ProductName = productName;
					input.SheetName = discountName;
					input.Pharmacy.PlaceName = sheet[i, 1].Text;
					// Discount pharmacies are keyed by ICO with a DISC_ prefix so they do not mix
					// with sales place codes.
					input.Pharmacy.PlaceCode = $"DISC_{sheet[i, 2].Value}";
					input.Pharmacy.PlaceCity = sheet[i, 3].Text;
					// Count is truncated to int.
					input.Amount = (int)sheet[i, 5].Number;
					input.Discount = (decimal)sheet[i, 6].Number;

					yield return input;
				}
			}
			// Runs only if the caller enumerates every row; stopping early or an exception skips
			// it.
			workbook.Close();
		}

		/// <summary>
		/// Reads the stock and returns a stock row
		/// </summary>
		/// <param name="fileInfo">File info</param>
		public override IEnumerable<StockInputRow> ReadStock(InputFileInfo fileInfo)
		{
			// Branches keyed by lowercased file key; duplicate keys make ToDictionary throw.
			var branches = CommonDao.ListBranches(fileInfo.ReportFile.DistributorBranch.Distributor).ToDictionary(b => b.FileBranchKey.ToLowerInvariant());

			IWorksheet sheet = ExcelUtil.OpenSheet(fileInfo.DownloadPath);

			string firstCell = sheet[1, 1].Text;
			// Some files start directly with headers; others have four rows above them that are
			// removed.
			if (firstCell != "Subinventory Name" && firstCell != "Organization Code")
				sheet.DeleteRow(1, 4);

			DataTable dt = ExcelUtil.Read(sheet);

			foreach (DataRow row in dt.Rows)
			{
				StockInputRow input = new StockInputRow();
				foreach (DataColumn column in dt.Columns)
				{
					object value = row[column];
					if (value == DBNull.Value)
					{
						// An empty Polozka cell ends reading of the whole sheet.
						if (column.ColumnName == "Polozka")
							yield break;

						continue;
					}

					switch (column.ColumnName)
					{
						case "Šukl kód":
						case "Kód":
							input.ProductCode = (string)value;
							break;
						case "Polozka":
							if (string.IsNullOrWhiteSpace(input.ProductName))
								input.ProductName = (string)value;
							else
								input.ProductName = $"{ value} {input.ProductName}";
							break;
						case "Description":
							if (string.IsNullOrWhiteSpace(input.ProductName))
								input.ProductName = (string)value;
							else
								input.ProductName = $"{input.ProductName} {value}";
							break;
						case "Množstvo":
						case "Onhand Quantity SUM":
							input.Stock = ConvertToInt(value);
							break;
						case "Lot Number":
							input.Batch = (string)value;
							break;
						case "Expiration Date":
							input.ExpiryDate = ConvertCzechDate(value);
							break;
						case "Organization Code":
							input.DistributorBranchCode = (string)value;
							break;
						case "Subinventory Name":
							// The branch code is the first two characters of the subinventory
							// name; shorter text throws.
							input.DistributorBranchCode = ((string)value).Substring(0, 2);
							break;
					}
				}

				// An unknown or missing branch code throws, through KeyNotFoundException or a null
				// reference.
				input.DistributorBranch = branches[input.DistributorBranchCode.ToLowerInvariant()];

				yield return input;
			}
		}

		/// <summary>
		/// Check to be implemented by derived classes
		/// </summary>
		/// <param name="fileInfo">File info</param>
		/// <param name="row">Row</param>
		public override void CheckLine(InputFileInfo fileInfo, StockInputRow row)
		{
			// Stock rows take the report's first sale date before the base checks.
			row.Date = fileInfo.ReportFile.DateOfSale;

			base.CheckLine(fileInfo, row);
		}

		/// <summary>
		/// Gets the target institution id
		/// </summary>
		/// <param name="fileType">Type of file</param>
		/// <param name="pharmacy">Input pharmacy</param>
		/// <param name="date">Date of sales</param>
		protected override Guid? GetMappedInstitutionId(TypeOfFile fileType, PharmacyConversion pharmacy, DateTime date)
		{
			// Mapping uses only the place code; file type and date are ignored.
			return SlovakCodeMapper.GetInstitutionId(pharmacy.PlaceCode);
		}

		/// <summary>
		/// Gets mapped internal product id
		/// </summary>
		/// <param name="distributor">Distributor</param>
		/// <param name="date">Date of sales or stock</param>
		/// <param name="code">Code from file</param>
		/// <param name="name">Product from file</param>
		protected override int? GetMappedProductId(Distributor distributor, DateTime date, string code, string name)
		{
			// Mapping uses only the file code; the name and distributor are ignored.
			return SlovakCodeMapper.GetProductSalesId(code);
		}

		/// <summary>
		/// Check if is the file is valid file to be imported
		/// </summary>
		/// <param name="file">File</param>
		/// <param name="branch">Distributor branch</param>
		/// <param name="cancellationToken">Cancellation token</param>
		protected override Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
		{
			// The old name format gives a week number and year, from which the period is set.
			Match match = Regex.Match(file.FileName, @"Predaje \+ PZS \+ EAN KOD \+ ADC \+ PC (\d{1,2}) KT (20\d\d)\.xls", RegexOptions.IgnoreCase);
			var reportFile = new ReportFile { FileType = TypeOfFile.SalesOutputsReport };
			if (match.Success)
			{
				int week = int.Parse(match.Groups[1].Value);
				int year = int.Parse(match.Groups[2].Value);
				SetWeekSaleDates(reportFile, week, year);
			}
			else
			{
				//newly, the filename contains only date now, we need to find dates in the message body
				match = Regex.Match(file.MessageBody, @"od (\d{1,2}\.\d{2}\.20\d{2}) do (\d{1,2}\.\d{2}\.20\d{2})");

				// Both the body dates and the file name must match, otherwise null marks the file
				// as not importable.
				if (!match.Success || !Regex.IsMatch(file.FileName, @"Predaje \+ PZS \+ EAN KOD \+ ADC .*\.xls(x|)", RegexOptions.IgnoreCase))
					return Task.FromResult<ReportFile>(null);

				// d.MM accepts a one-digit day but needs a two-digit month.
				reportFile.DateOfSale = DateTime.ParseExact(match.Groups[1].Value, "d.MM.yyyy", CultureInfo.InvariantCulture);
				reportFile.LastDateOfSale = DateTime.ParseExact(match.Groups[2].Value, "d.MM.yyyy", CultureInfo.InvariantCulture);
			}

			return Task.FromResult(reportFile);
		}

		#endregion Methods
	}
}
