/*
 * Turns one Slovak distributor's sales file into SalesInputRow records. The base ReadSales is
 * given a per-field callback, and CheckLine validates each row's date against the report file
 * before running the base line checks.
 */
using System.Collections.Generic;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.SK;

public class Pharmacopola : InputFileConverterProvider
{
	public Pharmacopola()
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
		return ReadSales(fileInfo.DownloadPath, PopulateSalesRow);
	}

	/// <summary>
	/// Receives one field name and value at a time and fills the matching row or Pharmacy property.
	/// Any field name not listed is ignored, so extra columns in the file do no harm.
	/// </summary>
	private static void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
	{
		switch (fieldName)
		{
			case "KOD_TOV_DOD":
				parsed.ProductCode = (string)val;
				break;
			case "NAZOV_TOV":
				parsed.ProductName = (string)val;
				break;
			case "MNOZSTVO":
				parsed.Quantity = ConvertToInt(val);
				break;
			case "DATUM":
				// Only date and quantity go through the shared converters. The other fields are
				// cast straight to string, so a non-string value in them throws
				// InvalidCastException.
				parsed.Date = ConvertCzechDate(val);
				break;
			case "KOD_PRIJ":
				parsed.Pharmacy.PlaceCode = (string)val;
				break;
			case "NAZOV_PRIJ":
				parsed.Pharmacy.PlaceName = (string)val;
				break;
			case "MESTO_PRIJ":
				parsed.Pharmacy.PlaceCity = (string)val;
				break;
			case "ULICA_PRIJ":
				parsed.Pharmacy.PlaceAddress = (string)val;
				break;
			case "PSC_PRIJ":
				parsed.Pharmacy.PlacePostalCode = (string)val;
				break;
			case "ICO_ODB":
				parsed.Pharmacy.PlaceIco = (string)val;
				break;
		}
	}

}
