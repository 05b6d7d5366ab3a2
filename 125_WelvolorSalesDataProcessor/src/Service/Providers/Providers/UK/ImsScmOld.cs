/*
 * Reads an older wide-format IMS export where each line is either a units row or a values row,
 * with one column per week. Every non-zero week cell becomes a weekly SalesInputRow. Cells sharing
 * place code, branch, Monday date and product name are summed into one record, so units and values
 * for the same key end up together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Values;
using Serilog;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.UK;

public class ImsScmOld : InputFileConverterProvider
{
	/// <summary>
	/// A map from FileBranchKey to branch, built on the first GetBaseRecord call; ToDictionary
	/// throws if two branches share a key.
	/// </summary>
	private readonly Lazy<Dictionary<string, DistributorBranch>> _branches;

	public ImsScmOld()
	{
		_branches = new Lazy<Dictionary<string, DistributorBranch>>(() => CommonDao.ListBranches().Where(b => b.FileBranchKey != null).ToDictionary(b => b.FileBranchKey!));
		ProcessAsReader = false;
	}

	public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
	{
		var input = StringHelper.ParseFile(fileInfo.DownloadPath, '"');
		var parsed = new List<SalesInputRow>();
		foreach (var line in input)
		{
			// Any Fact value other than the two known ones stops the whole read.
			bool isUnitsRow = line["Fact"] switch
			{
				"UNITS" => true,
				"VALUES STG" => false,
				_ => throw new ArgumentOutOfRangeException("Fact", line["Fact"], "Unknown row type")
			};
			foreach (var weekDay in line.Keys.Where(k => k.StartsWith("WK")))
			{
				if (line[weekDay] == "0")
					continue;

				var row = GetBaseRecord(line);
				// Week columns are read as "WK", two week digits and two year digits, so "WK0523"
				// gives week 5 of 2023.
				int week = int.Parse(weekDay.Substring(2, 2));
				var year = 2000 + int.Parse(weekDay.Substring(4, 2));
				row.Date = GetMonday(year, week);
				// The search covers every row collected so far, across lines, so a units line and
				// a values line with the same key fill one record.
				var current = parsed.FirstOrDefault(r => r.Pharmacy.PlaceCode == row.Pharmacy.PlaceCode
				                                            && r.DistributorBranch.Id == row.DistributorBranch.Id 
				                                            && row.Date == r.Date
				                                            && r.ProductName == row.ProductName); // HACK, the file has no product id, same product with different code needs to be taken in order to total up properly
				// A new row is added before its value is summed; its Price starts null and the sum
				// below treats that as zero.
				if (current is null)
				{
					parsed.Add(row);
					current = row;
				}

				// A later row for the same key adds to the value.
				if (isUnitsRow)
					current.Quantity += int.Parse(line[weekDay]);
				else
					current.Price = (current.Price ?? 0) + decimal.Parse(line[weekDay]);
			}
		}

		return parsed;
	}

	private SalesInputRow GetBaseRecord(Dictionary<string, string> line)
	{
		var record = new SalesInputRow
		{
			ProductName = line["PRD~PCK"]
		};
		record.Pharmacy.PlaceName = line["OUTLET"];
		record.Pharmacy.PlaceAddress = line["TERR~ITORY"];
		record.Pharmacy.PlaceCity = line["AREA"];
		record.Pharmacy.PlacePostalCode = line["RSA~BRICK"];
		record.Pharmacy.PlaceCode = record.Pharmacy.GenerateUniquePlaceCode();
		// An unknown depot stops the whole read.
		if (!_branches.Value.ContainsKey(line["SUPPLIER~DEPOT"]))
			throw new ArgumentOutOfRangeException("SUPPLIER~DEPOT", line["SUPPLIER~DEPOT"], "Unknown distributor branch");
		record.DistributorBranch = _branches.Value[line["SUPPLIER~DEPOT"]];
		return record;
	}

	private int GetWeekNumber(byte[] content)
	{
		var text = Encoding.ASCII.GetString(content);
		var rows = text.Split('\n');
		var columns = rows.First().Split(',');
		var lastColumnName = columns.Last();
		if (int.TryParse(lastColumnName.Substring(3, 2), out int number))
			return number;
		throw new ArgumentOutOfRangeException("lastColumnName", lastColumnName, "Can't parse week number");
	}

	/// <summary>
	/// Starts from 1 January plus week×7 days, moves back to that date's Monday, then shifts one
	/// week toward the target if that Monday's ISO week differs. For 2021, week 1: 8 January is a
	/// Friday, its Monday is 4 January, which is ISO week 1, so 4 January is returned.
	/// </summary>
	internal static DateTime GetMonday(int year, int week)
	{
		DateTime firstDate = new DateTime(year, 1, 1).AddDays(7 * week);
		var date = firstDate.DayOfWeek == 0 ? firstDate.AddDays(-6) : firstDate.AddDays(1 - (int)firstDate.DayOfWeek);
		int currentWeek = System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, System.Globalization.CalendarWeekRule.FirstFourDayWeek, System.DayOfWeek.Monday);
		return date.AddDays(7 * week.CompareTo(currentWeek));
	}
}
