/*
 * Triggers a report subscription on demand by calling a stored procedure in the report server
 * database. The call passes the subscription id as event data and TimedSubscription as the event
 * type.
 */
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public static class ReportServerProxy
    {
        private static readonly ILogger Log = global::Serilog.Log.ForContext(typeof(ReportServerProxy));

        public static void RunSubscriptionAsJob(Guid id)
        {
            Log.Information("Running subscription {Id}", id);
            var ps = new List<SqlParameter>
                       {
                           SqlHelper.createSqlParameter("@EventData", SqlDbType.NVarChar, id.ToString()),
                           SqlHelper.createSqlParameter("@EventType", SqlDbType.NVarChar, "TimedSubscription")
                       };

            // Unlike the BO classes, this method does not wrap failures, so they reach the caller
            // exactly as SqlHelper throws them.
            SqlHelper.ExecuteNonQuery("ReportServer_BI3.dbo.AddEvent", ps, CommandType.StoredProcedure, 300);
        }
    }
}
