/*
 * Product batch business object built on the generic BaseBO. It adds lookups that attach the full
 * product from ProductSL to each batch. GetBatchesForProduct feeds IsUnique, which rejects a batch
 * whose key fields all match another batch of the same product.
 */
using System.Collections.Generic;
using System.Linq;
using dalnetix.Data.Sql.Warehouse;
using global::dalnetix.Core.Values.Warehouse;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects.Warehouse
{
    public class ProductBatchBO : BaseBO<ProductBatchVO, ProductBatchDO>
    {
        public ProductBatchBO()
            : base()
        {
        }

        public ProductBatchBO(ProductBatchVO values)
            : base(values)
        {
        }

        public static IEnumerable<ProductBatchVO> GetBatchesForProduct(ProductVO product)
        {
            ProductVO fullProduct = ProductSL.Instance.getItemById(product.Id);

            // Filtering and product replacement run lazily on enumeration, and each matching batch
            // object is changed in place to point at fullProduct.
            return ProductBatchDO.Instance.List().Where(b => b.Product.Id == product.Id).Select(b => { b.Product = fullProduct; return b; });
        }

        public static List<ProductBatchVO> ListLoaded()
        {
            var v = BaseBO<ProductBatchVO, ProductBatchDO>.List().ToList();
            foreach (var i in v)
            {
                i.Product = ProductSL.Instance.getItemById(i.Product.Id);
            }
            return v;
        }

        public bool IsUnique()
        {
            // The batch's own id is excluded so that a batch already saved does not match itself.
            return !GetBatchesForProduct(Values.Product).Any(
                b => b.Id != Values.Id &&
                     b.ExpirationDate == Values.ExpirationDate &&
                     StringEqual(b.Batch, Values.Batch) &&
                     StringEqual(b.SAPNumber, Values.SAPNumber) &&
                     b.CheckpointDate == Values.CheckpointDate);
        }

        private static bool StringEqual(string a, string b)
        {
            // Null and empty strings count as equal, so a batch number of null and one of "" are
            // treated as duplicates.
            return (a == b || (a == null && b == string.Empty) || (a == string.Empty && b == null));
        }
    }
}
