/*
 * Maps rows of the parameter-mapping table to SqlEntityParamMappingVO objects and back, through
 * stored procedures for save, delete, list, lookup by id, search by example and two filtered
 * listings. Each public method gets a configured command from a protected builder, fills parameter
 * values from the VO or id, opens the command's connection, executes, and turns each result row
 * into a VO through GetPopulatedVO. Every failure is rethrown as DataAccessException with the
 * original as inner exception, and the connection is disposed in finally whether or not the call
 * succeeded. Parameter names and column names live in the nested Parameters and ColumnNames
 * classes, and the builders and reader rely on both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.DAL {
	/// <summary>
	/// Data-access object for parameter mappings; callers reach it through the Instance singleton
	/// because the constructor is protected.
	/// </summary>
	public class SqlEntityParamMappingDO: DataAccessBase {

        /// <summary>
        /// Backing field for Instance; being protected static, a subclass can assign it so Instance
        /// returns a derived object.
        /// </summary>
        protected static SqlEntityParamMappingDO _instance;
        
		/// <summary>
		/// Inserts or updates one mapping and writes the id from the procedure back into the VO;
		/// pSqlEntityParamMapping.SqlEntity must not be null, since its Id is read without a check
		/// and the resulting exception is wrapped as DataAccessException.
		/// </summary>
		public virtual void Save(SqlEntityParamMappingVO pSqlEntityParamMapping) {
			
			DbCommand cmd = null;

			try {
                cmd = this.GetSaveCommand();

                // Each indexer call builds a new SqlParameter from Parameters only to read its
                // name, which is then used to find the matching parameter already on cmd.
                cmd.Parameters[SqlEntityParamMappingDO.Parameters.Id.ParameterName].Value = pSqlEntityParamMapping.Id;
                cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlEntity.ParameterName].Value = pSqlEntityParamMapping.SqlEntity.Id;
                cmd.Parameters[SqlEntityParamMappingDO.Parameters.AppName.ParameterName].Value = pSqlEntityParamMapping.AppName;
                cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlName.ParameterName].Value = pSqlEntityParamMapping.SqlName;
                cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlType.ParameterName].Value = pSqlEntityParamMapping.SqlType;

				cmd.Connection.Open();
				cmd.ExecuteNonQuery();

                // @ID_0506 is InputOutput (see CreateParameters), so after execution it holds the
                // value the procedure left there, which becomes the VO's Id.
                pSqlEntityParamMapping.Id = (Int32?)cmd.Parameters[SqlEntityParamMappingDO.Parameters.Id.ParameterName].Value;
			}
			catch (Exception ex) {
				throw new DataAccessException(ex.Message, ex);
			}
			finally {
				// Disposing the connection also covers the case where GetSaveCommand threw before
				// cmd was assigned, by skipping when cmd is null.
				if (cmd != null && cmd.Connection != null) {
					cmd.Connection.Dispose();
				}
			}

			return;
		}


		/// <summary>
		/// Returns every mapping, or null rather than an empty list when the procedure yields no
		/// rows.
		/// </summary>
		public virtual List<SqlEntityParamMappingVO> List() {
			
			List<SqlEntityParamMappingVO> result = null;
			DbCommand cmd = null;

			try {
				cmd = this.GetListCommand();

				cmd.Connection.Open();
				DbDataReader reader = cmd.ExecuteReader();
				if (reader.HasRows) {
					result = new List<SqlEntityParamMappingVO>();
					while (reader.Read()) {
						SqlEntityParamMappingVO buffer = this.GetPopulatedVO(reader);
						result.Add(buffer);
					}
				}
			}
			catch (Exception ex) {
				throw new DataAccessException(ex.Message, ex);
			}
			finally {
				if (cmd != null && cmd.Connection != null) {
					cmd.Connection.Dispose();
				}
			}

			return result;
		}


		/// <summary>
		/// Returns the first row for the given id as a VO, or null when no row comes back.
		/// </summary>
		public virtual SqlEntityParamMappingVO FindById(Int32? pId) {
			
			SqlEntityParamMappingVO result = null;
			DbCommand cmd = null;

			try {
                cmd = this.GetFindByIdCommand();
				
                cmd.Parameters[SqlEntityParamMappingDO.Parameters.Id.ParameterName].Value = pId;

				cmd.Connection.Open();
				DbDataReader reader = cmd.ExecuteReader();

				// Only the first row is read; any further rows with the same id are ignored.
				if (reader.HasRows && reader.Read()) {
                    result = this.GetPopulatedVO(reader);
					
				}
			}
			catch (Exception ex) {
				throw new DataAccessException(ex.Message, ex);
			}
			finally {
				if (cmd != null && cmd.Connection != null) {
					cmd.Connection.Dispose();
				}
			}

			return result;
		}


		/// <summary>
		/// Runs the delete procedure for one id; nothing is read back, so a missing id is not
		/// reported.
		/// </summary>
		public virtual void Delete(Int32? pId) {

			DbCommand cmd = null;

			try {
                cmd = this.GetDeleteCommand();
				
                cmd.Parameters[SqlEntityParamMappingDO.Parameters.Id.ParameterName].Value = pId;
				
				cmd.Connection.Open();
				cmd.ExecuteNonQuery();

			}
			catch (Exception ex) {
				throw new DataAccessException(ex.Message, ex);
			}
			finally {
				if (cmd != null && cmd.Connection != null) {
					cmd.Connection.Dispose();
				}
			}

			return;
		}


		/// <summary>
		/// Searches by example: every field of the VO is sent as a filter value, and the rows
		/// returned are mapped to VOs, or null comes back when there are none.
		/// </summary>
		public virtual List<SqlEntityParamMappingVO> FindByData(SqlEntityParamMappingVO pSqlEntityParamMapping) {

			DbCommand cmd = null;
			List<SqlEntityParamMappingVO> result = null;

			try {
				cmd = this.GetFindByDataCommand();

				cmd.Parameters[SqlEntityParamMappingDO.Parameters.Id.ParameterName].Value = pSqlEntityParamMapping.Id;
                // When SqlEntity is null the @ID_0505_SQLENTITY parameter keeps no assigned value,
                // unlike Save which would fail here.
                if (pSqlEntityParamMapping.SqlEntity != null)
				    cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlEntity.ParameterName].Value = pSqlEntityParamMapping.SqlEntity.Id;
                cmd.Parameters[SqlEntityParamMappingDO.Parameters.AppName.ParameterName].Value = pSqlEntityParamMapping.AppName;
                cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlName.ParameterName].Value = pSqlEntityParamMapping.SqlName;
                cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlType.ParameterName].Value = pSqlEntityParamMapping.SqlType;
				
				cmd.Connection.Open();
				DbDataReader reader = cmd.ExecuteReader();
				if (reader.HasRows) {
					result = new List<SqlEntityParamMappingVO>();
					while (reader.Read()) {
                        SqlEntityParamMappingVO buffer = this.GetPopulatedVO(reader);
						result.Add(buffer);
					}
				}
			}
			catch (Exception ex) {
				throw new DataAccessException(ex.Message, ex);
			}
			finally {
				if (cmd != null && cmd.Connection != null) {
					cmd.Connection.Dispose();
				}
			}

			return result;
		}


		#region DB Access Helpers

        /// <summary>
        /// Builds a VO from the reader's current row; the caller must already have called Read, and
        /// the reader must expose all five columns from ColumnNames.
        /// </summary>
        internal SqlEntityParamMappingVO GetPopulatedVO(DbDataReader pReader) {

            SqlEntityParamMappingVO buffer = new SqlEntityParamMappingVO();
			buffer.Id = (Int32?)pReader[SqlEntityParamMappingDO.ColumnNames.Id];
            // The SqlEntity column may be DBNull, in which case SqlEntity keeps the VO's default;
            // the id, AppName, SqlName and SqlType columns are cast directly, so a DBNull in any
            // of them throws InvalidCastException.
            if (pReader[SqlEntityParamMappingDO.ColumnNames.SqlEntity] != DBNull.Value)
                buffer.SqlEntity = new SqlEntityVO((Int32?)pReader[SqlEntityParamMappingDO.ColumnNames.SqlEntity]);
			buffer.AppName = (String)pReader[SqlEntityParamMappingDO.ColumnNames.AppName];
			buffer.SqlName = (String)pReader[SqlEntityParamMappingDO.ColumnNames.SqlName];
			buffer.SqlType = (String)pReader[SqlEntityParamMappingDO.ColumnNames.SqlType];
			// IsLoaded marks the VO as filled from the database, as opposed to one built by a
			// caller.
			buffer.IsLoaded = true;
			return buffer;
		}


        /// <summary>
        /// Creates the save command on a new connection from GetConnection, with all five
        /// parameters added by CreateParameters.
        /// </summary>
        protected virtual DbCommand GetSaveCommand() {

            DbConnection con = this.GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4506_SQLENTITYPARAMMAPPING_Save";
            this.CreateParameters(cmd);

            return cmd;
		}


        protected virtual DbCommand GetDeleteCommand() {

            DbConnection con = this.GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4506_SQLENTITYPARAMMAPPING_Delete";

            cmd.Parameters.Add(SqlEntityParamMappingDO.Parameters.Id);
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.Id.ParameterName].SourceColumn = SqlEntityParamMappingDO.ColumnNames.Id;
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;

            return cmd;
		}


        /// <summary>
        /// The list procedure takes no parameters.
        /// </summary>
        protected virtual DbCommand GetListCommand() {

            DbConnection con = this.GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4506_SQLENTITYPARAMMAPPING_List";
            
			return cmd;
		}


        protected virtual DbCommand GetFindByIdCommand() {

            DbConnection con = this.GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4506_SQLENTITYPARAMMAPPING_FindById";

            cmd.Parameters.Add(SqlEntityParamMappingDO.Parameters.Id);
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.Id.ParameterName].SourceColumn = SqlEntityParamMappingDO.ColumnNames.Id;
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;

            return cmd;
		}


        protected virtual DbCommand GetFindByDataCommand() {

            DbConnection con = this.GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4506_SQLENTITYPARAMMAPPING_FindByData";

			cmd.Parameters.Add(SqlEntityParamMappingDO.Parameters.Id);
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.Id.ParameterName].SourceColumn = SqlEntityParamMappingDO.ColumnNames.Id;
			cmd.Parameters[SqlEntityParamMappingDO.Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(SqlEntityParamMappingDO.Parameters.SqlEntity);
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlEntity.ParameterName].SourceColumn = SqlEntityParamMappingDO.ColumnNames.SqlEntity;
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlEntity.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(SqlEntityParamMappingDO.Parameters.AppName);
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.AppName.ParameterName].SourceColumn = SqlEntityParamMappingDO.ColumnNames.AppName;
			cmd.Parameters[SqlEntityParamMappingDO.Parameters.AppName.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(SqlEntityParamMappingDO.Parameters.SqlName);
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlName.ParameterName].SourceColumn = SqlEntityParamMappingDO.ColumnNames.SqlName;
			cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlName.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(SqlEntityParamMappingDO.Parameters.SqlType);
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlType.ParameterName].SourceColumn = SqlEntityParamMappingDO.ColumnNames.SqlType;
			cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlType.ParameterName].SourceVersion = DataRowVersion.Current;

			return cmd;
		}


        protected virtual void CreateParameters(DbCommand cmd) {

			cmd.Parameters.Add(SqlEntityParamMappingDO.Parameters.Id);
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.Id.ParameterName].SourceColumn = SqlEntityParamMappingDO.ColumnNames.Id;
			cmd.Parameters[SqlEntityParamMappingDO.Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
			cmd.Parameters[SqlEntityParamMappingDO.Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
            cmd.Parameters.Add(SqlEntityParamMappingDO.Parameters.SqlEntity);
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlEntity.ParameterName].SourceColumn = SqlEntityParamMappingDO.ColumnNames.SqlEntity;
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlEntity.ParameterName].SourceVersion = DataRowVersion.Current;
			cmd.Parameters.Add(SqlEntityParamMappingDO.Parameters.AppName);
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.AppName.ParameterName].SourceColumn = SqlEntityParamMappingDO.ColumnNames.AppName;
			cmd.Parameters[SqlEntityParamMappingDO.Parameters.AppName.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(SqlEntityParamMappingDO.Parameters.SqlName);
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlName.ParameterName].SourceColumn = SqlEntityParamMappingDO.ColumnNames.SqlName;
			cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlName.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(SqlEntityParamMappingDO.Parameters.SqlType);
            cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlType.ParameterName].SourceColumn = SqlEntityParamMappingDO.ColumnNames.SqlType;
			cmd.Parameters[SqlEntityParamMappingDO.Parameters.SqlType.ParameterName].SourceVersion = DataRowVersion.Current;

			return;
		}


		/// <summary>
		/// Each property returns a new SqlParameter on every access, so no two commands share a
		/// parameter object; a SqlParameter can belong to only one parameter collection at a time.
		/// </summary>
		protected class Parameters {
			public static SqlParameter Id { get { return new SqlParameter("@ID_0506", SqlDbType.Int); } }
            public static SqlParameter SqlEntity { get { return new SqlParameter("@ID_0505_SQLENTITY", SqlDbType.Int); } }
            /// <summary>
            /// The three text parameters are VarChar with size 150.
            /// </summary>
            public static SqlParameter AppName { get { return new SqlParameter("@APPNAME_0506", SqlDbType.VarChar, 150); } }
            public static SqlParameter SqlName { get { return new SqlParameter("@SQLNAME_0506", SqlDbType.VarChar, 150); } }
            public static SqlParameter SqlType { get { return new SqlParameter("@SQLTYPE_0506", SqlDbType.VarChar, 150); } }
		}


		/// <summary>
		/// Column names read by GetPopulatedVO and assigned as SourceColumn; each matches its
		/// parameter name without the leading @.
		/// </summary>
		public class ColumnNames {
            public const string Id = "ID_0506";
            public const string SqlEntity = "ID_0505_SQLENTITY";
            public const string AppName = "APPNAME_0506";
            public const string SqlName = "SQLNAME_0506";
            public const string SqlType = "SQLTYPE_0506";
		}
		#endregion

        
		/// <summary>
		/// Lazily creates the shared instance on first access and returns the same object
		/// afterwards.
		/// </summary>
		public static SqlEntityParamMappingDO Instance {
			get {
				if (SqlEntityParamMappingDO._instance == null) {
					SqlEntityParamMappingDO._instance = new SqlEntityParamMappingDO();
				}
				return SqlEntityParamMappingDO._instance;
			}
		}
		protected SqlEntityParamMappingDO() { }

        /// <summary>
        /// Returns the mappings the ListForImportAttribute procedure yields for one attribute id;
        /// unlike List, it returns an empty list rather than null when there are no rows.
        /// </summary>
        public List<SqlEntityParamMappingVO> ListForAttribute(int pAttributeId) {
			List<SqlEntityParamMappingVO> result = new List<SqlEntityParamMappingVO>();
			DbCommand cmd = null;

			try {
				// GetCommand takes the procedure name; the @AttributeId parameter is added here
				// because no builder in this class defines it.
				cmd = this.GetCommand("dbo.proc_T4506_SQLENTITYPARAMMAPPING_ListForImportAttribute");
                cmd.Parameters.Add(new SqlParameter("@AttributeId", SqlDbType.Int));
                cmd.Parameters["@AttributeId"].Value = pAttributeId;

				cmd.Connection.Open();
				DbDataReader reader = cmd.ExecuteReader();
				if (reader.HasRows) {
					while (reader.Read()) {
                        SqlEntityParamMappingVO buffer = this.GetPopulatedVO(reader);
						result.Add(buffer);
					}
				}
			}
			catch (Exception ex) {
				throw new DataAccessException(ex.Message, ex);
			}
			finally {
				if (cmd != null && cmd.Connection != null) {
					cmd.Connection.Dispose();
				}
			}
			return result;
		}

        public List<SqlEntityParamMappingVO> ListForImportOption(int pOptionId) {
			List<SqlEntityParamMappingVO> result = new List<SqlEntityParamMappingVO>();
			DbCommand cmd = null;

			try {
				cmd = this.GetCommand("dbo.proc_T4506_SQLENTITYPARAMMAPPING_ListForImportOption");
                cmd.Parameters.Add(new SqlParameter("@OptionId", SqlDbType.Int));
                cmd.Parameters["@OptionId"].Value = pOptionId;

				cmd.Connection.Open();
				DbDataReader reader = cmd.ExecuteReader();
				if (reader.HasRows) {
					while (reader.Read()) {
                        SqlEntityParamMappingVO buffer = this.GetPopulatedVO(reader);
						result.Add(buffer);
					}
				}
			}
			catch (Exception ex) {
				throw new DataAccessException(ex.Message, ex);
			}
			finally {
				if (cmd != null && cmd.Connection != null) {
					cmd.Connection.Dispose();
				}
			}
			return result;
		}
	}

}
