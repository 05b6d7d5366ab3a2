/*
 * Reads sales rows from the "Data" sheet of an Excel workbook after checking that every required
 * column is present. ReadSales is a lazy iterator: it loads the sheet into a table, builds a
 * name-to-branch lookup, and yields only rows whose product description contains "Dexamethasone"
 * and whose date lies inside the report file's sale period. CheckLine then runs on each yielded
 * row, validating its date and copying the branch's distributor onto the pharmacy. FileSharePath
 * is also the folder that ImsBase scans for archives.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Serilog;
using Syncfusion.XlsIO;
using System.Globalization;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.UK
{
	public class Fentafen : InputFileConverterProvider
	{
		private static readonly ILogger Log = Serilog.Log.ForContext<Fentafen>();

		public Fentafen()
		{
			ProcessAsReader = false;
		}

		public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
		{
			IsDateValid(fileInfo.ReportFile, row.Date);
			row.Pharmacy.Distributor = row.DistributorBranch.Distributor;
		}

		public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
		{
			var sheet = ExcelUtil.OpenSheet(fileInfo.DownloadPath, "Data", "glenpos");
			CheckRequiredColumns(sheet, null, "Wholesaler", "Date", "Postcode", "Customer Number", "Customer", "Postcode Area", "Partcode", "Product Description", "Volume", "Contract price");
			var dt = ExcelUtil.Read(sheet);
			// Keyed by branch name so the Wholesaler text can be matched exactly; duplicate branch
			// names make ToDictionary throw before any row is read.
			var branches = CommonDao.ListBranches(null).ToDictionary(b => b.Name, b => b);
			foreach (DataRow row in dt.Rows)
			{
				var parsed = new SalesInputRow();
				parsed.ProductName = row["Product Description"].ToString();
				// The match is case-sensitive, and rows for any other product are dropped before
				// their date or columns are examined.
				if (parsed.ProductName.Contains("Dexamethasone"))
				{
					// The Date cell must hold text; the cast fails on any other cell type.
					var date = (string)row["Date"];
					// Removes a trailing midnight time so that, for example, "3/7/2021 12:00:00
					// AM" becomes "3/7/2021" and fits the exact month/day/year pattern.
					date = date.Replace(" 12:00:00 AM", string.Empty);
					try
					{
						parsed.Date = DateTime.ParseExact(date, "M/d/yyyy", CultureInfo.InvariantCulture);
					}
					catch
					{
						Log.Information("Can't parse " + date + " as DateTime, trying default");
						// The fallback parses with the current culture; if it also fails, the
						// exception is not caught and enumeration stops.
						parsed.Date = DateTime.Parse(date);
					}
					// Both bounds are inclusive: a row is kept when DateOfSale <= date <=
					// LastDateOfSale.
					if (!(parsed.Date < fileInfo.ReportFile.DateOfSale) && !(parsed.Date > fileInfo.ReportFile.LastDateOfSale))
					{
						foreach (DataColumn col in dt.Columns)
						{
							// Empty cells are skipped, so the matching fields keep their default
							// values.
							if (!(row[col] is DBNull))
							{
								switch (col.ColumnName)
								{
									case "Wholesaler":
										{
											var val = (string)row[col];
											// An unknown wholesaler name throws, which ends the
											// whole enumeration rather than skipping the row.
											if (branches.ContainsKey(val))
												parsed.DistributorBranch = branches[val];
											else
												throw new ArgumentOutOfRangeException("Wholesaler", val, "Unknown branch");
											break;
										}
									case "Postcode":
										parsed.Pharmacy.PlacePostalCode = (string)row[col];
										break;
									case "Customer Number":
										parsed.Info3 = (string)row[col];
										break;
									case "Customer":
										parsed.Pharmacy.PlaceName = (string)row[col];
										break;
									case "Postcode Area":
										parsed.Pharmacy.PlaceCity = (string)row[col];
										break;
									case "Partcode":
										parsed.ProductCode = row[col].ToString();
										break;
									case "Volume":
										parsed.Quantity = ConvertToInt(row[col]);
										break;
									case "Contract price":
										// Numeric cells are converted directly; any other cell is
										// parsed from its text using the current culture.
										parsed.Price = row[col] is double ? (decimal?)((double)row[col]) : decimal.Parse(row[col].ToString());
										break;
								}
							}
						}
						parsed.Pharmacy.PlaceCode = parsed.Pharmacy.GenerateUniquePlaceCode();
						yield return parsed;
					}
				}
			}
		}

		/// <summary>
		/// Built from the platform separator, so it starts with two separators. ImsBase scans this
		/// folder for archives and moves processed ones into its imported subfolder.
		/// </summary>
		public static readonly string FileSharePath = string.Format("{0}{0}fileserver.corp.example{0}customer_uk_ims", Path.DirectorySeparatorChar);
	}
}
