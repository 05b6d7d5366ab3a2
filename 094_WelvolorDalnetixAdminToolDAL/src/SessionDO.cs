namespace Welvolor.Dalnetix.AdminTool.DAL
{
    #region using

    using System;

    using System.Data;
    using System.Data.Common;
    using Microsoft.Data.SqlClient;

    using Welvolor.Dalnetix.AdminTool.VO;

    #endregion

    /// <summary>
    /// Writes user login session records through a stored procedure. Save is the only operation
    /// this class provides.
    /// </summary>
    public class SessionDO : DataAccessBase
    {
        #region Instance

        /// <summary>
        /// A private constructor and this lazily created field make Instance the only way to obtain
        /// the class.
        /// </summary>
        private static SessionDO _instance;

        public static SessionDO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SessionDO();
                return _instance;
            }
        }

        private SessionDO()
        {
        }
        #endregion

        #region Insert

        /// <summary>
        /// Save an instance of type 'SessionVO' to the database.
        /// </summary>
        /// <param name="pSession">The entity object to be saved to the database.</param>
        /// <exception cref="DataAccessException">
        ///  Thrown when an exception occurred while saving 'SessionVO'.
        /// </exception>
        public void Save(SessionVO pSession)
        {
            DbCommand cmd = null;

            try
            {
                // The command declares Id as InputOutput, so the procedure can return the key it
                // assigned.
                cmd = GetSaveCommand();

                // set the parameters values
                cmd.Parameters[Parameters.Id.ParameterName].Value = pSession.Id;
                // pSession.User must be non-null. Its Id is the only part of it that is stored.
                cmd.Parameters[Parameters.User.ParameterName].Value = pSession.User.Id;
                cmd.Parameters[Parameters.Session.ParameterName].Value = pSession.Session;
                cmd.Parameters[Parameters.DateFrom.ParameterName].Value = pSession.DateFrom;
                // A null DateTo or IP is omitted from the call rather than sent as SQL NULL, so
                // the procedure's own default for that parameter applies.
                cmd.Parameters[Parameters.DateTo.ParameterName].Value = pSession.DateTo;
                // NVarChar(20): SqlClient cuts longer IP strings to 20 characters when sending
                // them.
                cmd.Parameters[Parameters.IP.ParameterName].Value = pSession.IP;

                // open the connection
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                // This reads the key written back by the procedure through the InputOutput
                // parameter. If the procedure does not set it, the value sent in is kept.
                pSession.Id = (int?)cmd.Parameters[Parameters.Id.ParameterName].Value;
            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException.
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                // The connection is always released, including when Open or ExecuteNonQuery fails.
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Build the save command.
        /// </summary>
        /// <returns>DbCommand</returns>
        private DbCommand GetSaveCommand()
        {
            DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = @"dbo.proc_T2000_SESSION_Save";
            CreateParameters(cmd);
            // The parameter is looked up by name on the command, because the Parameters property
            // would return a new, detached instance. Without InputOutput, the key assigned by the
            // procedure would never reach pSession.Id.
            cmd.Parameters[Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
            return cmd;
        }
        #endregion

        #region create parameters

        /// <summary>
        /// Create database parameters for all the fields in the table/view and if needed
        /// also for tables joined within the view.
        /// </summary>
        /// <param name="cmd">DbCommand</param>
        protected virtual void CreateParameters(DbCommand cmd)
        {

            {//-- Id
                // The inner braces only group the lines for each field and have no effect on scope
                // or behaviour.
                cmd.Parameters.Add(Parameters.Id);
                cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
                cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            }
            {//-- User
                cmd.Parameters.Add(Parameters.User);
                cmd.Parameters[Parameters.User.ParameterName].SourceColumn = ColumnNames.User;
                cmd.Parameters[Parameters.User.ParameterName].SourceVersion = DataRowVersion.Current;
            }
            {//-- Session
                cmd.Parameters.Add(Parameters.Session);
                cmd.Parameters[Parameters.Session.ParameterName].SourceColumn = ColumnNames.Session;
                cmd.Parameters[Parameters.Session.ParameterName].SourceVersion = DataRowVersion.Current;
            }

            {//-- DateFrom
                cmd.Parameters.Add(Parameters.DateFrom);
                cmd.Parameters[Parameters.DateFrom.ParameterName].SourceColumn = ColumnNames.DateFrom;
                cmd.Parameters[Parameters.DateFrom.ParameterName].SourceVersion = DataRowVersion.Current;
            }
            {//-- DateTo
                cmd.Parameters.Add(Parameters.DateTo);
                cmd.Parameters[Parameters.DateTo.ParameterName].SourceColumn = ColumnNames.DateTo;
                cmd.Parameters[Parameters.DateTo.ParameterName].SourceVersion = DataRowVersion.Current;
            }
            {//-- IP
                cmd.Parameters.Add(Parameters.IP);
                cmd.Parameters[Parameters.IP.ParameterName].SourceColumn = ColumnNames.IP;
                cmd.Parameters[Parameters.IP.ParameterName].SourceVersion = DataRowVersion.Current;
            }
        }
        #endregion

        #region Inner Classes
        /// <summary>
        /// Contains parameters for prepared statements/stored procedures
        /// corresponding to this entity.
        /// </summary>
        protected class Parameters
        {
            #region Properties

            /// <summary>
            /// Gets the PK parameter.
            /// </summary>
            public static SqlParameter Id
            {
                // As in the other data access class, each access builds a new SqlParameter, so no
                // instance is shared between commands.
                get { return new SqlParameter("@ID_2000", SqlDbType.Int, 0); }
            }

            /// <summary>
            /// Gets the FK parameter.
            /// </summary>
            public static SqlParameter User
            {
                get { return new SqlParameter("@ID_0090_USER", SqlDbType.Int, 0); }
            }

            /// <summary>
            /// Gets the SessionId parameter.
            /// </summary>
            public static SqlParameter Session
            {
                // NVarChar(100): session identifiers longer than 100 characters are cut when sent.
                get { return new SqlParameter("@SESSIONID_2000", SqlDbType.NVarChar, 100); }
            }

            /// <summary>
            /// Gets the DateFrom parameter.
            /// </summary>
            public static SqlParameter DateFrom
            {
                get { return new SqlParameter("@DATEFROM_2000", SqlDbType.DateTime, 0); }
            }

            /// <summary>
            /// Gets the DateTo parameter.
            /// </summary>
            public static SqlParameter DateTo
            {
                get { return new SqlParameter("@DATETO_2000", SqlDbType.DateTime, 0); }
            }

            /// <summary>
            /// Gets the IP parameter.
            /// </summary>
            public static SqlParameter IP
            {
                get { return new SqlParameter("@IP_2000", SqlDbType.NVarChar, 20); }
            }

            #endregion
        }

        #endregion

        #region ColumnName
        /// <summary>
        /// Contains names of columns of table/view corresponding to this entity.
        /// </summary>
        private static class ColumnNames
        {
            #region Fields
            /// <summary>
            /// These names are only used as SourceColumn values. Nothing in this class reads a
            /// result set.
            /// </summary>
            public const string Id = "ID_2000";
            public const string User = "ID_0090_USER";
            public const string Session = "SESSIONID_2000";
            public const string DateFrom = "DATEFROM_2000";
            public const string DateTo = "DATETO_2000";
            public const string IP = "IP_2000";
            #endregion
        }
        #endregion
    }
}
