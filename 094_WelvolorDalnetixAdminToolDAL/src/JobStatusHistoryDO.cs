/*
 * Reads and writes job status history records through two stored procedures and turns each result
 * row into a JobStatusHistoryVO. FindByData sends the id, add date, job id and job status id of a
 * sample VO as search parameters. It then passes each row of the reader to GetPopulatedVO and
 * collects the results in a list. Save sends every field of the VO, including the user and the
 * message. One lazily created instance, reached through Instance, serves all callers and holds no
 * other state.
 */
using Welvolor.Dalnetix.AdminTool.VO;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class JobStatusHistoryDO
    {
        /// <summary>
        /// Created on the first read of Instance. The private constructor means other code cannot
        /// create further instances.
        /// </summary>
        private static JobStatusHistoryDO _instance;

        public static JobStatusHistoryDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new JobStatusHistoryDO();
                }
                return _instance;
            }
        }

        private JobStatusHistoryDO() { }

        private const string ColumnNameId = "ID_4032";
        private const string ColumnNameJob = "ID_4030_JOB";
        private const string ColumnNameJobStatus = "ID_0023_JOBSTATUS";
        private const string ColumnNameAddDate = "ADDDATE_4032";
        private const string ColumnNameAddUser = "ID_0090_USER";
        private const string ColumnNameMessage = "MESSAGE_4032";

        public List<JobStatusHistoryVO> FindByData(JobStatusHistoryVO jobStatusHistory)
        {
            // A null sample gives null, not an empty list, so callers must check for null either
            // way.
            if (jobStatusHistory == null)
            {
                return null;
            }
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(SqlHelper.createSqlParameter("@" + ColumnNameId, SqlDbType.Int, jobStatusHistory.Id));
                parameters.Add(SqlHelper.createSqlParameter("@" + ColumnNameAddDate, SqlDbType.DateTime, jobStatusHistory.AddDate));
                // The null-conditional operators let a sample without a Job or JobStatus be sent
                // with a null id instead of throwing.
                parameters.Add(SqlHelper.createSqlParameter("@" + ColumnNameJob, SqlDbType.Int, jobStatusHistory.Job?.Id));
                parameters.Add(SqlHelper.createSqlParameter("@" + ColumnNameJobStatus, SqlDbType.UniqueIdentifier, jobStatusHistory.JobStatus?.Id));

                // Stays null when the procedure returns no rows, so "no match" reaches the caller
                // as null.
                List<JobStatusHistoryVO> voJobStatusHistory = null;
                using (SqlDataReader reader = SqlHelper.ExecuteReader("proc_T4032_JOBSTATUSHISTORY_FindByData", parameters, CommandType.StoredProcedure, 300, CommandBehavior.Default))
                {
                    if (reader.HasRows)
                    {
                        voJobStatusHistory = new List<JobStatusHistoryVO>();
                        while (reader.Read())
                        {
                            JobStatusHistoryVO currentVo = GetPopulatedVO(reader);
                            voJobStatusHistory.Add(currentVo);
                        }
                    }
                }
                return voJobStatusHistory;
            }
            catch (DbException exDB)
            {
                // Only DbException is wrapped. A cast failure inside GetPopulatedVO escapes as its
                // own exception type.
                throw new DataAccessException(nameof(FindByData), typeof(JobStatusHistoryVO), exDB);
            }
        }

        public void Save(JobStatusHistoryVO jobStatusHistory)
        {
            try
            {
                List<SqlParameter> parameters = new();
                parameters.Add(SqlHelper.createSqlParameter("@" + ColumnNameId, SqlDbType.Int, jobStatusHistory.Id));
                // Job, JobStatus and AddUser are dereferenced without checks. A missing one throws
                // NullReferenceException, which the catch below wraps in DataAccessException.
                parameters.Add(SqlHelper.createSqlParameter("@" + ColumnNameJob, SqlDbType.Int, jobStatusHistory.Job.Id));
                parameters.Add(SqlHelper.createSqlParameter("@" + ColumnNameJobStatus, SqlDbType.UniqueIdentifier, jobStatusHistory.JobStatus.Id));
                parameters.Add(SqlHelper.createSqlParameter("@" + ColumnNameAddDate, SqlDbType.DateTime, jobStatusHistory.AddDate));
                parameters.Add(SqlHelper.createSqlParameter("@" + ColumnNameAddUser, SqlDbType.Int, jobStatusHistory.AddUser.Id));
                parameters.Add(SqlHelper.createSqlParameter("@" + ColumnNameMessage, SqlDbType.NVarChar, 4000, jobStatusHistory.Message));
                SqlHelper.ExecuteNonQuery("dbo.proc_T4032_JOBSTATUSHISTORY_Save", parameters, CommandType.StoredProcedure, 300);
            }
            catch (Exception exception)
            {
                throw new DataAccessException(exception.Message, exception);
            }
        }

        /// <summary>
        /// The id, job, add date and user columns must be non-null, because the (int?) and
        /// (DateTime?) casts unbox a value but throw on DBNull.
        /// </summary>
        private static JobStatusHistoryVO GetPopulatedVO(DbDataReader pReader)
        {
            JobStatusHistoryVO currentVO = new();
            currentVO.Id = (int?)pReader[ColumnNameId];
            currentVO.Job = new JobVO((int?)pReader[ColumnNameJob]);
            // The "as" cast yields null for DBNull, so a row without a status leaves JobStatus
            // unset instead of failing.
            Guid? jobStatusId = pReader[ColumnNameJobStatus] as Guid?;
            if (jobStatusId.HasValue)
            {
                currentVO.JobStatus = new JobStatusVO() { Id = jobStatusId.Value };
            }
            currentVO.AddDate = (DateTime?)pReader[ColumnNameAddDate];
            currentVO.AddUser = new UserVO((int?)pReader[ColumnNameAddUser]);
            currentVO.Message = pReader[ColumnNameMessage] == DBNull.Value ? null : (string)pReader[ColumnNameMessage];
            currentVO.IsLoaded = true;

            return currentVO;
        }
    }
}
