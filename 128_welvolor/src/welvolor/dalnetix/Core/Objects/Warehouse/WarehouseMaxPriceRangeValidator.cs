/*
 * Spring validator that checks a warehouse transaction against a configured price ceiling for the
 * selected type keys.
 */
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Data.Sql.Warehouse;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using Spring.Validation;
using System;
using System.Collections.Generic;
using System.Linq;


namespace welvolor.dalnetix.Core.Objects.Warehouse
{
    public class WarehouseMaxPriceRangeValidator : BaseSimpleValidator
    {
        public decimal MaxPrice { get; set; }
        public DateTime Since { get; set; }
        public IList<string> TypeKeys { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            if (objectToValidate == null)
                throw new ArgumentNullException("objectToValidate");

            // Any other object type throws an exception instead of giving a false result.
            if (!(objectToValidate is WarehouseTransactionBO))
                throw new ArgumentOutOfRangeException("objectToValidate", objectToValidate.GetType(), "Expects WarehouseTransactionBO type");

            WarehouseTransactionBO values = (WarehouseTransactionBO)objectToValidate;

            // Sums the values of the ProductTypePrice(Since) entries whose keys appear in
            // TypeKeys. For example, 40 and 70 under listed keys give 110, which passes only if
            // MaxPrice is at least 110.
            var res = values.ProductTypePrice(Since).Where(p => TypeKeys.Contains(p.Key)).Sum(p => p.Value) <= MaxPrice;
            return res;
        }
    }
}
