/*
 * Listens for cache evictions. When the evicted key is the model reader's cache key, it rebuilds
 * the cached model in the background inside an NHibernate transaction. The constructor subscribes
 * to ItemEvicted and Dispose unsubscribes, so the listener stays attached until it is disposed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core.ServiceLocator;
using Serilog;
using Spring.Data.NHibernate;
using Spring.Transaction;
using Spring.Transaction.Support;

namespace Dalnetix.StateMachine;

/// <summary>
/// Refreshes the cached state model when its cache entry is evicted.
/// </summary>
public class StateModelCacheRefreshListener : IDisposable
{
    private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<StateModelCacheRefreshListener>();

    private readonly ICachingModelReader _reader;
    private readonly IEvictableCacheService _cacheService;

    public StateModelCacheRefreshListener(ICachingModelReader reader, IEvictableCacheService cacheService)
    {
        _reader = reader;
        _cacheService = cacheService;
        _cacheService.ItemEvicted += OnItemEvicted;
    }

    private void OnItemEvicted(string key)
    {
        if (key != _reader.CacheKey)
        {
            return;
        }

        // Suppress the eviction handler thread's ExecutionContext
        // so Task.Run captures a clean context.
        using (ExecutionContext.SuppressFlow())
        {
            // The refresh runs on a thread-pool task that is not awaited, so the eviction handler
            // returns at once and does not wait for the reload.
            Task.Run(() =>
            {
                var txManager = Locator.Get<HibernateTransactionManager>("transactionManager");
                ITransactionStatus tx = null;

                try
                {
                    // Required propagation joins a transaction already bound to the thread or
                    // starts a new one.
                    tx = txManager.GetTransaction(new DefaultTransactionDefinition
                    {
                        PropagationBehavior = TransactionPropagation.Required,
                    });

                    _reader.RefreshCache();

                    txManager.Commit(tx);
                }
                catch (Exception exc)
                {
                    // tx stays null when GetTransaction itself threw, and then there is nothing to
                    // roll back.
                    if (tx != null)
                    {
                        txManager.Rollback(tx);
                    }

                    // The error is logged, not rethrown, so a failed refresh never reaches the
                    // eviction source.
                    Log.Error(exc, "Failed to refresh state model after cache eviction for key {Key}", key);
                }
            });
        }
    }

    public void Dispose()
    {
        _cacheService.ItemEvicted -= OnItemEvicted;
    }
}
