/*
 * Reads report definitions and report data for users. FindByKey and ListForUser return mapped
 * StandardReport entities through a criteria query and a named query. The WebreportsForUser
 * overloads call a stored procedure and turn each returned row into a WebReportsResult, and the
 * shorter overload fixes the scope to ReportListScope.Web. The two stock dashboard methods run
 * named queries that return StockDashboardResult rows, the main one for optional brand and
 * distributor filters and the detail one for a single product and distributor.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Type;
using NHibernate.Util;
using Spring.Data.NHibernate.Generic.Support;
using Spring.Transaction.Interceptor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class StandardReportDao : HibernateDao<StandardReport>, IStandardReportDao
    {
        public StandardReport FindByKey(string reportkey)
        {
            var c = DoGetSession(true).CreateCriteria<StandardReport>()
                .AddActiveFlag();
            c.Add(Restrictions.Where<StandardReport>(x => x.Key == reportkey));
            // UniqueResult returns null when no active report has the key and throws when more
            // than one has it.
            return c.UniqueResult<StandardReport>();
        }

        public IList<StandardReport> ListForUser(Guid userid)
        {
            // The named query comes from the mappings, and its result must map to StandardReport.
            var q = DoGetSession(true).GetNamedQuery("StandardReportsForUser");
            q.SetParameter("userid", userid);
            return q.List<StandardReport>();
        }

        public Task<IList<WebReportsResult>> WebreportsForUser(Guid userId, bool showAll, CancellationToken cancel)
        {
            return this.WebreportsForUser(userId, showAll, ReportListScope.Web, cancel);
        }

        public async Task<IList<WebReportsResult>> WebreportsForUser(Guid userId, bool showAll, ReportListScope scope, CancellationToken cancel)
        {
            // Each AddScalar call declares a returned column and its NHibernate type, and the call
            // order fixes that column's index in every object[] row read below. Columns declared
            // as XDoc come back as XDocument.
            var q = DoGetSession(true)
                .CreateSQLQuery("exec dbo.proc_T9400_STANDARDREPORT_webreports_for_user @ID_0090_USER=:userid, " +
                                                                                       "@ShowAll=:showall, " +
                                                                                       "@AppKey=:appkey, " +
                                                                                       "@SectionKey=:sectionkey, " +
                                                                                       "@ActionKey=:actionkey, " +
                                                                                      "@IncludeLocal=:includelocal")
                .AddScalar("ID_9400", NHibernateUtil.Guid)
                .AddScalar("KEY_0023", NHibernateUtil.String)
                .AddScalar("NAME_9400", NHibernateUtil.String)
                .AddScalar("NAME_9402", NHibernateUtil.String)
                .AddScalar("ATTRIBS_9400", NHibernateUtil.XDoc)
                .AddScalar("MOBILEPROXYURL_9401", NHibernateUtil.String)
                .AddScalar("DESCRIPTION_9400", NHibernateUtil.XDoc)
                .AddScalar("SERVERURL_9401", NHibernateUtil.String)
                .AddScalar("USERENC_9401", NHibernateUtil.String)
                .AddScalar("PWDENC_9401", NHibernateUtil.String)
                .AddScalar("RSREPORTPATH_9400", NHibernateUtil.String)
                .AddScalar("ID_9402", NHibernateUtil.Guid)
                .AddScalar("SORDER_9405", NHibernateUtil.Int32)
                .AddScalar("SORDER_9403", NHibernateUtil.Int32);

            q.SetParameter("userid", userId);
            q.SetParameter("showall", showAll);
            q.SetParameter("appkey", scope.AppKey);
            q.SetParameter("sectionkey", scope.SectionKey);
            q.SetParameter("actionkey", scope.ActionKey);
            q.SetParameter("includelocal", scope.IncludeLocal);
            
            // ConfigureAwait(false) lets the rest of the method run without returning to the
            // caller's synchronization context.
            var res=await q.ListAsync<object[]>(cancel)
                    .ConfigureAwait(false);

            // Indexes 0 to 13 follow the AddScalar order above. Id and GroupId are unboxed to
            // Guid, so a null in those columns throws, while both order columns are read as int?
            // and accept null.
            return res.Select(r => new WebReportsResult()
            {
                Id = (Guid)r[0],
                TypeKey = (string)r[1],
                Name = (string)r[2],
                GroupName = (string)r[3],
                Attribs = (XDocument)r[4],
                MobileProxyUrl = (string)r[5],
                Description = (XDocument)r[6],

                ServerUrl = (string)r[7],
                UserEnc = (string)r[8],
                PwdEnc = (string)r[9],
                RsReportPath = (string)r[10],

                GroupId = (Guid)r[11],
                GroupOrder = (int?)r[12],
                ItemOrder = (int?)r[13]
            })
            .ToList();
        }

        public IList<StockDashboardResult> GetStockDashboardData(DateTime date, IList<Guid> brandIds, IList<Guid> distrIds)
        {
            var query = DoGetSession(true).GetNamedQuery("StockDashboardMain");

            query.SetParameter("date", date);
            // An empty id list cannot be bound as an IN list, so it is replaced by a one-element
            // placeholder list. The 0 or 1 flag tells the query whether the list is a real filter.
            // For example, no distributors gives distrsFiltered 0 and the placeholder list, while
            // two ids give 1 and both ids.
            int distrsFiltered = distrIds.Any() ? 1 : 0;
            query.SetParameter("distrsFiltered", distrsFiltered);
            query.SetParameterList("distrIds", distrIds.Any() ? distrIds : new List<Guid> { Guid.Empty });
            // Brands follow the same flag-and-placeholder rule as distributors. Both lists must be
            // non-null, because Any() is called on them.
            int brandsFiltered = brandIds.Any() ? 1 : 0;
            query.SetParameter("brandsFiltered", brandsFiltered);
            query.SetParameterList("brandIds", brandIds.Any() ? brandIds : new List<Guid> { Guid.Empty });


            // The named query must produce rows that can be returned as StockDashboardResult.
            return query.List<StockDashboardResult>();
        }

        public IList<StockDashboardResult> GetStockDashboardDetail(DateTime date, Guid productId, Guid distrId)
        {
            // The detail query takes a single product and a single distributor, with no flag or
            // list parameters.
            var reports = DoGetSession(true).GetNamedQuery("StockDashboardDetail")
                .SetParameter("date", date)
                .SetParameter("distrId", distrId)
                .SetParameter("productId", productId);

            return reports.List<StockDashboardResult>();
        }
    }
}
