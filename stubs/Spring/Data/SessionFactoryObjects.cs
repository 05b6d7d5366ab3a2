// Stand-in for Spring.Data.Common (IDbProvider, DbProviderFactoryObject), Spring.Data.NHibernate.LocalSessionFactoryObject,
// Spring.Data.NHibernate.Bytecode.ProxyFactoryFactory and Spring.Dao.Attributes.PersistenceExceptionTranslationPostProcessor
// (Spring.Data, Spring.Data.NHibernate): the NHibernate session factory is configured from the bound properties and
// built by NHibernate itself.
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Event;
using Spring.Data.Common;
using Spring.Objects.Factory;

namespace Spring.Data.Common
{
    /// <summary>The database a session factory and transaction manager work against.</summary>
    public interface IDbProvider
    {
        string ConnectionString { get; set; }
    }

    /// <summary>Hands out the IDbProvider for a provider name and connection string.</summary>
    public class DbProviderFactoryObject : IFactoryObject
    {
        private IDbProvider _provider;

        public string Provider { get; set; }

        public string ConnectionString { get; set; }

        object IFactoryObject.GetObject() => _provider ??= new DbProvider(Provider, ConnectionString);

        Type IFactoryObject.ObjectType => typeof(IDbProvider);

        bool IFactoryObject.IsSingleton => true;

        private sealed class DbProvider(string name, string connectionString) : IDbProvider
        {
            public string Name { get; } = name;

            public string ConnectionString { get; set; } = connectionString;
        }
    }
}

namespace Spring.Data.NHibernate
{
    /// <summary>Builds the NHibernate session factory handed out under this object's name.</summary>
    public class LocalSessionFactoryObject : IFactoryObject, IDisposable
    {
        private ISessionFactory _sessionFactory;

        public IDbProvider DbProvider { get; set; }

        public IDictionary<string, string> HibernateProperties { get; set; } = new Dictionary<string, string>();

        /// <summary>Listener per NHibernate event type name (e.g. "Save", "PostLoad"); each replaces the default listener.</summary>
        public IDictionary<string, object> EventListeners { get; set; }

        public IInterceptor EntityInterceptor { get; set; }

        public bool ExposeTransactionAwareSessionFactory { get; set; }

        protected virtual void PostProcessConfiguration(Configuration config)
        {
        }

        object IFactoryObject.GetObject() => _sessionFactory ??= BuildSessionFactory();

        Type IFactoryObject.ObjectType => typeof(ISessionFactory);

        bool IFactoryObject.IsSingleton => true;

        private ISessionFactory BuildSessionFactory()
        {
            var config = new Configuration();
            var properties = new Dictionary<string, string>(HibernateProperties ?? new Dictionary<string, string>());
            // Spring's assemblies are this one here: a type named in one of them ("..., Spring.Data.NHibernate5") is taken from it.
            foreach (var (key, value) in properties.ToList())
                if (value?.Split(',') is [var typeName, var assembly] && assembly.Trim().StartsWith("Spring.")
                    && typeof(LocalSessionFactoryObject).Assembly.GetType(typeName.Trim()) is { } type)
                    properties[key] = type.AssemblyQualifiedName;
            // set one by one: a key already in NHibernate's global properties (027 puts proxyfactory.factory_class there) is replaced
            foreach (var (key, value) in properties)
                config.SetProperty(key, value);
            if (DbProvider != null)
                config.SetProperty(global::NHibernate.Cfg.Environment.ConnectionString, DbProvider.ConnectionString);
            if (ExposeTransactionAwareSessionFactory)
                config.SetProperty(global::NHibernate.Cfg.Environment.CurrentSessionContextClass, typeof(SpringSessionContext).AssemblyQualifiedName);
            if (EntityInterceptor != null) config.SetInterceptor(EntityInterceptor);
            foreach (var (eventName, listener) in EventListeners ?? new Dictionary<string, object>())
                config.SetListener(Enum.Parse<ListenerType>(eventName, true), listener);
            PostProcessConfiguration(config);
            return config.BuildSessionFactory();
        }

        public void Dispose()
        {
            _sessionFactory?.Dispose();
        }
    }
}

namespace Spring.Data.NHibernate.Bytecode
{
    /// <summary>The proxy factory factory named in the session factory settings; NHibernate's static proxies do the work.</summary>
    public class ProxyFactoryFactory : global::NHibernate.Bytecode.StaticProxyFactoryFactory
    {
    }
}

namespace Spring.Dao.Attributes
{
    /// <summary>Would translate data-access exceptions of [Repository] classes; no class in the program carries it.</summary>
    public class PersistenceExceptionTranslationPostProcessor
    {
    }
}
