/*
 * Reports database health by writing a fresh GUID under a fixed SysInfo key inside a transaction.
 * CheckHealthAsync looks up the DAO objects and the transaction manager by name, opens or joins a
 * transaction and calls SetData. It commits on success, or rolls back and reports Unhealthy with
 * the exception message on failure. SetData reads the row through GetData, then creates or updates
 * it before saving.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.ServiceLocator;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Spring.Data.NHibernate;
using Spring.Transaction;
using Spring.Transaction.Support;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.Common.Dao.Hibernate.Monitoring
{
    public class NHibernateHealthCheck : IHealthCheck
    {
        /// <summary>
        /// Key of the SysInfo row used for probing; defaults to MOBILE_HCHECK.
        /// </summary>
        private readonly string _key;

        public NHibernateHealthCheck(string key = "MOBILE_HCHECK")
        {
            _key = key;
        }

        public async Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
        {
            var dao = Locator.Get<IHibernateDaoSupportImpl>("HibernateDaoSupportImpl");
            var sidao = Locator.Get<IDao<SysInfo>>("SysInfoDao");

            var manager = Locator.Get<HibernateTransactionManager>("transactionManager");
            var txdefinition = new DefaultTransactionDefinition
            {
                PropagationBehavior = TransactionPropagation.Required
            };

            // Required propagation joins a transaction already bound to the current context or
            // starts a new one.
            var txStatus = manager.GetTransaction(txdefinition);

            try
            {
                SetData(_key, Guid.NewGuid().ToString(), dao, sidao);
            }
            catch (Exception e)
            {
                // Any exception from reading or saving rolls the transaction back and becomes an
                // Unhealthy result.
                manager.Rollback(txStatus);
                return HealthCheckResult.Unhealthy(e.Message);
            }

            // Commit sits outside the try, so an exception thrown while committing reaches the
            // caller instead of producing an Unhealthy result.
            manager.Commit(txStatus);
            return HealthCheckResult.Healthy();
        }

        public SysInfo GetData(string key, IHibernateDaoSupportImpl dao)
        {
            // Returns null when no row has the key; with several matches, it returns the first one
            // the query yields.
            return dao.GetQuery<SysInfo>().Where(x => x.Key == key).FirstOrDefault();
        }

        public void SetData(string key, string value, IHibernateDaoSupportImpl dao, IDao<SysInfo> sidao)
        {
            var data = GetData(key, dao);
            if (data == null)
            {
                data = new SysInfo { Key = key, Value = value };
            }
            else
            {
                // Skips the save when the stored Value already equals the new value; since each
                // check passes a fresh GUID, this rarely happens.
                if (data.Value == value)
                    return;

                data.Data = value;
            }
            sidao.Save(data);
        }
    }

}
