/*
 * Builds one NHibernate session factory for the SQL Server database named by the "Default"
 * connection string, and opens sessions from it. The static Instance property creates a manager on
 * its first read and keeps it; its setter lets another instance, such as a subclass, take its
 * place. The factory is built only once, in the constructor, so every session shares its mappings
 * and settings. GetSession opens a new session on each call and is virtual, so subclasses can
 * choose to reuse sessions instead.
 */
using PRIVONOR.Configuration;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using NHibernate;
using NHibernate.Context;
using NHibernate.Driver;

namespace Welvolor.SalesDataProcessor.Service.Factory
{
    public class SdpSessionManager
    {
        private static SdpSessionManager _instance;

        /// <summary>
        ///     Singleton, static access to session manager
        /// </summary>
        public static SdpSessionManager Instance { get { return _instance ?? (_instance = new SdpSessionManager()); } set { _instance = value; } }

        #region * ** * Session factory property and methods * ** *
        /// <summary>
        ///     NHibernate session factory property
        /// </summary>
        public ISessionFactory Factory { get; }
        #endregion


        #region * ** * Constructors * ** *
        /// <summary>
        ///     Constructor, build session factory with proper configuration
        /// </summary>
        protected SdpSessionManager()
        {
            var persistenceConfigurer = MsSqlConfiguration.MsSql2012
                .ConnectionString(AppConfiguration.GetConnectionString("Default")).Driver<MicrosoftDataSqlClientDriver>();

            Factory = Fluently.Configure()
                .Database(persistenceConfigurer)
                .Mappings(m =>
                {
                    // Takes every fluent class map from the assembly that holds ReportFileMap and
                    // turns lazy loading off, so references load together with their owners.
                    m.FluentMappings
                        .AddFromAssemblyOf<Dao.Hibernate.ReportFileMap>()
                        .Conventions.Add(FluentNHibernate.Conventions.Helpers.DefaultLazy.Never());
                })
                .CurrentSessionContext<AsyncLocalSessionContext>()
                .BuildSessionFactory();
        }
        #endregion

        #region * ** * GetSession method implementation * ** *
        /// <summary>
        ///     Open new session from session factory
        /// </summary>
        /// <returns>NHibernate session</returns>
        public virtual ISession GetSession()
        {
            return Factory.OpenSession();
        }
        #endregion
    }
}
