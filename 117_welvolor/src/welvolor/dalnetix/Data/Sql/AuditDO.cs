/*
 * Reads and writes audit records through stored procedures, maps result rows onto AuditVO objects,
 * and checks ad-hoc SQL scripts by asking the server only for their result-set schema. One shared
 * instance is reached through Instance. Save and SaveAsync resolve the five lookup types
 * (application, section, action, application instance, status) from the audit's enum values unless
 * the caller supplies them, write the audit row, then can write each key/value item through
 * AuditItemDO. Find and ListDataCheckForAdmin pass returned rows to PopulateVO, which turns lookup
 * ids back into enum values through a cache. SaveSync copies a whole row, including its base
 * metadata columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Data.Sql
{
    public class AuditDO : BaseDO
    {
        /// <summary>
        /// Single shared instance, created once when the class is first used; the private
        /// constructor below keeps it the only one.
        /// </summary>
        private static readonly AuditDO _instance = new AuditDO();

        private AuditDO()
        {
        }

        public static AuditDO Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Copies each non-DBNull column of the row onto the VO by column name; a DBNull column
        /// leaves that property at whatever value it already had. When populateBaseVO is true, each
        /// non-null column is also handed to populateBaseValueObject. Columns not named in the
        /// switch are ignored.
        /// </summary>
        private void PopulateVO(AuditVO vo, DataRow dr, bool populateBaseVO = false)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != System.DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, dc, dr);
                    }

                    switch (dc.ColumnName)
                    {
                        // The Guid casts assume these columns hold uniqueidentifier values; any
                        // other type makes the cast throw InvalidCastException.
                        case "ID_0180":vo.Id=(Guid)dr[dc];
                            break;             
                        case "ID_0090_USER": vo.User = new UserVO((Guid)dr[dc]);
                            break;
                        case "ID_0023_APPLICATION":
                            // The type row is fetched from the connection provider's cache by its
                            // id; the lambda runs TypeDO.find for the application type group only
                            // when the cache needs it. A null result leaves vo.Application
                            // unchanged.
                            TypeVO application = SqlConnector.CnnProvider.GetObjectFromCache<TypeVO>((Guid)dr[dc], () => TypeDO.Instance.find((Guid)dr[dc], TypeVO.TypeGroup.ApplicationType));
                            if (application != null)
                            {
                                // The key "Mobile.Web" is mapped by hand because a name containing
                                // a dot cannot be a member name for Enum.Parse; every other key
                                // must exactly match an ApplicationType member name, or Enum.Parse
                                // throws ArgumentException.
                                vo.Application = (application.TypeKey == "Mobile.Web" ? ApplicationType.MobileWeb : (ApplicationType)Enum.Parse(typeof(ApplicationType), application.TypeKey));
                            }
                            break;
                        case "ID_0023_SECTION":
                            // Same cache-then-find pattern as the application column, using the
                            // section type group; the key must match a SectionType member name.
                            TypeVO section = SqlConnector.CnnProvider.GetObjectFromCache<TypeVO>((Guid)dr[dc], () => TypeDO.Instance.find((Guid)dr[dc], TypeVO.TypeGroup.SectionType));
                            if (section != null)
                            {
                                vo.Section = (SectionType)Enum.Parse(typeof(SectionType), section.TypeKey);
                            }
                            break;
                        case "ID_0023_ACTION":
                            TypeVO action = SqlConnector.CnnProvider.GetObjectFromCache<TypeVO>((Guid)dr[dc], () => TypeDO.Instance.find((Guid)dr[dc], TypeVO.TypeGroup.ActionType));
                            if (action != null)
                            {
                                vo.Action = (ActionType)Enum.Parse(typeof(ActionType), action.TypeKey);
                            }
                            break;
                        case "ID_0023_APPINSTANCE":
                            // Resolves the application instance type the same way; the key must
                            // parse as an ApplicationInstanceType member.
                            TypeVO appInstance = SqlConnector.CnnProvider.GetObjectFromCache<TypeVO>((Guid)dr[dc], () => TypeDO.Instance.find((Guid)dr[dc], TypeVO.TypeGroup.ApplicationInstanceType));
                            if (appInstance != null)
                            {
                                vo.ApplicationInstance = (ApplicationInstanceType)Enum.Parse(typeof(ApplicationInstanceType), appInstance.TypeKey);
                            }
                            break;                        
                        case "DATE_0180":
                            vo.Date = Convert.ToDateTime(dr[dc]);
                            break;
                        case "ID_0023_STATUS":
                            // Status ids are resolved against the audit status group and parsed
                            // into AuditStatusType.
                            TypeVO auditStatus = SqlConnector.CnnProvider.GetObjectFromCache<TypeVO>((Guid)dr[dc], () => TypeDO.Instance.find((Guid)dr[dc], TypeVO.TypeGroup.AuditStatusType));
                            if (auditStatus != null)
                            {
                                vo.Status = (AuditStatusType)Enum.Parse(typeof(AuditStatusType), auditStatus.TypeKey);
                            }
                            break;
                    }
                }
            }

            // IsLoaded ends up equal to populateBaseVO, so Find and ListDataCheckForAdmin, which
            // pass false, leave it false, while SaveSync sets it true.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Any lookup VO passed in is used as is; only the null ones are fetched by key from the
        /// audit's enum value, so a caller that already holds them saves one lookup each. Throws
        /// ArgumentNullException when a lookup cannot be found, before anything is written.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> SaveAsync(AuditVO audit, bool saveItems, UserVO changeUser, ApplicationTypeVO application = null, SectionTypeVO section = null, ActionTypeVO action = null, ApplicationInstanceTypeVO appInstance = null, AuditStatusTypeVO status = null)
        {
            if (application == null)
            {
                application = await TypeDO.Instance.FindByKeyAsync<ApplicationTypeVO>(audit.Application).ConfigureAwait(false);
                if (application == null)
                {
                    // The exception reports a lookup that returned no row, not a null argument
                    // from the caller.
                    throw new ArgumentNullException("application", "AuditVO: Application parameter value wasn't found in database!");
                }
            }

            if (section == null)
            {
                section = await TypeDO.Instance.FindByKeyAsync<SectionTypeVO>(audit.Section).ConfigureAwait(false);
                if (section == null)
                {
                    throw new ArgumentNullException("section", "AuditVO: Section parameter value wasn't found in database!");
                }
            }

            if (action == null)
            {
                action = await TypeDO.Instance.FindByKeyAsync<ActionTypeVO>(audit.Action).ConfigureAwait(false);
                if (action == null)
                {
                    throw new ArgumentNullException("action", "AuditVO: Action parameter value wasn't found in database!");
                }
            }

            if (appInstance == null)
            {
                appInstance = await TypeDO.Instance.FindByKeyAsync<ApplicationInstanceTypeVO>(audit.ApplicationInstance).ConfigureAwait(false);
                if (appInstance == null)
                {
                    throw new ArgumentNullException("appInstance", "AuditVO: ApplicationInstance parameter value wasn't found in database!");
                }
            }

            if (status == null)
            {
                status = await TypeDO.Instance.FindByKeyAsync<AuditStatusTypeVO>(audit.Status).ConfigureAwait(false);
                if (status == null)
                {
                    throw new ArgumentNullException("status", "AuditVO: Status parameter value wasn't found in database!");
                }
            }

            List<SqlParameter> p = new List<SqlParameter>();

            // The id is sent with InputOutput direction so the procedure can write a value back
            // into the parameter.
            p.Add(SqlHelper.createSqlParameter("@ID_0180", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(audit.Id)));
            p.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(audit.User)));
            p.Add(SqlHelper.createSqlParameter("@ID_0023_APPLICATION", SqlDbType.UniqueIdentifier, getParameterValue(application)));
            p.Add(SqlHelper.createSqlParameter("@ID_0023_SECTION", SqlDbType.UniqueIdentifier, getParameterValue(section)));
            p.Add(SqlHelper.createSqlParameter("@ID_0023_ACTION", SqlDbType.UniqueIdentifier, getParameterValue(action)));
            p.Add(SqlHelper.createSqlParameter("@ID_0023_APPINSTANCE", SqlDbType.UniqueIdentifier, getParameterValue(appInstance)));
            p.Add(SqlHelper.createSqlParameter("@ID_0023_STATUS", SqlDbType.UniqueIdentifier, getParameterValue(status)));

            p.Add(SqlHelper.createSqlParameter("@DATE_0180", SqlDbType.DateTime, getParameterValue(audit.Date)));
            // An empty login name is sent as null; a null changeUser or a null LoginName throws
            // NullReferenceException here, after the lookups have run but before the write.
            p.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (changeUser.LoginName.Equals("")) ? null : changeUser.LoginName));

            // The audit row is written before its items so that each item saved below refers to an
            // existing audit.
            await SqlHelper.ExecuteNonQueryAsync("proc_T0180_AUDIT_save", p, CommandType.StoredProcedure, COMMAND_TIMEOUT).ConfigureAwait(false);

            if (saveItems)
            {
                if (audit.Items != null)
                {
                    // One AuditItemVO is reused for every key: Id, Key and Value are overwritten
                    // on each pass, with a new Guid each time, so every item is saved as a
                    // separate row.
                    AuditItemVO item = new AuditItemVO();

                    item.Audit = audit;

                    foreach (String key in audit.Items.Keys)
                    {
                        item.Id = Guid.NewGuid();
                        item.Key = key;
                        item.Value = audit.Items[key];

                        // Stops at the first item whose save returns false and returns false; the
                        // audit row and any items already saved are not undone here.
                        if (!await AuditItemDO.Instance.SaveAsync(item, changeUser).ConfigureAwait(false))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Synchronous twin of SaveAsync with the same steps, checks and exceptions, using the
        /// blocking FindByKey and ExecuteNonQuery calls.
        /// </summary>
        public Boolean Save(AuditVO audit, bool saveItems, UserVO changeUser, ApplicationTypeVO application = null, SectionTypeVO section = null, ActionTypeVO action = null, ApplicationInstanceTypeVO appInstance = null, AuditStatusTypeVO status = null)
        {
            if (application == null)
            {
                application = TypeDO.Instance.FindByKey<ApplicationTypeVO>(audit.Application);
                if (application == null)
                {
                    throw new ArgumentNullException("application", "AuditVO: Application parameter value wasn't found in database!");
                }
            }

            if (section == null)
            {
                section = TypeDO.Instance.FindByKey<SectionTypeVO>(audit.Section);
                if (section == null)
                {
                    throw new ArgumentNullException("section", "AuditVO: Section parameter value wasn't found in database!");
                }
            }

            if (action == null)
            {
                action = TypeDO.Instance.FindByKey<ActionTypeVO>(audit.Action);
                if (action == null)
                {
                    throw new ArgumentNullException("action", "AuditVO: Action parameter value wasn't found in database!");
                }
            }

            if (appInstance == null)
            {
                appInstance = TypeDO.Instance.FindByKey<ApplicationInstanceTypeVO>(audit.ApplicationInstance);
                if (appInstance == null)
                {
                    throw new ArgumentNullException("appInstance", "AuditVO: ApplicationInstance parameter value wasn't found in database!");
                }
            }

            if (status == null)
            {
                status = TypeDO.Instance.FindByKey<AuditStatusTypeVO>(audit.Status);
                if (status == null)
                {
                    throw new ArgumentNullException("status", "AuditVO: Status parameter value wasn't found in database!");
                }
            }
            
            var parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_0180", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(audit.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(audit.User)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_APPLICATION", SqlDbType.UniqueIdentifier, getParameterValue(application)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_SECTION", SqlDbType.UniqueIdentifier, getParameterValue(section)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_ACTION", SqlDbType.UniqueIdentifier, getParameterValue(action)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_APPINSTANCE", SqlDbType.UniqueIdentifier, getParameterValue(appInstance)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_STATUS", SqlDbType.UniqueIdentifier, getParameterValue(status)));

            parameters.Add(SqlHelper.createSqlParameter("@DATE_0180", SqlDbType.DateTime, getParameterValue(audit.Date)));
            // As in SaveAsync, an empty login name becomes null and a null changeUser or LoginName
            // throws.
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (changeUser.LoginName.Equals("")) ? null : changeUser.LoginName));
            
            SqlHelper.ExecuteNonQuery("proc_T0180_AUDIT_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (saveItems)
            {
                if (audit.Items != null)
                {
                    AuditItemVO item = new AuditItemVO();

                    item.Audit = audit;

                    // Items are saved in the dictionary's enumeration order; a false result from
                    // any item ends the loop and the method returns false.
                    foreach (String key in audit.Items.Keys)
                    {
                        item.Id = Guid.NewGuid();
                        item.Key = key;
                        item.Value = audit.Items[key];
                        
                        if (!AuditItemDO.Instance.Save(item, changeUser))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Looks the audit up by audit.Id and fills the same object from the first returned row;
        /// returns false and leaves the object untouched when no row comes back. The code expects
        /// the dataset to hold at least one table.
        /// </summary>
        public Boolean Find(AuditVO audit)
        {
            SqlParameter idPar = SqlHelper.createSqlParameter("@ID_0180", SqlDbType.UniqueIdentifier, audit.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0180_AUDIT_find", new SqlParameter[] { idPar }, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            else
            {
                PopulateVO(audit, ds.Tables[0].Rows[0]);
            }
            return true;
        }

        /// <summary>
        /// Fills audit.Items from the item rows of this audit. A null audit or an empty result
        /// returns without touching Items, so an existing dictionary is kept when the query returns
        /// no rows.
        /// </summary>
        public void LoadItems(AuditVO audit)
        {
            if (audit == null)
                return;

            SqlParameter auditPar = SqlHelper.createSqlParameter("@ID_0180_AUDIT", SqlDbType.UniqueIdentifier, getParameterValue(audit));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0181_AUDIT_ITEM_list_for_Audit", new SqlParameter[] { auditPar }, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return;
            }
            // A new dictionary replaces any earlier Items. Dictionary.Add throws on a repeated
            // key, so two rows with KEY_0181 "a" would throw ArgumentException on the second.
            audit.Items = new Dictionary<string, string>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                string key = row["KEY_0181"].ToString();
                string value = row["VALUE_0181"].ToString();
                audit.Items.Add(key, value);
            }
        }

        /// <summary>
        /// Saves a row taken as a whole, including its base metadata, through the sync procedure.
        /// The VO is filled with populateBaseVO set to true so the created, changed, flag and
        /// origin values are available for the parameters.
        /// </summary>
        public bool SaveSync(DataRow row)
        {
            try
            {
                AuditVO vo = new AuditVO();
                PopulateVO(vo, row, true);

                var parameters = new List<SqlParameter>();

                parameters.Add(SqlHelper.createSqlParameter("@ID_0180", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, vo.Id));
                parameters.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(vo.User)));
                // The lookup ids are passed straight from the row as raw values instead of
                // resolved VOs; PopulateVO has still looked them up through the cache above, so a
                // type key that does not parse throws before this point.
                parameters.Add(SqlHelper.createSqlParameter("@ID_0023_APPLICATION", SqlDbType.UniqueIdentifier, row["ID_0023_APPLICATION"]));
                parameters.Add(SqlHelper.createSqlParameter("@ID_0023_SECTION", SqlDbType.UniqueIdentifier, row["ID_0023_SECTION"]));
                parameters.Add(SqlHelper.createSqlParameter("@ID_0023_ACTION", SqlDbType.UniqueIdentifier, row["ID_0023_ACTION"]));
                parameters.Add(SqlHelper.createSqlParameter("@ID_0023_APPINSTANCE", SqlDbType.UniqueIdentifier, row["ID_0023_APPINSTANCE"]));
                parameters.Add(SqlHelper.createSqlParameter("@ID_0023_STATUS", SqlDbType.UniqueIdentifier, row["ID_0023_STATUS"]));

                parameters.Add(SqlHelper.createSqlParameter("@DATE_0180", SqlDbType.DateTime, vo.Date));
                parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, vo.CreatedDate));
                parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, vo.CreatedUser));
                parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, vo.ChangedDate));
                parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, vo.ChangedUser));
                parameters.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, vo.Flag));
                // Origin is converted to its one-character form by the VO before being sent.
                parameters.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, vo.convertOriginToChar(vo.Origin)));
                
                SqlHelper.ExecuteNonQuery("proc_T0180_AUDIT_save_sync", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

                return true;
            }
            catch (Exception e_)
            {
                // The failing row is attached to the exception's Data under "Params", and the bare
                // throw rethrows the same exception with its original stack trace.
                e_.Data.Add("Params", new DataRow[] { row });
                throw;
            }
        }

        public List<AuditVO> ListDataCheckForAdmin(DateTime from, DateTime to, string status)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();

            if (from != DateTime.MinValue)
            {
                parameters.Add(SqlHelper.createSqlParameter("@DateFrom", SqlDbType.DateTime, from));
            }
            if (to != DateTime.MinValue)
            {
                parameters.Add(SqlHelper.createSqlParameter("@DateTo", SqlDbType.DateTime, to));
            }
            if (!string.IsNullOrEmpty(status))
            {
                parameters.Add(SqlHelper.createSqlParameter("@Status", SqlDbType.VarChar, 20, status));
            }

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0180_AUDIT_list_DataCheck_for_admin", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            var retVal = new List<AuditVO>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                AuditVO vo = new AuditVO();
                // Rows are filled without base values, so IsLoaded stays false on each listed
                // audit.
                PopulateVO(vo, row);
                retVal.Add(vo);
            }
            return retVal;
        }

        /// <summary>
        /// IsOk defaults to false, so a returned result with IsOk false and an ErrorMessage set
        /// means the check failed.
        /// </summary>
        public struct ScriptResult
        {
            public bool IsOk;
            public String ErrorMessage;
        }

        /// <summary>
        /// Runs the script with SchemaOnly, so the server returns column metadata without producing
        /// result rows. Any exception while executing or reading the schema makes the method return
        /// false.
        /// </summary>
        public Boolean CheckScript(Boolean pCheckSchema, String script)
        {
            using (var cnn = SqlConnector.SafeOpenConnection(false))
            {
                SqlCommand cmd = new SqlCommand(script, cnn);
                DataTable dt_;

                try
                {
                    var dr = cmd.ExecuteReader(CommandBehavior.SchemaOnly);

                    if (dr == null)
                    {
                        return false;
                    }

                    dt_ = dr.GetSchemaTable();
                }
                catch
                {
                    return false;
                }

                if (pCheckSchema)
                {
                    Boolean id = false;
                    Boolean no = false;
                    Boolean chdt = false;
                    Boolean crc = false;


                    // Column names are matched case-sensitively by the switch; other columns are
                    // ignored.
                    foreach (DataRow dr in dt_.Rows)
                    {
                        switch (dr["ColumnName"].ToString())
                        {
                            case "id":
                                id = true;
                                break;
                            case "no":
                                no = true;
                                break;
                            case "chdt":
                                chdt = true;
                                break;
                            case "crc":
                                crc = true;
                                break;
                        }
                    }

                    // All four columns id, no, chdt and crc must be present; a script returning
                    // only id, no and chdt fails.
                    return id && no && chdt && crc;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Overload that always applies the four-column schema check.
        /// </summary>
        public Boolean CheckScript(String script)
        {
            return CheckScript(true, script);
        }

        /// <summary>
        /// Same schema-only run, but checks a caller-given list of column names. A null or empty
        /// list passes as soon as the script runs without error.
        /// </summary>
        public Boolean CheckScript(string script, string[] requiredColumns)
        {
            using (var cnn = SqlConnector.SafeOpenConnection(false))
            {
                SqlCommand cmd = new SqlCommand(script, cnn);
                DataTable dt_;

                try
                {
                    var dr = cmd.ExecuteReader(CommandBehavior.SchemaOnly);

                    if (dr == null)
                    {
                        return false;
                    }

                    dt_ = dr.GetSchemaTable();
                }
                catch
                {
                    return false;
                }

                if (requiredColumns == null || requiredColumns.Length == 0)
                {
                    return true;
                }

                foreach (string requiredColumn in requiredColumns)
                {
                    bool found = false;

                    foreach (DataRow dr in dt_.Rows)
                    {
                        // string.Equals compares ordinally and case-sensitively; a ColumnName that
                        // is not a string becomes null through the as cast and never matches.
                        if (requiredColumn.Equals(dr["ColumnName"] as string))
                        {
                            found = true;
                            break;
                        }
                    }

                    // Returns false at the first required column that is missing; required
                    // {"id","crc"} with a script returning only "id" fails on "crc".
                    if (!found)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Variant of the required-columns check that returns a ScriptResult holding the reason for
        /// failure instead of a bare false.
        /// </summary>
        public ScriptResult CheckScriptWResult(string script, string[] requiredColumns)
        {
            ScriptResult sr = new ScriptResult();

            using (var cnn = SqlConnector.SafeOpenConnection(false))
            {
                SqlCommand cmd = new SqlCommand(script, cnn);
                DataTable dt_;

                try
                {
                    var dr = cmd.ExecuteReader(CommandBehavior.SchemaOnly);

                    if (dr == null)
                    {
                        sr.ErrorMessage = "Cannot Execute Reader";
                        return sr;
                    }

                    dt_ = dr.GetSchemaTable();
                }
                catch (Exception e_)
                {
                    // The exception's message becomes the error text, so a syntax error in the
                    // script is reported as the server's message.
                    sr.ErrorMessage = e_.Message;
                    return sr;
                }

                if (requiredColumns == null || requiredColumns.Length == 0)
                {
                    sr.IsOk = true;
                    return sr;
                }

                foreach (string requiredColumn in requiredColumns)
                {
                    bool found = false;

                    foreach (DataRow dr in dt_.Rows)
                    {
                        if (requiredColumn.Equals(dr["ColumnName"] as string))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        // The message names the first missing column; for required {"id","crc"}
                        // against a result containing only id, it names "crc".
                        sr.ErrorMessage = "Result does not contain requred column \"" + requiredColumn + "\"";
                        return sr;
                    }
                }
                sr.IsOk = true;

                return sr;
            }
        }
    }
}
