/*
 * Helpers for building NHibernate criteria and for running plain SQL over a session's connection.
 * The criteria helpers split search text, build OR-joined LIKE filters, walk sub-criteria and
 * render criteria as SQL. The native-query helpers create SqlCommands on the session's connection,
 * enlist them in the session transaction and bind parameters. These include table-valued
 * parameters made from distinct Guid or string lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Text.RegularExpressions;
using Microsoft.Data.SqlClient;
using NHibernate;
using NHibernate.Context;
using NHibernate.Criterion;
using NHibernate.Engine;
using NHibernate.Impl;
using NHibernate.Loader.Criteria;
using NHibernate.Persister.Entity;
using NHibernate.SqlCommand;
using Spring.Expressions;
using Spring.Util;
using ICriteria = NHibernate.ICriteria;
using ISession = NHibernate.ISession;

namespace Dalnetix.Core.Dao.Hibernate;

public static class QueryHelper
{
    private static readonly char[] SplitChars = [' '];

    /// <summary>
    /// Takes the first quoted phrase as one term and splits the rest on spaces. For example, a "b
    /// c" d gives the phrase b c first, then a, then d. A phrase containing characters other than
    /// letters, digits, underscore or space does not match, so the whole text is split. Empty or
    /// null input returns null.
    /// </summary>
    public static IList<string> ParseSearchText(this string search)
    {
        if (!string.IsNullOrEmpty(search))
        {
            var matches = Regex.Match(search, @"[„|\""|”|“|‘|’|'][A-Za-z0-9_ ]*[”|„|\""|“|‘|’|']", RegexOptions.IgnoreCase);
            if (matches is not null && matches.Value != string.Empty)
            {
                var lstSearches = new List<string>()
                {
                    matches.Value[1..(matches.Length-1)]
                };

                lstSearches.AddRange(search[..matches.Index].Split(SplitChars, StringSplitOptions.RemoveEmptyEntries));
                lstSearches.AddRange(search[(matches.Index + matches.Length)..].Split(SplitChars,
                    StringSplitOptions.RemoveEmptyEntries));
                return lstSearches;
            }
            return search.Split(SplitChars, StringSplitOptions.RemoveEmptyEntries);
        }
        return null;
    }

    /// <summary>
    /// Delegates to ERestrictions.Like.
    /// </summary>
    public static AbstractCriterion Like(IProjection projection, string value, MatchMode matchMode, string collate = null)
    {
        return ERestrictions.Like(projection, value, matchMode, collate);
    }

    /// <summary>
    /// Joins one LIKE per property with OR. An empty property list returns null; no match mode
    /// matches anywhere.
    /// </summary>
    public static AbstractCriterion Like(this IList<string> properties, string value, MatchMode matchMode = null, string collate = null)
    {
        matchMode ??= MatchMode.Anywhere;
        AbstractCriterion res = null;
        foreach (var property in properties)
        {
            if (res is null)
            {
                res = ERestrictions.Like(property, value, matchMode, collate);
            }
            else
            {
                res = res | ERestrictions.Like(property, value, matchMode, collate);
            }
        }
        return res;
    }

    /// <summary>
    /// Unlike Like, the match mode has no default here. The NOT LIKE terms are joined with OR, so a
    /// row passes when at least one property fails to match; an empty list returns null.
    /// </summary>
    public static AbstractCriterion NotLike(IList<string> properties, string value, MatchMode matchMode, string collate = null)
    {
        AbstractCriterion res = null;
        foreach (var property in properties)
        {
            if (res is null)
            {
                res = ERestrictions.NotLike(property, value, matchMode, collate);
            }
            else
            {
                res = res | ERestrictions.NotLike(property, value, matchMode, collate);
            }
        }
        return res;
    }

    /// <summary>
    /// The last path segment is the property itself, so a one-segment path returns the given
    /// criteria. For ["a","b","c"] the result is the criteria found at a, then at b. It returns
    /// null when a step is not found, and an empty path fails the assertion.
    /// </summary>
    public static ICriteria GetSubCriteria(this ICriteria criteria, IEnumerable<string> path)
    {
        var groupCount = path.Count();
        AssertUtils.IsTrue(groupCount > 0, "Can't sort by empty string");
        if (groupCount == 1)
        {
            return criteria;
        }

        var criteriaByPath = criteria.GetCriteriaByPath(path.First());
        return criteriaByPath == null ? null : GetSubCriteria(criteriaByPath, path.Skip(1));
    }

    /// <summary>
    /// Renders the SQL that the criteria would run, without executing it. The criteria must be the
    /// CriteriaImpl/SessionImpl types, and the first implementor of the entity is used.
    /// </summary>
    public static string GetSqlQuery(ICriteria criteria)
    {
        var criteriaImpl = (CriteriaImpl)criteria;

        var session = (SessionImpl)criteriaImpl.Session;
        var factory = (SessionFactoryImpl)session.SessionFactory;

        var implementors = factory.GetImplementors(criteriaImpl.EntityOrClassName);

        CriteriaLoader loader = new CriteriaLoader((IOuterJoinLoadable)factory.GetEntityPersister(implementors[0]),
            factory, criteriaImpl, implementors[0], session.EnabledFilters);

        return loader.SqlString.ToString();
    }

    /// <summary>
    /// Runs on the session's own connection with a 600-second timeout, enlisted in the current
    /// transaction when there is one. The token cancels the command, and a token that is already
    /// cancelled throws before any data is read. Each result set becomes one table of the DataSet.
    /// </summary>
    public static DataSet ExecuteNativeQuery(ISession session, string storedProcedure,
        IEnumerable<SqlParameter> parameters, CommandType type = CommandType.StoredProcedure, CancellationToken token = default)
    {
        using var command = new SqlCommand(storedProcedure);
        command.CommandType = type;
        if (parameters != null)
        {
            command.Parameters.AddRange(parameters.ToArray());
        }
        command.Connection = session.Connection as SqlConnection;
        command.CommandTimeout = 600;
        session.GetCurrentTransaction()?.Enlist(command);
        command.Cancellable(token);
        token.ThrowIfCancellationRequested();
        var set = new DataSet();

        using (var adapter = new SqlDataAdapter(command))
        {
            adapter.Fill(set);
        }

        return set;
    }

    /// <summary>
    /// Runs a plain SQL text without parameters.
    /// </summary>
    public static DataSet ExecuteNativeQuery(ISession session, string query)
    {
        return ExecuteNativeQuery(session, query, null, CommandType.Text);
    }

    public static void AddParameter(this IList<SqlParameter> pa, string name, SqlDbType type, object value)
    {
        pa.Add(CreateParameter(name, type, value));
    }

    public static SqlParameter CreateParameter(string name, SqlDbType type, object value)
    {
        return new SqlParameter(name, type) { Value = value };
    }

    /// <summary>
    /// Uses the default command timeout; the caller owns the returned reader.
    /// </summary>
    public static SqlDataReader ExecuteReader(ISession session, string command, IEnumerable<SqlParameter> parameters)
    {
        var sqlCommand = new SqlCommand(command);
        if (parameters != null)
        {
            sqlCommand.Parameters.AddRange(parameters.ToArray());
        }

        sqlCommand.Connection = session.Connection as SqlConnection;
        session.GetCurrentTransaction()?.Enlist(sqlCommand);
        return sqlCommand.ExecuteReader();
    }

    /// <summary>
    /// Returns the first column of the first row. Unlike the methods above, it enlists in
    /// session.Transaction directly.
    /// </summary>
    public static object ExecuteScalar(ISession session, string command, IEnumerable<SqlParameter> parameters)
    {
        var sqlCommand = new SqlCommand(command);
        if (parameters != null)
        {
            sqlCommand.Parameters.AddRange(parameters.ToArray());
        }

        sqlCommand.Connection = session.Connection as SqlConnection;
        sqlCommand.CommandTimeout = 600;
        session.Transaction.Enlist(sqlCommand);
        return sqlCommand.ExecuteScalar();
    }

    /// <summary>
    /// Quotes each value and doubles its apostrophes. For example, [1, "a'b"] gives '1','a''b'; a
    /// null element gives '' and an empty list gives an empty string.
    /// </summary>
    public static string BuildSqlList<T>(IEnumerable<T> list)
    {
        return string.Join(",", list.Select(val => $"'{val?.ToString()?.Replace("'", "''")}'"));
    }

    /// <summary>
    /// Builds a one-column table for a table-valued parameter, with duplicate ids removed; a null
    /// input gives an empty table.
    /// </summary>
    public static DataTable GetIdArray(IEnumerable<Guid> ids = null)
    {
        var table = new DataTable();
        table.Columns.Add("Id", typeof(Guid));
        if (ids != null)
        {
            foreach (var id in ids.Distinct())
            {
                AddParam(table, id);
            }
        }

        return table;
    }

    public static void AddParam(this DataTable table, Guid id)
    {
        var row = table.NewRow();
        row["Id"] = id;
        table.Rows.Add(row);
    }

    public static DataTable GetTextArray(IEnumerable<string> texts = null)
    {
        var table = new DataTable();
        table.Columns.Add("Text", typeof(string));
        if (texts != null)
        {
            foreach (var id in texts.Distinct())
            {
                AddParam(table, id);
            }
        }

        return table;
    }

    /// <summary>
    /// Fills the "Text" column, so it only suits tables from GetTextArray.
    /// </summary>
    public static void AddParam(DataTable table, string text)
    {
        var row = table.NewRow();
        row["Text"] = text;
        table.Rows.Add(row);
    }

    /// <summary>
    /// Structured passes the DataTable as a table-valued parameter.
    /// </summary>
    public static void AddArrayParam(this IList<SqlParameter> pa, string name, DataTable value)
    {
        pa.AddParameter(name, SqlDbType.Structured, value);
    }
    public static void AddIdArrayParam(this IList<SqlParameter> pa, string name, IEnumerable<Guid> ids)
    {
        pa.AddArrayParam(name, GetIdArray(ids));
    }

    public static void AddTextArrayParam(this IList<SqlParameter> pa, string name, IEnumerable<string> texts)
    {
        pa.AddArrayParam(name, GetTextArray(texts));
    }

    /// <summary>
    /// Registers Cancel on the token; with a token that is already cancelled, the callback runs at
    /// once.
    /// </summary>
    public static void Cancellable(this SqlCommand cmd, CancellationToken token)
    {
        token.Register(cmd.Cancel);
    }
}
