/*
 * Converts a zipped IMS regional prescription export into monthly sales rows. The base class gets
 * the zip name pattern, the sales column order and the lookup files with their columns, and
 * ReadSales joins each sales line to its product name and territory.
 */
using System;
using System.Collections.Generic;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using System.Linq;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.UK;

public class ImsRx : ImsBase
{
	private const string DistrictFile = "Standard_Geography";
	private const string ProductFile = "ClientLine";
	private const string DistrictCode = "IMS_TERR_STRC_LVL_5_CD";
	private const string CcgCode = "IMS_TERR_STRC_LVL_4_CD";
	private const string CcgName = "IMS_TERR_STRC_LVL_4_DESC";
	private const string ProductCode = "CLIENT_LINE_MKT_ID";
	private const string ProductName = "CLIENT_LINE_MKT_DESC";
	private const string Volume = "PACK_PRC_AMT";
	private const string Units = "DSPNSD_UNITS";
	private const string Month = "PD_CD";

	public ImsRx() : base("Regional_Prescription_Analysis_UK_*.zip", [Month, DistrictCode, ProductCode, null, null, Volume, Units], new Dictionary<string, string[]>
	{
		{ DistrictFile, [DistrictCode, "IMS_TERR_STRC_LVL_5_DESC", "IMS_TERR_STRC_LVL_1_CD", "IMS_TERR_STRC_LVL_1_DESC", "IMS_TERR_STRC_LVL_2_CD", "IMS_TERR_STRC_LVL_2_DESC", "IMS_TERR_STRC_LVL_3_CD", "IMS_TERR_STRC_LVL_3_DESC", CcgCode, CcgName] },
		{ProductFile, [ProductCode, ProductName]}
	})
	{
	}

	/// <summary>
	/// A name such as "202403" gives 1 March 2024 for the start and 31 March 2024 for the end, that
	/// is, the first of the next month minus one day.
	/// </summary>
	protected override DateTime GetPeriodDate(string name, bool start)
	{
		var dt = new DateTime(int.Parse(name[..4]), int.Parse(name[4..]), 1);
		return start ? dt : dt.AddMonths(1).AddDays(-1);
	}

	protected override IEnumerable<SalesInputRow> ReadSales(IEnumerable<Dictionary<string, string>> data, Dictionary<string, List<Dictionary<string, string>>> measures)
	{
		foreach (var line in data)
		{
			var parsed = new SalesInputRow { ProductCode = line[ProductCode] };
			parsed.Discount = decimal.Parse(line[Units], Culture);
			parsed.Price = decimal.Parse(line[Volume], Culture);
			// Dispensed units go to Discount and the amount to Price; a line where both are zero
			// is not emitted.
			if (parsed.Discount == 0m && parsed.Price == 0m)
				continue; // skipping empty lines
			// Single throws when a product or district code is missing from its lookup file or
			// appears in it more than once.
			parsed.ProductName = measures[ProductFile].Single(p => p[ProductCode] == line[ProductCode])[ProductName];
			var place = measures[DistrictFile].Single(d => d[DistrictCode] == line[DistrictCode]);
			// The pharmacy receives the level-4 territory code and description.
			parsed.Pharmacy.PlaceCode = place[CcgCode];
			parsed.Pharmacy.PlaceName = place[CcgName];
			var date = int.Parse(line[Month]);
			// For example, 202403 splits into year 202403/100 = 2024 and month 202403%100 = 3.
			parsed.Date = new DateTime(date / 100, date % 100, 1);
			yield return parsed;
		}
	}
}
