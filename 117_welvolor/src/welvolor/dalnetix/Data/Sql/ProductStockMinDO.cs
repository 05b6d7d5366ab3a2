/*
 * A read-only mapping for the PRODUCTSTOCKMIN table (number 612). Each known column is copied onto
 * a ProductStockMinVO: its id, a product reference, a Min value and ValidFrom/ValidTo dates.
 * Building save parameters throws NotSupportedException.
 */
using System;
using Microsoft.Data.SqlClient;

using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql
{
    public class ProductStockMinDO : BaseDOgeneric<ProductStockMinDO, ProductStockMinVO>
    {
        protected override int TableNo
        {
            get { return 612; }
        }

        protected override string TableName
        {
            get { return "PRODUCTSTOCKMIN"; }
        }

        /// <summary>
        /// Unknown column names fall through the switch and leave the object unchanged. The product
        /// column holds only a Guid, so a new ProductVO is constructed from it instead of reading
        /// product data here.
        /// </summary>
        public override void PopulateColumn(ProductStockMinVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0612":
                    vo.Id = (Guid)value;
                    break;

                case "ID_0600_PRODUCT":
                    vo.Product = new ProductVO((Guid)value);
                    break;
                // The value is unboxed straight to int, so a value boxed as any other numeric
                // type, such as long, fails with InvalidCastException.
                case "MIN_0612":
                    vo.Min = (int)value;
                    break;
                case "VALIDFROM_0612":
                    vo.ValidFrom = (DateTime)value;
                    break;
                case "VALIDTO_0612":
                    vo.ValidTo = (DateTime)value;
                    break;
            }
        }
        protected override System.Collections.Generic.List<SqlParameter> PrepareSaveParameters(ProductStockMinVO values)
        {
            // These rows are only read here.
            throw new System.NotSupportedException("Saving product stock minimums is not supported.");
        }
    }
}
