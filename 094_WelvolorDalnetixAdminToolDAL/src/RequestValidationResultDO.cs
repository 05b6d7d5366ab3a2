/*
 * Reads request validation results for a batch through a stored procedure and maps each row to a
 * RequestValidationResultVO. ListByBatchId takes the list command, swaps in the batch procedure
 * and adds the batch id parameter. It then opens the connection and maps each row through
 * GetPopulatedVO, returning an empty list when nothing matches. Failures are rethrown as
 * DataAccessException, and the connection is disposed in finally. Parameters, ColumnNames and
 * CreateParameters describe the four column parameters, while the batch read uses only Batch.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Data;
using System;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    /// <summary>
    /// DO layer for VO object RequestValidationResult
    /// </summary>
    public class RequestValidationResultDO : DataAccessBase
    {

        #region Populator
        /// <summary>
        /// Method to populate data from reader 
        /// </summary>
        /// <param name="pReader"> the source reader</param>
        /// <returns> the populated Value Object</returns> 
        protected internal virtual RequestValidationResultVO GetPopulatedVO(DbDataReader pReader) {
            // Id and the script id are cast directly and expect non-null values. Text is cast to
            // string, so a DBNull there also makes the cast throw.
            var response = new RequestValidationResultVO()
            {
                Id = (int?) pReader["ID_0532"],
			    RequestValidationScript = new RequestValidationScriptVO((int?) pReader["ID_0531_REQUESTVALIDATIONSCRIPT"]),
                Live = Convert.IsDBNull(pReader["LIVE_0532"]) ? null : (bool?)pReader["LIVE_0532"],
                Text = (string) pReader["TEXT_0532"],
            };
            // Set only after the initializer has assigned every field from the row.
            response.IsLoaded = true;
            return response;
        }
        #endregion Populator

        #region List

        /// <summary>
        /// Creates the command on a new connection that is not yet opened; ListByBatchId replaces
        /// its procedure name.
        /// </summary>
        protected virtual DbCommand GetListCommand()
        {
            DbConnection conn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4532_REQUESTVALIDATIONRESULT_List";

            return cmd;
        }
        #endregion List

        #region CreateParameters
        /// <summary>
        /// Adds the four column parameters in column order. Each Parameters getter returns a new
        /// SqlParameter, so each Add receives its own instance.
        /// </summary>
        protected virtual void CreateParameters(DbCommand cmd)
        {

            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(Parameters.RequestValidationScript);
            cmd.Parameters[Parameters.RequestValidationScript.ParameterName].SourceColumn = ColumnNames.RequestValidationScript;
            cmd.Parameters[Parameters.RequestValidationScript.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(Parameters.Live);
            cmd.Parameters[Parameters.Live.ParameterName].SourceColumn = ColumnNames.Live;
            cmd.Parameters[Parameters.Live.ParameterName].SourceVersion = DataRowVersion.Current;

            cmd.Parameters.Add(Parameters.Text);
            cmd.Parameters[Parameters.Text.ParameterName].SourceColumn = ColumnNames.Text;
            cmd.Parameters[Parameters.Text.ParameterName].SourceVersion = DataRowVersion.Current;
        }
        #endregion CreateParameters

        #region columns
        /// <summary>
        /// Column names used as SourceColumn by CreateParameters; they match the literals
        /// GetPopulatedVO reads.
        /// </summary>
        private static class ColumnNames
        {
            public const string Id = "ID_0532";
            public const string RequestValidationScript = "ID_0531_REQUESTVALIDATIONSCRIPT";
            public const string Live = "LIVE_0532";
            public const string Text = "TEXT_0532";
        }
		#endregion

        #region parameters
        /// <summary>
        /// Text is declared as NVarChar with size 1000, which limits it to that many characters.
        /// The other parameters use size 0, so their length is inferred from the value.
        /// </summary>
        protected static class Parameters
        {

            public static Microsoft.Data.SqlClient.SqlParameter Id
            {
                get { return new Microsoft.Data.SqlClient.SqlParameter("@ID_0532", System.Data.SqlDbType.Int, 0); }
            }
            public static Microsoft.Data.SqlClient.SqlParameter RequestValidationScript
            {
                get { return new Microsoft.Data.SqlClient.SqlParameter("@ID_0531_REQUESTVALIDATIONSCRIPT", System.Data.SqlDbType.Int, 0); }
            }

            public static Microsoft.Data.SqlClient.SqlParameter Live
            {
                get { return new Microsoft.Data.SqlClient.SqlParameter("@LIVE_0532", System.Data.SqlDbType.Bit, 0); }
            }


            public static Microsoft.Data.SqlClient.SqlParameter Text
            {
                get { return new Microsoft.Data.SqlClient.SqlParameter("@TEXT_0532", System.Data.SqlDbType.NVarChar, 1000); }
            }

            public static Microsoft.Data.SqlClient.SqlParameter Batch
            {
                get { return new Microsoft.Data.SqlClient.SqlParameter("@ID_0510_BATCH", System.Data.SqlDbType.Int, 0); }
            }
        }
        #endregion parameters

        #region instance
        /// <summary>
        /// The singleton instance
        /// </summary>
        protected static RequestValidationResultDO _instance;
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static RequestValidationResultDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RequestValidationResultDO();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Protected constructor to avoid direct instantiation
        /// </summary>
        protected RequestValidationResultDO()
        {
        }
        #endregion instance

        /// <summary>
        /// Returns every validation result for batchId. The result starts empty, so no rows gives
        /// an empty list, never null.
        /// </summary>
        public List<RequestValidationResultVO> ListByBatchId(int batchId)
        {

            var result = new List<RequestValidationResultVO>();
            DbCommand cmd = null;
            
            try
            {
                cmd = GetListCommand();
                cmd.CommandText = "proc_T4532_REQUESTVALIDATIONRESULT_ListByBatchId";

                cmd.Parameters.Add(Parameters.Batch);
                cmd.Parameters[Parameters.Batch.ParameterName].SourceVersion = DataRowVersion.Current;
                cmd.Parameters[Parameters.Batch.ParameterName].Value = batchId;

                cmd.Connection.Open();

                var reader = cmd.ExecuteReader();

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
                // The null-conditional calls skip disposal when building the command failed and
                // cmd is still null.
                cmd?.Connection?.Dispose();
            }
        }
        

    }
}
