// Stand-in for Spring.Data.NHibernate.HibernateTransactionManager and SessionFactoryUtils (Spring.Data.NHibernate):
// an NHibernate session bound to the current logical thread (Spring.Threading.LogicalThreadContext) per session
// factory, transactions begun on it, joined when one is already running (Required) or run apart (RequiresNew),
// committed or rolled back by NHibernate.
using System;
using System.Data;
using System.Runtime.CompilerServices;
using NHibernate;
using NHibernate.Context;
using NHibernate.Engine;
using Spring.Data.Common;
using Spring.Threading;
using Spring.Transaction;
using Spring.Transaction.Support;

namespace Spring.Data.NHibernate
{
    /// <summary>The session bound to the current logical thread for one session factory.</summary>
    internal sealed class SessionHolder
    {
        public ISession Session;
        public ITransaction Transaction;
        public bool RollbackOnly;

        private static string Key(ISessionFactory factory) => "Spring.Data.NHibernate.SessionHolder#" + RuntimeHelpers.GetHashCode(factory);

        public static SessionHolder Get(ISessionFactory factory) => LogicalThreadContext.GetData(Key(factory)) as SessionHolder;

        public static void Bind(ISessionFactory factory, SessionHolder holder) => LogicalThreadContext.SetData(Key(factory), holder);

        public static void Unbind(ISessionFactory factory) => LogicalThreadContext.FreeNamedDataSlot(Key(factory));
    }

    public static class SessionFactoryUtils
    {
        /// <summary>The session bound to the current logical thread; else a new one when allowCreate, else an error.</summary>
        public static ISession DoGetSession(ISessionFactory sessionFactory, bool allowCreate)
        {
            if (sessionFactory == null) throw new ArgumentNullException(nameof(sessionFactory));
            var holder = SessionHolder.Get(sessionFactory);
            if (holder?.Session is { IsOpen: true } session) return session;
            if (!allowCreate)
                throw new HibernateException("No Hibernate Session bound to thread, and configuration does not allow creation of non-transactional one here");
            return sessionFactory.OpenSession();
        }
    }

    /// <summary>NHibernate's current_session_context_class when the session factory is exposed transaction-aware.</summary>
    internal sealed class SpringSessionContext : ICurrentSessionContext
    {
        private readonly ISessionFactoryImplementor _factory;

        public SpringSessionContext(ISessionFactoryImplementor factory)
        {
            _factory = factory;
        }

        public ISession CurrentSession() => SessionFactoryUtils.DoGetSession(_factory, false);
    }

    public class HibernateTransactionManager : IPlatformTransactionManager
    {
        public ISessionFactory SessionFactory { get; set; }

        public IDbProvider DbProvider { get; set; }

        /// <summary>
        /// Stored but never read by this stub, so no transaction synchronizations run, unlike
        /// Spring.NET, where Always makes the manager run the synchronizations registered for each
        /// transaction.
        /// </summary>
        public TransactionSynchronizationState TransactionSynchronization { get; set; } = TransactionSynchronizationState.Always;

        public ITransactionStatus GetTransaction(ITransactionDefinition definition)
        {
            definition ??= new DefaultTransactionDefinition();
            var existing = SessionHolder.Get(SessionFactory);
            // Only Required joins a running transaction, and every other propagation value begins
            // a new one. In Spring.NET, Mandatory throws when no transaction is running, Never
            // throws when one is, and NotSupported runs without a transaction.
            if (existing?.Transaction is { IsActive: true } && definition.PropagationBehavior == TransactionPropagation.Required)
                return new Status(existing, false, false, null, existing.Session.FlushMode);

            SessionHolder suspended = null;
            if (existing?.Transaction != null)
            {
                suspended = existing;
                SessionHolder.Unbind(SessionFactory);
                existing = null;
            }

            var newSession = existing?.Session is not { IsOpen: true };
            var holder = newSession ? new SessionHolder() : existing;
            try
            {
                if (newSession) holder.Session = SessionFactory.OpenSession();
                var previousFlushMode = holder.Session.FlushMode;
                if (definition.ReadOnly) holder.Session.FlushMode = FlushMode.Manual;
                else if (previousFlushMode == FlushMode.Manual) holder.Session.FlushMode = FlushMode.Auto;
                holder.Transaction = definition.TransactionIsolationLevel == IsolationLevel.Unspecified
                    ? holder.Session.BeginTransaction()
                    : holder.Session.BeginTransaction(definition.TransactionIsolationLevel);
                holder.RollbackOnly = false;
                SessionHolder.Bind(SessionFactory, holder);
                return new Status(holder, true, newSession, suspended, previousFlushMode);
            }
            catch (Exception ex)
            {
                if (newSession) holder.Session?.Dispose();
                if (suspended != null) SessionHolder.Bind(SessionFactory, suspended);
                throw new CannotCreateTransactionException("Could not open Hibernate Session for transaction", ex);
            }
        }

        public void Commit(ITransactionStatus status)
        {
            if (((Status)status).LocalRollbackOnly)
            {
                Rollback(status);
                return;
            }
            var s = Complete(status);
            if (!s.IsNewTransaction) return;
            if (s.Holder.RollbackOnly)
            {
                Finish(s, false);
                // Spring.NET throws UnexpectedRollbackException for a transaction marked
                // rollback-only, and this stub throws InvalidOperationException.
                throw new InvalidOperationException("Transaction rolled back because it has been marked as rollback-only");
            }
            Finish(s, true);
        }

        public void Rollback(ITransactionStatus status)
        {
            var s = Complete(status);
            if (s.IsNewTransaction) Finish(s, false);
            else s.Holder.RollbackOnly = true;
        }

        private static Status Complete(ITransactionStatus status)
        {
            var s = (Status)status;
            // A second commit or rollback gives InvalidOperationException in this stub, and
            // IllegalTransactionStateException in Spring.NET.
            if (s.Completed)
                throw new InvalidOperationException("Transaction is already completed - do not call commit or rollback more than once per transaction");
            s.Completed = true;
            return s;
        }

        private void Finish(Status s, bool commit)
        {
            var holder = s.Holder;
            try
            {
                if (commit) holder.Transaction.Commit();
                else
                {
                    holder.Transaction.Rollback();
                    if (!s.IsNewSession) holder.Session.Clear();
                }
            }
            finally
            {
                holder.Transaction.Dispose();
                holder.Transaction = null;
                if (s.IsNewSession)
                {
                    SessionHolder.Unbind(SessionFactory);
                    holder.Session.Dispose();
                }
                else if (holder.Session.IsOpen) holder.Session.FlushMode = s.PreviousFlushMode;
                if (s.Suspended != null) SessionHolder.Bind(SessionFactory, s.Suspended);
            }
        }

        private sealed class Status(SessionHolder holder, bool isNewTransaction, bool isNewSession, SessionHolder suspended, FlushMode previousFlushMode)
            : ITransactionStatus
        {
            public SessionHolder Holder { get; } = holder;

            public bool IsNewTransaction { get; } = isNewTransaction;

            public bool IsNewSession { get; } = isNewSession;

            public SessionHolder Suspended { get; } = suspended;

            public FlushMode PreviousFlushMode { get; } = previousFlushMode;

            public bool Completed { get; set; }

            public bool LocalRollbackOnly { get; private set; }

            public void SetRollbackOnly() => LocalRollbackOnly = true;
        }
    }
}
