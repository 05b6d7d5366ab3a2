using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    /// <summary>
    /// This object represents the properties and methods of a Data Access class.
    /// </summary>
    public partial class UserDO : DataAccessBase
    {
        /// <summary>
        /// This class is a lookup of the names of columns.
        /// </summary>
        public class ColumnNames
        {
            public const string Id = "ID_0090";
            public const string Login = "LOGIN_0090";
            public const string Password = "PASSWORD_0090";
            public const string Name = "NAME_0090";
            public const string Email = "EMAIL_0090";
            public const string Active = "ACTIVE_0090";
            public const string Note = "NOTE_0090";
            public const string IsSuperAdmin = "SHOWPRIVATE_0090";
            public const string CanSeeSQL = "CANSEESQL_0090";
            public const string CanSeeNote = "CANSEENOTE_0090";
            public const string HideFavoriteWarning = "HIDEFAVWARNING_0090";
            public const string CanSetLicense = "CANSETLICENSE_0090";
            public const string CanSetPrice = "CANSETPRICE_0090";
            public const string AddUser = "ADDUSER_0090";
            public const string AddDate = "ADDDATE_0090";
            public const string ChangeUser = "CHANGEUSER_0090";
            public const string ChangeDate = "CHANGEDATE_0090";
            public const string CrmUserId = "ID_0090_USER";
        }

        /// <summary>
        /// Return a list of all UserVO objects.
        /// </summary>
        /// <returns>A List of UserVo value objects.</returns>
        /// <exception cref="DataAccessException">If an error occurs.</exception>
        public virtual List<UserVO> List()
        {
            // Stays null when the user procedure returns no rows, so callers must treat null as an
            // empty result rather than expect an empty list.
            List<UserVO> vList = null;

            DbCommand cmd = null;

            try
            {
                cmd = GetListCommand();
                cmd.Connection.Open();
                // Call the stored procedure and return a DataReader.
                DbDataReader reader = cmd.ExecuteReader();

                // Create a UserVO object for each database row.
                if (reader.HasRows)
                {
                    vList = new List<UserVO>();

                    while (reader.Read())
                    {
                        UserVO item = GetPopulatedVO(reader);
                        vList.Add(item);
                    }
                }

                // The first connection is disposed here because cmd is reassigned on the next
                // line; the finally block only sees the second command's connection.
                cmd.Connection.Dispose();

                // Read last session datetime
                cmd = GetLastSessionList();
                cmd.Connection.Open();
                reader = cmd.ExecuteReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        // The session list is merged by matching its ID_0090_USER value to each
                        // user's Id; only rows whose reader exposes that column are applied, and
                        // nothing is applied when the user list came back empty.
                        if (hasColumn(reader, "ID_0090_USER") && vList != null)
                        {
                            // FirstOrDefault returns null when a session row names a user that the
                            // first query did not return, so such a row would throw here and the
                            // whole call would surface as a DataAccessException. Later rows for
                            // the same user overwrite earlier ones, so LastSession holds the value
                            // from the last matching row read.
                            vList.FirstOrDefault(x => x.Id == (int)reader["ID_0090_USER"]).LastSession = (DateTime?)reader["DATEFROM_2000"];
                        }
                    }
                }

                // Return the list.
                return vList;
            }
            catch (Exception ex)
            {
                // Wrap and rethrow it.
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Return a value object having the requested key.
        /// </summary>
        /// <param name="pId">The value of the key.</param>
        /// <returns>UserVo value object.</returns>
        /// <exception cref="DataAccessException">If an error occurs.</exception>
        public virtual UserVO FindById(int? pId)
        {
            UserVO vo = null;

            DbCommand cmd = null;

            try
            {
                cmd = GetFindByIdCommand();
                // Parameter lookups go by name, so every name set here must match one added by
                // GetFindByIdCommand or the indexer throws.
                cmd.Parameters[Parameters.Id.ParameterName].Value = pId;

                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();

                // Only the first row is read; any further rows the procedure returns are ignored,
                // and null is returned when there are none.
                if (reader.HasRows && reader.Read())
                {
                    vo = GetPopulatedVO(reader);
                }

                return vo;
            }
            catch (Exception ex)
            {
                // Wrap and rethrow it.
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Find value objects having the requested search criteria.  This method
        /// returns null if there are no matching records.
        /// </summary>
        /// <param name="pUser">The search criteria.</param>
        /// <returns>A List of UserVO value objects.</returns>
        /// <exception cref="DataAccessException">If an error occurs.</exception>
        public virtual List<UserVO> FindByData(UserVO pUser)
        {
            DbCommand cmd = null;

            // Stays null when nothing matches, as the summary states; an empty list is never
            // returned.
            List<UserVO> list = null;

            try
            {
                cmd = GetFindByDataCommand();
                // Each property is passed as is; how null criteria are treated is left to the
                // search procedure.
                cmd.Parameters[Parameters.Id.ParameterName].Value = pUser.Id;
                cmd.Parameters[Parameters.Login.ParameterName].Value = pUser.Login;
                cmd.Parameters[Parameters.Password.ParameterName].Value = pUser.Password;
                cmd.Parameters[Parameters.Name.ParameterName].Value = pUser.Name;
                cmd.Parameters[Parameters.Email.ParameterName].Value = pUser.Email;
                cmd.Parameters[Parameters.Active.ParameterName].Value = pUser.Active;
                cmd.Parameters[Parameters.Note.ParameterName].Value = pUser.Note;

                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();

                if (reader.HasRows)
                {
                    list = new List<UserVO>();

                    while (reader.Read())
                    {
                        UserVO vo = GetPopulatedVO(reader);
                        list.Add(vo);
                    }
                }

                return list;
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Save a value object.  Insert a new record if the value object is a new record (id is null).
        /// </summary>
        /// <param name="pUser">The value object to be saved.</param>
        /// <exception cref="DataAccessException">If an error occurs.</exception>
        public virtual void Save(UserVO pUser)
        {
            DbCommand cmd = null;
            try
            {
                cmd = GetSaveCommand();
                // A null Id marks a new record to insert; the procedure decides between insert and
                // update from this value.
                cmd.Parameters[Parameters.Id.ParameterName].Value = pUser.Id;
                cmd.Parameters[Parameters.Login.ParameterName].Value = pUser.Login;
                cmd.Parameters[Parameters.Password.ParameterName].Value = pUser.Password;
                cmd.Parameters[Parameters.Name.ParameterName].Value = pUser.Name;
                cmd.Parameters[Parameters.Email.ParameterName].Value = pUser.Email;
                cmd.Parameters[Parameters.Active.ParameterName].Value = pUser.Active;
                cmd.Parameters[Parameters.Note.ParameterName].Value = pUser.Note;

                cmd.Parameters[Parameters.CanSeeSQL.ParameterName].Value = pUser.CanSeeSQL;
                cmd.Parameters[Parameters.CanSeeNote.ParameterName].Value = pUser.CanSeeNote;
                cmd.Parameters[Parameters.HideFavoriteWarning.ParameterName].Value = pUser.HideFavoriteWarning;
                cmd.Parameters[Parameters.CanSetLicense.ParameterName].Value = pUser.CanSetLicense;
                cmd.Parameters[Parameters.CanSetPrice.ParameterName].Value = pUser.CanSetPrice;
                cmd.Parameters[Parameters.AddUser.ParameterName].Value = pUser.AddUser;
                cmd.Parameters[Parameters.AddDate.ParameterName].Value = pUser.AddDate;
                cmd.Parameters[Parameters.ChangeUser.ParameterName].Value = pUser.ChangeUser;
                cmd.Parameters[Parameters.ChangeDate.ParameterName].Value = pUser.ChangeDate;
                cmd.Parameters[Parameters.CrmUserId.ParameterName].Value = pUser.CrmUserId;

                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                // The Id parameter is InputOutput, so after the procedure runs it carries the key
                // the database used; for a new record this writes the generated Id back onto the
                // passed object.
                pUser.Id = (int?)cmd.Parameters[Parameters.Id.ParameterName].Value;
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Create an UserVO object containing data from the reader object.
        /// </summary>
        /// <param name="pReader">Database reader containing row data.</param>
        /// <returns>UserVO</returns>
        internal UserVO GetPopulatedVO(DbDataReader pReader)
        {
            UserVO vo = new UserVO();
            // The core columns are cast without a DBNull check, so a null in any of them makes the
            // cast throw.
            vo.Id = (int?)pReader["ID_0090"];
            vo.Login = (string)pReader["LOGIN_0090"];
            vo.Password = (string)pReader["PASSWORD_0090"];
            vo.Name = (string)pReader["NAME_0090"];
            vo.Email = (string)pReader["EMAIL_0090"];
            vo.Active = (bool?)pReader["ACTIVE_0090"];
            // Nullable columns are checked against DBNull first, because a direct cast of DBNull
            // to string or to a nullable type throws.
            vo.Note =  pReader["NOTE_0090"] == System.DBNull.Value ? null : (string)pReader["NOTE_0090"];
            // The optional columns are read only when the result set contains them, so procedures
            // returning fewer columns can share this mapper and leave those properties at their
            // defaults.
            if (hasColumn(pReader, "SHOWPRIVATE_0090"))
            {
                // These flags are cast to a non-nullable bool, so a NULL value in a column that is
                // present throws.
                vo.IsSuperAdmin = (bool)pReader["SHOWPRIVATE_0090"]; // Super admin
            }
            if (hasColumn(pReader, "CANSEESQL_0090"))
            {
                vo.CanSeeSQL = (bool)pReader["CANSEESQL_0090"];
            }
            if (hasColumn(pReader, "CANSEENOTE_0090"))
            {
                vo.CanSeeNote = (bool)pReader["CANSEENOTE_0090"];
            }
            if (hasColumn(pReader, "HIDEFAVWARNING_0090"))
            {
                vo.HideFavoriteWarning = pReader["HIDEFAVWARNING_0090"] == System.DBNull.Value ? null : (bool?)pReader["HIDEFAVWARNING_0090"];
            }
            if (hasColumn(pReader, "CANSETLICENSE_0090"))
            {
                vo.CanSetLicense = (bool)pReader["CANSETLICENSE_0090"];
            }
            if (hasColumn(pReader, "CANSETPRICE_0090"))
            {
                vo.CanSetPrice = (bool)pReader["CANSETPRICE_0090"];
            }
            if (hasColumn(pReader, "ADDUSER_0090"))
            {
                vo.AddUser = pReader["ADDUSER_0090"] == System.DBNull.Value ? null : (string)pReader["ADDUSER_0090"];
            }
            if (hasColumn(pReader, "ADDDATE_0090"))
            {
                vo.AddDate = pReader["ADDDATE_0090"] == System.DBNull.Value ? null : (DateTime?)pReader["ADDDATE_0090"];
            }
            if (hasColumn(pReader, "CHANGEUSER_0090"))
            {
                vo.ChangeUser = pReader["CHANGEUSER_0090"] == System.DBNull.Value ? null : (string)pReader["CHANGEUSER_0090"];
            }
            if (hasColumn(pReader, "CHANGEDATE_0090"))
            {
                vo.ChangeDate = pReader["CHANGEDATE_0090"] == System.DBNull.Value ? null : (DateTime?)pReader["CHANGEDATE_0090"];
            }
            if (hasColumn(pReader, "ID_0090_USER"))
            {
                // The column holds a uniqueidentifier here, while the session merge in List reads
                // the same column name as an int.
                vo.CrmUserId = pReader["ID_0090_USER"] == System.DBNull.Value ? null : (Guid?)pReader["ID_0090_USER"];
            }
            // Marks the object as filled from the database.
            vo.IsLoaded = true;
            return vo;
        }

        /// <summary>
        /// Creates the SqlParameter objects used for UserVO data access.
        /// </summary>
        protected class Parameters
        {
            /// <summary>
            /// Create a new input parameter for the Id property.
            /// </summary>
            public static SqlParameter Id
            {
                // Each getter returns a new SqlParameter, so the same one is never added to two
                // commands; its ParameterName is also used as the lookup key in the Parameters
                // collection.
                get { return new SqlParameter("@ID_0090", SqlDbType.Int); }
            }

            /// <summary>
            /// Create a new input parameter for the Login property.
            /// </summary>
            public static SqlParameter Login
            {
                // The sizes passed here cap the text sent for each value, so they must stay in
                // line with the procedure's declared parameters.
                get { return new SqlParameter("@LOGIN_0090", SqlDbType.NVarChar, 50); }
            }
            
            /// <summary>
            /// Create a new input parameter for the Password property.
            /// </summary>
            public static SqlParameter Password
            {
                get { return new SqlParameter("@PASSWORD_0090", SqlDbType.NVarChar, 50); }
            }
            
            /// <summary>
            /// Create a new input parameter for the Name property.
            /// </summary>
            public static SqlParameter Name
            {
                get { return new SqlParameter("@NAME_0090", SqlDbType.NVarChar, 250); }
            }
            
            /// <summary>
            /// Create a new input parameter for the Email property.
            /// </summary>
            public static SqlParameter Email
            {
                get { return new SqlParameter("@EMAIL_0090", SqlDbType.NVarChar, 100); }
            }
            
            /// <summary>
            /// Create a new input parameter for the Active property.
            /// </summary>
            public static SqlParameter Active
            {
                get { return new SqlParameter("@ACTIVE_0090", SqlDbType.Bit); }
            }
            
            /// <summary>
            /// Create a new input parameter for the Note property.
            /// </summary>
            public static SqlParameter Note
            {
                get { return new SqlParameter("@NOTE_0090", SqlDbType.NVarChar, 2000); }
            }

            public static SqlParameter CanSeeSQL
            {
                get { return new SqlParameter("@CANSEESQL_0090", SqlDbType.Bit); }
            }

            public static SqlParameter CanSeeNote
            {
                get { return new SqlParameter("@CANSEENOTE_0090", SqlDbType.Bit); }
            }

            public static SqlParameter HideFavoriteWarning
            {
                get { return new SqlParameter("@HIDEFAVWARNING_0090", SqlDbType.Bit); }
            }

            public static SqlParameter CanSetLicense
            {
                get { return new SqlParameter("@CANSETLICENSE_0090", SqlDbType.Bit); }
            }

            public static SqlParameter CanSetPrice
            {
                get { return new SqlParameter("@CANSETPRICE_0090", SqlDbType.Bit); }
            }

            public static SqlParameter AddUser
            {
                get { return new SqlParameter("@ADDUSER_0090", SqlDbType.NVarChar, 50); }
            }

            public static SqlParameter AddDate
            {
                get { return new SqlParameter("@ADDDATE_0090", SqlDbType.DateTime); }
            }

            public static SqlParameter ChangeUser
            {
                get { return new SqlParameter("@CHANGEUSER_0090", SqlDbType.NVarChar, 50); }
            }

            public static SqlParameter ChangeDate
            {
                get { return new SqlParameter("@CHANGEDATE_0090", SqlDbType.DateTime); }
            }

            public static SqlParameter CrmUserId
            {
                get { return new SqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier); }
            }

        }

        /// <summary>
        /// Return a command object configured to execute the stored procedure that will save this object.
        /// </summary>
        /// <returns>A DbCommand object.</returns>
        /// <exception cref="DataAccessException">If an error occurs creating the DbCommand object.</exception>
        protected virtual DbCommand GetSaveCommand()
        {
            // This doesn't need to be put in a try/catch block because the methods this calls
            // will handle any thrown exceptions.
            DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            // Uses the seven common parameters from CreateParameters plus the flag, audit and CRM
            // fields added below; Save assigns a value to each of them by name.
            cmd.CommandText = "dbo.proc_T4090_USER_Save";
            //Create the parameter objects and assign the values from the object to the command object.
            CreateParameters(cmd);

            // Inputs
            cmd.Parameters.Add(Parameters.CanSeeSQL);
            cmd.Parameters[Parameters.CanSeeSQL.ParameterName].SourceColumn = ColumnNames.CanSeeSQL;
            cmd.Parameters[Parameters.CanSeeSQL.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.CanSeeNote);
            cmd.Parameters[Parameters.CanSeeNote.ParameterName].SourceColumn = ColumnNames.CanSeeNote;
            cmd.Parameters[Parameters.CanSeeNote.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.HideFavoriteWarning);
            cmd.Parameters[Parameters.HideFavoriteWarning.ParameterName].SourceColumn = ColumnNames.HideFavoriteWarning;
            cmd.Parameters[Parameters.HideFavoriteWarning.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.CanSetLicense);
            cmd.Parameters[Parameters.CanSetLicense.ParameterName].SourceColumn = ColumnNames.CanSetLicense;
            cmd.Parameters[Parameters.CanSetLicense.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.CanSetPrice);
            // The source column set on this line is CanSetLicense.
            cmd.Parameters[Parameters.CanSetPrice.ParameterName].SourceColumn = ColumnNames.CanSetLicense;
            cmd.Parameters[Parameters.CanSetPrice.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.AddUser);
            cmd.Parameters[Parameters.AddUser.ParameterName].SourceColumn = ColumnNames.AddUser;
            cmd.Parameters[Parameters.AddUser.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.AddDate);
            cmd.Parameters[Parameters.AddDate.ParameterName].SourceColumn = ColumnNames.AddDate;
            cmd.Parameters[Parameters.AddDate.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.ChangeUser);
            cmd.Parameters[Parameters.ChangeUser.ParameterName].SourceColumn = ColumnNames.ChangeUser;
            cmd.Parameters[Parameters.ChangeUser.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.ChangeDate);
            cmd.Parameters[Parameters.ChangeDate.ParameterName].SourceColumn = ColumnNames.ChangeDate;
            cmd.Parameters[Parameters.ChangeDate.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.CrmUserId);
            cmd.Parameters[Parameters.CrmUserId.ParameterName].SourceColumn = ColumnNames.CrmUserId;
            cmd.Parameters[Parameters.CrmUserId.ParameterName].SourceVersion = DataRowVersion.Current;

            // Must be InputOutput so Save can read back the key the procedure assigns.
            cmd.Parameters[Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
            return cmd;
        }

        /// <summary>
        /// Return a command object configured to perform a query about this object.
        /// </summary>
        /// <returns>A DbCommand object.</returns>
        /// <exception cref="DataAccessException">If an error occurs creating the DbCommand object.</exception>
        protected virtual DbCommand GetListCommand()
        {
            // This doesn't need to be put in a try/catch block because the methods this calls
            // will handle any thrown exceptions.
            DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4090_USER_List";
            return cmd;
        }

        /// <summary>
        /// Return a command object configured to get last session (fake last login) for user.
        /// </summary>
        /// <returns>A DbCommand object.</returns>
        /// <exception cref="DataAccessException">If an error occurs creating the DbCommand object.</exception>
        protected virtual DbCommand GetLastSessionList()
        {
            // This doesn't need to be put in a try/catch block because the methods this calls
            // will handle any thrown exceptions.
            DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            // This procedure takes no parameters, so every session row returned is read in one
            // pass.
            cmd.CommandText = "dbo.proc_T2000_SESSION_LIST";
            return cmd;
        }

        /// <summary>
        /// Return a command object configured to find this UserVO object.
        /// </summary>
        /// <returns>A DbCommand object.</returns>
        /// <exception cref="DataAccessException">If an error occurs creating the DbCommand object.</exception>
        protected virtual DbCommand GetFindByIdCommand()
        {
            // This doesn't need to be put in a try/catch block because the methods this calls
            // will handle any thrown exceptions.
            DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4090_USER_FindById";
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            return cmd;
        }

        /// <summary>
        /// Return a command object configured to find UserVO values that match the search critria.
        /// </summary>
        /// <returns>A DbCommand object.</returns>
        /// <exception cref="DataAccessException">If an error occurs creating the DbCommand object.</exception>
        protected virtual DbCommand GetFindByDataCommand()
        {
            // This doesn't need to be put in a try/catch block because the methods this calls
            // will handle any thrown exceptions.
            DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4090_USER_FindByData";
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Login);
            cmd.Parameters[Parameters.Login.ParameterName].SourceColumn = ColumnNames.Login;
            cmd.Parameters[Parameters.Login.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Password);
            cmd.Parameters[Parameters.Password.ParameterName].SourceColumn = ColumnNames.Password;
            cmd.Parameters[Parameters.Password.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Name);
            cmd.Parameters[Parameters.Name.ParameterName].SourceColumn = ColumnNames.Name;
            cmd.Parameters[Parameters.Name.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Email);
            cmd.Parameters[Parameters.Email.ParameterName].SourceColumn = ColumnNames.Email;
            cmd.Parameters[Parameters.Email.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Active);
            cmd.Parameters[Parameters.Active.ParameterName].SourceColumn = ColumnNames.Active;
            cmd.Parameters[Parameters.Active.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Note);
            cmd.Parameters[Parameters.Note.ParameterName].SourceColumn = ColumnNames.Note;
            cmd.Parameters[Parameters.Note.ParameterName].SourceVersion = DataRowVersion.Current;
            return cmd;
        }

        /// <summary>
        /// Adds the common user parameters to the command.
        /// </summary>
        /// <param name="cmd">the DbCommand to add the parameters.</param>
        protected virtual void CreateParameters(DbCommand cmd)
        {
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Login);
            cmd.Parameters[Parameters.Login.ParameterName].SourceColumn = ColumnNames.Login;
            cmd.Parameters[Parameters.Login.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Password);
            cmd.Parameters[Parameters.Password.ParameterName].SourceColumn = ColumnNames.Password;
            cmd.Parameters[Parameters.Password.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Name);
            cmd.Parameters[Parameters.Name.ParameterName].SourceColumn = ColumnNames.Name;
            cmd.Parameters[Parameters.Name.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Email);
            cmd.Parameters[Parameters.Email.ParameterName].SourceColumn = ColumnNames.Email;
            cmd.Parameters[Parameters.Email.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Active);
            cmd.Parameters[Parameters.Active.ParameterName].SourceColumn = ColumnNames.Active;
            cmd.Parameters[Parameters.Active.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Note);
            cmd.Parameters[Parameters.Note.ParameterName].SourceColumn = ColumnNames.Note;
            cmd.Parameters[Parameters.Note.ParameterName].SourceVersion = DataRowVersion.Current;
        }
    }
}
