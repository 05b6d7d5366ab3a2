/*
 * Provides NHibernate helpers for sessions, entity proxies, UTC parameter binding and
 * Spring-managed transactions. Utils unwraps proxies through the session factory found by the
 * service locator, and checks an entity's exact persistent class. UtcDateTimeTypeWithConversion
 * writes DateTime parameters to SQL Server as UTC. SessionExtensions compares an entity's current
 * values with its loaded or stored state to report changed properties with their old values. It
 * also runs synchronous or asynchronous work inside a transaction that joins an existing one or
 * starts a new one.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Criterion;
using NHibernate.Engine;
using NHibernate.Linq;
using NHibernate.Persister.Entity;
using NHibernate.Transform;
using NHibernate.Type;
using Serilog;
using Spring.Context;
using Spring.Data.NHibernate;
using Spring.Transaction.Support;
using FetchMode = NHibernate.FetchMode;
using Type = System.Type;
using Dalnetix.Core;
using Order = NHibernate.Criterion.Order;

namespace Dalnetix.Core.Dao.Hibernate
{
    public static class Utils
    {
        /// <summary>
        /// Resolves the factory registered as "NHibernateSessionFactory" and asks that session's
        /// persistence context for the object behind a proxy, cast to T.
        /// </summary>
        public static T InitializeAndUnproxy<T>(this object entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("Entity passed for initialization is null");
            }

            ISessionFactory sessionFactory = Dalnetix.Core.ServiceLocator.Locator.Get<ISessionFactory>(
                "NHibernateSessionFactory");
            // Passing true lets Spring create a session when none is bound to the current context.
            ISessionImplementor sessionImplementor = SessionFactoryUtils.DoGetSession(sessionFactory, true).GetSessionImplementation();
            return (T)sessionImplementor.PersistenceContext.Unproxy(entity);
        }


        /// <summary>
        /// The real persistent class is compared with T, so a proxy of T counts as a match and a
        /// subclass of T does not.
        /// </summary>
        public static bool IsExactly<T>(object entity)
        {
            return NHibernateUtil.GetClass(entity) == typeof(T);
        }
    }

    public interface IDetachedCriteriaBuilder
    {
        DetachedCriteria BuildDetachedCriteria(object data);
    }

    public class UtcDateTimeTypeWithConversion : UtcDateTimeType
    {
        /// <summary>
        /// Binds the value as a UTC SqlDbType.DateTime; the parameter must be a
        /// Microsoft.Data.SqlClient parameter, or the cast throws.
        /// </summary>
        public override void Set(DbCommand st, object value, int index, ISessionImplementor session)
        {
            DateTime dateTime = (DateTime)value;
            // Local and Unspecified kinds are shifted by the local offset, and a Utc value passes
            // unchanged.
            DateTime utcValue = dateTime.ToUniversalTime();
            var param = (Microsoft.Data.SqlClient.SqlParameter)st.Parameters[index];
            param.SqlDbType = System.Data.SqlDbType.DateTime;
            param.Value = utcValue;
        }
    }

    public static class SessionExtensions
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(SessionExtensions));

        
        /// <summary>
        /// Returns a map from each changed property name to its old value, and an empty map when
        /// nothing changed or no stored row exists.
        /// </summary>
        public static Dictionary<string, object> GetDirtyProperties(this ISession session, object entity, object entityId)
        {
            ISessionImplementor sessionImpl = session.GetSessionImplementation();

            EntityEntry entry = sessionImpl.PersistenceContext.GetEntry(entity);
            if (entry == null)
            {
                var proxied = entity as NHibernate.Proxy.INHibernateProxy;
                if (proxied != null)
                {
                    var target = sessionImpl.PersistenceContext.Unproxy(proxied);
                    entry = sessionImpl.PersistenceContext.GetEntry(target);
                }
            }
            object[] oldValues;
            IEntityPersister persister;
            string entityName;
            // When the instance is untracked, the old values come from the row loaded with
            // session.Get for entityId.
            if (entry == null)
            {
                var t = entity.GetType();
                var storedEntity = session.Get(t, entityId);
                if (storedEntity == null)
                    return new Dictionary<string, object>();
                persister = sessionImpl.Factory.GetEntityPersister(t.FullName);
                oldValues = persister.GetPropertyValues(storedEntity);
            }
            else
            {
                // A tracked entry supplies the values that were loaded from the database.
                oldValues = entry.LoadedState;
                entityName = entry.EntityName;
                persister = sessionImpl.Factory.GetEntityPersister(entityName);
            }
            object[] currentValues = persister.GetPropertyValues(entity);
            int[] dirtyPropertiesIndices = persister.FindDirty(currentValues, oldValues, entity, sessionImpl);
            // FindDirty returns null rather than an empty array when no property differs.
            if (dirtyPropertiesIndices == null)
                return new Dictionary<string, object>();
                
            // For example, Name changed from "A" to "B" gives {"Name": "A"}, the old value and not
            // the new one.
            Dictionary<string, object> dirtyProperties = dirtyPropertiesIndices
                .ToDictionary(i => persister.PropertyNames[i], i => oldValues[i]);
                
            return dirtyProperties;
        }


        /// <summary>
        /// The token is only handed to work; commit happens only after work completes without
        /// throwing.
        /// </summary>
        public static async Task RunInTransaction(this HibernateTransactionManager transactionManager,
            Func<CancellationToken, Task> work, CancellationToken ct)
        {
            Spring.Transaction.ITransactionStatus transactionStatus = null;
            try
            {
                // Required propagation joins a transaction already active in this context, or
                // starts one if none exists.
                transactionStatus = transactionManager.GetTransaction(new DefaultTransactionDefinition()
                    { PropagationBehavior = Spring.Transaction.TransactionPropagation.Required });

                // ConfigureAwait(false) means the commit need not resume on the captured
                // synchronization context.
                await work(ct).ConfigureAwait(false);

                transactionManager.Commit(transactionStatus);
            }
            catch
            {
                // If GetTransaction itself failed, there is nothing to roll back and the exception
                // is simply rethrown.
                if (transactionStatus != null)
                    transactionManager.Rollback(transactionStatus);

                throw;
            }
        }

        /// <summary>
        /// Synchronous counterpart with the same join-or-start, commit and rollback-then-rethrow
        /// behaviour.
        /// </summary>
        public static void RunInTransaction(this HibernateTransactionManager transactionManager, Action work)
        {
            Spring.Transaction.ITransactionStatus transactionStatus = null;
            try
            {
                transactionStatus = transactionManager.GetTransaction(new DefaultTransactionDefinition()
                    { PropagationBehavior = Spring.Transaction.TransactionPropagation.Required });

                work();

                transactionManager.Commit(transactionStatus);
            }
            catch
            {
                if (transactionStatus != null)
                    transactionManager.Rollback(transactionStatus);

                throw;
            }
        }
    }

   

}
