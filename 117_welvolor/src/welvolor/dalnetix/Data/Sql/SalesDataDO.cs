/*
 * Reads and writes the sales data table: deletes rows by period and district or by date range and
 * districts, imports rows from an XML string in chunks, searches and pivots sales for an
 * institution, lists periods that have data, updates VDL values and reads date ranges. Each method
 * builds SqlParameter values and runs a stored procedure through SqlHelper, except GetDataRange,
 * which runs inline SQL. The only shared state is the logger and the chunk-size constant, so the
 * methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Transactions;
using welvolor.dalnetix.Core.Values;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using Serilog;

namespace welvolor.dalnetix.Data.Sql
{
    public class SalesDataDO : BaseDO
    {
        private static readonly ILogger log = Log.ForContext(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Largest number of characters of the XML string sent to the import procedure in one call;
        /// a full-size chunk is then cut back to its last row start.
        /// </summary>
        private const int ImportChunk = 5000000;

        public static void DeleteData(PeriodVO period, GeoUnitVO district)
        {
            var parameters = new SqlParameter[2];
            parameters[0] = SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(period));
            parameters[1] = SqlHelper.createSqlParameter("ID_0110_GEOUNIT", SqlDbType.UniqueIdentifier, getParameterValue(district));
            SqlHelper.ExecuteNonQuery("proc_T5000_SALESDATA_delete", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        public static void DeleteData(DateTime dateFrom, DateTime dateTo, IEnumerable<GeoUnitVO> districts)
        {
            SqlParameter[] parameters = new SqlParameter[3];
            parameters[0] = SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, dateFrom);
            parameters[1] = SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, dateTo);
            // All district ids are joined by buildIdListSQL into one varchar(max) value (size -1),
            // so any number of districts goes to the procedure as a single parameter.
            parameters[2] = SqlHelper.createSqlParameter("@GeoUnitIdList", SqlDbType.VarChar, -1, buildIdListSQL(districts.Select(d => d.Id), false));

            SqlHelper.ExecuteNonQuery("proc_T5000_SALESDATA_delete", parameters, CommandType.StoredProcedure, 6000);
        }

        public static bool ImportFromXml(String bytes)
        {
            StringBuilder sb = new StringBuilder();
            int pos = 0;

            // Every chunk is imported inside this one transaction with a 6000-second timeout, so a
            // failure in any chunk rolls back all chunks already sent.
            using (TransactionScope scope = SqlConnector.CreateTransaction(TimeSpan.FromSeconds(6000)))
            {
                bool reslt = true;
                try
                {
                    while (pos < bytes.Length)
                    {
                        // The builder is cleared for each chunk, so each call gets only this chunk
                        // wrapped in one Tab element.
                        sb.Length = 0;
                        sb.Append("<Tab>");
                        int count = Math.Min(bytes.Length - pos, ImportChunk);
                        var chunk = bytes.Substring(pos, count);
                        // A full-size chunk means more text may follow, so it is cut before its
                        // last row start to keep a row from being split across calls. Example:
                        // 12,000,000 characters with the last "<row>" of the first chunk at
                        // 4,999,800 sends 4,999,800 characters, and the next chunk begins at that
                        // "<row>".
                        if (count == ImportChunk)
                        {
                            int p = chunk.LastIndexOf("<row>");
                            if (p == -1)
                            {
                                // Falls back to "<row" with no closing bracket to find a row
                                // element that has attributes.
                                p = chunk.LastIndexOf("<row");
                            }
                            // If a full chunk holds no "<row" at all, p is -1 and Substring
                            // throws, which the catch below turns into a false result.
                            sb.Append(chunk.Substring(0, p));
                            count = p;
                        }
                        else
                        {
                            // The final, shorter chunk runs to the end of the string and is sent
                            // whole.
                            sb.Append(chunk);
                        }
                        sb.Append("</Tab>");

                        var sqlData = SqlHelper.createSqlParameter("@DATA", SqlDbType.NVarChar, sb.ToString());
                        SqlHelper.ExecuteNonQuery("proc_T5000_SALESDATA_import_XML",
                            new SqlParameter[] { sqlData }, CommandType.StoredProcedure, 6000);

                        // Advances by the trimmed count, not the chunk size, so the text after the
                        // cut is read again as the start of the next chunk.
                        pos += count;
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged and false is returned instead of rethrowing; because
                    // Complete is skipped, disposing the scope rolls back the work.
                    log.Error(ex, "Importing SalesData from XML failed");
                    reslt = false;
                }
                if (reslt)
                {
                    scope.Complete();
                }
                return reslt;
            }
        }

        /// <summary>
        /// Sends the institution, then either a date range or a list of period ids, then either
        /// product or brand ids, and returns the single result table or null.
        /// </summary>
        public static DataTable GetPivotedDataTable(Guid institutionId, SalesDataSearchDto search)
        {
            var queryParams = new List<SqlParameter>();
            queryParams.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", System.Data.SqlDbType.UniqueIdentifier, institutionId));
            // Range mode sends only the two dates; any other period type sends the selected period
            // ids instead.
            if (search.GroupPeriod == SalesPeriodType.Range)
            {
                queryParams.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, search.DateFrom));
                queryParams.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, search.DateTo));
            }
            else
            {
                string periodsIDs = BaseDO.buildIdListSQL(search.SelectedPeriods, false);
                queryParams.Add(SqlHelper.createSqlParameter("@ID_3800_PERIOD_ARRAY", SqlDbType.VarChar, periodsIDs));
            }
            // Any form other than Product sends the brand list, even when it is empty or null.
            if (search.GroupByForm == SalesDataFormType.Product)
            {
                string productsIDs = BaseDO.buildIdListSQL(search.Products, false);
                queryParams.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT_ARRAY", SqlDbType.VarChar, productsIDs));
            }
            else
            {
                string brandIDs = BaseDO.buildIdListSQL(search.Brands, false);
                queryParams.Add(SqlHelper.createSqlParameter("@ID_0601_BRAND_ARRAY", SqlDbType.VarChar, brandIDs));
            }
            queryParams.Add(SqlHelper.createSqlParameter("@PIVOT_TYPE", SqlDbType.VarChar, search.CountOrPrice));
            // Distributor columns are requested only when grouping is Warehouse.
            queryParams.Add(SqlHelper.createSqlParameter("@SHOW_DISTRIBUTOR", SqlDbType.Bit, search.DistributorGrouping == SalesDataWarehouseGrouping.Warehouse));

            var dataSet = SqlHelper.ExecuteDataset("proc_T5000_SALESDATA_search_by_InstitutionID_pivot", queryParams.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Null is returned when the procedure yields no data set or more than one table.
            if (dataSet != null && dataSet.Tables.Count == 1)
            {
                return dataSet.Tables[0];
            }
            else
            {
                return null;
            }
        }

        public static List<PeriodVO> ListPeriodsWithData()
        {
            var dataSet = SqlHelper.ExecuteDataset("proc_T5000_SALESDATA_list_Periods_with_data", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // An empty list, not null, is returned when there is no data set, no table or no rows.
            if (dataSet == null || dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
            {
                return new List<PeriodVO>();
            }
            else
            {
                List<PeriodVO> result = new List<PeriodVO>(dataSet.Tables[0].Rows.Count);
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    PeriodVO vo = new PeriodVO();
                    // Each row is mapped by PeriodDO; the false flag is passed through as it
                    // stands.
                    PeriodDO.Instance.populatePeriodVO(vo, row, false);
                    result.Add(vo);
                }
                return result;
            }
        }

        public static DataTable SearchForInstitution(System.Guid institutionId, Dalnetix.Common.Service.Contract.Dto.SalesData.SalesDataSearchDto search)
        {
            List<SqlParameter> queryParams = new List<SqlParameter>();
            if (search.GroupPeriod == SalesPeriodType.Range)
            {
                queryParams.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, search.DateFrom));
                queryParams.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, search.DateTo));
            }
            else
            {
                string periodsIDs = BaseDO.buildIdListSQL(search.SelectedPeriods, false);
                queryParams.Add(SqlHelper.createSqlParameter("@ID_3800_PERIOD_ARRAY", ParameterDirection.Input, SqlDbType.VarChar, periodsIDs));
            }
            queryParams.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", ParameterDirection.Input, SqlDbType.UniqueIdentifier, institutionId));
            // Unlike GetPivotedDataTable, the product or brand list is sent only when it matches
            // the form and has at least one id; otherwise the parameter is left out and the
            // procedure uses its own default.
            if (search.GroupByForm == SalesDataFormType.Product && search.Products != null && search.Products.Count > 0)
            {
                queryParams.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT_ARRAY", ParameterDirection.Input, SqlDbType.VarChar, BaseDO.buildIdListSQL(search.Products, false)));
            }
            if (search.GroupByForm == SalesDataFormType.Brand && search.Brands != null && search.Brands.Count > 0)
            {
                queryParams.Add(SqlHelper.createSqlParameter("@ID_0601_BRAND_ARRAY", ParameterDirection.Input, SqlDbType.VarChar, BaseDO.buildIdListSQL(search.Brands, false)));
            }
            queryParams.Add(SqlHelper.createSqlParameter("@SHOW_DISTRIBUTOR", SqlDbType.Bit, search.DistributorGrouping == SalesDataWarehouseGrouping.Warehouse));

            // The first table is read directly from the returned data set.
            return SqlHelper.ExecuteDataset("proc_T5000_SALESDATA_search_by_InstitutionID", queryParams.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT).Tables[0];
        }

        public static void UpdateVdl(int liveVdl, int dieVdl)
        {
            List<SqlParameter> queryParams = new List<SqlParameter>();
            queryParams.Add(SqlHelper.createSqlParameter("@LiveVdl", SqlDbType.Int, liveVdl));
            queryParams.Add(SqlHelper.createSqlParameter("@DieVdl", SqlDbType.Int, dieVdl));

            SqlHelper.ExecuteNonQuery("proc_T5000_SALESDATA_updateVDL", queryParams.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Reads the first and last sale dates for one institution VDL through two output
        /// parameters.
        /// </summary>
        public static void GetSalesDataInfoForInstitution(int vdl, out DateTime dateFrom, out DateTime dateTo)
        {
            SqlParameter[] prms = new SqlParameter[3];
            prms[0] = SqlHelper.createSqlParameter("@Vdl", SqlDbType.Int, vdl);
            prms[1] = SqlHelper.createSqlParameter("@DateFrom", ParameterDirection.Output, SqlDbType.DateTime, null);
            prms[2] = SqlHelper.createSqlParameter("@DateTo", ParameterDirection.Output, SqlDbType.DateTime, null);

            SqlHelper.ExecuteNonQuery("proc_T5000_SALESDATA_institutionMinMaxDates", prms, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // A NULL output, for example when the VDL has no sales rows, becomes DateTime.MinValue
            // instead of failing the cast.
            dateFrom = prms[1].Value is System.DBNull ? DateTime.MinValue : (DateTime)prms[1].Value;
            dateTo = prms[2].Value is System.DBNull ? DateTime.MinValue : (DateTime)prms[2].Value;
        }

        public static DateTime? GetLastSaleDate()
        {
            var dbVal = SqlHelper.ExecuteScalar("proc_T5000_SALESDATA_getLastDate",
                null, CommandType.StoredProcedure, 300, false);
            // Both a null result and a database NULL map to null; any other value is cast to
            // DateTime.
            return dbVal is not null && dbVal is not DBNull ? (DateTime)dbVal : null;
        }

        public static KeyValuePair<DateTime, DateTime> GetDataRange(int vdl)
        {
            SqlParameter vdlParam = SqlHelper.createSqlParameter("@Vdl", SqlDbType.Int, vdl);
            // MIN and MAX with no GROUP BY always return one row, holding NULLs when no rows match
            // the VDL.
            var dataSet = SqlHelper.ExecuteDataset(@"select min(DATE_5000) as MinDate, max(DATE_5000) as MaxDate
                from T5000_SALESDATA
                where VDL_0012_INSTITUTION = @Vdl", new[] { vdlParam }, CommandType.Text, COMMAND_TIMEOUT);
            // The Rows.Count check guards against an empty table, though the aggregate query
            // normally returns one row.
            if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
            {
                return new KeyValuePair<DateTime, DateTime>(DateTime.MinValue, DateTime.MinValue);
            }
            var row = dataSet.Tables[0].Rows[0];
            // DBNull fails the DateTime type test, so a VDL without sales returns the MinValue
            // pair, the same result as GetSalesDataInfoForInstitution.
            if (row[0] is DateTime && row[1] is DateTime)
            {
                return new KeyValuePair<DateTime, DateTime>((DateTime)row["MinDate"], (DateTime)row["MaxDate"]);
            }
            else
            {
                return new KeyValuePair<DateTime, DateTime>(DateTime.MinValue, DateTime.MinValue);
            }
        }
    }
}
