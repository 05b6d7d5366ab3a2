/*
 * Runs the same SysInfo write and bus publish as NHibernateRabbitHealthCheck. It also records each
 * step in a HealthCheckLogger, whose background loop writes the steps and the SQL lock and replica
 * diagnostics to Serilog. An outer catch turns failures outside the inner try into a plain
 * Unhealthy result; these include service lookup, getting the transaction, and the commit. The
 * finally block always calls Stop, which leaves the logger's loop about one second to finish.
 */
using PRIVONOR.Core.Messaging;
using PRIVONOR.Configuration;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Serilog;
using Spring.Data.NHibernate;
using Spring.Transaction.Support;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TestMessage = WebClient.Core.Core.TestMessage;

namespace WebClient.Core.Core;

public class NHibernateRabbitHealthCheckDiag : IHealthCheck
{
    private static readonly ILogger Log = Serilog.Log.ForContext<NHibernateRabbitHealthCheckDiag>();
    private readonly string _key;

    public NHibernateRabbitHealthCheckDiag(string key = "MOBILE_HCHECK")
    {
        _key = key;
    }

    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context,
        CancellationToken cancellationToken = default)
    {
        // Declared outside the try so that finally can stop it. It stays null only if the
        // constructor throws.
        HealthCheckLogger logger = null;
        try
        {
            // Constructing the logger starts its background loop and, after five seconds, its
            // database diagnostics.
            logger = new HealthCheckLogger(Log);      

            logger.Log("Health check started");

            var dao = ServiceLocator.Locator.Get<IHibernateDaoSupportImpl>("HibernateDaoSupportImpl");
            var sidao = ServiceLocator.Locator.Get<IDao<SysInfo>>("SysInfoDao");
            var tmngr = ServiceLocator.Locator.Get<HibernateTransactionManager>("transactionManager");
            var bus = ServiceLocator.Locator.Get<IMessageBusManager>("BusManager");

            var td = new DefaultTransactionDefinition
                {PropagationBehavior = Spring.Transaction.TransactionPropagation.Required};
            var ts = tmngr.GetTransaction(td);

            logger.Log("Transaction obtained");
            Log.Debug("Transaction obtained");

            try
            {
                SetData(_key, DateTime.Now.ToString("s"), dao, sidao);

                logger.Log("SQL set date");

                bus.Bus.Publish(new TestMessage());

                logger.Log("Message published");
            }
            catch (Exception ex)
            {
                // Inner failures roll back and return the exception message. The outer catch below
                // is reached only for errors outside this block.
                tmngr.Rollback(ts);

                Log.Error(ex, "Health check FAILED");

                return Task.FromResult(HealthCheckResult.Unhealthy(ex.Message));
            }

            tmngr.Commit(ts);

            logger.Log("Transaction committed");

            Log.Debug("Transaction committed");

            return Task.FromResult(HealthCheckResult.Healthy());
        }
        catch
        {
            // Errors caught here give Unhealthy with no description, and the exception is not
            // logged.
            Log.Error("Health check FAILED");

            return Task.FromResult(HealthCheckResult.Unhealthy());
        }
        finally
        {
            logger?.Stop();
        }
    }

    /// <summary>
    /// Same logic as the copy in NHibernateRabbitHealthCheck. It saves only when the key is missing
    /// or its value changed, so a change to one copy does not reach the other.
    /// </summary>
    private static void SetData(string key, string value, IHibernateDaoSupportImpl dao, IDao<SysInfo> sidao)
    {
        SysInfo data = dao.GetQuery<SysInfo>().FirstOrDefault(x => x.Key == key);
        Log.Debug("Fetched data");
        if (data == null)
        {
            data = new SysInfo {Key = key, Value = value};
        }
        else
        {
            if (data.Value == value)
                return;
            data.Value = value;
        }

        sidao.Save(data);
        Log.Debug("Data saved");
    }
    
}
