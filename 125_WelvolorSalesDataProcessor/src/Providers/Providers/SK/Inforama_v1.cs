/*
 * Reads sales lines from a data reader and maps columns by name. The date is built from separate
 * year, month and day columns. Before the base checks run, each row must fall in the same month
 * and year as the report's date of sale.
 */
using System.Data.Common;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
	public class Inforama_v1(): InputFileConverterProvider()
	{
		public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
		{
			// Month and year are compared separately, so the day is ignored. For example, a report
			// for month 3 accepts any day in month 3 of the same year and rejects a row in month
			// 4.
			if (row.Date.Month != fileInfo.ReportFile.DateOfSale.Month || row.Date.Year != fileInfo.ReportFile.DateOfSale.Year)
			{
				throw new ApplicationException("Date " + row.Date.ToString() + " is not within month of sale " + fileInfo.ReportFile.DateOfSale.ToShortDateString());
			}
			base.CheckLine(fileInfo, row);
		}

		public override InputRow ReadNextLine(DbDataReader reader)
		{
			// Starting from DateTime.MinValue (year 1, month 1, day 1), each column adds the
			// difference to its target. ROK y adds y−1 years, MESIAC 5 adds 4 months and DEN 17
			// adds 16 days. A missing column leaves that part at 1. If DEN comes before MESIAC,
			// AddMonths can clamp the day: day 31 followed by month 2 ends on the last day of
			// February.
			var result = new SalesInputRow { Date = DateTime.MinValue };

			for (int i = 0; i < reader.FieldCount; i++)
			{
				object val = reader.GetValue(i);
				if (val == DBNull.Value)
				{
					continue;
				}
				string name = reader.GetName(i);
				switch (name)
				{
					case "ARTIKEL":
						result.ProductCode = (string)val;
						break;
					case "NAZOV":
						result.ProductName = (string)val;
						break;
					case "CISLO":
						// ToString accepts numeric place numbers.
						result.Pharmacy.PlaceCode = val.ToString();
						break;
					case "ODBERATEL":
						result.Pharmacy.PlaceName = (string)val;
						break;
					case "ADRESA":
						result.Pharmacy.PlaceAddress = (string)val;
						break;
					case "MESTO":
						result.Pharmacy.PlaceCity = (string)val;
						break;
					case "PREDAJ":
						// Cast through double with truncation, so 4.0 becomes 4.
						result.Quantity = (int)(double)val;
						break;
					case "ROK":
						result.Date = result.Date.AddYears((int)(double)val - result.Date.Year);
						break;
					case "MESIAC":
						result.Date = result.Date.AddMonths((int)(double)val - result.Date.Month);
						break;
					case "DEN":
						result.Date = result.Date.AddDays((int)(double)val - result.Date.Day);
						break;
				}
			}
			return result;
		}
	}
}
