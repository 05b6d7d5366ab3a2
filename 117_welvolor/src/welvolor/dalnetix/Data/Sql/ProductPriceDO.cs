/*
 * Reads and writes product prices through stored procedures and plain SQL text, turning result
 * rows into ProductPriceVO objects. Every reader goes through populateVO. Its flag decides whether
 * the base fields are copied and whether the VO is marked as loaded. Saves pass the id as an
 * InputOutput parameter and copy the returned value back into the VO, so the id parameter must
 * stay first in the list. Instance hands out one shared object, created on first use.
 * ListWithProductAndBrand also calls the product and brand data objects to fill nested objects
 * from the same rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using System.Data;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql
{
    public class ProductPriceDO : BaseDO
    {
        /// <summary>
        /// Backing field for Instance; it stays null until the first access.
        /// </summary>
        private static ProductPriceDO _instance = null;

        public static ProductPriceDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ProductPriceDO();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Fills only the price columns, and leaves IsLoaded false because populateBaseVO is false.
        /// </summary>
        public void populateVO(ProductPriceVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Columns holding DBNull are skipped, so the matching properties keep whatever the VO
        /// already held, and unknown columns are ignored. With populateBaseVO true, populateBaseVO
        /// copies the base fields first and IsLoaded ends as true; otherwise IsLoaded ends as
        /// false.
        /// </summary>
        public void populateVO(ProductPriceVO vo, DataRow dr, bool populateBaseVO)
        {
            if (populateBaseVO)
            {
                this.populateBaseVO(vo, dr);
            }

            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    switch (dc.ColumnName)
                    {
                        case "ID_0606"               : vo.Id              = (Guid)  dr[dc];		break;
                        case "ID_0600_PRODUCT"       : vo.Product         = new ProductVO((Guid)  dr[dc]);	break;
                        case "ID_0023_PRICETYPE"     : vo.Type            = new ProductPriceTypeVO((Guid)  dr[dc]);  break;
                        // Convert is used here instead of a cast, so any convertible numeric or
                        // date type in the column works.
                        case "PRICE_0606"            : vo.Price           = Convert.ToDecimal(dr[dc]);         break;
                        case "CURRENCY_0606"         : vo.Currency        = dr[dc].ToString();	break;
                        case "VALIDFROM_0606"        : vo.ValidFrom       = Convert.ToDateTime(dr[dc]);	break;
                        case "VALIDTO_0606"          : vo.ValidTo         = Convert.ToDateTime(dr[dc]);        break;
                        case "ID_0110_GEOUNIT"       : var id = (Guid?)dr[dc]; if (id is not null) vo.GeoUnit = new GeoUnitVO(id.Value); break;
                        case "IDNO1_0600"            : vo.Idno1 = dr[dc].ToString(); break;
                        case "IDNO2_0600"            : vo.Idno2 = dr[dc].ToString(); break;
                        case "IDNO3_0600"            : vo.Idno3 = dr[dc].ToString(); break;
                        default: break;
                    }
                }
            }

            vo.IsLoaded = populateBaseVO;
        }

        public bool save(ProductPriceVO pVO, UserVO pChangeUser)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            list.Add(SqlHelper.createSqlParameter("@ID_0606", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            list.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Product))); 
            list.Add(SqlHelper.createSqlParameter("@ID_0023_PRICETYPE", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Type))); 
            // Price goes as Money and the currency as a fixed three-character Char.
            list.Add(SqlHelper.createSqlParameter("@PRICE_0606", SqlDbType.Money, pVO.Price)); 
            list.Add(SqlHelper.createSqlParameter("@CURRENCY_0606", SqlDbType.Char, 3, pVO.Currency));
            list.Add(SqlHelper.createSqlParameter("@VALIDFROM_0606", SqlDbType.DateTime, getParameterValue(pVO.ValidFrom))); 
            list.Add(SqlHelper.createSqlParameter("@VALIDTO_0606", SqlDbType.DateTime, getParameterValue(pVO.ValidTo))); 
            list.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            list.Add(SqlHelper.createSqlParameter("@ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.GeoUnit)));
            list.Add(SqlHelper.createSqlParameter("@IDNO1_0606", SqlDbType.NVarChar, 100, pVO.Idno1));

            SqlHelper.ExecuteNonQuery("proc_T0606_PRODUCTPRICE_save", list.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT); 
            pVO.Id = (Guid)list[0].Value;

            return true;
        }

        /// <summary>
        /// Each field list is joined into one comma-separated string, for example ["A","B"] becomes
        /// "A,B". The result is null when no dataset or no table comes back, so callers must check
        /// for null.
        /// </summary>
        public DataSet Search(List<string> fields, List<string> productProfilesFields, bool filterOnlySalesProducts, bool allCurrencies)
        {
            var list = new List<SqlParameter>();
            list.Add(SqlHelper.createSqlParameter("@fields", SqlDbType.NVarChar, string.Join(",", fields)));
            list.Add(SqlHelper.createSqlParameter("@productProfilesFields", SqlDbType.NVarChar, string.Join(",", productProfilesFields)));
            list.Add(SqlHelper.createSqlParameter("@filterOnlySalesProducts", SqlDbType.Bit, filterOnlySalesProducts));
            list.Add(SqlHelper.createSqlParameter("@allCurrencies", SqlDbType.Bit, getParameterValue(allCurrencies)));

            DataSet dsResult = SqlHelper.ExecuteDataset("proc_T0606_PRODUCTPRICE_search", list, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (dsResult == null || dsResult.Tables.Count == 0)
            {
                return null;
            }

            return dsResult;
        }

        public bool SyncSave(ProductPriceVO pVO)
        {
            var list = new List<SqlParameter>();
            list.Add(SqlHelper.createSqlParameter("@ID_5006", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            list.Add(SqlHelper.createSqlParameter("@ID_0606", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            list.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Product)));
            list.Add(SqlHelper.createSqlParameter("@ID_0023_PRICETYPE", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Type))); 
            list.Add(SqlHelper.createSqlParameter("@PRICE_0606", SqlDbType.Money, pVO.Price));
            list.Add(SqlHelper.createSqlParameter("@CURRENCY_0606", SqlDbType.Char, 3, pVO.Currency));
            list.Add(SqlHelper.createSqlParameter("@VALIDFROM_0606", SqlDbType.DateTime, getParameterValue(pVO.ValidFrom))); 
            list.Add(SqlHelper.createSqlParameter("@VALIDTO_0606", SqlDbType.DateTime, getParameterValue(pVO.ValidTo)));
            list.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate));
            list.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser));
            list.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate));
            list.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser));
            list.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            // Origin is turned into a single character by the VO's own convertOriginToChar before
            // being sent.
            list.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin)));


            SqlHelper.ExecuteNonQuery("proc_T0606_PRODUCTPRICE_save_sync", list.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)list[0].Value;

            return true;
        }

        /// <summary>
        /// Builds a fresh VO from the row, including base fields, then saves it through the VO
        /// overload.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                ProductPriceVO pVO = new ProductPriceVO();
                this.populateVO(pVO, pData, true);

                return this.SyncSave(pVO);
            }
            catch (Exception ex)
            {
                // Attaches the failing row to the exception under "Params" so callers can see the
                // input. The bare throw then rethrows the same exception with its original stack
                // trace.
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// Sends the id and change user to the delete procedure. The affected-row count it returns
        /// is stored in lCol but plays no part in the result, which is always true once the call
        /// completes.
        /// </summary>
        public bool delete(ProductPriceVO pVO, UserVO pChangeUser)
        {
            int lCol = 0;
            SqlParameter[] list = new SqlParameter[2];
            list[lCol++] = SqlHelper.createSqlParameter("@ID_0606", SqlDbType.UniqueIdentifier, pVO.Id);
            list[lCol++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);

            lCol = SqlHelper.ExecuteNonQuery("proc_T0606_PRODUCTPRICE_delete", list, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT); 
            return true;
        }

        /// <summary>
        /// Looks up a price by vo.Id and fills the same object in place. It returns false when the
        /// first table has no rows. Otherwise only the first row is used, with base fields, so
        /// IsLoaded becomes true.
        /// </summary>
        public bool find(ProductPriceVO vo)
        {
            SqlParameter[] list = new SqlParameter[1];
            list[0] = SqlHelper.createSqlParameter("@ID_0606", SqlDbType.UniqueIdentifier, vo.Id);

            DataSet dsResult = SqlHelper.ExecuteDataset("proc_T0606_PRODUCTPRICE_find", list, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (dsResult.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            populateVO(vo, dsResult.Tables[0].Rows[0], true);
            return true;
        }

        /// <summary>
        /// Returns null when no table comes back, and a possibly empty list otherwise. Each VO is
        /// fully loaded with its base fields.
        /// </summary>
        public List<ProductPriceVO> list(ProductVO product, ProductPriceTypeVO type, bool allCurrencies = false)
        {
            var list = new List<SqlParameter>();
            list.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(product))); 
            list.Add(SqlHelper.createSqlParameter("@ID_0023_PRICETYPE", SqlDbType.UniqueIdentifier, getParameterValue(type)));
            list.Add(SqlHelper.createSqlParameter("@allCurrencies", SqlDbType.Bit, getParameterValue(allCurrencies)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0606_PRODUCTPRICE_list", list.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0)
            {
                return null;
            }

            List<ProductPriceVO> result = new List<ProductPriceVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new ProductPriceVO();
                populateVO(vo, dr, true);
                result.Add(vo);
            }

            return result;
        }

        /// <summary>
        /// Each result row carries price, product and brand columns together. The same row is
        /// therefore passed to three populate calls: first the price, then the nested product, then
        /// its brand.
        /// </summary>
        public List<ProductPriceVO> ListWithProductAndBrand(DateTime pDate, ProductTypeVO pType, ProductPriceTypeVO pPriceType, string currency)
        {
            var list = new List<SqlParameter>();
            list.Add(SqlHelper.createSqlParameter("@ID_0023_PRODUCTTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pType)));
            list.Add(SqlHelper.createSqlParameter("@ID_0023_PRICETYPE", SqlDbType.UniqueIdentifier, getParameterValue(pPriceType)));
            list.Add(SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, getParameterValue(pDate)));
            list.Add(SqlHelper.createSqlParameter("@CURRENCY", SqlDbType.NVarChar, getParameterValue(currency)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0606_PRODUCTPRICE_list_with_product_and_brand", list.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0) return null;

            List<ProductPriceVO> result = new List<ProductPriceVO>();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new ProductPriceVO();
                populateVO(vo, dr, true);
                
                // populateVO has usually set Product from ID_0600_PRODUCT. It stays null only when
                // that column is missing or DBNull, and an empty product is then created so the
                // product columns have somewhere to go.
                if(vo.Product is null)
                {
                    vo.Product = new ProductVO();
                }
                // Passing false leaves out the product's base fields. The brand is handled the
                // same way below.
                ProductDO.Instance.PopulateVO(vo.Product, dr, false);

                if(vo.Product.Brand is null)
                {
                    vo.Product.Brand = new ProductBrandVO();
                }
                ProductBrandDO.Instance.PopulateVO(vo.Product.Brand, dr, false);

                result.Add(vo);
            }

            return result;
        }

        /// <summary>
        /// Hands the product id, cut-off date and change user to a procedure. Which rows it removes
        /// is decided there, and nothing is returned.
        /// </summary>
        public void deleteFuturePrices(Guid pProductId, DateTime pDate, UserVO pChangeUser)
        {
            var list = new List<SqlParameter>();
            list.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(pProductId)));
            list.Add(SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, getParameterValue(pDate)));
            list.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T0606_PRODUCTPRICE_delete_future", list.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Same null-on-no-table rule as Search, with allCurrencies defaulting to false.
        /// </summary>
        public DataSet actualList(bool filterOnlySalesProducts, bool allCurrencies = false)
        {
            var list = new List<SqlParameter>();
            list.Add(SqlHelper.createSqlParameter("@filterOnlySalesProducts", SqlDbType.Bit, filterOnlySalesProducts));
            list.Add(SqlHelper.createSqlParameter("@allCurrencies", SqlDbType.Bit, getParameterValue(allCurrencies)));

            DataSet dsResult = SqlHelper.ExecuteDataset("proc_T0606_PRODUCTPRICE_actualList", list, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (dsResult == null || dsResult.Tables.Count == 0)
            {
                return null;
            }

            return dsResult;
        }

        /// <summary>
        /// Uses a parameterised text query on the view rather than a procedure. product and
        /// priceType are dereferenced directly, so passing null throws NullReferenceException.
        /// Unlike list, an empty list is returned when no table comes back.
        /// </summary>
        public List<ProductPriceVO> ListAll(ProductVO product, TypeVO priceType)
        {
            var list = new List<SqlParameter>();
            list.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, product.Id));
            list.Add(SqlHelper.createSqlParameter("@ID_0023_PRICETYPE", SqlDbType.UniqueIdentifier, priceType.Id));

            List<ProductPriceVO> result = new List<ProductPriceVO>();

            DataSet ds = SqlHelper.ExecuteDataset(@"select *
from vw_T0606_PRODUCTPRICE pp
where pp.ID_0600_PRODUCT = @ID_0600_PRODUCT and pp.ID_0023_PRICETYPE = @ID_0023_PRICETYPE", list, System.Data.CommandType.Text, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0)
            {
                return result;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new ProductPriceVO();
                populateVO(vo, dr, true);
                result.Add(vo);
            }
            return result;
        }

        /// <summary>
        /// Reads every row of the price table with no filter and no parameters, and loads each one
        /// with base fields. It returns an empty list when no table comes back.
        /// </summary>
        public List<ProductPriceVO> ListAll()
        {
            List<ProductPriceVO> result = new List<ProductPriceVO>();

            DataSet ds = SqlHelper.ExecuteDataset(@"select * from T0606_PRODUCTPRICE", null, System.Data.CommandType.Text, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0)
            {
                return result;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new ProductPriceVO();
                populateVO(vo, dr, true);
                result.Add(vo);
            }

            return result;
        }
    }
}
