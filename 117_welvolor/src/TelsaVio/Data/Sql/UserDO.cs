/*
 * Reads and writes user records through stored procedures and maps the returned rows onto UserVO
 * objects and their nested person, details, cost-center and relation objects. Most reads follow
 * one pattern: build parameters, call SqlHelper, then send each row through populateVO. Some
 * methods also pass the same row to other DO singletons so that joined columns fill related
 * objects. saveDetails and ChangePassword run several writes inside one TransactionScope with an
 * open connection, so those writes commit together or not at all. getUserInfoForAT reads a
 * multi-table result set and stitches its child rows onto a single user.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Collections;
using System.Data;
using System.Linq;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.RelationMap;
using TelsaVio.Core.Values.CombinedVOs;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Data.Sql.Finance;
using Serilog;
using System.Transactions;

namespace TelsaVio.Data.Sql
{
    public class UserDO : BaseDO
    {
        /// <summary>
        /// Logger tagged with this type as its context. FindRelations uses it to report rows whose
        /// relation type cannot be parsed.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(UserDO));

        static UserDO _instance;
        /// <summary>
        /// Lazily created shared instance. The constructor is private, so callers outside the class
        /// can only get an instance through this property. The instance is built on the first read
        /// and reused after that.
        /// </summary>
        public static UserDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UserDO();
                }
                return _instance;
            }
        }

        UserDO() { }

        /// <summary>
        /// Copies every non-DBNull column of the row onto vo, matching upper-cased column names
        /// against the literals below, so the match ignores case. A DBNull column leaves the
        /// existing field untouched, so calling this on a partly filled VO only overwrites fields
        /// the row actually carries. When populateBaseVO is true, each non-null column also goes to
        /// populateBaseValueObject, and IsLoaded ends up equal to the flag. Example: a row with
        /// ID_0090=g, EMAIL_0090=DBNull and NOTE_0094='x' sets Id to g, keeps the old Email, and
        /// creates Details with Note 'x'.
        /// </summary>
        public void populateVO(UserVO vo, DataRow dr, bool populateBaseVO = false)
        {
            // Validity fields are filled first from the suffixed columns. Any VALIDFROM_0001 or
            // VALIDTO_0001 column handled in the switch below can then overwrite them.
            populateValidity(vo, dr, "0090");
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != System.DBNull.Value)
                {
                    if (populateBaseVO) populateBaseValueObject(vo, dc, dr);
                    switch (dc.ColumnName.ToUpper())
                    {
                        case "ID_0090": vo.Id = (Guid)dr[dc]; break;
                        // Both column names map to Person. If a row carries both, whichever column
                        // comes later in the table replaces the PersonVO built from the earlier
                        // one.
                        case "ID_0010":
                        case "ID_0010_PERSON": vo.Person = new PersonVO((Guid)dr[dc]); break;
                        case "ID_0700_COSTCENTER": vo.CostCenter = new CostCenterVO((Guid)dr[dc]); break;
                        case "NAME_0090": vo.UserName = dr[dc].ToString(); break;
                        case "LOGIN_0090": vo.LoginName = dr[dc].ToString(); break;
                        case "PWDHASH_0090": vo.PasswordHash = dr[dc].ToString(); break;
                        case "EMAIL_0090": vo.Email = dr[dc].ToString(); break;
                        case "DOMAINNAME_0090": vo.DomainName = dr[dc].ToString(); break;
                        case "PHONE_0090": vo.Phone = dr[dc].ToString(); break;
                        // Every detail column creates Details on first use. The columns can
                        // therefore arrive in any order, and a row without detail columns leaves
                        // Details as it was.
                        case "ID_0094": if (vo.Details == null) { vo.Details = new UserDetailsVO(); }
                            vo.Details.Id = (Guid)dr[dc]; break;
                        case "ID_0090_OWNER": if (vo.Details == null) { vo.Details = new UserDetailsVO(); }
                            vo.Details.User = new UserVO((Guid)dr[dc]); break;
                        case "CARDNUMBER_0094": if (vo.Details == null) { vo.Details = new UserDetailsVO(); }
                            vo.Details.CreditCardNo = dr[dc].ToString(); break;
                        case "CARNUMBERPLATE_0094": if (vo.Details == null) { vo.Details = new UserDetailsVO(); }
                            vo.Details.CarLicenceNo = dr[dc].ToString(); break;
                        case "PERSONALNUMBER_0094": if (vo.Details == null) { vo.Details = new UserDetailsVO(); }
                            vo.Details.PersonalNo = dr[dc].ToString(); break;
                        case "ID_0006_PHOTO": if (vo.Details == null) { vo.Details = new UserDetailsVO(); }
                            vo.Details.Photo = new BinaryDataVO((Guid)dr[dc]); break;
                        case "NOTE_0094": if (vo.Details == null) { vo.Details = new UserDetailsVO(); }
                            vo.Details.Note = dr[dc].ToString(); break;
                        case "BU_NAME": vo.BUName = dr[dc].ToString(); break;
                        case "STARTDATE_0094":
                            if (dr[dc] != null)
                            {
                                vo.Details.StartDate = (DateTime)dr[dc];
                            }
                            break;
                        case "VALIDFROM_0001":
                            if (dr[dc] != null)
                            {
                                vo.ValidFrom = (DateTime)dr[dc];
                            }
                            break;
                        case "VALIDTO_0001":
                            if (dr[dc] != null)
                            {
                                vo.ValidTo = (DateTime)dr[dc];
                            }
                            break;
                        default: break;
                    }
                }
            }
            // Only the base-populating callers mark the VO as fully loaded. Lighter lookups reset
            // IsLoaded to false even if it was true before.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Looks a user up by its own Id and its Person together and fills vo from the first
        /// returned row with base fields included. Further rows are ignored. Returns false and
        /// leaves vo unchanged when nothing matches.
        /// </summary>
        public bool find(UserVO vo)
        {
            SqlParameter[] prms = new SqlParameter[2];
            prms[0] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, getParameterValue(vo.Id));
            prms[1] = SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, getParameterValue(vo.Person));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_find", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return true;
        }

        /// <summary>
        /// Same lookup as find but against the deactivated-user procedure, so users who are no
        /// longer active can be loaded with their details.
        /// </summary>
        public bool findDeactivatedWithDetails(UserVO vo)
        {
            SqlParameter[] prms = new SqlParameter[2];
            prms[0] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, getParameterValue(vo.Id));
            prms[1] = SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, getParameterValue(vo.Person));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_find_deactivated", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return true;
        }

        /// <summary>
        /// Sends null for the user id so that only the person decides the match. Unlike
        /// findDeactivatedWithDetails, it fills vo without base fields, so IsLoaded becomes false.
        /// </summary>
        public bool findDeactivatedWithDetailsByPerson(UserVO vo)
        {
            SqlParameter[] prms = new SqlParameter[2];
            prms[0] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, null);
            prms[1] = SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, getParameterValue(vo.Person));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_find_deactivated", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            populateVO(vo, ds.Tables[0].Rows[0], false);
            return true;
        }

        /// <summary>
        /// Returns the raw DataSet for the given person and schedule day, or null when the
        /// procedure returns no table or no rows. Callers must check for null rather than for an
        /// empty table.
        /// </summary>
        public DataSet listRepsForAM(UserVO vo, string pScheduledayId)
        {
            SqlParameter[] prms = new SqlParameter[2];
            prms[0] = SqlHelper.createSqlParameter("@ID_0010", SqlDbType.UniqueIdentifier, getParameterValue(vo.Person));
            // The schedule day id travels as an NVarChar string, not as a uniqueidentifier.
            prms[1] = SqlHelper.createSqlParameter("@ID_0201_SCHEDULEDAY", SqlDbType.NVarChar, pScheduledayId);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_ListRepsForAM", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            return ds;
        }

        public bool save(UserVO pVO, UserVO pChangeUser)
        {
            int index = 0;
            SqlParameter[] parameters = new SqlParameter[10];
            // This parameter must stay at index 0, because the id is read back from parameters[0]
            // after execution.
            parameters[index++] = SqlHelper.createSqlParameter("@ID_0090", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, pVO.Person == null ? null : pVO.Person.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@LOGIN_0090", SqlDbType.NVarChar, 50, pVO.LoginName);
            parameters[index++] = SqlHelper.createSqlParameter("@PWDHASH_0090", SqlDbType.VarChar, 88, pVO.PasswordHash);
            parameters[index++] = SqlHelper.createSqlParameter("@DOMAINNAME_0090", SqlDbType.NVarChar, 100, getParameterValue(pVO.DomainName));
            parameters[index++] = SqlHelper.createSqlParameter("@NAME_0090", SqlDbType.NVarChar, 200, pVO.UserName);
            parameters[index++] = SqlHelper.createSqlParameter("@EMAIL_0090", SqlDbType.NVarChar, 250, pVO.Email);
            parameters[index++] = SqlHelper.createSqlParameter("@PHONE_0090", SqlDbType.NVarChar, 100, pVO.Phone);
            parameters[index++] = SqlHelper.createSqlParameter("@ID_0700_COSTCENTER", SqlDbType.UniqueIdentifier, pVO.CostCenter == null ? null : pVO.CostCenter.Id);
            // An empty change-user login is sent as null rather than as an empty string. The same
            // rule is used in every write in this class.
            parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            SqlHelper.ExecuteNonQuery("proc_T0090_USER_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)parameters[0].Value;
            return true;
        }

        /// <summary>
        /// Removes the user by Id and records who made the change. The method reports true whenever
        /// the procedure call returns.
        /// </summary>
        public bool delete(UserVO pVO, UserVO pChangeUser)
        {
            int index = 0;
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[index++] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, pVO.Id);
            parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            index = SqlHelper.ExecuteNonQuery("proc_T0090_USER_delete", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// Resolves a user from its domain name alone. No matching row gives UnknownDomainName;
        /// otherwise vo is filled from the first row without base fields.
        /// </summary>
        public LoginResult LoginDomainName(UserVO vo)
        {
            SqlParameter[] prms = new SqlParameter[1];
            prms[0] = SqlHelper.createSqlParameter("@DOMAINNAME_0090", SqlDbType.NVarChar, 100, vo.DomainName);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_login_DomainName", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return LoginResult.UnknownDomainName;
            }
            populateVO(vo, ds.Tables[0].Rows[0], false);
            return LoginResult.LoggedSuccessfully;
        }

        /// <summary>
        /// The procedure matches login and password hash together. An unknown login and a wrong
        /// hash both return zero rows, so both give BadPassword and the two cases cannot be told
        /// apart here.
        /// </summary>
        public LoginResult loginHash(UserVO vo)
        {
            SqlParameter[] prms = new SqlParameter[2];
            prms[0] = SqlHelper.createSqlParameter("@LOGIN_0090", SqlDbType.NVarChar, 50, vo.LoginName);
            prms[1] = SqlHelper.createSqlParameter("@PWDHASH_0090", SqlDbType.NVarChar, 88, vo.PasswordHash);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_login_HASH", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return LoginResult.BadPassword;
            }
            populateVO(vo, ds.Tables[0].Rows[0], false);
            return LoginResult.LoggedSuccessfully;
        }

        /// <summary>
        /// Passes the procedure's DataSet straight through without mapping it.
        /// </summary>
        public DataSet listAllPersonNamesUnderCostCenters()
        {
            return SqlHelper.ExecuteDataset("proc_T0090_USER_list_BUTreeViewCTRL", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Maps every returned row to a new UserVO with base fields excluded, so each item has
        /// IsLoaded false.
        /// </summary>
        public List<UserVO> listAll()
        {
            List<UserVO> retValue = new List<UserVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserVO vo = new UserVO();
                populateVO(vo, dr, false);
                retValue.Add(vo);
            }
            return retValue;
        }

        /// <summary>
        /// Each row carries both user and cost-center columns. When populateVO created a CostCenter
        /// from ID_0700_COSTCENTER, the same row fills that cost center's remaining fields. Adding
        /// the VO to the list first is harmless, because the list holds the same reference.
        /// </summary>
        public List<UserVO> listUsersWithProductCostCenters(OrgUnitVO pBU)
        {
            List<UserVO> retValue = new List<UserVO>();
            SqlParameter[] prms = new SqlParameter[1];
            prms[0] = SqlHelper.createSqlParameter("@ID_0100_BU", SqlDbType.UniqueIdentifier, pBU.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0700_COSTCENTER_list_users_with_product_costCenters_for_BU", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserVO vo = new UserVO();
                populateVO(vo, dr, false);
                retValue.Add(vo);
                if (vo.CostCenter != null)
                {
                    CostCenterDO.Instance.populateVO(vo.CostCenter, dr);
                }
            }
            return retValue;
        }
        /// <summary>
        /// Lists the users of the given BU. Each row becomes a separately created UserVO without
        /// base fields.
        /// </summary>
        public List<UserVO> listForBU(OrgUnitVO pBU)
        {
            List<UserVO> retValue = new List<UserVO>();
            SqlParameter[] prms = new SqlParameter[1];
            prms[0] = SqlHelper.createSqlParameter("@ID_0100_BU", SqlDbType.UniqueIdentifier, pBU.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_list_for_BU", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserVO vo = new UserVO();
                populateVO(vo, dr, false);
                retValue.Add(vo);
            }
            return retValue;
        }

        /// <summary>
        /// Overload keyed by the user's own Id rather than its person. It returns an ArrayList of
        /// UserVO, or null when the procedure returns no table or no rows.
        /// </summary>
        public ArrayList listRepsForAM(UserVO vo)
        {
            ArrayList retValue = new ArrayList();
            SqlParameter[] prms = new SqlParameter[1];
            prms[0] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, getParameterValue(vo.Id));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_list_Representatives_For_AM", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserVO rep = new UserVO();
                populateVO(rep, dr, false);
                retValue.Add(rep);
            }
            return retValue;
        }

        /// <summary>
        /// Returns false without touching the database when there are no details to save. Otherwise
        /// the photo and the detail row are written in one transaction. scope.Complete is reached
        /// only after both writes, so an exception in either one leaves the scope uncommitted and
        /// rolls both back. Details.User must be set, because its Id is read unconditionally.
        /// </summary>
        public bool saveDetails(UserVO pVO, UserVO pChangeUser)
        {
            if (pVO.Details == null)
            {
                return false;
            }
            using (TransactionScope scope = SqlConnector.CreateTransaction())
            using (SqlConnector.SafeOpenConnection())
            {
                // Only a photo that carries data is written. A photo object that is only a
                // reference, with Data null, is not saved again.
                if (pVO.Details.Photo?.Data != null)
                    BinaryDataDO.Instance.save(pVO.Details.Photo, pChangeUser, false);
                int index = 0;
                SqlParameter[] parameters = new SqlParameter[7];
                parameters[index++] = SqlHelper.createSqlParameter("@ID_0094", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Details.Id);
                parameters[index++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, pVO.Details.User.Id);
                parameters[index++] = SqlHelper.createSqlParameter("@CARDNUMBER_0094", SqlDbType.NVarChar, 50, pVO.Details.CreditCardNo);
                parameters[index++] = SqlHelper.createSqlParameter("@CARNUMBERPLATE_0094", SqlDbType.VarChar, 20, pVO.Details.CarLicenceNo);
                parameters[index++] = SqlHelper.createSqlParameter("@PERSONALNUMBER_0094", SqlDbType.VarChar, 20, pVO.Details.PersonalNo);
                // Uses the same condition as the photo save above. The detail row links to the
                // photo id only when that photo was written in this call; otherwise null is sent.
                parameters[index++] = SqlHelper.createSqlParameter("@ID_0006_PHOTO", SqlDbType.UniqueIdentifier, pVO.Details.Photo != null && pVO.Details.Photo.Data != null ? pVO.Details.Photo.Id : null);
                parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
                SqlHelper.ExecuteNonQuery("proc_T0094_USERDETAIL_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
                // @ID_0094 is InputOutput, so a newly inserted detail row's id is written back
                // onto Details.
                pVO.Details.Id = (Guid)parameters[0].Value;
                scope.Complete();
                return true;
            }
        }

        /// <summary>
        /// Writes only the password hash taken from pUser.PasswordHash and leaves all other user
        /// columns alone. The method is static, and ChangePassword calls it inside its transaction.
        /// </summary>
        public static void savePwdHash(UserVO pUser, UserVO pChangeUser)
        {
            SqlParameter[] prms = new SqlParameter[]
                {
                      SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, pUser.Id),
                      SqlHelper.createSqlParameter("@PWDHASH_0090", SqlDbType.VarChar, 88, pUser.PasswordHash),
                      SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName))
                };

            SqlHelper.ExecuteNonQuery("proc_T0090_USER_set_PWDHASH", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        public DataSet listAllSortNameTypeOrgUnitNames()
        {
            return SqlHelper.ExecuteDataset("proc_T0090_USER_list_SortName_Type_OrgUnitsAT", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Succeeds only when exactly one row comes back. Zero rows or several rows both return
        /// false and leave vo untouched.
        /// </summary>
        public bool findByLogin(string pLoginName, UserVO vo)
        {
            SqlParameter[] prms = new SqlParameter[1];
            prms[0] = SqlHelper.createSqlParameter("@LOGIN_0090", SqlDbType.NVarChar, 50, getParameterValue(pLoginName));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_find_By_Login", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables[0].Rows.Count == 1)
            {
                populateVO(vo, ds.Tables[0].Rows[0], false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates the user's hash, appends a history entry and resets the expiry, all in one
        /// transaction so that none of them commits alone. The hash stored on the user row comes
        /// from pVO.PasswordHash, while the history entry records pNewPasswordHash. pChangeDate is
        /// used both as the history timestamp and as the expiry reset date.
        /// </summary>
        public void ChangePassword(UserVO pVO, string pNewPasswordHash, DateTime pChangeDate, UserVO pChangeUser, bool pChangedByAdmin)
        {
            using (TransactionScope scope = SqlConnector.CreateTransaction())
            using (SqlConnector.SafeOpenConnection())
            {
                savePwdHash(pVO, pChangeUser);
                PasswordHistoryVO vo = new PasswordHistoryVO();
                vo.UserId = pVO.Id;
                vo.PasswordHash = pNewPasswordHash;
                vo.LoginName = pVO.LoginName;
                vo.ChangedDate = pChangeDate;
                vo.ChangedUser = pChangeUser.LoginName;
                PasswordPolicyDO.Instance.savePasswordHistory(vo, pChangeUser);
                PasswordPolicyDO.Instance.ResetPasswordExpiryAfterPasswordChange(pVO, pChangeDate, pChangeUser, pChangedByAdmin);
                scope.Complete();
            }
        }

        /// <summary>
        /// Passes the export procedure's DataSet through unchanged.
        /// </summary>
        public DataSet ListForExport()
        {
            return SqlHelper.ExecuteDataset("proc_T0090_USER_export_active", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Fills each user together with its person, person type, cost center and cost-center group
        /// from the same joined row. Related objects are created only when their key column is
        /// non-null. The result set must contain the ID_0010_PERSON, ID_0023_PERSONTYPE and
        /// ID_0700_COSTCENTER columns, because each one is looked up by name to get its ordinal.
        /// </summary>
        public List<UserVO> ListForAT(bool active = true)
        {
            List<UserVO> list = new List<UserVO>();
            SqlParameter[] prms = new SqlParameter[1];
            // The flag is sent as a bit. Its default of true selects active users.
            prms[0] = SqlHelper.createSqlParameter("@active", SqlDbType.Bit, active);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_list_for_AT", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    UserVO vo = new UserVO();
                    populateVO(vo, dr, false);
                    if (dr[dr.Table.Columns["ID_0010_PERSON"].Ordinal] != DBNull.Value)
                    {
                        if (vo.Person == null) vo.Person = new PersonVO();
                        PersonDO.Instance.populateVO(vo.Person, dr, false);
                    }
                    if (dr[dr.Table.Columns["ID_0023_PERSONTYPE"].Ordinal] != DBNull.Value)
                    {
                        if (vo.Person.Type == null) vo.Person.Type = new PersonTypeVO();
                        TypeDO.Instance.populateVO(vo.Person.Type, dr);
                    }
                    if (dr[dr.Table.Columns["ID_0700_COSTCENTER"].Ordinal] != DBNull.Value)
                    {
                        // The cost center may already exist from populateVO, which creates it with
                        // only its id. It is reused, and the rest of its fields are filled from
                        // the same row.
                        if (vo.CostCenter == null) vo.CostCenter = new CostCenterVO();
                        CostCenterDO.Instance.populateVO(vo.CostCenter, dr);
                        if (vo.CostCenter.Group == null)
                        {
                            vo.CostCenter.Group = new CostCenterGroupVO();
                        }
                        CostCenterGroupDO.Instance.populateVO(vo.CostCenter.Group, dr);
                    }
                    list.Add(vo);
                }
            }
            return list;
        }

        /// <summary>
        /// Unlike ListForAT, this always creates and fills Person and its Type for every row,
        /// whether or not the person columns are null.
        /// </summary>
        public List<UserVO> ListActive()
        {
            List<UserVO> list = new List<UserVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_list_active", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    UserVO vo = new UserVO();
                    populateVO(vo, dr, false);
                    list.Add(vo);
                    if (vo.Person == null) vo.Person = new PersonVO();
                    PersonDO.Instance.populateVO(vo.Person, dr, false);
                    if (vo.Person.Type == null) vo.Person.Type = new PersonTypeVO();
                    TypeDO.Instance.populateVO(vo.Person.Type, dr);
                }
            }
            return list;
        }

        /// <summary>
        /// Builds a report entry per row: user, person and person type, one org unit added to
        /// Person.OrgUnits, and freshly created Details, all from the same row. The manager is then
        /// read from its own suffixed columns.
        /// </summary>
        public List<UserVO> listAllForAT_Report(Guid pBUId)
        {
            List<UserVO> list = new List<UserVO>();
            SqlParameter[] prms = new SqlParameter[1];
            // The BU id goes through getParameterValue before it is sent, like the other optional
            // ids in this class.
            prms[0] = SqlHelper.createSqlParameter("@ID_0100_BU", SqlDbType.UniqueIdentifier, getParameterValue(pBUId));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_User_list_for_AT_Report_for_BU", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserVO vo = new UserVO();
                populateVO(vo, dr);
                if (vo.Person == null) vo.Person = new PersonVO();
                PersonDO.Instance.populateVO(vo.Person, dr, false);
                if (vo.Person.Type == null) vo.Person.Type = new PersonTypeVO();
                TypeDO.Instance.populateVO(vo.Person.Type, dr);
                BEOrgUnitVO orgunit = new BEOrgUnitVO();
                OrgUnitDO.Instance.populateBEOrgUnitVO(orgunit, dr);
                vo.Person.OrgUnits.Add(orgunit);
                vo.Details = new UserDetailsVO();
                UserDetailsDO.Instance.populateVO(vo.Details, dr);
                // Unlike populateVO, this switch compares column names exactly as written, with no
                // upper-casing. The name cases write into the Manager object that the
                // ID_0010_MANAGER case creates, so the result set must list the manager id column
                // before the name columns and must have a non-null manager id whenever the names
                // are non-null.
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    if (dr[dc] != DBNull.Value)
                    {
                        switch (dc.ColumnName)
                        {
                            case "ID_0010_MANAGER":
                                {
                                    vo.Person.Manager = new BERelationREPMANAGERVO();
                                    vo.Person.Manager.Manager = new PersonVO((Guid)dr[dc]);
                                }
                                break;
                            case "FNAME_0010_MANAGER": vo.Person.Manager.Manager.FirstName = dr[dc].ToString(); break;
                            case "LNAME_0010_MANAGER": vo.Person.Manager.Manager.LastName = dr[dc].ToString(); break;
                            default: break;
                        }
                    }
                }
                list.Add(vo);
            }
            return list;
        }

        /// <summary>
        /// Same mapping as the BU overload but filtered by a date. Details are not created here, so
        /// any details on the entries come only from populateVO's detail columns.
        /// </summary>
        public List<UserVO> listAllForAT_Report(DateTime pDateTime)
        {
            List<UserVO> list = new List<UserVO>();
            SqlParameter[] prms = new SqlParameter[1];
            prms[0] = SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, pDateTime);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_User_list_for_AT_Report_for_Date", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserVO vo = new UserVO();
                populateVO(vo, dr);
                if (vo.Person == null) vo.Person = new PersonVO();
                PersonDO.Instance.populateVO(vo.Person, dr, false);
                if (vo.Person.Type == null) vo.Person.Type = new PersonTypeVO();
                TypeDO.Instance.populateVO(vo.Person.Type, dr);
                BEOrgUnitVO orgunit = new BEOrgUnitVO();
                OrgUnitDO.Instance.populateBEOrgUnitVO(orgunit, dr);
                vo.Person.OrgUnits.Add(orgunit);
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    if (dr[dc] != DBNull.Value)
                    {
                        switch (dc.ColumnName)
                        {
                            case "ID_0010_MANAGER":
                                {
                                    vo.Person.Manager = new BERelationREPMANAGERVO();
                                    vo.Person.Manager.Manager = new PersonVO((Guid)dr[dc]);
                                }
                                break;
                            case "FNAME_0010_MANAGER": vo.Person.Manager.Manager.FirstName = dr[dc].ToString(); break;
                            case "LNAME_0010_MANAGER": vo.Person.Manager.Manager.LastName = dr[dc].ToString(); break;
                            default: break;
                        }
                    }
                }
                list.Add(vo);
            }
            return list;
        }

        /// <summary>
        /// Reads a multi-table result: table 0 holds the user row, and tables 1 to 7 hold org
        /// units, details with photo, geo units, settings, managers, cost-center allocations and
        /// days. Each child table is loaded first into its own list and guarded by a table-count
        /// check, so a missing trailing table just leaves that list empty. If table 0 is absent, an
        /// empty UserVO is returned.
        /// </summary>
        public UserVO getUserInfoForAT(Guid pUserId)
        {
            UserVO retValue = new UserVO();

            int index = 0;
            SqlParameter[] prms = new SqlParameter[1];
            prms[index++] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, pUserId);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_User_Info_for_AT", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            //read org unit data befor userdetail and personphoto data
            List<BEOrgUnitVO> orgUnitListTmp = new List<BEOrgUnitVO>();
            if (ds.Tables.Count > 1)
            {
                foreach (DataRow dr in ds.Tables[1].Rows)
                {
                    BEOrgUnitVO orgUnit = new BEOrgUnitVO();
                    OrgUnitDO.Instance.populateBEOrgUnitVO(orgUnit, dr);
                    orgUnitListTmp.Add(orgUnit);
                }
            }

            // read user detail and personphoto data
            UserDetailsVO userDetailTmp = new UserDetailsVO();
            // Only the first detail row is used. The photo is filled from the same row only when
            // the details mapping created a Photo.
            if (ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
            {
                UserDetailsDO.Instance.populateVO(userDetailTmp, ds.Tables[2].Rows[0]);
                if (userDetailTmp.Photo != null)
                {
                    BinaryDataDO.Instance.populateVO(userDetailTmp.Photo, ds.Tables[2].Rows[0]);
                }
            }

            // read geoUnit data
            List<BEGeoUnitVO> geoUnitsValidFromNow = new List<BEGeoUnitVO>();
            if (ds.Tables.Count > 3)
            {
                foreach (DataRow dr in ds.Tables[3].Rows)
                {
                    BEGeoUnitVO geoUnit = new BEGeoUnitVO();
                    GeoUnitDO.Instance.populateVO(geoUnit, dr);
                    // The relation type is filled only when the geo-unit mapping created one.
                    if (geoUnit.RelType != null)
                    {
                        RelTypeDO.Instance.populateVO(geoUnit.RelType, dr);
                    }
                    // Example: with today's date, a geo unit whose ValidTo is yesterday is
                    // dropped, while one ending today or later is kept.
                    if (geoUnit.ValidTo >= DateTime.Today) // display geoUnits, which are ego or valid in future
                    {
                        geoUnitsValidFromNow.Add(geoUnit);
                    }
                }
            }

            // read UserSettings data
            List<UserSettingVO> listUserSettings = new List<UserSettingVO>();
            if (ds.Tables.Count > 4)
            {
                foreach (DataRow dr in ds.Tables[4].Rows)
                {
                    UserSettingVO vo = new UserSettingVO();
                    UserSettingDO.Instance.populateVO(vo, dr);
                    listUserSettings.Add(vo);
                }
            }

            // read manager from person
            List<BERelationREPMANAGERVO> listManager = new List<BERelationREPMANAGERVO>();
            // Manager relations are mapped here with their Rep set. Further down they are matched
            // to the user's person through Rep.Id.
            if (ds.Tables.Count > 5)
            {
                foreach (DataRow dr in ds.Tables[5].Rows)
                {
                    BERelationREPMANAGERVO vo = new BERelationREPMANAGERVO();
                    PersonDO.Instance.populateBERelationREPMANAGERVO(vo, dr);

                    listManager.Add(vo);
                }
            }

            // read BECCALLOC
            List<BERelationCCALLOCVO> listCCALLOC = new List<BERelationCCALLOCVO>();
            if (ds.Tables.Count > 6)
            {
                foreach (DataRow dr in ds.Tables[6].Rows)
                {
                    BERelationCCALLOCVO vo = new BERelationCCALLOCVO();
                    CostCenterDO.Instance.populateBERelationCCALLOCVO(vo, dr);

                    listCCALLOC.Add(vo);
                }
            }

            // read days
            List<ScheduleDayVO> listDays = new List<ScheduleDayVO>();
            if (ds.Tables.Count > 7)
            {
                foreach (DataRow dr in ds.Tables[7].Rows)
                {
                    ScheduleDayVO vo = new ScheduleDayVO();
                    ScheduleDayDO.Instance.populateVO(vo, dr, false);
                    listDays.Add(vo);
                }
            }

            // Every nested object the attachment loops write into is created up front, so those
            // loops never meet a null container.
            if (ds.Tables.Count > 0)
            {
                if (retValue.Person == null)
                {
                    retValue.Person = new PersonVO();
                }
                if (retValue.Details == null)
                {
                    retValue.Details = new UserDetailsVO();
                }
                if (retValue.Person.Manager == null)
                {
                    retValue.Person.Manager = new BERelationREPMANAGERVO();
                }
                if (retValue.CostCenter == null)
                {
                    retValue.CostCenter = new CostCenterVO();
                }
                if (retValue.CostCenter.Group == null)
                {
                    retValue.CostCenter.Group = new CostCenterGroupVO();
                }
                if (retValue.Person.OrgUnits == null)
                {
                    retValue.Person.OrgUnits = new ArrayList();
                }
                if (retValue.Person.GeoUnits == null)
                {
                    retValue.Person.GeoUnits = new ArrayList();
                }

                // Every row of table 0 repeats the mapping. Values from later rows overwrite
                // earlier ones wherever the row carries them.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // user
                    populateVO(retValue, dr);

                    // person
                    PersonDO.Instance.populateVO(retValue.Person, dr, false);
                    if (retValue.Person.Type == null) retValue.Person.Type = new PersonTypeVO();
                    TypeDO.Instance.populateVO(retValue.Person.Type, dr);

                    // cost center
                    CostCenterDO.Instance.populateVO(retValue.CostCenter, dr);
                    // CostCenter and Group were created above, so these calls always have a target
                    // even if the row has no cost-center columns.
                    CostCenterGroupDO.Instance.populateVO(retValue.CostCenter.Group, dr);

                    // days
                    retValue.Days = listDays;

                    // org units
                    foreach (BEOrgUnitVO entryOrgUnit in orgUnitListTmp)
                    {
                        // Org units, geo units, managers and allocations are matched through their
                        // back-reference, and that reference is set to null once the entry is
                        // attached. If table 0 has more than one row, an entry that is already
                        // attached fails the null check and is not added a second time.
                        if (entryOrgUnit.Person != null && retValue.Person != null)
                        {
                            if (entryOrgUnit.Person.Id.Equals(retValue.Person.Id))
                            {
                                retValue.Person.OrgUnits.Add(entryOrgUnit);
                                entryOrgUnit.Person = null;
                            }
                        }
                    }

                    // user detail and personphoto
                    retValue.Details = userDetailTmp;

                    // geoUnits
                    foreach (BEGeoUnitVO geoUnit in geoUnitsValidFromNow)
                    {
                        if (geoUnit.Person != null && retValue.Person != null)
                        {
                            if (geoUnit.Person.Id.Equals(retValue.Person.Id))
                            {
                                retValue.Person.GeoUnits.Add(geoUnit);
                                geoUnit.Person = null;
                            }
                        }
                    }

                    // user settings
                    foreach (UserSettingVO entryUserSetting in listUserSettings)
                    {
                        // Settings are matched on the user's Id, not the person's, and their owner
                        // reference is not cleared.
                        if (entryUserSetting.OwnerId.Equals(retValue.Id))
                        {
                            retValue.UserSettings.Add(entryUserSetting);
                        }
                    }

                    // manager
                    foreach (BERelationREPMANAGERVO entryManager in listManager)
                    {
                        if (entryManager.Rep != null && retValue.Person != null)
                        {
                            if (entryManager.Rep.Id.Equals(retValue.Person.Id))
                            {
                                retValue.Person.Manager = entryManager;
                                entryManager.Rep = null;
                            }
                        }
                    }

                    // CCALLOC
                    foreach (BERelationCCALLOCVO entryCCALLOC in listCCALLOC)
                    {
                        // Cost-center allocations are matched against the user's own Id, not the
                        // person's.
                        if (entryCCALLOC.User != null)
                        {
                            if (entryCCALLOC.User.Id.Equals(retValue.Id))
                            {
                                retValue.AllocatedCostCenters.Add(entryCCALLOC);
                                entryCCALLOC.User = null;
                            }
                        }
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Lists, with base fields included, the users returned for pAM over the given date range.
        /// An empty list comes back when the procedure returns no table.
        /// </summary>
        public List<UserVO> listSubordinatesInHistory(UserVO pAM, DateTime pFrom, DateTime pTo)
        {
            List<UserVO> list = new List<UserVO>();
            SqlParameter[] prms = new SqlParameter[3];
            prms[0] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pAM.Id);
            prms[1] = SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, pFrom);
            prms[2] = SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, pTo);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_ListRepsForAM_inTime", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserVO vo = new UserVO();
                populateVO(vo, dr, true);
                // The PersonVO created by populateVO, which holds only an id, is replaced with a
                // new one and filled fully from the same row.
                vo.Person = new PersonVO();
                PersonDO.Instance.populateVO(vo.Person, dr);

                list.Add(vo);
            }
            return list;
        }

        /// <summary>
        /// Never returns null. When no row matches, the result is a new, unfilled PersonVO.
        /// _vo.Person must be set, because its Id is read directly.
        /// </summary>
        public PersonVO findAMForUser(UserVO _vo)
        {
            PersonVO retValue = new PersonVO();
            SqlParameter[] prms = new SqlParameter[1];
            prms[0] = SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, _vo.Person.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0010_PERSON_find_AM_by_REP", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return retValue;
            }
            PersonDO.Instance.populateVO(retValue, ds.Tables[0].Rows[0]);
            return retValue;
        }

        /// <summary>
        /// Filters users by geo units, specializations, person type and name. The two lists are
        /// sent as id-list strings built by buildIdListSQL. Guid.Empty for the type and an empty or
        /// null name are sent as null. Each row fills the user, person, home address with its geo
        /// unit, type and workplace.
        /// </summary>
        public List<UserVO> listDoctors(List<GeoUnitVO> pGeoUnits, List<SpecializationVO> pSpecs, Guid pPersonTypeId, string pFirstName, string pLastName)
        {
            List<UserVO> list = new List<UserVO>();

            List<SqlParameter> prms = new List<SqlParameter>();
            prms.Add(SqlHelper.createSqlParameter("@LIST_ID_0110_GEOUNITS", SqlDbType.NVarChar, BaseDO.buildIdListSQL(pGeoUnits.ToArray(), false)));
            prms.Add(SqlHelper.createSqlParameter("@LIST_ID_1001_SPECIALIZATIONS", SqlDbType.NVarChar, BaseDO.buildIdListSQL(pSpecs.ToArray(), false)));
            prms.Add(SqlHelper.createSqlParameter("@ID_0023_PERSONTYPE", SqlDbType.UniqueIdentifier, pPersonTypeId == Guid.Empty ? (Guid?)null : pPersonTypeId));
            prms.Add(SqlHelper.createSqlParameter("@FNAME_0010", SqlDbType.NVarChar, (string.IsNullOrEmpty(pFirstName) ? null : pFirstName)));
            prms.Add(SqlHelper.createSqlParameter("@LNAME_0010", SqlDbType.NVarChar, (string.IsNullOrEmpty(pLastName) ? null : pLastName)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_list_Doctors_filtered", prms.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserVO vo = new UserVO();
                populateVO(vo, dr, true);

                // Person is replaced with the richer PersonWithDetailsCVO and keeps the id
                // populateVO read. The row must therefore carry a non-null ID_0010 or
                // ID_0010_PERSON column, or vo.Person is null at this point.
                vo.Person = new PersonWithDetailsCVO(vo.Person.Id);
                PersonDO.Instance.populateVO(vo.Person, dr, false);
                vo.Person.HomeAddress = new AddressVO();
                AddressDO.Instance.populateVO(vo.Person.HomeAddress, dr);
                GeoUnitDO.Instance.populateVO(vo.Person.HomeAddress.GeoUnit, dr);
                TypeDO.Instance.populateVO(vo.Person.Type, dr);
                ((PersonWithDetailsCVO)vo.Person).Workplace = new WorkplaceVO();
                WorkplaceDO.Instance.populateVO(((PersonWithDetailsCVO)vo.Person).Workplace, dr);

                list.Add(vo);
            }
            return list;
        }

        /// <summary>Get users for which no orgUnit is specified (or also all orgunits have been deleted)</summary>
        /// <param name="pIncludeInactive">If set inactive users are also provided</param>
        public List<UserVO> listUsersWithNoOrgUnits(bool pIncludeInactive)
        {
            List<UserVO> list = new List<UserVO>();

            List<SqlParameter> prms = new List<SqlParameter>();
            // Sends the flag as a bit after passing it through getParameterValue.
            prms.Add(SqlHelper.createSqlParameter("@INCLUDE_INACTIVE_USERS", SqlDbType.Bit, getParameterValue(pIncludeInactive)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_list_with_no_orgunits", prms.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserVO vo = new UserVO();
                populateVO(vo, dr, true);
                list.Add(vo);
            }
            return list;
        }

        /// <summary>
        /// Merges relation rows into one node per Id. Rows for the same Id have their relation
        /// flags combined with bitwise OR, their importances added and their ratings raised to the
        /// highest seen. Example: two rows for id X with importance 0.5 and 1.5 yield one node with
        /// importance 2.0. Nodes keep the order in which their Id first appears.
        /// </summary>
        public List<GeneralNodeDto> FindRelations(UserVO user, UserVO owner)
        {
            var prms = new List<SqlParameter>();
            prms.Add(SqlHelper.createSqlParameter("@UserId", SqlDbType.UniqueIdentifier, getParameterValue(user)));
            prms.Add(SqlHelper.createSqlParameter("@OwnerId", SqlDbType.UniqueIdentifier, getParameterValue(owner)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_relations", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            var result = new List<GeneralNodeDto>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                RelationType relationType;
                // A row whose RelationType text is not a RelationType member, compared without
                // regard to case, is logged and skipped entirely, so it adds nothing to importance
                // or rating.
                if (!Enum.TryParse<RelationType>((string)dr["RelationType"], true, out relationType))
                {
                    Log.Warning("Unkown relation type: '{0}' for id: '{1}' and owner '{2}'", dr["RelationType"], user.Id, owner.Id);
                    continue;
                }

                var id = (Guid)dr["Id"];
                var label = (string)dr["Label"];
                // The direct casts require Importance to come back as a SQL real, to match float,
                // and BeType as an int.
                var importance = (float)dr["Importance"];
                var beType = (int)dr["BeType"];
                NodeRating nodeRating;
                // If Rating does not parse, nodeRating keeps the default NodeRating value, and the
                // row's relation and importance are still merged.
                Enum.TryParse<NodeRating>(dr["Rating"].ToString(), true, out nodeRating);

                // This is a linear search of the nodes built so far, repeated for every row.
                var node = result.Find(r => r.Id == id);
                if (node == null)
                {
                    // Only the PERSON relation type produces a person node. Every other BeType
                    // value becomes an institution node.
                    if ((BERelationType)beType == BERelationType.PERSON)
                    {
                        node = new PersonNodeDto(id, label);
                    }
                    else
                    {
                        node = new InstitutionNodeDto(id, label);
                    }
                    result.Add(node);
                }
                node.Relation |= relationType;
                node.Importance += importance;
                if (node.Rating < nodeRating)
                {
                    node.Rating = nodeRating;
                }

            }
            return result;
        }

        /// <summary>
        /// Reads the date from the procedure's output parameter. A DBNull output comes back as
        /// DateTime.MinValue, so callers can test for that value instead of handling null.
        /// </summary>
        public static DateTime GetSalesHistoricalScriptMinDate(Guid userId)
        {
            SqlParameter[] prms = new SqlParameter[2];
            prms[0] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, userId);
            prms[1] = SqlHelper.createSqlParameter("@MinDate", ParameterDirection.Output, SqlDbType.Date, null);
            SqlHelper.ExecuteNonQuery("sproc_SalesHistoricalDataRemovalGetDate", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return prms[1].Value is DBNull ? DateTime.MinValue : (DateTime)prms[1].Value;
        }

        public bool HasAdminTag(UserVO vo)
        {
            var prms = new List<SqlParameter>();
            prms.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, vo.Id));
            // A null scalar result counts as zero. The method returns true for any positive count
            // returned by the procedure.
            int? count = Convert.ToInt32(SqlHelper.ExecuteScalar("proc_T0005_USERTAG_hasAdminTag", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT) ?? 0);

            return count > 0;
        }
    }
}
