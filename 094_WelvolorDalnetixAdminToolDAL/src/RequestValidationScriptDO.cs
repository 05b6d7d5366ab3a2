namespace Welvolor.Dalnetix.AdminTool.DAL
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    using Microsoft.Data.SqlClient;

    using Welvolor.Dalnetix.AdminTool.VO;

    #endregion

    /// <summary>
    /// Description : Data access object class for entity '<see cref="RequestValidationScriptVO"/>'.
    /// This class contains all database specific work (CRUD database operations). It translates
    /// requests for instances of the entity class to the corresponding SQL commands, executes them on
    /// the database and translates the result data set (if any) back to instances of the entity class,
    /// which then is returned to the calling object.
    /// </summary>
    public class RequestValidationScriptDO : DataAccessBase
    {
        #region Methods

        /// <summary>
        /// Save an instance of type 'RequestValidationScriptVO' to the database.
        /// </summary>
        /// <param name="pRequestValidationScript">The entity object to be saved to the database.</param>
        /// <exception cref="DataAccessException">
        ///  Thrown when an exception occurred while saving 'RequestValidationScriptVO'.
        ///  </exception>
        public virtual void Save(RequestValidationScriptVO pRequestValidationScript)
        {
            // Every public method follows the same pattern: build a command on a fresh connection,
            // fill it, execute it, and dispose the connection in the finally block. Any error is
            // wrapped in a DataAccessException that keeps the original message.
            DbCommand cmd = null;

            try
            {
                // get the correct command
                cmd = GetSaveCommand();

                // set the parameters values
                cmd.Parameters[Parameters.Id.ParameterName].Value = pRequestValidationScript.Id;
                cmd.Parameters[Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
                // Template and RequestItem must be non-null here. Save dereferences both, and a
                // NullReferenceException would surface wrapped as a DataAccessException.
                cmd.Parameters[Parameters.Template.ParameterName].Value
                    = pRequestValidationScript.Template.Id;
                cmd.Parameters[Parameters.RequestItem.ParameterName].Value
                    = pRequestValidationScript.RequestItem.Id;
                // A C# null in Value is not sent as SQL NULL. SqlClient omits the parameter, so
                // the procedure falls back to its own default for it.
                cmd.Parameters[Parameters.Script.ParameterName].Value = pRequestValidationScript.Script;
                cmd.Parameters[Parameters.Result.ParameterName].Value = pRequestValidationScript.Result;
                cmd.Parameters[Parameters.ChangeDate.ParameterName].Value
                    = pRequestValidationScript.ChangeDate;
                cmd.Parameters[Parameters.ChangeUser.ParameterName].Value
                    = pRequestValidationScript.ChangeUser;

                // open the connection
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                // The read-back cast accepts a null value, but not a DBNull. An unboxed int or a
                // null reference both work.
                pRequestValidationScript.Id = (int?)cmd.Parameters[Parameters.Id.ParameterName].Value;
            }
            catch (Exception ex)
            {
                // The original exception stays as InnerException, so SqlException details such as
                // the error number remain available to callers.
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                // Disposing the connection also ends the open reader and returns the connection to
                // the pool. This has to happen whether or not the call succeeded.
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Retrieves all instances of type 'RequestValidationScriptVO'.
        /// </summary>
        /// <returns>
        /// Populated collection of instances of type <see cref="RequestValidationScriptVO"/>
        /// with data from the database.
        /// </returns>
        /// <exception cref="DataAccessException">
        /// Thrown when an exception occurred while retrieving collection of 'RequestValidationScriptVO'.
        /// </exception>
        public virtual List<RequestValidationScriptVO> List()
        {
            // The null start value is what callers get when the procedure returns no rows. They
            // receive null, not an empty list, unlike ListByRequestItemId and ListByBatchId.
            List<RequestValidationScriptVO> listRequestValidationScript = null;
            DbCommand cmd = null;

            try
            {
                // get the correct command
                cmd = GetListCommand();

                // open the connection
                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();

                // The list is created only once a row exists. An empty result therefore stays
                // null.
                if (reader.HasRows)
                {
                    listRequestValidationScript = new List<RequestValidationScriptVO>();

                    while (reader.Read())
                    {
                        RequestValidationScriptVO requestvalidationscript = GetPopulatedVO(reader);
                        listRequestValidationScript.Add(requestvalidationscript);
                    }
                }

                return listRequestValidationScript;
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
        /// Retrieves a single instance of type 'RequestValidationScriptVO' by its identity.
        /// </summary>
        /// <returns>
        /// The populated entity object instance (of type <see cref="RequestValidationScriptVO"/>).
        ///  Null is returned if no records were found.
        /// </returns>
        public virtual RequestValidationScriptVO FindById(int? pId)
        {
            // Remains null when no row matches pId.
            RequestValidationScriptVO requestvalidationscript = null;

            DbCommand cmd = null;

            try
            {
                // get the correct command
                cmd = GetFindByIdCommand();
                cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
                cmd.Connection.Open();

                DbDataReader reader = cmd.ExecuteReader();

                if (reader.HasRows)
                {
                    // Only the first row is read. Any further rows with the same id are ignored.
                    if (reader.Read())
                    {
                        requestvalidationscript = GetPopulatedVO(reader);
                    }
                }

                return requestvalidationscript;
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
        /// Delete an instance of type 'RequestValidationScriptVO' from the database.
        /// </summary>
        /// <param name="pId">The identity of the table to be deleted.</param>
        /// <exception cref="DataAccessException">
        /// Thrown when an exception occurred while deleting 'RequestValidationScriptVO'.
        /// </exception>
        public virtual void Delete(int? pId)
        {
            // A missing id is not treated as an error here. ExecuteNonQuery returns normally
            // whatever the affected row count.
            DbCommand cmd = null;

            try
            {
                // get the correct command
                cmd = GetDeleteCommand();

                // set the parameters values
                cmd.Parameters[Parameters.Id.ParameterName].Value = pId;

                // open the connection
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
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
        /// Retrieve multiple entity instaces based on the populated properties of the given entity VO object.
        /// </summary>
        /// <returns>
        /// List with populated instaces of <see cref="RequestValidationScriptVO"/> object
        ///  found by the query.
        /// </returns>
        public virtual List<RequestValidationScriptVO> FindByData(RequestValidationScriptVO pRequestValidationScript)
        {
            // Stays null for an empty result, in the same way as List.
            DbCommand cmd = null;

            List<RequestValidationScriptVO> resultList = null;

            try
            {
                cmd = GetFindByDataCommand();

                // Each property left null is omitted from the call, which lets the procedure treat
                // it as "any value" if it defaults that parameter. Template and RequestItem are
                // skipped entirely when their objects are null.
                cmd.Parameters[Parameters.Id.ParameterName].Value = pRequestValidationScript.Id;
                // Unlike Save, a missing Template or RequestItem object is allowed here, and its
                // parameter keeps no value.
                if (pRequestValidationScript.Template != null)
                {
                    cmd.Parameters[Parameters.Template.ParameterName].Value
                        = pRequestValidationScript.Template.Id;
                }

                if (pRequestValidationScript.RequestItem != null)
                {
                    cmd.Parameters[Parameters.RequestItem.ParameterName].Value
                        = pRequestValidationScript.RequestItem.Id;
                }

                cmd.Parameters[Parameters.Script.ParameterName].Value = pRequestValidationScript.Script;
                cmd.Parameters[Parameters.Result.ParameterName].Value = pRequestValidationScript.Result;
                cmd.Parameters[Parameters.ChangeDate.ParameterName].Value
                    = pRequestValidationScript.ChangeDate;
                cmd.Parameters[Parameters.ChangeUser.ParameterName].Value
                    = pRequestValidationScript.ChangeUser;

                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();

                if (reader.HasRows)
                {
                    resultList = new List<RequestValidationScriptVO>();

                    while (reader.Read())
                    {
                        RequestValidationScriptVO requestvalidationscript = GetPopulatedVO(reader);
                        resultList.Add(requestvalidationscript);
                    }
                }

                return resultList;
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
        /// Returns an entity object populated with data coming from an open IDataReader.
        /// </summary>
        internal virtual RequestValidationScriptVO GetPopulatedVO(DbDataReader pReader)
        {
            // Used by every read method, so it defines the column contract for all of the List and
            // Find procedures.
            var requestValidationScript = new RequestValidationScriptVO();

            // The direct casts throw InvalidCastException on DBNull. Every column except
            // RESULT_0531 must therefore be non-null in every procedure result.
            requestValidationScript.Id = (int?)pReader[ColumnNames.Id];

            // Only the foreign-key id is filled in. The referenced template and request item are
            // not loaded.
            requestValidationScript.Template = new ValidationScriptTemplateVO((int?)pReader[ColumnNames.Template]);
            requestValidationScript.RequestItem = new RequestItemVO((int?)pReader[ColumnNames.RequestItem]);
            requestValidationScript.Script = (string)pReader[ColumnNames.Script];
            // RESULT_0531 is the one column allowed to be NULL. It maps to a null string.
            requestValidationScript.Result = pReader[ColumnNames.Result] == DBNull.Value ? null : (string)pReader[ColumnNames.Result];

            requestValidationScript.ChangeDate = (DateTime?)pReader[ColumnNames.ChangeDate];
            requestValidationScript.ChangeUser = (string)pReader[ColumnNames.ChangeUser];

            // Marks the object as read from the database rather than newly constructed.
            requestValidationScript.IsLoaded = true;

            return requestValidationScript;
        }

        /// <summary>
        /// Build the save command.
        /// </summary>
        /// <returns>DbCommand</returns>
        protected virtual DbCommand GetSaveCommand()
        {
            // Each command gets its own connection from GetConnection. Callers own it and must
            // dispose it.
            DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = @"dbo.proc_T4531_REQUESTVALIDATIONSCRIPT_Save";
            // The Save procedure receives all seven parameters, including Id.
            CreateParameters(cmd);
            return cmd;
        }

        /// <summary>
        /// Create a new delete database command.
        /// </summary>
        /// <returns>DbCommand</returns>
        protected virtual DbCommand GetDeleteCommand()
        {
            DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = @"dbo.proc_T4531_REQUESTVALIDATIONSCRIPT_Delete";

            // Delete and FindById send only the key parameter.
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;

            return cmd;
        }

        /// <summary>
        /// Create a new list database command.
        /// </summary>
        /// <returns>DbCommand</returns>
        protected virtual DbCommand GetListCommand()
        {
            DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            // No parameters are added. ListByRequestItemId and ListByBatchId reuse this command
            // and add their own parameter after replacing CommandText.
            cmd.CommandText = @"dbo.proc_T4531_REQUESTVALIDATIONSCRIPT_List";
            return cmd;
        }

        /// <summary>
        /// Create a new find by id database command.
        /// </summary>
        /// <returns>DbCommand</returns>
        protected virtual DbCommand GetFindByIdCommand()
        {
            DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = @"dbo.proc_T4531_REQUESTVALIDATIONSCRIPT_FindById";

            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            return cmd;
        }

        /// <summary>
        /// Create a new findByData database command.
        /// </summary>
        /// <returns>DbCommand</returns>
        protected virtual DbCommand GetFindByDataCommand()
        {
            DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = @"dbo.proc_T4531_REQUESTVALIDATIONSCRIPT_FindByData";

            // Declares the same seven parameters as Save, so FindByData can filter on any
            // combination of them.
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Template);
            cmd.Parameters[Parameters.Template.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.Template;
            cmd.Parameters[Parameters.Template.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.RequestItem);
            cmd.Parameters[Parameters.RequestItem.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.RequestItem;
            cmd.Parameters[Parameters.RequestItem.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Script);
            cmd.Parameters[Parameters.Script.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.Script;
            cmd.Parameters[Parameters.Script.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Result);
            cmd.Parameters[Parameters.Result.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.Result;
            cmd.Parameters[Parameters.Result.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.ChangeDate);
            cmd.Parameters[Parameters.ChangeDate.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.ChangeDate;
            cmd.Parameters[Parameters.ChangeDate.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.ChangeUser);
            cmd.Parameters[Parameters.ChangeUser.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.ChangeUser;
            cmd.Parameters[Parameters.ChangeUser.ParameterName].SourceVersion = DataRowVersion.Current;
            return cmd;
        }

        /// <summary>
        /// Create database parameters for all the fields in the table/view and if needed
        /// also for tables joined within the view.
        /// </summary>
        /// <param name="cmd">DbCommand</param>
        protected virtual void CreateParameters(DbCommand cmd)
        {
            // A SourceColumn and SourceVersion are set only for DataAdapter-style binding. The
            // methods here assign Value directly.
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Template);
            cmd.Parameters[Parameters.Template.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.Template;
            cmd.Parameters[Parameters.Template.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.RequestItem);
            cmd.Parameters[Parameters.RequestItem.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.RequestItem;
            cmd.Parameters[Parameters.RequestItem.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Script);
            cmd.Parameters[Parameters.Script.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.Script;
            cmd.Parameters[Parameters.Script.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Result);
            cmd.Parameters[Parameters.Result.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.Result;
            cmd.Parameters[Parameters.Result.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.ChangeDate);
            cmd.Parameters[Parameters.ChangeDate.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.ChangeDate;
            cmd.Parameters[Parameters.ChangeDate.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.ChangeUser);
            cmd.Parameters[Parameters.ChangeUser.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.ChangeUser;
            cmd.Parameters[Parameters.ChangeUser.ParameterName].SourceVersion = DataRowVersion.Current;
        }
        #endregion

        #region Inner Classes

        /// <summary>
        /// Contains names of columns of table/view corresponding to this entity.
        /// </summary>
        public class ColumnNames
        {
            #region Fields
            /// <summary>
            /// These names must match the columns the stored procedures return, because
            /// GetPopulatedVO reads by name.
            /// </summary>
            public const string Id = "ID_0531";
            public const string Template = "ID_0530_TEMPLATE";
            public const string RequestItem = "ID_0509_REQUESTITEM";
            public const string Script = "SCRIPT_0531";
            public const string Result = "RESULT_0531";
            public const string ChangeDate = "CHANGEDATE_0531";
            public const string ChangeUser = "CHANGEUSER_0531";
            #endregion
        }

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
                // Each property access builds a new SqlParameter. A parameter can belong to only
                // one command's collection, so sharing one instance would throw when it is added
                // to a second command. Reading ParameterName through the property also builds a
                // throwaway instance just to get its name.
                get { return new SqlParameter("@ID_0531", SqlDbType.Int, 0); }
            }

            /// <summary>
            /// Gets the FK parameter.
            /// </summary>
            public static SqlParameter Template
            {
                get { return new SqlParameter("@ID_0530_TEMPLATE", SqlDbType.Int, 0); }
            }

            /// <summary>
            /// Gets the FK parameter.
            /// </summary>
            public static SqlParameter RequestItem
            {
                get { return new SqlParameter("@ID_0509_REQUESTITEM", SqlDbType.Int, 0); }
            }

            /// <summary>
            /// Gets the Script parameter.
            /// </summary>
            public static SqlParameter Script
            {
                // A size of 0 lets the provider size the value from the data.
                get { return new SqlParameter("@SCRIPT_0531", SqlDbType.NText, 0); }
            }

            /// <summary>
            /// Gets the Result parameter.
            /// </summary>
            public static SqlParameter Result
            {
                // VarChar(10): SqlClient cuts input strings longer than 10 characters to the first
                // 10 when sending them.
                get { return new SqlParameter("@RESULT_0531", SqlDbType.VarChar, 10); }
            }

            /// <summary>
            /// Gets the ChangeDate parameter.
            /// </summary>
            public static SqlParameter ChangeDate
            {
                get { return new SqlParameter("@CHANGEDATE_0531", SqlDbType.DateTime, 0); }
            }

            /// <summary>
            /// Gets the ChangeUser parameter.
            /// </summary>
            public static SqlParameter ChangeUser
            {
                // NVarChar(50): longer user names are cut to 50 characters when sent.
                get { return new SqlParameter("@CHANGEUSER_0531", SqlDbType.NVarChar, 50); }
            }

            /// <summary>
            /// Gets the Batch parameter.
            /// </summary>
            public static SqlParameter Batch
            {
                // Batch is not a column of this entity. It is used only as the filter parameter of
                // ListByBatchId.
                get { return new SqlParameter("@ID_0510_BATCH", SqlDbType.Int, 0); }
            }
            #endregion
        }
        #endregion

        #region Instance

        /// <summary>
        /// A Singleton instance of this class
        /// </summary>
        protected static RequestValidationScriptDO _instance;

        /// <summary>
        /// Returns an instance of this class
        /// </summary>
        public static RequestValidationScriptDO Instance
        {
            // The single shared instance is created on first access. Each call still opens its own
            // connection, so no connection state is shared between calls.
            get
            {
                // lazy initialization
                if (_instance == null)
                {
                    _instance = new RequestValidationScriptDO();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected RequestValidationScriptDO()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// List all instances where requestItemId matches.
        /// </summary>
        /// <returns>List</returns>
        public List<RequestValidationScriptVO> ListByRequestItemId(int requestItemId)
        {
            // Unlike List and FindByData, this method returns an empty list, not null, when
            // nothing matches.
            var list = new List<RequestValidationScriptVO>();
            DbCommand cmd = null;

            try
            {
                // get the correct command
                cmd = GetListCommand();
                // Replaces the name set by GetListCommand, reusing its connection and command
                // type.
                cmd.CommandText = @"dbo.proc_T4531_REQUESTVALIDATIONSCRIPT_ListByRequestItemId";

                cmd.Parameters.Add(Parameters.RequestItem);
                cmd.Parameters[Parameters.RequestItem.ParameterName].SourceColumn = RequestValidationScriptDO.ColumnNames.RequestItem;
                cmd.Parameters[Parameters.RequestItem.ParameterName].SourceVersion = DataRowVersion.Current;
                // requestItemId is a non-nullable int, so a value is always sent.
                cmd.Parameters[Parameters.RequestItem.ParameterName].Value = requestItemId;

                // open the connection
                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        var vo = GetPopulatedVO(reader);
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
        /// List all validation scripts for all requests within a batch.
        /// </summary>
        public List<RequestValidationScriptVO> ListByBatchId(int batchId)
        {
            // Returns an empty list when the batch has no scripts.
            var list = new List<RequestValidationScriptVO>();
            DbCommand cmd = null;

            try
            {
                cmd = GetListCommand();
                cmd.CommandText = @"dbo.proc_T4531_REQUESTVALIDATIONSCRIPT_ListByBatchId";

                // No SourceColumn is set, since the batch id is not a column of this entity.
                cmd.Parameters.Add(RequestValidationScriptDO.Parameters.Batch);
                cmd.Parameters[RequestValidationScriptDO.Parameters.Batch.ParameterName].SourceVersion = DataRowVersion.Current;
                cmd.Parameters[RequestValidationScriptDO.Parameters.Batch.ParameterName].Value = batchId;

                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        var vo = GetPopulatedVO(reader);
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
    }
}
