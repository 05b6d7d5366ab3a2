/*
 * Stores and loads batch status records (name, description, key) through stored procedures and
 * maps result rows to BatchStatusVO. A protected builder creates a stored-procedure command on a
 * connection from the base class, and the public method assigns parameter values. It then opens
 * the connection, executes, and disposes the connection in finally, while GetPopulatedVO turns
 * each row into an object. Errors of any kind surface as DataAccessException with the original
 * exception inside.
 */
using Welvolor.Dalnetix.AdminTool.VO;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
   public class BatchStatusDO : DataAccessBase
   {       
       #region Fields
       /// <summary>
       /// Held for Instance; a subclass may assign its own object here.
       /// </summary>
       protected static BatchStatusDO _instance = null;
       #endregion

       #region Properties
       public static BatchStatusDO Instance
       {
         get
         {
           // Created on first use; every later call shares this one object, which keeps no
           // per-call state.
           if (_instance == null)
           {
             _instance = new BatchStatusDO();
           }
           return _instance;
         }     
       }
       #endregion

       #region Constructors
       /// <summary>
       /// Protected: callers use Instance, while subclasses can extend the class and override its
       /// virtual methods.
       /// </summary>
       protected BatchStatusDO() : base()
       { 
       }
       #endregion
       
       #region Public Methods

       /// <summary>
       /// Saves the BatchStatus. 
       /// </summary>
       /// <param name="pBatchStatus"></param>
       public virtual void Save(BatchStatusVO pBatchStatus)
       {
          // Kept outside the try so the finally block can dispose the connection.
          DbCommand cmd = null;
          
          try
          {        
            cmd = this.GetSaveCommand();
            // A null Id stays a null Value here, not DBNull.Value. Value and Direction may be set
            // in either order since both apply at execution, and InputOutput lets the procedure
            // return the id.
            cmd.Parameters[Parameters.Id.ParameterName].Value = pBatchStatus.Id;
            cmd.Parameters[Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
            cmd.Parameters[Parameters.Name.ParameterName].Value = pBatchStatus.Name;
            cmd.Parameters[Parameters.Description.ParameterName].Value = pBatchStatus.Description;
            cmd.Parameters[Parameters.Key.ParameterName].Value = pBatchStatus.Key;
            cmd.Connection.Open();
            cmd.ExecuteNonQuery();
            // A direct cast rather than 'as': the returned value must be an integer, and a DBNull
            // here throws, which the catch turns into a DataAccessException.
            pBatchStatus.Id = (int?) cmd.Parameters[Parameters.Id.ParameterName].Value;
          }
          catch (Exception e)
          {
            // Keeps the original message and passes the caught exception as the inner one.
            throw new DataAccessException(e.Message, e);
          }
          finally
          {
             // cmd is null if building the command failed; disposing the connection also closes
             // it.
             if (cmd != null && cmd.Connection != null)
             {
                cmd.Connection.Dispose();
             }
          } 
       }
       
       /// <summary>
       /// Lists the BatchStatus.
       /// </summary>
       /// <returns>L<List<BatchStatusVO></returns>
       public virtual List<BatchStatusVO> List()
       {
          // Stays null, not an empty list, when the procedure returns no rows.
          List<BatchStatusVO> collection = null;
          DbCommand cmd = null;
          DbDataReader dr = null;
          
          try
          {
             cmd = this.GetListCommand();
             
             cmd.Connection.Open();
             dr = cmd.ExecuteReader();
             
             if (dr.HasRows)
             {
                collection = new List<BatchStatusVO>(); 
                while(dr.Read())
                {
                   // One loaded VO per row, added in the order the procedure returns them.
                   BatchStatusVO batchStatus = GetPopulatedVO(dr);
                   collection.Add(batchStatus);
                }
             }
             return collection;
          }
          catch (Exception e)
          {
              throw new DataAccessException(e.Message, e);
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
       /// Finds the BatchStatus by its id.
       /// </summary>
       /// <param name="pId"></param>
       /// <returns>BatchStatusVO</returns>
       public virtual BatchStatusVO FindById(int? pId)
       {
          // Stays null when no status has this id.
          BatchStatusVO batchStatus = null;

          DbCommand cmd = null;
          DbDataReader dr = null;
          
          try
          {
             cmd = this.GetFindByIdCommand();
             cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
             
             cmd.Connection.Open();
             dr = cmd.ExecuteReader();
             // Reads only the first row; when the result is empty, HasRows short-circuits the Read
             // call.
             if (dr.HasRows && dr.Read())
             {
                batchStatus = GetPopulatedVO(dr);
             }
             return batchStatus;
          }
          catch (Exception e)
          {
              throw new DataAccessException(e.Message, e);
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
       /// Deletes the BatchStatus.
       /// </summary>
       /// <param name="pId"></param>
       public virtual void Delete(int? pId)
       {
          DbCommand cmd = null;
          
          try
          {        
            cmd = this.GetDeleteCommand();
            // The delete procedure receives only the id.
            cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
                 
            cmd.Connection.Open();
            cmd.ExecuteNonQuery();
          }
          catch (Exception e)
          {
              throw new DataAccessException(e.Message, e);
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
       /// Finds the BatchStatus by data.
       /// </summary>
       /// <param name="pBatchStatus"></param>
       /// <returns>List<BatchStatusVO></returns>
       public virtual List<BatchStatusVO> FindByData(BatchStatusVO pBatchStatus)
       {
          DbCommand cmd = null;
          List<BatchStatusVO> collection = null;
          
          try
          {        
            cmd = this.GetFindByDataCommand();
            // Each property goes in as it stands. A null property leaves its parameter with a null
            // Value, which SqlClient omits from the call, so the procedure's default applies.
            cmd.Parameters[Parameters.Id.ParameterName].Value = pBatchStatus.Id;                                         
            cmd.Parameters[Parameters.Name.ParameterName].Value = pBatchStatus.Name;                                         
            cmd.Parameters[Parameters.Description.ParameterName].Value = pBatchStatus.Description;                                         
            cmd.Parameters[Parameters.Key.ParameterName].Value = pBatchStatus.Key;                                         
                 
            cmd.Connection.Open();
            DbDataReader dr = cmd.ExecuteReader();
            // Same null-for-empty rule as List.
            if (dr.HasRows)
             {
                collection = new List<BatchStatusVO>();
                while(dr.Read())
                {
                   BatchStatusVO batchStatus = GetPopulatedVO(dr);
                   collection.Add(batchStatus);
                } 
             }
             return collection;       
          }
          catch (Exception e)
          {
              throw new DataAccessException(e.Message, e);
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
       /// Maps the current row to a loaded VO. Description is the only column checked for DBNull,
       /// and it becomes null; Id, Name and Key are cast directly and so must be non-NULL. The
       /// method is virtual so a subclass can replace the mapping.
       /// </summary>
       internal virtual BatchStatusVO GetPopulatedVO(DbDataReader pReader)
       {
          return new BatchStatusVO { IsLoaded = true,
              Id = (int?) pReader["ID_0511"],
              Name = (string) pReader["NAME_0511"],
              Description = (pReader["DESCRIPTION_0511"] == DBNull.Value ? null : (string) pReader["DESCRIPTION_0511"]),
              Key = (string) pReader["KEY_0511"]
          };
       }
       #endregion

       #region Protected Methods

       /// <summary>
       /// Save command carrying all four parameters from CreateParameters; Save fills in the values
       /// and the id's direction.
       /// </summary>
       protected virtual DbCommand GetSaveCommand()
       {
          DbConnection connection = this.GetConnection();
          DbCommand cmd = DbFactory.CreateCommand();
          cmd.Connection = connection;
          cmd.CommandType = CommandType.StoredProcedure;
          cmd.CommandText = ("dbo.proc_T4511_BATCHSTATUS_Save");
          this.CreateParameters(cmd); 
          return cmd; 
       }

       /// <summary>
       /// The delete and find-by-id commands take only the id parameter, and the list command takes
       /// none.
       /// </summary>
       protected virtual DbCommand GetDeleteCommand()
       {
          DbConnection connection = this.GetConnection();
          DbCommand cmd = DbFactory.CreateCommand();
          cmd.Connection = connection;
          cmd.CommandType = CommandType.StoredProcedure;
          cmd.CommandText = ("dbo.proc_T4511_BATCHSTATUS_Delete");
          // Each access to Parameters.Id yields a new SqlParameter, which the next lines find
          // again by its name.
          cmd.Parameters.Add(Parameters.Id);
          // SourceColumn and SourceVersion matter for adapter-based updates from a DataRow; the
          // calls here pass values directly.
          cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
          cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
          return cmd; 
       }
       protected virtual DbCommand GetListCommand()
       {
          DbConnection connection = this.GetConnection();
          DbCommand cmd = DbFactory.CreateCommand();
          cmd.Connection = connection;
          cmd.CommandType = CommandType.StoredProcedure;
          cmd.CommandText = ("dbo.proc_T4511_BATCHSTATUS_List");
          return cmd; 
       }

       protected virtual DbCommand GetFindByIdCommand()
       {
          DbConnection connection = this.GetConnection();
          DbCommand cmd = DbFactory.CreateCommand();
          cmd.Connection = connection;
          cmd.CommandType = CommandType.StoredProcedure;
          cmd.CommandText = ("dbo.proc_T4511_BATCHSTATUS_FindById");
          cmd.Parameters.Add(Parameters.Id);
          cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
          cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
          return cmd; 
       }

       /// <summary>
       /// Builds the same four parameters as CreateParameters, written out inline.
       /// </summary>
       protected virtual DbCommand GetFindByDataCommand()
       {
          DbConnection connection = this.GetConnection();
          DbCommand cmd = DbFactory.CreateCommand();
          cmd.Connection = connection;
          cmd.CommandType = CommandType.StoredProcedure;
          cmd.CommandText = ("dbo.proc_T4511_BATCHSTATUS_FindByData");
          cmd.Parameters.Add(Parameters.Id);
          cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
          cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
          cmd.Parameters.Add(Parameters.Name);
          cmd.Parameters[Parameters.Name.ParameterName].SourceColumn = ColumnNames.Name;
          cmd.Parameters[Parameters.Name.ParameterName].SourceVersion = DataRowVersion.Current;
          cmd.Parameters.Add(Parameters.Description);
          cmd.Parameters[Parameters.Description.ParameterName].SourceColumn = ColumnNames.Description;
          cmd.Parameters[Parameters.Description.ParameterName].SourceVersion = DataRowVersion.Current;
          cmd.Parameters.Add(Parameters.Key);
          cmd.Parameters[Parameters.Key.ParameterName].SourceColumn = ColumnNames.Key;
          cmd.Parameters[Parameters.Key.ParameterName].SourceVersion = DataRowVersion.Current;
          return cmd; 
       } 

       /// <summary>
       /// Used by GetSaveCommand only; adds the four parameters in ColumnNames order.
       /// </summary>
       protected virtual void CreateParameters(DbCommand cmd)
       {         
            
          cmd.Parameters.Add(Parameters.Id);           
          cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
          cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
          cmd.Parameters.Add(Parameters.Name);           
          cmd.Parameters[Parameters.Name.ParameterName].SourceColumn = ColumnNames.Name;
          cmd.Parameters[Parameters.Name.ParameterName].SourceVersion = DataRowVersion.Current;
          cmd.Parameters.Add(Parameters.Description);           
          cmd.Parameters[Parameters.Description.ParameterName].SourceColumn = ColumnNames.Description;
          cmd.Parameters[Parameters.Description.ParameterName].SourceVersion = DataRowVersion.Current;
          cmd.Parameters.Add(Parameters.Key);           
          cmd.Parameters[Parameters.Key.ParameterName].SourceColumn = ColumnNames.Key;
          cmd.Parameters[Parameters.Key.ParameterName].SourceVersion = DataRowVersion.Current;             
       }
       #endregion
       
       #region Parameters Class

       
       /// <summary>
       /// A new SqlParameter is returned on each access, since one instance cannot sit in two
       /// commands' collections; names are '@' plus the column name.
       /// </summary>
       protected class Parameters
       {             
          public static SqlParameter Id
          {
              get { return new SqlParameter("@ID_0511", SqlDbType.Int, 0); }
          }
          public static SqlParameter Name
          {
              // Name and Description allow up to 100 characters as VarChar and Key up to 50; Id's
              // size of 0 is ignored for Int.
              get { return new SqlParameter("@NAME_0511", SqlDbType.VarChar, 100); }
          }
          public static SqlParameter Description
          {
              get { return new SqlParameter("@DESCRIPTION_0511", SqlDbType.VarChar, 100); }
          }
          public static SqlParameter Key
          {
              get { return new SqlParameter("@KEY_0511", SqlDbType.VarChar, 50); }
          }
       }

       /// <summary>
       /// Column names read in GetPopulatedVO and set as SourceColumn on each parameter.
       /// </summary>
       public class ColumnNames
       {
          public const string Id = "ID_0511";
          public const string Name = "NAME_0511";
          public const string Description = "DESCRIPTION_0511";
          public const string Key = "KEY_0511";
       }
       #endregion
       
    }
}
