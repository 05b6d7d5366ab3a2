/*
 * Reads and writes batch modification script records through stored procedures and turns each
 * result row into a BatchModificationScriptVO. Every public operation follows the same path: a
 * protected Get...Command method builds a stored-procedure command on a connection obtained from
 * the base class, and the public method fills in parameter values from its arguments. It then
 * opens the connection, executes, and disposes the connection in a finally block. Parameter
 * definitions come from the nested Parameters class, and rows are mapped by GetPopulatedVO using
 * the same column names listed in ColumnNames. Any failure is rethrown as DataAccessException,
 * carrying the original message and the original exception.
 */
using Welvolor.Dalnetix.AdminTool.VO;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
   public class BatchModificationScriptDO : DataAccessBase
   {       
       #region Fields
       /// <summary>
       /// Backing field for Instance; because it is protected, a subclass can store its own object
       /// here and Instance will then return that object.
       /// </summary>
       protected static BatchModificationScriptDO _instance = null;
       #endregion

       #region Properties
       public static BatchModificationScriptDO Instance
       {
         get
         {
           // Created on first access; later calls return the same object, which keeps no per-call
           // state because each operation builds its own command and connection.
           if (_instance == null)
           {
             _instance = new BatchModificationScriptDO();
           }
           return _instance;
         }     
       }
       #endregion

       #region Constructors
       /// <summary>
       /// Protected, so outside code goes through Instance while subclasses can still override the
       /// virtual members.
       /// </summary>
       protected BatchModificationScriptDO() : base()
       { 
       }
       #endregion
       
       #region Public Methods

       /// <summary>
       /// Saves the BatchModificationScript. 
       /// </summary>
       /// <param name="pBatchModificationScript"></param>
       public virtual void Save(BatchModificationScriptVO pBatchModificationScript)
       {
          // Declared outside the try so the finally block can still reach the connection when
          // building or executing the command fails.
          DbCommand cmd = null;
          
          try
          {        
            cmd = this.GetSaveCommand();
            // InputOutput lets the procedure hand a value back through the id parameter, and that
            // value is read into the VO after execution. A null Id is sent as an explicit SQL NULL
            // through DBNull.Value rather than left as a null Value.
            cmd.Parameters[Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
            cmd.Parameters[Parameters.Id.ParameterName].Value = (object)pBatchModificationScript.Id ?? DBNull.Value;
            // Batch must be set here; a null Batch throws at this line and reaches the caller as a
            // DataAccessException.
            cmd.Parameters[Parameters.Batch.ParameterName].Value = pBatchModificationScript.Batch.Id;                                         
            cmd.Parameters[Parameters.Script.ParameterName].Value = pBatchModificationScript.Script;                                         
            cmd.Parameters[Parameters.ChangeDate.ParameterName].Value = pBatchModificationScript.ChangeDate;                                         
            cmd.Parameters[Parameters.ChangeUser.ParameterName].Value = pBatchModificationScript.ChangeUser;                                         
                 
            cmd.Connection.Open();
            cmd.ExecuteNonQuery();
            // With 'as int?', a DBNull or non-integer value coming back becomes null instead of
            // throwing, so the VO's Id is null whenever the procedure returns no id.
            pBatchModificationScript.Id = cmd.Parameters[Parameters.Id.ParameterName].Value as int?;
          }
          catch (Exception e)
          {
             // Wraps every failure, from a missing Batch to a connection that will not open,
             // keeping the message and passing the original as the inner exception.
             throw new DataAccessException(e.Message, e);
          }
          finally
          {
             // cmd is still null if GetSaveCommand itself failed; disposing the connection closes
             // it whether or not the command ran.
             if (cmd != null && cmd.Connection != null)
             {
                cmd.Connection.Dispose();
             }
          } 
       }
       


       /// <summary>
       /// Lists the BatchModificationScript.
       /// </summary>
       /// <returns>L<List<BatchModificationScriptVO></returns>
       public virtual List<BatchModificationScriptVO> List()
       {
          // Stays null unless the reader reports rows, so an empty result gives null rather than
          // an empty list and callers must check for it.
          List<BatchModificationScriptVO> collection = null;
          DbCommand cmd = null;
          DbDataReader dr = null;
          
          try
          {
             cmd = this.GetListCommand();
             
             cmd.Connection.Open();
             dr = cmd.ExecuteReader();
             
             if (dr.HasRows)
             {
                collection = new List<BatchModificationScriptVO>(); 
                while(dr.Read())
                {
                   // Each row becomes a loaded VO while the reader is positioned on it.
                   BatchModificationScriptVO batchModificationScript = GetPopulatedVO(dr);
                   collection.Add(batchModificationScript);
                }
             }
             // The list is fully built from the reader before the finally block disposes the
             // connection.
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
       /// Finds the BatchModificationScript by its id.
       /// </summary>
       /// <param name="pId"></param>
       /// <returns>BatchModificationScriptVO</returns>
       public virtual BatchModificationScriptVO FindById(int? pId)
       {
          // Returned as null when no row matches the id.
          BatchModificationScriptVO batchModificationScript = null;

          DbCommand cmd = null;
          DbDataReader dr = null;
          
          try
          {
             cmd = this.GetFindByIdCommand();
             cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
             
             cmd.Connection.Open();
             dr = cmd.ExecuteReader();
             // Only the first row is mapped; any further rows the procedure returns are ignored.
             if (dr.HasRows && dr.Read())
             {
                batchModificationScript = GetPopulatedVO(dr);
             }
             return batchModificationScript;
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
       /// Deletes the BatchModificationScript.
       /// </summary>
       /// <param name="pId"></param>
       public virtual void Delete(int? pId)
       {
          DbCommand cmd = null;
          
          try
          {        
            cmd = this.GetDeleteCommand();
            // The delete command carries the id alone.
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
       /// Finds the BatchModificationScript by data.
       /// </summary>
       /// <param name="pBatchModificationScript"></param>
       /// <returns>List<BatchModificationScriptVO></returns>
       public virtual List<BatchModificationScriptVO> FindByData(BatchModificationScriptVO pBatchModificationScript)
       {
          DbCommand cmd = null;
          List<BatchModificationScriptVO> collection = null;
          
          try
          {        
            cmd = this.GetFindByDataCommand();
            // Unlike Save, a null Id is left as a null Value rather than DBNull.Value; SqlClient
            // does not send such a parameter, so the procedure's default for it applies.
            cmd.Parameters[Parameters.Id.ParameterName].Value = pBatchModificationScript.Id;                                         
            // Batch is optional here: with no batch, the batch parameter keeps a null Value and is
            // likewise not sent.
            if (pBatchModificationScript.Batch != null)
            {
              cmd.Parameters[Parameters.Batch.ParameterName].Value = pBatchModificationScript.Batch.Id;                                         
            }
            cmd.Parameters[Parameters.Script.ParameterName].Value = pBatchModificationScript.Script;                                         
            cmd.Parameters[Parameters.ChangeDate.ParameterName].Value = pBatchModificationScript.ChangeDate;                                         
            cmd.Parameters[Parameters.ChangeUser.ParameterName].Value = pBatchModificationScript.ChangeUser;                                         
                 
            cmd.Connection.Open();
            DbDataReader dr = cmd.ExecuteReader();
            // Same empty-result rule as List: null when no rows come back.
            if (dr.HasRows)
             {
                collection = new List<BatchModificationScriptVO>();
                while(dr.Read())
                {
                   BatchModificationScriptVO batchModificationScript = GetPopulatedVO(dr);
                   collection.Add(batchModificationScript);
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
       /// Maps the reader's current row to a VO marked IsLoaded, so Read must already have
       /// positioned the reader. The direct casts expect non-NULL values in every column read, and
       /// Batch is a new BatchVO built from the batch id alone.
       /// </summary>
       internal BatchModificationScriptVO GetPopulatedVO(DbDataReader pReader)
       {
          return new BatchModificationScriptVO { IsLoaded = true,  
              Id= (int?) pReader["ID_0525"],
              Batch = new BatchVO((int?)pReader["ID_0510_BATCH"]),
              Script=(string) pReader["SCRIPT_0525"],
              ChangeDate= (DateTime?) pReader["CHANGEDATE_0535"],
              ChangeUser= (string) pReader["CHANGEUSER_0535"]
          };
       }
       #endregion

       #region Protected Methods

       /// <summary>
       /// Save command carrying all five parameters from CreateParameters; Save sets their values
       /// and the id's direction.
       /// </summary>
       protected virtual DbCommand GetSaveCommand()
       {
          DbConnection connection = this.GetConnection();
          DbCommand cmd = DbFactory.CreateCommand();
          cmd.Connection = connection;
          cmd.CommandType = CommandType.StoredProcedure;
          cmd.CommandText = ("dbo.proc_T4525_BATCHMODIFICATIONSCRIPT_Save");
          this.CreateParameters(cmd); 
          return cmd; 
       }

       /// <summary>
       /// The delete, find-by-id and find-by-data commands add only the parameters their procedure
       /// takes, and the list command adds none.
       /// </summary>
       protected virtual DbCommand GetDeleteCommand()
       {
          DbConnection connection = this.GetConnection();
          DbCommand cmd = DbFactory.CreateCommand();
          cmd.Connection = connection;
          cmd.CommandType = CommandType.StoredProcedure;
          cmd.CommandText = ("dbo.proc_T4525_BATCHMODIFICATIONSCRIPT_Delete");
          // Each access to Parameters.Id builds a new SqlParameter, so this command owns its own
          // instance, and the next lines find it again by ParameterName.
          cmd.Parameters.Add(Parameters.Id);
          // SourceColumn and SourceVersion tie the parameter to a DataRow column for
          // adapter-driven updates; the Execute calls in this class use the Value set by the
          // caller instead.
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
          cmd.CommandText = ("dbo.proc_T4525_BATCHMODIFICATIONSCRIPT_List");
          return cmd; 
       }

       protected virtual DbCommand GetFindByIdCommand()
       {
          DbConnection connection = this.GetConnection();
          DbCommand cmd = DbFactory.CreateCommand();
          cmd.Connection = connection;
          cmd.CommandType = CommandType.StoredProcedure;
          cmd.CommandText = ("dbo.proc_T4525_BATCHMODIFICATIONSCRIPT_FindById");
          cmd.Parameters.Add(Parameters.Id);
          cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
          cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
          return cmd; 
       }

       /// <summary>
       /// Adds the same five parameters as CreateParameters, written out inline.
       /// </summary>
       protected virtual DbCommand GetFindByDataCommand()
       {
          DbConnection connection = this.GetConnection();
          DbCommand cmd = DbFactory.CreateCommand();
          cmd.Connection = connection;
          cmd.CommandType = CommandType.StoredProcedure;
          cmd.CommandText = ("dbo.proc_T4525_BATCHMODIFICATIONSCRIPT_FindByData");
          cmd.Parameters.Add(Parameters.Id);
          cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
          cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
          cmd.Parameters.Add(Parameters.Batch);
          cmd.Parameters[Parameters.Batch.ParameterName].SourceColumn = ColumnNames.Batch;
          cmd.Parameters[Parameters.Batch.ParameterName].SourceVersion = DataRowVersion.Current;
          cmd.Parameters.Add(Parameters.Script);
          cmd.Parameters[Parameters.Script.ParameterName].SourceColumn = ColumnNames.Script;
          cmd.Parameters[Parameters.Script.ParameterName].SourceVersion = DataRowVersion.Current;
          cmd.Parameters.Add(Parameters.ChangeDate);
          cmd.Parameters[Parameters.ChangeDate.ParameterName].SourceColumn = ColumnNames.ChangeDate;
          cmd.Parameters[Parameters.ChangeDate.ParameterName].SourceVersion = DataRowVersion.Current;
          cmd.Parameters.Add(Parameters.ChangeUser);
          cmd.Parameters[Parameters.ChangeUser.ParameterName].SourceColumn = ColumnNames.ChangeUser;
          cmd.Parameters[Parameters.ChangeUser.ParameterName].SourceVersion = DataRowVersion.Current;
          return cmd; 
       } 

       /// <summary>
       /// Used by GetSaveCommand; adds the five parameters in the same order as ColumnNames.
       /// </summary>
       protected virtual void CreateParameters(DbCommand cmd)
       {         
            
          cmd.Parameters.Add(Parameters.Id);           
          cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
          cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
          cmd.Parameters.Add(Parameters.Batch);           
          cmd.Parameters[Parameters.Batch.ParameterName].SourceColumn = ColumnNames.Batch;
          cmd.Parameters[Parameters.Batch.ParameterName].SourceVersion = DataRowVersion.Current;
          cmd.Parameters.Add(Parameters.Script);           
          cmd.Parameters[Parameters.Script.ParameterName].SourceColumn = ColumnNames.Script;
          cmd.Parameters[Parameters.Script.ParameterName].SourceVersion = DataRowVersion.Current;
          cmd.Parameters.Add(Parameters.ChangeDate);           
          cmd.Parameters[Parameters.ChangeDate.ParameterName].SourceColumn = ColumnNames.ChangeDate;
          cmd.Parameters[Parameters.ChangeDate.ParameterName].SourceVersion = DataRowVersion.Current;
          cmd.Parameters.Add(Parameters.ChangeUser);           
          cmd.Parameters[Parameters.ChangeUser.ParameterName].SourceColumn = ColumnNames.ChangeUser;
          cmd.Parameters[Parameters.ChangeUser.ParameterName].SourceVersion = DataRowVersion.Current;             
       }
       #endregion
       
       #region Parameters Class

       
       /// <summary>
       /// Each property returns a new SqlParameter, because one parameter object can belong to only
       /// one command's collection at a time. Each name is the column name prefixed with '@'.
       /// </summary>
       protected class Parameters
       {             
          public static SqlParameter Id
          {
              // A size of 0 has no effect on fixed-length types such as Int and DateTime; only
              // ChangeUser is given a length, 50.
              get { return new SqlParameter("@ID_0525", SqlDbType.Int, 0); }
          }
          public static SqlParameter Batch
          {
              get { return new SqlParameter("@ID_0510_BATCH", SqlDbType.Int, 0); }
          }
          public static SqlParameter Script
          {
              get { return new SqlParameter("@SCRIPT_0525", SqlDbType.NText, 0); }
          }
          public static SqlParameter ChangeDate
          {
              get { return new SqlParameter("@CHANGEDATE_0535", SqlDbType.DateTime, 0); }
          }
          public static SqlParameter ChangeUser
          {
              get { return new SqlParameter("@CHANGEUSER_0535", SqlDbType.NVarChar, 50); }
          }
       }

       /// <summary>
       /// Column names read from result rows and assigned as SourceColumn; unlike Parameters this
       /// class is public, so other code can refer to the same names.
       /// </summary>
       public class ColumnNames
       {
          public const string Id = "ID_0525";
          public const string Batch = "ID_0510_BATCH";
          public const string Script = "SCRIPT_0525";
          public const string ChangeDate = "CHANGEDATE_0535";
          public const string ChangeUser = "CHANGEUSER_0535";
       }
       #endregion
    }
}
