/*
 * Reads a Slovak distributor's Excel sheet into SalesInputRow records after checking that every
 * required Slovak header is present. Cells are matched by header name, customer and recipient
 * names are merged by SetPharmacyName, and a place code is generated once the whole row has been
 * read.
 */
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using System.Collections.Generic;
using System.Data;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.SK;

public class ProPharma : InputFileConverterProvider
{
	public ProPharma()
	{
		ProcessAsReader = false;
	}

	public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
	{
		IsDateValid(fileInfo.ReportFile, row.Date);
		base.CheckLine(fileInfo, row);
	}

	public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
	{
		var dt = ExcelUtil.Read(fileInfo.DownloadPath, null);

		CheckRequiredColumns(dt, null, "IČO odberateľa", "Názov odberateľa", "Názov príjemcu", "Adresa príjemcu",
			"PSČ", "Mesto", "Dátum predaja", "Číslo tovaru", "Názov tovaru", "Počet");

		foreach (DataRow line in dt.Rows)
		{
			var parsed = new SalesInputRow();
			foreach (DataColumn column in dt.Columns)
			{
				var val = line[column];
				// The check runs cell by cell in column order. A row with a blank quantity may
				// already have filled some fields before the break, and those are discarded along
				// with every later row.
				if (val is DBNull)
				{
					if (column.ColumnName == "Počet")
						 yield break; // stop reading at a line with null quantity
					continue; // other null values are not critical
				}
				switch (column.ColumnName)
				{
					case "IČO odberateľa":
						// ToString is used instead of a cast so the sheet may hold these codes as
						// numbers; PSČ is handled the same way.
						parsed.Pharmacy.PlaceIco = val.ToString();
						break;
					case "Názov odberateľa":
						SetPharmacyName(parsed.Pharmacy, val, true);
						break;
					case "Názov príjemcu":
						SetPharmacyName(parsed.Pharmacy, val, false);
						break;
					case "Adresa príjemcu":
						parsed.Pharmacy.PlaceAddress = (string)val;
						break;
					case "PSČ":
						parsed.Pharmacy.PlacePostalCode = val.ToString();
						break;
					case "Mesto":
						parsed.Pharmacy.PlaceCity = (string)val;
						break;
					case "Dátum predaja":
						parsed.Date = ConvertCzechDate(val);
						break;
					case "Číslo tovaru":
						parsed.ProductCode = (string)val;
						break;
					case "Názov tovaru":
						parsed.ProductName = (string)val;
						break;
					case "Počet":
						parsed.Quantity = ConvertToInt(val);
						break;
				}
			}

			// Set after the column loop, so the generator sees every pharmacy field filled from
			// this row.
			parsed.Pharmacy.PlaceCode = parsed.Pharmacy.GenerateUniquePlaceCode();
			yield return parsed;
		}
	}

	/// <summary>
	/// Joins both names with a comma whatever the column order: the customer name (prepend true)
	/// goes first and the recipient name last. For example, recipient "A" read before customer "B"
	/// gives "B, A". Blank names are skipped.
	/// </summary>
	private void SetPharmacyName(Domain.PharmacyConversion pharmacy, object val, bool prepend)
	{
		var name = (string)val;
		if (string.IsNullOrWhiteSpace(name))
			return;
		if (string.IsNullOrWhiteSpace(pharmacy.PlaceName))
			pharmacy.PlaceName = name;
		else
			pharmacy.PlaceName = prepend ? name + ", " + pharmacy.PlaceName : pharmacy.PlaceName + ", " + name;
	}
}
