/*
 * Maps rows of the PRODUCTBATCH table (number 613) to ProductBatchVO and builds the SQL parameters
 * for saving one. The overrides plug these table details and mappings into the generic base class.
 * Each save parameter name is the matching column name with an @ prefix, so reading and writing
 * use the same names. Product and date columns are handled specially, while the remaining columns
 * are plain casts.
 */
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Data.Sql;
using dalnetix.Core.Values.Warehouse;
using System;

namespace dalnetix.Data.Sql.Warehouse
{
    public class ProductBatchDO : BaseDOgeneric<ProductBatchDO, ProductBatchVO>
    {

        /// <summary>
        /// Table number
        /// </summary>
        protected override int TableNo
        {
            get { return 613; }
        }

        /// <summary>
        /// Table name
        /// </summary>
        protected override string TableName
        {
            get { return "PRODUCTBATCH"; }
        }

        /// <summary>
        /// Populates the column value for the specified value object
        /// </summary>
        /// <param name="vo">The value object being populated.</param>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="value">The column value.</param>
        public override void PopulateColumn(ProductBatchVO vo, string columnName, object value)
        {
            // Columns not named in the switch are ignored, and the cast in each case assumes the
            // column holds that exact type.
            switch (columnName)
            {
                case "ID_0613":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0600_PRODUCT":
                    // Only the product id is set on a new ProductVO here. The product's other
                    // fields are not loaded by this mapping.
                    vo.Product = new ProductVO((Guid)value);
                    break;
                case "BATCH_0613":
                    vo.Batch = (string)value;
                    break;
                case "SAPNUMBER_0613":
                    vo.SAPNumber = (string)value;
                    break;
                case "EXPIRATIONDATE_0613":
                    vo.ExpirationDate = getDateTimeValue(value);
                    break;
                case "CHECKPOINTDATE_0613":
                    vo.CheckpointDate = getDateTimeValue(value);
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(ProductBatchVO values)
        {

            // The id parameter is taken from the whole VO, and the product parameter from the
            // ProductVO, both through getParameterValue. The two dates are passed as they are,
            // without getParameterValue.
            List<SqlParameter> parameters = new List<SqlParameter>()
            {
                SqlHelper.createSqlParameter("@ID_0613", SqlDbType.UniqueIdentifier, getParameterValue(values)),
                SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(values.Product)),
                SqlHelper.createSqlParameter("@BATCH_0613", SqlDbType.NVarChar, getParameterValue(values.Batch)),
                SqlHelper.createSqlParameter("@SAPNUMBER_0613", SqlDbType.NVarChar, getParameterValue(values.SAPNumber)),
                SqlHelper.createSqlParameter("@EXPIRATIONDATE_0613", SqlDbType.DateTime, values.ExpirationDate),
                SqlHelper.createSqlParameter("@CHECKPOINTDATE_0613", SqlDbType.DateTime, values.CheckpointDate)
            };

            return parameters;
        }
    }
}
