/*
 * Maps rows from stored-procedure result sets onto password-policy, character-group,
 * policy-to-group link, password-expiry and password-history value objects, and writes those
 * objects back through save, update and delete procedures. Every reader follows one pattern: it
 * walks each column of the row, skips DBNull, and a column-name switch that ignores case sets the
 * matching property. Most writers build a positional SqlParameter array whose first entry is an
 * InputOutput id, run the procedure, then copy the returned id back onto the object, so later
 * saves point at the same row. save and the list overload of savePasswordHistory wrap their
 * single-row writes in one transaction scope, so the group commits or rolls back together. One
 * lazily created instance is shared through Instance.
 */
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;
using System.Transactions;

namespace TelsaVio.Data.Sql
{
    /// <summary>
    /// Inherits from BaseDO the helpers used throughout: populateBaseValueObject,
    /// getParameterValue, buildIdListSQL and COMMAND_TIMEOUT.
    /// </summary>
    public class PasswordPolicyDO : BaseDO
    {
        // singleton
        private static PasswordPolicyDO _instance;
        /// <summary>
        /// Builds the object on first read and returns that same object afterwards. Because the
        /// constructor is private, this property is the only way to get an instance.
        /// </summary>
        public static PasswordPolicyDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PasswordPolicyDO();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Private so that no other code can create a second instance.
        /// </summary>
        private PasswordPolicyDO()
        {
        }

        /// <summary>
        /// Passes false, so only the policy columns in the switch are copied and base value-object
        /// fields are left alone.
        /// </summary>
        public void populateVO(PasswordPolicyVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }
        public void populateVO(PasswordPolicyVO vo, DataRow dr, bool populateBaseVO)
        {
            // Walks the columns the result set actually has instead of fixed names, so any subset
            // of columns works. A column that is absent leaves its property at whatever value it
            // already had.
            foreach (DataColumn dc in dr.Table.Columns)
            {
                // Skipping DBNull keeps the casts below from failing on database NULLs. The
                // property then keeps its previous value rather than being reset.
                if (dr[dc] == DBNull.Value)
                {
                    continue;
                }
                if (populateBaseVO)
                {
                    // Runs for every non-null column before the switch, so base fields and policy
                    // fields can both come from the same row.
                    populateBaseValueObject(vo, dc, dr);
                }
                // ToUpper makes the match ignore case, and columns not listed are ignored. Each
                // cast expects the exact database type, a bit column as bool and an int column as
                // int. Any other type throws InvalidCastException.
                switch (dc.ColumnName.ToUpper())
                {
                    case "ID_0198":
                        vo.Id = (Guid)dr[dc];
                        break;
                    case "EXPIREPWD_0198":
                        vo.ExpirePasswords = (bool)dr[dc];
                        break;
                    case "MAXPWDAGE_0198":
                        vo.MaxPasswordAgeInDays = (int)dr[dc];
                        break;
                    case "WARNEXPIRY_0198":
                        vo.WarnBeforeExpiration = (bool)dr[dc];
                        break;
                    case "ADVWARNEXPIRY_0198":
                        vo.WarnBeforeExpirationInDays = (int)dr[dc];
                        break;
                    case "MUSTCHANGEPWD_0198":
                        vo.NewUsersMustChangePasswordOnFirstServerLogin = (bool)dr[dc];
                        break;
                    case "USEHISTORY_0198":
                        vo.UsePasswordHistory = (bool)dr[dc];
                        break;
                    case "PWDHISTORYMAXCOUNT_0198":
                        vo.PasswordHistoryLength = (int)dr[dc];
                        break;
                    case "USECOMPLEXRULES_0198":
                        vo.UseComplexityRules = (bool)dr[dc];
                        break;
                    case "LOCKONUNSUCCESSLOGIN_0198":
                        vo.LockAfterUnsuccessfulLoginAttempts = (bool)dr[dc];
                        break;
                    case "MAXLOGINATTEMPTS_0198":
                        vo.MaxLoginAttemptsCount = (int)dr[dc];
                        break;
                    case "TIMEBEFOREUNLOCK_0198":
                        vo.TimeToWaitUntilUnLockInMinutes = (int)dr[dc];
                        break;
                }
            }
        }
        /// <summary>
        /// Fills a link row between a policy and a character group. Both ends are created as
        /// objects that carry only their id, and populateFromDataSet later swaps them for fully
        /// loaded objects.
        /// </summary>
        public void populatePolicyCharGroup(PolicyCharGroupVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] == DBNull.Value)
                {
                    continue;
                }
                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, dc, dr);
                }
                switch (dc.ColumnName.ToUpper())
                {
                    case "ID_0199":
                        vo.Id = (Guid)dr[dc];
                        break;
                    case "ID_0198_POLICY":
                        // Holds only the Guid, which populateFromDataSet compares with the loaded
                        // policy's id to decide whether this link belongs to it.
                        vo.PasswordPolicy = new PasswordPolicyVO((Guid)dr[dc]);
                        break;
                    case "ID_0197_CHARGROUP":
                        vo.CharGroup = new CharGroupVO((Guid)dr[dc]);
                        break;
                    case "CHARCOUNT_0199":
                        vo.RequiredCharacterCount = (int)dr[dc];
                        break;
                }
            }
        }
        /// <summary>
        /// Unlike the other readers, this one also sets IsLoaded from its flag once all columns are
        /// processed.
        /// </summary>
        public void populateCharGroup(CharGroupVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] == DBNull.Value)
                {
                    continue;
                }
                if (populateBaseVO)
                {
                    populateBaseValueObject(vo, dc, dr);
                }
                switch (dc.ColumnName.ToUpper())
                {
                    case "ID_0197":
                        vo.Id = (Guid)dr[dc];
                        break;
                    case "NAME_0197":
                        vo.Name = dr[dc].ToString();
                        break;
                    case "DESC_0197":
                        vo.Description = dr[dc].ToString();
                        break;
                    case "CHARS_0197":
                        vo.Characters = dr[dc].ToString();
                        break;
                    case "ISREGEX_0197":
                        // Parses the value's text form. A bit column gives "True" or "False",
                        // which parses. Text other than true or false, in any case, throws
                        // FormatException.
                        vo.IsRegularExpression = Boolean.Parse(dr[dc].ToString());
                        break;
                }
            }
            // Mirrors the flag, so a call with false marks the object not loaded even though its
            // properties were filled.
            vo.IsLoaded = populateBaseVO;
        }
        /// <summary>
        /// Runs the find_Current procedure with no parameters and hands the whole DataSet to
        /// populateFromDataSet. It returns false and leaves vo untouched when that procedure
        /// returns no policy row.
        /// </summary>
        public bool findCurrentPolicy(PasswordPolicyVO vo)
        {
            DataSet ds = null;
            // The null argument means the procedure is called with no parameters.
            ds = SqlHelper.ExecuteDataset("proc_T0198_PASSWORDPOLICY_find_Current", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return populateFromDataSet(vo, ds);
        }
        /// <summary>
        /// Saves the policy first so that its id exists. Each character group is saved before its
        /// link row, so the link can carry the group's id. Any exception skips scope.Complete, and
        /// disposing the scope then rolls back every write. The method never returns false; failure
        /// shows up only as an exception.
        /// </summary>
        public bool save(PasswordPolicyVO pVO, UserVO pChangeUser)
        {
            using (var scope = SqlConnector.CreateTransaction())
            {
                // This using block is nested inside the transaction scope, so it is disposed
                // before the scope is.
                using (SqlConnector.SafeOpenConnection(false))
                {
                    savePolicy(pVO, pChangeUser);
                    foreach (var charGroup in pVO.PolicyCharacterGroups)
                    {
                        saveCharGroup(charGroup.CharGroup, pChangeUser);
                        // ohne das landet in der DB schnell ein uninitialisierter (also leerer) Guid
                        if (charGroup.PasswordPolicy == null)
                        {
                            // By this point savePolicy has written the database id into pVO.Id, so
                            // the link row receives that id.
                            charGroup.PasswordPolicy = pVO;
                        }
                        savePolicyCharGroups(charGroup, pChangeUser);
                    }
                    // Reached only after every write has succeeded. The commit happens when the
                    // scope is disposed at the end of the using block.
                    scope.Complete();
                    return true;
                }
            }
        }
        /// <summary>
        /// The array holds exactly 13 entries, filled in order by p. A new field needs a larger
        /// array, or the extra assignment throws IndexOutOfRangeException.
        /// </summary>
        public void savePolicy(PasswordPolicyVO pVO, UserVO pChangeUser)
        {
            int p = 0;
            SqlParameter[] pa =  new SqlParameter[13];
            // InputOutput sends the current id in and receives the id the procedure returns, which
            // is copied back onto pVO at the end.
            pa[p++] = SqlHelper.createSqlParameter("@ID_0198", ParameterDirection.InputOutput , SqlDbType.UniqueIdentifier, pVO.Id);
            pa[p++] = SqlHelper.createSqlParameter("@EXPIREPWD_0198", SqlDbType.Int, BaseDO.getParameterValue(pVO.ExpirePasswords));
            pa[p++] = SqlHelper.createSqlParameter("@MAXPWDAGE_0198", SqlDbType.Int, BaseDO.getParameterValue(pVO.MaxPasswordAgeInDays));
            pa[p++] = SqlHelper.createSqlParameter("@WARNEXPIRY_0198", SqlDbType.Bit, BaseDO.getParameterValue(pVO.WarnBeforeExpiration));
            pa[p++] = SqlHelper.createSqlParameter("@ADVWARNEXPIRY_0198", SqlDbType.Int, BaseDO.getParameterValue(pVO.WarnBeforeExpirationInDays));
            pa[p++] = SqlHelper.createSqlParameter("@MUSTCHANGEPWD_0198", SqlDbType.Bit, BaseDO.getParameterValue(pVO.NewUsersMustChangePasswordOnFirstServerLogin));
            pa[p++] = SqlHelper.createSqlParameter("@USEHISTORY_0198", SqlDbType.Bit, BaseDO.getParameterValue(pVO.UsePasswordHistory));
            pa[p++] = SqlHelper.createSqlParameter("@PWDHISTORYMAXCOUNT_0198", SqlDbType.Int, BaseDO.getParameterValue(pVO.PasswordHistoryLength));
            pa[p++] = SqlHelper.createSqlParameter("@USECOMPLEXRULES_0198", SqlDbType.Bit, BaseDO.getParameterValue(pVO.UseComplexityRules));
            pa[p++] = SqlHelper.createSqlParameter("@LOCKONUNSUCCESSLOGIN_0198", SqlDbType.Bit, BaseDO.getParameterValue(pVO.LockAfterUnsuccessfulLoginAttempts));
            pa[p++] = SqlHelper.createSqlParameter("@MAXLOGINATTEMPTS_0198", SqlDbType.Int, BaseDO.getParameterValue(pVO.MaxLoginAttemptsCount));
            pa[p++] = SqlHelper.createSqlParameter("@TIMEBEFOREUNLOCK_0198", SqlDbType.Int, BaseDO.getParameterValue(pVO.TimeToWaitUntilUnLockInMinutes));
            // Records the login name of the user making the change. A null pChangeUser throws
            // NullReferenceException here, before anything is written.
            pa[p++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, BaseDO.getParameterValue(pChangeUser.LoginName));
            SqlHelper.ExecuteNonQuery("proc_T0198_PASSWORDPOLICY_save", pa, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Reads the id the procedure returned. If the procedure left it as DBNull, the Guid
            // cast throws.
            pVO.Id = (Guid)pa[0].Value;
        }
        /// <summary>
        /// Called only from save, which sets PasswordPolicy when it is missing. CharGroup must
        /// still be non-null, and save writes it first so its id is current.
        /// </summary>
        private void savePolicyCharGroups(PolicyCharGroupVO pVO, UserVO pChangeUser)
        {
            int p = 0;
            SqlParameter[] pa =  new SqlParameter[5];
            pa[p++] = SqlHelper.createSqlParameter("@ID_0199", ParameterDirection.InputOutput , SqlDbType.UniqueIdentifier, pVO.Id);
            pa[p++] = SqlHelper.createSqlParameter("@ID_0198_POLICY", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pVO.PasswordPolicy.Id));
            pa[p++] = SqlHelper.createSqlParameter("@ID_0197_CHARGROUP", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pVO.CharGroup.Id));
            pa[p++] = SqlHelper.createSqlParameter("@CHARCOUNT_0199", SqlDbType.Int, BaseDO.getParameterValue(pVO.RequiredCharacterCount));
            pa[p++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, BaseDO.getParameterValue(pChangeUser.LoginName));
            SqlHelper.ExecuteNonQuery("proc_T0199_POLICYCHARGROUP_save", pa, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)pa[0].Value;
        }
        /// <summary>
        /// Finds the link by its policy id and group id pair, not by the link's own id, so the
        /// link's Id does not need to be set.
        /// </summary>
        public void deletePolicyCharGroup(PolicyCharGroupVO pVO, UserVO pChangeUser)
        {
            int p = 0;
            SqlParameter[] pa =  new SqlParameter[3];
            pa[p++] = SqlHelper.createSqlParameter("@ID_0198_POLICY", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pVO.PasswordPolicy.Id));
            pa[p++] = SqlHelper.createSqlParameter("@ID_0197_CHARGROUP", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pVO.CharGroup.Id));
            pa[p++] = SqlHelper.createSqlParameter("@CHANGEUSER_0199", SqlDbType.NVarChar, 50, BaseDO.getParameterValue(pChangeUser.LoginName));
            SqlHelper.ExecuteNonQuery("proc_T0199_POLICYCHARGROUP_delete", pa, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }
        /// <summary>
        /// Turns each row of the first result table into a CharGroupVO. Passing true copies base
        /// fields and marks each object loaded. No rows gives an empty list.
        /// </summary>
        public List<CharGroupVO> GetCharGroupList()
        {
            List<CharGroupVO> listCharGroups = new List<CharGroupVO>();
            DataSet ds = null;
            ds = SqlHelper.ExecuteDataset("proc_T0197_CHARGROUP_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                CharGroupVO vo = new CharGroupVO();
                populateCharGroup(vo, row, true);
                listCharGroups.Add(vo);
            }
            return listCharGroups;
        }
        /// <summary>
        /// Text limits are 100 for the name, 250 for the description and 4000 for the characters.
        /// IsRegularExpression is passed as is, without getParameterValue.
        /// </summary>
        public void saveCharGroup(CharGroupVO pVO, UserVO pChangeUser)
        {
            int p = 0;
            SqlParameter[] pa = new SqlParameter[6];
            pa[p++] = SqlHelper.createSqlParameter("@ID_0197", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            pa[p++] = SqlHelper.createSqlParameter("@NAME_0197", SqlDbType.NVarChar, 100, BaseDO.getParameterValue(pVO.Name));
            pa[p++] = SqlHelper.createSqlParameter("@DESC_0197", SqlDbType.NVarChar, 250, BaseDO.getParameterValue(pVO.Description));
            pa[p++] = SqlHelper.createSqlParameter("@CHARS_0197", SqlDbType.NVarChar, 4000, BaseDO.getParameterValue(pVO.Characters));
            pa[p++] = SqlHelper.createSqlParameter("@ISREGEX_0197", SqlDbType.Bit, pVO.IsRegularExpression);
            pa[p++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, BaseDO.getParameterValue(pChangeUser.LoginName));
            SqlHelper.ExecuteNonQuery("proc_T0197_CHARGROUP_save", pa, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Writes the returned id back, which save relies on before it writes the link rows.
            pVO.Id = (Guid) pa[0].Value;
        }
        /// <summary>
        /// Deletes by the group's id alone. Link rows that point at the group are left to the
        /// procedure.
        /// </summary>
        public void deleteCharGroup(CharGroupVO pVO, UserVO pChangeUser)
        {
            int p = 0;
            SqlParameter[] pa = new SqlParameter[2];
            pa[p++] = SqlHelper.createSqlParameter("@ID_0197", SqlDbType.UniqueIdentifier, pVO.Id);
            pa[p++] = SqlHelper.createSqlParameter("@CHANGEUSER_0197", SqlDbType.NVarChar, 50, BaseDO.getParameterValue(pChangeUser.LoginName));
            SqlHelper.ExecuteNonQuery("proc_T0197_CHARGROUP_delete", pa, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }
        /// <summary>
        /// Finds the expiry record for one user and one expiry type. Only an exact single-row
        /// result yields an object; zero rows or more than one row both return null.
        /// </summary>
        public PasswordExpiryVO GetPasswordExpiry(UserVO pUser, PasswordExpiryTypeVO pPasswordExpiryType)
        {
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, getParameterValue(pUser.Id));
            parameters[1] = SqlHelper.createSqlParameter("@ID_0023_EXPIRYTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pPasswordExpiryType.Id));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0195_PASSWORDEXPIRATION_find_By_User_And_ExpiryType", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Treats several matching rows the same as none, so callers cannot tell the two cases
            // apart.
            if (ds.Tables[0].Rows.Count == 1)
            {
                PasswordExpiryVO vo = new PasswordExpiryVO();
                populatePasswordExpiryVO(vo, ds.Tables[0].Rows[0]);
                vo.IsLoaded = true;
                return vo;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Builds one loaded PasswordExpiryVO per row for the login name. No rows gives an empty
        /// list.
        /// </summary>
        public List<PasswordExpiryVO> GetPasswordExpiryList(string pLoginName)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@LOGIN_0090", SqlDbType.NVarChar, 50, getParameterValue(pLoginName));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0195_PASSWORDEXPIRATION_list_by_Login", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            List<PasswordExpiryVO> List = new List<PasswordExpiryVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PasswordExpiryVO vo = new PasswordExpiryVO();
                populatePasswordExpiryVO(vo, dr);
                vo.IsLoaded = true;
                List.Add(vo);
            }
            return List;
        }
        /// <summary>
        /// Unlike the other readers, this one never copies base value-object fields. Type is
        /// created as an object holding only its id.
        /// </summary>
        private void populatePasswordExpiryVO(PasswordExpiryVO vo, DataRow dr)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] == DBNull.Value)
                {
                    continue;
                }
                switch (dc.ColumnName.ToUpper())
                {
                    case "ID_0195":
                        vo.Id = (Guid)dr[dc];
                        break;
                    case "ID_0090":
                        vo.UserId = (Guid)dr[dc];
                        break;
                    case "ID_0023_EXPIRYTYPE":
                        vo.Type = new PasswordExpiryTypeVO((Guid)dr[dc]);
                        break;
                    case "LASTLOGINDATE_0195":
                        vo.LastLoginAttemptDate = (DateTime)dr[dc];
                        break;
                    case "UNSUCCATTEMPTCOUNT_0195":
                        vo.UnsuccesssLoginAttemptCount = (int)dr[dc];
                        break;
                    case "LASTPWDCHANGEDATE_0195":
                        vo.LastPasswordChangeDate = (DateTime)dr[dc];
                        break;
                    case "EXPIRYDATE_0195":
                        vo.PasswordExpiryDate = (DateTime)dr[dc];
                        break;
                    // Both column names set Flag, so either spelling from the procedure works. If
                    // a row has both, the later column in table order wins.
                    case "FLAG_0195":
                    case "FLAG_0001":
                        vo.Flag = dr[dc].ToString();
                        break;
                }
            }
        }
        /// <summary>
        /// UserId, Type.Id and the attempt count are passed directly, without getParameterValue. A
        /// null Type throws before the procedure runs.
        /// </summary>
        public void savePasswordExpiry(PasswordExpiryVO pVO, UserVO pChangeUser)
        {
            int p = 0;
            SqlParameter[] pa =  new SqlParameter[8];
            pa[p++] = SqlHelper.createSqlParameter("@ID_0195", ParameterDirection.InputOutput , SqlDbType.UniqueIdentifier, pVO.Id);
            pa[p++] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, pVO.UserId);
            pa[p++] = SqlHelper.createSqlParameter("@ID_0023_EXPIRYTYPE", SqlDbType.UniqueIdentifier, pVO.Type.Id);
            pa[p++] = SqlHelper.createSqlParameter("@LASTLOGINDATE_0195", SqlDbType.DateTime, BaseDO.getParameterValue(pVO.LastLoginAttemptDate));
            pa[p++] = SqlHelper.createSqlParameter("@UNSUCCATTEMPTCOUNT_0195", SqlDbType.Int, pVO.UnsuccesssLoginAttemptCount);
            pa[p++] = SqlHelper.createSqlParameter("@LASTPWDCHANGEDATE_0195", SqlDbType.DateTime, BaseDO.getParameterValue(pVO.LastPasswordChangeDate));
            pa[p++] = SqlHelper.createSqlParameter("@EXPIRYDATE_0195", SqlDbType.DateTime, BaseDO.getParameterValue(pVO.PasswordExpiryDate));
            // An empty login name is sent as NULL instead of an empty string. A null LoginName
            // throws NullReferenceException on Equals.
            pa[p++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            SqlHelper.ExecuteNonQuery("proc_T0195_PASSWORDEXPIRATION_save", pa, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid) pa[0].Value;
        }
        /// <summary>
        /// Sends only the identifying fields and the expiry date to a separate procedure. The id is
        /// still InputOutput and is copied back afterwards.
        /// </summary>
        public void updatePasswordExpiryDate(PasswordExpiryVO pVO, UserVO pChangeUser)
        {
            int p = 0;
            SqlParameter[] pa =  new SqlParameter[5];
            pa[p++] = SqlHelper.createSqlParameter("@ID_0195", ParameterDirection.InputOutput , SqlDbType.UniqueIdentifier, pVO.Id);
            pa[p++] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, pVO.UserId);
            pa[p++] = SqlHelper.createSqlParameter("@ID_0023_EXPIRYTYPE", SqlDbType.UniqueIdentifier, pVO.Type.Id);
            pa[p++] = SqlHelper.createSqlParameter("@EXPIRYDATE_0195", SqlDbType.DateTime, BaseDO.getParameterValue(pVO.PasswordExpiryDate));
            pa[p++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            SqlHelper.ExecuteNonQuery("proc_T0195_PASSWORDEXPIRATION_update_ExpiryDate", pa, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)pa[0].Value;
        }
        /// <summary>
        /// Sets the date on one expiry row by its id, with no change user, and uses the overload of
        /// ExecuteNonQuery that takes a parameter list. A null date goes through getParameterValue.
        /// </summary>
        public void SetPasswordExpiryDate(Guid PasswordExpirationID, Nullable<DateTime> ExpirationDate)
        {
            List<SqlParameter> paList = new List<SqlParameter>();
            paList.Add(SqlHelper.createSqlParameter("@ID_0195", SqlDbType.UniqueIdentifier, PasswordExpirationID));
            paList.Add(SqlHelper.createSqlParameter("@EXPIRYDATE_0195", SqlDbType.DateTime, BaseDO.getParameterValue(ExpirationDate)));
            SqlHelper.ExecuteNonQuery("proc_T0195_PASSWORDEXPIRATION_set_ExpiryDate", paList, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }
        /// <summary>
        /// Works on every expiry row of the user, by user id, after that user's password has
        /// changed. Whether an administrator made the change is passed on, and what follows from it
        /// is decided inside the procedure.
        /// </summary>
        public void ResetPasswordExpiryAfterPasswordChange(UserVO pUser, DateTime pChangeDate, UserVO pChangeUser, bool pChangedByAdmin)
        {
            int p = 0;
            SqlParameter[] pa =  new SqlParameter[4];
            pa[p++] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, pUser.Id);
            pa[p++] = SqlHelper.createSqlParameter("@CHANGEDATE_0195", SqlDbType.DateTime, BaseDO.getParameterValue(pChangeDate));
            pa[p++] = SqlHelper.createSqlParameter("@CHANGEUSER_0195", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            pa[p++] = SqlHelper.createSqlParameter("@ISCHANGEDBYADMIN", SqlDbType.Bit, BaseDO.getParameterValue(pChangedByAdmin));
            SqlHelper.ExecuteNonQuery("proc_T0195_PASSWORDEXPIRATION_update_after_Password_Change", pa, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }
        /// <summary>
        /// Returns false only when the first table is empty. In that case nothing on vo changes,
        /// not even PolicyCharacterGroups. Only the first row of that table is read.
        /// </summary>
        public bool populateFromDataSet(PasswordPolicyVO vo, DataSet ds)
        {
            //DataSet should contain 3 DataTables:
            // DataTable 0: Password Policy General Settings
            // DataTable 1: Character Group List for Policy (as Intersection Items)
            // DataTable 2: List of Character Groups/Sets
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            populateVO(vo, ds.Tables[0].Rows[0], true);
            // Clearing first stops a second load into the same object from adding duplicate link
            // entries.
            vo.PolicyCharacterGroups.Clear();
            foreach (DataRow mainrow in ds.Tables[1].Rows) 
            {
                PolicyCharGroupVO charGroupItemVO = new PolicyCharGroupVO();
                populatePolicyCharGroup(charGroupItemVO, mainrow, true);
                Guid id = charGroupItemVO.PasswordPolicy.Id;
                // Links for another policy are still filled and matched below, but they are never
                // added, so they are dropped.
                if (id.Equals(vo.Id))
                {
                    // Replaces the id-only object with vo itself, so every kept link points back
                    // to the same policy object.
                    charGroupItemVO.PasswordPolicy = vo;
                    vo.PolicyCharacterGroups.Add(charGroupItemVO);
                }
                // For each link, every row of the third table becomes a new CharGroupVO, and the
                // one with a matching id replaces the link's id-only group. For example, 3 links
                // and 5 groups build 15 objects, and at most 3 are kept. With no match, the link
                // keeps an object holding only the id.
                foreach (DataRow charGroupRow in ds.Tables[2].Rows)
                {
                    CharGroupVO charGroupVO = new CharGroupVO();
                    populateCharGroup(charGroupVO, charGroupRow, true);
                    id = charGroupVO.Id;
                    if (id.Equals(charGroupItemVO.CharGroup.Id))
                    {
                        charGroupItemVO.CharGroup = charGroupVO;
                    }
                    // populateCharGroup with true has already set IsLoaded, so this assignment
                    // sets the same value again.
                    charGroupVO.IsLoaded = true;
                }
                // Marks every link loaded, including those dropped at the policy check above.
                charGroupItemVO.IsLoaded = true;
            }
            return true;
        }
        /// <summary>
        /// Passes the depth limit to the procedure, which decides which history rows come back and
        /// how many. No rows gives an empty list.
        /// </summary>
        public List<PasswordHistoryVO> loadPasswordHistory(string pLoginName, int pMaxHistoryDepth)
        {
            int p = 0;
            SqlParameter[] pa = new SqlParameter[2];
            pa[p++] = SqlHelper.createSqlParameter("@LOGIN_0090", SqlDbType.NVarChar, 50, pLoginName);
            pa[p++] = SqlHelper.createSqlParameter("@PWDHISTORYMAXCOUNT", SqlDbType.Int, pMaxHistoryDepth);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0196_PASSWORDHISTORY_list_for_Login", pa, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            List<PasswordHistoryVO> list = new List<PasswordHistoryVO>();
            if (ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }
            foreach (DataRow dataRow in ds.Tables[0].Rows)
            {
                PasswordHistoryVO vo = new PasswordHistoryVO();
                populatePasswordHistory(vo, dataRow);
                list.Add(vo);
            }
            return list;
        }
        /// <summary>
        /// Always copies base value-object fields, unlike the readers that take a flag. The login
        /// and hash use direct string casts.
        /// </summary>
        private void populatePasswordHistory(PasswordHistoryVO vo, DataRow dr)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] == DBNull.Value)
                {
                    continue;
                }
                populateBaseValueObject(vo, dc, dr);
                switch (dc.ColumnName.ToUpper())
                {
                    case "ID_0196":
                        vo.Id = (Guid)dr[dc];
                        break;
                    case "ID_0090":
                        vo.UserId = (Guid)dr[dc];
                        break;
                    case "LOGIN_0090":
                        vo.LoginName = (string)dr[dc];
                        break;
                    case "PWDHASH_0090":
                        vo.PasswordHash = (string)dr[dc];
                        break;
                }
            }
        }
        /// <summary>
        /// Saves all entries in one transaction, so a failure on any entry rolls back every entry
        /// already written. An empty list writes nothing and still returns true.
        /// </summary>
        public bool savePasswordHistory(List<PasswordHistoryVO> pList, UserVO pChangeUser)
        {
            using (var scope = SqlConnector.CreateTransaction())
            {
                using (SqlConnector.SafeOpenConnection(false))
                {
                    foreach (PasswordHistoryVO item in pList)
                    {
                        savePasswordHistory(item, pChangeUser);
                    }
                    scope.Complete();
                    return true;
                }
            }
        }
        /// <summary>
        /// Stores the hash as VarChar of length 88. The change date comes from the history object,
        /// not from the current time.
        /// </summary>
        public void savePasswordHistory(PasswordHistoryVO pVO, UserVO pChangeUser)
        {
            int p = 0;
            SqlParameter[] pa =  new SqlParameter[6];
            pa[p++] = SqlHelper.createSqlParameter("@ID_0196", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            pa[p++] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, pVO.UserId);
            pa[p++] = SqlHelper.createSqlParameter("@LOGIN_0090", SqlDbType.NVarChar, 50, BaseDO.getParameterValue(pVO.LoginName));
            pa[p++] = SqlHelper.createSqlParameter("PWDHASH_0090", SqlDbType.VarChar, 88, BaseDO.getParameterValue(pVO.PasswordHash));
            pa[p++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, BaseDO.getParameterValue(pVO.ChangedDate));
            pa[p++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            SqlHelper.ExecuteNonQuery("proc_T0196_PASSWORDHISTORY_save", pa, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid) pa[0].Value;
        }
        /// <summary>
        /// Combines the users' ids into one NVarChar value using buildIdListSQL. The procedure runs
        /// through ExecuteDataset, and any rows it returns are discarded.
        /// </summary>
        public void resetPasswordTokens(List<UserVO> pUsers, UserVO pChangeUser)
        {
            List<SqlParameter> paList = new List<SqlParameter>();
            paList.Add(SqlHelper.createSqlParameter("@LIST_ID_0090_USERS", SqlDbType.NVarChar, BaseDO.buildIdListSQL<UserVO>(pUsers, false)));
            paList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, BaseDO.getParameterValue(pChangeUser.LoginName)));
            SqlHelper.ExecuteDataset("proc_T0195_PASSWORDEXPIRATION_reset_tokens", paList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }
    }
}
