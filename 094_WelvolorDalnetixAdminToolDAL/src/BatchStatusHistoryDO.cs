/*
 * Reads and writes batch status history records through stored procedures. Each public method gets
 * a command from one of the protected Get*Command factories. A factory attaches the connection
 * from GetConnection and the named procedure, and where needed adds parameters built by the nested
 * Parameters class. The method then sets parameter values by name, opens the connection, runs the
 * command and maps each result row to a BatchStatusHistoryVO through GetPopulatedVO. Any
 * exception, including one raised while the command is built, is rethrown as a
 * DataAccessException, and the finally block disposes the connection whether the call succeeded or
 * failed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Welvolor.Dalnetix.AdminTool.VO;
using Microsoft.Data.SqlClient;
using System.Data.Common;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    /// <summary>
    /// DataObject.
    /// </summary>
    public class BatchStatusHistoryDO : DataAccessBase
    {


        #region business methods
        /// <summary>
        /// Instance.
        /// </summary>
        protected static BatchStatusHistoryDO _instance;

        /// <summary>
        /// Instance.
        /// </summary>
        public static BatchStatusHistoryDO Instance
        {
            // The instance is created on first read and then reused, so callers share one
            // instance. The constructor is protected, so code outside this class and its
            // subclasses can reach the object only through this property.
            get
            {
                if (_instance == null)
                {
                    _instance = new BatchStatusHistoryDO();
                }

                return _instance;
            }
        }

        protected BatchStatusHistoryDO() { /* nothing to do */ }

        #region List
        /// <summary>
        /// Create a list of BatchStatusHistoryVOs using the batch id
        /// </summary>
        /// <param name="batchId"></param>
        /// <returns></returns>
        public List<BatchStatusHistoryVO> ListByBatchId(int batchId)
        {
            // The list is created before the query runs, so a batch with no history gives an empty
            // list. List and FindByData instead return null when nothing matches.
            List<BatchStatusHistoryVO> list = new List<BatchStatusHistoryVO>();
            DbCommand dbCommand = null;
            try
            {
                // Reuses the plain list command for its connection and stored-procedure type, then
                // replaces the procedure name. The list command carries no parameters, so the
                // batch parameter is added here.
                dbCommand = this.GetListCommand();
                dbCommand.CommandText = "dbo.proc_T4512_BATCHSTATUSHISTORY_ListByBatchId";

                // Each Parameters getter builds a new SqlParameter. The indexer lookups below read
                // only the name from a throwaway instance and find the parameter added on this
                // line.
                dbCommand.Parameters.Add(BatchStatusHistoryDO.Parameters.Batch);
                dbCommand.Parameters[BatchStatusHistoryDO.Parameters.Batch.ParameterName].SourceColumn = ColumnNames.Batch;
                dbCommand.Parameters[BatchStatusHistoryDO.Parameters.Batch.ParameterName].SourceVersion = DataRowVersion.Current;
                // For example, batchId 42 is sent as @ID_0510_BATCH = 42, and each returned row
                // becomes one VO in reader order.
                dbCommand.Parameters[BatchStatusHistoryDO.Parameters.Batch.ParameterName].Value = batchId;

                // The connection is opened just before execution. The reader is not closed on its
                // own; disposing the connection in finally ends it.
                dbCommand.Connection.Open();
                DbDataReader dbDataReader = dbCommand.ExecuteReader();
                if (dbDataReader.HasRows)
                {
                    while (dbDataReader.Read())
                    {
                        BatchStatusHistoryVO vo = GetPopulatedVO(dbDataReader);
                        list.Add(vo);
                    }
                }

                return list;
            }
            catch (Exception ex)
            {
                // Every failure is wrapped here, including failures while building the command or
                // casting in GetPopulatedVO. The original exception is kept as the inner
                // exception.
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                // This check is needed because the command factory may throw before dbCommand is
                // assigned, leaving it null here.
                if (dbCommand != null && dbCommand.Connection != null)
                {
                    dbCommand.Connection.Dispose();
                }
            }
        }
        #endregion

        /// <summary>
        /// Save.
        /// </summary>
        /// <remarks>
        /// This is a straight save, no rules to validate or transaction (call within a transaction
        /// elsewhere.
        /// </remarks>
        /// <param name="pBatchStatusHistory"></param>
        public virtual void Save(BatchStatusHistoryVO pBatchStatusHistory)
        {
            DbCommand dbCommand = null;

            try
            {
                // GetSaveCommand has already added all five parameters through CreateParameters,
                // so each indexer lookup below finds its parameter by name. Without that, the
                // lookups would throw.
                dbCommand = this.GetSaveCommand();
                // InputOutput sends the VO's current Id, which may be null, and lets the procedure
                // hand a value back in the same parameter. That value is copied into the VO once
                // the procedure has run.
                dbCommand.Parameters[BatchStatusHistoryDO.Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
                dbCommand.Parameters[BatchStatusHistoryDO.Parameters.Id.ParameterName].Value = pBatchStatusHistory.Id;
                // Batch and BatchStatus are optional. When either reference is null, its parameter
                // keeps the null Value it was created with.
                if (pBatchStatusHistory.Batch != null)
                {
                    
                    dbCommand.Parameters[BatchStatusHistoryDO.Parameters.Batch.ParameterName].Value = pBatchStatusHistory.Batch.Id;
                }
                if (pBatchStatusHistory.BatchStatus != null)
                {
                    
                    dbCommand.Parameters[BatchStatusHistoryDO.Parameters.BatchStatus.ParameterName].Value = pBatchStatusHistory.BatchStatus.Id;
                }
                
                // User is read without a null check, so a VO with no User fails here before
                // anything is sent. The failure surfaces as a DataAccessException.
                dbCommand.Parameters[BatchStatusHistoryDO.Parameters.User.ParameterName].Value = pBatchStatusHistory.User.Id;
                dbCommand.Parameters[BatchStatusHistoryDO.Parameters.AddDate.ParameterName].Value = pBatchStatusHistory.AddDate;

                dbCommand.Connection.Open();
                dbCommand.ExecuteNonQuery();
                // The output value is read only after ExecuteNonQuery, because it exists only
                // after the procedure runs. For example, a VO saved with Id null gets whatever
                // integer the procedure wrote back; a missing value would fail the cast and be
                // wrapped like any other error.
                pBatchStatusHistory.Id = (int?)dbCommand.Parameters[BatchStatusHistoryDO.Parameters.Id.ParameterName].Value;
            }
            catch (Exception exception)
            {
                throw new DataAccessException(exception.Message, exception);
            }
            finally
            {
                if (dbCommand != null && dbCommand.Connection != null)
                {
                    dbCommand.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// List all objects.
        /// </summary>
        /// <returns>List of BatchStatusHistoryVO</returns>
        public virtual List<BatchStatusHistoryVO> List()
        {
            // The list stays null unless the reader has rows, so callers of List must handle null
            // rather than an empty list.
            List<BatchStatusHistoryVO> list = null;
            DbCommand dbCommand = null;

            try
            {
                dbCommand = this.GetListCommand();
                dbCommand.Connection.Open();
                // The reader is never closed separately; disposing the connection in finally
                // releases it.
                DbDataReader dbDataReader = dbCommand.ExecuteReader();

                if (dbDataReader.HasRows)
                {
                    list = new List<BatchStatusHistoryVO>();
                    while (dbDataReader.Read())
                    {
                        BatchStatusHistoryVO vo = GetPopulatedVO(dbDataReader);
                        list.Add(vo);
                    }
                }
                    
                return list;
            }
            catch (Exception exception)
            {
                throw new DataAccessException(exception.Message, exception);
            }
            finally
            {
                if (dbCommand != null && dbCommand.Connection != null)
                {
                    dbCommand.Connection.Dispose();
                }
            }
        }

        #endregion

        #region find methods
        /// <summary>
        /// Find a BatchStatusHistory by its unique identifier.
        /// </summary>
        /// <param name="pId">Unique identifier.</param>
        /// <returns>BatchStatusHistory populated with its associations or null.</returns>
        public virtual BatchStatusHistoryVO FindById(int? pId)
        {
            BatchStatusHistoryVO vo = null;
            DbCommand dbCommand = null;

            try
            {
                // The find-by-id command carries only @ID_0512, so the key is the only value set.
                dbCommand = this.GetFindByIdCommand();

                // A null pId is assigned as it stands; no check is made before the call.
                dbCommand.Parameters[BatchStatusHistoryDO.Parameters.Id.ParameterName].Value = pId;

                dbCommand.Connection.Open();
                DbDataReader dbDataReader = dbCommand.ExecuteReader();

                // Only the first row is mapped and any further rows are ignored. With no rows, vo
                // stays null and null is returned.
                if (dbDataReader.HasRows && dbDataReader.Read())
                {
                    vo = GetPopulatedVO(dbDataReader);
                }

                return vo;
            }
            catch (Exception exception)
            {
                throw new DataAccessException(exception.Message, exception);
            }
            finally
            {
                if (dbCommand != null && dbCommand.Connection != null)
                {
                    dbCommand.Connection.Dispose();
                }
            }
        }


        /// <summary>
        /// Delete.
        /// </summary>
        /// <param name="pId"></param>
        public virtual void Delete(int? pId)
        {
            DbCommand dbCommand = null;

            try
            {
                // The delete command has only the key parameter, so deletion is by @ID_0512 alone.
                dbCommand = this.GetDeleteCommand();

                dbCommand.Parameters[BatchStatusHistoryDO.Parameters.Id.ParameterName].Value = pId;

                dbCommand.Connection.Open();
                // The number of affected rows is not inspected, so deleting a missing id completes
                // without error.
                dbCommand.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                throw new DataAccessException(exception.Message, exception);
            }
            finally
            {
                if (dbCommand != null && dbCommand.Connection != null)
                {
                    dbCommand.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// FindByData.
        /// </summary>
        /// <param name="pBatchStatusHistory"></param>
        public virtual List<BatchStatusHistoryVO> FindByData(BatchStatusHistoryVO pBatchStatusHistory)
        {
            DbCommand dbCommand = null;
            List<BatchStatusHistoryVO> list = null;

            try
            {
                dbCommand = this.GetFindByDataCommand();
                // Id and AddDate are always assigned, even when null. Batch, BatchStatus and User
                // are set only when their reference is present; otherwise the parameter keeps its
                // null Value.
                dbCommand.Parameters[BatchStatusHistoryDO.Parameters.Id.ParameterName].Value = pBatchStatusHistory.Id;
                if (pBatchStatusHistory.Batch != null)
                {
                    
                    dbCommand.Parameters[BatchStatusHistoryDO.Parameters.Batch.ParameterName].Value = pBatchStatusHistory.Batch.Id;
                }
                if (pBatchStatusHistory.BatchStatus != null)
                {
                    
                    dbCommand.Parameters[BatchStatusHistoryDO.Parameters.BatchStatus.ParameterName].Value = pBatchStatusHistory.BatchStatus.Id;
                }
                if (pBatchStatusHistory.User != null)
                {
                    
                    dbCommand.Parameters[BatchStatusHistoryDO.Parameters.User.ParameterName].Value = pBatchStatusHistory.User.Id;
                }
                dbCommand.Parameters[BatchStatusHistoryDO.Parameters.AddDate.ParameterName].Value = pBatchStatusHistory.AddDate;

                dbCommand.Connection.Open();
                DbDataReader dbDataReader = dbCommand.ExecuteReader();

                    if (dbDataReader.HasRows)
                    {
                        // As with List, the result is null when nothing matches, and a new list
                        // only when at least one row came back.
                        list = new List<BatchStatusHistoryVO>();
                        while (dbDataReader.Read())
                        {
                            BatchStatusHistoryVO vo = GetPopulatedVO(dbDataReader);
                            list.Add(vo);
                        }
                    }
                    
                return list;
            }
            catch (Exception exception)
            {
                throw new DataAccessException(exception.Message, exception);
            }
            finally
            {
                if (dbCommand != null && dbCommand.Connection != null)
                {
                    dbCommand.Connection.Dispose();
                }
            }
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Maps the reader's current row to a VO holding only key references. Batch, BatchStatus
        /// and User carry just their ids, not loaded data, and IsLoaded is set to true. FindById,
        /// List, ListByBatchId and FindByData all depend on this method.
        /// </summary>
        internal BatchStatusHistoryVO GetPopulatedVO(DbDataReader pReader)
        {
            BatchStatusHistoryVO vo = new BatchStatusHistoryVO();
            // The key is cast without a DBNull check, and so are the user id and AddDate below.
            // Each row must therefore carry those three values, or the cast fails and the calling
            // method throws DataAccessException.
            vo.Id = (int?)pReader["ID_0512"];

            // A DBNull batch id still gives a BatchVO, built with a null id, so Batch is never
            // null on a populated VO. BatchStatus follows the same rule.
            if (pReader["ID_0510_BATCH"] != DBNull.Value)
            {
                vo.Batch = new BatchVO((int?)pReader["ID_0510_BATCH"]);
            }
            else
            {
                vo.Batch = new BatchVO(null);
            }
            if (pReader["ID_0511_BATCHSTATUS"] != DBNull.Value)
            {
                vo.BatchStatus = new BatchStatusVO((int?)pReader["ID_0511_BATCHSTATUS"]);
            }
            else
            {
                vo.BatchStatus = new BatchStatusVO(null); 
            }
            
            // This only creates a UserVO from the id. A null user column fails the cast above
            // before this is reached.
            vo.User = new UserVO((int?)pReader["ID_0090_USER"]);
            vo.AddDate = (DateTime?)pReader["ADDDATE_0512"];
            vo.IsLoaded = true;

            return vo;
        }

        #endregion

        #region sql
        protected virtual DbCommand GetSaveCommand()
        {
            DbConnection con = this.GetConnection();
            DbCommand command = DataAccessBase.DbFactory.CreateCommand();
            command.Connection = con;
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "dbo.proc_T4512_BATCHSTATUSHISTORY_Save";

            CreateParameters(command);

            return command;
        }

        /// <summary>
        /// Builds the delete command with only the key parameter. Delete sets its value from pId.
        /// </summary>
        protected virtual DbCommand GetDeleteCommand()
        {
            DbConnection con = this.GetConnection();
            DbCommand command = DataAccessBase.DbFactory.CreateCommand();
            command.Connection = con;
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "dbo.proc_T4512_BATCHSTATUSHISTORY_Delete";

            command.Parameters.Add(BatchStatusHistoryDO.Parameters.Id);
            command.Parameters[BatchStatusHistoryDO.Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            command.Parameters[BatchStatusHistoryDO.Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;

            return command;
        }

        /// <summary>
        /// Returns a command with no parameters. List runs it as is, and ListByBatchId reuses it
        /// with a different procedure name.
        /// </summary>
        protected virtual DbCommand GetListCommand()
        {
            DbConnection con = this.GetConnection();
            DbCommand command = DataAccessBase.DbFactory.CreateCommand();

            command.Connection = con;
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "dbo.proc_T4512_BATCHSTATUSHISTORY_List";

            return command;
        }
        #endregion

        #region sql find
        /// <summary>
        /// Builds the find-by-id command with only the key parameter. FindById sets its value from
        /// pId.
        /// </summary>
        protected virtual DbCommand GetFindByIdCommand()
        {
            DbConnection con = this.GetConnection();
            DbCommand command = DataAccessBase.DbFactory.CreateCommand();
            command.Connection = con;
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "dbo.proc_T4512_BATCHSTATUSHISTORY_FindById";

            command.Parameters.Add(BatchStatusHistoryDO.Parameters.Id);
            command.Parameters[BatchStatusHistoryDO.Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            command.Parameters[BatchStatusHistoryDO.Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;

            return command;
        }

        /// <summary>
        /// Adds the same five parameters as CreateParameters, in the same order. FindByData then
        /// assigns values only for the fields it has.
        /// </summary>
        protected virtual DbCommand GetFindByDataCommand()
        {
            DbConnection con = this.GetConnection();
            DbCommand command = DataAccessBase.DbFactory.CreateCommand();
            command.Connection = con;
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "dbo.proc_T4512_BATCHSTATUSHISTORY_FindByData";

            command.Parameters.Add(BatchStatusHistoryDO.Parameters.Id);
            command.Parameters[BatchStatusHistoryDO.Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            command.Parameters[BatchStatusHistoryDO.Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            command.Parameters.Add(BatchStatusHistoryDO.Parameters.Batch);
            command.Parameters[BatchStatusHistoryDO.Parameters.Batch.ParameterName].SourceColumn = ColumnNames.Batch;
            command.Parameters[BatchStatusHistoryDO.Parameters.Batch.ParameterName].SourceVersion = DataRowVersion.Current;
            command.Parameters.Add(BatchStatusHistoryDO.Parameters.BatchStatus);
            command.Parameters[BatchStatusHistoryDO.Parameters.BatchStatus.ParameterName].SourceColumn = ColumnNames.BatchStatus;
            command.Parameters[BatchStatusHistoryDO.Parameters.BatchStatus.ParameterName].SourceVersion = DataRowVersion.Current;
            command.Parameters.Add(BatchStatusHistoryDO.Parameters.User);
            command.Parameters[BatchStatusHistoryDO.Parameters.User.ParameterName].SourceColumn = ColumnNames.User;
            command.Parameters[BatchStatusHistoryDO.Parameters.User.ParameterName].SourceVersion = DataRowVersion.Current;
            command.Parameters.Add(BatchStatusHistoryDO.Parameters.AddDate);
            command.Parameters[BatchStatusHistoryDO.Parameters.AddDate.ParameterName].SourceColumn = ColumnNames.AddDate;
            command.Parameters[BatchStatusHistoryDO.Parameters.AddDate.ParameterName].SourceVersion = DataRowVersion.Current;

            return command;
        }
        #endregion

        #region parameters
        /// <summary>
        /// Adds each parameter and maps it to its column through SourceColumn at the current row
        /// version. Each indexer lookup depends on the Add just before it having run.
        /// </summary>
        protected virtual void CreateParameters(DbCommand cmd)
        {
            cmd.Parameters.Add(BatchStatusHistoryDO.Parameters.Id);
            cmd.Parameters[BatchStatusHistoryDO.Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[BatchStatusHistoryDO.Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(BatchStatusHistoryDO.Parameters.Batch);
            cmd.Parameters[BatchStatusHistoryDO.Parameters.Batch.ParameterName].SourceColumn = ColumnNames.Batch;
            cmd.Parameters[BatchStatusHistoryDO.Parameters.Batch.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(BatchStatusHistoryDO.Parameters.BatchStatus);
            cmd.Parameters[BatchStatusHistoryDO.Parameters.BatchStatus.ParameterName].SourceColumn = ColumnNames.BatchStatus;
            cmd.Parameters[BatchStatusHistoryDO.Parameters.BatchStatus.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(BatchStatusHistoryDO.Parameters.User);
            cmd.Parameters[BatchStatusHistoryDO.Parameters.User.ParameterName].SourceColumn = ColumnNames.User;
            cmd.Parameters[BatchStatusHistoryDO.Parameters.User.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(BatchStatusHistoryDO.Parameters.AddDate);
            cmd.Parameters[BatchStatusHistoryDO.Parameters.AddDate.ParameterName].SourceColumn = ColumnNames.AddDate;
            cmd.Parameters[BatchStatusHistoryDO.Parameters.AddDate.ParameterName].SourceVersion = DataRowVersion.Current;

        }
        #endregion

        #region parameter definitions
        /// <summary>
        /// Each getter returns a new SqlParameter rather than a cached one. This lets every command
        /// add the same definition, since one SqlParameter instance cannot belong to two parameter
        /// collections.
        /// </summary>
        protected class Parameters
        {
            public static SqlParameter Id
            {
                get
                {
                    return new SqlParameter("@ID_0512", SqlDbType.Int, 0);
                }
            }
            public static SqlParameter Batch
            {
                get
                {
                    return new SqlParameter("@ID_0510_BATCH", SqlDbType.Int, 0);
                }
            }
            public static SqlParameter BatchStatus
            {
                get
                {
                    return new SqlParameter("@ID_0511_BATCHSTATUS", SqlDbType.Int, 0);
                }
            }
            public static SqlParameter User
            {
                get
                {
                    return new SqlParameter("@ID_0090_USER", SqlDbType.Int, 0);
                }
            }
            public static SqlParameter AddDate
            {
                get
                {
                    return new SqlParameter("@ADDDATE_0512", SqlDbType.DateTime, 0);
                }
            }
        }
        #endregion

        #region columnnames to parameters mapping
        /// <summary>
        /// Column names as they appear in result rows; each matches a parameter name without its
        /// '@' prefix. GetPopulatedVO repeats these strings as literals, so a rename must change
        /// both places.
        /// </summary>
        public class ColumnNames
        {
            public const string Id = "ID_0512";
            public const string Batch = "ID_0510_BATCH";
            public const string BatchStatus = "ID_0511_BATCHSTATUS";
            public const string User = "ID_0090_USER";
            public const string AddDate = "ADDDATE_0512";
        }
        #endregion
    }
}
