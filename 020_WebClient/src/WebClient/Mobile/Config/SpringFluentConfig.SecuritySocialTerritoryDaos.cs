/*
 * Registers named DAO and query-builder objects for the security, social and territory-management
 * areas in a Spring.NET context, using the fluent ContextRegistrations API. Most DAOs take only
 * the shared session factory, by name. The two query builders registered in Init_dao_social are
 * looked up again by Init_dao_tm through nameof. The counter DAOs therefore need both methods to
 * have added their definitions before the context creates them.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Spring.Context;
using Spring.FluentContext.BuildingStages;
using static Spring.FluentContext.ContextRegistrations;
using Spring.FluentContext;
using Dalnetix.Common.Dao.Hibernate;
using Dalnetix.Security.Dao.Hibernate;
using Dalnetix.Social.Service.Dao;
using Dalnetix.TerritoryManagement.Dao.Hibernate;

namespace WebClient.Mobile.Config
{
	public partial class SpringFluentConfig
	{
		/// <summary>
		/// Every DAO here binds SessionFactory by the name "NHibernateSessionFactory"; that object
		/// must be registered under exactly this name before the context resolves these objects.
		/// </summary>
		public static void Init_dao_security(IConfigurableApplicationContext ctx)
		{
			// Other beans reach this DAO through its registration name; the generic type only
			// chooses the class that is created.
			ContextRegistrations.RegisterNamed<AppInstanceDao>(ctx, "AppInstanceDao")
				.BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory)
				.ToRegistered("NHibernateSessionFactory");
			ContextRegistrations.RegisterNamed<AppInstanceDetailsDao>(ctx, "AppInstanceDetailsDao")
				.BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory)
				.ToRegistered("NHibernateSessionFactory");
			ContextRegistrations.RegisterNamed<UserAppInstanceDao>(ctx, "UserAppInstanceDao")
				.BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory)
				.ToRegistered("NHibernateSessionFactory");
			ContextRegistrations.RegisterNamed<LoginHistoryDao>(ctx, "LoginHistoryDao")
				.BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory)
				.ToRegistered("NHibernateSessionFactory");

			// DataOwnerCacheDao and DataOwnerDao are separate beans, each with its own
			// SessionFactory binding to the same named factory.
			ContextRegistrations.RegisterNamed<DataOwnerCacheDao>(ctx, "DataOwnerCacheDao")
				.BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory)
				.ToRegistered("NHibernateSessionFactory");

			ContextRegistrations.RegisterNamed<DataOwnerDao>(ctx, "DataOwnerDao")
				.BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory)
				.ToRegistered("NHibernateSessionFactory");
		}

		/// <summary>
		/// The query builders get only the security service, not a session factory, so they hold no
		/// database session of their own.
		/// </summary>
		public static void Init_dao_social(IConfigurableApplicationContext ctx)
		{
			// Unlike the query builders below, both message DAOs take the session factory.
			ContextRegistrations.RegisterNamed<MessageDao>(ctx, "MessageDao")
				.BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory)
				.ToRegistered("NHibernateSessionFactory");

			ContextRegistrations.RegisterNamed<MessageResultDao>(ctx, "MessageResultDao")
				.BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory)
				.ToRegistered("NHibernateSessionFactory");

			// This string equals nameof(PersonWithMessagesQueryBuilder), which Init_dao_tm uses as
			// the reference. Renaming only the class or only this string leaves
			// WorkplaceWithCountersDao pointing at a name that is not registered.
			ContextRegistrations.RegisterNamed<PersonWithMessagesQueryBuilder>(ctx, "PersonWithMessagesQueryBuilder")
				.BindProperty<ISecurityService>(x => x.SecurityService)
				.ToRegistered("SecurityService");

			// InstitutionWithCountersDao finds this bean through
			// nameof(InstitutionWithMessagesQueryBuilder), the same pairing as above.
			ContextRegistrations.RegisterNamed<InstitutionWithMessagesQueryBuilder>(ctx, "InstitutionWithMessagesQueryBuilder")
				.BindProperty<ISecurityService>(x => x.SecurityService)
				.ToRegistered("SecurityService");
		}

		/// <summary>
		/// Workplace and institution counter DAOs differ only in which query builder fills
		/// MessagesSubQueryBuilder; swapping the two names would make each count messages against
		/// the other's records.
		/// </summary>
		public static void Init_dao_tm(IConfigurableApplicationContext ctx)
		{
			// DBSettingsProvider is registered in Init_services under the key MOBILE_DB_SETTINGS,
			// so this DAO also needs that method to have run.
			ContextRegistrations.RegisterNamed<WorkplaceWithCountersDao>(ctx, "WorkplaceWithCountersDao")
				.BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory)
				.ToRegistered("NHibernateSessionFactory")
				.BindProperty<ISettingsProvider<Dalnetix.Common.Service.Contract.Settings.DBSettings>>(x => x.DBSettings)
				.ToRegistered("DBSettingsProvider")
				.BindProperty<IDetachedCriteriaBuilder>(x => x.MessagesSubQueryBuilder)
				.ToRegistered(nameof(PersonWithMessagesQueryBuilder));

			// It has the same three bindings as the workplace DAO; only the subquery builder name
			// differs.
			ContextRegistrations.RegisterNamed<InstitutionWithCountersDao>(ctx, "InstitutionWithCountersDao")
				.BindProperty<NHibernate.ISessionFactory>(x => x.SessionFactory)
				.ToRegistered("NHibernateSessionFactory")
				.BindProperty<ISettingsProvider<Dalnetix.Common.Service.Contract.Settings.DBSettings>>(x => x.DBSettings)
				.ToRegistered("DBSettingsProvider")
				.BindProperty<IDetachedCriteriaBuilder>(x => x.MessagesSubQueryBuilder)
				.ToRegistered(nameof(InstitutionWithMessagesQueryBuilder));
		}
	}
}
