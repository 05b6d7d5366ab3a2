/*
 * Reports health by writing a timestamp row to the SysInfo table and publishing a test message on
 * the bus, both inside one Spring-managed NHibernate transaction. If either step throws, the
 * transaction is rolled back and the check is Unhealthy with the exception message. Otherwise it
 * commits and reports Healthy.
 */
using Microsoft.Extensions.Diagnostics.HealthChecks;
using PRIVONOR.Core.Messaging;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Serilog;
using Spring.Data.NHibernate;
using Spring.Transaction.Support;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace WebClient.Core.Core;

public class NHibernateRabbitHealthCheck : IHealthCheck
{
    private static readonly ILogger Log = Serilog.Log.ForContext<NHibernateRabbitHealthCheck>();
    private readonly string _key;

    /// <summary>
    /// The SysInfo key whose value the check overwrites on each run.
    /// </summary>
    public NHibernateRabbitHealthCheck(string key = "MOBILE_HCHECK")
    {
        _key = key;
    }

    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = new CancellationToken())
    {
        var dao = ServiceLocator.Locator.Get<IHibernateDaoSupportImpl>("HibernateDaoSupportImpl");
        var sidao = ServiceLocator.Locator.Get<IDao<SysInfo>>("SysInfoDao");
        var tmngr = ServiceLocator.Locator.Get<HibernateTransactionManager>("transactionManager");
        var bus = ServiceLocator.Locator.Get<IMessageBusManager>("BusManager");

        // Required joins a transaction already open on this thread, or starts a new one.
        var td = new DefaultTransactionDefinition {PropagationBehavior = Spring.Transaction.TransactionPropagation.Required};
        var ts = tmngr.GetTransaction(td);

        Log.Debug("Transaction obtained");

        try
        {
            // The "s" format gives local time to the second as yyyy-MM-ddTHH:mm:ss.
            SetData(_key, DateTime.Now.ToString("s"), dao, sidao);
            bus.Bus.Publish(new TestMessage());   
        }
        catch (Exception ex)
        {
            tmngr.Rollback(ts);

            Log.Error(ex, "Health check FAILED");

            return Task.FromResult(HealthCheckResult.Unhealthy(ex.Message));
        }

        // Commit is outside the try, so an exception thrown by the commit reaches the caller
        // instead of becoming Unhealthy.
        tmngr.Commit(ts);

        Log.Debug("Transaction committed");

        return Task.FromResult(HealthCheckResult.Healthy());
    }

    /// <summary>
    /// Inserts the key if it is absent and updates it if its value differs. Two runs within the
    /// same second find an equal value and skip the save.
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

public class TestMessage : BasicMessage
{
    /// <summary>
    /// The topic is fixed, and assignments to it are ignored.
    /// </summary>
    public override string Topic
    {
        get => "test.publish";
        set { }
    }
}
