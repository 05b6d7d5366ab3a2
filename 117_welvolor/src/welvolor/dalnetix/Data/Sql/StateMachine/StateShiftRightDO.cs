/*
 * Reads and writes StateShiftRightVO objects through stored procedures called via SqlHelper. Find,
 * List and ListForStateGroup turn each returned DataRow into a value object through populateVO
 * with the base flag set, so IsLoaded ends up true. SaveValue and the two SyncSave overloads send
 * the object's own id plus its Role and StateShift ids as parameters. The DataRow overload of
 * SyncSave builds a value object with populateVO and then hands it to the value-object overload.
 * Instance exposes one shared object that is created on first read and can be replaced by
 * assignment.
 */
namespace welvolor.dalnetix.Data.Sql.StateMachine
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using TelsaVio.Data.Sql;
    using Microsoft.Data.SqlClient;
    using welvolor.dalnetix.Core.Values;
    using TelsaVio.Core.Values;
    using welvolor.dalnetix.Core.Values.StateMachine;
    using welvolor.dalnetix.Core.Values.StateMachine;

    public class StateShiftRightDO : BaseDO
    {


        #region Members	
        /// <summary>
        /// Backing field for Instance; it stays null until the property is first read or set.
        /// </summary>
        private static StateShiftRightDO _instance;
        #endregion
        #region Constructors
        public StateShiftRightDO()
        {

        }
        #endregion
        #region Static Methods
        public static StateShiftRightDO Instance
        {
            get
            {
                // Assigning null through the setter makes the next read create a fresh instance.
                if (_instance == null)
                {
                    _instance = new StateShiftRightDO();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Passes false, so only the three mapped columns are filled and IsLoaded is set to false.
        /// </summary>
        public void populateVO(StateShiftRightVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// <para>Bu metod, veri kaynağından gelen data'yı, Value Object'e aktarır.</para>
        /// </summary>
        /// <param name="vo">Bu veri, gerekli alanların doldurulacağı Value Object'i temsil eder.</param>
        /// <param name="dr">Bu veri, kaynaktan Value Object'e aktarılacak olan veriyi temsil eder.</param>
        public void populateVO(StateShiftRightVO vo, DataRow dr, bool populateBaseVO)
        {
            // Loops over the row's own columns, so unmatched columns fall through the switch.
            // DBNull columns are skipped entirely, and the object keeps whatever value it already
            // had for them.
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    // The base fill runs once for each non-null column, including columns the
                    // switch below ignores.
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, dc, dr);
                    }
                    switch (dc.ColumnName)
                    {

                        case "ID_0026":
                            // The cast only succeeds when the column holds a Guid; any other
                            // stored type throws InvalidCastException.
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "ID_0096_ROLE":
                            // Only an id-bearing RoleVO is created here; the role's other fields
                            // are not read from this row.
                            vo.Role = new RoleVO((Guid)dr[dc]);
                            break;
                        case "ID_0025_STATESHIFT":
                            vo.StateShift = new StateShiftVO((Guid)dr[dc]);
                            break;
                    }
                }
            }

            // Follows the flag, not whether any column matched. For example, a row whose columns
            // are all DBNull, passed with true, still marks the object as loaded.
            vo.IsLoaded = populateBaseVO;
        }



        /// <summary>
        /// <para>Bu metod, veri tabanındaki stored procedure'u kullanarak UI tarafından gönderilen değerlere göre sorgu yapar.</para>
        /// <para>Vo'ya, UI'dan gelen değerleri atar, sonrada veri tabanında bu değerlere göre select yapar, sonrada 
        /// vo ve vo'da List bilgilerini tutan VO'ları doldurur.</para>
        /// </summary>
        /// <param name="vo">Bu veri, stored procedure için kriterleri temsil eder.</param>
        /// <returns>Veritabanından geriye dönen değeri temsil eden VO'yu geri döndürür.</returns>
        public StateShiftRightVO Find(StateShiftRightVO vo)
        {
            SqlParameter[] paramArray = new SqlParameter[] {
			                                                SqlHelper.createSqlParameter("@ID_0026",SqlDbType.UniqueIdentifier, vo.Id)
			                                        };

            // Only vo.Id is sent as a criterion; the other fields of vo are not used for the
            // lookup.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0026_STATESHIFTRIGHT_find", paramArray, CommandType.StoredProcedure);
            // If no row comes back, the method returns null. Otherwise the caller's own vo is
            // filled in place and returned, and any rows after the first are ignored.
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return vo;

        }

        /// <summary>
        /// <para>Bu metod, select çekip, geriye List dönmek için kullanılır.</para>
        /// </summary>
        /// <returns>Veri tabanından çekilen değerleri dönderir</returns>
        public List<StateShiftRightVO> List()
        {
            List<StateShiftRightVO> list = new List<StateShiftRightVO>();
            // The list procedure takes no parameters, so a null array is passed.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0026_STATESHIFTRIGHT_list", null, CommandType.StoredProcedure);

            // An empty result gives an empty list, never null.
            if (ds.Tables[0].Rows.Count == 0)
                return list;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                StateShiftRightVO vo = new StateShiftRightVO();
                populateVO(vo, dr, true);
                list.Add(vo);
            }
            return list;
        }

        public bool SaveValue(StateShiftRightVO pStateShiftRight, UserVO pChangeUser)
        {
            int i = 0;
            // Role and StateShift must be set, because their Id is read while the array is built.
            // An empty LoginName is sent as a null parameter value.
            SqlParameter[] paramArray = new SqlParameter[] {  
                                                      SqlHelper.createSqlParameter("@ID_0026",SqlDbType.UniqueIdentifier, pStateShiftRight.Id)
                                                    , SqlHelper.createSqlParameter("@ID_0096_ROLE",SqlDbType.UniqueIdentifier, pStateShiftRight.Role.Id)
                                                    , SqlHelper.createSqlParameter("@ID_0025_STATESHIFT",SqlDbType.UniqueIdentifier, pStateShiftRight.StateShift.Id)
                                                    , SqlHelper.createSqlParameter("@CHANGEUSER_0001",SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)

			                                        };

            // The method returns true whenever this call completes without throwing; the row count
            // stored in i does not affect the result.
            i = SqlHelper.ExecuteNonQuery("proc_T0026_STATESHIFTRIGHT_save", paramArray, CommandType.StoredProcedure);
            return true;
        }




        /// <summary>
        /// Unlike SaveValue, this sends the creation and change dates and users stored on the
        /// object itself, and it calls the separate sync procedure.
        /// </summary>
        public bool SyncSave(StateShiftRightVO pStateShiftRight)
        {
            int i = 0;
            SqlParameter[] paramArray = new SqlParameter[] {  
                                                      SqlHelper.createSqlParameter("@ID_0026",SqlDbType.UniqueIdentifier, pStateShiftRight.Id)
                                                    , SqlHelper.createSqlParameter("@ID_0096_ROLE",SqlDbType.UniqueIdentifier, pStateShiftRight.Role.Id)
                                                    , SqlHelper.createSqlParameter("@ID_0025_STATESHIFT",SqlDbType.UniqueIdentifier, pStateShiftRight.StateShift.Id)
                                                    , SqlHelper.createSqlParameter("@ADDDATE_0001",SqlDbType.DateTime, pStateShiftRight.CreatedDate)
                                                    , SqlHelper.createSqlParameter("@ADDUSER_0001",SqlDbType.NVarChar, 50, pStateShiftRight.CreatedUser)
                                                    , SqlHelper.createSqlParameter("@CHANGEDATE_0001",SqlDbType.DateTime, pStateShiftRight.ChangedDate)
                                                    , SqlHelper.createSqlParameter("@CHANGEUSER_0001",SqlDbType.NVarChar, 50, pStateShiftRight.ChangedUser)

			                                        };

            i = SqlHelper.ExecuteNonQuery("proc_T0026_STATESHIFTRIGHT_save_sync", paramArray, CommandType.StoredProcedure);
            return true;
        }


        public bool SyncSave(DataRow pData)
        {
            try
            {
                StateShiftRightVO vo = new StateShiftRightVO();
                // The flag is true, so the base fields read from the row are present for the audit
                // parameters.
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (Exception ex)
            {
                // Attaches the source row to the exception under "Params". The bare throw then
                // rethrows the same exception with its original stack trace.
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }

        }



        
        public List<StateShiftRightVO> ListForStateGroup(Guid pId)
        {
            List<StateShiftRightVO> list = new List<StateShiftRightVO>();
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The group id is bound to @ID_0024 and filters the rows by state group.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0024", SqlDbType.UniqueIdentifier, pId));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0026_STATESHIFTRIGHT_list_for_stategroup", parameters.ToArray(), CommandType.StoredProcedure);

            if (ds.Tables[0].Rows.Count == 0)
                return list;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                StateShiftRightVO vo = new StateShiftRightVO();
                // Each row is mapped the same way as in List, so every returned object is marked
                // loaded.
                populateVO(vo, dr, true);
                list.Add(vo);
            }
            return list;
        }
        #endregion

    }
}
