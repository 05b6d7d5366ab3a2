/*
 * Declares lookup tables for product reference data (brands, prices, price and group types,
 * molecules, products), the product DTOs they hold, and a helper that converts molecule strength
 * text to and from MoleculeDto lists. Brands and ProductPrices expose a static ET accessor that
 * resolves the instance through Locator on first read and caches it. The static properties on the
 * type tables fetch one entry by a fixed string key on first read and keep it in a static field.
 * Products rebuilds a sales-id-to-id map each time its data is loaded. MoleculeHelper pairs
 * comma-separated name and strength strings by position and formats molecule lists back into text.
 */
namespace Dalnetix.Product.Service.Contract.ET {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using Dalnetix.Common.Service.Contract.Dto;
    using Dalnetix.Common.Service.Contract.ET;
    using Dalnetix.Core.ServiceLocator;
    using Dalnetix.EnumerationTables;
    using Dalnetix.Product.Service.Contract.Dto;

    /// <summary>
    /// <see cref="T:string"/> - BrandCode
    /// <see cref="T:Guid"/> - BrandId
    /// </summary>
    public class Brands : AbstractDictionaryTable<Guid, BrandDto> {
        /// <summary>
        /// Cached instance; null until ET is first read.
        /// </summary>
        private static Brands _tet;

        /// <summary>Gets the et.</summary>
        public static Brands ET {
            get {
                // EnsureInitialized calls the factory only while _tet is null, so
                // Locator.Get<Brands>() runs on the first read and later reads reuse the stored
                // instance.
                _tet = LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<Brands>());
                return _tet;
            }
        }
    }

    public class BrandTypes : DramerexTypeEnumerationTable<BrandTypes> { }

    public class ConainerTypes : DramerexTypeEnumerationTable<ConainerTypes> { }

    public class DosageForms : DramerexTypeEnumerationTable<DosageForms> { }

    public class Molecules : ObjectWithIdEnumerationTable<Molecules, MoleculeDto> {
        /// <summary>
        /// Keys each molecule by its Id in Guid string form.
        /// </summary>
        protected override string GetMemberKey(MoleculeDto member) {
            return member.Id.ToString();
        }
    }

    public class ProductGroups : ObjectWithIdEnumerationTable<ProductGroups, ProductGroupDto> {
        protected override string GetMemberKey(ProductGroupDto member) {
            return member.Id.ToString();
        }

    }
    /// <summary>
    /// <see cref="T:string"/> - GroupTypeCode
    /// <see cref="T:Guid"/> - GroupTypeId
    /// </summary>
    public class ProductGroupTypes : DramerexTypeEnumerationTable<ProductGroupTypes> {
        /// <summary>
        /// Each field caches one named group type; it stays null until its property is first read.
        /// </summary>
        private static DramerexTypeDto _brand;
        private static DramerexTypeDto _segment;
        private static DramerexTypeDto _rxGroup;
        /// <summary>
        /// Gets the brand.
        /// </summary>
        public static DramerexTypeDto Brand {
            get {
                // Only a non-null result is kept; if the lookup yields null, the next read repeats
                // it.
                if (_brand == null) {
                    _brand = ET["BRAND"];
                }
                return _brand;
            }
        }
        /// <summary>
        /// Gets the segment.
        /// </summary>
        public static DramerexTypeDto Segment {
            get {
                if (_segment == null) {
                    _segment = ET["SEGMENT"];
                }
                return _segment;
            }
        }
        /// <summary>
        /// Reads the entry stored under "Calc_Exclude_TO" and caches it in _rxGroup.
        /// </summary>
        public static DramerexTypeDto TO_ExcludedGroups {
            get {
                if (_rxGroup == null) {
                    _rxGroup = ET["Calc_Exclude_TO"];
                }
                return _rxGroup;
            }
        }
    }

    /// <summary>
    /// Key type for ProductPrices, compared by value so that two separately built keys with the
    /// same price type and history flag find the same entry.
    /// </summary>
    public class ProductPricesKey {
        public ProductPricesKey(Guid pricetypeid, bool usehistory = false) {
            this.PriceTypeId = pricetypeid;
            this.UseHistory = usehistory;
        }
        public Guid PriceTypeId { get; set; }
        public bool UseHistory { get; set; }

        public override bool Equals(object obj) {
            ProductPricesKey o = obj as ProductPricesKey;
            // A null argument or an object of another type is never equal.
            if (o == null) {
                return false;
            }
            return (this.PriceTypeId.Equals(o.PriceTypeId) && this.UseHistory == o.UseHistory);
        }

        public override int GetHashCode() {
            // Equal keys give equal hashes because both parts come from the compared fields; the
            // int sum wraps in the default unchecked context instead of throwing.
            return this.PriceTypeId.GetHashCode() + this.UseHistory.GetHashCode();
        }

    }
    /// <summary>
    /// Maps a price-type/history key to the list of price records for that key.
    /// </summary>
    public class ProductPrices : AbstractDictionaryTable<ProductPricesKey, IList<ProductPriceDto>> {
        private static ProductPrices _tet;

        /// <summary>Gets the et.</summary>
        public static ProductPrices ET {
            get {
                _tet = LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<ProductPrices>());
                return _tet;
            }
        }

        /// <summary>
        /// The static constructor runs StaticInitialize once, before the first static member access
        /// or instance creation.
        /// </summary>
        static ProductPrices() {
            ProductPrices.StaticInitialize();
        }

        public static void StaticInitialize() {

        }

    }

    /// <summary>
    /// <see cref="T:string"/> - PriceTypeCode
    /// <see cref="T:Guid"/> - PriceTypeId
    /// </summary>
    public class ProductPriceTypes : DramerexTypeEnumerationTable<ProductPriceTypes> {

        /// <summary>
        /// Each field caches one price type entry after its property is first read; the property
        /// names do not always match the key strings.
        /// </summary>
        private static DramerexTypeDto _productionPrice;
        private static DramerexTypeDto _averagePrice;
        private static DramerexTypeDto _brandPromoterPrice;
        private static DramerexTypeDto _costPrice;
        private static DramerexTypeDto _competitorPrice;
        private static DramerexTypeDto _catalogPrice;
        private static DramerexTypeDto _forecastPrice;
        private static DramerexTypeDto _floorPrice;
        private static DramerexTypeDto _maxReimbursementPrice;
        private static DramerexTypeDto _recommendedRetailPrice;
        private static DramerexTypeDto _g2nMinPrice;
        private static DramerexTypeDto _mtpPrice;
        private static DramerexTypeDto _profitSharePrice;
        private static DramerexTypeDto _NSPPrice;
        private static DramerexTypeDto _aPrice;
        private static DramerexTypeDto _bPrice;
        private static DramerexTypeDto _cPrice;
        private static DramerexTypeDto _dPrice;
        private static DramerexTypeDto _uhradaPrice;
        private static DramerexTypeDto _doplatekPrice;
        /// <summary>
        /// Gets the competitor price.
        /// </summary>
        public static DramerexTypeDto CompetitorPrice {
            get {
                // The key is "CompetPrice", not the property name.
                if (_competitorPrice == null) _competitorPrice = ET["CompetPrice"];
                return _competitorPrice;
            }
        }
        /// <summary>
        /// Gets the production price.
        /// </summary>
        public static DramerexTypeDto ProductionPrice {
            get {
                if (_productionPrice == null) _productionPrice = ET["ProductionPrice"];
                return _productionPrice;
            }
        }
        public static DramerexTypeDto AveragePrice
        {
            get
            {
                if (_averagePrice == null) _averagePrice = ET["AveragePrice"];
                return _averagePrice;
            }
        }
        public static DramerexTypeDto BrandPromoterPrice {
            get {
                if (_brandPromoterPrice == null) _brandPromoterPrice = ET["BrandPromoterPrice"];
                return _brandPromoterPrice;
            }
        }
        public static DramerexTypeDto CostPrice {
            get {
                if (_costPrice == null) _costPrice = ET["CostPrice"];
                return _costPrice;
            }

        }
        public static DramerexTypeDto FloorPrice {
            get {
                if (_floorPrice == null) _floorPrice = ET["FLOOR_PRICE"];
                return _floorPrice;
            }

        }
        public static DramerexTypeDto ForecastPrice {
            get
            {
                if (_forecastPrice == null) _forecastPrice = ET["FORECAST_PRICE"];
                return _forecastPrice;
            }

        }
        public static DramerexTypeDto CatalogPrice {
            get {
                if (_catalogPrice == null) _catalogPrice = ET["CATALOG_PRICE"];
                return _catalogPrice;
            }

        }
        public static DramerexTypeDto MaxReimbursementPrice {
            get {
                if (_maxReimbursementPrice == null) _maxReimbursementPrice = ET["MAX_REIMBURSEMENT_PR"];
                return _maxReimbursementPrice;
            }

        }
        public static DramerexTypeDto RecommendedRetailPrice {
            get {
                if (_recommendedRetailPrice == null) _recommendedRetailPrice = ET["RecommendRetailPrice"];
                return _recommendedRetailPrice;
            }

        }
        public static DramerexTypeDto G2N_MIN_PRICE {
            get {
                if (_g2nMinPrice == null) _g2nMinPrice = ET["G2N_MIN_PRICE"];
                return _g2nMinPrice;
            }

            }
        public static DramerexTypeDto MtpPrice {
            get {
                // Unlike the other getters, this checks that an item with key "MTP_PRICE" exists
                // before indexing. When it is missing, null is returned, and the Any scan runs
                // again on every read.
                if (_mtpPrice == null && ET.Any(x => x.Key == "MTP_PRICE")) _mtpPrice = ET["MTP_PRICE"];
                return _mtpPrice;
            }

        }
        public static DramerexTypeDto ProfitSharePrice {
            get {
                if (_profitSharePrice == null) _profitSharePrice = ET["ProfitSharePrice"];
                return _profitSharePrice;
            }

        }
        public static DramerexTypeDto NSPPrice {
            get {
                if (_NSPPrice == null) _NSPPrice = ET["NSPPrice"];
                return _NSPPrice;
            }

        }
        public static DramerexTypeDto APrice {
            get {
                if (_aPrice == null) _aPrice = ET["APrice"];
                return _aPrice;
            }

        }
        public static DramerexTypeDto BPrice {
            get {
                if (_bPrice == null) _bPrice = ET["BPrice"];
                return _bPrice;
            }

        }
        public static DramerexTypeDto CPrice {
            get {
                if (_cPrice == null) _cPrice = ET["CPrice"];
                return _cPrice;
            }

        }
        public static DramerexTypeDto DPrice {
            get {
                if (_dPrice == null) _dPrice = ET["DPrice"];
                return _dPrice;
            }

        }
        public static DramerexTypeDto PaymentPrice {
            get {
                // The entry is fetched by the key "Uhrada"; SurchargePrice below uses "Doplatek".
                if (_uhradaPrice == null) _uhradaPrice = ET["Uhrada"];
                return _uhradaPrice;
            }

        }
        public static DramerexTypeDto SurchargePrice {
         get {
                if(_doplatekPrice == null) _doplatekPrice = ET["Doplatek"];
                return _doplatekPrice;
            }

        }

    }
    /// <summary>
    /// <see cref="T:string"/> - ProductCode
    /// <see cref="T:Guid"/> - ProductId
    /// </summary>
    public class Products : ObjectWithIdEnumerationTable<Products, ProductDto> {

        /// <summary>
        /// Maps each product's SalesId to its Id; null until GetData has run, then replaced on
        /// every load.
        /// </summary>
        private Dictionary<int, Guid> _salesProductMap;
        protected override string GetMemberKey(ProductDto member) {
            // Products are keyed by their Key string, unlike Molecules and ProductGroups, which
            // use Id.
            return member.Key;
        }

        protected override IList<ProductDto> GetData() {
            var r = base.GetData();
            // ToDictionary throws ArgumentException if two products share a SalesId, so such data
            // makes the load fail.
            this._salesProductMap = r.ToDictionary(p => p.SalesId, p => p.Id);
            return r;
        }

        /// <summary>
        /// Returns the product Id for a sales id, or Guid.Empty when the id is not in the map; for
        /// example, salesId 42 with no matching product gives Guid.Empty.
        /// </summary>
        public Guid TryGetSalesProduct(int salesId) {
            if (this._salesProductMap == null) {
                // The returned list is discarded; the call is made only to fill _salesProductMap.
                this.GetData();
            }

            if (!this._salesProductMap.ContainsKey(salesId)) {
                return Guid.Empty;
            }

            return this._salesProductMap[salesId];
        }
    }

    /// <summary>
    /// <see cref="T:string"/> - TypeCode
    /// <see cref="T:Guid"/> - TypeId
    /// </summary>
    public class ProductTypes : DramerexTypeEnumerationTable<ProductTypes> { }
}

namespace Dalnetix.Product.Service.Contract.Dto {
    using System;
    using System.Collections.Generic;
    using Dalnetix.Core.Dto;

    public class BrandDto : OrderedKeyNameWithExtIdDto {
        /// <summary>
        /// Gets or sets the brand type.
        /// [references BrandTypes]
        /// </summary>
        /// <value>
        /// The brand type.
        /// </value>
        public Guid BrandType { get; set; }

        public IList<ProductDto> Products { get; set; }
        /// <summary>
        /// Gets or sets the manufacturer id.
        /// </summary>
        /// <value>
        /// The manufacturer id.
        /// </value>
        public Guid? ManufacturerId { get; set; }
        public MoleculeDto Molecule { get; set; }
        /// <summary>
        /// A shallow copy whose Products list is replaced by a new empty list, so the clone neither
        /// shares nor carries the products; Molecule and other references are still shared. Because
        /// it hides the base Clone with new, a call through a base-typed reference runs the base
        /// method instead.
        /// </summary>
        public new object Clone() {
            BrandDto clone = base.MemberwiseClone() as BrandDto;
            clone.Products = new List<ProductDto>();
            return clone;
        }
    }
}
namespace Dalnetix.Product.Service.Contract.Dto {
    using System;
    using Dalnetix.Core.Dto;

    public class ManufacturerDto : ObjectWithIdDto {
        public string Name { get; set; }
        public string City { get; set; }
        public string Line1 { get; set; }
    }
}
namespace Dalnetix.Product.Service.Contract.Dto {
    using System;
    using Dalnetix.Core.Dto;

    /// <summary>
    /// The formatters below treat Mass 0 and a Volume that is not positive as absent; GetMolecules
    /// sets IsPartial to true on each molecule it builds.
    /// </summary>
    public class MoleculeDto : ObjectWithIdDto {
        public string Inn { get; set; }
        public decimal Mass { get; set; }
        public string MassUnit { get; set; }
        public decimal Volume { get; set; }
        public string VolumeUnit { get; set; }
        public bool IsPartial { get; set; }
    }
}

namespace Dalnetix.Product.Service.Contract.Dto {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    public static class MoleculeHelper {
        /// <summary>
        /// Builds a compact, culture-invariant strength string sorted by Inn, with four decimals
        /// and no space before units. For example, Mass 5 "mg" and Volume 1 "ml" become
        /// "5.0000mg/1.0000ml", and entries are joined by ",". A negative Mass is still written
        /// because the test is != 0.
        /// </summary>
        public static string GetStrengths(IEnumerable<MoleculeDto> molecules) {
            StringBuilder sb = new StringBuilder();
            var ordered = molecules.OrderBy(m => m.Inn);
            foreach (var m in ordered) {
                if (m.Mass != 0) {
                    sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0000}{1}", m.Mass, m.MassUnit);
                }
                if (m.Volume > 0) {
                    sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "/{0:0.0000}{1}", m.Volume, m.VolumeUnit);
                }
                // Last() evaluates the sorted sequence again on each iteration; the check leaves
                // the separator off after the final entry.
                if (m != ordered.Last()) {
                    sb.Append(",");
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// A readable variant: "0.####" drops trailing zeros, a space precedes the unit, entries
        /// are joined by ", ", and numbers use the current culture. For example, 2.5000 mg is
        /// written "2.5 mg" in a culture that uses '.' as its decimal separator.
        /// </summary>
        public static string GetStrengthsText(IEnumerable<MoleculeDto> molecules) {
            StringBuilder sb = new StringBuilder();
            var ordered = molecules.OrderBy(m => m.Inn);
            foreach (var m in ordered) {
                if (m.Mass != 0) {
                    sb.AppendFormat("{0:0.####} {1}", m.Mass, m.MassUnit);
                }
                if (m.Volume > 0) {
                    sb.AppendFormat("/{0:0.####} {1}", m.Volume, m.VolumeUnit);
                }
                if (m != ordered.Last()) {
                    sb.Append(", ");
                }
            }
            return sb.ToString();
        }


        /// <summary>
        /// Reformats a stored strength string such as "5.0000mg/1.0000ml" into "5 mg/1 ml". Each
        /// comma piece is parsed through GetMolecules with no names, and the pieces keep their
        /// input order without sorting.
        /// </summary>
        public static string FormatStrenght(string strenght) {
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrEmpty(strenght)) {
                return string.Empty;
            }
            var strenghts = strenght.Split(',');
            foreach (var m in strenghts) {
                // A blank or whitespace piece yields no molecule, so it is skipped.
                var ms = GetMolecules(null, m).FirstOrDefault();
                if (ms == null) {
                    continue;
                }
                if (ms.Mass != 0) {
                    sb.AppendFormat("{0:0.####} {1}", ms.Mass, ms.MassUnit);
                }
                if (ms.Volume > 0) {
                    sb.AppendFormat("/{0:0.####} {1}", ms.Volume, ms.VolumeUnit);
                }
                if (m != strenghts.Last()) {
                    sb.Append(", ");
                }
            }
            return sb.ToString();
        }

       

        /// <summary>
        /// Needs digits, a decimal point with 1 to 6 fraction digits, optional spaces, then a unit
        /// of letters or dots. The pattern is not anchored, so it matches the first such run; "0.5
        /// mg" gives mass "0.5" and unit "mg", while "5mg" does not match.
        /// </summary>
        static readonly Regex StrengthRegex = new Regex(@"(?<mass>\d+(\.\d{1,6}))\s*(?<unit>[a-zA-Z\.]+)");
        /// <summary>
        /// Pairs the i-th comma piece of innsq with the i-th piece of strengthsq, producing as many
        /// molecules as the longer list; a side that runs out leaves defaults. For example, "A, B"
        /// with "1.5mg" gives A with 1.5 mg and B with Mass 0; null or whitespace input counts as
        /// an empty list.
        /// </summary>
        public static IEnumerable<MoleculeDto> GetMolecules(string innsq, string strengthsq) {
            var molecules = new List<MoleculeDto>();
            string[] inns = new string[0];
            string[] strengths = new string[0];
            if (!String.IsNullOrWhiteSpace(innsq)) {
                inns = innsq.Split(',');
            }
            if (!String.IsNullOrWhiteSpace(strengthsq)) {
                strengths = strengthsq.Split(',');
            }
            int iterations = Math.Max(strengths.Length, inns.Length);
            for (int i = 0; i < iterations; i++) {
                Tuple<decimal, string> massFraction = null;
                Tuple<decimal, string> volumeFraction = null;
                // Each molecule is flagged partial and added before its fields are filled, so a
                // position with no data still yields an entry.
                var molecule = new MoleculeDto { IsPartial = true };
                molecules.Add(molecule);
                if (strengths.Length > i) {
                    // The text before '/' is the mass, and the text after it is the volume only
                    // when there are exactly two parts; "1.0mg/2.0ml/3" keeps the mass and drops
                    // the volume.
                    var f = strengths[i].Split('/');
                    if (f.Length >= 1) {
                        massFraction = ParseStrength(f[0]);
                    }
                    if (f.Length == 2) {
                        volumeFraction = ParseStrength(f[1]);
                    }
                    if (massFraction != null) {
                        molecule.Mass = massFraction.Item1;
                        molecule.MassUnit = massFraction.Item2;
                    }
                    if (volumeFraction != null) {
                        molecule.Volume = volumeFraction.Item1;
                        molecule.VolumeUnit = volumeFraction.Item2;
                    }
                }
                if (inns.Length > i) {
                    var v = inns[i];
                    // Names are trimmed, but strength pieces are not; the unanchored regex
                    // tolerates their leading spaces.
                    molecule.Inn = v.Trim();
                }
            }
            return molecules;
        }

        /// <summary>
        /// Has three outcomes: a regex match is parsed with the invariant culture; otherwise a
        /// plain number is parsed with the current culture and gets an empty unit; otherwise the
        /// result is 0 with the whole text as unit. For example, "5mg" becomes (0, "5mg"), which
        /// the formatters then omit because Mass is 0.
        /// </summary>
        private static Tuple<decimal, string> ParseStrength(string fraction) {
            var match = StrengthRegex.Match(fraction);
            if (match.Success) {
                return new Tuple<decimal, string>(decimal.Parse(match.Groups["mass"].Value, System.Globalization.CultureInfo.InvariantCulture), match.Groups["unit"].Value);
            } else {
                decimal num;
                if (decimal.TryParse(fraction, out num)) {
                    return new Tuple<decimal, string>(num, string.Empty);
                } else {
                    return new Tuple<decimal, string>(0, fraction);
                }
            }


        }
    }
}
