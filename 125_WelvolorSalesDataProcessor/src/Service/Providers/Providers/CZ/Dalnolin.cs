/*
 * Turns each report record into a sales row through PopulateSalesRow, which the base ReadSales
 * calls for every field. The pharmacy's regular name, street, city and postal code are gathered as
 * JSON pairs in PlaceIdno2. ReadSales then parses them back and appends the name, address and city
 * to the IČO value. CheckLine adds a report-date check to the base validation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Welvolor.Notification;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using dBASE.NET;
using MimeKit;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.CZ
{
	/// <summary>
	/// Converts the other supplier's report; pharmacies get generated codes, and the customer's
	/// regular name and address are folded into the IČO field.
	/// </summary>
	public class Dalnolin : InputFileConverterProvider
	{
		public Dalnolin()
		{
			ProcessAsReader = false;
		}
		public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
		{
			// Each row yielded by the base reader already has all its fields set, so the assembled
			// JSON fragment in PlaceIdno2 is complete by the time it is handled here.
			foreach (var parsed in ReadSales(fileInfo.DownloadPath, PopulateSalesRow))
			{
				// vytvor pro lekarnu unikatni kod (pokud se nam nepodari nalezt jeji komercni kod)

				parsed.Pharmacy.PlaceCode = parsed.Pharmacy.GenerateUniquePlaceCode();
				if (!string.IsNullOrEmpty(parsed.Pharmacy.PlaceIdno2))
				{
					// Trimming commas and adding braces turns the fragment into an object, e.g.
					// "PlaceName":"A","PlaceCity":"B", becomes {"PlaceName":"A","PlaceCity":"B"}.
					// Rows with no regular fields skip this block entirely.
					var customData = JsonSerializer.Deserialize<PharmacyConversion>("{" + parsed.Pharmacy.PlaceIdno2.Trim(',') + "}");
					// Only name, address and city are appended; the postal code is parsed but not
					// used. For example, IČO 12345678 with name A, address S and city B becomes
					// "12345678,A,S,B".
					parsed.Pharmacy.PlaceIco += $",{customData.PlaceName},{customData.PlaceAddress},{customData.PlaceCity}";
					// Caps the combined value at 50 characters: a 62-character result keeps its
					// first 50, while shorter values are unchanged.
					parsed.Pharmacy.PlaceIco = parsed.Pharmacy.PlaceIco.Substring(0, Math.Min(parsed.Pharmacy.PlaceIco.Length, 50));
				}

				yield return parsed;
			}
		}

		private static void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
		{
			switch (fieldName)
			{
				case "CDATUM":
					parsed.Date = ConvertCzechDate(val);
					break;

				case "KOD_ZBO":
					parsed.ProductCode = val.ToString();
					break;

				case "NAZEV":
					parsed.ProductName = (string) val;
					break;

				case "SARZE":
					parsed.Batch = val.ToString();
					break;

				case "POCET":
					parsed.Quantity = ConvertToInt(val);
					break;

				case "JMENO":
					// Each regular field adds one JSON pair; the trailing comma is removed in
					// ReadSales.
					parsed.Pharmacy.PlaceIdno2 += $"\"{nameof(PharmacyConversion.PlaceName)}\":\"{JsonEscape(val)}\",";
					break;

				case "ULICE":
					parsed.Pharmacy.PlaceIdno2 += $"\"{nameof(PharmacyConversion.PlaceAddress)}\":\"{JsonEscape(val)}\",";
					break;

				case "MESTO":
					parsed.Pharmacy.PlaceIdno2 += $"\"{nameof(PharmacyConversion.PlaceCity)}\":\"{JsonEscape(val)}\",";
					break;

				case "PSC":
					parsed.Pharmacy.PlaceIdno2 += $"\"{nameof(PharmacyConversion.PlacePostalCode)}\":\"{JsonEscape(val)}\",";
					break;

				case "ICO":
					parsed.Pharmacy.PlaceIco = val.ToString();
					break;

				case "JMENO_D":
					parsed.Pharmacy.PlaceName = (string) val;
					break;

				case "ULICE_D":
					parsed.Pharmacy.PlaceAddress = (string) val;
					break;

				case "MESTO_D":
					parsed.Pharmacy.PlaceCity = (string) val;
					break;

				case "PSC_D":
					parsed.Pharmacy.PlacePostalCode = val.ToString();
					break;
			}
		}

		private static string JsonEscape(object val)
		{
			// Only double quotes are escaped, so a value like Lékárna "U lva" stays inside its
			// JSON string.
			return val.ToString().Replace("\"", "\\\"");
		}

		public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
		{
			base.CheckLine(fileInfo, row);
			// The base checks run first, then the row date is checked against the report file.
			IsDateValid(fileInfo.ReportFile, row.Date);
		}
	}
}
