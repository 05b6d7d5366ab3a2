/*
 * Reads and writes TOValueVO records through stored procedures, using one shared TOValueDO reached
 * through Instance. Every read path sends rows through populateVO, which copies only the non-null
 * columns it recognises; populateVOwithDetails extends that by filling the item, product, type and
 * currency from the same joined row. SaveValue and SyncSave turn a VO back into parameter lists
 * for a save procedure. SaveValue reads the resulting Id back, while SyncSave passes the VO's
 * audit fields through. GetItemsWithValuesForTOinstanceByKey reads up to five result sets in a
 * fixed order and attaches history, discounts, stock and deliveries to the lines from the first
 * set, matching by product Id or line Id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Data.Common;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using dalnetix.Core.Values.Warehouse;
using dalnetix.Data.Sql.Warehouse;
using System.Linq;
using TelsaVio.Data.Sql.Finance;
using TelsaVio.Core.Values.Finance;

using NetTopologySuite.Geometries;
using welvolor.dalnetix.Data.Sql.TransferOrder;
using welvolor.dalnetix.Data.Sql.TransferOrders;

namespace welvolor.dalnetix.Data.Sql.TransferOrders
{
    /// <summary>
    /// Data-access object for TOValueVO. Its only field is the static shared instance, so each
    /// method works only from its arguments and the rows the procedures return.
    /// </summary>
    public class TOValueDO : BaseDO
    {
        /// <summary>
        /// Backing field for Instance; it is null until the first get or an explicit set.
        /// </summary>
        private static TOValueDO _instance;

        public TOValueDO()
            : base()
        { }

        #region Static/Singleton
        /// <summary>
        /// The getter creates the object on first read and returns that same object afterwards. The
        /// setter replaces it, and every later Instance read returns the replacement.
        /// </summary>
        public static TOValueDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TOValueDO();
                }
                return _instance;
            }
            set { _instance = value; }
        }
        #endregion Static/Singleton

        
        #region Populate object

        /// <summary>
        /// Maps only the columns this class names and skips base fields, so the VO ends with
        /// IsLoaded false.
        /// </summary>
        public void populateVO(TOValueVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        public void populateVO(TOValueVO vo, DataRow dr, bool populateBaseVO)
        {
            // Walks every column of the row's table, so column order does not matter and any
            // column the switch does not name is ignored.
            foreach (DataColumn col in dr.Table.Columns)
            {
                // Null columns are skipped entirely, so the matching property keeps the value the
                // VO already had; for example, a freshly constructed VO keeps its constructor
                // default.
                if (dr[col] != DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        // The base mapper is called once for each non-null column inside the same
                        // loop, so base fields and mapped fields are filled from the row in one
                        // pass.
                        this.populateBaseValueObject(vo, col, dr);
                    }

                    switch (col.ColumnName)
                    {
                        // Direct casts such as (Guid), (decimal) and (int) need the column's CLR
                        // type to match exactly, or an InvalidCastException is thrown. The
                        // Convert.ToInt32 and Convert.ToDecimal cases accept any convertible
                        // numeric type.
                        case "ID_0653": vo.Id = (Guid)dr[col]; break;
                        case "VALUE_0653": vo.ValueDecimal = Convert.ToDecimal(dr[col]); break;
                        // Reference columns produce VOs that carry only the Id;
                        // populateVOwithDetails later replaces the item and product with fully
                        // filled objects.
                        case "ID_0651_TOINSTANCE": vo.TOtemplateInstance = new TOtemplateInstanceVO((Guid)dr[col]); break;
                        case "ID_0652_TOITEM": vo.TOitem = new TOitemVO((Guid)dr[col]); break;
                        case "ID_3711_WHTRANSACTIONITEM": vo.WHTransactionItem = new WarehouseTransactionItemVO((Guid)dr[col]); break;
                        case "PRICE_0653": vo.Price = (decimal)dr[col]; break;
                        case "CURRENCY_0653": vo.Currency = dr[col].ToString(); break;
                        case "WarehouseAvaliableAmount": vo.WarehouseAvaliableAmount = Convert.ToInt32(dr[col]); break;
                        case "DISCOUNT_0653": vo.Discount = (decimal)dr[col]; break;
                        case "DISCOUNT_NONLEG_0653": vo.DiscountNonLeg = (decimal)dr[col]; break;
                        case "FREE_PIECES_0653": vo.FreePieces = Convert.ToInt32(dr[col]); break;
                        case "ID_0600_PRODUCT": vo.Product = new ProductVO((Guid)dr[col]); break;
                        case "RETURNPIECES_0653": vo.ReturnPieces = (int)dr[col]; break;
                        case "AVERAGE_PRICE": vo.PriceAverageLastYear = (decimal)dr[col]; break;
                        case "LASTBUTONE_PRICE": vo.PriceLastButOne = (decimal)dr[col]; break;
                        case "PARENT_DISCOUNT": vo.DiscountNonLegFromParent = (decimal)dr[col]; break;
                        case "RETURNPRICE_0653": vo.ReturnPrice = (decimal)dr[col]; break;
                        case "PARENT_VALUE": vo.PiecesFromParent = (decimal)dr[col]; break;
                        case "LAST_N_TO_SUM": vo.PiecesSoldOnLastNTos = Convert.ToInt32(dr[col]); break;
                        case "LAST_N_TO_FREE_SUM": vo.FreePiecesOnLastNTos = (int)dr[col]; break;
                        case "LAST_PRODUCT_TO_SALE": vo.LastProductTOSaleDate = getDateTimeValue(dr[col]); break;
                        case "CASHDISCOUNT_0653": vo.CashDiscount = (decimal)dr[col]; break;
                        case "STOREDDISCOUNT_0653": vo.StoredDiscount = (decimal)dr[col]; break;
                        case "COST_PRICE": vo.CostPrice = (decimal)dr[col]; break;
                        case "PROFIT_0653": vo.Profit = (decimal)dr[col]; break;
                        case "ID_0620_SALESDISCOUNT": vo.TODiscount = new SalesDiscountVO((Guid)dr[col]); break;
                        case "DISTRIBUTOR_ACTION_CODE_0653": vo.DistributorActionCode = (string)dr[col]; break;
                        // Pieces2 is the only pieces column cast to a nullable int. Because DBNull
                        // is skipped above, this cast always receives a value.
                        case "PIECES2_0653": vo.Pieces2 = (int?)dr[col]; break; 
                        case "PIECES3_0653": vo.Pieces3 = (int)dr[col]; break; 
                        case "PIECES4_0653": vo.Pieces4 = (int)dr[col]; break;

                        case "ID_0620_SALESDISCOUNT2": vo.TODiscount2 = new SalesDiscountVO((Guid)dr[col]); break;
                        case "DISTRIBUTOR_ACTION_CODE2_0653": vo.DistributorActionCode2 = (string)dr[col]; break;
                        case "DISCOUNT3_0653": vo.Discount3 = (decimal)dr[col]; break;
                        case "DISCOUNT_NONLEG_EDITED_0653": vo.DiscountNonLegEdited = getBooleanValue(dr[col]); break;

                        case "ID_0023_DELIVERYSTATUS": vo.DeliveryStatus = new TypeVO((Guid)dr[col]); break;
                        case "VOUCHER_0653": vo.Voucher = (string)dr[col]; break;
                        case "VOUCHER_DATE_0653": vo.VoucherDate = getDateTimeValue(dr[col]); break; 
                    }
                }
            }

            // IsLoaded mirrors the flag, so a VO filled without base values reports false even
            // when every column was copied.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Fills a VO and its child objects from one joined row. The row must carry the columns
        /// that TOitemDO, ProductDO, TypeDO and CurrencyDO read, as well as the TOValue columns.
        /// </summary>
        public void populateVOwithDetails(TOValueVO vo, DataRow dr)
        {
            this.populateVO(vo, dr, true);

            // New objects replace the Id-only TOitem and Product that populateVO set, so their
            // contents come from the child mappers and not from the ID columns mapped above.
            vo.TOitem = new TOitemVO();
            TOitemDO.Instance.populateVO(vo.TOitem, dr, true);
            vo.TOitem.Product = new ProductVO();
            vo.Product = new ProductVO();
            // The item's product and the line's product are filled from the same row into two
            // separate ProductVO instances, so changing one later does not change the other.
            TelsaVio.Data.Sql.ProductDO.Instance.PopulateVO(vo.TOitem.Product, dr, false);
            TelsaVio.Data.Sql.ProductDO.Instance.PopulateVO(vo.Product, dr, false);
            vo.TOitem.Type = new TOitemTypeVO();
            TelsaVio.Data.Sql.TypeDO.Instance.populateVO(vo.TOitem.Type, dr);
            vo.TOitem.Currency = new CurrencyVO();
            CurrencyDO.Instance.populateVO(vo.TOitem.Currency, dr);
            
            // DeliveryStatus exists only when ID_0023_DELIVERYSTATUS was non-null. Its name is
            // copied only when the row also has a DELIVERY_STATUS column.
            if (vo.DeliveryStatus != null && dr.Table.Columns.Contains("DELIVERY_STATUS"))
            {
                vo.DeliveryStatus.TypeName = dr["DELIVERY_STATUS"].ToString();
            }
        }

        #endregion Populate object

        #region Find/List objects

        /// <summary>
        /// Looks up by vo.Id and fills the passed VO in place, base values included. It returns
        /// null when no row matches and otherwise returns the same instance it was given.
        /// </summary>
        public TOValueVO Find(TOValueVO vo)
        {
            SqlParameter[] parameters = new SqlParameter[] {
                SqlHelper.createSqlParameter("@ID_0653", SqlDbType.UniqueIdentifier , vo.Id ) };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0653_TOVALUE_find", parameters, CommandType.StoredProcedure);

            // Only the first row is used. The procedure must return at least one table, or
            // Tables[0] throws.
            if (ds.Tables[0].Rows.Count == 0) return null;

            this.populateVO(vo, ds.Tables[0].Rows[0], true);

            return vo;
        }

        /// <summary>
        /// Returns an empty list rather than null when there are no rows; each VO is filled with
        /// base values.
        /// </summary>
        public List<TOValueVO> List()
        {
            List<TOValueVO> toValueList = new List<TOValueVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0653_TOVALUE_list", null, CommandType.StoredProcedure);

            if (ds.Tables[0].Rows.Count == 0) return toValueList;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TOValueVO toValueVO = new TOValueVO();
                populateVO(toValueVO, dr, true);

                toValueList.Add(toValueVO);
            }

            return toValueList;

        }

        /// <summary>
        /// Unlike List, this method checks for a missing result set rather than an empty one. An
        /// empty first table still yields an empty list, because the loop simply does not run.
        /// </summary>
        public List<TOValueVO> ListForInstance(Guid pInstanceId)
        {
            List<TOValueVO> toValueList = new List<TOValueVO>();

            List<SqlParameter> ParameterList = new List<SqlParameter>();

            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0651_TOINSTANCE", SqlDbType.UniqueIdentifier, pInstanceId));            

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0653_TOVALUE_List_for_instance", ParameterList.ToArray(), CommandType.StoredProcedure);

            if (ds.Tables.Count == 0) return toValueList;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TOValueVO toValueVO = new TOValueVO();
                populateVO(toValueVO, dr, true);

                toValueList.Add(toValueVO);
            }

            return toValueList;

        }

        /// <summary>
        /// The return value does not depend on what the procedure did: true is returned whenever
        /// the call comes back.
        /// </summary>
        public bool Delete(Guid pTOValueId, UserVO pChangeUser)
        {
            List<SqlParameter> ParameterList = new List<SqlParameter>();

            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0653", SqlDbType.UniqueIdentifier, pTOValueId));
            // An empty login name is sent as null. pChangeUser and its LoginName must be non-null,
            // because Equals is called on LoginName.
            ParameterList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            
            SqlHelper.ExecuteDataset("proc_T0653_TOVALUE_delete", ParameterList.ToArray(), CommandType.StoredProcedure);

            return true;
        }

        #endregion Find/List objects


        #region SaveTOValue

        /// <summary>
        /// Inserts or updates depending on pTOValue.Id, then writes the Id that the procedure
        /// returns back into the VO.
        /// </summary>
        public bool SaveValue(TOValueVO pTOValue, UserVO pChangeUser)
        {
            List<SqlParameter> ParameterList = new List<SqlParameter>();

            // Guid.Empty marks a new record, and null is sent in the InputOutput ID; otherwise the
            // existing Id is sent. For example, a cloned line whose Id was reset to Guid.Empty
            // takes the null branch.
            if (pTOValue.Id == Guid.Empty)
            {
                ParameterList.Add(SqlHelper.createSqlParameter("@ID_0653", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, null));
            }
            else
            {
                ParameterList.Add(SqlHelper.createSqlParameter("@ID_0653", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pTOValue.Id));
            }

            ParameterList.Add(SqlHelper.createSqlParameter("@VALUE_0653", SqlDbType.Decimal, pTOValue.ValueDecimal));            
            // TOtemplateInstance is dereferenced without a null check, so the VO must be attached
            // to an instance before it is saved.
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0651_TOINSTANCE", SqlDbType.UniqueIdentifier, pTOValue.TOtemplateInstance.Id));

            // An item that is null or still marked IsNew is sent as null rather than by its Id.
            if (pTOValue.TOitem != null && !pTOValue.TOitem.IsNew)
                ParameterList.Add(SqlHelper.createSqlParameter("@ID_0652_TOITEM", SqlDbType.UniqueIdentifier, getParameterValue(pTOValue.TOitem)));
            else
                ParameterList.Add(SqlHelper.createSqlParameter("@ID_0652_TOITEM", SqlDbType.UniqueIdentifier, null));

            if (pTOValue.WHTransactionItem != null)
                ParameterList.Add(SqlHelper.createSqlParameter("@ID_3711_WHTRANSACTIONITEM", SqlDbType.UniqueIdentifier, pTOValue.WHTransactionItem.Id));
            else
                ParameterList.Add(SqlHelper.createSqlParameter("@ID_3711_WHTRANSACTIONITEM", SqlDbType.UniqueIdentifier, null));

            // A null Price is sent as 0.
            ParameterList.Add(SqlHelper.createSqlParameter("@PRICE_0653", SqlDbType.Money, pTOValue.Price.HasValue ? pTOValue.Price.Value : 0 ));
            ParameterList.Add(SqlHelper.createSqlParameter("@CURRENCY_0653", SqlDbType.Char, 3, pTOValue.Currency));
            ParameterList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,  pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            ParameterList.Add(SqlHelper.createSqlParameter("@DISCOUNT_0653", SqlDbType.Decimal, pTOValue.Discount));                
            ParameterList.Add(SqlHelper.createSqlParameter("@DISCOUNT_NONLEG_0653", SqlDbType.Decimal, pTOValue.DiscountNonLeg));
            ParameterList.Add(SqlHelper.createSqlParameter("@FREE_PIECES_0653", SqlDbType.Int, pTOValue.FreePieces));            
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(pTOValue.Product)));
            ParameterList.Add(SqlHelper.createSqlParameter("@RETURNPIECES_0653", SqlDbType.Int, pTOValue.ReturnPieces));
            ParameterList.Add(SqlHelper.createSqlParameter("@RETURNPRICE_0653", SqlDbType.Money, pTOValue.ReturnPrice));
            ParameterList.Add(SqlHelper.createSqlParameter("@CASHDISCOUNT_0653", SqlDbType.Money, pTOValue.CashDiscount));
            ParameterList.Add(SqlHelper.createSqlParameter("@STOREDDISCOUNT_0653", SqlDbType.Money, pTOValue.StoredDiscount));
            ParameterList.Add(SqlHelper.createSqlParameter("@PROFIT_0653", SqlDbType.Money, pTOValue.Profit));
            ParameterList.Add(SqlHelper.createSqlParameter("@DISTRIBUTOR_ACTION_CODE_0653", SqlDbType.NVarChar, 50, pTOValue.DistributorActionCode));
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0620_SALESDISCOUNT", SqlDbType.UniqueIdentifier, getParameterValue(pTOValue.TODiscount)));
            // When Pieces2 has no value this sends null, while SyncSave sends DBNull.Value for the
            // same case.
            ParameterList.Add(SqlHelper.createSqlParameter("@PIECES2_0653", SqlDbType.Int, pTOValue.Pieces2.HasValue ? pTOValue.Pieces2 : null ));
            ParameterList.Add(SqlHelper.createSqlParameter("@PIECES3_0653", SqlDbType.Int, pTOValue.Pieces3));
            ParameterList.Add(SqlHelper.createSqlParameter("@PIECES4_0653", SqlDbType.Int, pTOValue.Pieces4));
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0620_SALESDISCOUNT2", SqlDbType.UniqueIdentifier, getParameterValue(pTOValue.TODiscount2)));
            ParameterList.Add(SqlHelper.createSqlParameter("@DISTRIBUTOR_ACTION_CODE2_0653", SqlDbType.NVarChar, 50, pTOValue.DistributorActionCode2));
            ParameterList.Add(SqlHelper.createSqlParameter("@DISCOUNT3_0653", SqlDbType.Decimal, pTOValue.Discount3));
            ParameterList.Add(SqlHelper.createSqlParameter("@DISCOUNT_NONLEG_EDITED_0653", SqlDbType.Bit, pTOValue.DiscountNonLegEdited));
          
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0023_DELIVERYSTATUS", SqlDbType.UniqueIdentifier, getParameterValue(pTOValue.DeliveryStatus)));
            ParameterList.Add(SqlHelper.createSqlParameter("@VOUCHER_0653", SqlDbType.NVarChar, 64, pTOValue.Voucher));
            ParameterList.Add(SqlHelper.createSqlParameter("@VOUCHER_DATE_0653", SqlDbType.DateTime, getParameterValue(pTOValue.VoucherDate)));

            // The procedure must finish before the output ID is read on the next step.
            SqlHelper.ExecuteNonQuery("proc_T0653_TOVALUE_save", ParameterList.ToArray(), CommandType.StoredProcedure);

            // The ID is read back by position, so the @ID_0653 parameter must stay first in the
            // list. The cast needs the procedure to return a non-null value.
            pTOValue.Id = (Guid)ParameterList[0].Value;

            return true;
        }

        #endregion SaveTOValue


        #region Sync related methods
        
        /// <summary>
        /// Writes the VO to the sync procedure exactly as it stands, including the audit dates,
        /// users and flag taken from the VO. Unlike SaveValue, it sends the Id as a plain input and
        /// does not read it back.
        /// </summary>
        public bool SyncSave(TOValueVO pTOValue)
        {
            List<SqlParameter> ParameterList = new List<SqlParameter>();

            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0653", SqlDbType.UniqueIdentifier, pTOValue.Id));
            ParameterList.Add(SqlHelper.createSqlParameter("@VALUE_0653", SqlDbType.Decimal, pTOValue.ValueDecimal));
            // The instance goes through getParameterValue here, whereas SaveValue reads
            // TOtemplateInstance.Id directly.
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0651_TOINSTANCE", SqlDbType.UniqueIdentifier, getParameterValue(pTOValue.TOtemplateInstance) ));
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0652_TOITEM", SqlDbType.UniqueIdentifier, getParameterValue(pTOValue.TOitem)));

            if (pTOValue.WHTransactionItem != null)
                ParameterList.Add(SqlHelper.createSqlParameter("@ID_3711_WHTRANSACTIONITEM", SqlDbType.UniqueIdentifier, getParameterValue(pTOValue.WHTransactionItem)));
            else
                ParameterList.Add(SqlHelper.createSqlParameter("@ID_3711_WHTRANSACTIONITEM", SqlDbType.UniqueIdentifier, null));

            ParameterList.Add(SqlHelper.createSqlParameter("@PRICE_0653", SqlDbType.Money, pTOValue.Price.HasValue ? pTOValue.Price.Value : 0));
            ParameterList.Add(SqlHelper.createSqlParameter("@CURRENCY_0653", SqlDbType.Char, 3, pTOValue.Currency));
            ParameterList.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pTOValue.CreatedDate));
            ParameterList.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pTOValue.CreatedUser));
            
            ParameterList.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pTOValue.ChangedDate));
            ParameterList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pTOValue.ChangedUser));
            ParameterList.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pTOValue.Flag)); 

            ParameterList.Add(SqlHelper.createSqlParameter("@DISCOUNT_0653", SqlDbType.Decimal, pTOValue.Discount));
            ParameterList.Add(SqlHelper.createSqlParameter("@DISCOUNT_NONLEG_0653", SqlDbType.Decimal, pTOValue.DiscountNonLeg));
            ParameterList.Add(SqlHelper.createSqlParameter("@FREE_PIECES_0653", SqlDbType.Int, pTOValue.FreePieces));
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(pTOValue.Product)));
            ParameterList.Add(SqlHelper.createSqlParameter("@RETURNPIECES_0653", SqlDbType.Int, pTOValue.ReturnPieces));
            ParameterList.Add(SqlHelper.createSqlParameter("@RETURNPRICE_0653", SqlDbType.Money, pTOValue.ReturnPrice));
            ParameterList.Add(SqlHelper.createSqlParameter("@CASHDISCOUNT_0653", SqlDbType.Money, pTOValue.CashDiscount));
            ParameterList.Add(SqlHelper.createSqlParameter("@STOREDDISCOUNT_0653", SqlDbType.Money, pTOValue.StoredDiscount));
            ParameterList.Add(SqlHelper.createSqlParameter("@PROFIT_0653", SqlDbType.Money, pTOValue.Profit));
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0620_SALESDISCOUNT", SqlDbType.UniqueIdentifier, getParameterValue(pTOValue.TODiscount)));
            ParameterList.Add(SqlHelper.createSqlParameter("@DISTRIBUTOR_ACTION_CODE_0653", SqlDbType.NVarChar, 50, pTOValue.DistributorActionCode));
            ParameterList.Add(SqlHelper.createSqlParameter("@PIECES2_0653", SqlDbType.Int, pTOValue.Pieces2.HasValue ? pTOValue.Pieces2 : DBNull.Value));
            ParameterList.Add(SqlHelper.createSqlParameter("@PIECES3_0653", SqlDbType.Int, pTOValue.Pieces3));
            ParameterList.Add(SqlHelper.createSqlParameter("@PIECES4_0653", SqlDbType.Int, pTOValue.Pieces4));
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0620_SALESDISCOUNT2", SqlDbType.UniqueIdentifier, getParameterValue(pTOValue.TODiscount2)));
            ParameterList.Add(SqlHelper.createSqlParameter("@DISTRIBUTOR_ACTION_CODE2_0653", SqlDbType.NVarChar, 50, pTOValue.DistributorActionCode2));
            ParameterList.Add(SqlHelper.createSqlParameter("@DISCOUNT3_0653", SqlDbType.Decimal, pTOValue.Discount3));
            ParameterList.Add(SqlHelper.createSqlParameter("@DISCOUNT_NONLEG_EDITED_0653", SqlDbType.Bit, pTOValue.DiscountNonLegEdited));

            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0023_DELIVERYSTATUS", SqlDbType.UniqueIdentifier, getParameterValue(pTOValue.DeliveryStatus)));
            ParameterList.Add(SqlHelper.createSqlParameter("@VOUCHER_0653", SqlDbType.NVarChar, 64, pTOValue.Voucher));
            ParameterList.Add(SqlHelper.createSqlParameter("@VOUCHER_DATE_0653", SqlDbType.DateTime, getParameterValue(pTOValue.VoucherDate)));

            SqlHelper.ExecuteNonQuery("proc_T0653_TOVALUE_save_sync", ParameterList.ToArray(), CommandType.StoredProcedure);

            return true;
        }

        /// <summary>
        /// Rebuilds a VO from a synchronised row with populateBaseVO set to true, then saves it
        /// through the overload above.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                TOValueVO vo = new TOValueVO(); 
                populateVO(vo, pData, true);

                return SyncSave(vo);

            }
            catch (Exception ex)
            {
                // Attaches the failing row to the exception's Data under "Params"; the bare throw
                // keeps the original stack trace.
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }


        #endregion Sync related methods
        

        /// <summary>
        /// Loads every line of an order instance with its related data. Result sets are read in a
        /// fixed order: lines, historical sales, discounts, virtual-warehouse stock and deliveries.
        /// </summary>
        public List<TOValueVO> GetItemsWithValuesForTOinstanceByKey(TOtemplateInstanceVO pTOtemplateInstanceVO, string pKey, DateTime pDate, bool pHighlightTopProducts , int pHighlightTopProductsCount,  InstitutionVO pInstitution, int pLoadHistoricalTOSaleFromLastNTO, List<TOtemplateInstanceStateTypeVO> pLoadPiecesForLastNTOStates, string pProfileValue, DistributorVO pDistributor, int? pPromotionalPackageId, DateTime? loadLastOrdersFromDate, bool loadAllTables = true)
        { 
            List<TOValueVO> toValueList = new List<TOValueVO>();
            
            List<SqlParameter> ParameterList = new List<SqlParameter>();
            
            // A cloned instance reads the lines of the instance it was cloned from, not its own.
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0651_TOTEMPLATEINSTANCE", SqlDbType.UniqueIdentifier, pTOtemplateInstanceVO.IsClonned ? getParameterValue(pTOtemplateInstanceVO.CloneFrom) : getParameterValue(pTOtemplateInstanceVO)));
            // TOtemplate and its Type must both be set, because both are dereferenced while the
            // parameters are built.
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0650_TOTEMPLATE", SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstanceVO.TOtemplate.Id)));
            ParameterList.Add(SqlHelper.createSqlParameter("@KEY_0023", SqlDbType.NVarChar, pKey));
            ParameterList.Add(SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, pDate));
            ParameterList.Add(SqlHelper.createSqlParameter("@TEMPLATE_TYPE_KEY", SqlDbType.NVarChar, pTOtemplateInstanceVO.TOtemplate.Type.TypeKey));
            ParameterList.Add(SqlHelper.createSqlParameter("@HIGHLIGHT_TOPPRODUCTS", SqlDbType.Bit, pHighlightTopProducts));
            ParameterList.Add(SqlHelper.createSqlParameter("@HIGHLIGHT_TOPPRODUCTS_COUNT", SqlDbType.Int, pHighlightTopProductsCount));
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, getParameterValue(pInstitution)));
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0651_PARENT", SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstanceVO.ParentInstance)));
            ParameterList.Add(SqlHelper.createSqlParameter("@LOAD_TO_SALE_FROM_LAST_N_TO", SqlDbType.Int, pLoadHistoricalTOSaleFromLastNTO));            
            // The state list is flattened into one string parameter by buildIdListSQL.
            ParameterList.Add(SqlHelper.createSqlParameter("@LOAD_TO_SALE_FROM_LAST_N_TO_STATES", SqlDbType.NVarChar, buildIdListSQL(pLoadPiecesForLastNTOStates, false)));
            ParameterList.Add(SqlHelper.createSqlParameter("@PROFILE_VALUE_SALES", SqlDbType.NVarChar, pProfileValue));
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", SqlDbType.UniqueIdentifier, getParameterValue(pDistributor)));
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pTOtemplateInstanceVO.Owner)));
            ParameterList.Add(SqlHelper.createSqlParameter("@PROMOPACKAGE_ID", SqlDbType.Int, pPromotionalPackageId));
            ParameterList.Add(SqlHelper.createSqlParameter("@LOAD_TO_SALE_FROM_DATE", SqlDbType.DateTime, getParameterValue(loadLastOrdersFromDate)));
            ParameterList.Add(SqlHelper.createSqlParameter("@LOAD_ALL_TABLES", SqlDbType.Bit, loadAllTables));


            DataSet ds = SqlHelper.ExecuteDataset("proc_T0653_TOVALUE_getItemsWithValuesForTOinstanceByKey", ParameterList, CommandType.StoredProcedure);

            // With no result sets the method returns an empty list. Each later block runs only
            // when its table exists, so a procedure that returns fewer sets leaves those parts
            // unfilled.
            if (ds != null && ds.Tables.Count > 0)
            {
                #region 0
                // Get items with values
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    TOValueVO vo = new TOValueVO();
                    populateVOwithDetails(vo, dr);
                    // Lines read from the source instance are moved onto the clone so that they
                    // can be saved as its own lines.
                    if (pTOtemplateInstanceVO.IsClonned)
                    {
                        vo.TOtemplateInstance = pTOtemplateInstanceVO;
                        // new Guid() is Guid.Empty, which SaveValue treats as a new record. Price
                        // is cleared, so a save sends 0 unless the price is set again.
                        vo.Id = new Guid();
                        vo.Price = null;
                        // The line starts clean and is marked dirty only when a quantity or
                        // discount is positive. For example, Value 0 with FreePieces 2 becomes
                        // dirty, while a line with every checked value at zero stays clean.
                        vo.ResetDirty();
                        if (vo.Value > 0 || vo.ReturnPieces > 0 || vo.FreePieces > 0 || vo.CashDiscount > 0 || vo.Discount > 0 || vo.DiscountNonLeg > 0)
                        {
                            vo.SetDirty();
                        }
                    }
                    toValueList.Add(vo);
                }
                #endregion 0
                    
                
                
                // Build & populate Grid for Historical sales
                    #region 1
                    if (ds.Tables.Count > 1)
                    {
                        // Each history row goes to the first line with the same product Id; rows
                        // whose product matches no line are dropped.
                        foreach (DataRow dr in ds.Tables[1].Rows)
                        {
                            var voH = new TOValueHistoricalSalesVO();
                            populateTOValueHistoricalSalesVO(voH, dr);
                            if (toValueList.Any(p => p.Product.Id.Equals(voH.Product.Id)))
                                toValueList.FirstOrDefault(p => p.Product.Id.Equals(voH.Product.Id)).HistoricalTOValues.Add(voH);
                        }

                        // Add total row for grid 
                        var now = DateTime.Now;
                        // Every line gets a summary row, even one with no history. Its sums are
                        // computed before it is added, so it does not count itself. TotalDiscount
                        // is the piece-weighted average: rows with (10 pieces, 5) and (30 pieces,
                        // 10) give 350 / 100 / 40 * 100 = 8.75, and zero total pieces gives 0. All
                        // summary rows share the same timestamp.
                        toValueList.ForEach(p => p.HistoricalTOValues.Add(new TOValueHistoricalSalesVO() {
                                Date = now, Product = p.Product,
                                FreePieces = p.HistoricalTOValues.Sum(x => x.FreePieces),
                                Pieces = p.HistoricalTOValues.Sum(x => x.Pieces),
                                TotalDiscount = p.HistoricalTOValues.Sum(y => y.Pieces) == 0 ? 0m :
                                (p.HistoricalTOValues.Sum(x => x.Pieces * x.TotalDiscount) / 100) / p.HistoricalTOValues.Sum(y => y.Pieces) * 100,
                                DateString = "Σ",
                                IsSummary = true
                            }));
                    }
                    #endregion 1


                // Build & populate Grid for Discounts
                #region 2
                if (ds.Tables.Count > 2)
                {
                    foreach (DataRow dr in ds.Tables[2].Rows)
                    {
                        // Each discount attaches to the item of the first line with the same
                        // product; that TOitem was created by populateVOwithDetails.
                        var disc = SalesDiscountDO.Instance.PopulateVO(dr, true);
                        if (toValueList.Any(p => p.Product.Id.Equals(disc.Product.Id)))
                            toValueList.FirstOrDefault(p => p.Product.Id.Equals(disc.Product.Id)).TOitem.Discounts.Add(disc);
                    }
                }
                #endregion 2

                // Add Pieces left in virtual warehouse
                #region 3
                if (ds.Tables.Count > 3)
                {
                    foreach (DataRow dr in ds.Tables[3].Rows)
                    {
                        // Rows whose product is Guid.Empty are skipped, and a null ID_0600_PRODUCT
                        // would throw on the cast.
                        var product_id = (Guid)dr["ID_0600_PRODUCT"];
                        if (product_id != Guid.Empty)
                        {
                            // Only the first line with that product gets the count, and a later
                            // row for the same product overwrites an earlier one.
                            var o = toValueList.FirstOrDefault(x => x.Product.Id == product_id);
                            if (o != null)
                                o.LeftInVirtualWarehouse = (int)dr["PIECES_LEFT_IN_VIRTUAL_WH"];
                        }
                    }
                }
                #endregion 3

                #region 4
                if (ds.Tables.Count > 4)
                {
                    foreach (DataRow dr in ds.Tables[4].Rows)
                    {
                        // Deliveries attach by line Id rather than by product, so several lines
                        // for one product keep their deliveries separate.
                        var del = TOvalueDeliveryDO.Instance.PopulateVO(dr, false);
                        var by = toValueList.FirstOrDefault(x => x.Id == del.ToValueId);
                        if (by != null)
                            by.Deliveries.Add(del);
                    }
                }
                #endregion 4

            }

            return toValueList;
        }

        /// <summary>
        /// Maps a history row; missing or null columns keep the VO's defaults. LAST_PRODUCT_TO_SALE
        /// sets both Date and its short-date text, formatted in the current culture.
        /// </summary>
        private void populateTOValueHistoricalSalesVO(TOValueHistoricalSalesVO vo, DataRow dr)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != DBNull.Value)
                {
                    switch (col.ColumnName)
                    {
                        case "ID_0600_PRODUCT": vo.Product = new ProductVO((Guid)dr[col]); break;                        
                        case "LAST_N_TO": vo.Pieces = Convert.ToInt32(dr[col]); break;
                        case "LAST_N_TO_FREE": vo.FreePieces = (int)dr[col]; break;
                        case "TOTALDISC": vo.TotalDiscount = (decimal)dr[col]; break;
                        case "LAST_PRODUCT_TO_SALE": vo.Date = getDateTimeValue(dr[col]); vo.DateString = vo.Date.ToShortDateString(); break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the present lines of an instance, each with a warehouse transaction item filled
        /// from the same row.
        /// </summary>
        public List<TOValueVO> GetPresentItemsWithValuesForTOinstance(TOtemplateInstanceVO pTOtempInst, WarehouseVO pWarehouse, bool pUseWarehouse, DateTime pDate)
        {            
            try
            {
                List<TOValueVO> toValueList = new List<TOValueVO>();
                
                int i = 0;
                // The array holds exactly five parameters, filled in order through i++, so adding
                // a parameter needs a larger array.
                SqlParameter[] ParameterList = new SqlParameter[5];

                ParameterList[i++] = SqlHelper.createSqlParameter("@ID_0651_TOTEMPLATEINSTANCE", SqlDbType.UniqueIdentifier, pTOtempInst.Id);
                ParameterList[i++] = SqlHelper.createSqlParameter("@ID_0650_TOTEMPLATE", SqlDbType.UniqueIdentifier, pTOtempInst.TOtemplate.Id);
                // When no warehouse is given, a null warehouse Id is sent.
                if (pWarehouse == null) {
                    ParameterList[i++] = SqlHelper.createSqlParameter("@ID_3700_WAREHOUSE", SqlDbType.UniqueIdentifier, null);
                } else {
                    ParameterList[i++] = SqlHelper.createSqlParameter("@ID_3700_WAREHOUSE", SqlDbType.UniqueIdentifier, pWarehouse.Id);
                }
                ParameterList[i++] = SqlHelper.createSqlParameter("@USE_WAREHOUSE", SqlDbType.Bit, pUseWarehouse);
                ParameterList[i++] = SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, pDate);
            

                DataSet ds = SqlHelper.ExecuteDataset("proc_T0653_TOVALUE_getPresentItemsWithValuesForTOinstance", ParameterList, CommandType.StoredProcedure);

                if (ds != null && ds.Tables.Count > 0)
                {
                    // Get items with values
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        TOValueVO vo = new TOValueVO();
                        populateVOwithDetails(vo, dr);
                        // Replaces any Id-only WHTransactionItem from populateVO with one filled
                        // from the same row, without base values.
                        vo.WHTransactionItem = new WarehouseTransactionItemVO();                        
                        WarehouseTransactionItemDO.Instance.populateVO(vo.WHTransactionItem, dr, false);
                        toValueList.Add(vo);
                    }

                   
                }

                return toValueList;
            }
            catch (Exception ) {
                throw;
            }
        }

        /// <summary>
        /// Returns one TOValueHistoricalSalesVO per row of the first result set. Unlike the history
        /// grid above, it adds no summary row and does no product matching.
        /// </summary>
        public List<TOValueHistoricalSalesVO> GetHandoutStatistics(InstitutionVO institution, List<TOtemplateInstanceStateTypeVO> consideredStates, Nullable<DateTime> dateFrom, Nullable<Guid> excludedOrder)
        {
            var ParameterList = new List<SqlParameter>();
            List<TOValueHistoricalSalesVO> toValueList = new List<TOValueHistoricalSalesVO>();

            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, getParameterValue(institution)));
            ParameterList.Add(SqlHelper.createSqlParameter("@LOAD_TO_SALE_FROM_LAST_N_TO_STATES", SqlDbType.NVarChar, buildIdListSQL(consideredStates, false)));
            ParameterList.Add(SqlHelper.createSqlParameter("@LOAD_TO_SALE_FROM_DATE", SqlDbType.DateTime, getParameterValue( dateFrom )));
            ParameterList.Add(SqlHelper.createSqlParameter("@ID_0651_EXCLUDED", SqlDbType.UniqueIdentifier, getParameterValue( excludedOrder )));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0653_TOVALUE_handoutStatistics", ParameterList.ToArray(), CommandType.StoredProcedure);

            // A null DataSet or a DataSet with no tables yields an empty list.
            if (ds != null && ds.Tables.Count > 0)
            {
                // Get items with values
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    var vo = new TOValueHistoricalSalesVO();
                    populateTOValueHistoricalSalesVO(vo, dr);
                    toValueList.Add(vo);
                }
            }
            return toValueList;
        }

    }
}
