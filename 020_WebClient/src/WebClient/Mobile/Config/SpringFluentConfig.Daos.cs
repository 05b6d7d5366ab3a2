/*
 * Sets up the NHibernate data layer inside a Spring.NET application context. It defines one
 * session factory, its event listeners and entity interceptor, a Hibernate transaction manager,
 * exception translation, and a long list of named data-access objects. Init_dao only adds object
 * definitions to ctx. Objects refer to each other by registered name, and the context resolves
 * those names when it creates the objects. As a result, each DAO's SessionFactory, the factory's
 * listeners and the transaction manager all end up pointing at the same NHibernateSessionFactory
 * object. The method also uses members of the partial SpringFluentConfig class
 * (AddTransactionAdvice, FluentMapping, DbUserPrefix, DbUserPrefixMap) and refers to names it does
 * not register itself, such as DbProvider and DBSettingsProvider.
 */
using Dalnetix.Audit.Dao.Hibernate;
using Dalnetix.Common.Dao.Hibernate;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Notification;
using Dalnetix.Resources.Dao.Hibernate;
using Dalnetix.Social.Service;
using Dalnetix.StateMachine;
using Dalnetix.Templates.Dao.Hibernate;
using Dalnetix.Validation.Service;
using NHibernate;
using NHibernate.Util;
using Spring.Context;
using Spring.Data.Common;
using Spring.Data.NHibernate;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using Spring.Transaction.Support;
using System.Collections.Generic;

namespace WebClient.Mobile.Config;

public partial class SpringFluentConfig
{
    /// <summary>
    /// Adds every persistence-related definition to ctx without creating any object. Because of
    /// that, a reference to a name that is not registered on the context does not fail here. It
    /// fails only when the context instantiates the object that holds the reference.
    /// </summary>
    public static void Init_dao(IConfigurableApplicationContext ctx)
    {
        // Points NHibernate's logging at Serilog before any session factory is defined, so
        // messages NHibernate writes while the factory is built and used go through Serilog. The
        // setting is static, so it applies to all NHibernate use in the process, not only to this
        // context.
        NHibernateLogger.SetLoggersFactory(new NHibernate.Logging.Serilog.SerilogLoggerFactory());

        AddTransactionAdvice(ctx);

        // The single session factory that the transaction manager and every DAO below reference by
        // the name NHibernateSessionFactory. Mappings come from the FluentMapping assemblies and
        // connections from the DbProvider object. The dialect and driver select SQL Server through
        // Microsoft.Data.SqlClient, with NHibernate.Spatial geography support. command_timeout 40
        // lets each ADO.NET command run 40 seconds before it fails with a timeout. max_fetch_depth
        // 3 limits outer-join fetching to three association hops: A→B→C→D can load in one query,
        // but a fourth link is fetched separately. ExposeTransactionAwareSessionFactory makes
        // GetCurrentSession return the session bound to the current Spring-managed transaction.
        ContextRegistrations
            .RegisterNamed<FluentHibernateLocalSessionFactoryObject>(ctx, "NHibernateSessionFactory")
            .BindProperty(x => x.DbProvider).ToRegistered("DbProvider")
            .BindProperty(x => x.FluentNhibernateMappingAssemblies).ToValue(FluentMapping)
            .BindProperty(x => x.HibernateProperties).ToValue(new Dictionary<string, string>
            {
                {"connection.provider", "NHibernate.Connection.DriverConnectionProvider"},
                {"connecton.provider", "NHibernate.Connection.DriverConnectionProvider"},
                {"dialect", "NHibernate.Spatial.Dialect.MsSql2012GeographyDialect,NHibernate.Spatial.MsSql"},
                {"connection.driver_class", "NHibernate.Driver.MicrosoftDataSqlClientDriver"},
                {"hibernate.max_fetch_depth", "3"},
                {"proxyfactory.factory_class", "Spring.Data.NHibernate.Bytecode.ProxyFactoryFactory, Spring.Data.NHibernate5"},
                {"command_timeout",  "40"}
            })
            .BindProperty(x => x.EventListeners).ToRegistered("NHibernateEventListeners")
            .BindProperty(x => x.EntityInterceptor).ToRegistered("dalnetixInterceptor")
            .BindProperty(x => x.ExposeTransactionAwareSessionFactory).ToValue(true);

        // Registered as a named object, not inline, so the Merge entry of the listener dictionary
        // below can point at this exact instance by reference. It is the only listener given both
        // DbUserPrefix and DbUserPrefixMap. The Save and Update listeners get just the prefix, and
        // PostLoad gets neither.
        ContextRegistrations
            .RegisterNamed<MergeEventListener>(ctx, "MergeEventListener")
            .BindProperty(x => x.UserPrefix).ToValue(DbUserPrefix)
            .BindProperty(x => x.UserPrefixMap).ToValue(DbUserPrefixMap);

        // Builds the dictionary that the session factory's EventListeners property resolves, keyed
        // by NHibernate event type name. Save and Update each get their own inline
        // SaveEventListener with DbUserPrefix, so the two events never share one listener object.
        // PostLoad gets an unconfigured PostLoadEventListener, and Merge reuses the named
        // MergeEventListener. The entries go in as constructor argument 0, typed
        // IDictionary<string, object>, so the context builds a Dictionary<string, object> already
        // holding these four entries.
        ContextRegistrations
            .RegisterNamed<Dictionary<string, object>>(ctx, "NHibernateEventListeners")
            .BindConstructorArg<IDictionary<string, object>>(0)
            .ToDictionary(d => d
                .Set(Def.Value<string>("PostLoad"), Def.Object<PostLoadEventListener>())
                .Set(Def.Value<string>("Save"), Def.Object<SaveEventListener>(l => l.BindProperty(x => x.UserPrefix).ToValue(DbUserPrefix)))
                .Set(Def.Value<string>("Update"), Def.Object<SaveEventListener>(l => l.BindProperty(x => x.UserPrefix).ToValue(DbUserPrefix)))
                .Set(Def.Value<string>("Merge"), Def.Reference<MergeEventListener>("MergeEventListener"))
            );


        // The entity interceptor bound to the session factory's EntityInterceptor property. It is
        // registered after the factory, which works because the factory holds only the name
        // dalnetixInterceptor until the context creates it. Renaming either side breaks the link.
        ContextRegistrations.RegisterNamed<DalnetixSessionInterceptor>(ctx, "dalnetixInterceptor");

        // Registered under byteCodeProvider. The session factory definition above does not bind
        // this object; it names the same type as a string in proxyfactory.factory_class, which
        // NHibernate resolves on its own.
        ContextRegistrations.RegisterNamed<Spring.Data.NHibernate.Bytecode.ProxyFactoryFactory>(ctx, "byteCodeProvider");

        // Transaction manager over the same session factory and the same DbProvider. This lets
        // ADO.NET work done through Spring's data-access support on DbProvider share a transaction
        // with the NHibernate session. OnActualTransaction registers transaction synchronizations
        // only while a real transaction is running. Scopes that run without one, such as Supports
        // propagation with no outer transaction, get no synchronization.
        ContextRegistrations.RegisterNamed<HibernateTransactionManager>(ctx, "transactionManager")
            .BindProperty(x => x.DbProvider).ToRegistered("DbProvider")
            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")
            .BindProperty(x => x.TransactionSynchronization).ToValue(TransactionSynchronizationState.OnActualTransaction);

        // Registered once under a default name. It wraps objects whose class carries Spring's
        // Repository attribute, so persistence exceptions thrown from them reach callers as
        // Spring's DataAccessException types. DAO classes without the attribute are left as they
        // are.
        ContextRegistrations.RegisterDefault<Spring.Dao.Attributes.PersistenceExceptionTranslationPostProcessor>(ctx);

        // From here on, each DAO is a named object whose usual wiring is just the shared session
        // factory. Consumers resolve DAOs by these names, not by class, so renaming a registration
        // breaks every reference to the old name.
        ContextRegistrations.RegisterNamed<DramerexTypeDao>(ctx, "DramerexTypeDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<DramerexTypeGroupDao>(ctx, "DramerexTypeGroupDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<UserDao>(ctx, "UserDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<UserDetailDao>(ctx, "UserDetailDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<PersonDao>(ctx, "PersonDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<PersonOrgUnitDao>(ctx, "PersonOrgUnitDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<PasswordExpirationDao>(ctx, "PasswordExpirationDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        // WorkplaceDao needs two more objects besides the session factory: the DBSettingsProvider
        // object and a messages sub-query builder. It is bound to PersonWithMessagesQueryBuilder
        // by name.
        ContextRegistrations.RegisterNamed<WorkplaceDao>(ctx, "WorkplaceDao")
            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")
            .BindProperty(x => x.DBSettings).ToRegistered("DBSettingsProvider")
            .BindProperty(x => x.MessagesSubQueryBuilder).ToRegistered("PersonWithMessagesQueryBuilder");

        // Wired like WorkplaceDao but with InstitutionWithMessagesQueryBuilder. Neither builder
        // nor DBSettingsProvider is registered in this method, so those names must exist on ctx by
        // the time these two DAOs are created.
        ContextRegistrations.RegisterNamed<InstitutionDao>(ctx, "InstitutionDao")
            .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")
            .BindProperty(x => x.DBSettings).ToRegistered("DBSettingsProvider")
            .BindProperty(x => x.MessagesSubQueryBuilder).ToRegistered("InstitutionWithMessagesQueryBuilder");

        ContextRegistrations.RegisterNamed<InstitutionUnitDao>(ctx, "InstitutionUnitDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<CatchmentPharmacyDao>(ctx, "CatchmentPharmacyDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<NoteDao>(ctx, "NoteDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<PersonNoteDao>(ctx, "PersonNoteDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<InstitutionNoteDao>(ctx, "InstitutionNoteDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ContactHourDao>(ctx, "ContactHourDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<AddressDao>(ctx, "AddressDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        // Entities without a dedicated DAO class get the generic HibernateDao<T> closed over the
        // entity type, here GeoUnit. Since many registrations share that one generic class, only
        // the registration name tells callers which entity a given object serves.
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.GeoUnit>>(ctx, "GeoUnitDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.GeoUnitType>>(ctx, "GeoUnitTypeDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<GeoUnitTreeDao>(ctx, "GeoUnitTreeDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.Specialization>>(ctx, "SpecializationDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.Position>>(ctx, "PositionDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ActivityDao>(ctx, "ActivityDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ActivityFileDao>(ctx, "ActivityFileDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ActivityAttachmentDao>(ctx, "ActivityAttachmentDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<CalendarActivityDao>(ctx, "CalendarActivityDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ActivityTypeRoleDao>(ctx, "ActivityTypeRoleDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<PrintTemplateRoleDao>(ctx, "PrintTemplateRoleDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ActivityTargetDao>(ctx, "ActivityTargetDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<PersonActivityTargetDao>(ctx, "PersonActivityTargetDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<InstitutionActivityTargetDao>(ctx, "InstitutionActivityTargetDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<SQLRunnerDao>(ctx, "SQLRunnerDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<DfValueDao>(ctx, "DfValueDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<PeriodDao>(ctx, "PeriodDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<QuestionaireDao>(ctx, "QuestionaireDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<OrgUnitDao>(ctx, "OrgUnitDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        // The registration name QnrResultDao differs from the entity type StdQnrResult, so callers
        // have to use this exact name to obtain the generic DAO for that entity.
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.StdQnrResult>>(ctx, "QnrResultDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.ActivityAttachment>>(ctx, "CLMPresentationDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ModuleSettingDao>(ctx, "ModuleSettingDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<UserExternalIdentityDao>(ctx, "UserExternalIdentityDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<BeGeoUnitDao>(ctx, "BeGeoUnitDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<DfItemDao>(ctx, "DfItemDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.DfGroupLink>>(ctx, "DfGroupLinkDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.DfGroup>>(ctx, "DfGroupDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.DfRight>>(ctx, "DfRightDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.UpRight>>(ctx, "UpRightDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        // UpValue is served by two registrations: UpValueDao uses its own class, while
        // UpValueRealDao on the next line is the generic HibernateDao<UpValue>. Which name a
        // caller resolves decides which DAO class it gets. UpValueBase has a separate generic DAO.
        ContextRegistrations.RegisterNamed<UpValueDao>(ctx, "UpValueDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.UpValue>>(ctx, "UpValueRealDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.UpValueBase>>(ctx, "UpValueBaseDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<UpItemDao>(ctx, "UpItemDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.UpGroup>>(ctx, "UpGroupDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.UpValueHistory>>(ctx, "UpValueHistoryDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.DfValueHistory>>(ctx, "DfValueHistoryDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<BrandDao>(ctx, "BrandDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<MoleculeDao>(ctx, "MoleculeDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ManufacturerDao>(ctx, "ManufacturerDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<PromotedProductGroupDao>(ctx, "PromotedProductGroupDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ProductGroupDao>(ctx, "ProductGroupDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ProductDao>(ctx, "ProductDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.ProductBatch>>(ctx, "ProductBatchDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ProductMoleculeDao>(ctx, "ProductMoleculeDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.ProductGroupItem>>(ctx, "ProductGroupItemDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<SequenceDao>(ctx, "SequenceDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ProductGroupSpecializationDao>(ctx, "ProductGroupSpecializationDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ExtraDataDao>(ctx, "ExtraDataDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        // The state machine DAOs are written with fully qualified type names from the StateMachine
        // namespaces. They still use the same session factory, so their work can take part in the
        // same Spring-managed transactions as the core entity DAOs.
        ContextRegistrations.RegisterNamed<Dalnetix.StateMachine.Dao.Hibernate.StateShiftDao>(ctx, "StateShiftDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.StateMachine.Domain.StateShiftRight>>(ctx, "StateShiftRightDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.StateMachine.Dao.Hibernate.StateRightDao>(ctx, "StateRightDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ProductPriceDao>(ctx, "ProductPriceDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.Group>>(ctx, "GroupDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<UserGroupDao>(ctx, "UserGroupDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<OrgUnitUsertypeGroupDao>(ctx, "OrgUnitUserTypeGroupDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.GroupRole>>(ctx, "GroupRoleDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.RoleDefinition>>(ctx, "RoleDefinitionDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<TargetGroupOrgUnitDao>(ctx, "TargetGroupOrgUnitDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<TargetGroupEditabilityDao>(ctx, "TargetGroupEditabilityDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.CLMPresentation>>(ctx, "CLMPresentationDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<CLMDataDao>(ctx, "CLMDataDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<CLMDataDefinitionDao>(ctx, "CLMDataDefinitionDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.SysInfo>>(ctx, "SysInfoDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ActivityTypeDetailDao>(ctx, "ActivityTypeDetailDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<TemplateStoreDao>(ctx, "TemplateStoreDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        // Audit header DAOs have their own classes, while the matching audit item entities use the
        // generic DAO. The token audit pair below follows the same split.
        ContextRegistrations.RegisterNamed<AuditHeaderDao>(ctx, "AuditHeaderDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Audit.Domain.AuditItem>>(ctx, "AuditItemDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<TokenAuditHeaderDao>(ctx, "TokenAuditHeaderDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Audit.Domain.TokenAuditItem>>(ctx, "TokenAuditItemDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<WebhookDao>(ctx, "WebhookDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<CalendarDao>(ctx, "CalendarDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<SettingDao>(ctx, "SettingDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<TranslationDao>(ctx, "TranslationDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        // Object001 comes from Dalnetix.Core.Domain rather than Common.Domain. The generic DAO
        // needs only that the type is mapped in the FluentMapping assemblies given to the session
        // factory.
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Core.Domain.Object001>>(ctx, "Object001Dao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<CurrencyDao>(ctx, "CurrencyDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ExchangeRateDao>(ctx, "ExchangeRateDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<AccountDao>(ctx, "AccountDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.AccountGeounit>>(ctx, "AccountGeounitDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<CostCenterDao>(ctx, "CostCenterDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<CcGroupDao>(ctx, "CcGroupDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.UserCostCenterRelation>>(ctx, "UserCostCenterRelationDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<RepManagerRelationDao>(ctx, "RepManagerRelationDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ActivityStateDao>(ctx, "ActivityStateDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ActivityStateLogDao>(ctx, "ActivityStateLogDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<DramerexTypeAssignmentDao>(ctx, "DramerexTypeAssignmentDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        // BinaryData has a dedicated DAO class, while LocalBinaryData on the next line is served
        // by the generic DAO under the name LocalBinaryDataDao.
        ContextRegistrations.RegisterNamed<BinaryDataDao>(ctx, "BinaryDataDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.LocalBinaryData>>(ctx, "LocalBinaryDataDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<StandardReportDao>(ctx, "StandardReportDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.License>>(ctx, "LicenseDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ChangeLogDao>(ctx, "ChangeLogDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ChangeLogColumnDao>(ctx, "ChangeLogColumnDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.PasswordPolicy>>(ctx, "PasswordPolicyDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<PasswordHistoryDao>(ctx, "PasswordHistoryDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<SalesDataDao>(ctx, "SalesDataDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.ChainOwner>>(ctx, "ChainOwnerDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        // The attachment DAOs for persons, notes, institutions and users are separate classes,
        // each registered under its own name with only the session factory bound.
        ContextRegistrations.RegisterNamed<PersonAttachmentDao>(ctx, "PersonAttachmentDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<NoteAttachmentDao>(ctx, "NoteAttachmentDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<InstitutionAttachmentDao>(ctx, "InstitutionAttachmentDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<InstitutionChainDao>(ctx, "InstitutionChainDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<UserAttachmentDao>(ctx, "UserAttachmentDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<HibernateDaoSupportImpl>(ctx, "HibernateDaoSupportImpl").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<CitizenshipDao>(ctx, "CitizenshipDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<PrintTemplateDao>(ctx, "PrintTemplateDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<SalesPlanDao>(ctx, "SalesPlanDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<CityDao>(ctx, "CityDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<StreetDao>(ctx, "StreetDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<LinkUserRelDao>(ctx, "LinkUserRelDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<LinkBeitypeRelDao>(ctx, "LinkBeitypeRelDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<LinkOrgUnitRelDao>(ctx, "LinkOrgUnitRelDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<AddressTagDao>(ctx, "AddressTagDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<UserTagDao>(ctx, "UserTagDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<Dalnetix.Core.Dao.Hibernate.HibernateDao<Dalnetix.Common.Domain.OrgUnitType>>(ctx, "OrgUnitTypeDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        // The CLM share, visited-link and presentation-version DAOs sit alongside CLMDataDao and
        // CLMDataDefinitionDao registered earlier. All of them read and write through the same
        // NHibernateSessionFactory.
        ContextRegistrations.RegisterNamed<CLMShareDao>(ctx, "CLMShareDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<CLMVisitedLinkDao>(ctx, "CLMVisitedLinkDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<CLMPresentationVersionDao>(ctx, "CLMPresentationVersionDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<CommentDao>(ctx, "CommentDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<CommentHistoryDao>(ctx, "CommentHistoryDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ClmCommentDao>(ctx, "ClmCommentDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<ClmCommentDispositionDao>(ctx, "ClmCommentDispositionDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<SearchConfigDao>(ctx, "SearchConfigDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        ContextRegistrations.RegisterNamed<UserSearchConfigDao>(ctx, "UserSearchConfigDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
        // Last registration. A new DAO follows the same shape: a name not used elsewhere in the
        // context, SessionFactory bound to NHibernateSessionFactory, and any further dependency
        // bound by registered name, as WorkplaceDao does.
        ContextRegistrations.RegisterNamed<OrgUnitSearchConfigDao>(ctx, "OrgUnitSearchConfigDao").BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory");
    }
}
