/*
 * Converts this distributor's sales and stock files into input rows and recognizes which incoming
 * files belong to it. Sales lines come through ReadNextLine from a data reader, where several
 * header variants map to each field and some columns only fill values still empty. Stock files
 * switch to table reading in Initialize and go through ReadStock, which drops rows with zero
 * stock. IsValidImportFile accepts a file either by a week number in its name or by a date range
 * in the message subject. Institution and product ids are looked up by code alone through
 * SlovakCodeMapper.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using System.Text.RegularExpressions;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Welvolor.SalesDataProcessor.Service.Providers.Providers.SK;
using Serilog;
using System.Data.Common;
using System.Data;
using System.Globalization;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
	[ImportSupport]
	public class Martek_v1():InputFileConverterProvider()
	{
		private static readonly ILogger Log = Serilog.Log.ForContext<Martek_v1>();

		public override void Initialize(InputFileInfo fileInfo)
		{
			base.Initialize(fileInfo);
			// Only stock files leave the reader path, after the base has initialized. Sales files
			// still go through ReadNextLine.
			if (fileInfo.ReportFile.FileType == TypeOfFile.Stock)
			{
				this.ProcessAsReader = false;
			}
		}
		public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
		{
			IsDateValid(fileInfo.ReportFile, row.Date);
			base.CheckLine(fileInfo, row);
		}

		public override InputRow ReadNextLine(DbDataReader reader)
		{
			var result = new SalesInputRow();
			for (int i = 0; i < reader.FieldCount; i++)
			{
				object val = reader.GetValue(i);
				if (val == DBNull.Value)
				{
					// An empty DATUMVYDAJ makes the whole line return null, discarding fields
					// already read. An empty "Dátum predaja" cell is simply skipped.
					if (reader.GetName(i) == "DATUMVYDAJ")
					{
						return null;
					}
					continue;
				}
				switch (reader.GetName(i))
				{
					case "ADC kód":
					case "ADC Kód":
						// ADC codes always overwrite, while REG_CISLO and CISLO_TOV only fill an
						// empty code. The ADC code therefore wins, and between the other two the
						// earlier column wins.
						result.ProductCode = (string)val;
						break;
					case "REG_CISLO":
						if(string.IsNullOrEmpty(result.ProductCode))
							result.ProductCode = (string)val;
						break;
					case "CISLO_TOV":
						if (string.IsNullOrEmpty(result.ProductCode))
							result.ProductCode = ((string)val).Split('/')[0];
						break;
					case "NAZOV_TOV":
					case "Názov produktu":
					case "Nazov_Tov":
						result.ProductName = (string)val;
						break;
					case "PZS kód":
					case "Kód PZS":
						result.Pharmacy.PlaceCode = (string)val;
						break;
					case "IDENTIF_ODB":
					case "IDENTIF_PRIJ":
						// Fills the place only when no PZS code was set earlier in the line. A PZS
						// column that comes later still overwrites it.
						if (string.IsNullOrEmpty(result.Pharmacy.PlaceCode))
							result.Pharmacy.PlaceCode = (string)val;
						break;
					case "PRIJEMCA":
					case "Názov Lekárne":
						result.Pharmacy.PlaceName = (string)val;
						break;
					case "Ulica lekáreň":
					case "ULICA_PRIJ":
						result.Pharmacy.PlaceAddress = (string)val;
						break;
					case "MESTO_Lekarne":
					case "MESTO_PRIJ":
						result.Pharmacy.PlaceCity = (string)val;
						break;
					case "PSČ lekáreň":
					case "PSC_PRIJ":
						result.Pharmacy.PlacePostalCode = (string)val;
						break;
					case "MNOZSTVO":
					case "Počet predaných kusov":
						result.Quantity = ConvertToInt(val);
						break;
					case "Dátum predaja":
					case "DATUMVYDAJ":
						result.Date = ConvertCzechDate(val);
						break;
					case "ICO":
					case "IČO prevádzkovateľa lekárne":
						result.Pharmacy.PlaceIco = (string)val;
						break;
				}
			}
			return result;
		}
		protected override Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
		{
			// For example, "X_Predaje_TT.12.xlsx" gives week 12. Both accepted paths produce a
			// sales report.
			Match match = Regex.Match(file.FileName, @"_Predaje_TT\.(\d{1,2})\.xlsx", RegexOptions.IgnoreCase);
			var result = new ReportFile { FileType = TypeOfFile.Sales };
			if (match.Success)
			{
				int week = int.Parse(match.Groups[1].Value);
				SetWeekSaleDates(result, week, 0);
				return Task.FromResult(result);
			}
			// Otherwise the subject must contain a range such as "(01.mm.20yy-dd.mm.20yy)"
			// starting on day 01. If there is no match, the file name is logged and null is
			// returned.
			match = Regex.Match(file.MessageSubject, @"\((01\.\d{2}\.20\d{2})-(\d{2}\.\d{2}\.20\d{2})\)");
			if (!match.Success)
			{
				Log.Information("Not supported filename: " + file.FileName);
				return Task.FromResult<ReportFile>(null);
			}
			// Both ends are parsed with the invariant culture. Digits that fit the pattern but
			// form no real date, such as month 13, make ParseExact throw.
			result.DateOfSale = DateTime.ParseExact(match.Groups[1].Value, "dd.MM.yyyy", CultureInfo.InvariantCulture);
			result.LastDateOfSale = DateTime.ParseExact(match.Groups[2].Value, "dd.MM.yyyy", CultureInfo.InvariantCulture);

			return Task.FromResult(result);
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
					if (val != DBNull.Value)
					{
						switch (item.ColumnName)
						{
							case "Fyz. stav MJ":
								result.Stock = ConvertToInt(val);
								break;
							case "Tovar":
								// ToString accepts numeric product codes and batch numbers.
								result.ProductCode = val.ToString();
								break;
							case "Názov tovaru":
								result.ProductName = (string)val;
								break;
							case "Exspirácia":
								result.ExpiryDate = ConvertCzechDate(val);
								break;
							case "K dátumu":
								result.Date = ConvertCzechDate(val);
								break;
							case "Číslo šarže":
								result.Batch = val.ToString();
								break;
						}
					}
				}
				// Rows whose stock is 0 are dropped, including rows with no stock cell.
				if (result.Stock != 0)
				{
					yield return result;
				}
			}
		}
		protected override Guid? GetMappedInstitutionId(TypeOfFile fileType, PharmacyConversion pharmacy, DateTime date)
		{
			// Only the place code is used; the file type and date are ignored.
			return SlovakCodeMapper.GetInstitutionId(pharmacy.PlaceCode);
		}
		protected override int? GetMappedProductId(Distributor distributor, DateTime date, string code, string name)
		{
			// Only the code is used; the distributor, date and name are ignored.
			return SlovakCodeMapper.GetProductSalesId(code);
		}
	}
}
