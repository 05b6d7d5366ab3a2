/*
 * Converts a zipped IMS weekly export into sales rows joined with three lookup files: outlets
 * become PharmacyConversion records keyed by outlet code, supplier depots are matched to CRM
 * distributor branches, and products supply their names. Each row is dated to the Monday of its
 * week. Unknown or unmapped depots stop the read with an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core;
using Serilog;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.UK;

public class ImsScm : ImsBase
{
	private const string DistributorFile = "supplier";
	private const string DistributorBranchId = "depot_id";
	private const string DistributorBranchName = "supplierdepotnm";
	private const string DistributorBranchCode = "supplierdepotcd";
	private const string DistributorName = "suppliergroupnm";
	private const string DistributorCode = "suppliergroupcd";

	private const string ProductCode = "fcc_id";
	private const string ProductFile = "pack";
	private const string InstitutionFile = "clientOutlet";
	private const string ProductName = "pcmdty_nm";
	private const string Week = "cal_wk";
	private const string Units = "units";
	private const string Values = "values";

	private const string PharmacyCode = "geo_cd";
	private const string PostalCode = "postalcode";
	private const string BinleysCode = "externalid";
	private const string ChainDesc = "outletchaindesc";
	private const string OutletType = "outlettype";
	private const string OutletSubType = "outletsubtype";
	private const string BrickDesc = "brk_desc";
	private const string OutletName = "outletnm";

	private IInstitutionSearchService InstitutionService => _institutionService.Value;
	private readonly Lazy<IInstitutionSearchService> _institutionService = new(() =>
		ServiceLocator.Locator.Get<IInstitutionSearchService>("InstitutionSearchService"));

	private static readonly ILogger Log = Serilog.Log.ForContext<ImsScm>();

	/// <summary>
	/// The base receives the zip pattern, the sales column order, and each lookup file's columns
	/// keyed by the name that ReadSales later uses to index measures.
	/// </summary>
	public ImsScm() : base("FF_SCMW_GMARK*.zip", [ProductCode, Week, PharmacyCode, DistributorBranchId, Units, Values], new Dictionary<string, string[]>
	{
		{ InstitutionFile, [PharmacyCode, "ddmsid", BinleysCode, OutletName, null, null, "brk_cd", BrickDesc,"areacd","areadesc","terrcd","terrdesc","subterrcd","subterrdesc",PostalCode,"outletchaincode",ChainDesc,OutletType,OutletSubType, "outletgroup"] },
		{ ProductFile, [ProductCode, "atc1_cd", "atc1_cd_shrt_nm_txt", "atc2_cd", "atc2_cd_shrt_nm_txt", "atc3_cd", "atc3_cd_shrt_nm_txt", "atc4_cd", "atc4_cd_shrt_nm_txt", "ctrysp_prod_nm_typ_nm", "cmbn_mlcl", "pri_org_cd", "pri_org_short_nm", "nfc123_cd_and_short_desc_txt", ProductName, "pcmdty_lnch_dt", "prin_ingrd_abs_strnt_val_nbr", "ctrysp_rx_stat_desc", "prod_abrv_txt", "prod_lnch_dt", "pi_prod_ind_txt", "chc1_cd_shrt_nm_txt", "chc2_cd_shrt_nm_txt", "chc3_cd_shrt_nm_txt", "chc4_cd_shrt_nm_txt"] },
		{DistributorFile, [null, null, DistributorCode, DistributorName, DistributorBranchCode, DistributorBranchName, DistributorBranchId]}
	})
	{
	}

	/// <summary>
	/// The period name is yyyyWW, so "202405" is week 5 of 2024; GetWeekDay picks that week's
	/// Monday for the start and its Sunday for the end.
	/// </summary>
	protected override DateTime GetPeriodDate(string name, bool start)
	{
		var year = int.Parse(name[..4]);
		var week = int.Parse(name[4..]);
		return GetWeekDay(year, week, start ? DayOfWeek.Monday : DayOfWeek.Sunday);
	}

	protected override IEnumerable<SalesInputRow> ReadSales(IEnumerable<Dictionary<string, string>> data, Dictionary<string, List<Dictionary<string, string>>> measures)
	{
		// Both lookups are built once, before the loop. ToDictionary throws if two outlets share a
		// code, and the indexing below throws KeyNotFoundException when a sales line names an
		// outlet that isn't in the outlet file.
		var branches = GetBranches(measures[DistributorFile]);
		var pharmacies = GetPharmacies(measures[InstitutionFile])
			.ToDictionary(p => p.PlaceIdno2);

		foreach (var line in data)
		{
			var parsed = new SalesInputRow { ProductCode = line[ProductCode] };
			parsed.Pharmacy = pharmacies[line[PharmacyCode]];
			parsed.ProductName = measures[ProductFile].Single(p => p[ProductCode] == line[ProductCode])[ProductName];
			parsed.Date = GetPeriodDate(line[Week], true);
			// Units are stored in Discount and monetary values in Price.
			parsed.Discount = decimal.Parse(line[Units], Culture);
			parsed.Price = decimal.Parse(line[Values], Culture);
			// A depot missing from the supplier file and a depot present there but unmatched in
			// CRM raise different messages, so the two failures can be told apart.
			if (!branches.ContainsKey(line[DistributorBranchId]))
				throw new ArgumentOutOfRangeException(DistributorBranchId, line[DistributorBranchId], "Supplier not found");
			if (branches[line[DistributorBranchId]] == null)
				throw new ArgumentOutOfRangeException(DistributorBranchId, line[DistributorBranchId], "Branch doesn't exist in CRM");
			parsed.DistributorBranch = branches[line[DistributorBranchId]];
			yield return parsed;
		}
	}

	private IEnumerable<PharmacyConversion> GetPharmacies(List<Dictionary<string, string>> pharmacyFile)
	{
		foreach (var line in pharmacyFile)
		{
			var parsed = new PharmacyConversion
			{
				PlaceCode = line[BinleysCode],
				PlacePostalCode = line[PostalCode],
				PlaceIdno2 = line[PharmacyCode],
				PlaceTypeCode = line[OutletType],
				PlaceTypeName = line[OutletSubType],
				PlaceIco = line[ChainDesc],
				PlaceCity = line[BrickDesc]
			};
			// An empty or "UnSpecified" external id falls back to the outlet code.
			// GetMappedInstitutionId later reads that equality as having nothing to search for.
			if (string.IsNullOrEmpty(parsed.PlaceCode) || parsed.PlaceCode == "UnSpecified")
				parsed.PlaceCode = parsed.PlaceIdno2;

			// The text before the first comma becomes the name and the second part becomes the
			// address, with any leading space kept. Any further parts are dropped.
			var parts = line[OutletName].Split(',');
			parsed.PlaceName = parts[0];
			if(parts.Length > 1)
				parsed.PlaceAddress = parts[1];

			yield return parsed;
		}
	}

	private Dictionary<string, DistributorBranch> GetBranches(List<Dictionary<string, string>> suppliers)
	{
		var crmList = CommonDao.ListBranches().ToList();
		var result = new Dictionary<string, DistributorBranch>();
		foreach (var line in suppliers)
		{
			// Unspecified depots are looked up in CRM under the literal key "UnSpecified" rather
			// than their own id. The result is still keyed by depot id, so sales lines still find
			// them.
			var id = line[DistributorBranchCode] == "UnSpecified" ? "UnSpecified" : line[DistributorBranchId];
			var branch = crmList.FirstOrDefault(b => b.Key == id);
			// A missing branch is only logged and stored as null, so ReadSales fails only if a
			// sales line refers to that depot. Add throws on a repeated depot id.
			if (branch == null)
				Log.Warning($"Branch {id}: {line[DistributorBranchName]} doesn't exist");
			result.Add(line[DistributorBranchId], branch);
		}
		return result;
	}

	protected override Guid? GetMappedInstitutionId(TypeOfFile fileType, PharmacyConversion pharmacy,
		DateTime date)
	{
		if (pharmacy.PlaceCode == pharmacy.PlaceIdno2)
			return null;

		var ids = InstitutionService.FindByIdno(pharmacy.PlaceCode);
		if(ids != default)
			return ids;

		return null;
	}
}
