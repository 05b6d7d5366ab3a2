/*
 * Turns a sales input file into SalesInputRow objects: the base reader hands each named field to
 * PopulateSalesRow, and reading stops at the first row with no product code. Institution and
 * product lookups go through static maps that every instance shares. The institution map is built
 * under a lock on its first use and maps an institution's Idno3 to its Id. The product map is
 * built lazily from the product table. A product code not in that map creates and saves a new
 * product, and its id is added to the map so later rows reuse it.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Dalnetix.Common.Domain;
using Distributor = Welvolor.SalesDataProcessor.Domain.Distributor;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.CZ;

public class PfdSales : InputFileConverterProvider
{
    #region Instance

    public PfdSales()
    {
        ProcessAsReader = false;
    }

    #endregion

    #region Data

    public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
    {
        // The date check runs before the base class's own line checks.
        IsDateValid(fileInfo.ReportFile, row.Date);
        base.CheckLine(fileInfo, row);
    }

    /// <summary>
    /// Maps each non-blank SUKL code to its sales id, built on the first access to Value.
    /// GetMappedProductId adds new entries to it while holding a lock on this Lazy object.
    /// </summary>
    private static readonly Lazy<Dictionary<string, int>> ProductMap = new(LoadProducts);

    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
    {
        // TakeWhile ends the whole sequence at the first row whose code is null or empty, so any
        // rows after that one are never returned.
        return ReadSales(fileInfo.DownloadPath, PopulateSalesRow)
            .TakeWhile(parsed => !string.IsNullOrEmpty(parsed.ProductCode));
    }

    private static void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
    {
        switch (fieldName)
        {
            case "kod_materialu":
                parsed.ProductCode = val.ToString();
                break;
            case "nazev_materialu":
                parsed.ProductName = val.ToString();
                break;
            case "prodej_pocet":
                parsed.Quantity = ConvertToInt(val);
                break;
            case "kod_obch_skup":
                var local = val.ToString();
                // The code and the name of the group can arrive in either order, and both orders
                // give the same text: code "A1" and name "G" become "(A1) G".
                parsed.Info3 = parsed.Info3 == null ? local : $"({local}) {parsed.Info3}";
                break;
            case "nazev_obch_skup":
                var name = val.ToString();
                parsed.Info3 = parsed.Info3 == null ? name : $"({parsed.Info3}) {name}";
                break;
            case "obdobi":
                var strVal = val.ToString();
                // The first part is the year and the second part is the month, and the day is
                // always set to 1. If there is no dot, indexing parts[1] throws, and non-numeric
                // parts make int.Parse throw.
                var parts = strVal.Split('.');
                parsed.Date = new DateTime(int.Parse(parts[0]), int.Parse(parts[1]), 1);
                break;
            case "prodej_cena":
                parsed.Price = (decimal)ConvertToDouble(val);
                break;

            case "kod_odberatele":
                parsed.Pharmacy.PlaceCode = val.ToString();
                break;
            case "nazev_odberatele":
                parsed.Pharmacy.PlaceName = val.ToString();
                break;
            case "stredisko_odberatele":
                parsed.Info1 = val.ToString();
                break;

            case "nakup_cena":
                // The nakup_cena value is stored in Discount and is not treated as a price.
                parsed.Discount = (decimal)ConvertToDouble(val);
                break;
            case "nazev_dodavatele":
                parsed.Info4 = val.ToString();
                break;
            case "skupTALVETIX":
                parsed.Info5 = val.ToString();
                break;
            case "Obchodní zástupce":
                parsed.Info2 = val.ToString();
                break;
        }
    }

    /// <summary>
    /// Null until the first call to GetMappedInstitutionId, and after that it is never rebuilt.
    /// ToDictionary throws if two institutions share an Idno3.
    /// </summary>
    private static Dictionary<string, Guid> _institutionMap;

    private static readonly object InstitutionMapLock = new object();

    protected override Guid? GetMappedInstitutionId(TypeOfFile fileType, PharmacyConversion pharmacy, DateTime date)
    {
        // The lock covers both the one-time build and every read, so no thread can read the
        // dictionary while another thread is still filling it.
        lock (InstitutionMapLock)
        {
            if (_institutionMap == null)
            {
                // Only active institutions whose type matches the "HOSP" entry are included in the
                // map.
                var phamacyTypeId = InstitutionTypes.ET["HOSP"].Id;
                _institutionMap = global::Dalnetix.Core.ServiceLocator.Locator.Get<IHibernateDaoSupportImpl>("HibernateDaoSupportImpl")
                    .GetActive<Institution>()
                    .Where(i => i.InstitutionType.Id == phamacyTypeId)
                    .ToDictionary(i => i.Idno3, i => i.Id);
            }

            Guid guid;
            // An unmatched code returns null. A null PlaceCode makes TryGetValue throw
            // ArgumentNullException.
            if (!_institutionMap.TryGetValue(pharmacy.PlaceCode, out guid))
                return null;
            return guid;
        }
    }

    /// <summary>
    /// These fixed brand and type values are used on every product that GetMappedProductId creates,
    /// and ChangeUser is passed to Save.
    /// </summary>
    private static readonly ProductBrandVO DeactivatedBrand = new ProductBrandVO(new("17E84A38-F999-4BF2-9B00-0434054014AD"));
    private static readonly ProductBrandVO UnknownBrand = new ProductBrandVO(new("56112FCA-883D-4B63-BA1D-9D23AF928B0E"));
    private static readonly ProductTypeVO ProductType = new ProductTypeVO(new("B5CCB17B-F208-47E6-92D4-C3F80C6944A9"));
    private static readonly UserVO ChangeUser = new() { LoginName = "SDP_pfd" };

    protected override int? GetMappedProductId(Distributor distributor, DateTime date, string code, string name)
    {

        int product;
        // This lookup takes no lock. The second lookup inside the lock catches a code that another
        // thread added in the meantime.
        if (ProductMap.Value.TryGetValue(code, out product))
            return product;

        lock (ProductMap)
        {
            if (ProductMap.Value.TryGetValue(code, out product))
                return product;

            // The new id is one more than the largest id in the map: ids {10, 42} give 43. Max
            // throws if the map is empty.
            var maxId = ProductMap.Value.Values.Max();
            var newProduct = new ProductVO
            {
                Brand = code.StartsWith('Y') ? DeactivatedBrand : UnknownBrand,
                SUKL = code,
                B2BActive = false,
                Type = ProductType,
                SalesDataId = ++maxId
            };
            // The product is saved before it goes into the map, so if Save throws, the map stays
            // unchanged.
            new ProductBO(newProduct).Save(ChangeUser);
            ProductMap.Value.Add(code, newProduct.SalesDataId);
            return newProduct.SalesDataId;
        }
    }

    private static Dictionary<string, int> LoadProducts()
    {
        // Products with a blank SUKL are skipped. A SUKL that appears twice makes ToDictionary
        // throw.
        return Products.ET
            .Where(p => !string.IsNullOrWhiteSpace(p.Sukl))
            .ToDictionary(p => p.Sukl, p => p.SalesId);
    }

    #endregion
}
