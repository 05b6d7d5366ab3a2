/*
 * Imports sales rows from a Helios result set into the sales data store for one fixed distributor.
 * ProcessResult loads lookups (the distributor's institution codes, products keyed by Idno2,
 * active users with a personal number, and prices for PriceListId) and turns each returned row
 * into a SalesData through HeliosSalesConvert. It then compares per-day volume totals with the
 * stored daily sales read from 92 days back to find the earliest differing day. From that day on,
 * stored rows are deleted and replaced with the incoming ones, and a client sync is forced for
 * that range. Rows that fail a lookup or parse are logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Dto.Helper;
using Newtonsoft.Json.Linq;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Middleware.Helios;

public class HeliosSalesDataImporter : HeliosBaseImporter
{
    private static readonly ILogger Log = Serilog.Log.ForContext<HeliosSalesDataImporter>();
    private readonly IHibernateDaoSupportImpl _dao;
    private readonly ISalesDataDao _salesDataDao;
    private readonly IInstitutionDao _institutionDao;
    private readonly int _distributorId;
    private readonly IInstitutionSearchService _institutionSearchService;
    private readonly IDistributorInstitutionCodeDao _distributorInstitutionCodeDao;
    protected Guid PriceListId { get; set; }

    /// <summary>
    /// The distributor's SalesDataId is resolved once from the distributors enumeration table,
    /// using the same Guid that ProcessResult uses to load institution codes.
    /// </summary>
    public HeliosSalesDataImporter(EServer.Utils.EServerUtils eSu, ISalesDataDao salesDataDao, IInstitutionDao institutionDao, IHibernateDaoSupportImpl dao, IInstitutionSearchService institutionSearchService, IDistributorInstitutionCodeDao distributorInstitutionCodeDao) : base(eSu, 1440, "hvw_BI_BIO_CRM_SALES_DATA")
    {
        _salesDataDao = salesDataDao;
        _institutionDao = institutionDao;
        _distributorId = AbstractEnumerationTable<Distributors, DistributorDto>.ET[new Guid("191781E6-9B6C-46B3-AB7D-2032FB959824")].SalesDataId;
        _dao = dao;
        _institutionSearchService = institutionSearchService;
        _distributorInstitutionCodeDao = distributorInstitutionCodeDao;
    }

    protected override void ProcessResult(JObject hResult)
    {
        var from = DateTime.Today.AddDays(-92.0).ToUtcDate();
        var institutions = _distributorInstitutionCodeDao.FindDistribInstitution(new Guid("191781E6-9B6C-46B3-AB7D-2032FB959824"), null, DateTime.Today, null, null, null, false).Select(DistributorExt.CreateInstDto).ToList();
        // Null Idno2 keys are dropped, and when several products share an Idno2 only the first one
        // is kept in the map.
        var products = AbstractEnumerationTable<Products, ProductDto>.ET.GroupBy(p => p.Idno2).Where(g => g.Key != null).ToDictionary(g => g.Key, g => g.First());

        var historicalSales = _salesDataDao.FindDailySales(_distributorId, from);
        // Users without a personal number are left out, so a row's O value can only match a user
        // that has one.
        var users = _dao.GetActive<User>().AddValidityFilter(DateTime.Today)
            .Select(u => new UserDto
            {
                Id = u.Id,
                Name = u.Name,
                PersonalNo = u.Details.Select(d => d.PersonalNo).FirstOrDefault()
            })
            .Where(d => d.PersonalNo != null && d.PersonalNo != string.Empty).ToList();
        
        var prices = ProductPrices.ET[new ProductPricesKey(PriceListId, true)].ToList();
        var eOrders = new List<SalesData>();
        foreach (dynamic item in EServer.Utils.EServerUtils.HReturnList(hResult)) {
            var order = HeliosSalesConvert(item, institutions, products, users, prices);
            if (order != null)
                eOrders.Add(order);
        }

        Log.Information("Nacteno {Count} radek prodejnich dat", eOrders.Count);

        var firstDiscrepancy = DateTime.MinValue;
        if (historicalSales.Any())
        {
            var newLData = eOrders.GroupBy(r => r.Date).ToDictionary(g => g.Key, g => g.Sum(x => x.Volume));
            // Only days present on both sides are compared, after rounding to whole units.
            // Example: stored {1st: 100.4, 2nd: 200} and incoming {1st: 100.2, 2nd: 205} round to
            // 100 = 100 and 200 ≠ 205, giving the 2nd. If no shared day differs, the result is the
            // day after the latest stored day, so only newer incoming days are written.
            firstDiscrepancy = historicalSales.Join(newLData, sd => sd.Key, hsd => hsd.Key, (sd, hsd) => new { sd, hsd })
                .Where(a => Math.Round(a.sd.Value, 0, MidpointRounding.AwayFromZero) != Math.Round(a.hsd.Value, 0, MidpointRounding.AwayFromZero))
                .Select(a => (DateTime?)a.sd.Key).Min() ?? historicalSales.Keys.Select(x => x).Max().AddDays(1);
        }
        else if (eOrders.Any())
        {
            // With no stored history, every incoming row counts as new, starting from its earliest
            // date.
            firstDiscrepancy = eOrders.Min(x => x.Date);
            Log.Information("Nemam prodeje, beru nejnizsi datum z prichozich {Discrepancy}.", firstDiscrepancy);
        }
        
        Log.Information("Prvni diskrepance je {Discrepancy}.", firstDiscrepancy);
        var maxDate = eOrders.Any() ? eOrders.Max(x => x.Date) : DateTime.Today;
        // MinValue means there was neither history nor incoming data. Replacement runs only when
        // the first differing day is strictly before the latest incoming day.
        if (firstDiscrepancy != DateTime.MinValue && firstDiscrepancy < maxDate)
        {
            _salesDataDao.Delete(firstDiscrepancy, _distributorId);
            // Only incoming rows on or after the discrepancy are saved, which matches the range
            // passed to Delete.
            var hDataToSave = eOrders.Where(x => x.Date >= firstDiscrepancy).ToList();
            _salesDataDao.Save(hDataToSave);
            _salesDataDao.ForceWinClientSync(firstDiscrepancy, maxDate);
            Log.Information("Ulozeno {Count} radek prodejnich dat", hDataToSave.Count);
        }
        else
            Log.Information("Neprisla zadna zmena v prodejnich datech");

        Log.Information("Import prodejnich dat z Heliosu se zdaril");
    }

    /// <summary>
    /// Returns null and logs an error when the product (P) or institution code (I) is unknown, when
    /// the quantity (M) does not parse, or when no price is valid on the row's date (D).
    /// </summary>
    private SalesData? HeliosSalesConvert(dynamic item, List<DistribInstCodeDto> institutions, Dictionary<string, ProductDto> products, List<UserDto> users, List<ProductPriceDto> prices)
    {
        SalesData hSalesData = new SalesData();
        if (!products.ContainsKey(item.P.Value))
        {
            Log.Error("Prisel prodej pro neznamy produkt {IdKmenZbozi}", item.P.Value);
            return null;
        }
        ProductDto p2 = products[item.P.Value];
        DistribInstCodeDto distribInstCodeDto = institutions.FirstOrDefault(x => x.Code == item.I.Value);
        if (distribInstCodeDto == null)
        {
            Log.Error("Prisla neznama instituce {RegCisOrg}", item.I.Value);
            return null;
        }
        // The date is parsed with Czech culture rules and then reduced to a UTC date, so it
        // matches the price validity checks and the grouping by day.
        DateTime datum = DateTime.Parse(item.D.Value, new System.Globalization.CultureInfo("cs-CZ"));
        datum = datum.ToUtcDate();
        decimal pocet;
        // The comma is replaced so a value such as "2,5" parses as 2.5 under the invariant
        // culture.
        if (!decimal.TryParse(item.M.Value.ToString().Replace(",", "."), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out pocet))
        {
            Log.Error("Prisle kusy nesly naparsovat {IdKmenZbozi}, {Cena}", item.P.Value, item.M.Value);
            return null;
        }
        ProductPriceDto price = prices.FirstOrDefault(x => x.ProductId == p2!.Id && x.ValidFrom <= datum && x.ValidTo >= datum);
        if (price == null)
        {
            Log.Error("Nemam cenu pro {ProductId} a {Date}", p2!.Id, datum);
            return null;
        }
        // Example: a quantity of 3 at a price of 120.50 gives a volume of 361.50.
        decimal objem = pocet * price.Price;
        // The missing Vdl is written onto the shared institution DTO, so later rows for the same
        // institution reuse it.
        if (!distribInstCodeDto.Institution.Vdl.HasValue)
            distribInstCodeDto.Institution.Vdl = _institutionSearchService.AssignVdl(distribInstCodeDto.Institution.Id);
        var user = users.FirstOrDefault(x => x.PersonalNo == item.O.Value.ToString().Trim());
        hSalesData.Date = datum;
        // The cast truncates, so 2.5 becomes 2 here, while Volume still uses the full quantity.
        hSalesData.Count = (int)pocet;
        hSalesData.Volume = objem;
        hSalesData.Distrib = _distributorId;
        hSalesData.Sukl = p2.SalesId;
        hSalesData.Vdl = distribInstCodeDto.Institution.Vdl.Value;
        // int.Parse throws when the geo unit's Idno2 is not an integer, and that stops the whole
        // import.
        hSalesData.Lok = int.Parse(distribInstCodeDto.Institution.Address.GeoUnit.Idno2!);
        // When no user matches, the raw trimmed O value is stored instead of a name.
        hSalesData.Info2 = user != null ? user.Name : item.O.Value.ToString().Trim();
        hSalesData.Info3 = item.T.Value;
        return hSalesData;
    }
}
