/*
 * Reads and writes warehouse records through stored procedures, and every call goes through one
 * shared instance. The read methods run a procedure and pass each result row to populateVO, which
 * copies the non-null columns it recognizes onto a WarehouseVO. FindByUser fills the warehouse,
 * its owner and the owner's person from the same row. GetProductList passes its rows to the
 * transaction item and product batch mappers. save and syncSave build parameters from the object
 * and copy the id the procedure returns back onto it. CheckDaysOnStock calls FindByUser to choose
 * which warehouse to check.
 */
using System.Collections.Generic;
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System;
using System.Data;
using System.Linq;

namespace dalnetix.Data.Sql.Warehouse
{
    /// <summary>
    /// Inherits from BaseDO, which supplies COMMAND_TIMEOUT and the populateBaseValueObject,
    /// getDateTimeValue and getParameterValue helpers used below.
    /// </summary>
    public class WarehouseDO: BaseDO
    {
        /// <summary>
        /// Stays null until Instance is first read, then holds the single object that every later
        /// call reuses.
        /// </summary>
        private static WarehouseDO _instance = null;

        /// <summary>
        /// Private, so Instance is the only way to get an object of this class.
        /// </summary>
        private WarehouseDO()
        {
        }

        public static WarehouseDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new WarehouseDO();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Uses the id already set on vo and fills that same object. It returns false and leaves vo
        /// unchanged when the procedure returns no rows. If several rows come back, only the first
        /// is used.
        /// </summary>
        public bool find(WarehouseVO vo)
        {
            var parameters = new SqlParameter[] {
                SqlHelper.createSqlParameter("@ID_3700", SqlDbType.UniqueIdentifier, vo.Id)
            };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3700_WAREHOUSE_find", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0) return false;

            populateVO(vo, ds.Tables[0].Rows[0], true);

            return true;
        }

        /// <summary>
        /// Returns the procedure's scalar for the user's id, using a fixed 300 second timeout
        /// instead of COMMAND_TIMEOUT. The direct cast needs the procedure to return an int.
        /// </summary>
        public int GetCountOfWfcTransactions(UserVO user)
        {
            var userParam = SqlHelper.createSqlParameter(
                "@ID_0090_USER",
                SqlDbType.UniqueIdentifier,
                user.Id);

            return (int)SqlHelper.ExecuteScalar(
                "proc_T3710_WHTRANSACTION_count_WFC_by_user",
                new[] { userParam },
                CommandType.StoredProcedure,
                300,
                false);
        }

        /// <summary>
        /// Vrací výsledek kontroly počtu dnů na skladě pro první sklad uživatele, false pokud uživatel žádný sklad nemá
        /// </summary>
        /// <param name="user">Uzivatel</param>
        /// <param name="minimalDays">Minimalni pocet dnu</param>
        /// <returns></returns>
        public bool CheckDaysOnStock(UserVO user, int minimalDays)
        {
            // Asks for the detail view and leaves out closed warehouses. A user whose only
            // warehouses are closed therefore gets false.
            var warehouses = FindByUser(WarehouseViewType.Detail, false, user);
            
            // FindByUser returns null rather than an empty list when nothing matches, so both
            // cases are checked before First is called.
            if (warehouses == null || warehouses.Count == 0 || warehouses.FirstOrDefault() == null)
            {
                return false;
            }
            
            var warehouseParam = SqlHelper.createSqlParameter(
                "@ID_3700_WAREHOUSE",
                SqlDbType.UniqueIdentifier,
                warehouses.First().Id);
            
            var minDaysParam = SqlHelper.createSqlParameter(
                "@MinDays",
                SqlDbType.Int,
                minimalDays);

            // The warehouse checked is the first one in the procedure's row order. The scalar is
            // cast straight to bool, so the procedure must return a bit value.
            return (bool)SqlHelper.ExecuteScalar(
                "proc_T3700_WAREHOUSE_daysOnStock",
                new[] { warehouseParam, minDaysParam },
                CommandType.StoredProcedure,
                300,
                false);
        }

        /// <summary>
        ///  Sklady uzivatele
        /// </summary>
        /// <param name="viewType">Typ zobrazeni</param>
        /// <param name="pIncludeClosed">true => vcetne uzavrenych skladu</param>
        /// <param name="pUserVo">Uzivatel</param>
        /// <returns></returns>
        public List<WarehouseVO> FindByUser(WarehouseViewType viewType, bool pIncludeClosed, UserVO pUserVo)
        {
            // The view type is sent as its enum name in a 20 character NVarChar parameter. For
            // example, WarehouseViewType.Detail is sent as the string "Detail".
            var parameters = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pUserVo.Id),
                SqlHelper.createSqlParameter("@INCLUDE_CLOSED", SqlDbType.Bit, pIncludeClosed),
                SqlHelper.createSqlParameter("@VIEW_TYPE", SqlDbType.NVarChar, 20, viewType.ToString())
            };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3700_WAREHOUSE_find_by_user", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Returns null, not an empty list, when no rows come back. CheckDaysOnStock tests for
            // this case.
            if (ds.Tables[0].Rows.Count == 0) return null;

            var l = new List<WarehouseVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new WarehouseVO();
                // Each row holds the warehouse, owner user and person columns together, so the
                // same DataRow goes to all three mappers. Only this first call also fills the base
                // value object fields.
                populateVO(vo, dr, true);
                // populateVO sets Owner only when ID_0090_OWNER is non-null, so a fresh UserVO is
                // created here when that column was empty.
                if (vo.Owner == null)
                {
                    vo.Owner = new UserVO();
                }
                UserDO.Instance.populateVO(vo.Owner, dr, false);
                vo.Owner.IsLoaded = true;
                // Person is created only when missing, so an existing Person object is filled in
                // place rather than replaced.
                if(vo.Owner.Person == null)
                {
                    vo.Owner.Person = new PersonVO();
                }
                PersonDO.Instance.populateVO(vo.Owner.Person, dr, false);
                vo.IsLoaded = true;
                l.Add(vo);
            }

            return l;
        }

        /// <summary>
        /// Lists warehouses with no parameters and no filtering. It returns null instead of an
        /// empty list when the procedure gives no rows.
        /// </summary>
        public IList<WarehouseVO> listWarehouses()
        {
            var l = new List<WarehouseVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3700_WAREHOUSE_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0) return null;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new WarehouseVO();
                populateVO(vo, dr, true);
                vo.IsLoaded = true;
                l.Add(vo);
            }

            return l;
        }

        /// <summary>
        /// Filters in memory after both procedures have run. With activeOnly, only warehouses whose
        /// FLAG_3700 is "A" are kept. With activeUsersOnly, only those whose owner id is among the
        /// user ids from the second procedure are kept. For example, with both flags false every
        /// warehouse row is returned. With both true, a warehouse needs flag "A" and an owner in
        /// the user list.
        /// </summary>
        public IList<WarehouseVO> listWarehousesAll(bool activeOnly, bool activeUsersOnly)
        {
            var l = new List<WarehouseVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3700_WAREHOUSE_list_all", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            var activeUser = new SqlParameter[] {
                SqlHelper.createSqlParameter("@active", SqlDbType.Bit, activeUsersOnly)
            };
            // The @active bit takes the value of activeUsersOnly, so the owner ids collected below
            // come from that same filter.
            DataSet dsUsers = SqlHelper.ExecuteDataset("proc_T0090_USER_list_for_AT", activeUser, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0) return null;
            var userList = new List<Guid>();
            // Looks through every column of each user row for ID_0090 and collects its Guid. A row
            // without that column adds nothing.
            foreach (DataRow drUser in dsUsers.Tables[0].Rows)
            {
                foreach (DataColumn dataColumn in drUser.Table.Columns)
                {
                    if (dataColumn.ColumnName == "ID_0090")
                    {
                        userList.Add((Guid)drUser[dataColumn]);
                    }
                }
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new WarehouseVO();
                populateVO(vo, dr, true);
                vo.IsLoaded = true;
                // When activeOnly is false the whole condition is true, so the Active value has no
                // effect on that path.
                if (!activeOnly || (activeOnly && vo.Active))
                {
                    if (activeUsersOnly)
                    {
                        // Needs every listed warehouse to have Owner set, which populateVO does
                        // from ID_0090_OWNER.
                        if (userList.Contains(vo.Owner.Id))
                        {
                            l.Add(vo);
                        }
                    }
                    else
                    {
                        l.Add(vo);
                    }
                }
            }

            return l;
        }

        /// <summary>
        /// Goes through every column of the row and fills only the fields whose column names match.
        /// Rows from different procedures, with extra or missing columns, therefore map without
        /// error. Null cells are skipped entirely and leave the existing field values as they were.
        /// </summary>
        public void populateVO(WarehouseVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] == DBNull.Value) continue;
                // When populateBaseVO is true, every non-null column is also passed to
                // populateBaseValueObject, before and separately from the switch below.
                if (populateBaseVO == true) populateBaseValueObject(vo, dc, dr);

                switch (dc.ColumnName)
                {
                    case "ID_3700":
                        vo.Id = (Guid)dr[dc];
                        break;
                    case "CLOSEDDATE_3700":
                        vo.ClosedDate = getDateTimeValue(dr[dc]);
                        break;
                    case "ID_0023_WAREHOUSETYPE":
                        // Creates a new WarehouseTypeVO each time this column is seen, which
                        // replaces any Type already on the object.
                        vo.Type = new WarehouseTypeVO((Guid)dr[dc]);
                        break;
                    case "NAME_0023":
                        // The name can only be kept once ID_0023_WAREHOUSETYPE has created Type.
                        // If the name column comes earlier in the row, or the type id is null, the
                        // name is dropped.
                        if (vo.Type == null) break;
                        vo.Type.TypeName = dr[dc].ToString();
                        break;
                    case "ID_0090_OWNER":
                        vo.Owner = new UserVO((Guid)dr[dc]);
                        break;
                    case "STATUS_3700":
                        vo.Status = WarehouseStatusMapper.ToEnum(dr[dc].ToString());
                        break;
                    case "FLAG_3700":
                        // Active becomes true only for the exact string "A", and any other value
                        // sets it to false. A null flag leaves Active untouched, because null
                        // cells are skipped above.
                        vo.Active = (dr[dc]?.ToString() == "A");
                        break;
                }
            }
        }

        /// <summary>
        /// Deletes by pVO.Id and returns true once the procedure call returns. An empty login name
        /// is sent as null, and the login name must not itself be null because Equals is called on
        /// it.
        /// </summary>
        public bool delete(WarehouseVO pVO, UserVO pChangeUser)
        {
            var parameters = new SqlParameter[] {
                SqlHelper.createSqlParameter( "@ID_3700", SqlDbType.UniqueIdentifier, pVO.Id),
                SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")?null:pChangeUser.LoginName))
            };
            SqlHelper.ExecuteNonQuery("proc_T3700_WAREHOUSE_delete", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// The id parameter is input-output so the procedure can supply the stored id. Change user
        /// is taken from pChangeUser, with an empty login sent as null.
        /// </summary>
        public bool save(WarehouseVO pVO, UserVO pChangeUser)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_3700", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            // DateTime.MinValue means no closed date and is sent as null. A warehouse that was
            // never closed keeps MinValue and stores no date.
            parameters.Add(SqlHelper.createSqlParameter("@CLOSEDDATE_3700", SqlDbType.DateTime, ((pVO.ClosedDate == DateTime.MinValue) ? null : pVO.ClosedDate)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_WAREHOUSETYPE", SqlDbType.UniqueIdentifier, ((pVO.Type == null) ? (Guid?)null : pVO.Type.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, ((pVO.Owner == null) ? (Guid?)null : pVO.Owner.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@STATUS_3700", SqlDbType.NVarChar, WarehouseStatusMapper.ToString(pVO.Status)));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")?null:pChangeUser.LoginName)));

            SqlHelper.ExecuteNonQuery("proc_T3700_WAREHOUSE_save", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // parameters[0] is the input-output id, so it has to stay first in the list for this
            // read-back.
            pVO.Id = (Guid)parameters[0].Value;
            return true;
        }

        /// <summary>
        /// Unlike save, this sends the created and changed dates and users, the flag and the origin
        /// from the object itself. The stored record keeps the audit values the object arrived
        /// with, instead of the current user.
        /// </summary>
        public bool syncSave(WarehouseVO pVO)
        {
            var parameters = new SqlParameter[] {
                SqlHelper.createSqlParameter( "@ID_3700", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id),
                SqlHelper.createSqlParameter("@CLOSEDDATE_3700", SqlDbType.DateTime, ((pVO.ClosedDate == DateTime.MinValue ) ? null :  pVO.ClosedDate)),
                SqlHelper.createSqlParameter("@ID_0023_WAREHOUSETYPE", SqlDbType.UniqueIdentifier, ((pVO.Type==null) ? (Guid?)null : pVO.Type.Id)),
                SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, ((pVO.Owner == null) ? (Guid?)null : pVO.Owner.Id)),
                SqlHelper.createSqlParameter("@STATUS_3700", SqlDbType.NVarChar, WarehouseStatusMapper.ToString(pVO.Status)),
                SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate),
                SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser),
                SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate),
                SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser),
                SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag),
                SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin))
            };

            SqlHelper.ExecuteNonQuery("proc_T3700_WAREHOUSE_save_sync", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Index 0 is the input-output id parameter, and its returned value replaces pVO.Id.
            pVO.Id = (Guid)parameters[0].Value;
            return true;
        }

        /// <summary>
        /// Builds a WarehouseVO, base fields included, from a raw row and saves it through the
        /// object overload. On any error the row is attached to the exception's Data under
        /// "Params", and the same exception is rethrown with its stack trace kept.
        /// </summary>
        public bool syncSave(DataRow pData)
        {
            try
            {
                var vo = new WarehouseVO();
                populateVO(vo, pData, true);
                return syncSave(vo);
            }
            catch (Exception ex)
            {
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }


        /// <summary>
        /// Returns the procedure's raw DataSet without mapping it to objects.
        /// </summary>
        public DataSet listOrgUnitTree()
        {
            return SqlHelper.ExecuteDataset("proc_T3700_WAREHOUSE_list_treeview", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Reads each result row as a warehouse transaction item, loads the item's product batch
        /// with ProductBatchDO, and returns the batches rather than the items.
        /// </summary>
        public List<ProductBatchVO> GetProductList(WarehouseVO warehouse)
        {
            var parameters = new SqlParameter[] {
                SqlHelper.createSqlParameter(
                    "@ID_3700_WAREHOUSE",
                    SqlDbType.UniqueIdentifier,
                    getParameterValue(warehouse))
            };

            var ds = SqlHelper.ExecuteDataset(
                "proc_T3700_WAREHOUSE_productList",
                parameters,
                CommandType.StoredProcedure,
                300);

            // A null or table-less result gives an empty list, unlike FindByUser and
            // listWarehouses, which return null.
            if (ds == null || ds.Tables.Count == 0) return new List<ProductBatchVO>();

            var retValue = new List<ProductBatchVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var i = new WarehouseTransactionItemVO();
                WarehouseTransactionItemDO.Instance.populateVO(i, dr, false);
                ProductBatchDO.Instance.Find(i.ProductBatch);
                // Set after Find, so the item's amount and price take the place of whatever Find
                // loaded onto the batch.
                i.ProductBatch.Amount = i.Amount;
                i.ProductBatch.Price = i.Price;
                retValue.Add(i.ProductBatch);
            }

            return retValue;
        }

        /// <summary>
        /// Returns the procedure's DataSet unchanged. viewType goes as a 20 character string
        /// parameter, and the year is passed as an int.
        /// </summary>
        public DataSet SummaryByProducts(WarehouseVO warehouse, bool showDestination, string viewType, int year,
            bool showBatch)
        {
            var parameters = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_3700_WAREHOUSE", SqlDbType.UniqueIdentifier,
                    getParameterValue(warehouse)),
                SqlHelper.createSqlParameter("@SHOW_DESTINATION", SqlDbType.Bit, showDestination),
                SqlHelper.createSqlStringParameter("@ViewType", 20, viewType),
                SqlHelper.createSqlParameter("@Year", SqlDbType.Int, year),
                SqlHelper.createSqlParameter("@ShowBatch", SqlDbType.Bit, showBatch)
            };

            return SqlHelper.ExecuteDataset("proc_T3700_WAREHOUSE_summaryByProducts", parameters.ToArray(),
                CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Returns null when the procedure gives no table or no rows. Otherwise it returns a new
        /// WarehouseVO built from the first row, with base fields included.
        /// </summary>
        public WarehouseVO GetSuperiorWarehouse(WarehouseVO warehouse)
        {
            var parameters = new SqlParameter[] {
                SqlHelper.createSqlParameter(
                    "@ID_3700_WAREHOUSE",
                    SqlDbType.UniqueIdentifier,
                    getParameterValue(warehouse))
            };

            var ds = SqlHelper.ExecuteDataset(
                "proc_T3700_WAREHOUSE_getSuperiorWarehouse",
                parameters,
                CommandType.StoredProcedure,
                300);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return null;

            var warehouseVO = new WarehouseVO();
            populateVO(warehouseVO, ds.Tables[0].Rows[0], true);
            return warehouseVO;
        }

        /// <summary>
        /// Sends the target id and both dates through getParameterValue, and the product type as
        /// NVarChar.
        /// </summary>
        public double GetSumForTargetPeriodAndType(Guid targetId, DateTime dateFrom, DateTime dateTo, string productType)
        {
            var parameters = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_TARGET", SqlDbType.UniqueIdentifier,
                    getParameterValue(targetId)),
                SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime,
                    getParameterValue(dateFrom)),
                SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime,
                    getParameterValue(dateTo)),
                SqlHelper.createSqlParameter("@PRODUCT_TYPE", SqlDbType.NVarChar,
                    productType)
            };

            var result = SqlHelper.ExecuteScalar(
                "proc_T3700_WAREHOUSE_calculateExpenses_for_target_type_and_period",
                parameters.ToArray(),
                CommandType.StoredProcedure,
                300,
                false);

            return (result != null && result != DBNull.Value) 
                ? Convert.ToDouble(result) 
                : 0.0;
        }
    }
}
