/*
 * Reads a monthly sales spreadsheet into sales rows through a DataTable, matching trimmed,
 * upper-cased headers against Czech names. Required columns are checked before any row is read.
 * Reading stops at the first row with an empty product cell or no customer code. Each row's date
 * is passed with a monthly period to IsDateValid against the report's date of sale.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{
	public class PrinolioKK : InputFileConverterProvider
	{
		private static readonly CultureInfo _culture = new CultureInfo("cs-CZ");

		public PrinolioKK()
		{
			this.ProcessAsReader = false;
		}

		public override void CheckLine(InputFileInfo fileInfo, InputFileProviders.SalesInputRow row)
		{
			IsDateValid(PeriodType.Monthly, fileInfo.ReportFile.DateOfSale, row.Date);
			base.CheckLine(fileInfo, row);
		}

		public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
		{
			DataTable dt = ExcelUtil.Read(fileInfo.DownloadPath);

			// Each inner array lists interchangeable header spellings that the switch below
			// accepts, such as Datum or fakturace.
			CheckRequiredColumns(dt, new string[][]{ new string[]{ "Datum", "fakturace"}, new string[]{ "SUKL", "Súkl"} }, new string[] { "Odb.číslo", "Odběratel", "Ulice", "Obec", "Produkt", "MJ", "VyrobniCena" });

			foreach (DataRow dtRow in dt.Rows)
			{
				SalesInputRow row = new SalesInputRow();
				for (int colNo=0; colNo<dt.Columns.Count; colNo++)
				{
					string columnName = dt.Columns[colNo].ColumnName.Trim().ToUpperInvariant();
					// Empty cells leave their field at its default, but an empty product cell ends
					// the whole enumeration, ignoring any later rows.
					if(dtRow[colNo] == DBNull.Value || String.Empty.Equals(dtRow[colNo]))
					{
						if("PRODUKT".Equals(columnName))
						{
							yield break;
						}
						continue;
					}

					switch (columnName)
					{
						case "DATUM":
						case "FAKTURACE":
							// Text such as "03_2021" splits into month and year, giving 1 March
							// 2021.
							string[] date = ((string)dtRow[colNo]).Split('_');
							row.Date = new DateTime(Int32.Parse(date[1]), Int32.Parse(date[0]), 1);
							break;
						case "ODB.ČÍSLO":
							row.Pharmacy.PlaceCode = dtRow[colNo].ToString();
							break;
						case "ODBĚRATEL":
							row.Pharmacy.PlaceName = (string)dtRow[colNo];
							break;
						case "ULICE":
							row.Pharmacy.PlaceAddress = (string)dtRow[colNo];
							break;
						case "OBEC":
							row.Pharmacy.PlaceCity = (string)dtRow[colNo];
							break;
						case "SÚKL":
						case "SUKL":
							row.ProductCode = (string)dtRow[colNo];
							break;
						case "PRODUKT":
							row.ProductName = (string)dtRow[colNo];
							break;
						case "MJ":
							// A numeric cell is truncated from double, and text is parsed as an
							// integer.
							row.Quantity = dtRow[colNo] is double ? (int)(double)dtRow[colNo] : Int32.Parse(dtRow[colNo].ToString());
							break;
						case "VYROBNICENA":
							// Text is parsed with Czech culture, so "12,5" reads as 12.5.
							row.Price = (decimal)(dtRow[colNo] is double ? (double)dtRow[colNo] : Double.Parse(dtRow[colNo].ToString(), _culture));
							break;

					}
				}

				// A row without a customer code stops reading instead of being skipped.
				if (String.IsNullOrWhiteSpace(row.Pharmacy.PlaceCode)) break;

				yield return row;
			}
		}

	}
}
