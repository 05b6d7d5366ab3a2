/*
 * Forwards sales-data deletion, XML import, period and date queries, institution search and vdl
 * updates unchanged to SalesDataDO, so any storage rules sit there. Its only logic of its own
 * pairs each product in a list with one price of a given type, found through a dictionary keyed by
 * product id.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values;
using System.Data;
using welvolor.dalnetix.Core.Objects;

namespace TelsaVio.Core.Objects
{
    public class SalesDataBO
    {
        private static List<ProductPriceVO> GetPriceForProducts(IEnumerable<ProductVO> productList, ProductPriceTypeVO type)
        {
            List<ProductPriceVO> prices = ProductPriceBO.list(null, type, false);
            Dictionary<Guid, ProductPriceVO> priceDict = new Dictionary<Guid, ProductPriceVO>();
            foreach (ProductPriceVO productPrice in prices)
            {
                // Only the first price seen for a product id is kept, and later prices for the
                // same id are skipped, so Add never throws on a duplicate key.
                if (!priceDict.ContainsKey(productPrice.Product.Id))
                {
                    priceDict.Add(productPrice.Product.Id, productPrice);
                }
            }

            List<ProductPriceVO> result = new List<ProductPriceVO>();

            foreach (ProductVO product in productList)
            {
                // A product with no stored price gets a fresh empty ProductPriceVO, so the result
                // always has one entry per input product, in input order; for products A and B
                // with a price only for A, the result is [A's price, empty price for B]. A matched
                // price object is the same instance held in the dictionary, and its Product is
                // overwritten with the caller's product.
                ProductPriceVO productPrice = priceDict.ContainsKey(product.Id) ? priceDict[product.Id] : new ProductPriceVO();
                productPrice.Product = product;
                result.Add(productPrice);
            }
            return result;
        }

        public static void deleteData(PeriodVO period, GeoUnitVO district)
        {
            SalesDataDO.DeleteData(period, district);
        }

        public static void DeleteData(DateTime dateFrom, DateTime dateTo, IEnumerable<GeoUnitVO> districts)
        {
            SalesDataDO.DeleteData(dateFrom, dateTo, districts);
        }

        /// <summary>
        /// The string goes to SalesDataDO.ImportFromXml as XML text, and that call's success flag
        /// is returned unchanged.
        /// </summary>
        public static bool ImportFromByteArray(string data)
        {
            return SalesDataDO.ImportFromXml(data);
        }

        public static List<PeriodVO> ListPeriodsWithData()
        {
            return SalesDataDO.ListPeriodsWithData();
        }

        /// <summary>
        /// Unlike its neighbours, this is an instance method, so callers need a SalesDataBO object
        /// to use it.
        /// </summary>
        public DataTable SearchForInstitution(Guid institutionId, SalesDataSearchDto search)
        {
            return SalesDataDO.SearchForInstitution(institutionId, search);
        }

        public static void UpdateVdl(int liveVdl, int dieVdl)
        {
            SalesDataDO.UpdateVdl(liveVdl, dieVdl);
        }

        public static DateTime? GetLastSaleDate()
        {
            return SalesDataDO.GetLastSaleDate();
        }

        public static KeyValuePair<DateTime, DateTime> GetDataRange(int vdl)
        {
            return SalesDataDO.GetDataRange(vdl);
        }

    }
}
