/*
 * Registers the issue and social services with a Spring.NET application context, each under a
 * string name, and wires their properties to other registrations by name or to literal values.
 * Both methods take the same context and only add definitions. Names used with ToRegistered, such
 * as SecurityService or NoteDao, must exist in the context when an object is built, whether they
 * come from these methods or from elsewhere.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.Social.Service;
using Dalnetix.Social.Service.Contract;
using Dalnetix.Social.Service.Dao.Contract;
using PRIVONOR.Configuration.ApplicationInfo;
using Dalnetix.Common.Service;
using System.Configuration;
using Dalnetix.Issues;
using Dalnetix.Issues.Dao.Contract;
using Dalnetix.Issues.Setting;
using Welvolor.StateMachine;
using Dalnetix.Issues.StateMachine;
using Spring.Context;
using Spring.FluentContext;
using Spring.FluentContext.BuildingStages.Objects;
using Spring.FluentContext.Definitions;

namespace WebClient.Mobile.Config {
    public partial class SpringFluentConfig {
        /// <summary>
        /// Registers IssueService and the settings provider it depends on. Each BindProperty call
        /// pairs a property with a registration name, so renaming a registration means changing
        /// every string that refers to it.
        /// </summary>
        public static void Init_services_issues(IConfigurableApplicationContext ctx)
        {
            // services
            ContextRegistrations.RegisterNamed<IssueService>(ctx, "IssueService")
                .BindProperty(x => x.ProcessFactory)
                    .ToRegistered("IssueProcessFactory")
                .BindProperty(x => x.CacheService)
                    .ToRegistered("CacheService")
                .BindProperty(x => x.SecurityService)
                    .ToRegistered("SecurityService")
                .BindProperty(x => x.MaintainDynamicValuesService)
                    .ToRegistered("MaintainDynamicValuesService")
                .BindProperty(x => x.ModelPersistence)
                    .ToRegistered("IssueModelPersistence")
                .BindProperty(x => x.IssueDao)
                    .ToRegistered("IssueDao")
                .BindProperty(x => x.IssueCommentDao)
                    .ToRegistered("IssueCommentDao")
                .BindProperty(x => x.StateMachine)
                    .ToRegistered("DalnetixStateMachine")
                .BindProperty(x => x.InstitutionDao)
                    .ToRegistered("InstitutionDao")
                .BindProperty(x => x.SettingsProvider)
                    .ToRegistered("IssueSettingsProvider")
                .BindProperty(x => x.TemplateStoreDao)
                    .ToRegistered("TemplateStoreDao")
                .BindProperty(x => x.ExportService)
                    .ToRegistered("ExportService")
                .BindProperty(x => x.OrderService)
                    .ToRegistered("ManageOrderService")
                .BindProperty(x => x.BeGeoUnitDao)
                    .ToRegistered("BeGeoUnitDao");

            // Registered under "IssueSettingsProvider", the exact name IssueService's
            // SettingsProvider binds to above, even though the class is IssueSettingProvider. The
            // literal ISSUES_SETTINGS is handed to the provider as its SettingsKey, alongside
            // ModuleSettingDao and SettingsCache.
            ContextRegistrations.RegisterNamed<IssueSettingProvider>(ctx, "IssueSettingsProvider")
                .BindProperty(x => x.SettingsKey)
                    .ToValue("ISSUES_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao)
                    .ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache)
                    .ToRegistered("SettingsCache");
        }

        /// <summary>
        /// Registers the announcement service, the social aggregator and the two adapters it uses,
        /// all under names that other bindings refer to.
        /// </summary>
        public static void Init_services_social(IConfigurableApplicationContext ctx)
        {
            // Besides four registered dependencies, ReadedKey is bound to the literal "OK" rather
            // than to another registration.
            ContextRegistrations.RegisterNamed<AnnouncementService>(ctx, "AnnouncementService")
                .BindProperty(x => x.SecurityService)
                    .ToRegistered("SecurityService")
                .BindProperty(x => x.ManageOrgStructureService)
                    .ToRegistered("ManageOrgStructureService")
                .BindProperty(x => x.MessageDao)
                    .ToRegistered("MessageDao")
                .BindProperty(x => x.MessageResultDao)
                    .ToRegistered("MessageResultDao")
                .BindProperty(x => x.AppInfo)
                    .ToRegistered("AppInfoProvider")
                .BindProperty(x => x.ReadedKey)
                    .ToValue("OK");

            // Consumers must ask for "SocialService", not the class name. AppAdapters is a
            // dictionary keyed by string, and Storage is bound to the NoteStorageAdapter
            // registration made further down.
            ContextRegistrations.RegisterNamed<SocialAggregatorService>(ctx, "SocialService")
                .BindProperty(x => x.AppAdapters)
                    .ToDictionary<IObjectConfigurationBuildStage<SocialAggregatorService>, string, IAppAdapter>(d =>
                    {
                        // The only entry maps the key "twitter" to the TwitterAdapter
                        // registration. Supporting another network means adding a Set call here
                        // and registering an adapter under the referenced name.
                        d.Set(Def.Value<string>("twitter"), Def.Reference<IAppAdapter>("TwitterAdapter"));
                    })
                .BindProperty(x => x.Storage)
                    .ToRegistered("NoteStorageAdapter");

            // The four credential properties are bound to literal strings in code, so changing
            // them means editing and rebuilding this registration.
            ContextRegistrations.RegisterNamed<TwitterAdapter>(ctx, "TwitterAdapter")
                .BindProperty(x => x.ConsumerKey)
                    .ToValue("YOUR_TWITTER_CONSUMER_KEY")
                .BindProperty(x => x.ConsumerSecret)
                    .ToValue("YOUR_TWITTER_CONSUMER_SECRET")
                .BindProperty(x => x.AccessToken)
                    .ToValue("YOUR_TWITTER_ACCESS_TOKEN")
                .BindProperty(x => x.AccessSecret)
                    .ToValue("YOUR_TWITTER_ACCESS_SECRET");

            // Serves as the aggregator's Storage. Its two dependencies, NoteSearchService and
            // NoteDao, are resolved by name from the context.
            ContextRegistrations.RegisterNamed<NoteStorageAdapter>(ctx, "NoteStorageAdapter")
                .BindProperty(x => x.NoteSearchService)
                    .ToRegistered("NoteSearchService")
				.BindProperty(x => x.NoteDao)
                    .ToRegistered("NoteDao");
        }
    }
}
