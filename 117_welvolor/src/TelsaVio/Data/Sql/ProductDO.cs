/*
 * Maps rows of the PRODUCT table (table number 600) to ProductVO objects and back, on top of the
 * generic BaseDOgeneric data-object base. Reads go through stored procedures whose DataSet rows
 * are turned into value objects by PopulateVO, while PopulateColumn handles one column at a time.
 * Writes hand the ProductVO to PrepareSaveParameters, which builds the SqlParameter list for
 * saving. Separate queries list products by brand and type or by manufacturer, fetch the next
 * sales-data id, and look up the contract type of a product or product group through TypeDO.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace TelsaVio.Data.Sql 
{
    /// <summary>
    /// Binds the base class to this data object and ProductVO, so the inherited members work on
    /// products.
    /// </summary>
    public class ProductDO:BaseDOgeneric<ProductDO, ProductVO>
    {
        protected override String TableName
        {
            get { return "PRODUCT"; }
        }

        protected override int TableNo
        {
            get { return 600; }
        }

        /// <summary>
        /// Copies one column value onto the matching ProductVO property; a column name not listed
        /// leaves the object unchanged. Foreign-key Guid columns become new VO instances that carry
        /// only the id, so brand, type, manufacturer and similar objects are not loaded with names
        /// here.
        /// </summary>
        public override void PopulateColumn(ProductVO vo, String columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0600":
                    // A direct cast needs a boxed Guid and throws InvalidCastException on any
                    // other type, including DBNull.
                    vo.Id = (Guid)value;
                    break;

                case "ID_0601_BRAND":
                    vo.Brand = new ProductBrandVO((Guid)value);

                    break;
                case "ID_0023_PRODUCTTYPE":
                    vo.Type = new ProductTypeVO((Guid)value);

                    break;

                case "NAME_0600":
                    vo.ProductName = value.ToString();
                    break;

                case "NO_0600":
                    vo.No = value.ToString();
                    break;
                    
                case "IDNO1_0600":
                    vo.IdNo1 = value.ToString();
                    break;

                case "IDNO2_0600":
                    vo.IdNo2 = value.ToString();
                    break;

                case "IDNO3_0600":
                    vo.IdNo3 = value.ToString();
                    break;

                case "SAP_0600":
                    vo.SAP = value.ToString();
                    break;

                case "EAN_0600":
                    vo.EAN = value.ToString();
                    break;

                case "SUKL_0600":
                    vo.SUKL = value.ToString();
                    break;
                    
                case "PACKAGE_0600":
                    vo.Package = Convert.ToInt32(value);
                    break;

                case "DPH_0600":
                    vo.DPH = Convert.ToSingle(value);
                    break;

                case "PIECESINPKG_0600":
                    vo.PiecesPerPkg = Convert.ToInt32(value);
                    break;

                case "ID_5000_PRODUCT":
                    vo.SalesDataId = Convert.ToInt32(value);
                    break;

                case "PRICE_0600":
                    break;

                case "DESC_0600":
                    vo.Description = value.ToString();
                    break;

                case "B2BACTIVE_0600":
                    vo.B2BActive = getBooleanValue(value);
                    break;

                case "DOSAGE_0600":
                    vo.Dosage = value.ToString();
                    break;

                case "ID_0023_DOSAGEFORM":
                    vo.DosageForm = new DosageFormTypeVO((Guid)value);
                    break;

                case "ID_0023_ATCCODE":
                    vo.AtcCode = new AtcCodeTypeVO((Guid)value);
                    break;

                case "ID_0023_PRODUCTCATEGORY":
                    vo.ProductCategory = new ProductCategoryTypeVO((Guid)value);
                    break;

                case "ID_0023_CONTAINER":
                    vo.ContainerType = new ContainerTypeVO((Guid)value);
                    break;

                case "DOSAGE_FORM_DETAIL_0600":
                    vo.DosageFormDetailed = value.ToString();
                    break;

                case "ID_5040_MANUFACTURER":
                    vo.Manufacturer = new ManufacturerVO((Guid)value);
                    break;

                case "PACKAGE_STRENGTH_IN_MG_0600":
                    // Unboxing to decimal? works for a boxed decimal, so the column must arrive as
                    // decimal and not as double or int.
                    vo.PackageStrengthInMg = (decimal?)value;
                    break;

                case "LINK_0600":
                    vo.Link = value.ToString();
                    break;

                case "UNITS_0600":
                    vo.Units = value.ToString();
                    break;
                case "DECIMALS_TO_VALUE_0600":
                    // A direct byte cast only succeeds when the value is a boxed byte (a SQL
                    // tinyint); an int with the same number throws.
                    vo.DecimalsToValue = (byte)value;
                    break;
            }
        }


        /// <summary>
        /// Returns the next sales-data id from the stored procedure, or 1 when it yields no
        /// DataSet, no tables, or an empty first cell. A NULL cell also counts as empty because
        /// DBNull.ToString() returns an empty string. A cell holding "42" parses to 42.
        /// </summary>
        public int getNextSalesDataProductID()
        {

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0600_PRODUCT_getNextSalesDataId", null, CommandType.StoredProcedure);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows[0].ItemArray[0].ToString() == String.Empty)
                return 1;
            else
                return Int32.Parse(ds.Tables[0].Rows[0].ItemArray[0].ToString());


        }

        /// <summary>
        /// Builds the parameters for saving a product, one per mapped column. Brand and Type are
        /// dereferenced directly, so both must be non-null, while the other references go through
        /// getParameterValue.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(ProductVO values)
        {
            return new List<SqlParameter>()
                    {
                        SqlHelper.createSqlParameter( "@ID_0600", ParameterDirection.InputOutput,  SqlDbType.UniqueIdentifier, values.Id),
                        
                        SqlHelper.createSqlParameter( "@ID_0601_BRAND", SqlDbType.UniqueIdentifier, getParameterValue(values.Brand.Id) ),

                        SqlHelper.createSqlParameter( "@ID_0023_PRODUCTTYPE", SqlDbType.UniqueIdentifier,  getParameterValue(values.Type.Id) ),

                        SqlHelper.createSqlParameter( "@NAME_0600", SqlDbType.NVarChar, 500, values.ProductName ),

                        SqlHelper.createSqlParameter( "@PACKAGE_0600", SqlDbType.Int, values.Package ),

                        SqlHelper.createSqlParameter( "@EAN_0600", SqlDbType.NVarChar, 100, getParameterValue(values.EAN) ),

                        SqlHelper.createSqlParameter( "@SAP_0600", SqlDbType.NVarChar, 100, getParameterValue( values.SAP ) ),

                        SqlHelper.createSqlParameter( "@SUKL_0600", SqlDbType.NVarChar, 100, getParameterValue( values.SUKL ) ),

                        SqlHelper.createSqlParameter( "@NO_0600", SqlDbType.NVarChar, 20, values.No ),

                        SqlHelper.createSqlParameter( "@IDNO1_0600", SqlDbType.NVarChar, 20, values.IdNo1 == null || values.IdNo1.Equals("") ?  null : values.IdNo1),

                        SqlHelper.createSqlParameter( "@IDNO2_0600", SqlDbType.NVarChar, 20, values.IdNo2 == null || values.IdNo2.Equals("") ? null : values.IdNo2),

                        SqlHelper.createSqlParameter( "@IDNO3_0600", SqlDbType.NVarChar, 20, values.IdNo3== null || values.IdNo3.Equals("") ? null : values.IdNo3),

                        SqlHelper.createSqlParameter( "@DPH_0600", SqlDbType.Real, values.DPH ),

                        SqlHelper.createSqlParameter( "@PIECESINPKG_0600", SqlDbType.Int, values.PiecesPerPkg ),

                        SqlHelper.createSqlParameter( "@ID_5000_PRODUCT", SqlDbType.Int, values.SalesDataId ),

                        SqlHelper.createSqlParameter( "@DESC_0600", SqlDbType.NVarChar, -1, values.Description ),

                        SqlHelper.createSqlParameter( "@B2BACTIVE_0600", SqlDbType.Bit, values.B2BActive ),
                        
                        SqlHelper.createSqlParameter( "@DOSAGE_0600", SqlDbType.NVarChar, 100, values.Dosage),

                        SqlHelper.createSqlParameter( "@ID_0023_DOSAGEFORM", SqlDbType.UniqueIdentifier, getParameterValue( values.DosageForm)),

                        SqlHelper.createSqlParameter( "@ID_0023_ATCCODE", SqlDbType.UniqueIdentifier, getParameterValue( values.AtcCode)),

                        SqlHelper.createSqlParameter( "@ID_0023_PRODUCTCATEGORY", SqlDbType.UniqueIdentifier, getParameterValue( values.ProductCategory)),

                        SqlHelper.createSqlParameter( "@DOSAGE_FORM_DETAIL_0600", SqlDbType.NVarChar, 250, values.DosageFormDetailed),

                        SqlHelper.createSqlParameter( "@ID_0023_CONTAINER", SqlDbType.UniqueIdentifier, getParameterValue( values.ContainerType)),

                        SqlHelper.createSqlParameter( "@ID_5040_MANUFACTURER", SqlDbType.UniqueIdentifier, getParameterValue( values.Manufacturer)),

                        SqlHelper.createSqlParameter( "@PACKAGE_STRENGTH_IN_MG_0600", SqlDbType.Decimal, getParameterValue( values.PackageStrengthInMg)),

                        SqlHelper.createSqlParameter( "@LINK_0600", SqlDbType.NVarChar, getParameterValue( values.Link))

            };
        }
        
        /// <summary>
        /// Loads the product list used for name-and-id lookups, populating each row with the flag
        /// set to true, unlike ListActive and GetProducts. It reads Tables[0] without checking
        /// Tables.Count, so the procedure must return at least one result set.
        /// </summary>
        public List<ProductVO> listNameAndID()
        {
            List<ProductVO> retval = new List<ProductVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0600_PRODUCT_list_name_and_ID", null, CommandType.StoredProcedure);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ProductVO vo = new ProductVO();
                PopulateVO(vo, dr, true);
                retval.Add(vo);
            }

            return retval;
        }

        /// <summary>
        /// Lists products filtered by brand and type. Each VO argument goes through
        /// getParameterValue, so the conversion of a null brand or type is decided there.
        /// </summary>
        public List<ProductVO> List(ProductBrandVO pBrand, ProductTypeVO pType)
        {
            List<ProductVO> retval = new List<ProductVO>();

            SqlParameter[] prms = new SqlParameter[2];

            prms[0] = SqlHelper.createSqlParameter("@ID_0601_BRAND", SqlDbType.UniqueIdentifier, getParameterValue( pBrand));
            prms[1] = SqlHelper.createSqlParameter("@ID_0023_PRODUCTTYPE", SqlDbType.UniqueIdentifier,getParameterValue( pType));



            DataSet ds = SqlHelper.ExecuteDataset("proc_T0600_PRODUCT_list_for_brand_and_type", prms, CommandType.StoredProcedure);

            foreach(DataRow dr in ds.Tables[0].Rows)
            {
                ProductVO vo = new ProductVO();
                PopulateVO(vo, dr,true);
                retval.Add(vo);
            }

            return retval;
        }

        /// <summary>
        /// Returns active products. An empty list comes back when the procedure yields no table or
        /// no rows.
        /// </summary>
        public List<ProductVO> ListActive()
        {
            List<ProductVO> list = new List<ProductVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0600_PRODUCT_list_Active", null, CommandType.StoredProcedure);


            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return list;


            foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ProductVO vo = new ProductVO();
                    PopulateVO(vo, dr, false);
                    list.Add(vo);
                }
            
            return list;
        }

        /// <summary>
        /// Returns the products of one manufacturer, sorted by ProductName with the default
        /// culture-aware string comparer. The product-group filter is always sent as DBNull, so no
        /// group restriction is passed.
        /// </summary>
        public IEnumerable<ProductVO> GetProducts(Guid supplierId)
        {
            List<ProductVO> list = new List<ProductVO>();

            var prms = new List<SqlParameter>();
            prms.Add(SqlHelper.createSqlParameter("@ID_5040_MANUFACTURER", SqlDbType.UniqueIdentifier, supplierId));
            prms.Add(SqlHelper.createSqlParameter("@ID_0607_PRODUCT_GROUP", SqlDbType.UniqueIdentifier, DBNull.Value));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T5040_MANUFACTURER_get_products", prms, CommandType.StoredProcedure);

            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return list;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ProductVO vo = new ProductVO();
                PopulateVO(vo, dr, false);
                list.Add(vo);
            }

            // OrderBy produces a new sequence, and ToList materialises it, so the caller gets a
            // sorted copy instead of the list built above.
            return list.OrderBy(i => i.ProductName).ToList();
        }

        /// <summary>
        /// Looks up the contract type assigned to a product group. It returns null when the
        /// procedure gives no row, and otherwise uses only the first row.
        /// </summary>
        public CoTypeVO GetProductGroupContractType(Guid productGroupId)
        {
            try
            {
                // The id is wrapped in a ProductGroupVO and read back through groupVo.Id before
                // being sent.
                var groupVo = new ProductGroupVO(productGroupId);
                var prms = new List<SqlParameter>();
                prms.Add(SqlHelper.createSqlParameter("@ID_0607_PRODUCTGROUP", SqlDbType.UniqueIdentifier, groupVo.Id));
                var ds = SqlHelper.ExecuteDataset("proc_T0615_PRODUCT_COTYPE_get_product_group_type", prms, CommandType.StoredProcedure);

                if (ds.Tables[0].Rows.Count == 0)
                    return null;

                var typeVo = new CoTypeVO();
                TypeDO.Instance.populateVO(typeVo, ds.Tables[0].Rows[0]);
                return typeVo;
            }
            catch (Exception)
            {
                // Rethrowing with a bare throw keeps the original stack trace, so exceptions reach
                // the caller unchanged.
                throw;
            }
          
        }

        /// <summary>
        /// Same lookup as GetProductGroupContractType, but keyed by product id and using a
        /// different procedure. It returns null when no row matches and reads only the first row
        /// through TypeDO.
        /// </summary>
        public CoTypeVO GetProductContractType(Guid productId)
        {
            try
            {
                var prodVo = new ProductVO(productId);

                var prms = new List<SqlParameter>();
                prms.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, prodVo.Id));
                var ds = SqlHelper.ExecuteDataset("proc_T0615_PRODUCT_COTYPE_get_product_type", prms, CommandType.StoredProcedure);

                if (ds.Tables[0].Rows.Count == 0)
                    return null;

                var typeVo = new CoTypeVO();
                TypeDO.Instance.populateVO(typeVo, ds.Tables[0].Rows[0]);
                return typeVo;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
