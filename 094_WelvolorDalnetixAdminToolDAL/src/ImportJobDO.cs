/*
 * Stores and loads import jobs, mapping each result row to an ImportJobVO. The read methods share
 * populateVO: List returns all rows, while Find and GetNextScheduledJob return the first row or
 * null. Save sends every job field as a typed SqlParameter and writes the id produced by the
 * database back into the VO. Every method disposes its connection in finally and rethrows failures
 * as DataAccessException.
 */
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.DataImport;
using DataRow = System.Data.DataRow;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class ImportJobDO : DataAccessBase
    {
        #region singleton and constructor

        protected static ImportJobDO instance;
        /// <summary>
        /// Lazily created on first use and then reused.
        /// </summary>
        public static ImportJobDO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ImportJobDO();
                }
                return instance;
            }
        }

        #endregion

        public List<ImportJobVO> List()
        {
            // Starts empty, so no jobs gives an empty list and not null.
            List<ImportJobVO> atts = new List<ImportJobVO>();
            DbCommand comm = null;
            try
            {
                comm = GetCommand("proc_T4630_IMPORTJOB_List");

                comm.Connection.Open();
                DbDataReader reader = comm.ExecuteReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        ImportJobVO impvo = populateVO(reader);
                        atts.Add(impvo);
                    }
                }
                return atts;
            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                if (comm != null && comm.Connection != null)
                {
                    comm.Connection.Dispose();
                }
            }
        }

        public ImportJobVO Find(int pId, bool pOmitData)
        {
            DbCommand comm = null;
            try
            {
                // pOmitData picks a separate command variant. Its result may leave some columns
                // out, and populateVO then leaves the matching properties unset.
                if (pOmitData)
                {
                    comm = GetCommand("proc_T4630_IMPORTJOB_Find_Without_Data");
                }
                else
                {
                    comm = GetCommand("proc_T4630_IMPORTJOB_Find");
                }
                

                comm.Parameters.Add(new SqlParameter("@JobId", SqlDbType.Int));
                comm.Parameters["@JobId"].Value = pId;

                comm.Connection.Open();
                DbDataReader reader = comm.ExecuteReader();

                if (reader.HasRows)
                {
                    // Only the first row is mapped. HasRows has already confirmed that there is
                    // one to read.
                    reader.Read();
                    ImportJobVO impvo = populateVO(reader);
                    return impvo;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                // The null-conditional operators dispose the connection only when comm and its
                // Connection exist, for example not when GetCommand itself threw.
                comm?.Connection?.Dispose();
            }
        }

        /// <summary>
        /// Returns the first row the command yields, or null when there is none.
        /// </summary>
        public ImportJobVO GetNextScheduledJob()
        {
            DbCommand comm = null;
            try
            {
                comm = GetCommand("proc_T4630_IMPORTJOB_Get_Next_Scheduled_Job");

                comm.Connection.Open();
                DbDataReader reader = comm.ExecuteReader();

                if (reader.HasRows)
                {
                    reader.Read();
                    ImportJobVO impvo = populateVO(reader);
                    return impvo;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                comm?.Connection?.Dispose();
            }
        }

        public void Save(ImportJobVO pVO)
        {
            DbCommand comm = null;
            try
            {
                comm = GetCommand("proc_T4630_IMPORTJOB_Save");
                // Allows up to 300 seconds for the command, because FILE_0630 and the XML fields
                // can carry large amounts of data.
                comm.CommandTimeout = 300;

                comm.Parameters.Add(new SqlParameter("@ID_0630", SqlDbType.Int));
                // InputOutput lets an existing id go in and a newly assigned id come back out.
                comm.Parameters["@ID_0630"].Direction = ParameterDirection.InputOutput;
                comm.Parameters.Add(new SqlParameter("@CREATED_0630", SqlDbType.DateTime));
                comm.Parameters.Add(new SqlParameter("@SCHEDULED_0630", SqlDbType.DateTime));
                comm.Parameters.Add(new SqlParameter("@STARTED_0630", SqlDbType.DateTime));
                comm.Parameters.Add(new SqlParameter("@FINISHED_0630", SqlDbType.DateTime));
                comm.Parameters.Add(new SqlParameter("@STATUS_0630", SqlDbType.NVarChar, 255));
                comm.Parameters.Add(new SqlParameter("@ID_0600_IMPORTTEMPLATE", SqlDbType.Int));
                comm.Parameters.Add(new SqlParameter("@ID_0900_COUNTRY", SqlDbType.Int));
                comm.Parameters.Add(new SqlParameter("@ID_0090_USER", SqlDbType.Int));
                comm.Parameters.Add(new SqlParameter("@FILE_0630", SqlDbType.VarBinary));
                comm.Parameters.Add(new SqlParameter("@UNPROCESSEDDATA_0630", SqlDbType.Xml));
                comm.Parameters.Add(new SqlParameter("@STATS_0630", SqlDbType.Xml));
                comm.Parameters.Add(new SqlParameter("@MESSAGE_0630", SqlDbType.NVarChar));
                comm.Parameters.Add(new SqlParameter("@SCRIPT_0630", SqlDbType.NVarChar));

                // The id is only assigned when the job already has one. For a new job the
                // parameter value is left unset.
                if (pVO.Id != null) { comm.Parameters["@ID_0630"].Value = pVO.Id; }
                comm.Parameters["@CREATED_0630"].Value = pVO.Created;
                comm.Parameters["@SCHEDULED_0630"].Value = pVO.Scheduled;
                comm.Parameters["@STARTED_0630"].Value = pVO.Started;
                comm.Parameters["@FINISHED_0630"].Value = pVO.Finished;
                comm.Parameters["@STATUS_0630"].Value = pVO.Status;
                // Template and User are dereferenced here, so a job missing either one fails
                // inside the try block and is rethrown as a DataAccessException.
                comm.Parameters["@ID_0600_IMPORTTEMPLATE"].Value = pVO.Template.Id;
                comm.Parameters["@ID_0090_USER"].Value = pVO.User.Id;
                comm.Parameters["@FILE_0630"].Value = pVO.File;
                comm.Parameters["@UNPROCESSEDDATA_0630"].Value = pVO.UnprocessedData;
                comm.Parameters["@STATS_0630"].Value = pVO.Stats;
                comm.Parameters["@MESSAGE_0630"].Value = pVO.Message;
                comm.Parameters["@SCRIPT_0630"].Value = pVO.Script;

                comm.Connection.Open();
                comm.ExecuteNonQuery();

                // The id returned by the database is copied onto the VO, so a caller that saves a
                // new job can read its id afterwards.
                pVO.Id = (Int32?)comm.Parameters["@ID_0630"].Value;
            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                if (comm != null && comm.Connection != null)
                {
                    comm.Connection.Dispose();
                }
            }
        }

        private ImportJobVO populateVO(DbDataReader pReader)
        {
            ImportJobVO vo = new ImportJobVO();
            foreach (DataRow r in pReader.GetSchemaTable().Rows)
            {
                string co = r[0].ToString();
                // NULL columns are skipped entirely, so nullable properties such as Started or
                // Finished stay null instead of failing the cast.
                if(pReader[co] != DBNull.Value)
                {
                    switch (co)
                    {
                        case "ID_0630": vo.Id = (Int32?)pReader[co]; continue;
                        case "CREATED_0630": vo.Created = (DateTime)pReader[co]; continue;
                        case "SCHEDULED_0630": vo.Scheduled = (DateTime)pReader[co]; continue;
                        case "STARTED_0630": vo.Started = (DateTime?)pReader[co]; continue;
                        case "FINISHED_0630": vo.Finished = (DateTime?)pReader[co]; continue;
                        // The stored text must be a JobStatus member name. An unknown value makes
                        // Enum.Parse throw, and the calling method rethrows it as a
                        // DataAccessException.
                        case "STATUS_0630": vo.Status = (JobStatus)Enum.Parse(typeof(JobStatus), (string)pReader[co]); continue;
                        // ID_0600_IMPORTTEMPLATE and KEY_0600 fill the same ImportTemplateVO.
                        // Whichever column comes first creates it, so the order of the columns
                        // does not matter.
                        case "ID_0600_IMPORTTEMPLATE": if (vo.Template == null) vo.Template = new ImportTemplateVO(); vo.Template.Id = (Int32)pReader[co]; continue;
                        case "KEY_0600": if (vo.Template == null) vo.Template = new ImportTemplateVO(); vo.Template.Key = (string)pReader[co]; continue;
                        case "ID_0090_USER": vo.User = new UserVO((Int32?)pReader[co]); continue;
                        case "FILE_0630": vo.File = (byte[])pReader[co]; continue;
                        case "UNPROCESSEDDATA_0630": vo.UnprocessedData = pReader[co].ToString(); continue;
                        case "STATS_0630": vo.Stats = pReader[co].ToString(); continue;
                        case "MESSAGE_0630": vo.Message = pReader[co].ToString(); continue;
                        case "SCRIPT_0630": vo.Script = pReader[co].ToString(); continue;
                    }
                }
            }
            return vo;
        }
    }
}
