/*
 * Runs stored procedures and SQL text over connections from SqlConnector and returns row counts,
 * scalars, readers or DataSets. Each public execute method prepares a command with PrepareCommand,
 * and the command then runs through a Safe wrapper. A wrapper retries only errors of severity 20
 * or more, and only when a ConnectionFailed subscriber sets Retry; if the connection has closed by
 * then, it is reopened first. Reader-based methods add CloseConnection, so the connection stays
 * open until the reader is disposed. LoadDataSet copies each result set into its own table and
 * turns geography columns into NetTopologySuite points, and the parameter factories map null
 * values to DBNull.
 */
using System;
using System.Data;
using System.Globalization;
using System.Xml.Serialization;
using TelsaVio.Shared;
using Microsoft.Data.SqlClient;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider;

namespace TelsaVio.Data.Sql;
public static class SqlHelper
{
    /// <summary>
    /// SqlCommand.CommandTimeout is measured in seconds, so 300 gives each command five minutes.
    /// </summary>
    internal const int CommandTimeout = 300;
    private const int NonQueryTimeout = 300;
    private const int ReaderTimeout = 300;
    private const int ScalarTimeout = 300;

    /// <summary>
    /// Passed to ConnectionFailed subscribers with a null sender. A subscriber sets Retry to true
    /// to have the same command run again; if Retry stays false, the wrapper rethrows the error.
    /// </summary>
    public class ConnectionFailedHandlerEventArgs
    {
        public SqlException SqlException { get; }
        public SqlCommand SqlCommand { get; }
        public bool Retry { get; set; }

        public ConnectionFailedHandlerEventArgs(SqlException pSqlException, SqlCommand pSqlCommand)
        {
            SqlException = pSqlException;
            SqlCommand = pSqlCommand;
        }
    }

    public static event EventHandler<ConnectionFailedHandlerEventArgs>? ConnectionFailed;

    /// <summary>
    /// A SqlParameter can belong to only one command's collection at a time, which is why
    /// ExecuteScalar and ExecuteNonQueryAsync clear the collection afterwards. SqlClient does not
    /// send a null Value as SQL NULL, so InputOutput parameters holding null are switched to
    /// DBNull.Value. Input parameters are added unchanged.
    /// </summary>
    private static void AttachParameters(SqlCommand command, IEnumerable<SqlParameter> commandParameters)
    {
        foreach (var p in commandParameters)
        {
            if (p.Direction == ParameterDirection.InputOutput && p.Value is null)
            {
                p.Value = DBNull.Value;
            }
            command.Parameters.Add(p);
        }
    }

    /// <summary>
    /// Every caller in this class passes its own timeout, so the default applies only to a call
    /// that leaves it out.
    /// </summary>
    private static void PrepareCommand(SqlCommand command, SqlConnection connection, CommandType commandType, string commandText, IEnumerable<SqlParameter>? commandParameters, int commandTimeout = ScalarTimeout)
    {
        command.Connection = connection;
        command.CommandText = commandText;
        command.CommandTimeout = commandTimeout;
        command.CommandType = commandType;
        if (commandParameters is not null)
        {
            AttachParameters(command, commandParameters);
        }
    }

    /// <summary>
    /// Runs on a schema connection and discards the affected row count. The connection and command
    /// are disposed only after any retries have finished.
    /// </summary>
    public static void ExecuteSchemaNonQuery(string commandText, IEnumerable<SqlParameter>? commandParameters = null, CommandType commandType = CommandType.StoredProcedure, int timeout = NonQueryTimeout)
    {
        using var connection = SqlConnector.SafeOpenConnection(true);
        using var command = new SqlCommand();

        PrepareCommand(command, connection, commandType, commandText, commandParameters, timeout);
        SafeExecuteNonQuery(command);
    }

    public static int ExecuteNonQuery(string commandText, IEnumerable<SqlParameter>? commandParameters = null, CommandType commandType = CommandType.StoredProcedure, int timeout = NonQueryTimeout)
    {
        using var connection = SqlConnector.SafeOpenConnection();
        using var command = new SqlCommand();

        PrepareCommand(command, connection, commandType, commandText, commandParameters, timeout);
        return SafeExecuteNonQuery(command);
    }

    /// <summary>
    /// SequentialAccess streams each row's columns in order, and LoadDataSet follows that by
    /// reading ordinals in ascending order. Disposing the reader also closes its connection.
    /// </summary>
    public static DataSet ExecuteDataset(string commandText, IEnumerable<SqlParameter>? parameters = null, CommandType commandType = CommandType.StoredProcedure, int timeout = CommandTimeout)
    {
        using var reader = ExecuteReader(commandText, parameters, commandType, timeout, CommandBehavior.SequentialAccess);
        return LoadDataSet(reader);
    }

    /// <summary>
    /// Uses do-while because the reader already sits on the first result set. That set always
    /// produces a table, even with no rows, and NextResult moves on to each further set. The tables
    /// are named Table1, Table2 and so on.
    /// </summary>
    private static DataSet LoadDataSet(SqlDataReader reader)
    {
        var ds = new DataSet();
        var i = 1;
        do
        {
            var table = new DataTable($"Table{i++}");

            for (var columnOrdinal = 0; columnOrdinal < reader.FieldCount; columnOrdinal++)
            {
                var dataTypeName = reader.GetDataTypeName(columnOrdinal);
                // Columns whose SQL type name ends in sys.geography are typed as Geometry, so
                // their bytes can be parsed later. Every other column takes the CLR type the
                // reader reports, and a column with no known type throws.
                var type = dataTypeName.EndsWith("sys.geography") ? typeof(Geometry) : reader.GetFieldType(columnOrdinal) ?? throw new ArgumentOutOfRangeException("DataTypeName", dataTypeName, "Unknown column type");
                var columnName = reader.GetName(columnOrdinal);

                // An unnamed column gets the first free ColumnN name, and a repeated name gets the
                // first free number as a suffix. For example, three columns named Id become Id,
                // Id1 and Id2.
                if (string.IsNullOrEmpty(columnName))
                {
                    var counter = 1;
                    while (table.Columns.Contains("Column" + counter.ToString()))
                    {
                        counter++;
                    }

                    columnName = "Column" + counter.ToString();
                }
                else if (table.Columns.Contains(columnName))
                {
                    var counter = 1;
                    while (table.Columns.Contains(columnName + counter.ToString()))
                    {
                        counter++;
                    }

                    columnName += counter.ToString();
                }

                table.Columns.Add(new DataColumn(columnName, type));
            }
            // BeginLoadData suspends notifications, index upkeep and constraint checks until
            // EndLoadData turns them back on.
            table.BeginLoadData();
            while (reader.Read())
            {
                var data = new object?[reader.FieldCount];
                for (var j = 0; j < reader.FieldCount; j++)
                {
                    // Each column is read once, from left to right, as sequential access requires.
                    // A null geography is stored as null, and every other value is copied as the
                    // reader returns it.
                    if (table.Columns[j].DataType != typeof(Geometry))
                    {
                        data[j] = reader.GetValue(j);
                    }
                    else
                    {
                        if (reader.IsDBNull(j))
                        {
                            data[j] = null;
                        }
                        else
                        {
                            data[j] = ReadGeographyColumn(reader, j);
                        }
                    }
                }
                // The table has no primary key, so no existing row can match and each call adds a
                // new row.
                table.LoadDataRow(data, LoadOption.PreserveChanges);
            }
            table.EndLoadData();
            ds.Tables.Add(table);
        } while (reader.NextResult());

        return ds;
    }

    /// <summary>
    /// Parses SQL Server's serialized geography bytes with NetTopologySuite. A null column gives
    /// null, and so does any shape other than a Point, such as a polygon.
    /// </summary>
    public static Point? ReadGeographyColumn(SqlDataReader reader, int columnIndex)
    {
        var geoBytes = reader.GetSqlBytes(columnIndex);

        if (geoBytes.IsNull)
        {
            return null;
        }

        var bytes = geoBytes.Value;

        var reader2 = new SqlServerBytesReader
        {
            IsGeography = true
        };

        var g = reader2.Read(bytes);

        return g as Point;
    }

    /// <summary>
    /// CloseConnection ties the connection's life to the reader, so the caller must dispose the
    /// reader. On failure the connection is closed here because no reader owns it yet, including
    /// when a handler declines the retry.
    /// </summary>
    public static SqlDataReader ExecuteReader(string commandText, IEnumerable<SqlParameter>? parameters = null, CommandType commandType = CommandType.StoredProcedure, int timeout = CommandTimeout, CommandBehavior behavior = CommandBehavior.Default)
    {
        var connection = SqlConnector.SafeOpenConnection();

        // The OR keeps the caller's flags, such as SequentialAccess from ExecuteDataset, while
        // tying the connection's life to the reader.
        behavior |= CommandBehavior.CloseConnection;

        try
        {
            var cmd = new SqlCommand();
            PrepareCommand(cmd, connection, commandType, commandText, parameters, timeout);
            return SafeExecuteReader(cmd, behavior)!;
        }
        catch
        {
            connection.Close();
            throw;
        }
    }

    /// <summary>
    /// The schema flag picks the schema connection string. On success the parameters are cleared so
    /// the same SqlParameter objects can be added to another command.
    /// </summary>
    public static object? ExecuteScalar(string commandText, IEnumerable<SqlParameter>? commandParameters = null, CommandType commandType = CommandType.StoredProcedure, int timeout = ScalarTimeout, bool schema = false)
    {
        var connection = SqlConnector.SafeOpenConnection(schema);
        try
        {
            using var command = new SqlCommand();
            PrepareCommand(command, connection, commandType, commandText, commandParameters, timeout);
            var val = SafeExecuteScalar(command);
            command.Parameters.Clear();
            return val;
        }
        finally
        {
            connection.Close();
        }
    }

    #region             Params

    /// <summary>
    /// Rejects a value longer than paramSize characters unless paramSize is -1, the size SqlClient
    /// uses for nvarchar(max). With a size of 10, an 11-character value throws. A null value skips
    /// the check and becomes DBNull.
    /// </summary>
    public static SqlParameter createSqlStringParameter(string paramName, int paramSize, string paramValue)
    {
        if (paramValue is not null && paramValue.Length > paramSize && paramSize != -1)
        {
            throw new InvalidArgumentException("Argument too long!", paramName);
        }
        return createSqlParameter(paramName, SqlDbType.NVarChar, paramSize, paramValue);
    }

    public static SqlParameter createSqlParameter(string paramName, SqlDbType paramDbType, object? paramValue)
    {
        return createSqlParameter(paramName, ParameterDirection.Input, paramDbType, paramValue);
    }

    /// <summary>
    /// SqlDbType is set after construction, so it replaces the type the constructor inferred from
    /// the value. A null value becomes DBNull so that it is sent as SQL NULL.
    /// </summary>
    public static SqlParameter createSqlParameter(string paramName, ParameterDirection paramDirection, SqlDbType paramDbType, object? paramValue)
    {
        var param = new SqlParameter(paramName, paramValue);
        if (paramValue is null)
        {
            param.Value = DBNull.Value;
        }
        param.SqlDbType = paramDbType;
        param.Direction = paramDirection;
        return param;
    }

    /// <summary>
    /// Handles null the same way as the overload above; Size sets the length sent for
    /// variable-length types, and Direction stays Input.
    /// </summary>
    public static SqlParameter createSqlParameter(string paramName, SqlDbType paramDbType, int paramSize, object? paramValue)
    {
        var param = new SqlParameter(paramName, paramValue);
        if (paramValue is null)
        {
            param.Value = DBNull.Value;
        }
        param.SqlDbType = paramDbType;
        param.Size = paramSize;
        return param;
    }

    public static SqlParameter createSqlParameter(string paramName, ParameterDirection paramDirection, SqlDbType paramDbType, int paramSize, object? paramValue)
    {
        var param = new SqlParameter(paramName, paramValue);
        if (paramValue is null)
        {
            param.Value = DBNull.Value;
        }
        param.SqlDbType = paramDbType;
        param.Size = paramSize;
        param.Direction = paramDirection;
        return param;
    }

    /// <summary>
    /// A null geometry gives a DBNull parameter with no type set. Otherwise the geometry is cast to
    /// Point and written as SQL Server geography bytes, so the parameter's type is inferred from a
    /// byte array.
    /// </summary>
    public static SqlParameter CreateGeographySqlParameter(string paramName, Geometry? geometry)
    {
        if (geometry is null)
        {
            return new SqlParameter(paramName, DBNull.Value);
        }
        var writer = new SqlServerBytesWriter { IsGeography = true };
        var p = geometry as Point;
        var bytes = writer.Write(p);

        return new SqlParameter(paramName, bytes);
    }


    #endregion

    /// <summary>
    /// In the first table, each DateTime column is replaced by a string column of the same name
    /// holding yyyy-MM-dd HH:mm:ss.fff text in the invariant culture. Null cells stay DBNull in the
    /// new column. The DataSet needs at least one table, and the table must not already have a
    /// column named TRANS_ plus the name of one of its DateTime columns, or Add throws.
    /// </summary>
    public static void convertClientDataTS(DataSet pClientData)
    {
        string mDateTimePrefix = "TRANS_";
        List<string> lColumnNames = new List<string>();
        DataColumnCollection lColumns = pClientData.Tables[0].Columns;
        DataColumn lColumn;
        // Count grows as TRANS_ columns are added, so the loop visits them too, but they are
        // strings and are skipped.
        for (int i = 0; i < lColumns.Count; i++)
        {
            lColumn = lColumns[i];
            if (lColumn.DataType.Equals(typeof(DateTime)))
            {
                lColumnNames.Add(lColumn.ColumnName);
                lColumns.Add(mDateTimePrefix + lColumn.ColumnName, typeof(string));
            }
        }

        if (lColumnNames.Count > 0)
        {
            DataRowCollection lRows = pClientData.Tables[0].Rows;
            for (int i = 0; i < lRows.Count; i++)
            {
                for (int j = 0; j < lColumnNames.Count; j++)
                {
                    lColumn = lColumns[lColumnNames[j]]!;
                    if (lRows[i][lColumn] != null && lRows[i][lColumn] != DBNull.Value)
                    {
                        lRows[i][mDateTimePrefix + lColumn.ColumnName] = ((DateTime)lRows[i][lColumn]).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                    }
                }
            }
            // Removing the original column frees its name for the rename. The converted column
            // ends up last in the column order, not where the original stood.
            for (int i = 0; i < lColumnNames.Count; i++)
            {
                lColumns.Remove(lColumnNames[i]);
                lColumns[mDateTimePrefix + lColumnNames[i]]!.ColumnName = lColumnNames[i];
            }
        }
    }

    /// <summary>
    /// Loops until the command succeeds or an exception leaves it; retval changes only after a
    /// successful run.
    /// </summary>
    private static int SafeExecuteNonQuery(SqlCommand cmd)
    {
        var retval = 0;
        var tryAgain = false;
        do
        {
            try
            {
                // On a retry the connection is reopened only if it is no longer open. The schema
                // string is chosen when the old connection's string equals SchemaConnectionString.
                if (tryAgain && cmd.Connection.State is not ConnectionState.Open)
                {
                    cmd.Connection = SqlConnector.SafeOpenConnection(cmd.Connection.ConnectionString.Equals(SqlConnector.SchemaConnectionString));
                }
                retval = cmd.ExecuteNonQuery();
                tryAgain = false;
            }
            catch (SqlException sqlEx)
            {
                // Severity 20 and above means the server ended the connection, so only those
                // errors go to ConnectionFailed. Below 20 the error is rethrown. With no
                // subscriber, or Retry left false, the error is rethrown as well.
                if (sqlEx.Class >= 20)
                {
                    if (ConnectionFailed is not null)
                    {
                        var handler = new ConnectionFailedHandlerEventArgs(sqlEx, cmd);
                        ConnectionFailed(null, handler);
                        tryAgain = handler.Retry;
                    }
                    if (!tryAgain)
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
        } while (tryAgain);
        return retval;
    }

    /// <summary>
    /// Same retry rules as SafeExecuteNonQuery; a severe error that is not retried is rethrown.
    /// </summary>
    private static SqlDataReader? SafeExecuteReader(SqlCommand cmd, CommandBehavior commandBehavior)
    {
        var tryAgain = false;
        do
        {
            try
            {
                if (tryAgain && cmd.Connection.State is not ConnectionState.Open)
                {
                    cmd.Connection = SqlConnector.SafeOpenConnection(cmd.Connection.ConnectionString.Equals(SqlConnector.SchemaConnectionString));
                }
                return cmd.ExecuteReader(commandBehavior);
            }
            catch (SqlException sqlEx)
            {
                if (sqlEx.Class >= 20)
                {
                    if (ConnectionFailed is not null)
                    {
                        var handler = new ConnectionFailedHandlerEventArgs(sqlEx, cmd);
                        ConnectionFailed(null, handler);
                        tryAgain = handler.Retry;
                    }
                    if (!tryAgain)
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
        } while (tryAgain);
        return null;
    }

    /// <summary>
    /// Same retry rules; a severe error that is not retried is rethrown, so null means an empty
    /// result.
    /// </summary>
    private static object? SafeExecuteScalar(SqlCommand cmd)
    {
        var tryAgain = false;
        do
        {
            try
            {
                if (tryAgain && cmd.Connection.State is not ConnectionState.Open)
                {
                    cmd.Connection = SqlConnector.SafeOpenConnection(cmd.Connection.ConnectionString.Equals(SqlConnector.SchemaConnectionString));
                }
                // ExecuteScalar returns null when no row comes back and DBNull.Value when the
                // first column of the first row is SQL NULL.
                return cmd.ExecuteScalar();
            }
            catch (SqlException sqlEx)
            {
                if (sqlEx.Class >= 20)
                {
                    if (ConnectionFailed is not null)
                    {
                        var handler = new ConnectionFailedHandlerEventArgs(sqlEx, cmd);
                        ConnectionFailed(null, handler);
                        tryAgain = handler.Retry;
                    }
                    if (!tryAgain)
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
        } while (tryAgain);
        return null;
    }


    /// <summary>
    /// Disposing the reader when the method returns also closes its connection, through
    /// CloseConnection.
    /// </summary>
    public static async ValueTask<DataSet> ExecuteDataSetAsync(string commandText, IEnumerable<SqlParameter>? pa = null, CommandType commandType = CommandType.StoredProcedure, int commandTimeout = CommandTimeout, CancellationToken ct = default)
    {
        var r = await ExecuteReaderAsync(commandText, pa, commandType, commandTimeout, CommandBehavior.SequentialAccess, ct).ConfigureAwait(false);
        await using var readerDisposer = r.ConfigureAwait(false);
        return LoadDataSet(r);
    }

    /// <summary>
    /// Works like ExecuteReader but asynchronously, with the same ownership rules: on success the
    /// returned reader owns the connection, and on failure the connection is closed here.
    /// </summary>
    public static async Task<SqlDataReader> ExecuteReaderAsync(string commandText, IEnumerable<SqlParameter>? parameters = null, CommandType commandType = CommandType.StoredProcedure, int timeout = CommandTimeout, CommandBehavior behavior = CommandBehavior.Default, CancellationToken ct = default)
    {
        var cn = await SqlConnector.SafeOpenConnectionAsync(cancellationToken: ct).ConfigureAwait(false);
        behavior |= CommandBehavior.CloseConnection;

        try
        {
            var cmd = new SqlCommand();
            PrepareCommand(cmd, cn, commandType, commandText, parameters, timeout);
            return (await SafeExecuteReaderAsync(cmd, behavior, ct).ConfigureAwait(false))!;
        }
        catch
        {
            await cn.CloseAsync().ConfigureAwait(false);
            throw;
        }
    }

    /// <summary>
    /// Follows the same retry rules as SafeExecuteReader. The reopen runs asynchronously, and the
    /// token goes both to it and to the command.
    /// </summary>
    private static async Task<SqlDataReader?> SafeExecuteReaderAsync(SqlCommand cmd, CommandBehavior commandBehavior, CancellationToken ct = default)
    {
        var tryAgain = false;
        do
        {
            try
            {
                if (tryAgain && cmd.Connection.State is not ConnectionState.Open)
                {
                    cmd.Connection = await SqlConnector.SafeOpenConnectionAsync(cmd.Connection.ConnectionString.Equals(SqlConnector.SchemaConnectionString), ct).ConfigureAwait(false);
                }
                return await cmd.ExecuteReaderAsync(commandBehavior, ct).ConfigureAwait(false);
            }
            catch (SqlException sqlEx)
            {
                if (sqlEx.Class >= 20)
                {
                    if (ConnectionFailed is not null)
                    {
                        var handler = new ConnectionFailedHandlerEventArgs(sqlEx, cmd);
                        ConnectionFailed(null, handler);
                        tryAgain = handler.Retry;
                    }
                    if (!tryAgain)
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
        } while (tryAgain);
        return null;
    }

    /// <summary>
    /// The connection is disposed when the method returns, and the parameters are cleared
    /// afterwards so they can be attached to another command.
    /// </summary>
    public static async Task<int> ExecuteNonQueryAsync(string commandText, IEnumerable<SqlParameter> pa, CommandType commandType = CommandType.StoredProcedure, int commandTimeout = CommandTimeout, CancellationToken cancellationToken = default)
    {
        var cn = await SqlConnector.SafeOpenConnectionAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
        await using var connectionDisposer = cn.ConfigureAwait(false);
        // CreateCommand already links the connection, and PrepareCommand sets it again along with
        // the text, type, timeout and parameters.
        var cmd = cn.CreateCommand();
        PrepareCommand(cmd, cn, commandType, commandText, pa, commandTimeout);
        var retval = await SafeExecuteNonQueryAsync(cmd, cancellationToken).ConfigureAwait(false);
        cmd.Parameters.Clear();

        return retval;
    }

    /// <summary>
    /// Each attempt builds a new DataSet and disposes its own reader. DataTable.Load reads one
    /// result set, moves the reader to the next and closes it after the last, so the inner loop
    /// adds one table per result set until IsClosed becomes true.
    /// </summary>
    private static async Task<DataSet?> SafeFillAsync(SqlCommand cmd, CancellationToken cancellationToken = default)
    {
        var tryAgain = false;
        do
        {
            try
            {
                if (tryAgain && cmd.Connection.State is not ConnectionState.Open)
                {
                    cmd.Connection = await SqlConnector.SafeOpenConnectionAsync(cmd.Connection.ConnectionString.Equals(SqlConnector.SchemaConnectionString), cancellationToken).ConfigureAwait(false);
                }

                var ds = new DataSet();
                using var r = await cmd.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
                var i = 1;
                do
                {
                    var dt = new DataTable("Table" + i.ToString());
                    dt.Load(r);
                    ds.Tables.Add(dt);
                    i++;
                } while (!r.IsClosed);

                return ds;
            }
            catch (SqlException sqlEx)
            {
                if (sqlEx.Class >= 20)
                {
                    if (ConnectionFailed is not null)
                    {
                        var handler = new ConnectionFailedHandlerEventArgs(sqlEx, cmd);
                        ConnectionFailed(null, handler);
                        tryAgain = handler.Retry;
                    }
                    if (!tryAgain)
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
        } while (tryAgain);
        return null;
    }

    /// <summary>
    /// A severe error that is not retried is rethrown.
    /// </summary>
    private static async Task<int> SafeExecuteNonQueryAsync(SqlCommand cmd, CancellationToken cancellationToken = default)
    {
        var retval = 0;
        var tryAgain = false;
        do
        {
            try
            {
                if (tryAgain && cmd.Connection.State is not ConnectionState.Open)
                {
                    cmd.Connection = await SqlConnector.SafeOpenConnectionAsync(cmd.Connection.ConnectionString.Equals(SqlConnector.SchemaConnectionString), cancellationToken).ConfigureAwait(false);
                }

                return await cmd.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (SqlException sqlEx)
            {
                if (sqlEx.Class >= 20)
                {
                    if (ConnectionFailed is not null)
                    {
                        var handler = new ConnectionFailedHandlerEventArgs(sqlEx, cmd);
                        ConnectionFailed(null, handler);
                        tryAgain = handler.Retry;
                    }
                    if (!tryAgain)
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
        } while (tryAgain);
        return retval;
    }
}
