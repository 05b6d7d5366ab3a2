/*
 * Reads, saves and deletes the item rows of an import job through stored procedures, mapping each
 * result row into an ImportJobItemVO. Every public method gets a command from GetCommand, fills
 * named parameters, runs it and wraps any exception in a DataAccessException. ListForJob hands
 * each reader row to populateVO, Save writes one item and copies the id the procedure returns back
 * into the VO, and DeleteForJob removes all items of one job. One lazily created instance is
 * shared through Instance.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataImport;
using DataRow = System.Data.DataRow;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;


namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class ImportJobItemDO:DataAccessBase
    {

        /// <summary>
        /// Created on the first read of Instance and reused after that; nothing here resets it.
        /// </summary>
        private static ImportJobItemDO instance = null;
        public static ImportJobItemDO Instance
        {
            get
            {
                if (instance == null) {
                    instance = new ImportJobItemDO();
                }
                return instance;
            }
        }


        /// <summary>
        /// List of job items
        /// </summary>
        /// <param name="pJobId">The job to filter job with</param>
        /// <returns>The filtered list</returns>
        public List<ImportJobItemVO> ListForJob(int pJobId)
        {
            var lJobVO = new List<ImportJobItemVO>();

            DbCommand lCommand = null;

            try {

                lCommand = GetCommand("proc_T4631_JOBITEM_List_For_Job");

                // The size argument of 0 has no effect on a fixed-size Int parameter.
                lCommand.Parameters.Add(new SqlParameter("@JobId", SqlDbType.Int, 0));


                lCommand.Parameters["@JobId"].Value = pJobId;


                // The connection is opened only after the parameter is filled, and it is disposed
                // in the finally block whether the read succeeds or throws.
                lCommand.Connection.Open();
                var lReader = lCommand.ExecuteReader();

                // With no rows the loop is skipped, and an empty list rather than null is
                // returned.
                if (lReader.HasRows) {
                    while (lReader.Read()) {
                        var lVO = populateVO(lReader);
                        lJobVO.Add(lVO);
                    }
                }

                return lJobVO;

            } catch (Exception ex) {
                throw new DataAccessException(ex.Message, ex);
            } finally {
                if (lCommand != null && lCommand.Connection != null) {
                    lCommand.Connection.Dispose();
                }
            }
        }


        /// <summary>
        /// When pTrans is given, the command joins that transaction and uses its connection, and
        /// the caller owns opening, committing and closing it. Without pTrans the method opens and
        /// disposes a connection of its own.
        /// </summary>
        public void Save(ImportJobItemVO pVO, DbTransaction pTrans=null)
        {
            DbCommand lCommand = null;

            try {

                lCommand = GetCommand("proc_T4631_JOBITEM_Save");

                // The id is InputOutput so the procedure can both receive an existing id and hand
                // back the id of the saved row.
                lCommand.Parameters.Add(new SqlParameter("@ID_0631", SqlDbType.Int) { Direction = ParameterDirection.InputOutput });
                lCommand.Parameters.Add(new SqlParameter("@ID_0630_IMPORTJOB", SqlDbType.Int));
                lCommand.Parameters.Add(new SqlParameter("@STATUS_0631", SqlDbType.NVarChar, 255));
                lCommand.Parameters.Add(new SqlParameter("@DATA_0631", SqlDbType.Xml));
                lCommand.Parameters.Add(new SqlParameter("@STATS_0631", SqlDbType.Xml));
                lCommand.Parameters.Add(new SqlParameter("@SCRIPT_0631", SqlDbType.NVarChar));

                // Only an existing item's id is passed in; for a new item the id parameter stays
                // unset.
                if(pVO.Id.HasValue)
                    lCommand.Parameters["@ID_0631"].Value = pVO.Id;

                lCommand.Parameters["@ID_0630_IMPORTJOB"].Value = pVO.JobId;
                lCommand.Parameters["@STATUS_0631"].Value = pVO.Status;
                lCommand.Parameters["@DATA_0631"].Value = pVO.Data;
                lCommand.Parameters["@STATS_0631"].Value = pVO.Stats;
                lCommand.Parameters["@SCRIPT_0631"].Value = pVO.Script;
                


                if (pTrans != null) {
                    lCommand.Transaction = pTrans;
                    lCommand.Connection = (pTrans).Connection;
                } else {
                    lCommand.Connection.Open();
                }



                lCommand.ExecuteNonQuery();

                // The output id is written back into the caller's VO, so after the call pVO.Id
                // holds the row's id even for a new item.
                pVO.Id = (int?) lCommand.Parameters["@ID_0631"].Value;


                } catch (Exception ex) {
                    throw new DataAccessException(ex.Message, ex);
                } finally {
                    // The connection is disposed only when this method opened it; a transaction's
                    // connection is left open for the caller.
                    if (lCommand != null && lCommand.Connection != null && pTrans == null) {
                        lCommand.Connection.Dispose();
                    }
                }
            }


        /// <summary>
        /// Delete the items of a job
        /// </summary>
        /// <param name="pJobId">The job whose items are deleted</param>
        public void DeleteForJob(int pJobId)
        {

            DbCommand lCommand = null;

            try {

                lCommand = GetCommand("proc_T4631_JOBITEM_Delete_For_Job");

                lCommand.Parameters.Add(new SqlParameter("@JobId", SqlDbType.Int));
                lCommand.Parameters["@JobId"].Value = pJobId;

                // Gives the delete up to 300 seconds before the command times out.
                lCommand.CommandTimeout = 300;

                lCommand.Connection.Open();
                lCommand.ExecuteNonQuery();

            } catch (Exception ex) {
                throw new DataAccessException(ex.Message, ex);
            } finally {
                if (lCommand != null && lCommand.Connection != null) {
                    lCommand.Connection.Dispose();
                }
            }
        }


        private ImportJobItemVO populateVO(DbDataReader pReader)
        {

            var lVO = new ImportJobItemVO();
            // GetSchemaTable returns one row per result column, and the first field of each row is
            // the column name, so only columns the procedure actually returns are read.
            foreach (DataRow lRow in pReader.GetSchemaTable().Rows) {
                var lColumnName = lRow[0].ToString();
                // NULL columns are skipped, which leaves the VO's property at its default.
                if (pReader[lColumnName] != DBNull.Value) {
                    switch (lColumnName) {
                        case "ID_0631":
                            lVO.Id = (int) pReader[lColumnName];
                            break;
                        case "ID_0630_IMPORTJOB":
                            lVO.JobId = (int) pReader[lColumnName];
                            break;
                        case "STATUS_0631":
                            // The stored text must name an ItemStatus member, or Enum.Parse
                            // throws; ListForJob then wraps that exception in a
                            // DataAccessException.
                            lVO.Status = (ItemStatus) Enum.Parse(typeof (ItemStatus), (string) pReader[lColumnName]);
                            break;
                        case "DATA_0631":
                            lVO.Data = pReader[lColumnName].ToString();
                            break;
                        case "STATS_0631":
                            lVO.Stats = pReader[lColumnName].ToString();
                            break;
                        case "SCRIPT_0631":
                            lVO.Script = pReader[lColumnName].ToString();
                            break;
                    }
                }
            }
            return lVO;
        }
    }
}
