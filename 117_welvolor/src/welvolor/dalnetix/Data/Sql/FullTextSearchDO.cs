/*
 * Runs the call-center full-text search procedure. Before the call it reduces the free-text
 * expression to at most three search words, passed as numbered parameters.
 */
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Shared;
using System.Linq;
using Serilog;
using Microsoft.Data.SqlClient;
using Serilog.Context;

namespace welvolor.dalnetix.Data.Sql
{
    public class FullTextSearchDO : BaseDO
    {
        static readonly Serilog.ILogger Log = Serilog.Log.ForContext(typeof(FullTextSearchDO));
        private static FullTextSearchDO _instance = null;
        public static FullTextSearchDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FullTextSearchDO();
                }
                return _instance;
            }
        }

        public FullTextSearchDO()
        {

        }

        public DataSet FullTextSearchForCallCenter(string expr)
        {
            // Only one pass of double-space replacement is made, so longer runs of spaces still
            // produce empty entries. Those empty entries are filtered out on the next line.
            string[] searchItems = expr.Replace("  ", " ").Split(' ');
            // Keeps the three longest words. Because OrderByDescending is stable, equal-length
            // words keep their input order. For example, "a  bb ccc dddd" gives dddd, ccc, bb.
            var effItems = searchItems.Where(t => !String.IsNullOrEmpty(t)).OrderByDescending(t => t.Length).Take(3);
            List<SqlParameter> param = new List<SqlParameter>();
            var count = 0;
            foreach (var item in effItems)
            {
                count++;
                // Parameters are named @Text1, @Text2 and so on, in order of decreasing length.
                // Input with no words sends no parameters at all.
                param.Add(SqlHelper.createSqlStringParameter("@Text" + count, -1, item));
            }
            DataSet ds = SqlHelper.ExecuteDataset("proc_full_search_callCenter", param.ToArray());
            return ds;
        }
    }
}
