/*
 * Opens SQL Server connections for the data layer and creates transaction scopes. When the service
 * locator can supply the NHibernate session factory, non-schema requests use that factory's
 * connection provider. Otherwise a new SqlConnection is opened from a connection string that
 * CnnProvider builds, and schema requests always use the schema string. A failed open is logged
 * and passed to ConnectionFailed subscribers, whose answer decides whether the open is tried again
 * or the SqlException propagates.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider;
using Dalnetix.Core;
using Microsoft.Data.SqlClient;
using NHibernate;
using NHibernate.Connection;
using NHibernate.Impl;
using Serilog;
using ConnectionProvider = Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider.ConnectionProvider;

namespace TelsaVio.Data.Sql;

public static class SqlConnector
{
    public static ConnectionProvider CnnProvider { get; } = ConnectionProviderManager.GetDefaultProvider();

    private const int ConnectionTimeout = 15;

    private static IConnectionProvider? _nHibernateConnectionProvider;

    /// <summary>
    /// A subscriber returns true to have the open tried again; false, or having no subscriber at
    /// all, lets the SqlException propagate.
    /// </summary>
    public delegate bool ConnectionFailedHandler(SqlException ex, string connectionString);

    public static event ConnectionFailedHandler? ConnectionFailed;
    /// <summary>
    /// The value is cached only once it is found. Until the locator holds NHibernateSessionFactory,
    /// null is returned and the next read checks again. The cast throws unless the registered
    /// factory is a SessionFactoryImpl.
    /// </summary>
    private static IConnectionProvider? NHibernateConnectionProvider {
        get {
            if (_nHibernateConnectionProvider is null
                && ServiceLocator.Locator.Resolver is not null && ServiceLocator.Locator.ContainsObject("NHibernateSessionFactory")) {
                _nHibernateConnectionProvider = ((SessionFactoryImpl)ServiceLocator.Locator.Get<ISessionFactory>("NHibernateSessionFactory")).ConnectionProvider;
            }
            return _nHibernateConnectionProvider;
        }
    }
    
    /// <summary>
    /// Only SqlException is caught, so any other exception leaves at once. With several
    /// subscribers, the multicast delegate returns the last handler's answer, and that answer
    /// decides the retry. There is no delay and no attempt limit, so a handler that keeps returning
    /// true keeps the loop going.
    /// </summary>
    public static SqlConnection SafeOpenConnection(bool schema = false)
    {
        while (true)
        {
            try
            {
                if (schema is false && NHibernateConnectionProvider is not null) {
                    return (SqlConnection)NHibernateConnectionProvider.GetConnection();
                }
                else {
                    var cn = new SqlConnection(schema ? SchemaConnectionString : ConnectionString);
                    cn.Open();
                    return cn;
                }
            }
            catch (SqlException ex)
            {
                Log.Error(ex, "Unable to open connection");
                if (ConnectionFailed?.Invoke(ex, ConnectionString) != true)
                {
                    throw;
                }
            }
        }
    }

    /// <summary>
    /// Follows the same retry rules as SafeOpenConnection. A cancellation exception is not a
    /// SqlException, so it passes straight out.
    /// </summary>
    public static async Task<SqlConnection> SafeOpenConnectionAsync(bool schema = false, CancellationToken cancellationToken = default)
    {
        while (true)
        {
            try
            {
                if (schema is false && NHibernateConnectionProvider is not null) {
                    return (SqlConnection) await NHibernateConnectionProvider.GetConnectionAsync(cancellationToken).ConfigureAwait(false);
                }
                else {
                    var cn = new SqlConnection(schema ? SchemaConnectionString : ConnectionString);
                    await cn.OpenAsync(cancellationToken).ConfigureAwait(false);
                    return cn;
                }
            }
            catch (SqlException ex)
            {
                Log.Error(ex, "Unable to open connection");
                if (ConnectionFailed?.Invoke(ex, ConnectionString) != true)
                {
                    throw;
                }
            }
        }
    }
    public static string ConnectionString
    {
        get
        {
            CnnProvider.SetConnectionTimeout(ConnectionTimeout);
            return CnnProvider.GetConnectionStringMain();
        }
    }

    public static string SchemaConnectionString
    {
        get
        {
            CnnProvider.SetConnectionTimeout(ConnectionTimeout);
            return CnnProvider.GetSchemaConnectionStringMain();
        }
    }

    /// <summary>
    /// Suppress runs the scope's work outside any ambient transaction, and async flow lets the
    /// scope follow await continuations.
    /// </summary>
    public static TransactionScope CreateTransaction()
    {
        return new TransactionScope(TransactionScopeOption.Suppress,
            new TransactionOptions
            {
                IsolationLevel = IsolationLevel.ReadCommitted
            },
            TransactionScopeAsyncFlowOption.Enabled);
    }
        
    /// <summary>
    /// Puts the given timeout into the same options the parameterless overload uses.
    /// </summary>
    public static TransactionScope CreateTransaction(TimeSpan scopeTimeout)
    {
        return new TransactionScope(TransactionScopeOption.Suppress,
            new TransactionOptions
            {
                IsolationLevel = IsolationLevel.ReadCommitted,
                Timeout = scopeTimeout
            },
            TransactionScopeAsyncFlowOption.Enabled);
    }
}
