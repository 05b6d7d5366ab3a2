/*
 * Reads batch records from SQL Server stored procedures into BatchVO objects, and starts a
 * maintenance procedure, through one lazily created instance. Each public method builds a
 * stored-procedure command, either from GetListCommand, from GetFindByIdCommand or inline, and
 * swaps in the procedure name it needs. It then sets parameter values, opens the connection, maps
 * rows through GetPopulatedVO and disposes the connection in its finally block. Failures are
 * rethrown as DataAccessException, except a SqlException timeout in Maintenance, which is
 * swallowed. The nested Parameters class hands out fresh SqlParameter objects, and ColumnNames
 * holds the result-set column names that GetPopulatedVO and the SourceColumn settings depend on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class BatchDO : DataAccessBase
    {
        /// <summary>
        /// Holds the shared instance and stays null until Instance is first read; the private
        /// constructor makes Instance the only way to get a BatchDO.
        /// </summary>
        private static BatchDO instance;
        
        public static BatchDO Instance 
        {
            get
            {
                // The first access creates the object, and every later access returns that same
                // object.
                if (instance == null)
                {
                    instance = new BatchDO();
                }
                return instance;
            }
        }
        
        private BatchDO() { }

        /// <summary>
        /// Lists all scheduled batches for a given userId with the groups of this scheduled batch.
        /// </summary>
        public List<BatchVO> ListByUserIdWithGroups(int userId, DateTime dateFrom, DateTime dateTo)
        {
            // Stays empty when the procedure returns no rows, so callers get an empty list rather
            // than null.
            List<BatchVO> batchList = new List<BatchVO>();
            DbCommand cmd = null;
            try
            {
                // GetListCommand supplies the connection and the stored-procedure type but adds no
                // parameters, so its default procedure name is replaced on the next line and all
                // three parameters are added here.
                cmd = GetListCommand();
                cmd.CommandText = "dbo.proc_T4510_BATCH_ListByUserIdWithGroups";
                // CreateDbParameter is given names without the @ prefix, unlike the SqlParameter
                // objects in Parameters; dateFrom and dateTo are passed through unchanged, so any
                // range filtering is left to the procedure.
                cmd.Parameters.Add(CreateDbParameter("ID_0090_USER", userId));
                cmd.Parameters.Add(CreateDbParameter("Date_From", dateFrom));
                cmd.Parameters.Add(CreateDbParameter("Date_To", dateTo));

                // The connection is opened only after every parameter is set; the finally block
                // disposes it whether reading succeeds or throws.
                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                if (rdr.HasRows)
                {
                    while (rdr.Read())
                    {
                        BatchVO vo = GetPopulatedVO(rdr);
                        batchList.Add(vo);
                    }
                }

                return batchList;
            }
            catch (Exception e)
            {
                // Every error, including a missing or NULL column hit inside GetPopulatedVO, is
                // wrapped with the original as inner exception, so callers only have to catch
                // DataAccessException.
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                // cmd is null only when building the command threw, and this check keeps the
                // finally block from raising a second exception over the wrapped one.
                if (cmd != null && cmd.Connection != null)
                { 
                    cmd.Connection.Dispose(); 
                }                
            }
        }

        /// <summary>
        /// Lists the scheduled batches imminent to their FixDate.
        /// </summary>
        public List<BatchVO> ListOverdue(int pUserId)
        {
            List<BatchVO> batchList = new List<BatchVO>();
            DbCommand cmd = null;
            try
            {
                cmd = GetListCommand();
                cmd.CommandText = "dbo.proc_T4510_BATCH_ListOverdue";
                // Parameters.User builds a new SqlParameter on each read, so the following lines
                // use it only for its name, @ID_0090_USER, to reach the instance already added to
                // the collection.
                cmd.Parameters.Add(BatchDO.Parameters.User);
                // SourceColumn and SourceVersion only matter when a data adapter fills parameters
                // from a DataRow; the value actually sent is pUserId, assigned two lines below.
                cmd.Parameters[BatchDO.Parameters.User.ParameterName].SourceColumn = ColumnNames.User;
                cmd.Parameters[BatchDO.Parameters.User.ParameterName].SourceVersion = DataRowVersion.Current;
                cmd.Parameters[BatchDO.Parameters.User.ParameterName].Value = pUserId;

                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                if (rdr.HasRows)
                {
                    while (rdr.Read())
                    {
                        BatchVO vo = GetPopulatedVO(rdr);
                        batchList.Add(vo);
                    }
                }

                return batchList;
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
        /// This method returns true if the batch HasValidationResults, else it retruns false.
        /// </summary>
        /// <param name="pId">id of the Batch</param>
        /// <returns></returns>
        public bool BatchHasValidationResults(int? pId)
        {
            DbCommand cmd = null;
            try
            {
                // Reuses the FindById command for its connection and its @ID_0510 parameter only;
                // the procedure name is replaced, so the HasValidationResults procedure has to
                // accept that same parameter name.
                cmd = GetFindByIdCommand();
                cmd.CommandText = "proc_T4510_HasValidationResults";
                cmd.Parameters[BatchDO.Parameters.Id.ParameterName].Value = pId;

                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                // The answer depends only on whether a first row can be read, not on any column
                // value: zero rows give false, one or more give true.
                if (rdr.HasRows)
                {
                    //One row is returned
                    if (rdr.Read())
                        return true;
                }
                return false;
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
        /// This method returns the BatchVO of the next batch with Status SCHEDULED, has a scheduleDate older than the current date and
        /// has at least one request assigned. Returns null if no batch is found.
        /// </summary>
        public BatchVO GetNextScheduledBatch()
        {
            DbCommand cmd = null;
            BatchVO currBatchVO = null;
            try
            {
                // This command carries no parameters, so which batch comes back rests entirely
                // with the procedure.
                DbConnection connection = GetConnection();
                cmd = DataAccessBase.DbFactory.CreateCommand();
                cmd.Connection = connection;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.proc_T4510_BATCH_GetNextScheduledBatch";
                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                // Only the first row is mapped even if several come back; with no rows currBatchVO
                // stays null, and that null is what the caller receives.
                if (rdr.HasRows)
                {
                    //One row is returned
                    if (rdr.Read())
                        currBatchVO = GetPopulatedVO(rdr);
                }
                return currBatchVO;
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
        /// Execute the sqlServerAgentJob [ExecuteMaintenanceBatchMode]. 
        /// The job will try to execute the packages need for the Batch change tracking system.
        /// </summary>
        public void Maintenance()
        {
            DbCommand cmd = null;
            try
            {
                // No CommandTimeout is set on this command, so the provider's default timeout
                // decides when the -2 case below occurs.
                DbConnection connection = GetConnection();
                cmd = DataAccessBase.DbFactory.CreateCommand();
                cmd.Connection = connection;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.proc_Maintenance";
                cmd.Connection.Open();
                // No result is read; the method returns once the procedure finishes or times out.
                cmd.ExecuteNonQuery();
            }
            // -2 exception is thrown by the sp invokation when the execution exceeds the command set timeout
            catch (SqlException e)
            {
                // A timeout returns normally, just like a completed run, so callers cannot tell
                // the two apart. Other SQL errors are wrapped, and the DataAccessException thrown
                // here is not caught by the Exception clause below, because sibling catch clauses
                // do not handle each other's exceptions.
                if (e.Number != -2)
                {
                    throw new DataAccessException(e.Message, e);
                }
            }
            catch (Exception e)
            {
                // Wraps any failure that is not a SqlException; this general clause has to follow
                // the SqlException clause, or the compiler rejects the specific one as
                // unreachable.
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
        /// Finds the instance of BatchVO with the given id.
        /// If the id was not found null is returned.
        /// </summary>
        public virtual BatchVO FindById(int? pId)
        {
            // Stays null when no row matches the id, which is how a missing batch is reported; the
            // method is virtual so a derived class can replace the lookup.
            BatchVO vo = null;
            DbCommand cmd = null;
            try
            {
                cmd = GetFindByIdCommand();
                // The parameter is reached by name because GetFindByIdCommand added its own
                // SqlParameter object, and only its Value still needs filling.
                cmd.Parameters[BatchDO.Parameters.Id.ParameterName].Value = pId;

                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                if (rdr.HasRows)
                {
                    //Only one row is returned
                    if (rdr.Read())
                    {
                        vo = GetPopulatedVO(rdr);
                    }
                }
                return vo;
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
        /// populate a ValueOject form a datareader.
        /// </summary>
        internal virtual BatchVO GetPopulatedVO(DbDataReader pReader)
        {
            //notify the VO that the values come from database
            BatchVO vo = new BatchVO();
            // Columns are read by name, so every procedure whose rows pass through here must
            // return all fifteen columns read below, including REQUEST_COUNT; otherwise the name
            // lookup fails and the caller wraps the error in DataAccessException.
            vo.Id = (int?)pReader[ColumnNames.Id];
            vo.BatchStatusId = (int?)pReader[ColumnNames.BatchStatus];
            // Id, BatchStatus, Name, AddDate, AddUser, ChangeDate, ChangeUser and Flag are cast
            // directly, so a DBNull in any of them throws InvalidCastException; only Note and the
            // five optional dates are checked for DBNull.
            vo.Name = (string)pReader[ColumnNames.Name];
            vo.Note = pReader[ColumnNames.Note] == DBNull.Value ? null : (string)pReader[ColumnNames.Note];
            vo.AddDate = (DateTime?)pReader[ColumnNames.AddDate];
            vo.AddUser = (string)pReader[ColumnNames.AddUser];
            vo.ChangeDate = (DateTime?)pReader[ColumnNames.ChangeDate];
            vo.ChangeUser = (string)pReader[ColumnNames.ChangeUser];
            // For example, a row with VALIDFROM_0510 set and VALIDTO_0510 NULL gives ValidFrom a
            // value and leaves ValidTo null.
            vo.ValidFrom = pReader[ColumnNames.ValidFrom] != DBNull.Value ? (DateTime?)pReader[ColumnNames.ValidFrom] : null;
            vo.ValidTo = pReader[ColumnNames.ValidTo] != DBNull.Value ? (DateTime?)pReader[ColumnNames.ValidTo] : null;
            vo.Flag = (string)pReader[ColumnNames.Flag];
            vo.ScheduleDate = pReader[ColumnNames.ScheduleDate] != DBNull.Value ? (DateTime?)pReader[ColumnNames.ScheduleDate] : null;
            vo.ApplicationDate = pReader[ColumnNames.ApplicationDate] != DBNull.Value ? (DateTime?)pReader[ColumnNames.ApplicationDate] : null;
            vo.PropagationDate = pReader[ColumnNames.PropagationDate] != DBNull.Value ? (DateTime?)pReader[ColumnNames.PropagationDate] : null;
            // RequestCount is unboxed to a plain int, so the column must come back as SQL int: a
            // bigint or a NULL count throws rather than converting.
            vo.RequestCount = (int)pReader[ColumnNames.RequestCount];
            // Set only after every column has been copied, so a VO that reaches a caller from this
            // method always has it true.
            vo.IsLoaded = true;
            return (vo);
        }

        /// <summary>
        /// Returns an unopened command on the connection from GetConnection; callers overwrite the
        /// default procedure name, add their parameters, open the connection and dispose it.
        /// </summary>
        protected DbCommand GetListCommand()
        {
            DbConnection connection = GetConnection();
            DbCommand cmd = DataAccessBase.DbFactory.CreateCommand();
            cmd.Connection = connection;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4510_BATCH_List";

            return cmd;
        }

        #region FindById Commands

        protected DbCommand GetFindByIdCommand()
        {
            //Returns the stored procedure
            DbConnection connection = GetConnection();
            DbCommand cmd = DataAccessBase.DbFactory.CreateCommand();
            cmd.Connection = connection;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4510_BATCH_FindById";

            //Creates parameters
            cmd.Parameters.Add(BatchDO.Parameters.Id);
            //Sets informations for execution
            cmd.Parameters[BatchDO.Parameters.Id.ParameterName].SourceColumn =  ColumnNames.Id;
            cmd.Parameters[BatchDO.Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;

            return cmd;
        }
        #endregion

        /// <summary>
        /// This method creates all standard parameters for Save methodes.
        /// </summary>
        /// <param name="cmd"></param>
        protected virtual void CreateParameters(DbCommand cmd)
        {
            // Adds nine parameters, Id through Flag; ValidFrom, ValidTo and User from Parameters
            // are not included. Each one gets the matching ColumnNames column and the Current row
            // version, so a data adapter running this command would take the current values of
            // those DataRow columns.
            cmd.Parameters.Add(BatchDO.Parameters.Id);
            cmd.Parameters[BatchDO.Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[BatchDO.Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(BatchDO.Parameters.BatchStatus);
            cmd.Parameters[BatchDO.Parameters.BatchStatus.ParameterName].SourceColumn = ColumnNames.BatchStatus;
            cmd.Parameters[BatchDO.Parameters.BatchStatus.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(BatchDO.Parameters.Name);
            cmd.Parameters[BatchDO.Parameters.Name.ParameterName].SourceColumn = ColumnNames.Name;
            cmd.Parameters[BatchDO.Parameters.Name.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(BatchDO.Parameters.Note);
            cmd.Parameters[BatchDO.Parameters.Note.ParameterName].SourceColumn = ColumnNames.Note;
            cmd.Parameters[BatchDO.Parameters.Note.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(BatchDO.Parameters.AddDate);
            cmd.Parameters[BatchDO.Parameters.AddDate.ParameterName].SourceColumn = ColumnNames.AddDate;
            cmd.Parameters[BatchDO.Parameters.AddDate.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(BatchDO.Parameters.AddUser);
            cmd.Parameters[BatchDO.Parameters.AddUser.ParameterName].SourceColumn = ColumnNames.AddUser;
            cmd.Parameters[BatchDO.Parameters.AddUser.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(BatchDO.Parameters.ChangeDate);
            cmd.Parameters[BatchDO.Parameters.ChangeDate.ParameterName].SourceColumn = ColumnNames.ChangeDate;
            cmd.Parameters[BatchDO.Parameters.ChangeDate.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(BatchDO.Parameters.ChangeUser);
            cmd.Parameters[BatchDO.Parameters.ChangeUser.ParameterName].SourceColumn = ColumnNames.ChangeUser;
            cmd.Parameters[BatchDO.Parameters.ChangeUser.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(BatchDO.Parameters.Flag);
            cmd.Parameters[BatchDO.Parameters.Flag.ParameterName].SourceColumn = ColumnNames.Flag;
            cmd.Parameters[BatchDO.Parameters.Flag.ParameterName].SourceVersion = DataRowVersion.Current;
        }

        /// <summary>
        /// Every property returns a new SqlParameter, because one SqlParameter object can belong to
        /// only one parameter collection, and adding a shared instance to a second command would
        /// throw.
        /// </summary>
        protected class Parameters
        {
            public static SqlParameter Id
            {
                get
                {
                    // A size of 0 is passed for fixed-length types such as int and datetime, where
                    // the size plays no part.
                    return new SqlParameter("@ID_0510", SqlDbType.Int, 0);
                }
            }

            public static SqlParameter BatchStatus
            {
                get
                {
                    return new SqlParameter("@ID_0511_BATCHSTATUS", SqlDbType.Int, 0);
                }
            }

            public static SqlParameter Name
            {
                get
                {
                    // For string parameters the size is the declared length: 250 characters for
                    // the name, 2000 for the note, 50 for user names and one fixed character for
                    // the flag.
                    return new SqlParameter("@NAME_0510", SqlDbType.NVarChar, 250);
                }
            }

            public static SqlParameter Note
            {
                get
                {
                    return new SqlParameter("@NOTE_0510", SqlDbType.NVarChar, 2000);
                }
            }

            public static SqlParameter AddDate
            {
                get
                {
                    return new SqlParameter("@ADDDATE_0510", SqlDbType.DateTime, 0);
                }
            }

            public static SqlParameter AddUser
            {
                get
                {
                    return new SqlParameter("@ADDUSER_0510", SqlDbType.NVarChar, 50);
                }
            }

            public static SqlParameter ChangeDate
            {
                get
                {
                    return new SqlParameter("@CHANGEDATE_0510", SqlDbType.DateTime, 0);
                }
            }

            public static SqlParameter ChangeUser
            {
                get
                {
                    return new SqlParameter("@CHANGEUSER_0510", SqlDbType.NVarChar, 50);
                }
            }

            public static SqlParameter ValidFrom
            {
                get
                {
                    return new SqlParameter("@VALIDFROM_0510", SqlDbType.DateTime, 0);
                }
            }

            public static SqlParameter ValidTo
            {
                get
                {
                    return new SqlParameter("@VALIDTO_0510", SqlDbType.DateTime, 0);
                }
            }

            public static SqlParameter Flag
            {
                get
                {
                    return new SqlParameter("@FLAG_0510", SqlDbType.Char, 1);
                }
            }

            public static SqlParameter User
            {
                get
                {
                    // The only parameter here that does not stand for a batch column; ListOverdue
                    // uses it to pass the user id.
                    return new SqlParameter("@ID_0090_USER", SqlDbType.Int, 0);
                }
            }
        }

        /// <summary>
        /// Each value has to match a result-set column name exactly, because GetPopulatedVO reads
        /// rows by these strings.
        /// </summary>
        public class ColumnNames
        {
            public const string Id = "ID_0510";
            public const string BatchStatus = "ID_0511_BATCHSTATUS";
            public const string Name = "NAME_0510";
            public const string Note = "NOTE_0510";
            public const string AddDate = "ADDDATE_0510";
            public const string AddUser = "ADDUSER_0510";
            public const string ChangeDate = "CHANGEDATE_0510";
            public const string ChangeUser = "CHANGEUSER_0510";
            public const string ValidFrom = "VALIDFROM_0510";
            public const string ValidTo = "VALIDTO_0510";
            public const string Flag = "FLAG_0510";
            /// <summary>
            /// Used only as the SourceColumn of the user parameter in ListOverdue and never read
            /// from a result set.
            /// </summary>
            public const string User = "User";
            public const string ScheduleDate = "SCHEDULEDATE_0510";
            public const string ApplicationDate = "APPLICATIONDATE_0510";
            public const string PropagationDate = "PROPAGATIONDATE_0510";
            /// <summary>
            /// Unlike the other names it has no _0510 suffix, yet GetPopulatedVO requires it, so
            /// every procedure mapped there must return it.
            /// </summary>
            public const string RequestCount = "REQUEST_COUNT";
        }
    }
}
