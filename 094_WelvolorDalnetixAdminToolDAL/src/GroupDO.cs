/*
 * Data-access object for Group records, which maps GroupVO objects to the dbo.proc_T4092_GROUP_*
 * stored procedures. Each public operation gets a command from a protected factory method and sets
 * parameter values from its arguments. It then opens the command's connection, executes, and maps
 * result rows with GetPopulatedVO. The connection is disposed in finally. Any exception is
 * rethrown as DataAccessException with the original as inner exception. A lazily created singleton
 * is exposed through Instance, while commands and parameters are built fresh on every call.
 */
using System;
namespace Welvolor.Dalnetix.AdminTool.DAL
{
	using System.Data;
    using Microsoft.Data.SqlClient;
	using System.Data.Common;
	using System.Collections.Generic;
    using System.Linq;
	using Welvolor.Dalnetix.AdminTool.VO;


	public class GroupDO : DataAccessBase
	{

		#region Constants

		/// <summary>
		/// Result column names of Group rows.
		/// </summary>
		public class ColumnNames
		{
			public const string Id = "ID_0092";
			public const string Name = "NAME_0092";
			public const string Active = "ACTIVE_0092";
			public const string Note = "NOTE_0092";
		}
		#endregion

		#region Save statement

		/// <summary>
		/// Adds or modifies a Group into the database
		/// </summary>
		/// <param name="pGroup">The details about Group that will be inserted or modified.</param>
		public virtual void Save(GroupVO pGroup)
		{
			DbCommand cmd = null;

			try
			{
				cmd = GetSaveCommand();

				// Null fields are sent as DBNull.Value; parameters are found by name because the
				// Parameters properties give a fresh object whose ParameterName matches the one
				// added.
				cmd.Parameters[Parameters.Id.ParameterName].Value = (object)pGroup.Id ?? DBNull.Value ;
				cmd.Parameters[Parameters.Name.ParameterName].Value = (object)pGroup.Name ?? DBNull.Value ;
				cmd.Parameters[Parameters.Active.ParameterName].Value = (object)pGroup.Active ?? DBNull.Value ;
				cmd.Parameters[Parameters.Note.ParameterName].Value = (object)pGroup.Note ?? DBNull.Value ;
            
				cmd.Connection.Open();
				// Id is an InputOutput parameter, so the value the procedure writes back is
				// available only after this call and is then copied into pGroup.Id.
				cmd.ExecuteNonQuery();

				// Retrieve Identity value
				pGroup.Id = (int?) cmd.Parameters[Parameters.Id.ParameterName].Value;
			}
			catch (Exception ex)
			{
				
				// Every failure, including opening the connection, is rethrown as
				// DataAccessException with the same message and the original exception inside.
				throw new DataAccessException(ex.Message, ex);
			}

			finally
			{
				// Runs on success and failure; the null check covers a failure inside
				// GetSaveCommand, where cmd stays null.
				if (cmd != null && cmd.Connection != null)
				{
					cmd.Connection.Dispose();
				}
			}
		}
		#endregion

		#region List statement

		/// <summary>
		/// Lists Group in the database
		/// </summary>
		/// <returns>A filled List with Group entities</returns>
		public virtual List<GroupVO> List()
		{
			List<GroupVO> col = null;
			DbCommand cmd = null;

			try
			{
				cmd = GetListCommand();

				cmd.Connection.Open();

				DbDataReader dataReader = cmd.ExecuteReader();

				// With no rows, col stays null, so callers get null rather than an empty list.
				if (dataReader.HasRows)
				{
					col = new List<GroupVO>();

					while (dataReader.Read())
					{
						GroupVO vo = GetPopulatedVO(dataReader);

						col.Add(vo);
					}
				}

				return col;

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

		#endregion

		#region FindById statement

		/// <summary>
		/// Gets a Group for the database by its key(s)
		/// </summary>
		/// <returns>A Group entity</returns>
		public virtual GroupVO FindById(int? pId )
		{
			GroupVO ret = null;
			DbCommand cmd = null;

			try
			{
				cmd = GetFindByIdCommand();

				// Set the key(s)/Values to find
				cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
				cmd.Connection.Open();

				DbDataReader dataReader = cmd.ExecuteReader();

				if (dataReader.HasRows)
				{
					// Only the first row is mapped and any further rows are ignored; no rows gives
					// null.
					if (dataReader.Read())
						ret = GetPopulatedVO(dataReader);

				}

				return ret;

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
		#endregion

		#region Delete statement

		/// <summary>
		/// Deletes Group from the database based on its key(s)
		/// </summary>
		/// <param name="pId">The unique identifier of the entity to delete.</param>
		public virtual void Delete(int? pId )
		{
			DbCommand cmd = null;
			try
			{
				cmd = GetDeleteCommand();

				cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
            
				cmd.Connection.Open();
				// No result is read, so whether a row was removed is not reported.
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
		#endregion


		#region FindByData statement

		/// <summary>
		/// Sends all four fields of pGroup, with nulls as DBNull.Value, to the FindByData
		/// procedure, which decides how they are matched. Returns null when no rows come back,
		/// otherwise one GroupVO per row.
		/// </summary>
		public virtual List<GroupVO> FindByData(GroupVO pGroup)
		{

			DbCommand cmd = null;

			List<GroupVO> col = null;

			try
			{
				cmd = GetFindByDataCommand();

				// Set the key(s)/Values to find
				
				cmd.Parameters[Parameters.Id.ParameterName].Value = (object)pGroup.Id ?? DBNull.Value ;
				cmd.Parameters[Parameters.Name.ParameterName].Value = (object)pGroup.Name ?? DBNull.Value ;
				cmd.Parameters[Parameters.Active.ParameterName].Value = (object)pGroup.Active ?? DBNull.Value ;
				cmd.Parameters[Parameters.Note.ParameterName].Value = (object)pGroup.Note ?? DBNull.Value ;
            

				cmd.Connection.Open();

				DbDataReader dataReader = cmd.ExecuteReader();

				if (dataReader.HasRows)
				{
					col = new List<GroupVO>();

					while (dataReader.Read())
					{
						GroupVO vo = GetPopulatedVO(dataReader);

						col.Add(vo);
					}
				}

				return col;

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
		#endregion

		#region static Instance property and constructors

		/// <summary>
		/// Created on first read of Instance and reused afterwards; the protected constructor keeps
		/// creation to this class and subclasses.
		/// </summary>
		protected static GroupDO _instance;

		public static GroupDO Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GroupDO();
				}
				return _instance;

			}
		}

		protected GroupDO()
		{
		}

		#endregion

		#region internal methods

		internal virtual GroupVO GetPopulatedVO(DbDataReader pReader)
		{

			GroupVO tmpGroup = new GroupVO();
    
			// Id, Name and Active are cast directly, so these columns must hold non-null int,
			// string and bit values; only Note maps DBNull to null.
			tmpGroup.Id =(int?) pReader["ID_0092"];
			tmpGroup.Name =(string) pReader["NAME_0092"];
			tmpGroup.Active =(bool?) pReader["ACTIVE_0092"];
			tmpGroup.Note = pReader["NOTE_0092"] == DBNull.Value ? null : (string)pReader["NOTE_0092"];

			// Marks the object as filled from a database row.
			tmpGroup.IsLoaded = true;
    
			return tmpGroup;

		}
        #endregion

        #region Command Factories

        /// <summary>
        /// Creates a command to Save 
        /// </summary>
        /// <returns>Command to Save Group</returns>
        protected virtual DbCommand GetSaveCommand()
		{
			DbConnection conn = GetConnection();
        
			DbCommand cmd = DataAccessBase.DbFactory.CreateCommand();
        
			cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "dbo.proc_T4092_GROUP_Save";

			CreateParameters(cmd);
			// Id is made InputOutput so Save can read the procedure's identifier back.
			cmd.Parameters[Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
        

			return cmd;
		}

		/// <summary>
		/// Creates a command to Delete 
		/// </summary>
		/// <returns>Command to Delete Group</returns>
		protected virtual DbCommand GetDeleteCommand()
		{
			DbConnection conn = GetConnection();
        
			DbCommand cmd = DataAccessBase.DbFactory.CreateCommand();
        
			cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "dbo.proc_T4092_GROUP_Delete";

			cmd.Parameters.Add(Parameters.Id);

			// SourceColumn and SourceVersion bind the parameter to the current value of column
			// ID_0092 when the command is used with a data adapter; direct execution here uses the
			// Value set by the caller.
			cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = "ID_0092";
			cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
        
			return cmd;
		}

		
		/// <summary>
		/// Creates a command to List 
		/// </summary>
		/// <returns>Command to List Group</returns>
		protected virtual DbCommand GetListCommand()
		{
			DbConnection conn = GetConnection();
        
			DbCommand cmd = DataAccessBase.DbFactory.CreateCommand();
        
			cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;
			// This procedure takes no parameters.
			cmd.CommandText = "dbo.proc_T4092_GROUP_List";

			
			return cmd;
		}

		/// <summary>
		/// Creates a command to Find 
		/// </summary>
		/// <returns>Command to Find Group</returns>
		protected virtual DbCommand GetFindByIdCommand()
		{
			DbConnection conn = GetConnection();
        
			DbCommand cmd = DataAccessBase.DbFactory.CreateCommand();
        
			cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "dbo.proc_T4092_GROUP_FindById";

			cmd.Parameters.Add(Parameters.Id);

			cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = "ID_0092";
			cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;

        
			return cmd;
		}

		/// <summary>
		/// Creates a command to Find By Data 
		/// </summary>
		/// <returns>Command to Find Group</returns>
		protected virtual DbCommand GetFindByDataCommand()
		{
			DbConnection conn = GetConnection();
        
			DbCommand cmd = DataAccessBase.DbFactory.CreateCommand();
        
			cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.CommandText = "dbo.proc_T4092_GROUP_FindByData";

			cmd.Parameters.Add(Parameters.Id);
			
			cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = "ID_0092";
			cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
			cmd.Parameters.Add(Parameters.Name);
			
			cmd.Parameters[Parameters.Name.ParameterName].SourceColumn = "NAME_0092";
			cmd.Parameters[Parameters.Name.ParameterName].SourceVersion = DataRowVersion.Current;
			cmd.Parameters.Add(Parameters.Active);
			
			cmd.Parameters[Parameters.Active.ParameterName].SourceColumn = "ACTIVE_0092";
			cmd.Parameters[Parameters.Active.ParameterName].SourceVersion = DataRowVersion.Current;
			cmd.Parameters.Add(Parameters.Note);
			
			cmd.Parameters[Parameters.Note.ParameterName].SourceColumn = "NOTE_0092";
			cmd.Parameters[Parameters.Note.ParameterName].SourceVersion = DataRowVersion.Current;
        
			return cmd;
		}
   
        /// <summary>
        /// Adds new Id, Name, Active and Note parameters, each bound to its source column; the save
        /// command uses all four.
        /// </summary>
        protected virtual void CreateParameters(DbCommand cmd)
		{
						
			cmd.Parameters.Add(Parameters.Id);
			
			cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = "ID_0092";
			cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
			cmd.Parameters.Add(Parameters.Name);
			
			cmd.Parameters[Parameters.Name.ParameterName].SourceColumn = "NAME_0092";
			cmd.Parameters[Parameters.Name.ParameterName].SourceVersion = DataRowVersion.Current;
			cmd.Parameters.Add(Parameters.Active);
			
			cmd.Parameters[Parameters.Active.ParameterName].SourceColumn = "ACTIVE_0092";
			cmd.Parameters[Parameters.Active.ParameterName].SourceVersion = DataRowVersion.Current;
			cmd.Parameters.Add(Parameters.Note);
			
			cmd.Parameters[Parameters.Note.ParameterName].SourceColumn = "NOTE_0092";
			cmd.Parameters[Parameters.Note.ParameterName].SourceVersion = DataRowVersion.Current;
        
    
		}
		
        #endregion

		#region Parameters

		/// <summary>
		/// Each property returns a new SqlParameter on every read, so each command gets its own
		/// instances, since a SqlParameter can belong to only one collection at a time.
		/// </summary>
		protected class Parameters
		{
			public static SqlParameter Id
			{
				get{ return new SqlParameter("@ID_0092", System.Data.SqlDbType.Int, 0);}
			}

			public static SqlParameter Name
			{
				// The NVarChar size sets the parameter length: 250 characters for Name and 2000
				// for Note.
				get{ return new SqlParameter("@NAME_0092", System.Data.SqlDbType.NVarChar, 250);}
			}

			public static SqlParameter Active
			{
				get{ return new SqlParameter("@ACTIVE_0092", System.Data.SqlDbType.Bit, 0);}
			}

			public static SqlParameter Note
			{
				get{ return new SqlParameter("@NOTE_0092", System.Data.SqlDbType.NVarChar, 2000);}
			}

		}
		#endregion

      
	}
}
