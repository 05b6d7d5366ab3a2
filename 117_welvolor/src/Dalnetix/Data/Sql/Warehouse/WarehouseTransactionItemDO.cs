/*
 * Reads and writes warehouse transaction item rows through stored procedures, mapping each result
 * row onto a WarehouseTransactionItemVO and its attached product batch. Each method that loads
 * items sends its rows through populateVO, then links the parent transaction or fills batch fields
 * from the same row. save and syncSave fill fixed-size positional parameter arrays, run a save
 * procedure and copy the database-assigned id back into the VO from the InputOutput id parameter.
 * One shared instance is reached through Instance, and the class keeps no other state of its own.
 */
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using dalnetix.Core.Values.Warehouse;
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Data.Sql;

namespace dalnetix.Data.Sql.Warehouse
{

    public class WarehouseTransactionItemDO : BaseDO
    {
        /// <summary>
        /// The private constructor means callers can only get the object through Instance.
        /// </summary>
        private WarehouseTransactionItemDO() { }
        private static WarehouseTransactionItemDO _instance;
        public static WarehouseTransactionItemDO Instance
        {
            get
            {
                // The instance is created on first access and the same object is returned on every
                // later call.
                if (_instance == null) _instance = new WarehouseTransactionItemDO();
                return _instance;
            }
        }
        /// <summary>
        /// Looks the item up by vo.Id and fills that same object in place from the first returned
        /// row. It returns false and leaves vo unchanged when no row comes back.
        /// </summary>
        public bool find(WarehouseTransactionItemVO vo)
        {
            SqlParameter[] pars = new SqlParameter[]
            {
                SqlHelper.createSqlParameter("@ID_3711", SqlDbType.UniqueIdentifier, vo.Id)
            };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3711_WHTRANSACTIONITEM_find", pars, CommandType.StoredProcedure);

            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            populateVO(vo, ds.Tables[0].Rows[0], true);
            return true;
        }
        /// <summary>
        /// Loads every item of the given transaction as a new VO. An empty result gives an empty
        /// list, never null.
        /// </summary>
        public List<WarehouseTransactionItemVO> findByTransaction(WarehouseTransactionVO vo)
        {
            // parameters
            SqlParameter par = SqlHelper.createSqlParameter("@ID_3710_WHTRANSACTION", SqlDbType.UniqueIdentifier, vo.Id);

            // method
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3711_WHTRANSACTIONITEM_find_by_transaction", new SqlParameter[] { par });

            if (ds.Tables[0].Rows.Count == 0)
            {
                return new List<WarehouseTransactionItemVO>();
            }

            List<WarehouseTransactionItemVO> list = new List<WarehouseTransactionItemVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                WarehouseTransactionItemVO record = new WarehouseTransactionItemVO();
                this.populateVO(record, dr, true);
                // This replaces the id-only WarehouseTransactionVO that populateVO builds from the
                // ID_3710_WHTRANSACTION column, so all returned items share the caller's
                // transaction object.
                record.WarehouseTransaction = vo;
                record.IsLoaded = true;

                if (record.ProductBatch != null)
                {
                    // Batch fields are filled from the same row. Passing false keeps the
                    // base-object columns, already applied to the item, off the batch.
                    ProductBatchDO.Instance.PopulateVO(record.ProductBatch, dr, false);
                }
                list.Add(record);
            }
            return list;
        }
        /// <summary>
        /// Each filter value is sent as given, and the procedure decides how nulls narrow the
        /// result. Each item gets its own transaction VO built from the joined columns of its row.
        /// </summary>
        public List<WarehouseTransactionItemVO> ListFiltered(string pTransactionString, string pBatch, Guid pProductId, DateTime? pDateFrom, DateTime? pDateTo)
        {
            var result = new List<WarehouseTransactionItemVO>();
            var pars = new List<SqlParameter>();

            pars.Add(SqlHelper.createSqlParameter("@TRANSACTION", SqlDbType.NVarChar, pTransactionString));
            pars.Add(SqlHelper.createSqlParameter("@BATCH_3711", SqlDbType.NVarChar, pBatch));
            // Guid.Empty is sent as a database null rather than as a real product id.
            pars.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, pProductId == Guid.Empty ? null : pProductId));
            pars.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, pDateFrom));
            pars.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, pDateTo));

            var ds = SqlHelper.ExecuteDataset("proc_T3711_WHTRANSACTIONITEM_list_filtered", pars.ToArray());

            // A null dataset or one with no tables gives an empty list instead of an exception.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return result;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                WarehouseTransactionItemVO record = new WarehouseTransactionItemVO();
                this.populateVO(record, dr, true);
                // The transaction is built from columns of the same row, so each item gets a
                // separate transaction object rather than a shared one.
                record.WarehouseTransaction = WarehouseTransactionDO.Instance.PopulateVO(dr, false);

                result.Add(record);
            }
            return result;
        }
        /// <summary>
        /// Walks every column of the row and switches on its name. DBNull values are skipped, so
        /// fields keep their earlier values, and unknown column names are ignored.
        /// </summary>
        public new void populateVO(WarehouseTransactionItemVO vo, DataRow dr, Boolean populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                if (dr[column] != DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        // Base-object columns are applied column by column, before the
                        // item-specific switch.
                        this.populateBaseValueObject(vo, column, dr);
                    }

                    switch (column.ColumnName)
                    {
                        case "ID_3711":
                            vo.Id = (Guid)dr[column];
                            break;
                        case "AMOUNT_3711":
                            // Decimal.ToInt32 truncates toward zero, so a stored 12.9 becomes 12.
                            vo.Amount = Decimal.ToInt32((decimal)dr[column]);
                            // Amount is mirrored onto the batch here, and the batch-id case below
                            // copies Amount and Price again. Together they leave the batch with
                            // both values, whichever order the columns arrive in.
                            if (vo.ProductBatch != null)
                            {
                                vo.ProductBatch.Amount = vo.Amount;
                            }
                            break;
                        case "PRICE_3711":
                            vo.Price = (decimal)dr[column];
                            if (vo.ProductBatch != null)
                            {
                                vo.ProductBatch.Price = vo.Price;
                            }
                            break;
                        case "IDNO1_3711":
                            vo.IdNo1 = dr[column].ToString();
                            break;
                        case "IDNO2_3711":
                            vo.IdNo2 = dr[column].ToString();
                            break;
                        case "IDNO3_3711":
                            vo.IdNo3 = dr[column].ToString();
                            break;
                        case "ID_3710_WHTRANSACTION":
                            vo.WarehouseTransaction = new WarehouseTransactionVO((Guid)dr[column]);
                            break;
                        case "TRNITEMNO_3711":
                            vo.TransactionItemNumber = dr[column].ToString();
                            break;
                        case "ID_0613_PRODUCTBATCH":
                            vo.ProductBatch.Id = (Guid)dr[column];
                            vo.ProductBatch.Amount = vo.Amount;
                            vo.ProductBatch.Price = vo.Price;
                            break;
                        case "ID_0600_PRODUCT":
                            vo.ProductBatch.Product = new ProductVO((Guid)dr[column]);
                            break;
                        case "BATCH_3711":
                            vo.ProductBatch.Batch = dr[column].ToString();
                            // An empty batch string becomes null, matching save, which also sends
                            // an empty batch as null.
                            if (vo.ProductBatch.Batch == string.Empty)
                            {
                                vo.ProductBatch.Batch = null;
                            }
                            break;
                        case "SAPNUMBER_3711":
                            vo.SAPNumber = dr[column].ToString();
                            break;
                        case "EXPIRATIONDATE_3711":
                            vo.ExpirationDate = getDateTimeValue(dr[column]);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The result is always true once the procedure returns; it does not say whether a row was
        /// actually removed.
        /// </summary>
        public bool delete(WarehouseTransactionItemVO pVO, UserVO pChangeUser)
        {
            int i = 0;

            SqlParameter[] prms = new SqlParameter[2];
            prms[i++] = SqlHelper.createSqlParameter("@ID_3711", SqlDbType.UniqueIdentifier, pVO.Id);
            // An empty login name is sent as a database null.
            prms[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName);

            SqlHelper.ExecuteNonQuery("proc_T3711_WHTRANSACTIONITEM_delete", prms, CommandType.StoredProcedure);
            return true;
        }
        public bool save(WarehouseTransactionItemVO pVO, UserVO pChangeUser)
        {

            int i = 0;

            // The array length must equal the number of assignments below; adding a parameter
            // without enlarging it throws IndexOutOfRangeException.
            SqlParameter[] prms = new SqlParameter[14];
            // InputOutput lets the procedure hand back the id it stored. That value is read back
            // from this first slot after execution.
            prms[i++] = SqlHelper.createSqlParameter("@ID_3711", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            prms[i++] = SqlHelper.createSqlParameter("@ID_3710_WHTRANSACTION", SqlDbType.UniqueIdentifier, pVO.WarehouseTransaction.Id);
            prms[i++] = SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.ProductBatch.Product));
            prms[i++] = SqlHelper.createSqlParameter("@AMOUNT_3711", SqlDbType.Int, pVO.Amount);
            prms[i++] = SqlHelper.createSqlParameter("@PRICE_3711", SqlDbType.Decimal, pVO.Price);
            prms[i++] = SqlHelper.createSqlParameter("@IDNO1_3711", SqlDbType.NVarChar, 50, pVO.IdNo1);
            prms[i++] = SqlHelper.createSqlParameter("@IDNO2_3711", SqlDbType.NVarChar, 50, pVO.IdNo2);
            prms[i++] = SqlHelper.createSqlParameter("@IDNO3_3711", SqlDbType.NVarChar, 50, pVO.IdNo3);
            // A null or empty batch is sent as a database null.
            prms[i++] = SqlHelper.createSqlParameter("@BATCH_3711", SqlDbType.NVarChar, 50, (String.IsNullOrEmpty(pVO.ProductBatch.Batch)) ? null : pVO.ProductBatch.Batch);
            // Both null and DateTime.MinValue count as "no expiration date" and are sent as null.
            prms[i++] = SqlHelper.createSqlParameter("@EXPIRATIONDATE_3711", SqlDbType.DateTime, (pVO.ProductBatch.ExpirationDate == null || pVO.ProductBatch.ExpirationDate == DateTime.MinValue) ? null : pVO.ProductBatch.ExpirationDate);
            prms[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName);
            prms[i++] = SqlHelper.createSqlParameter("@SAPNUMBER_3711", SqlDbType.NVarChar, 128, pVO.ProductBatch.SAPNumber);
            prms[i++] = SqlHelper.createSqlParameter("@TRNITEMNO_3711", SqlDbType.NVarChar, 100, pVO.TransactionItemNumber);
            prms[i++] = SqlHelper.createSqlParameter("@ID_0613_PRODUCTBATCH", SqlDbType.UniqueIdentifier, getParameterValue(pVO.ProductBatch));

            SqlHelper.ExecuteNonQuery("proc_T3711_WHTRANSACTIONITEM_save", prms, CommandType.StoredProcedure);
            // The cast depends on @ID_3711 staying at index 0 and on the procedure returning a
            // Guid there.
            pVO.Id = (Guid)prms[0].Value;

            return true;
        }
        /// <summary>
        /// Unlike save, this sends the VO's own created and changed dates and users, its flag and
        /// its origin, and passes the batch string unchanged. As in save, the returned id is
        /// written back into pVO.
        /// </summary>
        public bool syncSave(WarehouseTransactionItemVO pVO)
        {
            int i = 0;

            // The slot count must match the 19 assignments below.
            SqlParameter[] prms = new SqlParameter[19];
            prms[i++] = SqlHelper.createSqlParameter("@ID_3711", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            prms[i++] = SqlHelper.createSqlParameter("@ID_3710_WHTRANSACTION", SqlDbType.UniqueIdentifier, pVO.WarehouseTransaction.Id);
            prms[i++] = SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.ProductBatch.Product));
            prms[i++] = SqlHelper.createSqlParameter("@AMOUNT_3711", SqlDbType.Int, pVO.Amount);
            prms[i++] = SqlHelper.createSqlParameter("@PRICE_3711", SqlDbType.Decimal, pVO.Price);
            prms[i++] = SqlHelper.createSqlParameter("@IDNO1_3711", SqlDbType.NVarChar, 50, pVO.IdNo1);
            prms[i++] = SqlHelper.createSqlParameter("@IDNO2_3711", SqlDbType.NVarChar, 50, pVO.IdNo2);
            prms[i++] = SqlHelper.createSqlParameter("@IDNO3_3711", SqlDbType.NVarChar, 50, pVO.IdNo3);
            prms[i++] = SqlHelper.createSqlParameter("@BATCH_3711", SqlDbType.NVarChar, 50, pVO.ProductBatch.Batch);
            prms[i++] = SqlHelper.createSqlParameter("@EXPIRATIONDATE_3711", SqlDbType.DateTime, (pVO.ProductBatch.ExpirationDate == null || pVO.ProductBatch.ExpirationDate == DateTime.MinValue) ? null : pVO.ProductBatch.ExpirationDate);
            prms[i++] = SqlHelper.createSqlParameter("@SAPNUMBER_3711", SqlDbType.NVarChar, 128, pVO.ProductBatch.SAPNumber);
            prms[i++] = SqlHelper.createSqlParameter("@TRNITEMNO_3711", SqlDbType.NVarChar, 100, pVO.TransactionItemNumber);


            prms[i++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
            prms[i++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
            prms[i++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
            prms[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
            prms[i++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
            prms[i++] = SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin));
            prms[i++] = SqlHelper.createSqlParameter("@ID_0613_PRODUCTBATCH", SqlDbType.UniqueIdentifier, getParameterValue(pVO.ProductBatch));

            i = SqlHelper.ExecuteNonQuery("proc_T3711_WHTRANSACTIONITEM_save_sync", prms, CommandType.StoredProcedure);
            pVO.Id = (Guid)prms[0].Value;

            return true;
        }

        /// <summary>
        /// Builds a fresh VO from a raw row, including base-object columns, and saves it through
        /// the VO overload.
        /// </summary>
        public bool syncSave(DataRow pData)
        {

            try
            {
                WarehouseTransactionItemVO record = new WarehouseTransactionItemVO();
                this.populateVO(record, pData, true);

                return this.syncSave(record);
            }
            catch (Exception e)
            {
                // The failing row is attached to the exception's Data under "Params". The bare
                // throw keeps the original stack trace.
                e.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }
        /// <summary>
        /// Returns true only when the procedure finds no row with this IDNO2 value.
        /// </summary>
        public bool IsTransferItemIDunique(String pID)
        {

            SqlParameter[] prms = new SqlParameter[1];
            prms[0] = SqlHelper.createSqlParameter("@IDNO2_3711", SqlDbType.NVarChar, 50, pID);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3701_WAREHOUSEITEM_IsTransferItemIDunique", prms, CommandType.StoredProcedure);

            if (ds.Tables[0].Rows.Count == 0)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Returns, as an int, the scalar the procedure computes for the reference entity, product,
        /// transfer year and current transaction. A DBNull result becomes 0.
        /// </summary>
        public int GetAnnualProductAmountForRefBe(IValueObject refBe, ProductVO product, int transferYear, WarehouseTransactionVO currentTransaction)
        {
            var prms = new List<SqlParameter>();

            // getParameterValue turns each VO argument into the value sent for its id parameter.
            prms.Add(SqlHelper.createSqlParameter("@ID_0001_REFBE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(refBe)));
            prms.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(product)));
            prms.Add(SqlHelper.createSqlParameter("@TRANSFER_YEAR", SqlDbType.Int, transferYear));
            prms.Add(SqlHelper.createSqlParameter("@ID_3710_TRANSACTION", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(currentTransaction)));

            object result = SqlHelper.ExecuteScalar("proc_T3711_WHTRANSACTIONITEM_GetAnnualProductAmountForRefBe", prms.ToArray(), CommandType.StoredProcedure, 300, false);

            if (result != DBNull.Value)
            {
                return Convert.ToInt32(result);
            }
            else
            {
                return 0;
            }
        }
    }
}
