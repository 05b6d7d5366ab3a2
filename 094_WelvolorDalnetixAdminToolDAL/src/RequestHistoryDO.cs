/*
 * Loads the request history rows that belong to one batch history record. The batch id is passed
 * to a stored procedure, each row is mapped to a RequestHistoryVO by populateVO, and the list is
 * returned. Errors are rethrown as DataAccessException, the connection is disposed in finally, and
 * Instance hands out one shared object.
 */
using Welvolor.Dalnetix.AdminTool.VO;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class RequestHistoryDO : DataAccessBase
    {
        #region singleton

        protected static RequestHistoryDO instance;

        public static RequestHistoryDO Instance
        {
            get
            {
                // The first access creates the object, and later accesses reuse it.
                if (instance == null)
                    instance = new RequestHistoryDO();

                return instance;
            }
        }

        #endregion singleton

        /// <summary>
        /// Lists all Request Histories for the Batch History
        /// </summary>
        /// <param name="pBatchId">Batch Id.</param>
        /// <returns>List of Request Histories</returns>
        public List<RequestHistoryVO> ListForBatchHistory(int pBatchId)
        {
            List<RequestHistoryVO> list = new List<RequestHistoryVO>();
            System.Data.Common.DbCommand dbCommand = null;

            try
            {
                dbCommand = GetCommand("proc_T4514_REQUESTHISTORY_ListForBatchHistory");

                // The size 0 is ignored for an Int parameter.
                dbCommand.Parameters.Add(new SqlParameter("@BatchId", SqlDbType.Int, 0));
                dbCommand.Parameters["@BatchId"].Value = pBatchId;

                dbCommand.Connection.Open();
                System.Data.Common.DbDataReader reader = dbCommand.ExecuteReader();

                // A batch with no request history gives an empty list, not null.
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        RequestHistoryVO option = populateVO(reader);
                        list.Add(option);
                    }
                }

                return list;
            }
            catch (Exception e)
            {
                // The original exception is kept as inner, so the database error stays reachable
                // from the wrapper.
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                // The null checks cover GetCommand throwing before dbCommand is assigned.
                if (dbCommand != null && dbCommand.Connection != null)
                    dbCommand.Connection.Dispose();
            }
        }

        /// <summary>
        /// Populates a Request History
        /// </summary>
        /// <param name="pReader">The Data Reader</param>
        /// <returns>A Request History</returns>
        public RequestHistoryVO populateVO(System.Data.Common.DbDataReader pReader)
        {
            // Properties whose column is NULL or absent from the result keep this new VO's
            // defaults.
            RequestHistoryVO tmpVO = new RequestHistoryVO();

            foreach (System.Data.DataRow columnData in pReader.GetSchemaTable().Rows)
            {
                string columnName = columnData[0].ToString();
                // NULL columns are skipped, so the casts below only see real values.
                if (pReader[columnName] != DBNull.Value)
                {
                    switch (columnName)
                    {
                        case "ID_0514":
                            tmpVO.Id = (int)pReader[columnName];
                            break;

                        case "ID_0513_BATCHHISTORY":
                            tmpVO.BatchId = (int)pReader[columnName];
                            break;

                        case "NAME_0514":
                            // Direct (String) casts require a text column. Any other type throws
                            // InvalidCastException, which ListForBatchHistory wraps as
                            // DataAccessException.
                            tmpVO.Name = (String)pReader[columnName];
                            break;

                        case "TYPE_0514":
                            tmpVO.Type = (String)pReader[columnName];
                            break;

                        case "CHANGEDATE_0514":
                            tmpVO.ChangeDate = (DateTime)pReader[columnName];
                            break;

                        case "CHANGEUSER_0514":
                            tmpVO.ChangeUser = (String)pReader[columnName];
                            break;
                    }
                }
            }
            return tmpVO;
        }
    }
}
