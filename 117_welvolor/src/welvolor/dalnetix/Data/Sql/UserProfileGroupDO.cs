/*
 * Maps user profile groups between SQL Server stored procedures and UserProfileGroupVO objects.
 * Find and List run a lookup procedure and pass each returned row to populateVO, which copies the
 * recognised non-null columns onto a value object by column name. SaveValue and SyncSave build a
 * parameter list from a value object and call one of two save procedures; the DataRow overload of
 * SyncSave first builds that object through populateVO. GetAllItemsAndValuesForGroup fetches the
 * values for one group in a given context and maps each row through UserProfileValueDO.Instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;


namespace welvolor.dalnetix.Data.Sql
{
    public class UserProfileGroupDO : BaseDO
    {
        #region Singleton practice
        /// <summary>
        /// Shared instance behind Instance. The getter creates one on first read if none is set,
        /// and the setter can replace it; setting null makes the next read build a new one.
        /// </summary>
        private static UserProfileGroupDO _instance;
        public UserProfileGroupDO() : base()
        { }
        public static UserProfileGroupDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UserProfileGroupDO();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
        #endregion  Singleton practice

        public void populateVO(UserProfileGroupVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Walks every column of the row's table and copies only the columns named in the switch.
        /// Other columns are ignored unless populateBaseVO is true, in which case every non-null
        /// column is also offered to populateBaseValueObject.
        /// </summary>
        public void populateVO(UserProfileGroupVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                // Null columns are skipped, so a reused object such as the one Find fills keeps
                // its earlier value for any column that comes back null.
                if (dr[col] == DBNull.Value)
                    continue;

                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, col, dr);
                }

                switch (col.ColumnName)
                {
                    case "ID_0140":
                        vo.Id = (Guid)dr[col];
                        break;

                    case "NAME_0140":
                        vo.Name = dr[col].ToString();
                        break;

                    case "DESCR_0140":
                        vo.Description = dr[col].ToString();
                        break;

                    case "SORDER_0140":
                        // The value is parsed from its text, so it must print as a plain integer;
                        // "3" gives 3, while text with a decimal part makes int.Parse throw.
                        vo.Sorder = int.Parse(dr[col].ToString());
                        break;

                    case "ID_0023_GROUPTYPE":
                        // Group type and product group are built from their id alone; their other
                        // fields are not loaded here.
                        vo.GroupType = new UserProfileGroupTypeVO((Guid)dr[col]);
                        break;

                    case "ID_0607_PRODUCTGROUP":
                        vo.ProductGroup = new ProductGroupVO((Guid)dr[col]);
                        break;
                }
            }
            // IsLoaded follows the flag, so the two-argument overload leaves it false even when
            // every column was copied.
            vo.IsLoaded = populateBaseVO;


        }

        /// <summary>
        /// Uses vo.Id as the key and fills and returns the same instance from the first row only.
        /// When nothing comes back it returns null and leaves vo untouched.
        /// </summary>
        public UserProfileGroupVO Find(UserProfileGroupVO vo)
        {
            SqlParameter[] sqlPars = new SqlParameter[]
                                        {
                                            SqlHelper.createSqlParameter("@ID_0140",SqlDbType.UniqueIdentifier, vo.Id)
                                        };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0140_UPGROUP_find", sqlPars, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return vo;
        }

        /// <summary>
        /// Returns an empty list, never null, when the procedure yields no rows; each row becomes a
        /// new object filled with its base fields.
        /// </summary>
        public List<UserProfileGroupVO> List()
        {
            List<UserProfileGroupVO> lst = new List<UserProfileGroupVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0140_UPGROUP_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return lst;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserProfileGroupVO vo = new UserProfileGroupVO();
                populateVO(vo, dr, true);
                lst.Add(vo);
            }
            return lst;
        }

        /// <summary>
        /// Sends the id as an input-output parameter, but the returned value is not read back into
        /// pUPGroup. An empty login name is sent as null for the change user. Returns true whenever
        /// the call returns.
        /// </summary>
        public bool SaveValue(UserProfileGroupVO pUPGroup, UserVO pChangeUser)
        {
            List<SqlParameter> lParam = new List<SqlParameter>();
            // ID_0140,
            lParam.Add(SqlHelper.createSqlParameter("@ID_0140", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pUPGroup.Id));
            // NAME_0140,
            lParam.Add(SqlHelper.createSqlParameter("@NAME_0140", SqlDbType.NVarChar, 50, pUPGroup.Name));
            // DESCR_0140,
            lParam.Add(SqlHelper.createSqlParameter("@DESCR_0140", SqlDbType.NVarChar, 4000, pUPGroup.Description));
            // SORDER_0140,
            lParam.Add(SqlHelper.createSqlParameter("@SORDER_0140", SqlDbType.Int, pUPGroup.Sorder));
            // CHANGEUSER_0001,
            lParam.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            // ID_0023_GROUPTYPE,
            lParam.Add(SqlHelper.createSqlParameter("@ID_0023_GROUPTYPE", SqlDbType.UniqueIdentifier, pUPGroup.GroupType.Id));
            // ID_0607_PRODUCTGROUP
            lParam.Add(SqlHelper.createSqlParameter("@ID_0607_PRODUCTGROUP", SqlDbType.UniqueIdentifier, getParameterValue(pUPGroup.ProductGroup)));

            SqlHelper.ExecuteNonQuery("proc_T0140_UPGROUP_save", lParam.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }

        /// <summary>
        /// Unlike SaveValue, it takes the created and changed dates and users from the object
        /// itself instead of a current user, so the save procedure gets the audit values exactly as
        /// given.
        /// </summary>
        public bool SyncSave(UserProfileGroupVO pUPGroup)
        {
            List<SqlParameter> lParam = new List<SqlParameter>();
            // ID_0140,
            lParam.Add(SqlHelper.createSqlParameter("@ID_0140", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pUPGroup.Id));
            // NAME_0140,
            lParam.Add(SqlHelper.createSqlParameter("@NAME_0140", SqlDbType.NVarChar, 50, pUPGroup.Name));
            // DESCR_0140,
            lParam.Add(SqlHelper.createSqlParameter("@DESCR_0140", SqlDbType.NVarChar, 4000, pUPGroup.Description));
            // SORDER_0140,
            lParam.Add(SqlHelper.createSqlParameter("@SORDER_0140", SqlDbType.Int, pUPGroup.Sorder));
            // ADDDATE_0001, 
            lParam.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pUPGroup.CreatedDate));
            //  ADDUSER_0001,
            lParam.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pUPGroup.CreatedUser));
            // CHANGEDATE_0001,
            lParam.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime,  pUPGroup.ChangedDate));
            // CHANGEUSER_0001,
            lParam.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pUPGroup.ChangedUser));
            // ID_0023_GROUPTYPE,
            lParam.Add(SqlHelper.createSqlParameter("@ID_0023_GROUPTYPE", SqlDbType.UniqueIdentifier, pUPGroup.GroupType.Id));
            // ID_0607_PRODUCTGROUP
            lParam.Add(SqlHelper.createSqlParameter("@ID_0607_PRODUCTGROUP", SqlDbType.UniqueIdentifier, getParameterValue(pUPGroup.ProductGroup)));

            SqlHelper.ExecuteNonQuery("proc_T0140_UPGROUP_save_sync", lParam.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }

        /// <summary>
        /// Builds a fresh object from the row, with base fields, and saves it through the object
        /// overload. On any failure the source row is attached to the exception's Data under
        /// "Params", and throw rethrows the exception with its stack trace intact.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                UserProfileGroupVO vo = new UserProfileGroupVO();
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (Exception ex)
            {
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// Each context argument is passed through getParameterValue into its own parameter, and
        /// g2nDiscountId may be left out, in which case it defaults to null.
        /// </summary>
        public List<UserProfileValueVO> GetAllItemsAndValuesForGroup(UserProfileGroupVO pGroup, UserVO pUser, BaseVO pCarVO, PeriodVO pPeriod, Guid? eventId, Guid? eventAttendeeId, TelsaVio.Core.Values.Finance.ExpenseDiary.EntryVO edEntry, Guid? g2nDiscountId= null)
        {
        
            List<UserProfileValueVO> lst = new List<UserProfileValueVO>();
            
            List<SqlParameter> lParam = new List<SqlParameter>();
            // @ID_0140_GROUP
            lParam.Add(SqlHelper.createSqlParameter("@ID_0140_GROUP", SqlDbType.UniqueIdentifier, getParameterValue(pGroup)));
            // @ID_0090_OWNER
            lParam.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pUser)));
            // @ID_3055_CAR
            lParam.Add(SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, getParameterValue(pCarVO)));
            // @ID_3800_PERIOD
            lParam.Add(SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(pPeriod)));
            // @ID_0220_EVENT
            lParam.Add(SqlHelper.createSqlParameter("@ID_0220_EVENT", SqlDbType.UniqueIdentifier, getParameterValue(eventId)));
            // @ID_0230_EVENTATTENDEE
            lParam.Add(SqlHelper.createSqlParameter("@ID_0230_EVENTATTENDEE", SqlDbType.UniqueIdentifier, getParameterValue(eventAttendeeId)));

            // EXPENSE DIARY ENTRY
            lParam.Add(SqlHelper.createSqlParameter("@ID_3002_EDENTRY", SqlDbType.UniqueIdentifier, getParameterValue(edEntry)));

            lParam.Add(SqlHelper.createSqlParameter("@ID_0680_G2N_DISCOUNT", SqlDbType.UniqueIdentifier, getParameterValue(g2nDiscountId)));


            DataSet ds = SqlHelper.ExecuteDataset("proc_T0140_UPGROUP_getAllItemsAndValuesForGroup", lParam, CommandType.StoredProcedure,COMMAND_TIMEOUT);

            // Returns null rather than an empty list when the first table has no rows, so callers
            // must check for null, unlike with List.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null; // no valid for this profile
            }
            else
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    UserProfileValueVO vo = new UserProfileValueVO();
                    // Row mapping belongs to the value data object, filled with base fields, so
                    // this method only gathers the results.
                    UserProfileValueDO.Instance.populateVO(vo, dr, true);
                    lst.Add(vo);
                }
            }
            return lst;
  
        }

    }
}
