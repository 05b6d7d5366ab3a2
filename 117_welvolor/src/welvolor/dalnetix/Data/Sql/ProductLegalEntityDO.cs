/*
 * Maps one product–legal-entity row to and from its value object and gives the base data-object
 * class the table number and name it works with. PopulateColumn fills a ProductLegalEntityVO one
 * column at a time. Foreign-key columns become new reference objects that carry only the Guid.
 * PrepareSaveParameters builds the matching SQL parameters for a save, so the column and parameter
 * names in both methods must stay in step.
 */
using System;

using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System.Data;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    public class ProductLegalEntityDO : BaseDOgeneric<ProductLegalEntityDO, ProductLegalEntityVO>
    {
		protected override int TableNo
        {
			get { return 618; }
        }

        protected override string TableName
        {
			get { return "PRODUCTLEGENTITY"; }
        }

        /// <summary>
        /// Column names not listed fall through the switch and are ignored. Each value is cast
        /// directly, so it must already be the exact CLR type (Guid or string), or the cast throws
        /// InvalidCastException.
        /// </summary>
        public override void PopulateColumn(ProductLegalEntityVO vo, string columnName, Object value)
        {
            switch (columnName)
            {
                case "ID_0618":					vo.Id = (Guid)value;							break;
                case "ID_0600_PRODUCT":         vo.Product = new ProductVO((Guid)value);       break;
                case "ID_0110_GEOUNIT":         vo.GeoUnit = new GeoUnitVO((Guid)value);        break;
                case "ID_0023_LEGALENTITY":		vo.LegalEntity = new LegalEntityVO((Guid)value);    break;
                case "ID_5040_MANUFACTURER":    vo.Supplier = new ManufacturerVO((Guid)value);  break;
                case "LOCALSKU_0618":            vo.LocalSKU = (string)value;                     break;
                case "IDNO1_0618":              vo.Idno1 = (string)value;                       break;
            }
        }

        /// <summary>
        /// References are passed through getParameterValue rather than read as .Id here. The two
        /// text columns are limited to 250 characters by their NVarChar size.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(ProductLegalEntityVO values)
        {
            List<SqlParameter> list = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0618", SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@LOCALSKU_0618", SqlDbType.NVarChar, 250, values.LocalSKU),
                SqlHelper.createSqlParameter("@IDNO1_0618", SqlDbType.NVarChar, 250, values.Idno1),
                SqlHelper.createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, getParameterValue(values.GeoUnit)), 
                SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(values.Product)), 
                SqlHelper.createSqlParameter("@ID_0023_LEGALENTITY", SqlDbType.UniqueIdentifier, getParameterValue(values.LegalEntity)), 
                SqlHelper.createSqlParameter("@ID_5040_MANUFACTURER", SqlDbType.UniqueIdentifier, getParameterValue(values.Supplier))
            };
            return list;
        }
    }
}
