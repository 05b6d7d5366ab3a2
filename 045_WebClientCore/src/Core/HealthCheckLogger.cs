/*
 * Collects diagnostic messages in a thread-safe queue and writes them to a Serilog logger from a
 * background loop. The loop starts as soon as the object is constructed and ends when its token is
 * cancelled. That happens after 30 seconds, or one second after Stop is called. After a
 * five-second wait the loop also starts DBDiag. DBDiag runs two SQL Server system queries and
 * queues their results as text tables, which the same loop then writes out.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Configuration;
using Microsoft.Data.SqlClient;
using Serilog;

namespace WebClient.Core.Core;

public interface IHealthCheckLogger
{
    void Log(string msg);
}

/// <summary>
/// A message paired with the local time it was created. Format converts that time to UTC and puts
/// it before the message.
/// </summary>
public class DiagLogEntry
{
    private string _msg { get; set; }

    private DateTime _time { get; set; } = DateTime.Now;

    public string Format()
    {
        return _time.ToUniversalTime().ToString(CultureInfo.InvariantCulture) + " " + _msg;
    }

    public static DiagLogEntry Create(string msg)
    {
        return new DiagLogEntry
        {
            _msg = msg
        };
    }
}

public class HealthCheckLogger : IHealthCheckLogger
{
    /// <summary>
    /// Filled by Log and DBDiag and emptied only by Execute. ConcurrentQueue lets those run on
    /// different threads without locks.
    /// </summary>
    private readonly ConcurrentQueue<DiagLogEntry> _log = new();
    private ILogger _innerLog;
    private CancellationToken _cancellationToken;
    private CancellationTokenSource _csource;

    public HealthCheckLogger(ILogger log)
    {
        _innerLog = log;
        Start();
    }

    private void Start()
    {
        // The source cancels itself after 30000 ms, so the loop stops even if Stop is never
        // called.
        _csource = new CancellationTokenSource(30000);
        _cancellationToken = _csource.Token;

        // Fire-and-forget. The constructor returns at once, and the returned task is never
        // awaited.
        Task.Run(() => Execute(_cancellationToken));
    }

    public void Stop()
    {
        // Moves cancellation to one second from now, giving the loop about one more second to
        // drain the queue.
        _csource.CancelAfter(1000);
    }

    public void Log(string msg)
    {
        _log.Enqueue(DiagLogEntry.Create(msg));
    }

    private void WriteToLog(DiagLogEntry entry)
    {
        // Every entry is written at Error level, whatever its content.
        _innerLog.Error(entry.Format());
    }

    private async Task Execute(CancellationToken token)
    {
        await Task.Delay(1000 * 5);

        // Stop can cut the token to one second. If it runs within about four seconds of
        // construction, the loop returns here without writing queued entries or running DBDiag.
        if (token.IsCancellationRequested) return;

        // Runs in parallel with the write loop. Its results reach the log only if the loop is
        // still running when they are queued, and its exceptions are not observed here.
        _ = Task.Run(DBDiag);

        // loop while cancelation token not requested...
        while (!token.IsCancellationRequested)
        {
            while (_log.TryDequeue(out var diagLogEntry))
            {
                WriteToLog(diagLogEntry);
            }

            await Task.Delay(250);

            // A second drain after the delay writes entries queued during the 250 ms wait before
            // the loop condition is checked again.
            while (_log.TryDequeue(out var diagLogEntry))
            {
                WriteToLog(diagLogEntry);
            }
        }
    }

    public void DBDiag()
    {
        SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder();
        sb.DataSource = "sql-primary.example";
        sb.UserID = "diaguser";
        sb.Password = "<PASSWORD>";
        // A 3-second connect timeout and no pooling, so each diagnostic connection is a fresh
        // connection that fails quickly.
        sb.ConnectTimeout = 3;
        sb.Pooling = false;
        sb.TrustServerCertificate = false;
        // Staging and development both point at the test server. Otherwise the primary server set
        // above is used.
        if(AppConfiguration.IsStaging)
            sb.DataSource = "sql-test.example";
        else if(AppConfiguration.IsDevelopment)
            sb.DataSource = "sql-test.example";
        DataTable dataTable = new DataTable();

        using (SqlConnection connection = new SqlConnection(sb.ToString()))
        {
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandTimeout = 10;
            // Lists lock requests that wait on another session, with the database, the blocked
            // object, and the latest SQL text of both the waiting and the blocking session.
            command.CommandText =
                "SELECT\r\n        db.name DBName,\r\n            tl.request_session_id,\r\n        wt.blocking_session_id,\r\n        OBJECT_NAME(p.OBJECT_ID) BlockedObjectName,\r\n        tl.resource_type,\r\n        h1.TEXT AS RequestingText,\r\n            h2.TEXT AS BlockingTest,\r\n            tl.request_mode\r\n            FROM sys.dm_tran_locks AS tl\r\n            INNER JOIN sys.databases db ON db.database_id = tl.resource_database_id\r\n        INNER JOIN sys.dm_os_waiting_tasks AS wt ON tl.lock_owner_address = wt.resource_address\r\n        INNER JOIN sys.partitions AS p ON p.hobt_id = tl.resource_associated_entity_id\r\n        INNER JOIN sys.dm_exec_connections ec1 ON ec1.session_id = tl.request_session_id\r\n        INNER JOIN sys.dm_exec_connections ec2 ON ec2.session_id = wt.blocking_session_id\r\n        CROSS APPLY sys.dm_exec_sql_text(ec1.most_recent_sql_handle) AS h1\r\n        CROSS APPLY sys.dm_exec_sql_text(ec2.most_recent_sql_handle) AS h2";
            SqlDataReader dataReader = command.ExecuteReader();
            dataTable.Load(dataReader);
        }

        _log.Enqueue(DiagLogEntry.Create(ConvertDataTableToString(dataTable)));

        // A new table for the second query, so its columns are not merged with the first result.
        dataTable = new DataTable();

        using (SqlConnection connection2 = new SqlConnection(sb.ToString()))
        {
            connection2.Open();
            var command2 = connection2.CreateCommand();
            command2.CommandTimeout = 10;
            // Lists each availability-group replica with its role, connection state and last
            // connection error.
            command2.CommandText =
                "SELECT ar.replica_server_name, ars.role_desc, ars.connected_state_desc, ars.last_connect_error_description, ars.last_connect_error_number, ar.endpoint_url FROM sys.dm_hadr_availability_replica_states ars JOIN sys.availability_replicas ar ON ars.replica_id=ar.replica_id";
            SqlDataReader dataReader2 = command2.ExecuteReader();
            dataTable.Load(dataReader2);
        }

        _log.Enqueue(DiagLogEntry.Create(ConvertDataTableToString(dataTable)));
    }

    /// <summary>
    /// Renders the table as fixed-width text. Each column is as wide as its longest cell or header,
    /// plus two spaces, and values are centred between "|" bars. The "=" rule under the header is
    /// as long as the header row without its closing bar.
    /// </summary>
    static string ConvertDataTableToString(DataTable dataTable)
    {
        StringBuilder stringBuilder = new StringBuilder();

        int[] columnWidths = new int[dataTable.Columns.Count];

        // Calculate the maximum column widths
        foreach (DataRow row in dataTable.Rows)
        {
            for (int i = 0; i < dataTable.Columns.Count; i++)
            {
                // DBNull cells turn into empty strings here, so they add nothing to the width.
                int valueLength = row[i].ToString().Length;
                if (columnWidths[i] < valueLength)
                {
                    columnWidths[i] = valueLength;
                }
            }
        }

        // Take into account the column header lengths
        for (int i = 0; i < dataTable.Columns.Count; i++)
        {
            int headerLength = dataTable.Columns[i].ColumnName.Length;
            if (columnWidths[i] < headerLength)
            {
                columnWidths[i] = headerLength;
            }
        }

        // Add column headers to the string
        for (int i = 0; i < dataTable.Columns.Count; i++)
        {
            string columnName = dataTable.Columns[i].ColumnName;
            stringBuilder.Append("|" + PadCenter(columnName, columnWidths[i] + 2));
        }

        // The '=' count uses the builder's length before this append, so it covers the header row
        // up to its final bar.
        stringBuilder.Append("|\n" + new string('=', stringBuilder.Length) + "\n");

        foreach (DataRow row in dataTable.Rows)
        {
            for (int i = 0; i < dataTable.Columns.Count; i++)
            {
                string cell = row[i].ToString();
                stringBuilder.Append("|" + PadCenter(cell, columnWidths[i] + 2));
            }

            stringBuilder.Append("|\n");
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Puts half the spare space on the left, rounded down, and the rest on the right. For example,
    /// "ab" at width 5 has 3 spare, giving 1 space before and 2 after. Callers always pass at least
    /// the text length plus 2, so diff is never negative.
    /// </summary>
    static string PadCenter(string text, int maxLength)
    {
        int diff = maxLength - text.Length;
        string result = new string(' ', diff / 2) + text + new string(' ', (int) (diff / 2.0 + 0.5));
        return result;
    }
}
