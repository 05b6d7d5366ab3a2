/*
 * Saves, lists, finds and deletes rows that hold an id, two foreign-key ids and a data-version
 * string, with one SQL Server stored procedure for each operation. Each public method gets a new
 * command from a protected virtual builder, opens that command's connection, runs it and disposes
 * the connection in finally. A derived class can therefore change procedures or parameters by
 * overriding the builders, without touching the run logic. GetPopulatedVO turns each reader row
 * into a SqlEntityVO for List, FindById and FindByData. Every public method rethrows any exception
 * as DataAccessException and keeps the original as the inner exception.
 */
using Welvolor.Dalnetix.AdminTool.VO;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    /// <summary>
    /// Data object implementation class for Domain Object [SqlEntityDO]
    /// </summary>
    public class SqlEntityDO : DataAccessBase
    {
        #region Singleton pattern implementation
        /// <summary>
        /// Protected, so a derived class can assign its own object here before Instance is first
        /// read. Otherwise Instance creates a plain SqlEntityDO on first access and returns that
        /// object from then on.
        /// </summary>
        protected static SqlEntityDO _instance;

        public static SqlEntityDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SqlEntityDO();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Protected rather than private so the class can be derived from; other callers go through
        /// Instance.
        /// </summary>
        protected SqlEntityDO()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Save needs AppEntity and ChangeType to be non-null because their Id is read directly. A
        /// null one makes the assignment throw before the procedure runs, and that exception comes
        /// back out as DataAccessException.
        /// </summary>
        public virtual void Save(SqlEntityVO pSqlEntity)
        {
            DbCommand cmd = null;

            try
            {
                // Prepare SP call
                cmd = GetSaveCommand();

                // These lookups by name depend on CreateParameters having added parameters with
                // the same names.
                cmd.Parameters[Parameters.Id.ParameterName].Value = pSqlEntity.Id;
                cmd.Parameters[Parameters.AppEntity.ParameterName].Value = pSqlEntity.AppEntity.Id;
                cmd.Parameters[Parameters.ChangeType.ParameterName].Value = pSqlEntity.ChangeType.Id;
                cmd.Parameters[Parameters.DataVersion.ParameterName].Value = pSqlEntity.DataVersion;
                // Execute
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                // The save command sets Id to InputOutput, so this value is the id the procedure
                // wrote back.
                pSqlEntity.Id = (int)cmd.Parameters[Parameters.Id.ParameterName].Value;

            }
            catch (Exception lex)
            {
                // The original message is reused and the exception is kept as the inner one, so
                // the database error stays visible to callers.
                throw new DataAccessException(lex.Message, lex);
            }
            finally
            {
                // Disposing closes the connection. The checks cover a failure inside
                // GetSaveCommand, before cmd is assigned.
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when the procedure returns no rows; otherwise it
        /// returns one object per row, in reader order.
        /// </summary>
        public virtual List<SqlEntityVO> List()
        {
            List<SqlEntityVO> lstMain = null;
            DbCommand cmd = null;
            
            try
            {
                cmd = GetListCommand();
                cmd.Connection.Open();
                DbDataReader objReader = cmd.ExecuteReader();
                
                if (objReader.HasRows)
                {

                    lstMain = new List<SqlEntityVO>();
                    while (objReader.Read())
                    {
                        var objSqlEntity = GetPopulatedVO(objReader);
                        lstMain.Add(objSqlEntity);
                    }
                }
                return lstMain;
            }
            catch (Exception lex)
            {
                throw new DataAccessException(lex.Message, lex);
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
        /// Returns null when nothing matches. If the procedure returns several rows, only the first
        /// is read and the rest are ignored. A null pId is stored as a null parameter value.
        /// </summary>
        public virtual SqlEntityVO FindById(int? pId)
        {
            SqlEntityVO objSqlEntity = null;
            DbCommand cmd = null;
            try
            {
                cmd = GetFindByIdCommand();

                cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
                // Execute
                cmd.Connection.Open();
                DbDataReader objReader = cmd.ExecuteReader();
                if (objReader.HasRows)
                {
                    // HasRows is true here, so this Read moves the reader onto the first row
                    // before it is mapped.
                    objReader.Read();
                    objSqlEntity = GetPopulatedVO(objReader);
                }

                return objSqlEntity;
            }
            catch (Exception lex)
            {
                throw new DataAccessException(lex.Message, lex);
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
        /// The row count from ExecuteNonQuery is not used, so an id that matches no row still
        /// completes without an error from this method.
        /// </summary>
        public virtual void Delete(int? pId)
        {
            DbCommand cmd = null;
            try
            {
                cmd = GetDeleteCommand();
                cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
                
                // Execute
                cmd.Connection.Open();

                cmd.ExecuteNonQuery();

            }
            catch (Exception lex)
            {
                throw new DataAccessException(lex.Message, lex);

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
        /// Sends all four fields of pSqlEntity as search values, and the procedure decides how to
        /// match on them. Returns null when no rows come back, otherwise one object per row.
        /// </summary>
        public List<SqlEntityVO> FindByData(SqlEntityVO pSqlEntity)
        {
            DbCommand cmd = null;
            List<SqlEntityVO> result = null;
            try
            {
                cmd = GetFindByDataCommand();

                cmd.Parameters[Parameters.Id.ParameterName].Value = pSqlEntity.Id;
				// Unlike Save, a null AppEntity or ChangeType is allowed here: the matching
				// parameter just keeps no value instead of causing a failure.
				if (pSqlEntity.AppEntity != null)
					cmd.Parameters[Parameters.AppEntity.ParameterName].Value = pSqlEntity.AppEntity.Id;
				if (pSqlEntity.ChangeType != null)
					cmd.Parameters[Parameters.ChangeType.ParameterName].Value = pSqlEntity.ChangeType.Id;
				cmd.Parameters[Parameters.DataVersion.ParameterName].Value = pSqlEntity.DataVersion;
                // Execute
                cmd.Connection.Open();
                DbDataReader objReader = cmd.ExecuteReader();

                if (objReader.HasRows)
                {
                    result = new List<SqlEntityVO>();
                    while (objReader.Read())
                    {
                        var objSqlEntity = GetPopulatedVO(objReader);
                        result.Add(objSqlEntity);
                    }
                }
                return result;
            }
            catch (Exception lex)
            {
                throw new DataAccessException(lex.Message, lex);
            }
            finally
            {
                // Same cleanup as the other methods, written with null-conditional operators: if
                // cmd or its connection is null, nothing is disposed.
                cmd?.Connection?.Dispose();
            }

        }

		/// <summary>
		/// Returns a single SqlEntityVO object filled with data read from reader.
		/// </summary>
		/// <param name="pReader"></param>
		/// <returns>SqlEntityVO</returns>
		internal SqlEntityVO GetPopulatedVO(DbDataReader pReader)
		{
			// The Id and DataVersion casts throw on DBNull. For the two foreign keys, a DBNull
			// value gives a null id.
			SqlEntityVO objSqlEntity = new SqlEntityVO
			{
				Id = (int)pReader[ColumnNames.Id],
				AppEntity = new AppEntityElementVO(pReader[ColumnNames.AppEntity] as int?),
				ChangeType = new ChangeTypeVO(pReader[ColumnNames.ChangeType] as int?),
				DataVersion = (string)pReader[ColumnNames.DataVersion]
			};
			// Besides DBNull, "as int?" also yields a null id for a value of any other type, such
			// as a long, without throwing. IsLoaded marks the object as filled from a database
			// row.
			objSqlEntity.IsLoaded = true;
			return objSqlEntity;
		}

        /// <summary>
        /// Returns the ADO.NET SqlCommand used to insert/update a new SqlEntityVO row to the database.
        /// </summary>
        /// <returns>SqlCommand</returns>
        protected virtual DbCommand GetSaveCommand()
        {
            // Each call opens no connection yet but creates a new one; the caller owns it and
            // disposes it through cmd.Connection.
            DbConnection objConn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = objConn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4505_SQLENTITY_Save";
            // As in the settings save command, Id is given an input-output direction here.
            // Subclasses that override this method may change that.
            CreateParameters(cmd);
            cmd.Parameters[Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
            return cmd;
        }

        /// <summary>
        /// Returns the ADO.NET SqlCommand used to delele a SqlEntityVO row to the database.
        /// </summary>
        /// <returns>SqlCommand</returns>
        protected virtual DbCommand GetDeleteCommand()
        {
            // Only the Id parameter is added, with the default input direction; Delete fills its
            // value.
            DbConnection objConn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = objConn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4505_SQLENTITY_Delete";

            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            
            return cmd;
        }

        /// <summary>
        /// Returns the ADO.NET SqlCommand used to retrieve a List of SqlEntityVO objects from the database.
        /// </summary>
        /// <returns>SqlCommand</returns>
        protected virtual DbCommand GetListCommand()
        {
            DbConnection objConn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = objConn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4505_SQLENTITY_List";
            return cmd;
        }

        /// <summary>
        /// Returns the ADO.NET SqlCommand used to retrieve a single SqlEntityVO object by its id from the database.
        /// </summary>
        /// <returns>SqlCommand</returns>
        protected virtual DbCommand GetFindByIdCommand()
        {
            // Only Id is added; FindById sets its value before executing the command.
            DbConnection objConn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = objConn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4505_SQLENTITY_FindById";

            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;

            return cmd;
        }

        /// <summary>
        /// Returns the ADO.NET SqlCommand used to retrieve a List of SqlEntityVO objects from the database.
        /// </summary>
        /// <returns>SqlCommand</returns>
        protected virtual DbCommand GetFindByDataCommand()
        {
            // Adds the same four parameters as CreateParameters, but Id keeps the input direction,
            // so nothing is read back from this command.
            DbConnection objConn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = objConn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4505_SQLENTITY_FindByData";

            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(Parameters.AppEntity);
            cmd.Parameters[Parameters.AppEntity.ParameterName].SourceColumn = ColumnNames.AppEntity;
            cmd.Parameters[Parameters.AppEntity.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(Parameters.ChangeType);
            cmd.Parameters[Parameters.ChangeType.ParameterName].SourceColumn = ColumnNames.ChangeType;
            cmd.Parameters[Parameters.ChangeType.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(Parameters.DataVersion);
            cmd.Parameters[Parameters.DataVersion.ParameterName].SourceColumn = ColumnNames.DataVersion;
            cmd.Parameters[Parameters.DataVersion.ParameterName].SourceVersion = DataRowVersion.Current;

            return cmd;
        }

        /// <summary>
        /// Virtual so a derived class can change the parameter set. Save and the base
        /// GetSaveCommand look parameters up by these names, so an override used with them must
        /// keep the same names.
        /// </summary>
        protected virtual void CreateParameters(DbCommand cmd)
        {
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.AppEntity);
            cmd.Parameters[Parameters.AppEntity.ParameterName].SourceColumn = ColumnNames.AppEntity;
            cmd.Parameters[Parameters.AppEntity.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.ChangeType);
            cmd.Parameters[Parameters.ChangeType.ParameterName].SourceColumn = ColumnNames.ChangeType;
            cmd.Parameters[Parameters.ChangeType.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.DataVersion);
            cmd.Parameters[Parameters.DataVersion.ParameterName].SourceColumn = ColumnNames.DataVersion;
            cmd.Parameters[Parameters.DataVersion.ParameterName].SourceVersion = DataRowVersion.Current;
        }

        #endregion

        /// <summary>
        /// Protected so derived classes can reuse the names. Every getter builds a new
        /// SqlParameter, so each command gets its own instances, and reading ParameterName for a
        /// lookup creates a throwaway object.
        /// </summary>
        protected class Parameters
        {
            #region Public Static Read-Only Properties
            
            public static SqlParameter Id
            {
                // Int is a fixed-size type, so the size argument of 0 does not limit the value.
                get { return new SqlParameter("@ID_0505", SqlDbType.Int, 0); }
            }

            public static SqlParameter AppEntity
            {
                get { return new SqlParameter("@ID_0504_APPENTITYELEMENT", SqlDbType.Int, 0); }
            }

            public static SqlParameter ChangeType
            {
                get { return new SqlParameter("@ID_0502_CHANGETYPE", SqlDbType.Int, 0); }
            }

            public static SqlParameter DataVersion
            {
                get { return new SqlParameter("@DATAVERSION_0505", SqlDbType.VarChar, 10); }
            }
            #endregion
        }

        /// <summary>
        /// Public, unlike Parameters, so code outside this class can use these result column names.
        /// The names match the parameter names without the @ prefix.
        /// </summary>
        public class ColumnNames
        {

            public const string Id = "ID_0505";

            public const string AppEntity = "ID_0504_APPENTITYELEMENT";

            public const string ChangeType = "ID_0502_CHANGETYPE";

            public const string DataVersion = "DATAVERSION_0505";

        }
    }
}
