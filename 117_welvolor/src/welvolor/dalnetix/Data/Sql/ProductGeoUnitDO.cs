/*
 * Maps rows of the PRODUCTGEOUNIT table, which pair a product with a geo unit and a local name, to
 * ProductGeoUnitVO objects, and builds the parameters used to save them. PopulateColumn is the
 * read hook and PrepareSaveParameters the write hook.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using System.Data;

namespace welvolor.dalnetix.Data.Sql
{
    public class ProductGeoUnitDO : BaseDOgeneric<ProductGeoUnitDO, ProductGeoUnitVO>
    {
        protected override int TableNo
        {
            get { return 617; }
        }

        protected override string TableName
        {
            get { return "PRODUCTGEOUNIT"; }
        }

        public override void PopulateColumn(ProductGeoUnitVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0617":
                    vo.Id = (System.Guid)value;
                    break;
                case "LOCALNAME_0617":
                    // A direct string cast is used here, so a non-string value throws instead of
                    // being converted with ToString as in the other DOs.
                    vo.LocalName = (String)value;
                    break;
                case "ID_0110_GEOUNIT":
                    // The geo unit and the product are VOs built from their ids alone.
                    vo.GeoUnit = new GeoUnitVO((System.Guid)value);
                    break;
                case "ID_0600_PRODUCT":
                    vo.Product = new ProductVO((System.Guid)value);
                    break;
                default:
                    break;
            }
        }
        protected override List<SqlParameter> PrepareSaveParameters(ProductGeoUnitVO values)
        {
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0617", SqlDbType.UniqueIdentifier, values.Id));
            // The local name is sent as NVarChar with a declared length of 500.
            sqlParameters.Add(SqlHelper.createSqlParameter("@LOCALNAME_0617", SqlDbType.NVarChar, 500, values.LocalName));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, getParameterValue(values.GeoUnit)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(values.Product)));

            return sqlParameters;
        }
    }
}
