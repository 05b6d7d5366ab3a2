/*
 * Registers object definitions in a Spring.NET application context from code: AOP wiring that
 * caches and change-logs data-access objects, proxies that add transactions and call logging to
 * services, a hand-built transaction interceptor, the database provider and Rabbit placeholder
 * values. The methods only add definitions to the context they are given. Definitions refer to
 * each other by object name, and those names resolve when the objects are created. For example,
 * the "txPointcut" advisor in Init_aspects_logging needs the "transactionAdvice" definition that
 * AddTransactionAdvice registers. FluentMapping is computed once from app settings when the type
 * is initialised.
 */
using AopAlliance.Aop;
using PRIVONOR.Configuration;
using Dalnetix.Common.Dao;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Attributes;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Settings;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Server;
using Dalnetix.Core.Server.Logging;
using Dalnetix.Core.Values;
using Dalnetix.GrossToNet;
using Dalnetix.ModuleSettings;
using Dalnetix.Templates;
using Dalnetix.TOrder.Service;
using WebClient.Mobile.Queries;
using Dalnetix.Validation.Service;
using Dalnetix.Warehouse.Service;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using NHibernate.Tool.hbm2ddl;
using Serilog;
using Serilog.Events;
using Spring.Aop.Framework.AutoProxy;
using Spring.Aop.Support;
using Spring.Aspects.Cache;
using Spring.Context;
using Spring.Data.Common;
using Spring.FluentContext;
using Spring.Objects.Factory.Config;
using Spring.Objects.Factory.Support;
using Spring.Transaction.Config;
using Spring.Transaction.Interceptor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Runtime.InteropServices;
using System.Transactions;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Assembly names come from a comma-separated app setting with blank entries dropped, so
        /// "A,,B" yields ["A", "B"]. The default list below is used only when the setting is
        /// missing; a present but empty setting yields an empty array, not the defaults.
        /// </summary>
        public static string[] FluentMapping =
            System.Configuration.ConfigurationManager.AppSettings["BusinessProcessAssemblyToRegister"]?.Split(',')
            .Where(a => !string.IsNullOrWhiteSpace(a))
            .ToArray()
            // verwende default-array wenn appsetting nicht vorhanden
            ?? [.. new string[] {"Dalnetix.Consulting", "Dalnetix.Host.MIF", "Dalnetix.Host.AMP", "Dalnetix.Host.TOrder.Service",
                "Dalnetix.Host.WmsService", "Dalnetix.Host.ContraService", "Dalnetix.Host.KDCService", "Dalnetix.Host.KundenStammdatenService",
                "Dalnetix.Host.ProjektService" }];

        public static string DbUserPrefix = "";

        public static Dictionary<string, string> DbUserPrefixMap = new Dictionary<string, string>();

        public static void Init_aspects_logging(IConfigurableApplicationContext ctx)
        {
            ContextRegistrations.RegisterNamed<CacheAspect>(ctx, "CacheAspect");

            // Every object whose name ends in "Dao" is proxied with the cache aspect and the
            // change-log advisor, both looked up by the names registered in this method.
            ContextRegistrations.RegisterNamed<ObjectNameAutoProxyCreator>(ctx, "proxyDaoName")
                .BindProperty(x => x.ObjectNames).ToValue(new[] { "*Dao" })
                .BindPropertyNamed<string[]>("InterceptorNames").ToValue(new[] { "CacheAspect", "ChangeLogAspect" });

            // Only calls whose method names match these patterns, such as Save on a type whose
            // name contains Dao, reach ChangeLogAdvice; other DAO calls pass this advisor
            // untouched.
            ContextRegistrations.RegisterNamed<RegularExpressionMethodPointcutAdvisor>(ctx, "ChangeLogAspect")
                .BindProperty(x => x.Advice).ToRegistered("ChangeLogAdvice")
                .BindPropertyNamed<string[]>("Patterns").ToValue(new string[] { @".*Dao.*\.Save$", @"^HibernateDao`1[T]\.Save$" });

            // The session factory, DAOs and settings provider are bound by name, so definitions
            // with these names must exist in the context by the time this advice is created.
            ContextRegistrations.RegisterNamed<ChangeLogAdvice>(ctx, "ChangeLogAdvice")
                        .BindProperty(x => x.SessionFactory).ToRegistered("NHibernateSessionFactory")
                        .BindProperty(x => x.ChangeLogDao).ToRegistered("ChangeLogDao")
                        .BindProperty(x => x.ChangeLogColumnDao).ToRegistered("ChangeLogColumnDao")
                        .BindProperty(x => x.SettingsProvider).ToRegistered("ChangeLogSettingsProvider");

            ContextRegistrations.RegisterNamed<ChangeLogSettingsProvider>(ctx, "ChangeLogSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("CHANGELOG_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
                .BindProperty(x => x.DefaultSettings).ToRegistered("DefaultChangeLogSettings");

            ContextRegistrations.RegisterNamed<ChangeLogSettingDto>(ctx, "DefaultChangeLogSettings")
                .BindProperty(x => x.DisabledBeTypeLogList).ToValue(new List<int>());

            // Logs each intercepted call at Information level with a unique id, execution time,
            // arguments and return value, separated by semicolons. It applies only to objects
            // matched by proxyServiceName below.
            ContextRegistrations.RegisterNamed<LoggingAdvice>(ctx, "loggingAdvice")
                .BindProperty(x => x.LogUniqueIdentifier).ToValue(true)
                .BindProperty(x => x.LogExecutionTime).ToValue(true)
                .BindProperty(x => x.LogMethodArguments).ToValue(true)
                .BindProperty(x => x.LogReturnValue).ToValue(true)
                .BindProperty(x => x.Separator).ToValue(";")
                .BindProperty(x => x.LogLevel).ToValue(LogLevel.Information)
                .BindPropertyNamed<bool>("HideProxyTypeNames").ToValue(true)
                .BindPropertyNamed<bool>("UseDynamicLogger").ToValue(true)
                .BindProperty(x => x.DefaultTypes).ToValue(new HashSet<string> { "AttachmentDto", "UserDto", "FileDto", "TransferOrderDto", "QuestionaireDto", "CoAttachmentDto" });

            ContextRegistrations.RegisterNamed<JsonLoggingSerializer>(ctx, "JsonLoggingSerializer");

            // Objects whose names end in Service or Calculator, plus the single object G2NLocal,
            // get both the transaction advisor and the logging advice.
            ContextRegistrations.RegisterNamed<ObjectNameAutoProxyCreator>(ctx, "proxyServiceName")
                .BindProperty(x => x.ObjectNames).ToValue(new[] { "*Service", "*Calculator", "G2NLocal" })
                .BindPropertyNamed<string[]>("InterceptorNames").ToValue(new[] { "txPointcut", "loggingAdvice" });

            // STATEMACHINE_TRANSFERORDERS_SPLIT is advised through a generated subclass rather
            // than a name-based proxy, and it receives only the transaction advisor, not logging.
            ContextRegistrations.RegisterUniquelyNamed<InheritanceBasedAopConfigurer>(ctx)
                .BindPropertyNamed<IList>("ObjectNames").ToValue(new[] { "STATEMACHINE_TRANSFERORDERS_SPLIT" })
                .BindPropertyNamed<string[]>("InterceptorNames").ToValue(new[] { "txPointcut" });

            // Advises only methods that carry Spring's TransactionAttribute and hands them to
            // "transactionAdvice"; Order 1 places it early among ordered advisors.
            ctx.RegisterNamed<AttributeMatchMethodPointcutAdvisor>("txPointcut")
                .BindProperty(x => x.Order)
                .ToValue(1)
                .BindProperty(x => x.Advice)
                .ToRegistered<AopAlliance.Aop.IAdvice>("transactionAdvice")
                .BindProperty(x => x.Attribute)
                .ToValue(typeof(Spring.Transaction.Interceptor.TransactionAttribute));
        }

        public static void ConfigureDatabase(IConfigurableApplicationContext ctx, string connectionString, string provider = null)
        {
            if (string.IsNullOrEmpty(provider) && provider == null)
            {
                // The provider name follows the running runtime: a FrameworkDescription starting
                // with ".NET Framework" picks "SqlServer-4.0", and any other runtime picks
                // "MicrosoftSqlServer".
                provider = RuntimeInformation.FrameworkDescription.StartsWith(".NET Framework") ? "SqlServer-4.0" : "MicrosoftSqlServer";
            }

            // The connection string is passed through Sanitize before it is written to the log.
            Serilog.Log.ForContext<SpringFluentConfig>().Information("Main db connection string: {ConnectionString}", TelsaVio.Data.Sql.ConnectionStringMasker.Sanitize(connectionString));

            ContextRegistrations.RegisterNamed<DbProviderFactoryObject>(ctx, "DbProvider")
                .BindProperty(x => x.Provider)
                .ToValue(provider)
                .BindProperty(x => x.ConnectionString).ToValue(connectionString);
        }

        /// <summary>
        /// Builds the "transactionAdvice" definition with the object-definition builder and
        /// registers it directly on the object factory, where the txPointcut advisor finds it by
        /// name.
        /// </summary>
        public static void AddTransactionAdvice(IConfigurableApplicationContext ctx)
        {
            var transactionInterceptor = ObjectDefinitionBuilder.GenericObjectDefinition();
            transactionInterceptor.RawObjectDefinition.ObjectType = typeof(AsyncTransactionInterceptor);
            transactionInterceptor.SetSingleton(true);
            // A single interceptor is created the first time something requests it, not when the
            // context starts.
            transactionInterceptor.SetLazyInit(true);
            transactionInterceptor.AddPropertyReference(TxNamespaceUtils.TRANSACTION_MANAGER_PROPERTY,
                "transactionManager");
            var definitionBuilder2 = ObjectDefinitionBuilder.RootObjectDefinition(
                new DefaultObjectDefinitionFactory(), typeof(AttributesTransactionAttributeSource));
            // The attribute source is an inner definition, so it has no name of its own and
            // belongs to this interceptor; it reads transaction settings from attributes on the
            // called methods.
            transactionInterceptor.AddPropertyValue("transactionAttributeSource",
                definitionBuilder2.ObjectDefinition);

            ctx.ObjectFactory.RegisterObjectDefinition("transactionAdvice",
                transactionInterceptor.ObjectDefinition);
        }

        public static void InitRabbit(IConfigurableApplicationContext ctx)
        {
            BusConfig.QueuePrefix = System.Configuration.ConfigurationManager.AppSettings["RabbitQueuePrefix"];
            // Binding runs after the app setting is read, so a QueuePrefix key in the "Rabbit"
            // section overrides RabbitQueuePrefix; without that key, the app-setting value stays.
            AppConfiguration.Configuration.GetSection("Rabbit").Bind(BusConfig);

            // The placeholder values are copied from BusConfig at this point, so later changes to
            // BusConfig do not reach definitions that use ${rabbit.server} and the other keys.
            // Values from the databaseSettings section are resolved alongside them.
            ContextRegistrations.RegisterNamed<PropertyPlaceholderConfigurer>(ctx, "placeholderConfigurer")
                .BindProperty(x => x.Order).ToValue(1)
                .BindProperty(x => x.ConfigSections).ToValue(new string[] { "databaseSettings" })
                .BindProperty(x => x.Properties).ToValue(new NameValueCollection
                {
                    { "rabbit.server", BusConfig.Server },
                    { "rabbit.username", BusConfig.Username },
                    { "rabbit.password", BusConfig.Password },
                    { "rabbit.prefix", BusConfig.QueuePrefix }
                });
        }
    }
}
