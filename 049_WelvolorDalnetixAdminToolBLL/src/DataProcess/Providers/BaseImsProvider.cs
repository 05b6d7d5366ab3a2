/*
 * Turns parsed IMS sales rows into new catalogue objects and writes them, and then the sales rows,
 * to the database. Read loads the stored ATC4, ATC5, product, molecule, manufacturer, pack and
 * geo-unit names into name-to-id dictionaries through InitEnums. It then yields objects only for
 * names that are neither stored nor already yielded, adding each new id to its dictionary so that
 * later rows reuse it. Convert stamps audit fields and a numeric entity type on each object.
 * Export runs the object exporters and then bulk-copies the rows from ExportImsRows in one
 * transaction. Subclasses supply ParseSource and ExportImsRows.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using Dalnetix.Core.Dao;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers
{
    /// <summary>
    /// Abstract base for IMS imports; a subclass only parses its source and produces the sales
    /// rows, while lookup, de-duplication and export live here.
    /// </summary>
    public abstract class BaseImsProvider : BaseFileInputProvider, IExportProvider
    {
        /// <summary>
        /// IMS row count in the file
        /// </summary>
        protected int _imsRowCount;

        private static readonly ILogger Log = Serilog.Log.ForContext<BaseImsProvider>();

        /// <summary>
        /// Guards InitEnums so the lookups load once per instance; after Read, the dictionaries
        /// also hold the names it added, and ExportIms reuses them.
        /// </summary>
        private bool _enumsInitialized;
        private Guid _atc4groupId;
        private Guid _atc5groupId;
        private Guid _productGroupId;
        /// <summary>
        /// Highest numeric suffix among stored IdNo1 codes; new units pre-increment it, so a stored
        /// maximum of RG_12 makes the next region RG_13.
        /// </summary>
        private int _maxRegionIdno;
        private int _maxDistrictIdno;
        private int _maxMinibrickIdno;
        /// <summary>
        /// Root unit set on every tree node that Read creates.
        /// </summary>
        private GeoUnitVO _countryGeo;

        /// <summary>
        /// Keyed by the exact name from the source; _packs is keyed by the composite UniquePackKey.
        /// </summary>
        protected Dictionary<string, Guid> _molecules;
        protected Dictionary<string, Guid> _atc4s;
        protected Dictionary<string, Guid> _atc5s;
        protected Dictionary<string, Guid> _manufacturers;
        protected Dictionary<string, Guid> _regions;
        protected Dictionary<string, Guid> _districts;
        protected Dictionary<string, Guid> _minibricks;
        protected Dictionary<string, Guid> _products;
        protected Dictionary<string, Guid> _packs;

        /// <summary>
        /// Consumed lazily by Read, one row at a time.
        /// </summary>
        protected abstract IEnumerable<RawData> ParseSource();

        /// <summary>
        /// Rows streamed into the bulk copy; PackId and MiniBrickId are written as columns, so they
        /// must be filled.
        /// </summary>
        protected abstract IEnumerable<RawData> ExportImsRows();

        public override void GatherData()
        {
        }

        public override ExportRecord Convert(object record)
        {
            // Every object that Read yields derives from BaseVO, but any other record makes this
            // cast throw InvalidCastException.
            var vo = (BaseVO)record;
            // The chained assignment gives both dates the same instant.
            vo.CreatedDate = vo.ChangedDate = DateTime.Now;
            vo.CreatedUser = vo.ChangedUser = "ImsSkImport";
            vo.Flag = "A";
            vo.Origin = BaseVO.ObjectOrigin.ImportNoAssignment;

            var exportRecord = new ExportRecord<BaseVO>
                                   {
                                       Object = vo,
                                       DalnetixId = vo.Id,
                                       ProcessFileId = LocalFileId,
                                       Status = RecordStatus.DataGathered
                                   };

            var t = record.GetType();
            // Matching is on the exact runtime type, so a subclass of one of these VOs, or any
            // other type, gets 0.
            exportRecord.BeType = t.Equals(typeof(TypeVO)) ? 23 :
                                  t.Equals(typeof(GeoUnitVO)) ? 110 :
                                  t.Equals(typeof(MoleculeVO)) ? 602 :
                                  t.Equals(typeof(ManufacturerVO)) ? 5040 :
                                  t.Equals(typeof(GeoUnitTreeVO)) ? 112 : 
                                  t.Equals(typeof(ImsPackVO)) ? 5005 : 0;

            return exportRecord;
        }

        public int Export(ProcessFile file)
        {
            // Adds the counts that each exporter returns; the IMS rows go last, after all object
            // exporters.
            int imported = new Exporters.BaseDataExporter().Export(file);
            imported += new Exporters.GeounitExporter().Export(file);
            imported += new Exporters.ManufacturerExporter().Export(file);
            imported += new Exporters.MoleculeExporter().Export(file);
            imported += new Exporters.ImsPackExporter().Export(file);
            imported += ExportIms(file);
            
            return imported;
        }

        public override IEnumerable<object> Read()
        {
            // Read is an iterator, so this runs on the first MoveNext, not when Read is called.
            InitEnums();

            // A row may yield several objects in a fixed order: types, molecule, manufacturer,
            // pack, district, region with its tree node, and minibrick with its tree node. The
            // pack comes after the others because it looks up their ids.
            foreach (RawData raw  in ParseSource())
            {
                //TYPE: ATC4
                if (raw.Atc4 != null && !_atc4s.ContainsKey(raw.Atc4))
                {
                    var type = new TypeVO()
                    {
                        TypeName = raw.Atc4,
                        TypeKey = raw.Atc4.Split(' ')[0], 
                        GroupId = _atc4groupId
                    };

                    // Recorded before the yield, so a repeat in a later row is skipped and the
                    // pack below finds the id.
                    _atc4s.Add(raw.Atc4, type.Id);

                    yield return type;
                }

                //TYPE: ATC5
                if (raw.Atc5 != null && !_atc5s.ContainsKey(raw.Atc5))
                {
                    var type = new TypeVO()
                    {
                        TypeName =  raw.Atc5,
                        TypeKey = raw.Atc5.Split(' ')[0],
                        GroupId = _atc5groupId
                    };

                    _atc5s.Add(raw.Atc5, type.Id);

                    yield return type;
                }

                //TYPE: IMS_PRODUCT
                if (raw.Product != null && !_products.ContainsKey(raw.Product))
                {
                    var type = new TypeVO()
                    {
                        TypeName = raw.Product,
                        TypeKey = raw.Product.Substring(0, Math.Min(20, raw.Product.Length)),
                        GroupId = _productGroupId
                    };

                    _products.Add(raw.Product, type.Id);
                    yield return type;
                }

                //MOLECULE
                if (raw.Molecule != null && !_molecules.ContainsKey(raw.Molecule))
                {
                    var molecule = new MoleculeVO()
                    {
                        Name = raw.Molecule
                    };

                    _molecules.Add(raw.Molecule, molecule.Id);
                    yield return molecule;
                }

                //MANUFACTURER
                if (raw.Manufacturer != null && !_manufacturers.ContainsKey(raw.Manufacturer))
                {
                    var manufacturer = new ManufacturerVO()
                    {
                        Name = raw.Manufacturer,
	                    Idno1 = raw.Manufacturer
                    };

                    _manufacturers.Add(raw.Manufacturer, manufacturer.Id);
                    yield return manufacturer;
                }

                //IMS PACK
                if (raw.Pack != null && !_packs.ContainsKey(raw.UniquePackKey))
                {
                    ImsPackVO pack = new ImsPackVO()
                    {
                        Sukl = raw.SuklCode,
                        Pack = raw.Pack,
                        Atc4 = raw.Atc4 != null ? new TypeVO(_atc4s.First(t => t.Key == raw.Atc4).Value) : null,
                        Atc5 = raw.Atc5 != null ? new TypeVO(_atc5s.First(t => t.Key == raw.Atc5).Value) : null,
                        Molecule = raw.Molecule != null ? new MoleculeVO(_molecules.First(t => t.Key == raw.Molecule).Value) : null,
                        Manufacturer = raw.Manufacturer != null ? new ManufacturerVO(_manufacturers.First(t => t.Key == raw.Manufacturer).Value) : null,
                        ImsProduct = raw.Product != null ? new TypeVO(_products.First(t => t.Key == raw.Product).Value) : null
                    };

                    _packs.Add(raw.UniquePackKey, pack.Id);

                    yield return pack;
                }

                // A district is matched loosely (case, diacritics, known abbreviations), so a
                // Brick spelled differently from the stored name still reuses the existing
                // district. A null Brick is matched as an empty name, so rows without a Brick share
                // one district with a null name (stored, it loads back with an empty name).
                Guid districtId = _districts
                    .Where(d => GeoUnitNameEquals(d.Key, raw.Brick ?? ""))
                    .Select(d => d.Value)
                    .FirstOrDefault();

                //DISTRICT
                if (districtId == Guid.Empty)
                {
                    // New district codes continue the DI_ sequence loaded by InitEnums.
                    var district = new GeoUnitVO
                        {
                            GeoUnitName = raw.Brick,
                            Type = GeoUnitVO.GeoUnitType.District,
                            IdNo1 = "DI_" + ++_maxDistrictIdno
                        };

                    _districts.Add(raw.Brick ?? "", district.Id);
                    districtId = district.Id;
                    yield return district;
                }

                //REGION
                if (raw.Territory != null && !_regions.Any(d => GeoUnitNameEquals(d.Key, raw.Territory)))
                {
                    // The region node made below links the new region to this row's district; it
                    // is produced only when the region is new.
                    var region = new GeoUnitVO
                    {
                        GeoUnitName = raw.Territory,
                        Type = GeoUnitVO.GeoUnitType.Region,
                        IdNo1 = "RG_" + ++_maxRegionIdno
                    };

                    _regions.Add(raw.Territory, region.Id);
                    yield return region;
                    
                    //TREENODE - for region

                    var rgTreeNode = new GeoUnitTreeVO()
                    {
                        Root = _countryGeo,
                        Parent = region,
                        Child = new GeoUnitVO(districtId)
                    };

                    yield return rgTreeNode;
                }

                // Same loose matching as for regions; the tree node made below hangs the new
                // minibrick under this row's district, and only when the minibrick is new.
                if (raw.Minibrick != null && !_minibricks.Any(d => GeoUnitNameEquals(d.Key, raw.Minibrick)))
                {
                    var minibrick = new GeoUnitVO
                    {
                        GeoUnitName = raw.Minibrick,
                        Type = GeoUnitVO.GeoUnitType.Minibrick,
                        IdNo1 = "MB_" + ++_maxMinibrickIdno
                    };

                    _minibricks.Add(raw.Minibrick, minibrick.Id);
                    yield return minibrick;

                    //TREENODE - for minibrick

                    var mbTreeNode = new GeoUnitTreeVO()
                    {
                        Root = _countryGeo,
                        Parent = new GeoUnitVO(districtId),
                        Child = minibrick
                    };

                    yield return mbTreeNode;
                }
            }
        }

        private int ExportIms(ProcessFile file)
        {
            // Initialize sets up the base for the file before the lookups load; if Read already
            // ran on this instance, InitEnums returns at once and keeps the names Read added.
            Initialize(file);

            InitEnums();

            _imsRowCount = 0;
            // The reader pulls rows from ExportImsRows only as the bulk copy asks for them, so
            // rows stream rather than load at once.
            using (var reader = new ImsDataReader(ExportImsRows()))
            {
                using (var conn = SqlConnector.SafeOpenConnection(false))
                {
                    using (var trans = conn.BeginTransaction())
                    {
                        // BulkCopyTimeout is in seconds (6000 s is 100 minutes); NotifyAfter
                        // raises SqlRowsCopied every 1000 rows, with RowsCopied as a running
                        // total.
                        var bulkCopy = new Microsoft.Data.SqlClient.SqlBulkCopy(conn, Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default, trans)
                        {
                            DestinationTableName = "dbo.T5006_IMS",
                            BulkCopyTimeout = 6000,
                            NotifyAfter = 1000
                        };

                        bulkCopy.SqlRowsCopied += (sender, args) => Log.Debug("Inserted {0} rows", args.RowsCopied);
                        // With no ColumnMappings, reader ordinals 0 to 6 map by position onto the
                        // table's columns.
                        bulkCopy.WriteToServer(reader);

                        // Reached only if WriteToServer returns; on an exception the transaction
                        // is disposed uncommitted and rolled back, so no partial load remains.
                        trans.Commit();
                    }
                }
            }

            return _imsRowCount;
        }

        private void InitEnums()
        {
            if (_enumsInitialized)
            {
                return;
            }

            // First throws if any of the three groups is missing.
            var typeGroups = TelsaVio.Core.Objects.TypeBO.ListGroups();
            _atc4groupId = typeGroups.First(g => g.Key == "ATC4").Id;
            _atc5groupId = typeGroups.First(g => g.Key == "ATC5").Id;
            _productGroupId = typeGroups.First(g => g.Key == "IMS_PRODUCT").Id;
            //molecules
            _molecules = BaseBO<MoleculeVO, MoleculeDO>.List().ToDictionary(m => m.Name, m => m.Id);

            _atc4s = TelsaVio.Core.Objects.TypeBO.List("ATC4").ToDictionary(t => t.TypeName, t => t.Id);
            _atc5s = TelsaVio.Core.Objects.TypeBO.List("ATC5").ToDictionary(t => t.TypeName, t => t.Id);
            _products = TelsaVio.Core.Objects.TypeBO.List("IMS_PRODUCT").ToDictionary(t => t.TypeName, t => t.Id);

            _manufacturers = ManufacturerDO.Instance.List().ToDictionary(m => m.Name, m => m.Id);

            //regions
            List<GeoUnitVO> units = GeoUnitDO.Instance.List(GeoUnitVO.GeoUnitType.Region);
            _regions = units.ToDictionary(g => g.GeoUnitName, g => g.Id);
            if (units.Any())
            {
                // Substring(3) drops the three-character prefix, so "RG_12" parses to 12; a stored
                // region code that is not numeric after the prefix throws FormatException.
                _maxRegionIdno = units.Max(g => int.Parse(g.IdNo1.Substring(3)));
            }

            //districts
            units = GeoUnitBO.GetDistrictsList();
            _districts = units.ToDictionary(g => g.GeoUnitName, g => g.Id);
            // Only DI_ codes feed the counter; districts with other codes are still added to the
            // dictionary for matching.
            if (units.Any(g => g.IdNo1.StartsWith("DI_")))
            {
                _maxDistrictIdno = units
                    .Where(g => g.IdNo1.StartsWith("DI_"))
                    .Max(g => int.Parse(g.IdNo1.Substring(3)));
            }

            //minibricks
            units = GeoUnitDO.Instance.List(GeoUnitVO.GeoUnitType.Minibrick);
            _minibricks = units.ToDictionary(g => g.GeoUnitName, g => g.Id);
            if (units.Any())
            {
                // As with regions, every stored minibrick code must be numeric after its first
                // three characters.
                _maxMinibrickIdno = units.Max(g => int.Parse(g.IdNo1.Substring(3)));
            }
            
            // Takes the first country unit; throws if there is none.
            _countryGeo = GeoUnitBO.List(GeoUnitVO.GeoUnitType.Country).Cast<GeoUnitVO>().First();

            // Each stored pack's key is rebuilt from names found by id, in UniquePackKey's format;
            // a pack with ATC4 "X", no ATC5, molecule "M", manufacturer "F", no product and pack
            // "P" gives "X||M|F||P".
            _packs = new Dictionary<string, Guid>();
            foreach (var pack in ImsPackDO.Instance.List())
            {
                var uniqueKeyBuilder = new StringBuilder();
                if (pack.Atc4 != null)
                {
                    // Reverse lookup by a linear scan over values; throws if no ATC4 type has this
                    // id.
                    uniqueKeyBuilder.Append(_atc4s.First(k => k.Value == pack.Atc4.Id).Key);
                }
                uniqueKeyBuilder.Append('|');

                if (pack.Atc5 != null)
                {
                    uniqueKeyBuilder.Append(_atc5s.First(k => k.Value == pack.Atc5.Id).Key);
                }
                uniqueKeyBuilder.Append('|');

                if (pack.Molecule != null)
                {
                    uniqueKeyBuilder.Append(_molecules.First(k => k.Value == pack.Molecule.Id).Key);
                }
                uniqueKeyBuilder.Append('|');

                if (pack.Manufacturer != null)
                {
                    uniqueKeyBuilder.Append(_manufacturers.First(k => k.Value == pack.Manufacturer.Id).Key);
                }
                uniqueKeyBuilder.Append('|');
                
                if (pack.ImsProduct != null)
                {
                    uniqueKeyBuilder.Append(_products.First(k => k.Value == pack.ImsProduct.Id).Key);
                }
                uniqueKeyBuilder.Append('|');

                uniqueKeyBuilder.Append(pack.Pack);

                // Add throws if two stored packs produce the same key.
                _packs.Add(uniqueKeyBuilder.ToString(), pack.Id);
            }
            
            _enumsInitialized = true;
        }

        /// <summary>
        /// Tries, in order: a case-insensitive match, the same after removing diacritics from the
        /// stored name, after shortening "nad Vahom", and then a fixed table of spellings; imsName
        /// is never altered.
        /// </summary>
        private bool GeoUnitNameEquals(string geounit, string imsName)
        {
            if (imsName == null)
            {
                return false;
	        }

            if (geounit.Equals(imsName, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

	        geounit = JobBO.RemoveDiacritic(geounit);

            if (geounit.Equals(imsName, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            // Replace is case-sensitive, so "Nove Mesto nad Vahom" becomes "Nove Mesto n.vahom"
            // and then matches "NOVE MESTO N.VAHOM" ignoring case.
            geounit = geounit.Replace("nad Vahom", "n.vahom");
            if (geounit.Equals(imsName, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            // Both sides compare case-sensitively here, against the stored name as already changed
            // above; the last case covers the double-space spelling that the plain comparison
            // misses.
            switch (imsName)
            {
                case "BANOVCE N. BEBRAVOU"  : if (geounit == "Banovce nad Bebravou") return true; break;
                case "SPISSKA N.VES"        : if (geounit == "Spisska Nova Ves") return true; break;
                case "KOSICE-OKOLIE"        : if (geounit == "Kosice okolie") return true; break;
                case "KYSUCKE N.MESTO"      : if (geounit == "Kysucke Nove Mesto") return true; break;
                case "NOVE MESTO  N.VAHOM"  : if (geounit == "Nove Mesto n.vahom") return true; break;
            }

		    return false;
        }

        /// <summary>
        /// Presents RawData rows to SqlBulkCopy as seven positional columns.
        /// </summary>
        private class ImsDataReader : EnumerableDbDataReader<RawData>
        {
            public ImsDataReader(IEnumerable<RawData> list) : base(list)
            {
            }

            public override int FieldCount
            {
                get { return 7; }
            }

            /// <summary>
            /// Ordinals follow the destination table's column order; any other ordinal throws.
            /// </summary>
            protected override object GetValue(RawData obj, int ordinal)
            {
                switch (ordinal)
                {
                    case 0: return null; // AutoInsert
                    case 1: return obj.PackId;
                    case 2: return obj.MiniBrickId;
                    case 3: return obj.Month;
                    case 4: return obj.Units;
                    case 5: return obj.Value;
                    case 6: return obj.Dot;
                    default:
                        throw new ArgumentOutOfRangeException("ordinal", ordinal, "Field index out of range");
                }
            }
        }

        /// <summary>
        /// One parsed source line: names that resolve to catalogue objects, sales figures, and the
        /// pack and minibrick ids used for export.
        /// </summary>
        protected internal class RawData
        {
            public string Atc4 { get; set; }

            public string Atc5 { get; set; }

            public string Molecule { get; set; }

            public string Manufacturer { get; set; }

            public string SuklCode { get; set; }

            public string Product { get; set; }

            public string Pack { get; set; }

            public string Territory { get; set; }

            public string Brick { get; set; }

            public string Minibrick { get; set; }

            public DateTime Month { get; set; }

            public int Units { get; set; }

            public decimal Value { get; set; }

            public decimal Dot { get; set; }

            /// <summary>
            /// Null parts become empty in the interpolation, matching the empty segments that
            /// InitEnums builds for stored packs.
            /// </summary>
            public string UniquePackKey => $"{Atc4}|{Atc5}|{Molecule}|{Manufacturer}|{Product}|{Pack}";

            public Guid MiniBrickId { get; set; }

            public Guid PackId { get; set; }
        }
    }
}
