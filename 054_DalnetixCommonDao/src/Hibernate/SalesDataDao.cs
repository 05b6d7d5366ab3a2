/*
 * Reads, totals, deletes and bulk-inserts sales rows in T5000_SALESDATA. Every method works on the
 * NHibernate session from DoGetSession(true). It runs raw SQL or a stored procedure through
 * QueryHelper rather than mapped entities. The two Search overloads and SoldSummary turn optional
 * filters into SQL text and parameters, and map the result rows to SalesData or return a
 * DataTable. Save streams SalesData through SalesDataDataReader into SqlBulkCopy, using the
 * session's active transaction when there is one. BulkInsertXml feeds the rows parsed by
 * ParseSyncSalesPackage into Save. Search, SoldSummary and ParseSyncSalesPackage are iterators, so
 * their work starts only when the caller enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Microsoft.Data.SqlClient;
using NHibernate;
using Serilog;
using Spring.Data.NHibernate.Generic.Support;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class SalesDataDao : HibernateDaoSupport, ISalesDataDao
    {
        /// <summary>
        /// Each list filter applies only when the list is non-null and non-empty, and both date
        /// bounds are inclusive. Filters combine with AND, so passing nothing returns every row.
        /// </summary>
        public IEnumerable<SalesData> Search(IList<Guid> institutions = null, IList<Guid> distributors = null, IList<Guid> products = null, IList<Guid> districts = null, DateTime? from = null, DateTime? to = null, IList<string> info1s = null)
        {
            // The "1=1" predicate lets every optional filter below start with " and", whichever
            // filters are present.
            StringBuilder qry = new StringBuilder("select sd.* from T5000_SALESDATA sd where 1=1");

            List<SqlParameter> parameters = new List<SqlParameter>();
            if (institutions != null && institutions.Any())
            {
                // The Guids are quoted and comma-joined into an IN list, so two ids give
                // ('id1','id2'). The subquery turns institution ids into the VDL_0012 keys stored
                // on sales rows.
                qry.AppendLine().AppendFormat(" and sd.VDL_0012_INSTITUTION in (select VDL_0012 from T0012_INSTITUTION where ID_0012 in ({0}))", string.Join(",", institutions.Select(i => string.Format("'{0}'", i))));
            }
            if (distributors != null && distributors.Any())
            {
                qry.AppendLine().AppendFormat(" and sd.DISTRIB_5000 in (select ID_5000_DISTRIB from T5010_DISTRIBUTOR where ID_5010 in ({0}))", string.Join(",", distributors.Select(i => string.Format("'{0}'", i))));
            }
            if (products != null && products.Any())
            {
                qry.AppendLine().AppendFormat(" and sd.SUKL_0600_PRODUCT in (select ID_5000_PRODUCT from T0600_PRODUCT where ID_0600 in ({0}))", string.Join(",", products.Select(i => string.Format("'{0}'", i))));
            }
            if (districts != null && districts.Any())
            {
                qry.AppendLine().AppendFormat(" and sd.LOK_5000 in (select IDNO2_0110 from T0110_GEOUNIT where ID_0110 in ({0}))", string.Join(",", districts.Select(i => string.Format("'{0}'", i))));
            }
            if (from.HasValue)
            {
                // This filter and the To filter below both end in a line break and start with a
                // space, so the next clause still joins as valid SQL.
                qry.AppendLine(" and DATE_5000 >= @From");
                parameters.Add(QueryHelper.CreateParameter("@From", SqlDbType.Date, from));
            }
            if (to.HasValue)
            {
                qry.AppendLine(" and DATE_5000 <= @To");
                parameters.Add(QueryHelper.CreateParameter("@To", SqlDbType.Date, to));
            }
            if (info1s != null && info1s.Any())
            {
                // Placeholders @Info1_0, @Info1_1 and so on are built from the list index. The
                // loop below binds values under the same indexes, so names and values line up.
                qry.AppendLine().AppendFormat(" and sd.INFO1_5000 in ({0})", string.Join(",", info1s.Select((info1, index) => "@Info1_" + index)));
                for (int index = 0; index < info1s.Count; index++)
                {
                    // A null entry is bound as an empty string.
                    parameters.Add(QueryHelper.CreateParameter("@Info1_" + index, SqlDbType.NVarChar, info1s[index] ?? string.Empty));
                }
            }

            // The reader opens only when enumeration starts, and the using block closes it when
            // enumeration finishes or the enumerator is disposed.
            using (var reader = QueryHelper.ExecuteReader(DoGetSession(true), qry.ToString(), parameters))
            {
                while (reader.Read())
                {
                    var dto = new SalesData();

                    dto.Count = (int)reader["COUNT_5000"];
                    dto.Date = (DateTime)reader["DATE_5000"];
                    dto.Distrib = (int)reader["DISTRIB_5000"];
                    dto.Id = (long)reader["ID_5000"];
                    dto.Info1 = reader["INFO1_5000"].ToString();
                    // Unboxing needs the exact stored type, so the volume is unboxed as float
                    // before it is widened to decimal.
                    dto.Volume = (decimal)(float)reader["VOLUME_5000"];
                    dto.Lok = (short)reader["LOK_5000"];
                    dto.Sukl = (int)reader["SUKL_0600_PRODUCT"];
                    dto.Vdl = (int)reader["VDL_0012_INSTITUTION"];

                    yield return dto;
                }
            }
        }

        /// <summary>
        /// Collects parameters for the stored procedure dbo.proc_T5000_SALESDATA_search_by_Geounit
        /// and returns the first table it produces. Some parameters are always sent and others only
        /// when the search sets them.
        /// </summary>
        public DataTable Search(SalesDataSearchDto search,
                                Guid userId,
                                IEnumerable<string> sdColumns,
                                IEnumerable<string> institutionColumns,
                                IEnumerable<Guid> profileColumns,
                                IEnumerable<Guid> historicalProfiles,
                                IEnumerable<string> toColumns,
                                IEnumerable<string> g2nColumns,
                                IEnumerable<Guid> roles,
                                IEnumerable<string> periodColumns,
                                IEnumerable<string> productProfilesColumns,
                                DataTable toStates,
                                IList<string> personColumns,
                                IList<Guid> historicalProductGroupTypes,
                                CancellationToken token)
        {
            // Parameters are added one by one, and some are added only under a condition.
            var param = new List<SqlParameter>();

            QueryHelper.AddIdArrayParam(param, "@ID_0110_GEOUNIT_ARRAY", search.GeoUnits);
            QueryHelper.AddIdArrayParam(param, "@ID_0600_PRODUCT_ARRAY", search.Products);
            QueryHelper.AddParameter(param, "@MergeReplacedPharmacies", SqlDbType.Bit, search.MergeReplacedInstitutions);

            if (search.ShowInstitutionWithoutSales)
            {
                QueryHelper.AddParameter(param, "@SHOW_INSTITUTION_WITHOUT_SALES", SqlDbType.Bit, true);
            }


            // The view type is sent as its enum member name. The target group id goes with it only
            // when a view is chosen.
            if (search.TargetGroupView != SalesDataTargetGroupViewType.None)
            {
                QueryHelper.AddParameter(param, "@TARGET_GROUP_VIEW", SqlDbType.VarChar, search.TargetGroupView.ToString());
                QueryHelper.AddParameter(param, "@TARGET_GROUP", SqlDbType.UniqueIdentifier, search.TargetGroupId);
            }

            param.Add(QueryHelper.CreateParameter("@currentUserId", SqlDbType.UniqueIdentifier, userId));

            // When Distributors is null, the null-conditional yields null and the comparison is
            // false, so null and empty lists both skip this parameter.
            if (search.Distributors?.Count > 0)
            {
                QueryHelper.AddIdArrayParam(param, "@ID_0012_DISTRIBUTOR_ARRAY", search.Distributors);
            }

            // A Range period sends an explicit date range; any other period type sends the
            // chosen period ids instead.
            if (search.GroupPeriod == SalesPeriodType.Range)
            {
                QueryHelper.AddParameter(param, "@DATE_FROM", SqlDbType.DateTime, search.DateFrom.ToUtcDate());
                QueryHelper.AddParameter(param, "@DATE_TO", SqlDbType.DateTime, search.DateTo.ToUtcDate());
            }
            else
            {
                QueryHelper.AddIdArrayParam(param, "@ID_3800_PERIOD_ARRAY", search.SelectedPeriods);
            }


            // The extra == true is needed because ?.Any() returns a nullable bool, which null
            // turns into no parameter.
            if (search.InstitutionTypes?.Any() == true)
            {
                QueryHelper.AddIdArrayParam(param, "@InstitutionTypesArray", search.InstitutionTypes);
            }

            // Each column list is sent as one comma-joined varchar, so an empty list sends an
            // empty string. string.Join throws on a null sequence, so these arguments must not be
            // null.
            QueryHelper.AddParameter(param, "@SdColumns", SqlDbType.VarChar, string.Join(",", sdColumns));
            QueryHelper.AddIdArrayParam(param, "@ProfileColumns", profileColumns);
            QueryHelper.AddParameter(param, "@InstitutionColumns", SqlDbType.VarChar, string.Join(",", institutionColumns));
            QueryHelper.AddIdArrayParam(param, "@HistoryProfileColumns", historicalProfiles);
            QueryHelper.AddParameter(param, "@TransferOrderColumns", SqlDbType.VarChar, string.Join(",", toColumns));
            QueryHelper.AddParameter(param, "@G2NColumns", SqlDbType.VarChar, string.Join(",", g2nColumns));
            QueryHelper.AddParameter(param, "@PeriodColumns", SqlDbType.VarChar, string.Join(",", periodColumns));
            QueryHelper.AddParameter(param, "@PlanType", SqlDbType.VarChar, search.Plan);

            QueryHelper.AddParameter(param, "@OnlyNegativeSales", SqlDbType.Bit, search.NegativeSales);
            QueryHelper.AddIdArrayParam(param, "@RoleList", roles);
            QueryHelper.AddParameter(param, "@SELECTED_BU", SqlDbType.UniqueIdentifier, search.SelectedOrgUnit);
            QueryHelper.AddParameter(param, "@SelectedUserId", SqlDbType.UniqueIdentifier, search.SelectedUser);
            QueryHelper.AddParameter(param, "@productProfiles", SqlDbType.VarChar, string.Join(",", productProfilesColumns));
            QueryHelper.AddArrayParam(param, "@TOStateIds", toStates);

            // personColumns may be null, but historicalProductGroupTypes below is called with
            // Any() directly and so must not be null.
            if (personColumns != null && personColumns.Any())
            {
                QueryHelper.AddParameter(param, "@PersonColumns", SqlDbType.VarChar, string.Join(",", personColumns));
            }

            if (historicalProductGroupTypes.Any())
            {
                QueryHelper.AddIdArrayParam(param, "@HistoricalProductGroupTypes", historicalProductGroupTypes);
            }

            // The counter is incremented before use, so the pieces are bound as @Text1, @Text2 and
            // so on.
            int i = 0;
            foreach (var text in StringHelper.SplitStringForFullText(search.FullText, 3))
            {
                i++;
                QueryHelper.AddParameter(param, "@Text" + i, SqlDbType.NVarChar, text);
            }

            // Cancellation is checked once before the query runs, and the same token is then
            // passed into the execution.
            token.ThrowIfCancellationRequested();

            var dataSet = QueryHelper.ExecuteNativeQuery(DoGetSession(true), "dbo.proc_T5000_SALESDATA_search_by_Geounit", param, CommandType.StoredProcedure, token);
            var dataTable = dataSet.Tables[0];

            return dataTable;
        }

        /// <summary>
        /// Returns the summed volume per sales date for one distributor, from the given date
        /// onward, inclusive.
        /// </summary>
        public Dictionary<DateTime, decimal> FindDailySales(int distributorId, DateTime from)
        {
            var parameters = new List<SqlParameter>();
            QueryHelper.AddParameter(parameters, "@from", SqlDbType.SmallDateTime, @from);
            QueryHelper.AddParameter(parameters, "@distributorId", SqlDbType.Int, distributorId);

            var res = new Dictionary<DateTime, decimal>();
            // Grouping by DATE_5000 gives each date exactly one row, so the Add calls below never
            // meet a duplicate key.
            using (var reader = QueryHelper.ExecuteReader(DoGetSession(true), @"select DATE_5000, sum(VOLUME_5000) as Volume
from T5000_SALESDATA
where DATE_5000 >= @from and DISTRIB_5000 = @distributorId
group by DATE_5000", parameters))
            {
                while (reader.Read())
                {
                    // Unboxing needs the exact type, so the summed volume is read as double here,
                    // unlike the float read in Search.
                    res.Add((DateTime)reader["DATE_5000"], (decimal)(double)reader["Volume"]);
                }
                // Returning inside the using block still disposes the reader before control leaves
                // the method.
                return res;
            }
        }

        /// <summary>
        /// Sums count and volume between two dates, inclusive. Each optional filter also adds its
        /// column to the select and the group by, so one row comes back per value combination. With
        /// no optional filters, all matching rows form a single total row.
        /// </summary>
        public IEnumerable<SalesData> SoldSummary(DateTime from, DateTime to, Guid? institutionId = null, IEnumerable<Guid> distributors = null, IList<Guid> products = null, string info1 = null)
        {
            var parameters = new List<SqlParameter>();
            var qry = new StringBuilder("select sum(COUNT_5000) as COUNT_5000, sum(VOLUME_5000) as VOLUME_5000, sum(DISCOUNT_5000) as DISCOUNT_5000, sum(DISTRIB_VOLUME_5000) as DISTRIB_VOLUME_5000");
            if (institutionId.HasValue)
                qry.Append(", VDL_0012_INSTITUTION");
            if (products != null)
                qry.Append(", SUKL_0600_PRODUCT");
            if (distributors != null)
                qry.Append(", DISTRIB_5000");
            if (info1 != null)
                qry.Append(", INFO1_5000");
            qry.AppendLine();
            qry.AppendLine("from T5000_SALESDATA sd");
            // The dates are written as yyyy-MM-dd, so any time part of from and to is dropped.
            qry.AppendFormat("where DATE_5000 between '{0:yyyy-MM-dd}' and '{1:yyyy-MM-dd}'", from, to).AppendLine();
            if (institutionId.HasValue)
                qry.AppendFormat("and sd.VDL_0012_INSTITUTION = (select VDL_0012 from T0012_INSTITUTION where ID_0012 = '{0}')", institutionId).AppendLine();
            if (products != null)
                qry.AppendFormat("and sd.SUKL_0600_PRODUCT in (select ID_5000_PRODUCT from T0600_PRODUCT where ID_0600 in ('{0}'))", string.Join("','", products)).AppendLine();
            if (distributors != null)
                qry.AppendFormat("and sd.DISTRIB_5000 in (select ID_5000_DISTRIB from T5010_DISTRIBUTOR where ID_5010 in ('{0}'))", string.Join("','", distributors)).AppendLine();
            if (info1 != null)
            {
                // The value is compared with LIKE, so the caller's wildcard characters take
                // effect. It is bound as a parameter, not inlined.
                qry.AppendLine("and sd.INFO1_5000 like @Info1");
                parameters.Add(QueryHelper.CreateParameter("@Info1", SqlDbType.NVarChar, info1));
            }
            // The CASE yields 0 for every row, so all rows fall into one group unless the columns
            // appended below split them further.
            qry.AppendLine("group by case when ID_5000 is null then 0 else 0 end");
            if (institutionId.HasValue)
                qry.Append(", VDL_0012_INSTITUTION");
            if (products != null)
                qry.Append(", SUKL_0600_PRODUCT");
            if (distributors != null)
                qry.Append(", DISTRIB_5000");
            if (info1 != null)
                qry.Append(", INFO1_5000");
            using (var reader = QueryHelper.ExecuteReader(DoGetSession(true), qry.ToString(), parameters))
            {
                while (reader.Read())
                {
                    var dto = new SalesData();

                    dto.Count = (int)reader["COUNT_5000"];
                    // Only columns that were selected are read. Fields for filters that were not
                    // used keep their default values.
                    if (distributors != null)
                        dto.Distrib = (int)reader["DISTRIB_5000"];
                    if (info1 != null)
                        dto.Info1 = reader["INFO1_5000"].ToString();
                    dto.Volume = (decimal)(double)reader["VOLUME_5000"];
                    if (products != null)
                        dto.Sukl = (int)reader["SUKL_0600_PRODUCT"];
                    if (institutionId.HasValue)
                        dto.Vdl = (int)reader["VDL_0012_INSTITUTION"];

                    yield return dto;
                }
            }
        }

        /// <summary>
        /// Deletes rows dated on or after since, limited to one distributor when distributorId has
        /// a value. The statement is run through ExecuteScalar and its result is ignored.
        /// </summary>
        public void Delete(DateTime since, int? distributorId)
        {
            QueryHelper.ExecuteScalar(DoGetSession(true), $"Delete from T5000_SALESDATA WHERE DATE_5000 >= '{since:yyyy-MM-dd}'" + (distributorId.HasValue ? " AND [DISTRIB_5000] = '" + distributorId.Value + "'" : ""), null);
        }

        /// <summary>
        /// Bulk import in data. Using SqlBulkCopy.
        /// Note that we are not using nHibernate ORM mechanizm here, but we need nh transaction to commit or rollback our bulk copy .... 
        /// </summary>
        /// <param name="sales">enumerable data</param>
        public void Save(IEnumerable<SalesData> sales)
        {
            var session = DoGetSession(true);

            // The cast requires the session to run on a SqlClient connection.
            var sqlConnection = (SqlConnection)session.Connection;

            using (var cmd = new SqlCommand())
            {
                // The command exists only to carry the transaction. Enlisting it sets
                // cmd.Transaction to the session's transaction, which SqlBulkCopy then joins. With
                // no active transaction, the copy runs without one.
                if (session.Transaction?.IsActive == true)
                {
                    session.Transaction.Enlist(cmd);
                }
                // The reader pulls from sales lazily while WriteToServer runs, so any error in
                // producing the rows surfaces during the copy.
                using (var reader = new SalesDataDataReader(sales))
                {
                    using (var bc = new SqlBulkCopy(sqlConnection, SqlBulkCopyOptions.TableLock, cmd.Transaction))
                    {
                        string destinationTableName = "dbo.T5000_SALESDATA";
                        string salesDbName;
                        // When T5000_SALESDATA is a view, rows are written to the table of that
                        // name in the database named by the LINKED_SALESDATA_DB setting.
                        if (this.T5000_SALESDATA_IsView(out salesDbName))
                        {
                            destinationTableName = salesDbName + ".dbo.T5000_SALESDATA";
                        }

                        bc.DestinationTableName = destinationTableName;
                        // A timeout of 0 lets the copy run with no time limit, and progress is
                        // logged every 1000 rows.
                        bc.BulkCopyTimeout = 0;
                        bc.NotifyAfter = 1000;
                        bc.SqlRowsCopied += (_, args) =>
                        {
                            Log.Information("Inserted {0} rows", args.RowsCopied);
                        };
                        bc.WriteToServer(reader);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when a view named T5000_SALESDATA exists. salesDbName is set from the
        /// SysInfo LINKED_SALESDATA_DB entry, and stays null when that entry is absent.
        /// </summary>
        private bool T5000_SALESDATA_IsView(out string salesDbName)
        {
            salesDbName = null;
            var name = QueryHelper.ExecuteScalar(DoGetSession(true), "Select name from sys.views where name = 'T5000_SALESDATA'", null) as string;
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            var linkedDb = ServiceLocator.Locator.Get<IHibernateDaoSupportImpl>("HibernateDaoSupportImpl").GetQuery<SysInfo>().Where(x => x.Key == "LINKED_SALESDATA_DB").FirstOrDefault();
            if (linkedDb != null)
            {
                salesDbName = linkedDb.Value;
            }

            return true;
        }

        /// <summary>
        /// Adds one row to T5014_SALESUPLOAD with status 'Upload', the current timestamp and the
        /// given date range written as yyyy-MM-dd, leaving period, geo unit and the other columns
        /// null.
        /// </summary>
        public void ForceWinClientSync(DateTime from, DateTime to)
        {
            string qry = $"INSERT INTO [dbo].[T5014_SALESUPLOAD] ([ID_3800_PERIOD] ,[UPLOADDATE_5014] ,[UPLOADUSER_5014] ,[GENERATEDATE_5014] ,[STATUS_5014] ,[ERROR_MESSAGE_5014] ,[DATEFROM_5014] ,[DATETO_5014] ,[ID_0110_GEOUNIT]) VALUES (NULL, current_timestamp, 'HeliosImport', NULL,'Upload',NULL,'{from:yyyy-MM-dd}','{to:yyyy-MM-dd}',NULL)";
            QueryHelper.ExecuteScalar(DoGetSession(true), qry, null);
        }

        /// <summary>
        /// Returns false after logging any exception from parsing or saving, and true otherwise.
        /// Parsing is lazy and runs inside Save, so XML errors are also caught here.
        /// </summary>
        public bool BulkInsertXml(string xml)
        {
            try
            {
                var sales = this.ParseSyncSalesPackage(xml);
                this.Save(sales);
            }
            catch (Exception e)
            {
                Log.Error(e, "Importing SalesData from XML failed");
                return false;
            }

            return true;
        }

        public DateTime? GetLastDayOfSales()
        {
            var qry = "select MAX(DATE_5000) as MAXDATE from T5000_SALESDATA";

            // MAX returns NULL on an empty table, which arrives as DBNull and gives null here.
            return QueryHelper.ExecuteScalar(DoGetSession(true), qry, null) as DateTime?;
        }

        /// <summary>
        /// Wraps the fragment in an &lt;x&gt; root so that several sibling elements parse as one
        /// document, and yields one SalesData per child element. DATE (as yyyyMMdd), CNT, VDL,
        /// SUKL, DISTRIB, VOL and LOK must be present, and a missing one throws. The other
        /// attributes fall back to null.
        /// </summary>
        private IEnumerable<SalesData> ParseSyncSalesPackage(string xml)
        {
            var doc = XDocument.Parse("<x>" + xml + "</x>");

            foreach (var item in doc.Root.Elements())
            {
                var sd = new SalesData();

                sd.Date = DateTime.ParseExact(item.Attribute("DATE").Value, "yyyyMMdd", CultureInfo.InvariantCulture);
                sd.Count = int.Parse(item.Attribute("CNT").Value);
                sd.Vdl = int.Parse(item.Attribute("VDL").Value);
                sd.Sukl = int.Parse(item.Attribute("SUKL").Value);
                sd.Distrib = int.Parse(item.Attribute("DISTRIB").Value);
                // NumberStyles.Any with the invariant culture treats a comma as a group separator,
                // so VOL="1,234.5" parses as 1234.5 before the conversion to decimal.
                sd.Volume = (decimal)double.Parse(item.Attribute("VOL").Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                sd.Lok = int.Parse(item.Attribute("LOK").Value);
                sd.ProcessInfo = item.Attribute("PI")?.Value;
                sd.PersonRc = item.Attribute("rc")?.Value;
                sd.Ico = item.Attribute("ico")?.Value;

                // Discount and distributor volume are set only when their attributes exist;
                // otherwise they keep the SalesData defaults.
                if (item.Attribute("DISC") != null)
                    sd.Discount = (decimal)double.Parse(item.Attribute("DISC").Value, NumberStyles.Any, CultureInfo.InvariantCulture);

                if (item.Attribute("DisVol") != null)
                    sd.DistributorVolume = (decimal)double.Parse(item.Attribute("DisVol").Value, NumberStyles.Any, CultureInfo.InvariantCulture);

                sd.Info1 = item.Attribute("i1")?.Value;
                sd.Info2 = item.Attribute("i2")?.Value;
                sd.Info3 = item.Attribute("i3")?.Value;
                sd.Info4 = item.Attribute("i4")?.Value;
                sd.Info5 = item.Attribute("i5")?.Value;
                sd.Info6 = item.Attribute("i6")?.Value;
                sd.Info7 = item.Attribute("i7")?.Value;
                sd.Info8 = item.Attribute("i8")?.Value;
                sd.Info9 = item.Attribute("i9")?.Value;

                yield return sd;
            }
        }


        /// <summary>
        /// Logger tagged with SalesDataDao as its source context, used for bulk copy progress and
        /// for XML import failures.
        /// </summary>
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<SalesDataDao>();
    }
}
