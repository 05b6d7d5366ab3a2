/*
 * Synchronises stored product prices with the rows of the Helios query result. Each row is matched
 * to products by their Idno2 value, and its price is kept, updated or inserted per product, price
 * type and validity period. Every such price is recorded in one list. If the loop finishes without
 * an exception, that list decides which stored prices of products having an Idno2 are deleted as
 * no longer present in the source.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Export.Contract;
using EServer.Utils;
using Newtonsoft.Json.Linq;
using Serilog;
using System.Globalization;

namespace Dalnetix.TOrder.Export.Custom.Middleware.Helios
{
    public class HeliosProductPriceImporter
         : HeliosBaseImporter, IOrderWorker
    {
        private readonly IProductPriceDao _productPriceDao;
        private readonly IProductDao _productDao;
        private static readonly ILogger Log = Serilog.Log.ForContext<HeliosProductPriceImporter>();

        public HeliosProductPriceImporter(
            EServerUtils eSu,
            IProductPriceDao productPriceDao,
            IProductDao productDao)
            : base(eSu, 60, "hvw_PrehledCenikCRM")
        {
            _productPriceDao = productPriceDao;
            _productDao = productDao;
        }

        /// <summary>
        /// Reads the rows through EServerUtils.HReturnList. New prices take the code of today's
        /// primary currency, which is read once before the loop.
        /// </summary>
        protected override void ProcessResult(JObject hResult)
        {
            var currencyDto = AbstractEnumerationTable<CurrencyTypes, Dalnetix.Common.Service.Contract.Dto.CurrencyDto>.ET.GetPrimaryCurrencyForDate(DateTime.Today);
            var allIncoming = new List<ProductPrice>();
            var dbProducts = _productDao.List(true)
                .Where(x => !string.IsNullOrEmpty(x.Idno2))
                .ToList();
            // An exception stops the whole loop and skips the deletion below, so a failed run
            // deletes no stored prices.
            try
            {
                foreach (dynamic item in EServerUtils.HReturnList(hResult))
                {
                    dynamic priceType;
                    // A CU of "1" selects the production price; any other value is looked up as a
                    // price level, so CU "3" reads the enumeration entry PRICELEVEL_3.
                    if (item.CU.Value == "1")
                    {
                        priceType = ProductPriceTypes.ProductionPrice;
                    }
                    else
                    {
                        priceType = AbstractEnumerationTable<ProductPriceTypes, Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto>.ET["PRICELEVEL_" + item.CU.Value];
                    }
                    // One row can match several products that share the same Idno2, and then each
                    // of them gets its own price.
                    foreach (var product in dbProducts.Where(x => x.Idno2 == item.IdZ.Value))
                    {
                        var dbKey = new ProductPricesKey(priceType.Id, true);
                        // This is a deferred query over the cached prices of this type,
                        // re-evaluated by each Where or FirstOrDefault below. A stored price
                        // matches a row when product, type and both validity dates are equal, with
                        // null equal to null for an open bound.
                        var prices = ProductPrices.ET[dbKey]
                            .Where(x => x.ProductId == product.Id);

                        DateTime? validFrom = null;
                        if (!string.IsNullOrEmpty(item.Od.Value))
                        {
                            validFrom = DateTime.Parse(item.Od.Value, CultureInfo.InvariantCulture);
                            validFrom = validFrom.ToUtcDate();
                        }

                        DateTime? validTo = null;
                        if (!string.IsNullOrEmpty(item.Do.Value))
                        {
                            validTo = DateTime.Parse(item.Do.Value, CultureInfo.InvariantCulture);
                            validTo = validTo.ToUtcDate();
                        }

                        decimal price = 0;
                        // Commas become dots before parsing, so "12,50" reads as 12.50.
                        if (!decimal.TryParse(item.C.Value.ToString().Replace(",", "."), System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out price))
                        {
                            Log.Error("Prisla cena nesla naparsovat {IdKmenZbozi}, {Cena}", item.IdZ.Value, item.C.Value);
                            // A row whose price cannot be parsed keeps the stored prices for its
                            // period by recording their ids, so the deletion step leaves them in
                            // place.
                            foreach (var keptPrice in prices.Where(x => x.ValidFrom == validFrom && x.ValidTo == validTo))
                                allIncoming.Add(new ProductPrice { Id = keptPrice.Id });
                            continue;
                        }

                        var matchedPrice = prices.FirstOrDefault(x => x.ValidFrom == validFrom && x.ValidTo == validTo);
                        if (matchedPrice != null)
                        {
                            ProductPrice updatedProductPrice = null;
                            if (matchedPrice.Price != price)
                            {
                                updatedProductPrice = _productPriceDao.Find(matchedPrice.Id, false);
                                updatedProductPrice.Price = price;
                                _productPriceDao.Save(updatedProductPrice);
                                Log.Information("Cena zaktualizovana {productId},{IdKmenZbozi},{validFrom}-{validTo}:{Cena}", product.Id, item.IdZ.Value, validFrom, validTo, item.C.Value);
                            }
                            // The deletion check compares only the Id, so an unchanged price is
                            // recorded as an object carrying just its Id.
                            allIncoming.Add(updatedProductPrice ?? new ProductPrice { Id = matchedPrice.Id });
                        }
                        else
                        {
                            var productPrice = new ProductPrice
                            {
                                ValidFrom = validFrom,
                                ValidTo = validTo,
                                Price = price,
                                Product = product,
                                PriceType = new DramerexType { Id = priceType.Id },
                                Currency = currencyDto.Code
                            };
                            // The object returned by Save is recorded, so the deletion check
                            // compares against its Id.
                            productPrice = _productPriceDao.Save(productPrice);

                            Log.Information("Cena importovana  {productId}, {IdKmenZbozi},{validFrom}-{validTo}:{Cena}", product.Id, item.IdZ.Value, validFrom, validTo, item.C.Value);

                            allIncoming.Add(productPrice);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, exc.Message);
                return;
            }

            // An empty result (no rows, or only rows failing to parse with no stored price to
            // keep) returns here so that the deletion below never wipes every price.
            if (allIncoming.Count == 0)
            {
                Log.Warning("Neprisly zadne ceny!!" + Environment.NewLine + hResult);
                return;
            }

            // Deletion covers every price type of each product in the Products enumeration with a
            // non-empty Idno2. This includes products that no row referenced, and all of their
            // prices are removed.
            var activeProducts = AbstractEnumerationTable<Products, Dalnetix.Product.Service.Contract.Dto.ProductDto>.ET
                .Where(x => !string.IsNullOrEmpty(x.Idno2))
                .Select(x => x.Id)
                .ToList();

            // All stored prices are loaded and filtered in memory; each one not recorded in
            // allIncoming is deleted.
            var existingPrices = _productPriceDao.List(true).ToList()
                .Where(x => activeProducts.Contains(x.Product.Id))
                .Where(x => !allIncoming.Any(inc => inc.Id == x.Id))
                .ToList();
            foreach (var item in existingPrices)
                _productPriceDao.Delete(item);
        }
    }
}
