// Stand-in for Spring.Data.NHibernate.Support.HibernateDaoSupport / SessionScope / SessionScopeSettings and
// Spring.Data.NHibernate.Generic.Support.HibernateDaoSupport (Spring.Data.NHibernate): DAOs get the session of the
// current transaction or scope; a scope keeps one session open and bound until it is closed.
using System;
using NHibernate;

namespace Spring.Data.NHibernate.Support
{
    public abstract class HibernateDaoSupport
    {
        public ISessionFactory SessionFactory { get; set; }

        /// <summary>The current session, opened when none is bound.</summary>
        public ISession Session => DoGetSession(true);

        protected ISession DoGetSession(bool allowCreate = true) => SessionFactoryUtils.DoGetSession(SessionFactory, allowCreate);
    }

    public static class SessionScopeSettings
    {
        public static readonly FlushMode FLUSHMODE_DEFAULT = FlushMode.Manual;
    }

    /// <summary>Binds one session to the current logical thread between Open and Close.</summary>
    public class SessionScope : IDisposable
    {
        private readonly ISessionFactory _sessionFactory;
        private readonly IInterceptor _entityInterceptor;
        private readonly FlushMode _flushMode;

        /// <summary>The session this scope bound, kept per logical thread so one scope can serve concurrent flows.</summary>
        private SessionHolder _holder
        {
            get => Spring.Threading.LogicalThreadContext.GetData(Key) as SessionHolder;
            set
            {
                if (value == null) Spring.Threading.LogicalThreadContext.FreeNamedDataSlot(Key);
                else Spring.Threading.LogicalThreadContext.SetData(Key, value);
            }
        }

        private string Key => "Spring.SessionScope#" + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public SessionScope(ISessionFactory sessionFactory, bool open)
            : this(sessionFactory, null, true, SessionScopeSettings.FLUSHMODE_DEFAULT, open)
        {
        }

        public SessionScope(ISessionFactory sessionFactory, IInterceptor entityInterceptor, bool singleSession, FlushMode defaultFlushMode, bool open)
        {
            _sessionFactory = sessionFactory ?? throw new ArgumentNullException(nameof(sessionFactory));
            _entityInterceptor = entityInterceptor;
            _flushMode = defaultFlushMode;
            if (open) Open();
        }

        public bool IsOpen => _holder != null;

        /// <summary>Opens and binds a session unless one is already bound (then that one is used).</summary>
        public void Open()
        {
            if (_holder != null || SessionHolder.Get(_sessionFactory) != null) return;
            var session = _entityInterceptor == null
                ? _sessionFactory.OpenSession()
                : _sessionFactory.WithOptions().Interceptor(_entityInterceptor).OpenSession();
            session.FlushMode = _flushMode;
            _holder = new SessionHolder { Session = session };
            SessionHolder.Bind(_sessionFactory, _holder);
        }

        public void Close()
        {
            if (_holder == null) return;
            if (ReferenceEquals(SessionHolder.Get(_sessionFactory), _holder)) SessionHolder.Unbind(_sessionFactory);
            var session = _holder.Session;
            _holder = null;
            session.Dispose();
        }

        public void Dispose() => Close();
    }
}

namespace Spring.Data.NHibernate.Generic.Support
{
    public abstract class HibernateDaoSupport : Spring.Data.NHibernate.Support.HibernateDaoSupport
    {
    }
}
