/*
 * Imports product prices from an Excel sheet in which each row gives a start date, a SKU matched
 * against the SAP code of active products, and up to five price columns, one per price type.
 * Product and price type lookups are built once in the constructor. ValidateStructure checks the
 * header row and fixes the currency, so it must run before Read. Read turns rows into per-type
 * prices, drops repeats, chains their validity periods and reconciles them with stored prices,
 * yielding Create, Update, Delete or Failed records. Convert then maps each record to an export
 * record.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Syncfusion.XlsIO;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Cyrora.CZ
{
    public class G2nProductPricesProvider : BaseFileInputProvider
    {
        /// <summary>
        /// Signals a problem in a single row; Read catches it and emits a failed record for that
        /// row, while InvalidImportFileException stops the whole import.
        /// </summary>
        public class InvalidProductPriceException : Exception
        {
            public InvalidProductPriceException(string message)
                : base(message) { }
        }

        private readonly List<ProductPriceTypeVO> PriceTypes;

        private readonly
            Dictionary<string, ProductPriceTypeVO> PriceTypesRepository;

        private readonly Dictionary<string, ProductVO> Products;
        private string priceCurrency;

        public readonly string[] MandatoryColumns =
        {
            ExcelColumns.Date,
            ExcelColumns.SkuId,
            ExcelColumns.ProductPrice,
            ExcelColumns.ProductPriceTypeA,
            ExcelColumns.ProductPriceTypeB,
            ExcelColumns.ProductPriceTypeC,
            ExcelColumns.ProductPriceTypeD
        };

        /// <summary>
        /// Maps each price type key to the header of the sheet column holding that type's price;
        /// CreateProductPrice looks up the cell through it.
        /// </summary>
        private static readonly Dictionary<string, string> PriceColumnsMap =
            new Dictionary<string, string>
            {
                { "ProductionPrice", ExcelColumns.ProductPrice },
                { "APrice", ExcelColumns.ProductPriceTypeA },
                { "BPrice", ExcelColumns.ProductPriceTypeB },
                { "CPrice", ExcelColumns.ProductPriceTypeC },
                { "DPrice", ExcelColumns.ProductPriceTypeD }
            };

        public static IEnumerable<string> PriceTypeKeys
        {
            get { return PriceColumnsMap.Keys; }
        }

        public G2nProductPricesProvider()
        {
            // Products without a SAP code are left out, and for a SAP code shared by several
            // active products the first one listed wins, so the lookup never fails on duplicate
            // keys.
            Products =
                ProductBO.ListActive()
                    .Where(product => !string.IsNullOrEmpty(product.SAP))
                    .GroupBy(product => product.SAP)
                    .Select(group => group.First())
                    .ToDictionary(product => product.SAP);

            // Only types whose key appears in PriceColumnsMap are kept, which guarantees the map
            // lookup in CreateProductPrice finds a column; ToDictionary would throw if two stored
            // types shared a key.
            PriceTypesRepository =
                new TypeBO<ProductPriceTypeVO>().List()
                    .Where(type => PriceTypeKeys.Any(key => key == type.TypeKey))
                    .ToDictionary(pp => pp.TypeKey);

            PriceTypes = new TypeBO<ProductPriceTypeVO>().List()
                .Where(
                    type =>
                        PriceTypeKeys.Any(
                            key => key == type.TypeKey))
                .ToList();
        }

        public override void ValidateStructure()
        {
            // Only the first row is checked, at fixed positions: indexes 0 and 1 and then 3 to 7,
            // so the column at index 2 may hold anything.
            IWorksheet sheet =
                ExcelUtil.OpenSheet(LocalFile, null, null);

            CheckHeaderColumn(sheet.Rows[0].Cells[0].Value,
                ExcelColumns.Date);

            CheckHeaderColumn(sheet.Rows[0].Cells[1].Value,
                ExcelColumns.SkuId);

            CheckHeaderColumn(sheet.Rows[0].Cells[3].Value,
                ExcelColumns.ProductPrice);
            CheckHeaderColumn(sheet.Rows[0].Cells[4].Value,
                ExcelColumns.ProductPriceTypeA);
            CheckHeaderColumn(sheet.Rows[0].Cells[5].Value,
                ExcelColumns.ProductPriceTypeB);
            CheckHeaderColumn(sheet.Rows[0].Cells[6].Value,
                ExcelColumns.ProductPriceTypeC);
            CheckHeaderColumn(sheet.Rows[0].Cells[7].Value,
                ExcelColumns.ProductPriceTypeD);

            // CreateProductPrice stamps every imported price with this currency and
            // GetValidityCollisionProductPrices filters stored prices by it, so Read depends on
            // this having run.
            priceCurrency = CurrencyBO.getPrimaryCurrencyForDate(DateTime.Today).Code;
        }

        private void CheckHeaderColumn(string value, string column)
        {
            // Leading and trailing spaces are ignored and the match is case-insensitive, so "
            // skuid " passes for SKUID.
            if (string.IsNullOrEmpty(value) ||
                string.Compare(value.Trim(), column, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                throw new InvalidImportFileException(
                    string.Format("header column {0} not found at right position", column));
            }
        }

        private bool IsLastRow(DataRow row)
        {
            // Read stops at the first row with an empty date cell; any rows below it are ignored
            // even if filled.
            return row[ExcelColumns.Date] == DBNull.Value;
        }

        private bool TryParsePrice(string data, out decimal price, out string error)
        {
            price = 0;
            error = string.Empty;
            // An empty string counts as a valid price of 0; a cell that is DBNull never gets here
            // because CreateProductPrice returns first.
            if (string.IsNullOrEmpty(data))
            {
                return true;
            }
            data = data.Trim();
            // Parsing uses the current culture, so the decimal separator accepted depends on the
            // machine running the import.
            if (!decimal.TryParse(data, out price))
            {
                error = string.Format("invalid price {0}", data);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs lazily as an iterator, so its exceptions surface only while Read enumerates it
        /// inside its try block.
        /// </summary>
        private IEnumerable<ProductPriceVO> CreateProductPrices(DataRow row)
        {
            CheckNotNullColumnValue(row, ExcelColumns.Date);

            DateTime date;
            // Date parsing also follows the current culture.
            if (!DateTime.TryParse(row[ExcelColumns.Date].ToString().Trim(),
                out date))
            {
                throw new InvalidProductPriceException(
                    string.Format("invalid date {0}", row[ExcelColumns.Date]));
            }

            CheckNotNullColumnValue(row, ExcelColumns.SkuId);
            // The SKU cell is trimmed before the lookup, so trailing spaces in the sheet still
            // match the SAP key.
            if (!Products.ContainsKey(row[ExcelColumns.SkuId].ToString().Trim()))
            {
                throw new InvalidProductPriceException(
                    string.Format(
                        "product with {0} {1} not found",
                        ExcelColumns.SkuId, row[ExcelColumns.SkuId]));
            }
            ProductVO product = Products[row[ExcelColumns.SkuId].ToString().Trim()];

            // Yields at most one price per known price type; types whose cell is empty or
            // unparseable are simply left out for this row.
            foreach (ProductPriceTypeVO type in PriceTypesRepository.Values)
            {
                var productPrice = CreateProductPrice(date, product, type, row);

                if (productPrice != null)
                {
                    yield return productPrice;
                }
            }
        }

        private ProductPriceVO CreateProductPrice(DateTime validFrom, ProductVO product, ProductPriceTypeVO type, DataRow row)
        {
            // An empty cell means this row sets no price of this type.
            if (row[PriceColumnsMap[type.TypeKey]] == DBNull.Value)
            {
                return null;
            }

            decimal priceValue;
            string error;
            // The error text from TryParsePrice is not used here, so an unparseable cell just
            // leaves this type out without a failed record.
            if (!TryParsePrice(row[PriceColumnsMap[type.TypeKey]].ToString(), out priceValue, out error))
            {
                return null;
            }

            return new ProductPriceVO
            {
                Product = product,
                Price = priceValue,
                Type = type,
                ValidFrom = validFrom,
                Currency = priceCurrency
            };
        }

        private void CheckNotNullColumnValue(DataRow row, string column)
        {
            if (row.IsNull(column))
            {
                throw new InvalidProductPriceException(string.Format("{0} is null", column));
            }
        }

        /// <summary>
        /// Works as an iterator: failed row records are yielded while rows are read, and stored
        /// prices are reconciled only after the whole sheet has been parsed.
        /// </summary>
        public override IEnumerable<object> Read()
        {
            List<ProductPriceVO> productPrices = new List<ProductPriceVO>();

            foreach (DataRow row in
                ExcelUtil.Read(LocalFile, null, null).Rows)
            {
                if (IsLastRow(row))
                {
                    break;
                }

                RecordObject record = null;

                try
                {
                    var createdProductPrices = CreateProductPrices(row);
                    if (createdProductPrices == null) continue;
                    productPrices.AddRange(createdProductPrices);
                }
                catch (InvalidProductPriceException ex)
                {
                    // The failed record carries the list of prices collected so far rather than a
                    // single price; Convert then falls back to an empty ProductPriceVO for it.
                    record = new RecordObject(productPrices, RecordType.Create, RecordStatus.Failed, ex.Message);
                }

                if (record != null)
                {
                    yield return record;
                }
            }

            // Groups by type, then start date, then product; two rows giving the same product the
            // same start date abort the import, even after failed records were already yielded.
            if (productPrices.GroupBy(gbt => gbt.Type).Any(pp =>
                    pp.GroupBy(gbd => gbd.ValidFrom).Any(_pp => _pp.GroupBy(gbSkuId => gbSkuId.Product).Any(__ppg => __ppg.Count() > 1))))
            {
                throw new InvalidImportFileException("duplicit SKUID for same date");
            }

            productPrices = SkipSamePrices(productPrices).ToList();
            // Sorting by start date before grouping matters: GroupBy keeps source order inside
            // each group, so every ppg below is in date order and ppg.Last() is the latest
            // imported price.
            productPrices = productPrices.OrderBy(p => p.ValidFrom).ToList();

            foreach (IGrouping<ProductVO, ProductPriceVO> products in productPrices.GroupBy(p => p.Product))
            {
                foreach (IGrouping<ProductPriceTypeVO, ProductPriceVO> ppg in products.GroupBy(p => p.Type))
                {
                    // Pairs each price with its successor and ends it the day before the successor
                    // starts; with starts on day 1, day 10 and day 20, the first ends on day 9 and
                    // the second on day 19, while the last gets no ValidTo here. ToList forces the
                    // lazy Zip to run.
                    ppg.Skip(1)
                        .Zip(ppg, (secondPriceInOrder, firstPriceInOrder) =>
                        {
                            firstPriceInOrder.ValidTo = secondPriceInOrder.ValidFrom.AddDays(-1);
                            return firstPriceInOrder;
                        })
                        .ToList();
                }
            }

            foreach (var productPricesList in productPrices.GroupBy(p => p.Product))
            {
                ProductVO product = productPricesList.Key;

                foreach (var ppg in productPricesList.GroupBy(p => p.Type))
                {
                    ProductPriceTypeVO type = ppg.Key;

                    DateTime minValidFrom = ppg.Min(p => p.ValidFrom);
                    DateTime maxValidTo = ppg.Max(p => p.ValidTo);

                    if (minValidFrom == DateTime.MinValue)
                    {
                        throw new InvalidOperationException();
                    }

                    // Imported prices whose Id ends up here are covered by an existing stored
                    // price and are not created again.
                    Dictionary<Guid, ProductPriceVO> updateProductPrices = new Dictionary<Guid, ProductPriceVO>();

                    var lastProductPrice = ppg.Last();

                    foreach (
                        ProductPriceVO collidingProductPriceTmp in
                            GetValidityCollisionProductPrices(product, type, minValidFrom, maxValidTo))
                    {
                        ProductPriceVO updateProductPrice = null;

                        // An open-ended stored price that starts on the same date as the latest
                        // imported price and has the same amount stays as it is, and the latest
                        // imported price is not created.
                        if (LetLastPriceUnchanged(collidingProductPriceTmp, ppg) 
                            && collidingProductPriceTmp.ValidFrom == ppg.Last().ValidFrom)
                        {
                            updateProductPrices.Add(lastProductPrice.Id, lastProductPrice);
                        }
                        else if (collidingProductPriceTmp.ValidFrom < minValidFrom)
                        {
                            collidingProductPriceTmp.ValidTo = minValidFrom.AddDays(-1);
                            yield return new RecordObject(collidingProductPriceTmp, 
                                RecordType.Update);
                        }
                        else if (ShouldBeUpdated(collidingProductPriceTmp, ppg, out updateProductPrice))
                        {
                            updateProductPrices.Add(updateProductPrice.Id, updateProductPrice);

                            if (!ArePricesEqual(collidingProductPriceTmp, updateProductPrice)
                                || (collidingProductPriceTmp.ValidFrom != ppg.Last().ValidFrom))
                            {
                                collidingProductPriceTmp.Price = updateProductPrice.Price;
                                yield return new RecordObject(collidingProductPriceTmp,
                                    RecordType.Update);
                            }
                        }
                        else
                        {
                            // A stored price starting within the imported range but with no
                            // exact-period match among the imported prices is removed.
                            yield return new RecordObject(collidingProductPriceTmp, 
                                RecordType.Delete);
                        }
                    }

                    // Whatever imported prices were not matched to a stored one become new
                    // records.
                    foreach (ProductPriceVO productPrice in
                        ppg.Where(pp => !updateProductPrices.ContainsKey(pp.Id)))
                    {
                        yield return new RecordObject(productPrice, RecordType.Create);
                    }
                }
            }
        }

        /// <summary>
        /// True only for an open-ended stored price whose amount equals the latest imported price
        /// and that no imported price starting on or after it contradicts.
        /// </summary>
        private bool LetLastPriceUnchanged(ProductPriceVO collidingPrice, 
            IEnumerable<ProductPriceVO> productPrices)
        {
            return IsLatestPrice(collidingPrice)
                   && IsLatestPriceSame(collidingPrice, productPrices)
                   && IsNoDifferentPricesBetween(collidingPrice, productPrices);
        }

        private bool IsLatestPriceSame(ProductPriceVO collidingPrice, IEnumerable<ProductPriceVO> productPrices)
        {
            if (productPrices == null)
            {
                return false;
            }

            var latestPrice = productPrices.LastOrDefault();

            if (latestPrice == null)
            {
                return false;
            }

            return ArePricesEqual(collidingPrice, latestPrice);
        }

        private bool IsNoDifferentPricesBetween(ProductPriceVO collidingPrice, IEnumerable<ProductPriceVO> productPrices)
        {
            // Looks for any imported price that starts on or after the stored one and has a
            // different amount; finding none means the stored amount still holds.
            return productPrices.LastOrDefault(pp => !ArePricesEqual(pp, collidingPrice) 
                   && pp.ValidFrom >= collidingPrice.ValidFrom) == null;
        }

        private IEnumerable<ProductPriceVO> GetValidityCollisionProductPrices(ProductVO product, ProductPriceTypeVO type,
            DateTime from, DateTime to)
        {
            // Stored prices with ValidTo left at MinValue are treated as open-ended by setting
            // MaxValue, which IsLatestPrice relies on. Changes made later in Read go to these
            // loaded objects, which become the Update records.
            return ProductPriceBO.ListAll(product, type)
                .Select(pp =>
                {
                    if (pp.ValidTo == DateTime.MinValue)
                    {
                        pp.ValidTo = DateTime.MaxValue;
                    }
                    return pp;
                })
                .Where(pp => from <= pp.ValidFrom || pp.ValidTo >= from)
                .Where(p => p.Currency == priceCurrency)
                .OrderBy(p => p.ValidFrom);
        }

        /// <summary>
        /// Within each product and type, in start date order, a price equal to the one just before
        /// it is dropped: amounts 10, 10, 12, 10 keep the first 10, then 12, then the last 10.
        /// </summary>
        private IEnumerable<ProductPriceVO> SkipSamePrices(IEnumerable<ProductPriceVO> prices)
        {
            if (prices == null)
            {
                yield break;
            }

            foreach (var productPricesList in prices.OrderBy(p => p.CreatedDate).GroupBy(p => p.Product.Id))
            {
                foreach (var ppg in productPricesList.GroupBy(p => p.Type.Id))
                {
                    ProductPriceVO lastPriceInSame = null;

                    foreach (ProductPriceVO price in ppg.OrderBy(p => p.ValidFrom))
                    {
                        if (lastPriceInSame == null || !ArePricesEqual(lastPriceInSame, price))
                        {
                            yield return price;
                        }

                        // Updated even for a dropped price, so each price is compared with its
                        // direct predecessor rather than the last one kept.
                        lastPriceInSame = price;
                    }
                }
            }
        }

        private bool IsLatestPrice(ProductPriceVO price)
        {
            return price.ValidTo == DateTime.MaxValue;
        }

        private bool ShouldBeValidToUpdated(ProductPriceVO price, DateTime minimumValidFrom)
        {
            if (minimumValidFrom == DateTime.MinValue)
            {
                return false;
            }
            return price.IsValidInclusive(minimumValidFrom) &&
                   price.ValidTo >= minimumValidFrom &&
                   price.ValidFrom < minimumValidFrom;
        }

        private bool ShouldBeValidFromUpdated(ProductPriceVO price, DateTime maximumValidTo)
        {
            if (maximumValidTo == DateTime.MaxValue)
            {
                return false;
            }

            return price.IsValidInclusive(maximumValidTo) &&
                   price.ValidFrom <= maximumValidTo &&
                   price.ValidTo > maximumValidTo;
        }

        private bool ShouldBeUpdated(ProductPriceVO collidingProductPrice,
            IEnumerable<ProductPriceVO> createProductPrices, out ProductPriceVO updateProductPrice)
        {
            updateProductPrice =
                createProductPrices.FirstOrDefault(pp => AreEqualForUpdate(pp, collidingProductPrice));

            return updateProductPrice != null;
        }

        private bool ShouldBeDeleted(ProductPriceVO collidingProductPrice, 
            DateTime minValidFrom, DateTime maxValidTo)
        {
            return minValidFrom <= collidingProductPrice.ValidFrom
                   && maxValidTo >= collidingProductPrice.ValidTo;
        }

        /// <summary>
        /// Compares type, currency and period but not the product or the amount; Read only calls it
        /// within one product's prices.
        /// </summary>
        private bool AreEqualForUpdate(ProductPriceVO productPriceA, ProductPriceVO productPriceB)
        {
            return productPriceA.Type.Id == productPriceB.Type.Id &&
                   productPriceA.Currency == productPriceB.Currency &&
                   productPriceA.ValidFrom == productPriceB.ValidFrom &&
                   productPriceA.ValidTo == productPriceB.ValidTo;
        }

        private bool ArePricesEqual(ProductPriceVO productPriceA, ProductPriceVO productPriceB)
        {
            return productPriceA.Price == productPriceB.Price;
        }

        /// <summary>
        /// Failed records keep their message; other records get the import user and timestamps and
        /// a flag of "D" for deletions or "A" otherwise.
        /// </summary>
        public override ExportRecord Convert(object record)
        {
            RecordObject recordObject;
            ProductPriceVO productPrice;
            ExportRecord<ProductPriceVO> result;

            recordObject = (RecordObject)record;
            productPrice = recordObject.Object as ProductPriceVO ?? new ProductPriceVO();

            result = new ExportRecord<ProductPriceVO>
            {
                Object = productPrice,
                ProcessFileId = LocalFileId,
                BeType = 606
            };

            if (recordObject.Status == RecordStatus.Failed)
            {
                result.Status = RecordStatus.Failed;
                result.Message = recordObject.Message;
                return result;
            }
            else
            {
                productPrice.Flag = 
                    recordObject.Record == RecordType.Delete ?
                    productPrice.Flag = "D" : productPrice.Flag = "A";

                if (recordObject.Record == RecordType.Create)
                {
                    productPrice.CreatedUser = "G2N Product Price Import";
                    productPrice.CreatedDate = DateTime.Now;
                }

                productPrice.ChangedDate = DateTime.Now;
                productPrice.ChangedUser = "G2N Product Price Import";

                result.DalnetixId = productPrice.Id;
                // Deletions are also sent with Update status, so the "D" flag is what marks them
                // for removal.
                result.Status =
                    recordObject.Record == RecordType.Create
                        ? RecordStatus.Insert
                        : RecordStatus.Update;
            }

            return result;
        }

        public override void GatherData()
        {
        }

        /// <summary>
        /// Header texts that must appear in the first row of the sheet; the price headers are tied
        /// to type keys through PriceColumnsMap.
        /// </summary>
        public class ExcelColumns
        {
            public const string Date = "Datum od";
            public const string SkuId = "SKUID";
            public const string ProductPrice = "CV";
            public const string ProductPriceTypeA = "A";
            public const string ProductPriceTypeB = "B";
            public const string ProductPriceTypeC = "C";
            public const string ProductPriceTypeD = "D";
        }
    }
}
