/*
 * Runs raw SQL through the current NHibernate session and returns the rows as untyped lists, a
 * single value, a single row, a DataTable, or objects filled by column alias. ExcecuteList,
 * ExcecuteListAsync, ExecuteScalar and Execute all go through PrepareQuery, which opens the
 * session and binds the named parameters. ExecuteDataTable skips NHibernate queries and runs a
 * plain ADO.NET command on the session's connection inside the session's transaction. ToList takes
 * each parameter with its declared type, so a null value can still be given an NHibernate type.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Transform;
using Spring.Data.NHibernate;
using Spring.Data.NHibernate.Support;
using Spring.Transaction.Interceptor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class SQLRunnerDao : HibernateDaoSupport, ISQLRunnerDao
    {
        public IList ExcecuteList(string sql, Dictionary<string, object> parameters = null)
        {
            return PrepareQuery(sql, parameters).List();
        }

        public Task<IList> ExcecuteListAsync(string sql, Dictionary<string, object> parameters = null)
        {
            return PrepareQuery(sql, parameters).ListAsync();
        }

        private ISQLQuery PrepareQuery(string sql, Dictionary<string, object> parameters)
        {
            ISession session = DoGetSession(true);
            ISQLQuery query = session.CreateSQLQuery(sql);
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> kv in parameters)
                {
                    // Arrays implement IList, so byte[] is excluded here to bind a binary value as
                    // one parameter instead of expanding it into one parameter per byte.
                    if (kv.Value is IList && !(kv.Value is byte[]))
                        query.SetParameterList(kv.Key, kv.Value as System.Collections.IEnumerable);
                    else
                        query.SetParameter(kv.Key, kv.Value);
                }
            }
            return query;
        }

        public object ExecuteScalar(string sql, Dictionary<string, object> parameters)
        {

            var val = PrepareQuery(sql, parameters).UniqueResult();

            if (val != null)
            {
                // UniqueResult yields an object[] when the query selects several columns, and only
                // the first column is returned. An empty array and a single-column scalar are
                // returned as they are. No row gives null.
                if (val is object[] && (val as Array).Length > 0)
                    return (val as object[])[0];
                else
                    return val;

            }
            else
                return null;

        }

        public object[] Execute(string sql, Dictionary<string, object> parameters)
        {
            // The as-cast returns null both when no row is found and when the query selects a
            // single column, because a single column comes back as a scalar rather than an array.
            return PrepareQuery(sql, parameters).UniqueResult() as object[];
        }

        [Transaction(ReadOnly = true)]
        public DataTable ExecuteDataTable(string sql, Dictionary<string, object> parameters, int commandTimeout = -1)
        {
            var sess = this.DoGetSession(true);
            var cmd = sess.Connection.CreateCommand();
            // A negative timeout, such as the default -1, falls back to the configured NHibernate
            // command timeout, or to 30 seconds if none is configured. A value of 0 is passed
            // through unchanged.
            cmd.CommandTimeout = commandTimeout>=0 ? commandTimeout : NHibernate.Util.PropertiesHelper.GetInt32(NHibernate.Cfg.Environment.CommandTimeout, NHibernate.Cfg.Environment.Properties, 30);
            cmd.CommandText = sql;
            // Enlisting attaches the command to the transaction the session already holds on this
            // connection, which the read-only Transaction attribute opens.
            sess.Transaction.Enlist(cmd);
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> kv in parameters)
                {
                    var p = cmd.CreateParameter();
                    p.ParameterName = kv.Key;
                    // Values are bound exactly as given. Lists are not expanded here, unlike in
                    // PrepareQuery.
                    p.Value = kv.Value;
                    cmd.Parameters.Add(p);
                }
            }
            var dr = cmd.ExecuteReader();

            DataTable dt = new DataTable();
            // Load reads every remaining row and builds the columns from the reader's schema.
            dt.Load(dr);
            return dt;
        }




        [Transaction]
        public IList<T> ToList<T>(string sql, Dictionary<string, Tuple<Type,object>> parameters)
        {
            ISession session = DoGetSession(true);
            ISQLQuery query = session.CreateSQLQuery(sql);
            if (parameters != null)
            {
                foreach (KeyValuePair<string, Tuple<Type, object>> kv in parameters)
                {
                    // NHibernate cannot infer a type from a null value, so the declared Item1 type
                    // supplies it through GuessType.
                    if(kv.Value.Item2 == null)
                    {
                        query.SetParameter(kv.Key, kv.Value.Item2, NHibernateUtil.GuessType(kv.Value.Item1));
                    }
                    else
                    {
                        // The list-or-scalar decision is made on the declared type, not on the
                        // value, and byte[] is again kept as a single parameter.
                        if (typeof(IList).IsAssignableFrom(kv.Value.Item1) && kv.Value.Item1 != typeof(byte[]))
                            query.SetParameterList(kv.Key, kv.Value.Item2 as System.Collections.IEnumerable);
                        else
                            query.SetParameter(kv.Key, kv.Value.Item2);
                    }
                    
                }
            }
        // Each result column alias is matched to a settable member of T with the same name, so the
        // SQL aliases must match T's member names.
        AliasToBeanResultTransformer trans = new AliasToBeanResultTransformer(typeof(T));
            IList<T> result = query.SetResultTransformer(trans)
                .List<T>();
            return result;
        }
    }
}
