using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Data.Sql {
    /// <summary>
    /// Reads manufacturers from table 5040 into ManufacturerVO objects through stored procedures
    /// and one direct query. Unlike the other data classes here, it extends BaseDO directly and
    /// does its own column mapping in PopulateVO. Every list and lookup method funnels its rows
    /// through that single mapping. The one exception is GetProducsForManufacturer, which hands its
    /// rows to ProductDO.
    /// </summary>
    public class ManufacturerDO : BaseDO {

        public static ManufacturerDO instance;
        /// <summary>
        /// The single instance is created on the first read of Instance and reused afterwards. The
        /// constructor is private, so no other code can call new on this class.
        /// </summary>
        public static ManufacturerDO Instance {
            get {
                if(instance == null) {
                    instance = new ManufacturerDO();
                }
                return instance;
            }
        }
        private ManufacturerDO() {
        }

        /// <summary>
        /// Populates the specified value object from a specific data row.
        /// </summary>
        /// <param name="vo">The vo.</param>
        /// <param name="dr">The dr.</param>
        public void PopulateVO(ManufacturerVO vo, DataRow dr) {
            // Columns holding DBNull are skipped, so the matching properties keep whatever value
            // the object already had.
            foreach(DataColumn dc in dr.Table.Columns) {
                if(dr[dc] == DBNull.Value) {
                    continue;
                }

                // Base fields are applied for every non-null column before the
                // manufacturer-specific switch runs. Column names the switch does not list are
                // still handled there.
                populateBaseValueObject(vo, dc, dr);
                switch(dc.ColumnName) {
                    case "ID_5040":
                        vo.Id = (Guid)dr[dc];
                        break;
                    case "NAME_5040":
                        vo.Name = dr[dc].ToString();
                        break;
                    case "ADDLINE1_5040":
                        vo.Street = dr[dc].ToString();
                        break;
                    case "ZIP_5040":
                        vo.Zip = dr[dc].ToString();
                        break;
                    case "CITY_5040":
                        vo.City = dr[dc].ToString();
                        break;
                    case "NOTE_5040":
                        vo.Note = dr[dc].ToString();
                        break;
                    case "IDNO1_5040":
                        vo.Idno1 = dr[dc].ToString();
                        break;
                }
            }
            // IsLoaded becomes true even when no column matched.
            vo.IsLoaded = true;
        }

        public IEnumerable<ManufacturerVO> GetSuppliers(Guid productGroupId) {
            try {
                var suppliers = new List<ManufacturerVO>();
                var parameters = new List<SqlParameter>();
                parameters.Add(SqlHelper.createSqlParameter("@ID_0607_PRODUCT_GROUP", SqlDbType.UniqueIdentifier, productGroupId));
                var dataSet = SqlHelper.ExecuteDataset("proc_T5040_MANUFACTURER_list_with_product_group", parameters, CommandType.StoredProcedure);
                // When there is no table or no rows, the empty list is returned at once.
                if(dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0) {
                    return suppliers;
                }
                foreach(DataRow dr in dataSet.Tables[0].Rows) {
                    var supplier = new ManufacturerVO();
                    PopulateVO(supplier, dr);
                    suppliers.Add(supplier);
                }
                // Otherwise the result is sorted by Name with the default string comparer, so a
                // null name sorts before any text.
                return suppliers.OrderBy(i => i.Name).ToList();
            } catch(Exception) {

                throw;
            }
        }

        public ManufacturerVO GetProductManufacturer(Guid productId) {
            try {
                // The object is created before the query, so a product without a manufacturer row
                // yields an empty ManufacturerVO, not null, and PopulateVO is never run on it.
                var supplier = new ManufacturerVO();
                var parameters = new List<SqlParameter>();
                parameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, productId));
                var dataSet = SqlHelper.ExecuteDataset("proc_T0600_PRODUCT_get_BRAND_MANUFACTURER", parameters, CommandType.StoredProcedure);
                if(dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0) {
                    return supplier;
                }
                // Only the first row is used. Any further rows are ignored.
                var prowRow = dataSet.Tables[0].Rows[0];
                PopulateVO(supplier, prowRow);
                return supplier;
            } catch(Exception) {

                throw;
            }
        }

        /// <summary>
        /// Lists this instance.
        /// </summary>
        /// <returns></returns>
        public List<ManufacturerVO> List() {
            var vos = new List<ManufacturerVO>();
            var dataSet = SqlHelper.ExecuteDataset("proc_T5040_MANUFACTURER_list", null, CommandType.StoredProcedure);
            // The early return fires only when a first table exists and has no rows. Otherwise the
            // rows are mapped in the order the procedure returns them, without sorting.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count == 0)
                return vos;
            foreach(DataRow dr in dataSet.Tables[0].Rows) {
                var vo = new ManufacturerVO();
                PopulateVO(vo, dr);
                vos.Add(vo);
            }
            return vos;
        }

        public IEnumerable<ManufacturerVO> ListAll() {
            var vos = new List<ManufacturerVO>();
            // This reads the table with a plain text query instead of a stored procedure,
            // returning every row and column, mapped through the same PopulateVO.
            var dataSet = SqlHelper.ExecuteDataset("SELECT * FROM [T5040_MANUFACTURER]", null, CommandType.Text);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count == 0)
                return vos;
            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                var vo = new ManufacturerVO();
                PopulateVO(vo, dr);
                vos.Add(vo);
            }
            return vos;
        }

        /// <summary>
        /// Get all the producs with the given manufacturer and type of product
        /// </summary>
        /// <param name="man"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ProductVO> GetProducsForManufacturer(ManufacturerVO man, CoTypeVO type) {
            var products = new List<ProductVO>();
            var sqlParameters = new List<SqlParameter>() {
                SqlHelper.createSqlParameter("@ID_5040_MANUFACTURER",SqlDbType.UniqueIdentifier,TelsaVio.Data.Sql.BaseDO.getParameterValue(man)),
                SqlHelper.createSqlParameter("@ID_0023_COTYPE",SqlDbType.UniqueIdentifier,TelsaVio.Data.Sql.BaseDO.getParameterValue(type)),
            };
            var dataSet = SqlHelper.ExecuteDataset("proc_T5040_MANUFACTURER_GetProducts", sqlParameters.ToArray(), CommandType.StoredProcedure);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count == 0) { return products; }

            foreach(DataRow dr in dataSet.Tables[0].Rows) {
                var prod = new ProductVO();
                // Rows are mapped by ProductDO's mapping rather than this class's, with false as
                // its third argument, so product columns never pass through PopulateVO above.
                ProductDO.Instance.PopulateVO(prod, dr, false);
                products.Add(prod);
            }
            return products;
        }
    }
}
