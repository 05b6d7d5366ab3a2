/*
 * Maps PRODUCT_COTYPE rows (table 615) onto ProductCotypeVO objects and builds the parameters for
 * saving one, both as overrides of the generic base class. Each record ties a CoType to a product
 * group and a product.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql.Finance.Contract
{
    public class ProductCoTypeDO : BaseDOgeneric<ProductCoTypeDO, ProductCotypeVO>
    {
        protected override int TableNo { get { return 615; } }
        protected override string TableName { get { return "PRODUCT_COTYPE"; } }

        /// <summary>
        /// Each Guid column becomes a new VO holding only that Id. Both product references are read
        /// from columns with the 0607 prefix and are told apart only by their suffix. Unknown
        /// columns are ignored.
        /// </summary>
        public override void PopulateColumn(ProductCotypeVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0615":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0023_COTYPE":
                    vo.Cotype = new CoTypeVO((Guid)value);
                    break;
                case "ID_0607_PRODUCTGROUP":
                    vo.ProductGroup = new ProductGroupVO((Guid)value);
                    break;
                case "ID_0607_PRODUCT":
                    vo.Product = new ProductVO((Guid)value);
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(ProductCotypeVO values)
        {
            List<SqlParameter> result = new List<SqlParameter>();
            // The Id parameter is named @ID_0615, matching the column read into the Id.
            result.Add(SqlHelper.createSqlParameter("@ID_0615", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id));
            // Cotype, ProductGroup and Product are dereferenced directly, so all three must be set
            // before saving; otherwise a NullReferenceException is thrown.
            result.Add(SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, values.Cotype.Id));
            result.Add(SqlHelper.createSqlParameter("@ID_0607_PRODUCTGROUP", SqlDbType.UniqueIdentifier, values.ProductGroup.Id));
            result.Add(SqlHelper.createSqlParameter("@ID_0607_PRODUCT", SqlDbType.UniqueIdentifier, values.Product.Id));
            return result;
        }
    }
}
