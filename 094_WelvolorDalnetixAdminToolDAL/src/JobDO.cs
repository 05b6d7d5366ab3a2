/*
 * Maps rows of the job table to JobVO objects and back, using stored procedures only. Callers get
 * the one shared object through Instance. Each read method builds its SqlParameter objects with
 * SqlHelper, runs a named procedure and hands each row it reads to GetPopulatedVO, which builds a
 * JobVO from the reader's columns by name. Save and SetForceDownloaded send data the other way and
 * read nothing back except the job id that Save gets from the procedure. Database errors come back
 * as DataAccessException. The multi-row reads return null rather than an empty list when the
 * procedure yields no rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using TelsaVio.Data.Sql;
using Welvolor.Dalnetix.AdminTool.VO;
using welvolor.dalnetix.Core.Objects.StaticLists;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    /// <summary>
    /// Has no instance fields, so each method's result depends only on its arguments and what the
    /// called procedure returns, and the shared instance carries nothing from one call to the next.
    /// </summary>
    public class JobDO
    {
        #region Declarations

        /// <summary>
        /// Starts as null and is filled by the Instance getter on first access; after that the same
        /// object is handed out for the rest of the process.
        /// </summary>
        private static JobDO _instance = null;

        /// <summary>
        /// These names are used only by GetPopulatedVO to read reader columns. Every procedure
        /// whose rows pass through it must return each of these columns under exactly these names,
        /// or the lookup by name fails for that row. The parameter names in Save and FindByData are
        /// written as separate literals and do not use these constants.
        /// </summary>
        private const string ColumnNameId = "ID_4030";
        private const string ColumnNamePersonForID_0010 = "PERSON_FOR_ID_0010";
        private const string ColumnNamePersonForName = "PERSON_FOR_NAME_0010";
        private const string ColumnNamePersonForOrgUnit = "PERSON_FOR_ORGUNIT_0100";
        private const string ColumnNamePersonForID_0090 = "PERSON_FOR_ID_0090";
        private const string ColumnNamePersonForLogin = "PERSON_FOR_LOGIN_0090";
        private const string ColumnNameSchedule = "SCHEDULE_4030";
        private const string ColumnNameStarted = "STARTED_4030";
        private const string ColumnNameFinished = "FINISHED_4030";
        private const string ColumnNameSuccessful = "SUCCESSFUL_4030";
        private const string ColumnNameFileSize = "FILESIZE_4030";
        private const string ColumnNameJobStatus = "ID_0023_JOBSTATUS";
        private const string ColumnNamePriority = "PRIORITY_4030";
        private const string ColumnNameReasonDescription = "REASONDESCRIPTION_4030";
        private const string ColumnNamePersonForTypeName = "PERSON_FOR_TYPENAME_0023";
        private const string ColumnNameNewClientId = "NEW_CLIENT_ID_9501";
        private const string ColumnNameCurrentClientId = "CURRENT_CLIENT_ID_9501";
        private const string ColumnNameGenerator = "GENERATOR_4030";
        private const string ColumnNameZipFileSize = "ZIPFILESIZE_4030";
        private const string ColumnNameSyncProfileId = "ID_9508_SYNCPROFILE";
        private const string ColumnNameGenerateInstallDVD = "GENERATE_INSTALL_DVD_4030";
        private const string ColumnNameSD_SyncFrom = "SD_SYNCFROM_4030";
        private const string ColumnNameZipPWDHash = "ZIPPWDHASH_4030";
        private const string ColumnNameFilename = "FILENAME_4030";
        private const string ColumnNameFileDeleted = "FILEDELETED_4030";
        private const string ColumnNameFilePath = "FILEPATH_4030";
        private const string ColumnNameInstallChain = "INSTALLCHAIN_4030";
        private const string ColumnNameSilent = "SILENT_4030";
        private const string ColumnNameNoGUI = "NOGUI_4030";
        private const string ColumnNameInstallTime = "INSTALLTIME_4030";
        private const string ColumnNameInstallOperator = "INSTALLOPERATOR_4030";
        private const string ColumnNameInstallLog = "INSTALLLOG_4030";
        private const string ColumnNameDownloadCode = "DOWNLOAD_CODE_4030";
        private const string ColumnNameCodeExpires = "CODE_EXPIRES_4030";

        #endregion

        #region Constructors

        /// <summary>
        /// Gibt immer die gleiche Instanz zurück.
        /// </summary>
        /// <returns>JobDO Instanz.</returns>
        public static JobDO Instance
        {
            get
            {
                // Only the first access constructs the object; every later access skips this
                // branch and returns the stored reference.
                if (_instance == null)
                {
                    _instance = new JobDO();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Default Konstruktor
        /// </summary>
        private JobDO() 
        {
        }

        #endregion

        /// <summary>
        /// Retrieves populated Objects of type JobVO by the specified param generator.
        /// </summary>
        /// <param name="generator">Generator</param>
        /// <returns>JobVO</returns>
        /// <exception cref="DataAccessException"/>
        public JobVO GetJobForGeneration(string generator)
        {
            try
            {
                // The generator name is the only input; which job the procedure picks for that
                // generator is decided inside the procedure, not here.
                SqlParameter p_generator = SqlHelper.createSqlParameter("@GENERATOR_4030", SqlDbType.VarChar, 50, generator);

                using (SqlDataReader reader = SqlHelper.ExecuteReader("dbo.proc_T4030_JOB_Get_For_Generation",
                        new SqlParameter[] { p_generator }, CommandType.StoredProcedure, 300))
                {
                    // When rows exist only the first one is read and turned into a JobVO; any
                    // further rows in the result are ignored.
                    if (reader.HasRows)
                    {
                        reader.Read();

                        JobVO vo = GetPopulatedVO(reader);
                        return vo;
                    }
                    else
                    {
                        // No matching job is reported as null, so callers must check for null
                        // before using the result.
                        return null;
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped here; any other exception thrown in the try block,
                // for example from GetPopulatedVO, reaches the caller unchanged.
                throw new DataAccessException("GetJobForGeneration", typeof(JobVO), ex);
            }
        }

        /// <summary>
        /// Retrieves a list of populated Objects of type JobVO that are due for archivation.
        /// </summary>
        /// <returns>JobVO</returns>
        /// <exception cref="DataAccessException"/>
        public List<JobVO> GetJobsForArchivation()
        {
            try
            {
                // Stays null unless the reader has rows, so an empty result reaches the caller as
                // null rather than as an empty list.
                List<JobVO> liste = null;

                // The procedure takes a generator parameter, and this call fills it with
                // string.Empty rather than with a value from the caller.
                SqlParameter p_generator = SqlHelper.createSqlParameter("@GENERATOR_4030", SqlDbType.VarChar, 50, string.Empty);

                using (SqlDataReader reader = SqlHelper.ExecuteReader("dbo.proc_T4030_JOB_Get_For_Archivation",
                        new SqlParameter[] { p_generator }, CommandType.StoredProcedure, 300))
                {
                    if (reader.HasRows)
                    {
                        liste = new List<JobVO>();
                        // Each row is converted and appended in the order the procedure returns
                        // them; no sorting or filtering happens on this side.
                        while (reader.Read())
                        {
                            JobVO vo = GetPopulatedVO(reader);
                            liste.Add(vo);
                        }
                    }
                    return liste;
                }
            }
            catch (DbException ex)
            {
                // As in the other readers, only DbException is wrapped; other failures propagate
                // as they are.
                throw new DataAccessException("GetJobsForArchivation", typeof(JobVO), ex);
            }
        }

        /// <summary>
        /// Retrieves a list of populated Objects of type JobVO that are due for deletion.
        /// </summary>
        /// <returns>JobVO</returns>
        /// <exception cref="DataAccessException"/>
        public List<JobVO> GetJobsForDeletion()
        {
            try
            {
                List<JobVO> liste = null;

                // No parameter array is sent, so the set of jobs due for deletion is chosen
                // entirely by the procedure.
                using (SqlDataReader reader = SqlHelper.ExecuteReader("dbo.proc_T4030_JOB_Get_For_Deletion",
                        null, CommandType.StoredProcedure, 300))
                {
                    if (reader.HasRows)
                    {
                        liste = new List<JobVO>();
                        while (reader.Read())
                        {
                            JobVO vo = GetPopulatedVO(reader);
                            liste.Add(vo);
                        }
                    }
                    // Null when the procedure returned no rows, otherwise a list with one JobVO
                    // per row.
                    return liste;
                }
            }
            catch (DbException ex)
            {
                throw new DataAccessException("GetJobsForDeletion", typeof(JobVO), ex);
            }
        }

        /// <summary>
        /// Marks the specified job as force downloaded.
        /// </summary>
        /// <param name="pJob">JobVO</param>
        /// <exception cref="DataAccessException"/>
        public void SetForceDownloaded(JobVO pJob)
        {
            try
            {
                // Both pJob.Id and pJob.ChangeUser.Id are read before the call. A null pJob or
                // ChangeUser throws NullReferenceException, which is not a DbException, so it is
                // not wrapped by the catch below.
                var sqlParameters = new List<SqlParameter> { SqlHelper.createSqlParameter("@jobId", SqlDbType.Int, pJob.Id), SqlHelper.createSqlParameter("@userId", SqlDbType.Int, pJob.ChangeUser.Id) };

                // Returns nothing and reads nothing back, so the passed JobVO is not updated to
                // reflect any change the procedure makes.
                SqlHelper.ExecuteNonQuery("dbo.proc_T4030_JOB_SetForce_Downloaded",
                        sqlParameters, CommandType.StoredProcedure, 300);
            }
            catch (DbException ex)
            {
                throw new DataAccessException("SetForceDownloaded", ex);
            }
        }

        /// <summary>
        /// Retrieves an a populated job that conflicts with a download download for a specific user id if
        /// any, otherwise null;
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        /// <exception cref="DataAccessException"/>
        public JobVO GetConflictingJob(Guid userId)
        {
            try
            {
                // The user id is sent as a Guid; the procedure decides what counts as a
                // conflicting job for that user.
                SqlParameter p_userid = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, userId);
                JobVO vo = null;

                using (SqlDataReader reader = SqlHelper.ExecuteReader("dbo.proc_T4030_JOB_Get_Conflict",
                        new SqlParameter[] { p_userid }, CommandType.StoredProcedure, 300))
                {
                    // As in GetJobForGeneration, only the first row is used, and vo stays null
                    // when there are none.
                    if (reader.HasRows)
                    {
                        reader.Read();

                        vo = GetPopulatedVO(reader);
                    }
                    return vo;
                }
            }
            catch (DbException ex)
            {
                throw new DataAccessException("GetConflictingJob", typeof(JobVO), ex);
            }
        }

        /// <summary>
        /// Speichert die Eigenschaften des übergebenen Objekts in der DB.
        /// </summary>
        /// <param name="job">Objekt das gespeichert werden soll</param>
        /// <exception cref="DataAccessException"/>
        public virtual JobVO Save(JobVO job)
        {
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                // Sent in both directions. The job's current Id, which may be null, goes in, and
                // after the procedure runs, whatever it wrote into this parameter is copied back
                // onto job.Id.
                SqlParameter outputId = SqlHelper.createSqlParameter("@ID_4030", ParameterDirection.InputOutput, SqlDbType.Int, job.Id);

                parameters.Add(outputId);
                parameters.Add(SqlHelper.createSqlParameter("@PERSON_FOR_ID_0010", SqlDbType.UniqueIdentifier, job.PersonForID_0010));
                parameters.Add(SqlHelper.createSqlParameter("@PERSON_FOR_NAME_0010", SqlDbType.NVarChar, 250, job.PersonForName));
                parameters.Add(SqlHelper.createSqlParameter("@PERSON_FOR_ORGUNIT_0100", SqlDbType.NVarChar, 500, job.PersonForOrgUnit));
                parameters.Add(SqlHelper.createSqlParameter("@PERSON_FOR_ID_0090", SqlDbType.UniqueIdentifier, job.PersonForID_0090));
                parameters.Add(SqlHelper.createSqlParameter("@PERSON_FOR_LOGIN_0090", SqlDbType.NVarChar, 50, job.PersonForLogin));
                parameters.Add(SqlHelper.createSqlParameter("@SCHEDULE_4030", SqlDbType.DateTime, job.Schedule));
                parameters.Add(SqlHelper.createSqlParameter("@STARTED_4030", SqlDbType.DateTime, job.Started));
                parameters.Add(SqlHelper.createSqlParameter("@FINISHED_4030", SqlDbType.DateTime, job.Finished));
                parameters.Add(SqlHelper.createSqlParameter("@SUCCESSFUL_4030", SqlDbType.Bit, job.Successful));
                parameters.Add(SqlHelper.createSqlParameter("@FILESIZE_4030", SqlDbType.BigInt, job.FileSize));
                // JobStatus is dereferenced here without a null check, unlike in FindByData. A job
                // with no status throws NullReferenceException, and the catch below turns that
                // into a DataAccessException.
                parameters.Add(SqlHelper.createSqlParameter("@ID_0023_JOBSTATUS", SqlDbType.UniqueIdentifier, job.JobStatus.Id));
                parameters.Add(SqlHelper.createSqlParameter("@PRIORITY_4030", SqlDbType.Int, job.Priority));
                // ReasonDescription is sent by Save, while FindByData leaves it out of its search
                // parameters.
                parameters.Add(SqlHelper.createSqlParameter("@REASONDESCRIPTION_4030", SqlDbType.NVarChar, 50, job.ReasonDescription));
                parameters.Add(SqlHelper.createSqlParameter("@PERSON_FOR_TYPENAME_0023", SqlDbType.NVarChar, 250, job.PersonForTypeName));
                parameters.Add(SqlHelper.createSqlParameter("@NEW_CLIENT_ID_9501", SqlDbType.UniqueIdentifier, job.NewClientId));
                parameters.Add(SqlHelper.createSqlParameter("@CURRENT_CLIENT_ID_9501", SqlDbType.UniqueIdentifier, job.CurrentClientId));
                parameters.Add(SqlHelper.createSqlParameter("@GENERATOR_4030", SqlDbType.VarChar, 50, job.Generator));
                parameters.Add(SqlHelper.createSqlParameter("@ZIPFILESIZE_4030", SqlDbType.BigInt, job.ZipFileSize));
                parameters.Add(SqlHelper.createSqlParameter("@ID_9508_SYNCPROFILE", SqlDbType.BigInt, job.SyncProfileId));
                parameters.Add(SqlHelper.createSqlParameter("@GENERATE_INSTALL_DVD_4030", SqlDbType.Bit, job.GenerateInstallDVD));
                parameters.Add(SqlHelper.createSqlParameter("@SD_SYNCFROM_4030", SqlDbType.DateTime, job.SD_SyncFrom));
                parameters.Add(SqlHelper.createSqlParameter("@ZIPPWDHASH_4030", SqlDbType.NVarChar, 200, job.ZipPWDHash));
                parameters.Add(SqlHelper.createSqlParameter("@FILENAME_4030", SqlDbType.NVarChar, 256, job.Filename));
                parameters.Add(SqlHelper.createSqlParameter("@FILEDELETED_4030", SqlDbType.Bit, job.FileDeleted));
                parameters.Add(SqlHelper.createSqlParameter("@FILEPATH_4030", SqlDbType.NVarChar, 256, job.FilePath));
                parameters.Add(SqlHelper.createSqlParameter("@INSTALLCHAIN_4030", SqlDbType.NVarChar, 256, job.InstallChain));
                parameters.Add(SqlHelper.createSqlParameter("@SILENT_4030", SqlDbType.Bit, job.Silent));
                parameters.Add(SqlHelper.createSqlParameter("@NOGUI_4030", SqlDbType.Bit, job.NoGUI));
                parameters.Add(SqlHelper.createSqlParameter("@INSTALLTIME_4030", SqlDbType.DateTime, job.InstallTime));
                parameters.Add(SqlHelper.createSqlParameter("@INSTALLOPERATOR_4030", SqlDbType.NVarChar, 256, job.InstallOperator));
                parameters.Add(SqlHelper.createSqlParameter("@INSTALLLOG_4030", SqlDbType.VarBinary, job.InstallLog));
                parameters.Add(SqlHelper.createSqlParameter("@DOWNLOAD_CODE_4030", SqlDbType.VarChar, 50, job.DownloadCode));
                parameters.Add(SqlHelper.createSqlParameter("@CODE_EXPIRES_4030", SqlDbType.DateTime, job.CodeExpires));

                // All 33 parameters must be in the list before this call, because the output Id is
                // read from outputId only after the procedure has run.
                SqlHelper.ExecuteNonQuery("dbo.proc_T4030_JOB_Save", parameters, CommandType.StoredProcedure, 300);
                // The same JobVO that was passed in is changed and returned, so the caller's own
                // reference sees the new Id too. For example, a job saved with Id null comes back
                // with the number the procedure assigned.
                job.Id = (int?)outputId.Value;
                return job;
            }
            catch (Exception ex)
            {
                // Unlike the readers above, any exception is wrapped here, with its message reused
                // as the DataAccessException message.
                throw new DataAccessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Holt alle Entitaeten aus der Datenbank und gibt diese als Liste vom Typ JobVO zurück.
        /// </summary>
        /// <returns>Liste der geholten Instanzen des Typs JobVO</returns>
        /// <exception cref="DataAccessException"/>
        public virtual List<JobVO> List()
        {
            try
            {
                using (SqlDataReader reader = SqlHelper.ExecuteReader("dbo.proc_T4030_JOB_List",
                        null, CommandType.StoredProcedure, 300))
                {
                    // Null unless at least one row comes back; callers must handle null as "no
                    // jobs".
                    List<JobVO> liste = null;

                    if (reader.HasRows)
                    {
                        liste = new List<JobVO>();
                        // Each row becomes its own new JobVO, so two calls return separate objects
                        // even for the same row.
                        while (reader.Read())
                        {
                            JobVO vo = GetPopulatedVO(reader);
                            liste.Add(vo);
                        }
                    }

                    return liste;
                }
            }
            catch (Exception ex)
            {
                // Every exception, including InvalidCastException from GetPopulatedVO, comes back
                // as a DataAccessException carrying the original message.
                throw new DataAccessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Holt entsprechende Entitaet aus der Datenbank die dem übergeben Parame "id" zugeordnet ist
        /// und gibt diese als Instanz des Typs JobVO zurück.
        /// </summary>
        /// <param name="pId">
        /// ID 4030
        /// Id des Datensatzes in der Tabelle T4030_JOB.
        /// </param>
        /// <returns>Element des Typs JobVO</returns>
        /// <exception cref="DataAccessException"/>
        public virtual JobVO FindById(int? pId)
        {
            // Declared outside the try so that a missing row leaves it null and null is returned.
            JobVO vo = null;

            try
            {
                // A null pId is passed on as it is; what the procedure returns for it is up to the
                // procedure.
                SqlParameter p_id = SqlHelper.createSqlParameter("@ID_4030", SqlDbType.Int, pId);

                using (SqlDataReader reader = SqlHelper.ExecuteReader("dbo.proc_T4030_JOB_FindById",
                        new SqlParameter[] { p_id }, CommandType.StoredProcedure, 300))
                {
                    // Read() is only attempted when HasRows is true, and a single row is used, so
                    // an id without a match yields null.
                    if (reader.HasRows && reader.Read())
                    {
                        vo = GetPopulatedVO(reader);
                    }
                    return vo;
                }
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Sucht alle Entitaeten in der DB die auf die Eigenschaften des übergebenen Objekts zutreffen.
        /// </summary>
        /// <param name="job">Objekt nach dem gesucht werden soll</param>
        /// <returns>Liste der gefundenen Instanzen</returns>
        /// <exception cref="DataAccessException"/>
        public virtual List<JobVO> FindByData(JobVO job)
        {
            // Stays null unless the search procedure returns at least one row.
            List<JobVO> liste = null;

            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                
                // Every property of the sample job is sent, whether set or null; how each value,
                // null included, narrows the search is decided by the procedure. Here Id is a
                // plain input, not InputOutput as in Save.
                parameters.Add(SqlHelper.createSqlParameter("@ID_4030", SqlDbType.Int, job.Id));
                parameters.Add(SqlHelper.createSqlParameter("@PERSON_FOR_ID_0010", SqlDbType.UniqueIdentifier, job.PersonForID_0010));
                parameters.Add(SqlHelper.createSqlParameter("@PERSON_FOR_NAME_0010", SqlDbType.NVarChar, 250, job.PersonForName));
                parameters.Add(SqlHelper.createSqlParameter("@PERSON_FOR_ORGUNIT_0100", SqlDbType.NVarChar, 500, job.PersonForOrgUnit));
                parameters.Add(SqlHelper.createSqlParameter("@PERSON_FOR_ID_0090", SqlDbType.UniqueIdentifier, job.PersonForID_0090));
                parameters.Add(SqlHelper.createSqlParameter("@PERSON_FOR_LOGIN_0090", SqlDbType.NVarChar, 50, job.PersonForLogin));
                parameters.Add(SqlHelper.createSqlParameter("@SCHEDULE_4030", SqlDbType.DateTime, job.Schedule));
                parameters.Add(SqlHelper.createSqlParameter("@STARTED_4030", SqlDbType.DateTime, job.Started));
                parameters.Add(SqlHelper.createSqlParameter("@FINISHED_4030", SqlDbType.DateTime, job.Finished));
                parameters.Add(SqlHelper.createSqlParameter("@SUCCESSFUL_4030", SqlDbType.Bit, job.Successful));
                parameters.Add(SqlHelper.createSqlParameter("@FILESIZE_4030", SqlDbType.BigInt, job.FileSize));
                // The null-conditional passes null when the sample has no status, so a search
                // object can leave the status unset without the NullReferenceException that Save
                // would raise.
                parameters.Add(SqlHelper.createSqlParameter("@ID_0023_JOBSTATUS", SqlDbType.UniqueIdentifier, job.JobStatus?.Id));
                parameters.Add(SqlHelper.createSqlParameter("@PRIORITY_4030", SqlDbType.Int, job.Priority));
                parameters.Add(SqlHelper.createSqlParameter("@PERSON_FOR_TYPENAME_0023", SqlDbType.NVarChar, 250, job.PersonForTypeName));
                parameters.Add(SqlHelper.createSqlParameter("@NEW_CLIENT_ID_9501", SqlDbType.UniqueIdentifier, job.NewClientId));
                parameters.Add(SqlHelper.createSqlParameter("@CURRENT_CLIENT_ID_9501", SqlDbType.UniqueIdentifier, job.CurrentClientId));
                parameters.Add(SqlHelper.createSqlParameter("@GENERATOR_4030", SqlDbType.VarChar, 50, job.Generator));
                parameters.Add(SqlHelper.createSqlParameter("@ZIPFILESIZE_4030", SqlDbType.BigInt, job.ZipFileSize));
                parameters.Add(SqlHelper.createSqlParameter("@ID_9508_SYNCPROFILE", SqlDbType.BigInt, job.SyncProfileId));
                parameters.Add(SqlHelper.createSqlParameter("@GENERATE_INSTALL_DVD_4030", SqlDbType.Bit, job.GenerateInstallDVD));
                parameters.Add(SqlHelper.createSqlParameter("@SD_SYNCFROM_4030", SqlDbType.DateTime, job.SD_SyncFrom));
                parameters.Add(SqlHelper.createSqlParameter("@ZIPPWDHASH_4030", SqlDbType.NVarChar, 200, job.ZipPWDHash));
                parameters.Add(SqlHelper.createSqlParameter("@FILENAME_4030", SqlDbType.NVarChar, 256, job.Filename));
                parameters.Add(SqlHelper.createSqlParameter("@FILEDELETED_4030", SqlDbType.Bit, job.FileDeleted));
                parameters.Add(SqlHelper.createSqlParameter("@FILEPATH_4030", SqlDbType.NVarChar, 256, job.FilePath));
                parameters.Add(SqlHelper.createSqlParameter("@INSTALLCHAIN_4030", SqlDbType.NVarChar, 256, job.InstallChain));
                parameters.Add(SqlHelper.createSqlParameter("@SILENT_4030", SqlDbType.Bit, job.Silent));
                parameters.Add(SqlHelper.createSqlParameter("@NOGUI_4030", SqlDbType.Bit, job.NoGUI));
                parameters.Add(SqlHelper.createSqlParameter("@INSTALLTIME_4030", SqlDbType.DateTime, job.InstallTime));
                parameters.Add(SqlHelper.createSqlParameter("@INSTALLOPERATOR_4030", SqlDbType.NVarChar, 256, job.InstallOperator));
                parameters.Add(SqlHelper.createSqlParameter("@INSTALLLOG_4030", SqlDbType.VarBinary, job.InstallLog));
                parameters.Add(SqlHelper.createSqlParameter("@DOWNLOAD_CODE_4030", SqlDbType.VarChar, 50, job.DownloadCode));
                parameters.Add(SqlHelper.createSqlParameter("@CODE_EXPIRES_4030", SqlDbType.DateTime, job.CodeExpires));

                // The parameter list is passed as a List rather than an array, just as in Save.
                using (SqlDataReader reader = SqlHelper.ExecuteReader("dbo.proc_T4030_JOB_FindByData", parameters, CommandType.StoredProcedure, 300))
                {
                    if (reader.HasRows)
                    {
                        liste = new List<JobVO>();
                        while (reader.Read())
                        {
                            JobVO vo = GetPopulatedVO(reader);
                            liste.Add(vo);
                        }
                    }
                    // Null for no match, otherwise one JobVO per returned row.
                    return liste;
                }
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Erstellt neues Objekt vom Typ JobVO und füllt es mit Daten aus dem übergebenen
        /// SqlDataReader Objekt.
        /// </summary>
        /// <param name="pReader">Enthaelt Attribute fuer Einzelwert</param>
        /// <returns>JobVO</returns>
        private static JobVO GetPopulatedVO(DbDataReader pReader)
        {
            JobVO jobVO = new JobVO();
            // Id, PersonForID_0010, PersonForName, PersonForOrgUnit, PersonForLogin, the job
            // status and Priority are cast directly with no DBNull check. A row with NULL in any
            // of these throws InvalidCastException here, and that exception ends the whole read.
            jobVO.Id = (Int32?)pReader[ColumnNameId];
            jobVO.PersonForID_0010 = (Guid?)pReader[ColumnNamePersonForID_0010];
            jobVO.PersonForName = (string)pReader[ColumnNamePersonForName];
            jobVO.PersonForOrgUnit = (string)pReader[ColumnNamePersonForOrgUnit];
            // Nullable columns follow one pattern: DBNull becomes a C# null, and any other value
            // is unboxed to the nullable type. For example, a NULL PERSON_FOR_ID_0090 leaves
            // PersonForID_0090 null instead of throwing.
            jobVO.PersonForID_0090 = pReader[ColumnNamePersonForID_0090] != DBNull.Value ? (Guid?)pReader[ColumnNamePersonForID_0090] : null;
            jobVO.PersonForLogin = (string)pReader[ColumnNamePersonForLogin];
            jobVO.Schedule = pReader[ColumnNameSchedule] != DBNull.Value ? (DateTime?)pReader[ColumnNameSchedule] : null;
            jobVO.Started = pReader[ColumnNameStarted] != DBNull.Value ? (DateTime?)pReader[ColumnNameStarted] : null;
            jobVO.Finished = pReader[ColumnNameFinished] != DBNull.Value ? (DateTime?)pReader[ColumnNameFinished] : null;
            jobVO.Successful = pReader[ColumnNameSuccessful] != DBNull.Value ? (bool?)pReader[ColumnNameSuccessful] : null;
            // The cast to long? requires the column to hold a 64-bit integer. This matches the
            // BigInt type that Save and FindByData use for this value.
            jobVO.FileSize = pReader[ColumnNameFileSize] != DBNull.Value ? (long?)pReader[ColumnNameFileSize] : null;
            // The 'as' cast gives null both for DBNull and for any value that is not a string, so
            // this line never throws on the column's content.
            jobVO.ReasonDescription = pReader[ColumnNameReasonDescription] as string;

            // The status is stored as a Guid. It is mapped to a shared status object through
            // the JobStatusVO static list, not loaded from this row.
            Guid? _jobId = (Guid?)pReader[ColumnNameJobStatus];
            if(_jobId != null && _jobId.HasValue)
                jobVO.JobStatus = DramerexTypeSL<JobStatusVO>.Instance.GetItemById(_jobId.Value);

            // Priority is unboxed straight to int? with no DBNull check, unlike the columns that
            // follow it.
            jobVO.Priority = (int?)pReader[ColumnNamePriority];
            jobVO.PersonForTypeName = pReader[ColumnNamePersonForTypeName] == DBNull.Value ? null : (string)pReader[ColumnNamePersonForTypeName];
            jobVO.NewClientId = pReader[ColumnNameNewClientId] != DBNull.Value ? (Guid?)pReader[ColumnNameNewClientId] : null;
            jobVO.CurrentClientId = pReader[ColumnNameCurrentClientId] != DBNull.Value ? (Guid?)pReader[ColumnNameCurrentClientId] : null;
            jobVO.Generator = pReader[ColumnNameGenerator] == DBNull.Value ? null : (string)pReader[ColumnNameGenerator];
            jobVO.ZipFileSize = pReader[ColumnNameZipFileSize] != DBNull.Value ? (long?)pReader[ColumnNameZipFileSize] : null;
            jobVO.SyncProfileId = pReader[ColumnNameSyncProfileId] != DBNull.Value ? (long?)pReader[ColumnNameSyncProfileId] : null;
            // The bit flags, GenerateInstallDVD, FileDeleted, Silent and NoGUI, are read as plain
            // bool. A NULL column short-circuits the && to false, so NULL and 0 both give false
            // and only 1 gives true.
            jobVO.GenerateInstallDVD = pReader[ColumnNameGenerateInstallDVD] != DBNull.Value && (bool)pReader[ColumnNameGenerateInstallDVD];
            jobVO.SD_SyncFrom = pReader[ColumnNameSD_SyncFrom] != DBNull.Value ? (DateTime?)pReader[ColumnNameSD_SyncFrom] : null;
            jobVO.ZipPWDHash = pReader[ColumnNameZipPWDHash] == DBNull.Value ? null : (string)pReader[ColumnNameZipPWDHash];
            jobVO.Filename = pReader[ColumnNameFilename] == DBNull.Value ? null : (string)pReader[ColumnNameFilename];
            jobVO.FileDeleted = pReader[ColumnNameFileDeleted] != DBNull.Value && (bool)pReader[ColumnNameFileDeleted];
            jobVO.FilePath = pReader[ColumnNameFilePath] == DBNull.Value ? null : (string)pReader[ColumnNameFilePath];
            jobVO.InstallChain = pReader[ColumnNameInstallChain] == DBNull.Value ? null : (string)pReader[ColumnNameInstallChain];
            jobVO.Silent = pReader[ColumnNameSilent] != DBNull.Value && (bool)pReader[ColumnNameSilent];
            jobVO.NoGUI = pReader[ColumnNameNoGUI] != DBNull.Value && (bool)pReader[ColumnNameNoGUI];
            jobVO.InstallTime = pReader[ColumnNameInstallTime] != DBNull.Value ? (DateTime?)pReader[ColumnNameInstallTime] : null;
            jobVO.InstallOperator = pReader[ColumnNameInstallOperator] == DBNull.Value ? null : (string)pReader[ColumnNameInstallOperator];
            // The install log is copied out as a byte array, matching the VarBinary type used when
            // it is written.
            jobVO.InstallLog = pReader[ColumnNameInstallLog] == DBNull.Value ? null : (byte[])pReader[ColumnNameInstallLog];
            jobVO.DownloadCode = pReader[ColumnNameDownloadCode] == DBNull.Value ? null : (string)pReader[ColumnNameDownloadCode];
            jobVO.CodeExpires = pReader[ColumnNameCodeExpires] != DBNull.Value ? (DateTime?)pReader[ColumnNameCodeExpires] : null;
            // Set only after every column above has been read. If any cast throws, the partly
            // filled JobVO is never returned, so a JobVO marked as loaded always has all its
            // fields taken from the row.
            jobVO.IsLoaded = true;
            return jobVO;
        }
    }
}
