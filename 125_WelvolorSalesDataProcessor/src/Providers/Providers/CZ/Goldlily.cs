/*
 * Maps each data-reader record into a sales row by matching Czech column headers. Before the base
 * checks run, it rejects any row whose date falls in a different ISO week than the report's date
 * of sale.
 */
using System;
using System.Data.Common;
using System.Globalization;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{ 
	public class Goldlily : InputFileConverterProvider
	{
		public override void CheckLine(InputFileInfo fileInfo, InputFileProviders.SalesInputRow row)
		{
			// Only the ISO week numbers are compared, so a row date in week 10 of any year matches
			// a date of sale in week 10.
			int rowWeek = ISOWeek.GetWeekOfYear(row.Date);
			int dateOfSaleWeek = ISOWeek.GetWeekOfYear(fileInfo.ReportFile.DateOfSale);

			if (rowWeek != dateOfSaleWeek) throw new ApplicationException("Date " + row.Date + " is not within week " + dateOfSaleWeek);

			base.CheckLine(fileInfo, row);	
		}


		public override InputRow ReadNextLine(DbDataReader reader)
		{
			Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders.SalesInputRow row = new Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders.SalesInputRow();
			for (int index = 0; index < reader.FieldCount; index++)
			{
				object value = reader.GetValue(index);
				if (value == DBNull.Value)
				{
					// A missing quantity returns null instead of a row; other empty cells just
					// stay unset.
					if (reader.GetName(index) == "Množství") return null;
				}
				else switch (reader.GetName(index))
				{
					case "Název zboží":
						row.ProductName = (string)value;
						break;
					case "PSČ":
						row.Pharmacy.PlaceCode = (string)value;
						break;
					case "Město":
						row.Pharmacy.PlaceCity = (string)value;
						break;
					case "Množství":
						// The double is truncated, so 3.9 becomes 3.
						row.Quantity = (int)(double)value;
						break;
					case "Vznik":
						row.Date = (DateTime)value;
						break;
					case "Cena_Celkem":
						row.Price = Convert.ToDecimal(value);
						break;
					default:
						break;
				}
			}
			return row;
		}
	}
}
