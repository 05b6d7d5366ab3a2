/*
 * Stores, lists, finds and deletes app entity element records by running stored procedures and
 * copying data between SQL parameters, result rows and AppEntityElementVO objects. Each public
 * data method asks a matching protected Get…Command method for a new command on a connection from
 * GetConnection(), sets parameter values from its arguments, then opens the connection and
 * executes. Rows read back are turned into value objects by GetPopulatedVO. Every failure is
 * rethrown as DataAccessException, and the connection is disposed in a finally block. The shared
 * instance holds no per-call state, since every call builds its own command and connection.
 */
namespace Welvolor.Dalnetix.AdminTool.DAL {
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO;
using Microsoft.Data.SqlClient;

	/// <summary>
	/// Class AppEntityElementDO.
	/// </summary>
	public class AppEntityElementDO : DataAccessBase {
		/// <summary>
		/// Protected instance variable.
		/// </summary>
		protected static AppEntityElementDO _instance;
		/// <summary>
		/// Provides access to the singleton instance of this class.
		/// </summary>
		public static AppEntityElementDO Instance {
			get {
				// The instance is created on first access and the same object is returned after
				// that.
				if(_instance == null) {
					_instance = new AppEntityElementDO();
				}
				
				return _instance;
			}
		}
		/// <summary>
		/// Protected constructor.
		/// </summary>
		protected AppEntityElementDO () {
			// Singleton pattern
		}
		/// <summary>
		/// Method Save.
		/// </summary>
		/// <param name="pAppEntityElement">AppEntityElementVO</param>
		public virtual void Save(AppEntityElementVO pAppEntityElement) {
			DbCommand cmd = null;
			try {
				// The save command carries all four parameters, and its Id parameter is
				// InputOutput so the procedure can send a value back.
				cmd = GetSaveCommand();
				cmd.Parameters[Parameters.Id.ParameterName].Value = pAppEntityElement.Id;
				cmd.Parameters[Parameters.Name.ParameterName].Value = pAppEntityElement.Name;
				cmd.Parameters[Parameters.ObjectType.ParameterName].Value = pAppEntityElement.ObjectType;
				cmd.Parameters[Parameters.Order.ParameterName].Value = pAppEntityElement.Order;
				cmd.Connection.Open();
				cmd.ExecuteNonQuery();
				// Whatever the procedure leaves in the Id parameter is copied back onto the
				// caller's object. A new element passed in with Id null therefore comes back with
				// the Id the procedure set.
				pAppEntityElement.Id = (int?)cmd.Parameters[Parameters.Id.ParameterName].Value;
			}
			catch (Exception ex) {
				// Failures from building the command, opening the connection or executing are all
				// wrapped here. The original exception is kept as the inner exception.
				throw new DataAccessException(ex.Message, ex);
			}
			finally {
				// cmd stays null if the command factory threw before returning, so both checks are
				// needed before disposing.
				if (cmd != null && cmd.Connection != null) {
					cmd.Connection.Dispose();
				}
			}
		}
		/// <summary>
		/// Method List.
		/// </summary>
		/// <returns>List[AppEntityElementVO]</returns>
		public virtual List<AppEntityElementVO> List() {
			// The result stays null, not an empty list, when the procedure returns no rows, so
			// callers must check for null.
			List<AppEntityElementVO> list = null;
			DbCommand cmd = null;
			try {
				cmd = GetListCommand();
				cmd.Connection.Open();
				DbDataReader reader = cmd.ExecuteReader();
				if (reader.HasRows) {
					list = new List<AppEntityElementVO>();
					while (reader.Read()) {
						AppEntityElementVO vo = GetPopulatedVO(reader);
						list.Add(vo);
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
			return list;
		}
		/// <summary>
		/// Method FindById.
		/// </summary>
		/// <param name="pId">int?</param>
		/// <returns>AppEntityElementVO</returns>
		public virtual AppEntityElementVO FindById(int? pId) {
			AppEntityElementVO vo = null;
			DbCommand cmd = null;
			try {
				cmd = GetFindByIdCommand();
				cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
				cmd.Connection.Open();
				DbDataReader reader = cmd.ExecuteReader();
				// Only the first row is read. Any further rows are ignored, and null is returned
				// when there are none.
				if (reader.HasRows && reader.Read()) {
					vo = GetPopulatedVO(reader);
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
			return vo;
		}
		/// <summary>
		/// Method Delete.
		/// </summary>
		/// <param name="pId">int?</param>
		public virtual void Delete(int? pId) {
			DbCommand cmd = null;
			try {
				cmd = GetDeleteCommand();
				// The single Id parameter identifies the row. The procedure decides what happens
				// when the row is missing, because ExecuteNonQuery's result is not checked.
				cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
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
		}
		/// <summary>
		/// Method FindByData.
		/// </summary>
		/// <param name="pAppEntityElement">AppEntityElementVO</param>
		/// <returns>List[AppEntityElementVO]</returns>
		public virtual List<AppEntityElementVO> FindByData(AppEntityElementVO pAppEntityElement) {
			DbCommand cmd = null;
			List<AppEntityElementVO> list = null;
			try {
				cmd = GetFindByDataCommand();
				// Every field of the sample object is sent, nulls included. How the fields are
				// matched is decided inside the procedure. As in List, the result is null when no
				// rows come back.
				cmd.Parameters[Parameters.Id.ParameterName].Value = pAppEntityElement.Id;
				cmd.Parameters[Parameters.Name.ParameterName].Value = pAppEntityElement.Name;
				cmd.Parameters[Parameters.ObjectType.ParameterName].Value = pAppEntityElement.ObjectType;
				cmd.Parameters[Parameters.Order.ParameterName].Value = pAppEntityElement.Order;
				cmd.Connection.Open();
				DbDataReader reader = cmd.ExecuteReader();
				if (reader.HasRows) {
					list = new List<AppEntityElementVO>();
					while (reader.Read()) {
						AppEntityElementVO vo = GetPopulatedVO(reader);
						list.Add(vo);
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
			return list;
		}
		/// <summary>
		/// Method GetPopulatedVO.
		/// </summary>
		/// <param name="pReader">DbDataReader</param>
		/// <returns>AppEntityElementVO</returns>
		internal virtual AppEntityElementVO GetPopulatedVO (DbDataReader pReader) {
			// Id, Name and ObjectType are cast directly, so a DBNull in any of those columns
			// raises InvalidCastException, which callers wrap as DataAccessException. Only Order
			// turns DBNull into a null value.
			AppEntityElementVO AppEntityElement = new AppEntityElementVO {
				Id = (int?)pReader["ID_0504"],
				Name = (string)pReader["NAME_0504"],
				ObjectType = (string)pReader["OBJECTTYPE_0504"],
				Order = (pReader["ORDER_0504"] != DBNull.Value ? (int?)pReader["ORDER_0504"] : default(int?))
			};
			// Marks the object as read from the database, unlike objects built by callers.
			AppEntityElement.IsLoaded = true;
			return AppEntityElement;
		}
		/// <summary>
		/// Method GetSaveCommand.
		/// </summary>
		/// <returns>DbCommand</returns>
		protected virtual DbCommand GetSaveCommand () {
			// Each command gets its own connection, which is returned unopened. The calling method
			// opens it and disposes of it.
			DbConnection conn = GetConnection();
			DbCommand cmd = DbFactory.CreateCommand();
			cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = @"dbo.proc_T4504_APPENTITYELEMENT_Save";
			CreateParameters(cmd);
			return cmd;
		}
		/// <summary>
		/// Method GetDeleteCommand.
		/// </summary>
		/// <returns>DbCommand</returns>
		protected virtual DbCommand GetDeleteCommand () {
			DbConnection conn = GetConnection();
			DbCommand cmd = DbFactory.CreateCommand();
			cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = @"dbo.proc_T4504_APPENTITYELEMENT_Delete";
			// SourceColumn and SourceVersion only matter when the command is driven from a
			// DataRow. The methods in this class set Value directly instead.
			cmd.Parameters.Add(Parameters.Id);
			cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
			cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;			
			return cmd;
		}
		/// <summary>
		/// Method GetListCommand.
		/// </summary>
		/// <returns>DbCommand</returns>
		protected virtual DbCommand GetListCommand () {
			DbConnection conn = GetConnection();
			DbCommand cmd = DbFactory.CreateCommand();
			cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;
			// The list procedure takes no parameters.
			cmd.CommandText = @"dbo.proc_T4504_APPENTITYELEMENT_List";
			return cmd;
		}
		/// <summary>
		/// Method GetFindByIdCommand.
		/// </summary>
		/// <returns>DbCommand</returns>
		protected virtual DbCommand GetFindByIdCommand () {
			DbConnection conn = GetConnection();
			DbCommand cmd = DbFactory.CreateCommand();
			cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = @"dbo.proc_T4504_APPENTITYELEMENT_FindById";
			cmd.Parameters.Add(Parameters.Id);
			cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
			cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;			
			return cmd;
		}
		/// <summary>
		/// Method GetFindByDataCommand.
		/// </summary>
		/// <returns>DbCommand</returns>
		protected virtual DbCommand GetFindByDataCommand () {
			DbConnection conn = GetConnection();
			DbCommand cmd = DbFactory.CreateCommand();
			cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = @"dbo.proc_T4504_APPENTITYELEMENT_FindByData";
			cmd.Parameters.Add(Parameters.Id);
			cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
			cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
			cmd.Parameters.Add(Parameters.Name);
			cmd.Parameters[Parameters.Name.ParameterName].SourceColumn = ColumnNames.Name;
			cmd.Parameters[Parameters.Name.ParameterName].SourceVersion = DataRowVersion.Current;
			cmd.Parameters.Add(Parameters.ObjectType);
			cmd.Parameters[Parameters.ObjectType.ParameterName].SourceColumn = ColumnNames.ObjectType;
			cmd.Parameters[Parameters.ObjectType.ParameterName].SourceVersion = DataRowVersion.Current;
			cmd.Parameters.Add(Parameters.Order);
			cmd.Parameters[Parameters.Order.ParameterName].SourceColumn = ColumnNames.Order;
			cmd.Parameters[Parameters.Order.ParameterName].SourceVersion = DataRowVersion.Current;
			return cmd;
		}
		/// <summary>
		/// Method CreateParameters.
		/// </summary>
		/// <param name="cmd">DbCommand</param>
		protected virtual void CreateParameters (DbCommand cmd) {
			// Id is the only parameter marked InputOutput. The other three keep the default input
			// direction.
			cmd.Parameters.Add(Parameters.Id);
			cmd.Parameters[Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
			cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
			cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
			cmd.Parameters.Add(Parameters.Name);
			cmd.Parameters[Parameters.Name.ParameterName].SourceColumn = ColumnNames.Name;
			cmd.Parameters[Parameters.Name.ParameterName].SourceVersion = DataRowVersion.Current;
			cmd.Parameters.Add(Parameters.ObjectType);
			cmd.Parameters[Parameters.ObjectType.ParameterName].SourceColumn = ColumnNames.ObjectType;
			cmd.Parameters[Parameters.ObjectType.ParameterName].SourceVersion = DataRowVersion.Current;
			cmd.Parameters.Add(Parameters.Order);
			cmd.Parameters[Parameters.Order.ParameterName].SourceColumn = ColumnNames.Order;
			cmd.Parameters[Parameters.Order.ParameterName].SourceVersion = DataRowVersion.Current;
		}
		/// <summary>
		/// Parameters nested class
		/// </summary>
		protected class Parameters {
			/// <summary>
			/// Each property builds a new SqlParameter on every read. A SqlParameter can belong to
			/// only one command's collection, so each command must receive fresh instances. Looking
			/// a parameter up again by ParameterName finds the instance that was added.
			/// </summary>
			public static SqlParameter Id {
				get {
					// The size is 0 because Int is a fixed-size type. The same holds for Order.
					return new SqlParameter("@ID_0504", SqlDbType.Int, 0);
				}
			}
			public static SqlParameter Name {
				get {
					// The declared sizes are 50 characters for Name and 256 for ObjectType.
					return new SqlParameter("@NAME_0504", SqlDbType.VarChar, 50);
				}
			}
			public static SqlParameter ObjectType {
				get {
					return new SqlParameter("@OBJECTTYPE_0504", SqlDbType.VarChar, 256);
				}
			}
			public static SqlParameter Order {
				get {
					return new SqlParameter("@ORDER_0504", SqlDbType.Int, 0);
				}
			}
		}
		/// <summary>
		/// ColumnNames nested class
		/// </summary>
		public class ColumnNames {
			/// <summary>
			/// The same strings are the column names GetPopulatedVO reads and the SourceColumn
			/// values set on each parameter. Each one is its parameter name without the leading
			/// "@".
			/// </summary>
			public const string Id = "ID_0504";
			public const string Name = "NAME_0504";
			public const string ObjectType = "OBJECTTYPE_0504";
			public const string Order = "ORDER_0504";
		}
	}
}
