/*
 * Reads one distributor's sales and stock files, which arrive either as xlsx or in a second
 * format. For xlsx stock files, PreProcess strips two title rows so the header is in row 1.
 * ReadNextLine maps both header sets onto the same fields and re-encodes strings when the header
 * set is not the xlsx one. CheckLine checks dates against the report period for xlsx files and
 * against the report's ISO week number otherwise.
 */
using System.Data.Common;
using System.Globalization;
using System.Text;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Serilog;
using Syncfusion.XlsIO;
using FileUtil = Welvolor.SalesDataProcessor.Providers.Utils.FileUtil;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{
	public class Biopharm : InputFileConverterProvider
	{
		public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
		{
			var path = Path.GetExtension(fileInfo.DownloadPath);
			if (path.Equals(".xlsx", StringComparison.OrdinalIgnoreCase))
			{
				IsDateValid(fileInfo.ReportFile, row.Date);
			}
			else
			{
				// Only ISO week numbers are compared, so the row passes when it falls in the same
				// week number as DateOfSale.
				var rowWeekOfYear = ISOWeek.GetWeekOfYear(row.Date);
				var weekOfYear = ISOWeek.GetWeekOfYear(fileInfo.ReportFile.DateOfSale);

				if (rowWeekOfYear != weekOfYear)
					throw new ApplicationException(
						"Date " + row.Date + " is not within week " + weekOfYear);
			}

			base.CheckLine(fileInfo, row);
		}

		public override void PreProcess(InputFileInfo fileInfo)
		{
			if (fileInfo.ReportFile.FileType != TypeOfFile.Stock ||
			    !Path.GetExtension(fileInfo.DownloadPath).Equals(".xlsx", StringComparison.OrdinalIgnoreCase)) return;
			var wb = ExcelUtil.Open(fileInfo.DownloadPath);

			var sheet = wb.Worksheets[0];

			// Don't process pharma reports
			if (sheet.Range["A3"].Text != "Kód") return;

			sheet.DeleteRow(1,2);

			using (var stream = File.Create(fileInfo.DownloadPath))
			{
				wb.SaveAs(stream);
			}
		}

		public override InputRow ReadNextLine(DbDataReader reader)
		{
			var parsed = new SalesInputRow();
			// Column 1 carries the xlsx header "Název přípravku" only in the xlsx format. Any
			// other name marks the second format, whose string values go through windows-1250
			// re-encoding.
			var convertEncoding = reader.GetName(1) != "Název přípravku";

			for (int i = 0; i < reader.FieldCount; i++)
			{
				var val = reader.GetValue(i);
				if (val == DBNull.Value) continue;

				if (convertEncoding && val is string str)
				{
					val = DbfUtil.ChangeEncoding(str, Encoding.GetEncoding("windows-1250"));
				}

				switch (reader.GetName(i))
				{
					case "Kód" or "KOD":
						// Leading zeros are stripped from product and customer codes, so "0123"
						// becomes "123".
						parsed.ProductCode = ((string)val).TrimStart('0');
						break;
					case "Název přípravku" or "NAZEV":
						parsed.ProductName = (string)val;
						break;
					case "Kód zákazníka" or "KOD_ODB":
						parsed.Pharmacy.PlaceCode = val.ToString().TrimStart('0');
						break;
					case "NAZ_ODB" or "Odběratel":
						parsed.Pharmacy.PlaceName = (string)val;
						break;
					case "Ulice" or "ULICE":
						parsed.Pharmacy.PlaceAddress = (string)val;
						break;
					case "MESTO" or "Obec":
						parsed.Pharmacy.PlaceCity = (string)val;
						break;
					case "PSČ":
						parsed.Pharmacy.PlacePostalCode = (string)val;
						break;
					case "IČ":
						parsed.Pharmacy.PlaceIco = (string)val;
						break;
					case "POHYB" or "Množství":
						parsed.Quantity = ConvertToInt(val);
						break;
					case "Datum" or "DATUM":
						parsed.Date = ConvertCzechDate(val);
						break;
				}
			}

			return parsed;
		}
	}
}
