/*
 * Loads and stores expense-diary entry targets through stored procedures, turning result rows into
 * EntryTargetVO objects and VO fields back into parameters. Every read path (find, List and the
 * row-based SyncSave) goes through populateVO with base fields on, so the objects they produce are
 * marked loaded. save and SyncSave send the same core columns. They read the id back from an
 * InputOutput parameter, so the caller's object ends up with the id the procedure returns.
 * Instance creates one shared object the first time it is read.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.SqlClient;

// Project "Memphis"
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace TelsaVio.Data.Sql.Finance.ExpenseDiary
{
    public class EntryTargetDO : BaseDO
    {
        #region Instance

        /// <summary>
        /// Shared object behind Instance; it stays null until Instance is first read.
        /// </summary>
        private static EntryTargetDO _instance;

        public static EntryTargetDO Instance
        {
            get
            {
                // Lazy creation: the first read builds the object and every later read returns
                // that same object.
                if (_instance == null)
                {
                    _instance = new EntryTargetDO();
                }
                return _instance;
            }
        }

        #endregion

        #region Constructors

        public EntryTargetDO()
        {
        }

        #endregion

        #region Dml Methods

        public void populateVO(EntryTargetVO vo, DataRow dr)
        {
            this.populateVO(vo, dr, false);
        }

        /// <summary>
        /// Walks the columns that the row's table actually has and sets only the matching
        /// properties, so a narrower result set leaves the other properties unchanged. DBNull is
        /// skipped for the entry, name, IdNo1 and Ico columns. ID_3003 and NO_3003 are cast
        /// directly, so a DBNull there throws InvalidCastException. For ID_0001_TARGET, the object
        /// is built by getValueObject from the type code in ID_0002_TARGET when that column exists;
        /// otherwise it becomes an UnknownVO that carries only the id.
        /// </summary>
        public void populateVO(EntryTargetVO vo, DataRow dr, bool populateBaseVO)
        {
            if (populateBaseVO)
            {
                this.populateBaseVO(vo, dr);
            }
            foreach (DataColumn c in dr.Table.Columns)
            {
                if (c.ColumnName.Equals("ID_3003"))
                {
                    vo.Id = (Guid)dr[c];
                }
                else if (c.ColumnName.Equals("ID_3002_EDENTRY") && !dr[c].Equals(DBNull.Value))
                {
                    // The diary entry is a stub that holds only its id; none of its other fields
                    // are loaded here.
                    vo.DiaryEntry = new EntryVO((Guid)dr[c]);
                }
                else if (c.ColumnName.Equals("ID_0001_TARGET"))
                {
                    // tady musim rozhodnout o typu
                    vo.ReferencedObject = (dr.Table.Columns.Contains("ID_0002_TARGET") ? 
                                               getValueObject((int)dr["ID_0002_TARGET"], (Guid)dr[c]) :
                                               new UnknownVO((Guid)dr[c]));
                }
                else if (c.ColumnName.Equals("NO_3003"))
                {
                    vo.No = (int)dr[c];
                }
                else if (c.ColumnName.Equals("NAME_3003") && !dr[c].Equals(DBNull.Value))
                {
                    vo.Name = dr[c].ToString();
                }
                else if (c.ColumnName.Equals("IDNO1_3003") && !dr[c].Equals(DBNull.Value))
                {
                    vo.IdNo1 = dr[c].ToString();
                }
                else if (c.ColumnName.Equals("ICO_3003") && !dr[c].Equals(DBNull.Value))
                {
                    vo.Ico = dr[c].ToString();
                }
            }
            // IsLoaded mirrors whether base fields were filled, so the two-argument overload
            // always leaves it false.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Fills the passed object in place from the first row found for vo.Id. It returns false
        /// and leaves vo untouched when no row comes back.
        /// </summary>
        public bool find(EntryTargetVO vo)
        {
            SqlParameter[] sqlParams = new SqlParameter[]{
				SqlHelper.createSqlParameter("@ID_3003", SqlDbType.UniqueIdentifier, vo.Id)
			};

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3003_EDENTRYTARGET_find", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return true;
        }

        /// <summary>
        /// The referenced object's runtime type is turned into the ID_0002_TARGET code through
        /// getBeTypeId, which is the reverse of the read side in populateVO. DiaryEntry and
        /// ReferencedObject must be non-null because their Id is read. An empty login name is sent
        /// as null. The method returns true whenever the call does not throw.
        /// </summary>
        public bool save(EntryTargetVO pVO, UserVO pChangeUser, bool pChangeLog)
        {
            int index = 0;
            var sqlParams = new SqlParameter[] { 
                SqlHelper.createSqlParameter("@ID_3003", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id),
				SqlHelper.createSqlParameter("@ID_3002_EDENTRY", SqlDbType.UniqueIdentifier, pVO.DiaryEntry.Id),
                SqlHelper.createSqlParameter("@ID_0001_TARGET", SqlDbType.UniqueIdentifier, pVO.ReferencedObject.Id),
                SqlHelper.createSqlParameter("@ID_0002_TARGET", SqlDbType.Int, getBeTypeId(pVO.ReferencedObject.GetType())),
                SqlHelper.createSqlParameter("@NO_3003", SqlDbType.Int, pVO.No),
				SqlHelper.createSqlParameter("@NAME_3003", SqlDbType.NVarChar, 200, getParameterValue(pVO.Name)),
                SqlHelper.createSqlParameter("@IDNO1_3003", SqlDbType.NVarChar, 20, getParameterValue(pVO.IdNo1)),
                SqlHelper.createSqlParameter("@ICO_3003", SqlDbType.NVarChar, 20, getParameterValue(pVO.Ico)),
                SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)), 
			    SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog),
			};
            index = SqlHelper.ExecuteNonQuery("proc_T3003_EDENTRYTARGET_save", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Whatever the procedure leaves in the InputOutput @ID_3003 replaces pVO.Id, so an id
            // set by the database reaches the caller.
            pVO.Id = (Guid)sqlParams[0].Value;

            return true;
        }

        /// <summary>
        /// Sends the same core columns as save, but passes the VO's own created and changed dates,
        /// users and flag as they are, instead of a change user and a log switch. It uses the _sync
        /// procedure.
        /// </summary>
        public bool SyncSave(EntryTargetVO pVO)
        {
            int index = 0;
            var sqlParams = new SqlParameter[] { 
                                SqlHelper.createSqlParameter("@ID_3003", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id),
				                SqlHelper.createSqlParameter("@ID_3002_EDENTRY", SqlDbType.UniqueIdentifier, pVO.DiaryEntry.Id),
                                SqlHelper.createSqlParameter("@ID_0001_TARGET", SqlDbType.UniqueIdentifier, pVO.ReferencedObject.Id),
                                SqlHelper.createSqlParameter("@ID_0002_TARGET", SqlDbType.Int, getBeTypeId(pVO.ReferencedObject.GetType())),
                                SqlHelper.createSqlParameter("@NO_3003", SqlDbType.Int, pVO.No),
				                SqlHelper.createSqlParameter("@NAME_3003", SqlDbType.NVarChar, 200, getParameterValue(pVO.Name)),
                                SqlHelper.createSqlParameter("@IDNO1_3003", SqlDbType.NVarChar, 20, getParameterValue(pVO.IdNo1)),
                                SqlHelper.createSqlParameter("@ICO_3003", SqlDbType.NVarChar, 20, getParameterValue(pVO.Ico)),
                                                                
                                SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate),
                                SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser),
                                SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate),
                                SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser),
                                SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag),
			};
            index = SqlHelper.ExecuteNonQuery("proc_T3003_EDENTRYTARGET_save_sync", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            pVO.Id = (Guid)sqlParams[0].Value;

            return true;
        }

        /// <summary>
        /// Builds a fully loaded VO from a row that arrives from outside and saves it through the
        /// VO overload.
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                EntryTargetVO vo = new EntryTargetVO();
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (Exception e)
            {
                // Attaches the failing row to the exception under "Params", then rethrows with the
                // original stack so callers can see which row failed.
                e.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// Deletes by id only. The empty-login-to-null rule from save applies here too.
        /// </summary>
        public bool delete(EntryTargetVO pVO, UserVO pChangeUser, bool pChangeLog)
        {
            int index = 0;
            var sqlParams = new SqlParameter[] { 
				SqlHelper.createSqlParameter("@ID_3003", SqlDbType.UniqueIdentifier, pVO.Id),
				SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)), 
				SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog),
			};
            index = SqlHelper.ExecuteNonQuery("proc_T3003_EDENTRYTARGET_delete", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        #endregion

        #region ListMethods

        /// <summary>
        /// Returns one loaded VO per row, in the order the procedure returns them, or an empty list
        /// when there are no rows.
        /// </summary>
        public List<EntryTargetVO> List(EntryVO pEntry)
        {
            var result = new List<EntryTargetVO>();
            var sqlParams = new SqlParameter[]{
            SqlHelper.createSqlParameter("@ID_3002_EDENTRY", SqlDbType.UniqueIdentifier, pEntry.Id)
            };
            var ds = SqlHelper.ExecuteDataset("proc_T3003_EDENTRYTARGET_list_for_EDENTRY", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new EntryTargetVO();
                populateVO(vo, dr, true);
                result.Add(vo);
            }
            return result;
        }

        /// <summary>
        /// Maps each target id to its print name. The id is parsed from the cell's string form. A
        /// repeated id would make Dictionary.Add throw ArgumentException.
        /// </summary>
        public Dictionary<Guid, String> ListAddress(DiaryVO pDiary)
        {
            var result = new Dictionary<Guid, String>();
            var sqlParams = new SqlParameter[]{
            SqlHelper.createSqlParameter("@ID_3000", SqlDbType.UniqueIdentifier, pDiary.Id)
            };
            var ds = SqlHelper.ExecuteDataset("proc_T3003_EDENTRYTARGET_list_Addresses_for_DIARY", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                result.Add(new Guid(dr["ID_3003"].ToString()), dr["PRINTNAME_0011"].ToString());
            }
            return result;
        }
        #endregion
    }
}
