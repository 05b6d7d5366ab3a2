/*
 * Imports product master data from a JSON feed into products, molecules, product strengths,
 * geo-unit links, legal entities, suppliers and several type lists. GatherData downloads the feed
 * for everything changed since a stored token and saves the rows as a process file.
 * ValidateStructure loads every existing entity into lookup dictionaries. Read then turns each row
 * into a stream of value objects, and Convert wraps each one in an export record marked Insert or
 * Update. The dictionaries are shared state: Read looks keys up in them and Convert adds each
 * converted object, so a new type or molecule from Read is only found by later lookups once
 * Convert has handled it. Finished stores the token for the next download.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Configuration;
using System.Globalization;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Cyrora
{
    /// <summary>
    /// Read depends on the dictionaries that InitDictionaries fills, so ValidateStructure has to
    /// run before Read is enumerated.
    /// </summary>
    public class MdmProducts : BaseFileInputProvider
    {
        /// <summary>
        /// Type given to every product that Read emits. InitDictionaries resolves it from the
        /// BASIC_PRODUCT type key and throws if that key is absent.
        /// </summary>
        private TelsaVio.Core.Values.ProductTypeVO basicProductType;
        private static readonly ILogger Log = Serilog.Log.ForContext<MdmProducts>();        
        /// <summary>
        /// Loaded when the instance is built. Read matches its Key against TypeDO.mapTypeGroupEnum
        /// to set GroupId on new dosage form, container, category and legal entity types.
        /// </summary>
        private List<TypeGroupVO> TypeGroups = TelsaVio.Core.Objects.TypeBO.ListGroups();
        /// <summary>
        /// The dictionaries built with InvariantCultureIgnoreCase match type keys regardless of
        /// case. Products, Manufacturers and the relation dictionaries use the default comparer and
        /// need an exact match.
        /// </summary>
        private Dictionary<string, welvolor.dalnetix.Core.Values.DosageFormTypeVO> DosageFormTypes { get; set; }
        private Dictionary<string, welvolor.dalnetix.Core.Values.ContainerTypeVO> ContainerTypes { get; set; }
        private Dictionary<string, welvolor.dalnetix.Core.Values.ProductCategoryTypeVO> ProductCategories { get; set; }
        private Dictionary<string, welvolor.dalnetix.Core.Values.ManufacturerVO> Manufacturers { get; set; }
        /// <summary>
        /// Keyed by SKU (IdNo1). InitDictionaries also uses it to find the SKU behind each existing
        /// product geo unit.
        /// </summary>
        private Dictionary<string, TelsaVio.Core.Values.ProductVO> Products { get; set; }
        /// <summary>
        /// Keyed by the uppercased "geo unit Id + SKU" string from GetProductCountryKey, so the key
        /// built in InitDictionaries, Read and Convert is the same.
        /// </summary>
        private Dictionary<string, welvolor.dalnetix.Core.Values.ProductGeoUnitVO> ProductGeoUnits { get; set; }
        /// <summary>
        /// Holds only molecule Ids, keyed by Idno1, which is the key Read derives from an INN name.
        /// </summary>
        private Dictionary<string, Guid> Molecules { get; set; }

        /// <summary>
        /// Keyed by IdNo2 and matched against the row's COUNTRY_NAME, ignoring case.
        /// </summary>
        private Dictionary<string, TelsaVio.Core.Values.GeoUnitVO> GeoUnits { get; set; }

        /// <summary>
        /// Keyed by the uppercased "SKU + INN key" string that Read builds for each product
        /// strength.
        /// </summary>
        private Dictionary<string, Guid> ProductMolecules { get; set; }

        private Dictionary<string, welvolor.dalnetix.Core.Values.LegalEntityVO> LegalEntities { get; set; }
        private Dictionary<string, welvolor.dalnetix.Core.Values.ProductLegalEntityVO> ProductLegalEntities { get; set; }


        /// <summary>
        /// Stamped into every CreatedUser and ChangedUser field this import sets.
        /// </summary>
        private const string User = "mdm-data-import";
        /// <summary>
        /// Number of ProductVO records passed to Convert, used only for progress logging.
        /// </summary>
        private int count;
        private const string SheetName = "Data";
        /// <summary>
        /// System info key holding the last-update token. GatherData and PrepareDataJson read it,
        /// and Finished writes it.
        /// </summary>
        private const string T99Key = "MDM_PRODUCT_UPDATE";


        /// <summary>
        /// Runs Deserialize, then fills the lookup dictionaries, so that Read can look up existing
        /// entities.
        /// </summary>
        public override void ValidateStructure()
        {
            Deserialize();
            InitDictionaries();
        }

        /// <summary>
        /// Loads each existing entity set into memory once. ToDictionary throws on a duplicate key,
        /// so two stored rows sharing a key stop the import here, for example two products with the
        /// same IdNo1.
        /// </summary>
        private void InitDictionaries()
        {
            Log.Information("Start MDM Products");
            DosageFormTypes = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.DosageFormType).ToDictionary(x => x.TypeKey, x => new welvolor.dalnetix.Core.Values.DosageFormTypeVO(x.Id), StringComparer.InvariantCultureIgnoreCase);
            ContainerTypes = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.ContainerType).ToDictionary(x => x.TypeKey, x => new welvolor.dalnetix.Core.Values.ContainerTypeVO(x.Id), StringComparer.InvariantCultureIgnoreCase);
            ProductCategories = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.ProductCategory).ToDictionary(x => x.TypeKey, x => new welvolor.dalnetix.Core.Values.ProductCategoryTypeVO(x.Id), StringComparer.InvariantCultureIgnoreCase);
            // Manufacturers without Idno1 are left out. Because of this, an empty supplier code in
            // Read never matches an existing manufacturer.
            Manufacturers = ManufacturerDO.Instance.ListAll().Where(x => !string.IsNullOrEmpty(x.Idno1)).ToDictionary(x => x.Idno1, x => x);
            LegalEntities = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.LegalEntity).ToDictionary(x => x.TypeKey, x => new welvolor.dalnetix.Core.Values.LegalEntityVO(x.Id), StringComparer.InvariantCultureIgnoreCase);
            // Uses exact-case SKU keys, so a feed SKU that differs only in case is treated as a
            // new product.
            Products = TelsaVio.Core.Objects.StaticLists.ProductSL.Instance.ListAll().ToDictionary(x => x.IdNo1, x => x);

            //Product Geo Entities - PK: Idno1 - COUNTRY_NAME and SKU_ID
            
            ProductGeoUnits = ProductGeoUnitDO.Instance.ListAll().ToDictionary(x => GetProductCountryKey(x.GeoUnit.Id, Products.Single(p => p.Value.Id == x.Product.Id).Key), x =>x);
            ProductLegalEntities = ProductLegalEntityDO.Instance.ListAll().ToDictionary(x => x.Idno1, x => x);
            ProductMolecules = ProductMoleculeDO.Instance.ListAll().ToDictionary(x => x.Idno1, x => x.Id);
            GeoUnits = new Dictionary<string, TelsaVio.Core.Values.GeoUnitVO>(StringComparer.InvariantCultureIgnoreCase);
            // Assigns through the indexer rather than ToDictionary, so a later geo unit with the
            // same IdNo2 replaces an earlier one instead of throwing.
            foreach (GeoUnitVO geoUnitVo in GeoUnitDO.Instance.List(GeoUnitVO.GeoUnitType.ProductGeoUnit))
            {
                GeoUnits[geoUnitVo.IdNo2] = geoUnitVo;
            }
            Molecules = MoleculeDO.Instance.ListAll().ToDictionary(x => x.Idno1, x => x.Id);
            // Takes the first type whose key is exactly BASIC_PRODUCT. The comparison is
            // case-sensitive, unlike the dictionaries above.
            basicProductType = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.Products)
                .Where(p => p.TypeKey == "BASIC_PRODUCT")
                .Select(x => new ProductTypeVO(x.Id))
                .FirstOrDefault();

            if (basicProductType == null)
            {
                throw new ArgumentException("Type BASIC_PRODUCT is not specified in T0023");
            }

            Log.Information("End Init MDM Products");
        }
        /// <summary>
        /// Joins the geo unit Id and the SKU with '+' and uppercases the whole string. For example,
        /// SKU "ab12" in geo unit G gives "G+AB12", with any letters of G's Id uppercased too.
        /// Using one helper keeps the keys of InitDictionaries, Read and Convert equal.
        /// </summary>
        private string GetProductCountryKey(Guid idCountry, string skuId)
        {
            return $"{idCountry}+{skuId}".ToUpperInvariant();
        }

        /// <summary>
        /// Lazy iterator. For each row it yields new molecules, then new product strengths, new
        /// dosage form, container and category types, the product, its geo unit link, the legal
        /// entity, the supplier and the product legal entity. Everything after the molecules sits
        /// inside the STRENGTH-present branch, so a row without a STRENGTH column yields only new
        /// molecules.
        /// </summary>
        public override IEnumerable<object> Read()
        {
            var rows = Deserialize();
            // One timestamp is shared by every row, so all created and changed dates from one run
            // are equal.
            var now = DateTime.Now;
            Log.Information("MDM Products Count: {0}", rows.Count());

            string productJsonStr = null;
            foreach (var row in rows)
            {
                productJsonStr = JsonConvert.SerializeObject(row.Data, Formatting.None);
                if(productJsonStr != null)
                {
                    Log.Debug("Processing product {0}", productJsonStr);
                }

                // A country not found among the product geo units skips the whole row before
                // anything is yielded for it.
                string countryName = row.Data["COUNTRY_NAME"];
                if (!GeoUnits.ContainsKey(countryName))
                {
                    Log.Information("Country {0} is not supported", countryName);
                    continue;
                }

                GeoUnitVO geoUnitVo = GeoUnits[countryName];
                var skuId = row.Data["SKU_ID"];

                ProductVO productVo;

                // An existing product is updated in place. A new one is not added to Products
                // here; Convert adds it. A later row with the same SKU therefore reuses it only if
                // Convert has run in between.
                if (!Products.TryGetValue(skuId, out productVo))
                {
                    Log.Information("Product {0} not found by IdNo1, creating new", skuId);
                    productVo = new ProductVO();
                    productVo.CreatedDate = now;
                    productVo.CreatedUser = User;
                    productVo.IdNo1 = skuId;
                }

                // Computed here because the geo unit and SKU are fixed for the row; the key is
                // reused for the geo unit link and the product legal entity key.
                var productCountry = GetProductCountryKey(geoUnitVo.Id, skuId);
                
                productVo.Type = basicProductType;
                // MATERIAL_DESCRIPTION wins, and SKU_NAME is used only when it is empty.
                productVo.ProductName = row.GetSafeString("MATERIAL_DESCRIPTION");
                if (string.IsNullOrEmpty(productVo.ProductName))
                {
                    productVo.ProductName = row.GetSafeString("SKU_NAME");
                }
                // The row's FLAG is copied onto the legal entity, and through it onto the supplier
                // and the product legal entity.
                string rowFlag = row.Data["FLAG"];
                // NumberStyles.Any with the invariant culture accepts thousands separators, so
                // "1,000" parses as 1000. Anything unparseable is stored as -1.
                if (!int.TryParse(row.GetSafeString("UNITS_PER_PACK"), NumberStyles.Any, CultureInfo.InvariantCulture, out int unitsPerPack))
                {
                    Log.Information("could not parse UNITS_PER_PACK {0} ", row.GetSafeString("UNITS_PER_PACK"));
                    unitsPerPack = -1;
                }
                productVo.PiecesPerPkg = unitsPerPack;

                productVo.DosageFormDetailed = row.Data["FORMULATION_DETAILED_CODE"];


                // Split on commas without trimming, so the pieces of "A, B" are "A" and " B".
                // GetKeyFromName derives the lookup key, and the raw piece is kept as the
                // molecule's name.
                string[] inns = row.Data["GLOBAL_INN"].Split(',');
                foreach (var inn in inns)
                {
                    var innKey = GetKeyFromName(inn);
                    // Only unknown molecules are yielded. Existing molecules are never updated by
                    // this import.
                    if (!Molecules.ContainsKey(innKey))
                    {
                        var molecule = new MoleculeVO
                        {
                            Idno1 = innKey,
                            Name = inn,
                            InternationalNonproprietaryName = inn,
                            ChangedDate = now,
                            CreatedDate = now,
                            CreatedUser = User,
                            ChangedUser = User
                        };

                        Log.Debug("Returning molecule '{0}'", JsonConvert.SerializeObject(molecule, Formatting.None));
                        // Convert adds this molecule's Id to Molecules. The lookup in the strength
                        // loop below finds it only if that has happened before enumeration
                        // resumes.
                        yield return molecule;
                    }
                }
                if (!row.Data.ContainsKey("STRENGTH"))
                {
                    Log.Information("could not find STRENGTH");
                }
                else
                {
                    string strengthsRaw = row.Data["STRENGTH"];
                    // "N/A" skips the product strengths only; dosage form, product and the later
                    // records are still produced.
                    if (strengthsRaw != "N/A")
                    {
                        var strengths = strengthsRaw.Split(',');
                        var fractions = new List<Tuple<decimal, string>>();

                        // A piece that does not parse becomes 0 "INVALID" instead of being
                        // dropped, so fraction positions stay aligned with INN positions.
                        for (var i = 0; i < strengths.Length; i++)
                        {
                            var fraction = ParseStrength(strengths[i]);
                            if (fraction == null)
                            {
                                fraction = new Tuple<decimal, string>(0, "INVALID");
                            }
                            fractions.Add(fraction);
                        }

                        // With fewer strength pieces than INNs, no product strengths are produced
                        // and no exception is raised. For example, two INNs and STRENGTH "5mg" are
                        // skipped silently.
                        if (fractions.Count >= inns.Length)
                        {

                            var insCount = 0;
                            // INN i is paired with fraction i, unless a volume pairing below has
                            // advanced i.
                            for (var i = 0; i < inns.Length; i++)
                            {
                                string innKey = GetKeyFromName(inns[i]);
                                var pm = new ProductMoleculeVO();
                                pm.Product = productVo;
                                // The indexer throws KeyNotFoundException if the molecule for this
                                // INN is neither stored nor yet converted.
                                pm.Molecule = new MoleculeVO(Molecules[innKey]);
                                pm.ChangedDate = pm.CreatedDate = now;
                                pm.CreatedUser = pm.ChangedUser = User;

                                Tuple<decimal, string> fraction = fractions[i];
                                pm.Mass = fraction.Item1;
                                pm.MassUnit = fraction.Item2;
                                // A fraction in ml that follows a mass becomes that mass's volume
                                // and consumes the next index. For example, one INN with STRENGTH
                                // "5mg,1ml" gives mass 5 mg and volume 1 ml, i reaches 1 and the
                                // loop ends with insCount 1.
                                if (fractions.Count > i + 1 && fractions[i + 1].Item2.ToLowerInvariant() == "ml")
                                {
                                    var fraction2 = fractions[i + 1];
                                    pm.Volume = fraction2.Item1;
                                    pm.VolumeUnit = fraction2.Item2;
                                    i++;
                                }

                                // The uppercased SKU plus INN key identifies the strength in
                                // ProductMolecules and in Convert.
                                var productMoleculeKey = $"{skuId}+{innKey}".ToUpperInvariant();
                                pm.Idno1 = productMoleculeKey;
                                insCount++;
                                // Only new strengths are yielded; a stored one keeps its old mass
                                // and volume.
                                if (!ProductMolecules.ContainsKey(productMoleculeKey))
                                {
                                    Log.Debug("Returning product molecule '{0}'", JsonConvert.SerializeObject(pm, Formatting.None));
                                    yield return pm;
                                }

                            }
                            // insCount counts loop passes. When a volume pairing advances i, fewer
                            // passes run than there are INNs, and this check throws for the row.
                            if (inns.Length != insCount)
                            {
                                throw new ArgumentException($"Strenght '{strengthsRaw}' does not fit INNs '{row.Data["GLOBAL_INN"]}'");
                            }
                        }
                    }

                    // FORMULATION_CODE is read with the plain indexer, unlike the optional columns
                    // read through GetSafeString.
                    var formulationCode = GetKeyFromName(row.Data["FORMULATION_CODE"]);
                    // An unknown formulation becomes a new dosage form type, with the raw column
                    // text as its name.
                    if (!DosageFormTypes.ContainsKey(formulationCode))
                    {
                        var ts = new DosageFormTypeVO
                        {
                            TypeKey = formulationCode,
                            GroupId = TypeGroups.FirstOrDefault(x => x.Key == TypeDO.mapTypeGroupEnum(TypeVO.TypeGroup.DosageFormType)).Id,
                            TypeName = row.Data["FORMULATION_CODE"],
                            ChangedDate = now,
                            CreatedDate = now,
                            CreatedUser = User,
                            ChangedUser = User
                        };
                        Log.Debug("Returning dosage form '{0}'", JsonConvert.SerializeObject(ts, Formatting.None));
                        yield return ts;
                    }
                    // The indexer finds a newly yielded dosage form only if Convert has already
                    // stored it in DosageFormTypes.
                    productVo.DosageForm = DosageFormTypes[formulationCode];

                    // An empty container key means the product's container type is left as it was,
                    // and no type is created.
                    string containerTypeKey = GetKeyFromName(row.GetSafeString("CONTAINER_TYPE"));
                    if (!string.IsNullOrEmpty(containerTypeKey) && !ContainerTypes.ContainsKey(containerTypeKey))
                    {
                        var ts = new ContainerTypeVO
                        {
                            TypeKey = containerTypeKey,
                            GroupId = TypeGroups.FirstOrDefault(x => x.Key == TypeDO.mapTypeGroupEnum(TypeVO.TypeGroup.ContainerType)).Id,
                            TypeName = row.Data["CONTAINER_TYPE"],
                            ChangedDate = now,
                            CreatedDate = now,
                            CreatedUser = User,
                            ChangedUser = User
                        };
                        Log.Debug("Returning container '{0}'", JsonConvert.SerializeObject(ts, Formatting.None));
                        yield return ts;
                    }
                    if (!string.IsNullOrEmpty(containerTypeKey))
                    {
                        productVo.ContainerType = ContainerTypes[containerTypeKey];
                    }

                    // PRODUCT_CATEGORY is optional. Without it, the product's category is not
                    // touched.
                    string productCategoryKey = string.Empty;
                    if (row.Data.ContainsKey("PRODUCT_CATEGORY"))
                    {
                        productCategoryKey = GetKeyFromName(row.Data["PRODUCT_CATEGORY"]);
                        if (!ProductCategories.ContainsKey(productCategoryKey))
                        {
                            var ts = new ProductCategoryTypeVO
                            {
                                TypeKey = productCategoryKey,
                                GroupId = TypeGroups.FirstOrDefault(x => x.Key == TypeDO.mapTypeGroupEnum(TypeVO.TypeGroup.ProductCategory)).Id,
                                TypeName = row.Data["PRODUCT_CATEGORY"],
                                ChangedDate = now,
                                CreatedDate = now,
                                CreatedUser = User,
                                ChangedUser = User
                            };

                            Log.Debug("Returning product category '{0}'", JsonConvert.SerializeObject(ts, Formatting.None));
                            yield return ts;
                        }
                        productVo.ProductCategory = ProductCategories[productCategoryKey];
                    }

                    
                    // Changed fields are stamped even if no value changed. The product is yielded
                    // after the strengths and types that refer to it.
                    productVo.ChangedDate = now;
                    productVo.ChangedUser = User;

                    Log.Debug("Returning product  '{0}'", JsonConvert.SerializeObject(productVo, Formatting.None));
                    yield return productVo;

                    ProductGeoUnitVO productGeoUnit;
                    // Looked up with the uppercased country key. A miss creates a new link that
                    // Convert marks as Insert.
                    if (!ProductGeoUnits.TryGetValue(productCountry, out productGeoUnit))
                    {
                        Log.Debug("Could not find product geounit entity '{0}, creating new", productCountry);
                        productGeoUnit = new ProductGeoUnitVO();
                        productGeoUnit.CreatedUser = User;
                        productGeoUnit.CreatedDate = now;
                    }
                    productGeoUnit.Product = productVo;
                    productGeoUnit.GeoUnit = geoUnitVo;
                    // Falls back to the product name when the long description is empty.
                    productGeoUnit.LocalName = row.GetSafeString("MATERIAL_LONG_DESCRIPTION");
                    if (string.IsNullOrEmpty(productGeoUnit.LocalName))
                    {
                        productGeoUnit.LocalName = productVo.ProductName;
                    }
                    productGeoUnit.Idno1 = productCountry;
                    productGeoUnit.ChangedDate = now;
                    productGeoUnit.ChangedUser = User;

                    Log.Debug("Returning product geounit  '{0}'", JsonConvert.SerializeObject(productGeoUnit, Formatting.None));
                    yield return productGeoUnit;

                    // The legal entity is yielded on every row, new or existing. An existing
                    // entity object is changed in place.
                    var legalEntityKey = GetKeyFromName(row.Data["LEGAL_ENTITY_CODE"]);
                    LegalEntityVO legalEntity;
                    if (!LegalEntities.TryGetValue(legalEntityKey, out legalEntity))
                    {
                        Log.Debug("Could not find legal entity '{0}, creating new", legalEntityKey);
                        legalEntity = new LegalEntityVO();
                        legalEntity.CreatedUser = User;
                        legalEntity.CreatedDate = now;
                    }
                    legalEntity.TypeKey = legalEntityKey;
                    legalEntity.GroupId = TypeGroups.FirstOrDefault(x => x.Key == TypeDO.mapTypeGroupEnum(TypeVO.TypeGroup.LegalEntity)).Id;

                    // The name is overwritten from LEGAL_ENTITY on every row, so the last row
                    // processed sets it.
                    legalEntity.TypeName = row.Data["LEGAL_ENTITY"];
                    legalEntity.ChangedDate = now;
                    legalEntity.ChangedUser = User;
                    legalEntity.Flag = rowFlag;
                    Log.Debug("Returning legal entity '{0}'", JsonConvert.SerializeObject(legalEntity, Formatting.None));
                    yield return legalEntity;

                    string supplierKey = string.Empty;
                    // A supplier is produced only when SUPPLIER_CODE exists and is non-empty.
                    // supplierKey stays empty otherwise and also feeds the key below.
                    if (row.Data.ContainsKey("SUPPLIER_CODE"))
                    {
                        supplierKey = row.Data["SUPPLIER_CODE"];
                        if (!string.IsNullOrEmpty(supplierKey))
                        {
                            ManufacturerVO supplier;
                            // Exact-case lookup by Idno1. A known manufacturer is changed in place
                            // and yielded again.
                            if (!Manufacturers.TryGetValue(supplierKey, out supplier))
                            {
                                Log.Debug("Could not find supplier '{0}'", supplierKey);
                                supplier = new ManufacturerVO();
                                supplier.CreatedUser = User;
                                supplier.CreatedDate = now;
                            }
                            supplier.Idno1 = supplierKey;
                            supplier.Name = row.Data["SUPPLIER"];
                            supplier.ChangedDate = now;
                            supplier.ChangedUser = User;
                            supplier.Flag = legalEntity.Flag;

                            Log.Debug("Returning supplier '{0}'", JsonConvert.SerializeObject(supplier, Formatting.None));
                            yield return supplier;
                        }
                    }

                    // Uses the raw LEGAL_ENTITY_CODE rather than its derived key. With no supplier
                    // the key ends in '+'. For example, country key "G+AB12", code "le1" and no
                    // supplier give "G+AB12+LE1+".
                    var plegKey = $"{productCountry}+{row.Data["LEGAL_ENTITY_CODE"]}+{supplierKey}".ToUpperInvariant();
                    // For a legal entity created on this row, this holds only if Convert has
                    // already stored the yielded entity.
                    if (LegalEntities.ContainsKey(legalEntityKey))
                    {
                        ProductLegalEntityVO productLegalEntity;
                        if (!ProductLegalEntities.TryGetValue(plegKey, out productLegalEntity))
                        {
                            Log.Debug("Could not find product legal entity '{0}'", plegKey);
                            productLegalEntity = new ProductLegalEntityVO();
                            productLegalEntity.CreatedUser = User;
                            productLegalEntity.CreatedDate = now;
                        }

                        string local_sku = row.GetSafeString("PRODUCT_LOCAL_SKU");
                        // An empty local SKU is stored as null rather than an empty string.
                        if (string.IsNullOrEmpty(local_sku))
                        {
                            Log.Debug("Could not find local SKU '{0}'", local_sku);
                            local_sku = null;
                        }

                        productLegalEntity.Idno1 = plegKey;
                        productLegalEntity.GeoUnit = geoUnitVo;
                        productLegalEntity.Product = productVo;
                        productLegalEntity.LegalEntity = LegalEntities[legalEntityKey];
                        productLegalEntity.LocalSKU = local_sku;
                        // The supplier is attached only when known. An empty supplierKey never
                        // matches, because empty codes are neither loaded nor yielded.
                        if (Manufacturers.ContainsKey(supplierKey))
                        {
                            productLegalEntity.Supplier = Manufacturers[supplierKey];
                        }
                        productLegalEntity.ChangedDate = now;
                        productLegalEntity.ChangedUser = User;
                        productLegalEntity.Flag = legalEntity.Flag;

                        Log.Debug("Returning product legal entity '{0}'", JsonConvert.SerializeObject(productLegalEntity, Formatting.None));
                        yield return productLegalEntity;

                    }

                    productVo = null;
                    legalEntity = null;
                }
            }
        }

        /// <summary>
        /// Returns null when nothing matches, and Read substitutes 0 "INVALID". Match takes the
        /// first number-and-unit found anywhere, so "2.5 mg/ml" gives 2.5 and "mg", and the rest is
        /// ignored.
        /// </summary>
        private Tuple<decimal, string> ParseStrength(string fraction)
        {
            // An optional single separator that is neither letter nor digit may sit between number
            // and unit, so "500 mg" and "500mg" both parse as mass 500 and unit "mg". The mass
            // allows at most six decimals.
            var r = new Regex(@"(?<mass>\d+(\.\d{1,6})?)[^a-zA-Z\d]?(?<unit>[a-zA-Z]+)");
            Match match = r.Match(fraction);

            Tuple<decimal, string> res = null;
            if (match.Success)
            {
                // The invariant culture makes '.' the decimal point whatever the machine's locale
                // is.
                res = new Tuple<decimal, string>(decimal.Parse(match.Groups["mass"].Value, CultureInfo.InvariantCulture), match.Groups["unit"].Value);
            }
            return res;
        }

        /// <summary>
        /// Each branch sets Status from whether the key was already known, then stores the object
        /// under that key. A second record with the same key in one run is therefore an Update.
        /// Types not handled here get null.
        /// </summary>
        public override Welvolor.Dalnetix.AdminTool.VO.DataProcess.ExportRecord Convert(object record)
        {
            if (record is ProductVO)
            {
                var productVo = (ProductVO)record;
                // Logs on the first product and then every 500th, showing the count after the
                // increment: 1, 501, 1001.
                if (count++ % 500 == 0)
                {
                    Log.Information("MDM Product: {0}, SKU ID: '{1}'", count, productVo.IdNo1);
                }


                var productRecord = new ExportRecord<ProductVO>
                {
                    ProcessFileId = LocalFileId,
                    DalnetixId = productVo.Id,
                    ExternalId = productVo.IdNo1,
                    Object = productVo,
                    Status = Products.ContainsKey(productVo.IdNo1) ? RecordStatus.Update : RecordStatus.Insert,
                    BeType = 600,
                };

                // Stored after Status is decided, so Read reuses this object for later rows with
                // the same SKU.
                Products[productVo.IdNo1] = productVo;

                return productRecord;
            }

            if (record is welvolor.dalnetix.Core.Values.ContainerTypeVO)
            {
                var item = (welvolor.dalnetix.Core.Values.ContainerTypeVO)record;
                var productItemRecord = new ExportRecord<welvolor.dalnetix.Core.Values.ContainerTypeVO>()
                {
                    ProcessFileId = LocalFileId,
                    DalnetixId = item.Id,
                    ExternalId = item.TypeKey,
                    Object = item,
                    Status = ContainerTypes.ContainsKey(item.TypeKey) ? RecordStatus.Update : RecordStatus.Insert,
                    BeType = 23,
                };

                // Assigning through the indexer keeps the dictionary's case-insensitive comparer
                // for later lookups.
                ContainerTypes[item.TypeKey] = item;

                return productItemRecord;
            }

            if (record is welvolor.dalnetix.Core.Values.ProductCategoryTypeVO)
            {
                var item = (welvolor.dalnetix.Core.Values.ProductCategoryTypeVO)record;
                var productItemRecord = new ExportRecord<welvolor.dalnetix.Core.Values.ProductCategoryTypeVO>()
                {
                    ProcessFileId = LocalFileId,
                    DalnetixId = item.Id,
                    ExternalId = item.TypeKey,
                    Object = item,
                    Status = ProductCategories.ContainsKey(item.TypeKey) ? RecordStatus.Update : RecordStatus.Insert,
                    BeType = 23,
                };

                ProductCategories[item.TypeKey] = item;

                return productItemRecord;
            }

            if (record is welvolor.dalnetix.Core.Values.LegalEntityVO)
            {
                var item = (welvolor.dalnetix.Core.Values.LegalEntityVO)record;
                var productItemRecord = new ExportRecord<welvolor.dalnetix.Core.Values.LegalEntityVO>()
                {
                    ProcessFileId = LocalFileId,
                    DalnetixId = item.Id,
                    ExternalId = item.TypeKey,
                    Object = item,
                    Status = LegalEntities.ContainsKey(item.TypeKey) ? RecordStatus.Update : RecordStatus.Insert,
                    BeType = 23,
                };

                LegalEntities[item.TypeKey] = item;

                return productItemRecord;
            }

            if (record is welvolor.dalnetix.Core.Values.ProductGeoUnitVO)
            {
                var item = (welvolor.dalnetix.Core.Values.ProductGeoUnitVO)record;
                var productItemRecord = new ExportRecord<welvolor.dalnetix.Core.Values.ProductGeoUnitVO>();
                // Rebuilds the key from the linked geo unit and the product SKU. This is the same
                // value Read put into Idno1.
                var geoidNo1 = GetProductCountryKey(item.GeoUnit.Id, item.Product.IdNo1);
                productItemRecord.ProcessFileId = LocalFileId;
                productItemRecord.DalnetixId = item.Id;
                productItemRecord.ExternalId = item.Idno1;
                productItemRecord.Object = item;
                productItemRecord.Status = ProductGeoUnits.ContainsKey(geoidNo1) ? RecordStatus.Update : RecordStatus.Insert;
                productItemRecord.BeType = 617;

                ProductGeoUnits[geoidNo1] = item;

                return productItemRecord;
            }

            if (record is welvolor.dalnetix.Core.Values.ProductMoleculeVO)
            {
                var item = (welvolor.dalnetix.Core.Values.ProductMoleculeVO)record;
                var productItemRecord = new ExportRecord<welvolor.dalnetix.Core.Values.ProductMoleculeVO>
                {
                    ProcessFileId = LocalFileId,
                    DalnetixId = item.Id,
                    ExternalId = item.Idno1,
                    Object = item,
                    Status = ProductMolecules.ContainsKey(item.Idno1) ? RecordStatus.Update : RecordStatus.Insert,
                    BeType = 604,
                };

                // Only the Id is kept, because the dictionary serves solely as an existence check.
                ProductMolecules[item.Idno1] = item.Id;

                return productItemRecord;
            }

            if (record is welvolor.dalnetix.Core.Values.DosageFormTypeVO)
            {
                var item = (welvolor.dalnetix.Core.Values.DosageFormTypeVO)record;
                var productItemRecord = new ExportRecord<welvolor.dalnetix.Core.Values.DosageFormTypeVO>()
                {
                    ProcessFileId = LocalFileId,
                    DalnetixId = item.Id,
                    ExternalId = item.TypeKey,
                    Object = item,
                    Status = DosageFormTypes.ContainsKey(item.TypeKey) ? RecordStatus.Update : RecordStatus.Insert,
                    BeType = 23,
                };

                DosageFormTypes[item.TypeKey] = item;

                return productItemRecord;
            }

            if (record is welvolor.dalnetix.Core.Values.MoleculeVO)
            {
                var item = (welvolor.dalnetix.Core.Values.MoleculeVO)record;
                // ExternalId is the INN name, while Status and the dictionary use the derived
                // Idno1 key.
                var productItemRecord = new ExportRecord<welvolor.dalnetix.Core.Values.MoleculeVO>()
                {
                    ProcessFileId = LocalFileId,
                    DalnetixId = item.Id,
                    ExternalId = item.InternationalNonproprietaryName,
                    Object = item,
                    Status = Molecules.ContainsKey(item.Idno1) ? RecordStatus.Update : RecordStatus.Insert,
                    BeType = 602,
                };

                Molecules[item.Idno1] = item.Id;

                return productItemRecord;
            }

            if (record is welvolor.dalnetix.Core.Values.ManufacturerVO)
            {
                var item = (welvolor.dalnetix.Core.Values.ManufacturerVO)record;
                var productItemRecord = new ExportRecord<welvolor.dalnetix.Core.Values.ManufacturerVO>()
                {
                    ProcessFileId = LocalFileId,
                    DalnetixId = item.Id,
                    ExternalId = item.Idno1,
                    Object = item,
                    Status = Manufacturers.ContainsKey(item.Idno1) ? RecordStatus.Update : RecordStatus.Insert,
                    BeType = 5040,
                };

                Manufacturers[item.Idno1] = item;

                return productItemRecord;
            }

            if (record is welvolor.dalnetix.Core.Values.ProductLegalEntityVO)
            {
                // Keyed by the full country, legal entity and supplier string built in Read.
                var item = (welvolor.dalnetix.Core.Values.ProductLegalEntityVO)record;
                var productItemRecord = new ExportRecord<welvolor.dalnetix.Core.Values.ProductLegalEntityVO>()
                {
                    ProcessFileId = LocalFileId,
                    DalnetixId = item.Id,
                    ExternalId = item.Idno1,
                    Object = item,
                    Status = ProductLegalEntities.ContainsKey(item.Idno1) ? RecordStatus.Update : RecordStatus.Insert,
                    BeType = 618,
                };

                ProductLegalEntities[item.Idno1] = item;
                return productItemRecord;
            }
            return null;
        }

        /// <summary>
        /// The token is today's date as yyyyMMdd followed by 000001, the same shape as the fallback
        /// token. It is written after base.Finished.
        /// </summary>
        public override void Finished()
        {
            base.Finished();
            string mdmLastupdate = string.Format("{0:yyyyMMdd}000001", DateTime.Today);

            SystemInfoDO.Instance.updateKeyValue(T99Key, mdmLastupdate);
            Log.Information("MDM Product Last Access: '{0}'", mdmLastupdate);
        }

        /// <summary>
        /// Gets the MDM import file and prepare data
        /// </summary>
        public override void GatherData()
        {
            // Returns without downloading when HasRunToday reports true for the stored token.
            if (HasRunToday("MDM Products", () => GetLastupdateRestToken(T99Key)))
            {
                return;
            }

            var filename = GetFilename();

            // Null means the run was configured to download only, so no process file is created.
            var rows = PrepareDataJson(filename);
            if (rows == null)
            {
                return;
            }

            // The filtered rows are serialised and stored as the content of a new process file of
            // type ACT_MDM_PROD.
            ProcessFileBO.Insert(GetFileTypeId("ACT_MDM_PROD"), filename, DateTime.Now, null, Serialize(rows.ToList()), "data-import");


        }

        /// <summary>
        /// Get a file name to use in the data process. Try to have a backup folder 
        /// </summary>
        private string GetFilename()
        {
            // Path.GetTempFileName creates an empty file and returns its path. When a backup
            // folder is configured, a timestamped name there is used instead, unique to the
            // second.
            var filename =  Path.GetTempFileName();
            var backupFolder = ConfigurationManager.AppSettings["MdmImportTempFolder"];
            if(!string.IsNullOrEmpty(backupFolder))
            {
                filename = Path.Combine(backupFolder, $"MdmProducts_{DateTime.Now.ToString("yyyyMMdd_HHmmss")}.json");
            }
            return filename;
        }

        /// <summary>
        /// Returns the stored token, or a fixed token in the same date-plus-000001 format when none
        /// is stored.
        /// </summary>
        public static string GetLastupdateRestToken(string key)
        {
            return TelsaVio.Data.Sql.SystemInfoDO.Instance.findValue(key) ?? "20000101" + "000001";
        }

        private IEnumerable<GenericDto> PrepareDataJson(string fileName)
        {
            var rows = new List<GenericDto>();
            string lastupdate = GetLastupdateRestToken(T99Key);
            Log.Information("Using MDM Product Last Access: '{0}'", lastupdate);
            var client = new MdmWebClient();
            
            // The MdmProductApi setting is a format string whose {0} receives the token, so the
            // feed is requested from that point on.
            var url = string.Format(
                ConfigurationManager.AppSettings["MdmProductApi"],
                lastupdate);
            Log.Information("MDM Product Load: '{0}' to '{1}'", url, fileName);
            client.DownloadFile(url, fileName);
                                    
            string strEnvs = ConfigurationManager.AppSettings["OnlyDownloadMDMFile"];
            // Returns before the delete step below, so in download-only mode the file always stays
            // on disk.
            if (strEnvs != null && strEnvs == "1")
            {
                Log.Information("Configured to download only MDM File to '{0}'. Exiting", fileName);
                return null;
            }
            else
            {                
                using (StreamReader w = File.OpenText(fileName))
                {
                    // Expects a top-level PRODUCTS array. Each property value is stored through
                    // ToString, so nested values arrive as their JSON text.
                    foreach (var prods in JToken.ReadFrom(new JsonTextReader(w))["PRODUCTS"])
                    {
                        JObject isproduct = (JObject)prods;
                        GenericDto dto = new GenericDto();
                        foreach (JProperty prop in isproduct.Properties())
                        {
                            dto.Data[prop.Name] = prop.Value.ToString();
                        }
                        // Rows with an empty SKU_ID are dropped before they are stored.
                        if (!string.IsNullOrEmpty(dto.Data["SKU_ID"]))
                        {
                            rows.Add(dto);
                        }
                    }
                }
            }
                      
            strEnvs = ConfigurationManager.AppSettings["DeleteMDMFile"];
            // Deletion is the default. The file is kept only when DeleteMDMFile is set to
            // something other than "1".
            if (strEnvs == null || strEnvs == "1")
            {
                Log.Information("MDM Product Temporary file deleted: '{0}' ", fileName);
                File.Delete(fileName);
            }
            else
            {
                Log.Information("MDM Product Temporary file left undeleted: '{0}' ", fileName);
            }

            return rows;
        }

        /// <summary>
        /// Builds the same rows from the "Data" sheet of the Excel file at CyroraMdmExcelPath. Each
        /// cell becomes a string, and rows without SKU_ID are skipped.
        /// </summary>
        private IEnumerable<GenericDto> PrepareData()
        {
            var rows = new List<GenericDto>();
            DataTable dataTable = ExcelUtil.Read(ConfigurationManager.AppSettings["CyroraMdmExcelPath"], SheetName, null);
            foreach (DataRow row in dataTable.Rows)
            {
                var dto = new GenericDto();
                foreach (DataColumn column in dataTable.Columns)
                {
                    dto.Data[column.ColumnName] = row[column.ColumnName].ToString();
                }
                if (!string.IsNullOrEmpty(dto.Data["SKU_ID"]))
                {
                    rows.Add(dto);
                }
            }
            return rows;
        }
    }
}
