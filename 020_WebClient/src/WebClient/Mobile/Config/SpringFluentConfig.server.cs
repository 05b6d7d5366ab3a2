/*
 * Assembles the server-side Spring.NET context. Init_server first replaces the static
 * FluentMapping list, then calls the module registration methods one after another on the same
 * context. Most of these come from this partial class, and a few from the SpringFluentConfig and
 * SpringFluentWinConfig classes of another namespace. Init_bus registers the message-bus manager
 * behind a resolver whose only provider is an XML definition held in a string.
 * Init_services_torder_manage registers the order service, wired entirely by object names, and a
 * second resolver whose two providers read XML from module settings with built-in defaults.
 * Renaming any object here breaks the references to it.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Bus;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.StateMachine.Dao.Contract;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Dto.Helper;
using Dalnetix.TOrder.Service.Settings;
using Dalnetix.TOrder.Service.StateMachine;
using Dalnetix.TransferOrder.Common;
using Dalnetix.Validation.Service.Contract;
using PRIVONOR.Core.Messaging;
using PRIVONOR.Messaging.Bus;
using Spring.Context;
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using Welvolor.StateMachine;

namespace WebClient.Mobile.Config
{
    /// <summary>
    /// The message bus and the transfer-order service, which the desktop client, the web application and the workers
    /// register alike.
    /// </summary>
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// The shared pieces a server-side host (the web application, the workers) loads, in the order the desktop
        /// client's configuration calls them, with the fluent mapping assemblies of this build (the built-in list names
        /// host assemblies that are not part of it) and the order service reading the mobile order settings.
        /// </summary>
        public static void Init_server(AbstractApplicationContext appCtx)
        {
            // FluentMapping is a static member, so this assignment replaces the list for every
            // later reader in the process. It is set before any registration call runs.
            FluentMapping = ["Dalnetix.Common.Dao.Hibernate", "Dalnetix.StateMachine", "Dalnetix.Notification", "Dalnetix.Templates", "Dalnetix.Audit",
                "Dalnetix.Contract", "Dalnetix.TOrder.Dao.Hibernate", "Dalnetix.Security.Dao.Hibernate", "Dalnetix.UpdateRequest.Service", "Dalnetix.Warehouse.Dao.Hibernate", "Dalnetix.GrossToNet", "Dalnetix.CyclePlan", "Dalnetix.Issues",
                "Dalnetix.Resources", "Dalnetix.Social.Service"];

            // The calls run in this fixed sequence: aspects and logging, DAOs, the bus, module
            // DAOs, enumeration tables, notification, services, e-forms, state machines,
            // validation, helpers, security, managers, and finally the order service.
            Init_aspects_logging(appCtx);
            Init_dao(appCtx);
            // Init_bus registers "BusManager", which the order service registered at the end of
            // this method binds as its MessageBusManager.
            Init_bus(appCtx);
            Init_dao_contract(appCtx);
            Init_dao_cycleplan(appCtx);
            Init_dao_g2n(appCtx);
            Init_dao_issues(appCtx);
            Init_dao_security(appCtx);
            Init_dao_social(appCtx);
            Init_dao_tm(appCtx);
            Init_dao_torder(appCtx);
            Init_dao_updateRequest(appCtx);
            Init_dao_warehouse(appCtx);
            // Init_enums accepts appCtx as IConfigurableApplicationContext and then casts it to
            // IFluentApplicationContext, so the context passed here must implement both.
            Init_enums(appCtx);
            Init_enums_contract(appCtx);
            Init_enums_cycleplan(appCtx);
            Init_enums_g2n(appCtx);
            Init_enums_issues(appCtx);
            Init_enums_torder(appCtx);
            Init_enums_warehouse(appCtx);
            Init_notification(appCtx, true);
            Init_services(appCtx);
            Init_services_comment(appCtx);
            // This qualified call goes to the SpringFluentConfig class in another namespace, not
            // to this partial class. It sits between Init_services_comment and Init_services_core.
            Dalnetix.Config.SpringFluentConfig.Init_services_activity(appCtx);
            Init_services_core(appCtx);
            Init_services_contract(appCtx);
            Init_services_cycleplan(appCtx);
            Init_services_g2n(appCtx);
            Init_services_issues(appCtx);
            // Also taken from the other SpringFluentConfig class.
            Dalnetix.Config.SpringFluentConfig.Init_services_sytevia(appCtx);
            Init_services_social(appCtx);
            Init_services_tm(appCtx);
            Init_services_tools(appCtx);
            Init_services_torder(appCtx);
            Init_services_torder_stockinfo(appCtx);
            Init_services_updateRequest(appCtx);
            Init_services_warehouse(appCtx);
            Init_eforms(appCtx);
            Init_statemachine(appCtx);
            Init_statemachine_activity(appCtx);
            Init_statemachine_cycleplan(appCtx);
            Init_statemachine_g2n(appCtx);
            Init_statemachine_issues(appCtx);
            // The contract state machine is likewise taken from the other SpringFluentConfig
            // class, between the issues and order state machines.
            Dalnetix.Config.SpringFluentConfig.Init_statemachine_contract(appCtx);
            Init_statemachine_torder(appCtx);
            Init_validation(appCtx);
            Init_helpers(appCtx);
            // Security registration comes from SpringFluentWinConfig in the other namespace and
            // runs after validation and helpers.
            Dalnetix.Config.SpringFluentWinConfig.Init_security(appCtx);
            Dalnetix.Config.SpringFluentConfig.Init_managers(appCtx);
            // This runs last and passes "TOSettingsProvider" as the name of the settings object.
            // ManageOrderService binds that name as its SettingsProvider, so an object of type
            // TransferOrderSettingsProvider with that name must be in the context when the service
            // is created.
            Init_services_torder_manage(appCtx, "TOSettingsProvider");
        }

        /// <summary>
        /// Registers four objects: the bus manager, its resolver, the resolver's single
        /// configuration provider, and the consumer that the provider's XML refers to. All
        /// references between them are by name.
        /// </summary>
        public static void Init_bus(IConfigurableApplicationContext ctx)
        {
            // BusManager's only binding is its Resolver, which points at "BusDependencyResolver".
            ctx.RegisterNamed<MessageBusManager>("BusManager")
                .BindProperty(x => x.Resolver)
                .ToRegistered("BusDependencyResolver");

            // The resolver's Name is the same string as its object name. Providers is a list
            // holding one reference, "BusResourceAdapter", so adding a provider means extending
            // this list.
            ctx.RegisterNamed<Resolver>("BusDependencyResolver")
                .BindProperty(x => x.Name)
                .ToValue("BusDependencyResolver")
                .BindProperty(x => x.Providers)
                .ToList(Def.Reference<IConfigurationAdapter>("BusResourceAdapter"));

            // The Resources string is a Spring.NET XML object definition declaring a "MessageBus"
            // object whose Consumers list holds one ref to "ObjectChangedConsumer". That ref is
            // resolved by name, so the consumer registered next must keep that name. The
            // element-type attribute types the list to the message-consumer interface.
            ctx.RegisterNamed<StringResourceAdapter>("BusResourceAdapter")
                .BindProperty(x => x.Resources)
                .ToValue(
                    @"<?xml version=""1.0"" encoding=""utf-8"" ?><objects xmlns=""http://www.springframework.net"">
                  <object id=""MessageBus"" type=""Dalnetix.Core.Server.SpringInternalMessageBus, Dalnetix.Core.Server"">
                    <property name=""Consumers"">
                      <list element-type=""PRIVONOR.Core.Messaging.IMessageConsumer, PRIVONOR.Messaging"">
                        <ref object=""ObjectChangedConsumer"" />
                      </list>
                    </property>
                  </object>
                </objects>");
            // The consumer's only dependency is "CacheService", the same object that Init_enums
            // aliases as the enumeration-table cache.
            ctx.RegisterNamed<ObjectChangedMessageConsumer>("ObjectChangedConsumer")
                .BindProperty(x => x.CacheService)
                .ToRegistered("CacheService");
        }
        /// <summary>
        /// The transfer-order service and the resolver of its price-list and bill-to providers; settingsProvider names
        /// the order settings it reads (the desktop client's "TOSettingsProviderWin", the mobile "TOSettingsProvider").
        /// </summary>
        public static void Init_services_torder_manage(IConfigurableApplicationContext ctx, string settingsProvider)
        {
            // CacheService and UserCacheService are bound to the same "CacheService" object, so
            // user-level and general caching share one instance. SettingsProvider is the caller's
            // settingsProvider.
            ctx.RegisterNamed<ManageOrderService>("ManageOrderService")
                .BindProperty(x => x.DistributorDao)
                .ToRegistered<IDistributorDao>("DistributorDao")
                .BindProperty(x => x.ToTemplateDao)
                .ToRegistered<IToTemplateDao>("ToTemplateDao")
                .BindProperty(x => x.ToTemplatePrivilegeDao)
                .ToRegistered<IToTemplatePrivilegeDao>("ToTemplatePrivilegeDao")
                .BindProperty(x => x.ToInstanceDao)
                .ToRegistered<IToInstanceDao>("ToInstanceDao")
                .BindProperty(x => x.StateShiftDao)
                .ToRegistered<IStateShiftDao>("StateShiftDao")
                .BindProperty(x => x.ModuleSettingDao)
                .ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                .BindProperty(x => x.ToValueDao)
                .ToRegistered<IDao<ToValue>>("ToValueDao")
                .BindProperty(x => x.ProductSearchService)
                .ToRegistered<IProductSearchService>("ProductSearchService")
                .BindProperty(x => x.SecurityService)
                .ToRegistered<ISecurityService>("SecurityService")
                .BindProperty(x => x.ValidationService)
                .ToRegistered<IValidationService>("TOValidationService")
                .BindProperty(x => x.InstitutionSearchService)
                .ToRegistered<IInstitutionSearchService>("InstitutionSearchService")
                .BindProperty(x => x.MaintainDynamicValuesService)
                .ToRegistered<IMaintainDynamicValuesService>("MaintainDynamicValuesService")
                .BindProperty(x => x.CacheService)
                .ToRegistered<ICacheService>("CacheService")
                .BindProperty(x => x.UserCacheService)
                .ToRegistered<ICacheService>("CacheService")
                .BindProperty(x => x.ModelPersistence)
                .ToRegistered<IStateModelPersistenceSupport>("TOModelPersistence")
                .BindProperty(x => x.StateMachine)
                .ToRegistered<IStateMachine>("DalnetixStateMachine")
                .BindProperty(x => x.CalculationManager)
                .ToRegistered<ICalculationManager>("CalculationManager")
                .BindProperty(x => x.TemplateStoreDao)
                .ToRegistered<ITemplateStoreDao>("TemplateStoreDao")
                .BindProperty(x => x.SettingsProvider)
                .ToRegistered<TransferOrderSettingsProvider>(settingsProvider)
                .BindProperty(x => x.ImportSettingsProvider)
                .ToRegistered<TransferOrderImportSettingsProvider>("TOImportSettingsProvider")
                .BindProperty(x => x.SaveAction)
                .ToRegistered<IAction>("SaveAction")
                .BindProperty(x => x.ProcessFactory)
                .ToRegistered<IProcessFactory>("ProcessFactory")
                .BindProperty(x => x.CreateOrderDtoHelper)
                .ToRegistered<CreateOrderDtoHelper>("CreateOrderDtoHelper")
                .BindProperty(x => x.MessageBusManager)
                .ToRegistered<IMessageBusManager>("BusManager")
                .BindProperty(x => x.ManageOrgStructureService)
                .ToRegistered<IManageOrgStructureService>("ManageOrgStructureService")
                .BindProperty(x => x.ToValueDeliveryDao)
                .ToRegistered<IToValueDeliveryDao>("ToValueDeliveryDao")
                .BindProperty(x => x.ManageContactDetailService)
                .ToRegistered<IManageContactDetailService>("ManageContactDetailService")
                .BindProperty(x => x.GeneralSettingsProvider)
                .ToRegistered<GeneralSettingsProvider>("GeneralSettingsProvider")
                .BindProperty(x => x.Resolver)
                .ToRegistered<IResolver>("OrderServiceResolver")
                .BindProperty(x => x.ToInstanceStateDao)
                .ToRegistered<IDao<ToInstanceState>>("ToInstanceStateDao")
                .BindProperty(x => x.FileManagerService)
                .ToRegistered<IFileManagerService>("OrderFileManagerService");

            // The order service's Resolver. Its Providers list holds two adapters in a fixed
            // order: the price-list one first and the bill-to one second.
            ctx.RegisterNamed<Resolver>("OrderServiceResolver")
                .BindProperty(x => x.Name)
                .ToValue("OrderServiceResolver")
                .BindProperty(x => x.Providers)
                .ToList(Def.Reference<IConfigurationAdapter>("PriceListProviderSettingsAdapter"), Def.Reference<IConfigurationAdapter>("BillToInstitutionProviderSettingsAdapter"));

            // A ModuleSettingsResourceAdapter whose Settings is the string settings provider
            // registered just below. The same adapter-and-provider pairing repeats for bill-to.
            ctx.RegisterNamed<ModuleSettingsResourceAdapter>("PriceListProviderSettingsAdapter")
                .BindProperty(x => x.Settings)
                .ToRegistered<BaseSettingsProvider<string>>("PriceListProviderSettings");
            // Reads the module setting under the key "PRICELIST_SETTINGS" through
            // "ModuleSettingDao", with "SettingsCache" as its cache. DefaultSettings holds a
            // Spring.NET XML definition of a factory whose Provider references
            // "ProductionPriceListProvider". That provider is declared as the second object in the
            // same string, so the reference is satisfied within the XML itself.
            ctx.RegisterNamed<StringSettingsProvider>("PriceListProviderSettings")
                .BindProperty(x => x.SettingsKey)
                .ToValue("PRICELIST_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao)
                .ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                .BindProperty(x => x.Cache)
                .ToRegistered<ISettingsCache>("SettingsCache")
                .BindProperty(x => x.DefaultSettings)
                .ToValue(
                    @"<?xml version=""1.0"" encoding=""utf-8"" ?>
                <objects xmlns=""http://www.springframework.net"">
                <object id=""PriceListProviderFactory"" type=""Dalnetix.TOrder.Service.PriceList.SimplePriceListProviderFactory, Dalnetix.TOrder.Service"" >
                  <property name=""Provider"" ref=""ProductionPriceListProvider"" />
                </object>
                <object id=""ProductionPriceListProvider"" type=""Dalnetix.TOrder.Service.PriceList.ProductionPriceListProvider, Dalnetix.TOrder.Service"" />
                </objects>");

            // The same adapter-and-provider pair for bill-to institutions, listed second in the
            // resolver.
            ctx.RegisterNamed<ModuleSettingsResourceAdapter>("BillToInstitutionProviderSettingsAdapter")
                .BindProperty(x => x.Settings)
                .ToRegistered<BaseSettingsProvider<string>>("BillToInstitutionProviderSettings");
            // Uses the key "BILLTOINSTITUTION_SETTINGS". The default XML defines a factory whose
            // Provider refs "ChainBillToInstitutionProvider", declared in the same string. Only
            // the key, the factory type and the provider type differ from the price-list
            // definition.
            ctx.RegisterNamed<StringSettingsProvider>("BillToInstitutionProviderSettings")
                .BindProperty(x => x.SettingsKey)
                .ToValue("BILLTOINSTITUTION_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao)
                .ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                .BindProperty(x => x.Cache)
                .ToRegistered<ISettingsCache>("SettingsCache")
                .BindProperty(x => x.DefaultSettings)
                .ToValue(
                    @"<?xml version=""1.0"" encoding=""utf-8"" ?>
                <objects xmlns=""http://www.springframework.net"">
                <object id=""BillToInstitutionProviderFactory"" type=""Dalnetix.TOrder.Service.BillToInstitution.SimpleBillToInstitutionProviderFactory, Dalnetix.TOrder.Service"" >
                  <property name=""Provider"" ref=""ChainBillToInstitutionProvider"" />
                </object>
                <object id=""ChainBillToInstitutionProvider"" type=""Dalnetix.TOrder.Service.BillToInstitution.ChainBillToInstitutionProvider, Dalnetix.TOrder.Service"" />
                </objects>");
        }
    }
}
