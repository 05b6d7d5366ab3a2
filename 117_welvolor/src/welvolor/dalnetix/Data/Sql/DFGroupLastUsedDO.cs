/*
 * Stores and reads records that link a user to a search configuration, an institution and a
 * person, all through stored procedures. One lazily created shared instance exposes every
 * operation. populateVO maps a result row onto a DFGroupLastUsedVO. SaveValue writes a record
 * stamped with the changing user's login, while the DataRow overload of SyncSave rebuilds a VO
 * from a row and writes it with the row's own audit values. The two Get methods send a user id and
 * an entity id to a lookup procedure and fill the result from the first returned row using another
 * data object's populateVO; they return null when no row comes back.
 */
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System.Data;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;

namespace welvolor.dalnetix.Data.Sql
{
    public class DFGroupLastUsedDO : BaseDO
    {


        #region Constructors

        /// <summary>
        /// Created on the first read of Instance and shared by every later caller. The private
        /// constructor means no other instance can be made outside this class.
        /// </summary>
        private static DFGroupLastUsedDO _instance;

        DFGroupLastUsedDO() { }

        #endregion Constructors

        #region Properties

        static public DFGroupLastUsedDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DFGroupLastUsedDO();
                }
                return _instance;
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Walks every column of the row's table rather than a fixed list, so extra columns are
        /// ignored and missing columns leave their properties untouched. Referenced entities become
        /// new VOs that carry only their Guid.
        /// </summary>
        private void populateVO(DFGroupLastUsedVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                // DBNull columns are skipped entirely, both for the base fields and the switch, so
                // a null foreign key leaves that VO property at its default instead of failing the
                // Guid cast.
                if (dr[col] != System.DBNull.Value)
                {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, col, dr);

                    switch (col.ColumnName)
                    {
                        case "ID_0069":
                            vo.Id = (System.Guid)dr[col];
                            break;
                        case "ID_0120_SEARCHCONFIG":
                            vo.SearchConfig = new SearchConfigVO((System.Guid)dr[col]);
                            break;
                        case "ID_0012_INSTITUTION":
                            vo.Institution = new InstitutionVO((System.Guid)dr[col]);
                            break;
                        case "ID_0010_PERSON":
                            vo.Person = new PersonVO((System.Guid)dr[col]);
                            break;
                        case "ID_0090_USER":
                            vo.User = new UserVO((System.Guid)dr[col]);
                            break;
                    }
                }
            }
            // IsLoaded mirrors the flag, so a call with populateBaseVO false yields a VO marked
            // not loaded even when every column matched.
            vo.IsLoaded = populateBaseVO;
        }
        /// <summary>
        /// Returns true whenever the procedure call completes. Any database error propagates as an
        /// exception instead of a false result.
        /// </summary>
        public bool SaveValue(DFGroupLastUsedVO pDFGroupLastUsed, UserVO pChangeUser)
        {

            int i = 0;
            #region INPUT
            SqlParameter[] param = new SqlParameter[7];
            param[i++] = SqlHelper.createSqlParameter("@ID_0069", SqlDbType.UniqueIdentifier, pDFGroupLastUsed.Id);
            // The DFGROUP key is always sent as null here; this class never maps that column when
            // reading.
            param[i++] = SqlHelper.createSqlParameter("@ID_0060_DFGROUP", SqlDbType.UniqueIdentifier, null);
            param[i++] = SqlHelper.createSqlParameter("@ID_0120_SEARCHCONFIG", SqlDbType.UniqueIdentifier, getParameterValue(pDFGroupLastUsed.SearchConfig));
            // User is dereferenced directly, unlike the other references that go through
            // getParameterValue, so a VO without a User throws NullReferenceException before
            // anything is sent.
            param[i++] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pDFGroupLastUsed.User.Id);
            param[i++] = SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, getParameterValue(pDFGroupLastUsed.Institution));
            param[i++] = SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, getParameterValue(pDFGroupLastUsed.Person));
            // An empty login name is sent as database null rather than an empty string. LoginName
            // itself must be non-null, or Equals throws.
            param[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,
                                                    pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            #endregion INPUT
            SqlHelper.ExecuteNonQuery("proc_T0069_DFGROUPLASTUSED_save", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }
        /// <summary>
        /// Differs from SaveValue in taking the created and changed dates and users from the VO
        /// itself instead of a separate change user. The array length of 10 must match the number
        /// of assignments below, or an index exception is thrown.
        /// </summary>
        private bool SyncSave(DFGroupLastUsedVO pDFGroupLastUsed)
        {
            int i = 0;
            #region INPUT
            SqlParameter[] param = new SqlParameter[10];
            param[i++] = SqlHelper.createSqlParameter("@ID_0069", SqlDbType.UniqueIdentifier, pDFGroupLastUsed.Id);
            param[i++] = SqlHelper.createSqlParameter("@ID_0060_DFGROUP", SqlDbType.UniqueIdentifier, null);
            param[i++] = SqlHelper.createSqlParameter("@ID_0120_SEARCHCONFIG", SqlDbType.UniqueIdentifier, getParameterValue(pDFGroupLastUsed.SearchConfig));
            param[i++] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(pDFGroupLastUsed.User));
            param[i++] = SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, getParameterValue(pDFGroupLastUsed.Institution));
            param[i++] = SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, getParameterValue(pDFGroupLastUsed.Person));
            param[i++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pDFGroupLastUsed.CreatedDate);
            param[i++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pDFGroupLastUsed.CreatedUser);
            param[i++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pDFGroupLastUsed.ChangedDate);
            param[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pDFGroupLastUsed.ChangedUser);
            #endregion INPUT
            SqlHelper.ExecuteNonQuery("proc_T0069_DFGROUPLASTUSED_save_sync", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// The row is populated with base fields included, so the audit values the private overload
        /// sends come from the row.
        /// </summary>
        public bool SyncSave(System.Data.DataRow pData)
        {
            DFGroupLastUsedVO vo = new DFGroupLastUsedVO();
            try
            {
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (System.Exception ex)
            {
                // Attaches the offending row to the exception under "Params" so handlers can see
                // the input. The bare throw keeps the original stack trace.
                ex.Data.Add("Params", new System.Data.DataRow[] { pData });
                throw;
            }
        }


        public DynFldGroupVO GetDFGroupForUserAndPerInst(UserVO pUser, BaseVO pEntity)
        {
            DynFldGroupVO dfGroup = new DynFldGroupVO();

            SqlParameter[] param = new SqlParameter[2];
            param[0] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pUser.Id);
            param[1] = SqlHelper.createSqlParameter("@ID_ENTITY", SqlDbType.UniqueIdentifier, pEntity.Id);

            DataSet ds = SqlHelper.ExecuteDataset
                (
                "proc_T0069_DFGROUPLASTUSED_GetDFGroupForUserAndPerInst",
                param,
                CommandType.StoredProcedure,
                300);

            // A missing result table and an empty one are both treated as no match. Rows beyond
            // the first are ignored.
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return null;

            // Delegates the mapping to the dynamic field group data object, since the lookup
            // returns group columns rather than this table's columns.
            DynFldGroupDO.Instance.populateVO(dfGroup, ds.Tables[0].Rows[0], true);

            return dfGroup;

        }

        public SearchConfigVO GetOrgUnitSearchConfigForUserAndPerInst(UserVO pUser, BaseVO pEntity)
        {
            SearchConfigVO orgUnitSearchConfig = new SearchConfigVO();

            SqlParameter[] param = new SqlParameter[2];
            param[0] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pUser.Id);
            param[1] = SqlHelper.createSqlParameter("@ID_ENTITY", SqlDbType.UniqueIdentifier, pEntity.Id);

            DataSet ds = SqlHelper.ExecuteDataset
                (
                "proc_T0069_DFGROUPLASTUSED_GetOrgUnitSearchConfigForUserAndPerInst",
                param,
                CommandType.StoredProcedure,
                300);

            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return null;

            // The lookup returns search configuration columns, so SearchConfigDO's mapper fills
            // the VO. The VO is marked loaded because base fields are populated.
            SearchConfig.SearchConfigDO.Instance.populateVO(orgUnitSearchConfig, ds.Tables[0].Rows[0], true);

            return orgUnitSearchConfig;

        }

        #endregion Methods
    }
}
