/*
 * Maps request-item rows to RequestItemVO objects through stored procedures, and offers save,
 * delete, lookup by id, filtered search, a full listing and listings by request or by batch. Each
 * public operation gets a stored-procedure command from one of the Get...Command builders. It
 * fills parameter values from its arguments, opens the connection, executes, and turns each reader
 * row into a value object with GetPopulatedVO. Any exception is rethrown as DataAccessException,
 * and the connection is disposed in finally whether or not the call succeeded. Parameter and
 * column names come from the nested Parameters and ColumnNames classes, and callers reach the
 * object through the lazily created Instance.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
   	/// <summary>
   	/// Data-access object for request items. The command builders are virtual and the constructor
   	/// is protected, so a subclass can replace procedures or parameters while callers keep using
   	/// Instance.
   	/// </summary>
   	public class RequestItemDO : DataAccessBase
	{
		#region class RequestItemDO

		#region Save

		/// <summary>
		/// Save a unique instance
		/// </summary>
		/// <param name="pRequestItem"></param>
		public virtual void Save(RequestItemVO pRequestItem)
		{		
			// Declared outside the try so that finally can reach its connection. If building the
			// command throws, cmd stays null and the finally check skips disposal.
			DbCommand cmd = null;

			try
			{
				cmd = GetSaveCommand();

				// Id is made InputOutput so the procedure can write the row's id back into the
				// same parameter, which is read after execution.
				cmd.Parameters[Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
				cmd.Parameters[Parameters.Id.ParameterName].Value = pRequestItem.Id;
				// Request is dereferenced without a null check, so a save needs Request set. A
				// null Request throws here, and the catch turns that into DataAccessException.
				cmd.Parameters[Parameters.Request.ParameterName].Value = pRequestItem.Request.Id;

				// SqlEntity is optional. When it is null, this parameter is not assigned from the
				// object and keeps the value it was created with.
				if (pRequestItem.SqlEntity != null)
				{
					cmd.Parameters[Parameters.SqlEntity.ParameterName].Value = pRequestItem.SqlEntity.Id;
				}

				cmd.Parameters[Parameters.ID_0001_REF.ParameterName].Value = pRequestItem.ID_0001_REF;
				cmd.Parameters[Parameters.ID_0001_CHANGEDATE.ParameterName].Value = pRequestItem.ID_0001_CHANGEDATE;
				cmd.Parameters[Parameters.Data.ParameterName].Value = pRequestItem.Data;
				cmd.Parameters[Parameters.Order.ParameterName].Value = pRequestItem.Order;

				// The connection is opened only after every parameter is filled, so an error while
				// mapping values happens before any connection is opened.
				cmd.Connection.Open();
				cmd.ExecuteNonQuery();
				
				// Example: saving an item whose Id is null sends null, and afterwards Id holds
				// whatever the procedure left in the output parameter. A value that is not an
				// Int32 there makes this cast throw.
				pRequestItem.Id = (Int32?)cmd.Parameters[Parameters.Id.ParameterName].Value;
			}
			catch (Exception exc)
			{
				// Every failure, including cast and connection errors, leaves as
				// DataAccessException with the same message and the original as inner exception.
				throw new DataAccessException(exc.Message, exc);
			}
			finally
			{
				// Disposing the connection also closes it. The null checks cover a failure inside
				// the command builder.
				if (cmd != null && cmd.Connection != null)
				{
					cmd.Connection.Dispose();
				}
			}
		}

		#endregion

		#region List
		
		/// <summary>
		/// Get all unique instances
		/// </summary>
		/// <returns></returns>
		public virtual List<RequestItemVO> List()
		{
            // Stays null unless the reader has rows, so an empty table yields null rather than an
            // empty list. ListByRequestId and ListByBatchId return an empty list instead.
            List<RequestItemVO> result = null;
			DbCommand cmd = null;

			try
			{
				cmd = GetListCommand();
				cmd.Connection.Open();

				DbDataReader reader = cmd.ExecuteReader();

				if (reader.HasRows)
				{
				    result = new List<RequestItemVO>();
                    
					while(reader.Read())
					{
						// Maps the row the reader is currently on; each Read call moves to the
						// next row before the next mapping.
						RequestItemVO item = GetPopulatedVO(reader);
                        result.Add(item);
                    }
				}
				
				return result;
			}
			catch (Exception exc)
			{
				throw new DataAccessException(exc.Message, exc);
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

		#region FindById
		/// <summary>
		/// Get an unique instance
		/// </summary>
		/// <param name="pId"></param>
		/// <returns></returns>
		public virtual RequestItemVO FindById(Int32? pId)
		{
			// Remains null when no row matches pId.
			RequestItemVO result = null;
			DbCommand cmd = null;

			try
			{
				cmd = GetFindByIdCommand();
				cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
				
				cmd.Connection.Open();
				DbDataReader reader = cmd.ExecuteReader();

				// Only the first row is mapped; any further rows the procedure returns are
				// ignored.
				if (reader.HasRows && reader.Read())
				{
					result = GetPopulatedVO(reader);
				}

				return result;
			}
			catch (Exception exc)
			{
				throw new DataAccessException(exc.Message, exc);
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

		#region Delete
		/// <summary>
		/// Delete an unique instance
		/// </summary>
		/// <param name="pId"></param>
		public virtual void Delete(Int32? pId)
		{		
			DbCommand cmd = null;

			try
			{
				cmd = GetDeleteCommand();
				cmd.Parameters[Parameters.Id.ParameterName].Value = pId;

				cmd.Connection.Open();
				// The affected-row count is discarded, so deleting an id that does not exist
				// raises nothing here.
				cmd.ExecuteNonQuery();
			}
			catch (Exception exc)
			{
				throw new DataAccessException(exc.Message, exc);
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

		#region FindByData
		/// <summary>
		/// Get instances by properties
		/// </summary>
		/// <param name="pRequestItem"></param>
		/// <returns></returns>
		public virtual List<RequestItemVO> FindByData(RequestItemVO pRequestItem)
		{
			// Every property of pRequestItem is sent as a parameter; which of them act as filters
			// is decided inside the procedure.
			DbCommand cmd = null;
            List<RequestItemVO> result = null;

			try
			{
				cmd = GetFindByDataCommand();

				cmd.Parameters[Parameters.Id.ParameterName].Value = pRequestItem.Id;

				// Unlike Save, Request is optional here. Both references are unwrapped to their Id
				// only when present, otherwise their parameters keep their initial values.
				if (pRequestItem.Request != null)
				{
					cmd.Parameters[Parameters.Request.ParameterName].Value = pRequestItem.Request.Id;
				}

				if (pRequestItem.SqlEntity != null)
				{
					cmd.Parameters[Parameters.SqlEntity.ParameterName].Value = pRequestItem.SqlEntity.Id;
				}

				cmd.Parameters[Parameters.ID_0001_REF.ParameterName].Value = pRequestItem.ID_0001_REF;
				cmd.Parameters[Parameters.ID_0001_CHANGEDATE.ParameterName].Value = pRequestItem.ID_0001_CHANGEDATE;
				cmd.Parameters[Parameters.Data.ParameterName].Value = pRequestItem.Data;
				cmd.Parameters[Parameters.Order.ParameterName].Value = pRequestItem.Order;

				cmd.Connection.Open();
				DbDataReader reader = cmd.ExecuteReader();

				// As in List, the result is null when nothing matches.
				if (reader.HasRows)
				{
				    result = new List<RequestItemVO>();
                    
                    while(reader.Read())
					{
						RequestItemVO item = GetPopulatedVO(reader);
                        result.Add(item);
                    }
				}

				return result;
			}
			catch (Exception exc)
			{
				throw new DataAccessException(exc.Message, exc);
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

		#region GetPopulatedVO
		/// <summary>
		/// Builds a value object from the reader's current row by reading fixed column names. Every
		/// read method in this class uses it.
		/// </summary>
		internal RequestItemVO GetPopulatedVO(DbDataReader pReader)
		{
			RequestItemVO response = new RequestItemVO();

			response.Id = (Int32?) pReader["ID_0509"];
			// Request gets a RequestVO that carries only the id; the rest of the request is not
			// loaded here.
			response.Request = new RequestVO((Int32?) pReader["ID_0501_REQUEST"]);

			// The SQLENTITY column is the only one checked for DBNull. A null there still produces
			// a SqlEntityVO with a null id, so SqlEntity is never null after loading.
			if (pReader["ID_0505_SQLENTITY"] != DBNull.Value)
			{
				response.SqlEntity = new SqlEntityVO((Int32?) pReader["ID_0505_SQLENTITY"]);
			}
			else
			{
				response.SqlEntity = new SqlEntityVO(null);
			}

			// These casts, like the id casts above, expect non-null values; a DBNull in any of
			// these columns makes the cast throw InvalidCastException.
			response.ID_0001_REF = (Guid?) pReader["ID_0001_REF"];
			response.ID_0001_CHANGEDATE = (DateTime?) pReader["ID_0001_CHANGEDATE"];
			response.Data = (string) pReader["DATA_0509"];
			response.Order = (Int32?) pReader["ORDER_0509"];

			// Set last, after every field has been assigned from the row.
			response.IsLoaded = true;

			return response;
		}
		#endregion

		#region GetSaveCommand
		/// <summary>
		/// Builds the save command on a new connection from GetConnection. The connection is not
		/// opened here; Save opens it after filling the parameters.
		/// </summary>
		protected virtual DbCommand GetSaveCommand()
		{
			DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;			
			cmd.CommandText = "dbo.proc_T4509_REQUESTITEM_Save";
 
			// Adds all seven column parameters; Save then fills them and switches Id to
			// InputOutput.
			CreateParameters(cmd);

			return cmd;
		}
		#endregion
		
		#region GetDeleteCommand
		protected virtual DbCommand GetDeleteCommand()
		{
			DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;			
			cmd.CommandText = "dbo.proc_T4509_REQUESTITEM_Delete";

			// Delete and FindById send only the Id parameter.
			cmd.Parameters.Add(Parameters.Id);
			cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
			cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
			
			return cmd;
		}
		#endregion

		#region GetListCommand
		/// <summary>
		/// Returns a command with no parameters. ListByRequestId and ListByBatchId reuse it,
		/// replace the procedure name and add their own parameter.
		/// </summary>
		protected virtual DbCommand GetListCommand()
		{
			DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;	
			cmd.CommandText = "dbo.proc_T4509_REQUESTITEM_List";
			
 			return cmd;
		}
		#endregion
		
		#region GetFindByIdCommand
		protected virtual DbCommand GetFindByIdCommand()
		{
			DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;			
			cmd.CommandText = "dbo.proc_T4509_REQUESTITEM_FindById";

			cmd.Parameters.Add(Parameters.Id);
			cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
			cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
			
			return cmd;
		}
		#endregion
		
		#region GetFindByDataCommand
		/// <summary>
		/// Declares the same seven parameters as CreateParameters, in the same order, so FindByData
		/// can fill them exactly as Save does.
		/// </summary>
		protected virtual DbCommand GetFindByDataCommand()
		{
			DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
			cmd.CommandType = CommandType.StoredProcedure;			
			cmd.CommandText = "dbo.proc_T4509_REQUESTITEM_FindByData";

			cmd.Parameters.Add(Parameters.Id);
			cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
			cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
	
			cmd.Parameters.Add(Parameters.Request);
			cmd.Parameters[Parameters.Request.ParameterName].SourceColumn = ColumnNames.Request;
			cmd.Parameters[Parameters.Request.ParameterName].SourceVersion = DataRowVersion.Current;

			cmd.Parameters.Add(Parameters.SqlEntity);
			cmd.Parameters[Parameters.SqlEntity.ParameterName].SourceColumn = ColumnNames.SqlEntity;
			cmd.Parameters[Parameters.SqlEntity.ParameterName].SourceVersion = DataRowVersion.Current;

			cmd.Parameters.Add(Parameters.ID_0001_REF);
			cmd.Parameters[Parameters.ID_0001_REF.ParameterName].SourceColumn = ColumnNames.ID_0001_REF;
			cmd.Parameters[Parameters.ID_0001_REF.ParameterName].SourceVersion = DataRowVersion.Current;

			cmd.Parameters.Add(Parameters.ID_0001_CHANGEDATE);
			cmd.Parameters[Parameters.ID_0001_CHANGEDATE.ParameterName].SourceColumn = ColumnNames.ID_0001_CHANGEDATE;
			cmd.Parameters[Parameters.ID_0001_CHANGEDATE.ParameterName].SourceVersion = DataRowVersion.Current;
	
			cmd.Parameters.Add(Parameters.Data);
			cmd.Parameters[Parameters.Data.ParameterName].SourceColumn = ColumnNames.Data;
			cmd.Parameters[Parameters.Data.ParameterName].SourceVersion = DataRowVersion.Current;
	
			cmd.Parameters.Add(Parameters.Order);
			cmd.Parameters[Parameters.Order.ParameterName].SourceColumn = ColumnNames.Order;
			cmd.Parameters[Parameters.Order.ParameterName].SourceVersion = DataRowVersion.Current;
	
			return cmd;
		}
		#endregion

		#region CreateParameters
		/// <summary>
		/// Each Parameters property returns a new SqlParameter, so every Add receives its own
		/// instance; a SqlParameter already in another command's collection cannot be added again.
		/// The indexer then finds the parameter by name to set SourceColumn and SourceVersion.
		/// </summary>
		protected virtual void CreateParameters(DbCommand cmd)
		{

			cmd.Parameters.Add(Parameters.Id);
			cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
			cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
	
			cmd.Parameters.Add(Parameters.Request);
			cmd.Parameters[Parameters.Request.ParameterName].SourceColumn = ColumnNames.Request;
			cmd.Parameters[Parameters.Request.ParameterName].SourceVersion = DataRowVersion.Current;

			cmd.Parameters.Add(Parameters.SqlEntity);
			cmd.Parameters[Parameters.SqlEntity.ParameterName].SourceColumn = ColumnNames.SqlEntity;
			cmd.Parameters[Parameters.SqlEntity.ParameterName].SourceVersion = DataRowVersion.Current;

			cmd.Parameters.Add(Parameters.ID_0001_REF);
			cmd.Parameters[Parameters.ID_0001_REF.ParameterName].SourceColumn = ColumnNames.ID_0001_REF;
			cmd.Parameters[Parameters.ID_0001_REF.ParameterName].SourceVersion = DataRowVersion.Current;

			cmd.Parameters.Add(Parameters.ID_0001_CHANGEDATE);
			cmd.Parameters[Parameters.ID_0001_CHANGEDATE.ParameterName].SourceColumn = ColumnNames.ID_0001_CHANGEDATE;
			cmd.Parameters[Parameters.ID_0001_CHANGEDATE.ParameterName].SourceVersion = DataRowVersion.Current;
	
			cmd.Parameters.Add(Parameters.Data);
			cmd.Parameters[Parameters.Data.ParameterName].SourceColumn = ColumnNames.Data;
			cmd.Parameters[Parameters.Data.ParameterName].SourceVersion = DataRowVersion.Current;
	
			cmd.Parameters.Add(Parameters.Order);
			cmd.Parameters[Parameters.Order.ParameterName].SourceColumn = ColumnNames.Order;
			cmd.Parameters[Parameters.Order.ParameterName].SourceVersion = DataRowVersion.Current;
		}
		#endregion 

		#endregion

		#region Columns

		/// <summary>
		/// Column names used as SourceColumn on the parameters; they match the literals
		/// GetPopulatedVO reads from the reader.
		/// </summary>
		public class ColumnNames
		{
			public const string Id = "ID_0509";
			
			public const string Request = "ID_0501_REQUEST";
			
			public const string SqlEntity = "ID_0505_SQLENTITY";
			
			public const string ID_0001_REF = "ID_0001_REF";
			public const string ID_0001_CHANGEDATE = "ID_0001_CHANGEDATE";
			public const string Data = "DATA_0509";
			public const string Order = "ORDER_0509";
		}	

		#endregion
		
		#region Parameters

		/// <summary>
		/// Factories for typed parameters. Size 0 leaves the length to be inferred from the value.
		/// Reading ParameterName elsewhere also builds a new instance, which is used only for its
		/// name.
		/// </summary>
		protected class Parameters
		{
			public static SqlParameter Id
			{
				get { return new SqlParameter("@ID_0509", SqlDbType.Int, 0); }
			}

			public static SqlParameter Request
			{
				get { return new SqlParameter("@ID_0501_REQUEST", SqlDbType.Int, 0); }
			}

			public static SqlParameter SqlEntity
			{
				get { return new SqlParameter("@ID_0505_SQLENTITY", SqlDbType.Int, 0); }
			}

			public static SqlParameter ID_0001_REF
			{
				get { return new SqlParameter("@ID_0001_REF", SqlDbType.UniqueIdentifier, 0); }
			}

			public static SqlParameter ID_0001_CHANGEDATE
			{
				get { return new SqlParameter("@ID_0001_CHANGEDATE", SqlDbType.DateTime, 0); }
			}

			public static SqlParameter Data
			{
				get { return new SqlParameter("@DATA_0509", SqlDbType.Xml, 0); }
			}

			public static SqlParameter Order
			{
				get { return new SqlParameter("@ORDER_0509", SqlDbType.Int, 0); }
			}

			/// <summary>
			/// Batch is not part of CreateParameters; only ListByBatchId adds it.
			/// </summary>
			public static SqlParameter Batch
			{
				get { return new SqlParameter("@ID_0510_BATCH", SqlDbType.Int, 0); }
			}

		}	 

		#endregion 

		#region instance
		/// <summary>
		/// Backing field for Instance; it is created on first access and then reused.
		/// </summary>
		protected static RequestItemDO _instance;

		/// <summary>
		/// The singleton instance
		/// </summary>
		public static RequestItemDO Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new RequestItemDO();	 
				}		 
				return _instance;
			}
		}

		/// <summary>
		/// Protected constructor to avoid direct instantiation
		/// </summary>
		protected RequestItemDO()
		{
		}
		#endregion


		#region ListByRequestId

		/// <summary>
		/// Lists the items of one request. The result starts as an empty list, so no matches gives
		/// an empty list, never null.
		/// </summary>
		public List<RequestItemVO> ListByRequestId(int requestId)
		{
			List<RequestItemVO> result = new List<RequestItemVO>();
			DbCommand cmd = null;

			try
			{
				cmd = GetListCommand();
				// Only the connection and stored-procedure type are kept from GetListCommand; the
				// procedure name is replaced.
				cmd.CommandText = "dbo.proc_T4509_REQUESTITEM_ListByRequestId";

				cmd.Parameters.Add(Parameters.Request);
				cmd.Parameters[Parameters.Request.ParameterName].SourceColumn = ColumnNames.Request;
				cmd.Parameters[Parameters.Request.ParameterName].SourceVersion = DataRowVersion.Current;
				// requestId is a plain int, so this parameter always carries a value.
				cmd.Parameters[Parameters.Request.ParameterName].Value = requestId;

				cmd.Connection.Open();

				DbDataReader reader = cmd.ExecuteReader();

				if (reader.HasRows)
				{
					while (reader.Read())
					{
						result.Add(GetPopulatedVO(reader));
					}
				}

				return result;
			}
			catch (Exception exc)
			{
				throw new DataAccessException(exc.Message, exc);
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

		#region ListByBatchId

		/// <summary>
		/// Lists the items of one batch by sending batchId as the batch parameter. As with
		/// ListByRequestId, no matches gives an empty list.
		/// </summary>
		public List<RequestItemVO> ListByBatchId(int batchId)
		{
			List<RequestItemVO> result = new List<RequestItemVO>();
			DbCommand cmd = null;

			try
			{
				cmd = GetListCommand();
				cmd.CommandText = "dbo.proc_T4509_REQUESTITEM_ListByBatchId";

				cmd.Parameters.Add(Parameters.Batch);
				cmd.Parameters[Parameters.Batch.ParameterName].SourceVersion = DataRowVersion.Current;
				cmd.Parameters[Parameters.Batch.ParameterName].Value = batchId;

				cmd.Connection.Open();

				DbDataReader reader = cmd.ExecuteReader();

				if (reader.HasRows)
				{
					while (reader.Read())
					{
						result.Add(GetPopulatedVO(reader));
					}
				}

				return result;
			}
			catch (Exception exc)
			{
				throw new DataAccessException(exc.Message, exc);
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
	}
}
