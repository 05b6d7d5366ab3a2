/*
 * Collects optional issue-search filters into SQL parameters and runs the search stored procedure,
 * returning its result set as a DataSet. A filter becomes a parameter only when it carries a
 * value, so the procedure sees just the criteria that were supplied. List inputs go through
 * BuildInParameter before being bound, and the finished list goes to the inherited
 * ExecuteNativeQuery.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Issues.Dao.Contract;
using Dalnetix.Issues.Domain;
using Microsoft.Data.SqlClient;

namespace Dalnetix.Issues.Dao
{
    public class IssueDao : HibernateDao<Domain.Issue>, IIssueDao
    {
        public DataSet Search(List<string> columns, List<string> profileColumns, List<string> instColumns, DateTime? dateFrom, DateTime? dateTo
            , Guid? instId
            , List<Guid> types
            , List<Guid> states
            , List<Guid> owners
            , List<Guid> geounits
            , string invoiceNo
            , string depositNo
            , string issueNo
            , string institutionICO)
        {
            var ps = new List<SqlParameter>();

            // Unlike the other lists, columns is not null-checked, so callers must pass a non-null
            // list or Any throws.
            if (columns.Any())
            {
                ps.Add(new SqlParameter("@COLUMN_LIST", BuildInParameter(columns)));
            }
            if (profileColumns != null && profileColumns.Any())
            {
                ps.Add(new SqlParameter("@COLUMN_LIST_PROFILES", BuildInParameter(profileColumns, true)));
            }
            if (instColumns != null && instColumns.Any())
            {
                ps.Add(new SqlParameter("@COLUMN_LIST_INST", BuildInParameter(instColumns)));
            }

            // The institution id wins over the ICO: if both are given, only the id is sent.
            if (instId.HasValue)
            {
                ps.Add(new SqlParameter("@ID_0012_INSITUTION", instId));
            }
            else if (!string.IsNullOrEmpty(institutionICO))
            {
                ps.Add(new SqlParameter("@ICO_0012", institutionICO));
            }

            // Null and empty strings are treated alike and skipped.
            if (!string.IsNullOrEmpty(depositNo))
            {
                ps.Add(new SqlParameter("@DEPOSITNUMBER_0850", depositNo));
            }
            if (!string.IsNullOrEmpty(invoiceNo))
            {
                ps.Add(new SqlParameter("@INVOICENUMBER_0850", invoiceNo));
            }
            if (!string.IsNullOrEmpty(issueNo))
            {
                ps.Add(new SqlParameter("@ISSUENUMBER_0850", issueNo));
            }

            // DateTime.MinValue means no lower bound. A null dateFrom is not equal to it, so it is
            // still added, with a null value.
            if (dateFrom != DateTime.MinValue)
            {
                ps.Add(new SqlParameter("@DATE_FROM", dateFrom));
            }
            // DateTime.MaxValue likewise means no upper bound.
            if (dateTo != DateTime.MaxValue)
            {
                ps.Add(new SqlParameter("@DATE_TO", dateTo));
            }

            // A null or empty list sends no parameter at all, rather than an empty list.
            if (owners != null && owners.Any())
            {
                ps.Add(new SqlParameter("@OWNER_ID_LIST", BuildInParameter(owners, true)));
            }
            if (types != null && types.Any())
            {
                ps.Add(new SqlParameter("@TYPE_ID_LIST", BuildInParameter(types, true)));
            }
            if (states != null && states.Any())
            {
                ps.Add(new SqlParameter("@STATE_ID_LIST", BuildInParameter(states, true)));
            }
            if (geounits != null && geounits.Any())
            {
                ps.Add(new SqlParameter("@GEOUNIT_ID_LIST", BuildInParameter(geounits, true)));
            }

            // The parameter names above must match the ones this procedure declares.
            return this.ExecuteNativeQuery("proc_T0850_ISSUE_search", ps);
        }
    }
}
