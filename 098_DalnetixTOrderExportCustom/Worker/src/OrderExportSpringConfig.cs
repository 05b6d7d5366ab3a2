using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Bus;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Core.Dao;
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
using Welvolor.Notification;
using Welvolor.StateMachine;
using WebClient.Core.AppInfo;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Core;
using Dalnetix.ModuleSettings;
using Dalnetix.Scheduler.Service;
using Spring.Aop.Support;
using Spring.Context;
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using MobileConfig = WebClient.Mobile.Config.SpringFluentConfig;

namespace Dalnetix.TOrder.Export.Worker;

/// <summary>
/// The worker's Spring context: the shared (web) registrations the desktop client's configuration
/// also loads, the transaction pointcut as the client configures it, the scheduler service, and a
/// resolver over the "APP_TOEXPORTER_LIVE" module setting, whose Spring XML defines the
/// "OrderExportWorker" with its workers, preprocessors, Map and providers.
/// </summary>
public class OrderExportSpringConfig(string connectionString) : IContextConfigurator
{
    public const string SettingsKey = "APP_TOEXPORTER_LIVE";

    public void LoadObjectDefinitions(IConfigurableApplicationContext ctx)
    {
        var appCtx = (AbstractApplicationContext)ctx;
        MobileConfig.DbUserPrefix = string.Empty;
        MobileConfig.FluentMapping = new[] { "Dalnetix.Common.Dao.Hibernate", "Dalnetix.StateMachine", "Dalnetix.Notification", "Dalnetix.Templates", "Dalnetix.Audit",
            "Dalnetix.Contract", "Dalnetix.TOrder.Dao.Hibernate", "Dalnetix.Security.Dao.Hibernate", "Dalnetix.UpdateRequest.Service", "Dalnetix.Warehouse.Dao.Hibernate", "Dalnetix.GrossToNet", "Dalnetix.CyclePlan", "Dalnetix.Issues",
            "Dalnetix.Resources", "Dalnetix.Social.Service" };

        // The shared pieces in the order the client's configuration calls them.
        MobileConfig.Init_aspects_logging(appCtx);
        MobileConfig.Init_dao(appCtx);
        MobileConfig.Init_dao_contract(appCtx);
        MobileConfig.Init_dao_cycleplan(appCtx);
        MobileConfig.Init_dao_g2n(appCtx);
        MobileConfig.Init_dao_issues(appCtx);
        MobileConfig.Init_dao_security(appCtx);
        MobileConfig.Init_dao_social(appCtx);
        MobileConfig.Init_dao_tm(appCtx);
        MobileConfig.Init_dao_torder(appCtx);
        MobileConfig.Init_dao_updateRequest(appCtx);
        MobileConfig.Init_dao_warehouse(appCtx);
        MobileConfig.Init_enums(appCtx);
        MobileConfig.Init_enums_contract(appCtx);
        MobileConfig.Init_enums_cycleplan(appCtx);
        MobileConfig.Init_enums_g2n(appCtx);
        MobileConfig.Init_enums_issues(appCtx);
        MobileConfig.Init_enums_torder(appCtx);
        MobileConfig.Init_enums_warehouse(appCtx);
        MobileConfig.Init_notification(appCtx, true);
        MobileConfig.Init_services(appCtx);
        MobileConfig.Init_services_comment(appCtx);
        Dalnetix.Config.SpringFluentConfig.Init_services_activity(ctx);
        MobileConfig.Init_services_core(appCtx);
        MobileConfig.Init_services_contract(appCtx);
        MobileConfig.Init_services_cycleplan(appCtx);
        MobileConfig.Init_services_g2n(appCtx);
        MobileConfig.Init_services_issues(appCtx);
        Dalnetix.Config.SpringFluentConfig.Init_services_sytevia(appCtx);
        MobileConfig.Init_services_social(appCtx);
        MobileConfig.Init_services_tm(appCtx);
        MobileConfig.Init_services_tools(appCtx);
        MobileConfig.Init_services_torder(appCtx);
        MobileConfig.Init_services_torder_stockinfo(appCtx);
        MobileConfig.Init_services_updateRequest(appCtx);
        MobileConfig.Init_services_warehouse(appCtx);
        MobileConfig.Init_statemachine(appCtx);
        MobileConfig.Init_statemachine_activity(appCtx);
        MobileConfig.Init_statemachine_cycleplan(appCtx);
        MobileConfig.Init_statemachine_g2n(appCtx);
        MobileConfig.Init_statemachine_issues(appCtx);
        Dalnetix.Config.SpringFluentConfig.Init_statemachine_contract(appCtx);
        MobileConfig.Init_statemachine_torder(appCtx);
        MobileConfig.Init_validation(appCtx);
        MobileConfig.Init_helpers(appCtx);
        Dalnetix.Config.SpringFluentWinConfig.Init_security(appCtx);
        Dalnetix.Config.SpringFluentConfig.Init_managers(appCtx);

        Init_services_torder_worker(ctx);

        // As in the client's configuration: methods marked [Transaction] (the workers', preprocessors'
        // and providers' calls among them) run in the "transactionAdvice" of Init_dao.
        ctx.RegisterNamed<AttributeMatchMethodPointcutAdvisor>("txPointcut")
            .BindProperty(x => x.Order).ToValue(1)
            .BindProperty(x => x.Advice).ToRegistered<AopAlliance.Aop.IAdvice>("transactionAdvice")
            .BindProperty(x => x.Attribute).ToValue(typeof(Spring.Transaction.Interceptor.TransactionAttribute));

        // BaseRetry asks it for the "TOexporter" schedules.
        ctx.RegisterNamed<SchedulerService>("SchedulerService")
            .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao");

        ctx.RegisterNamed<StringSettingsProvider>("TOExporterSettings")
            .BindProperty(x => x.SettingsKey).ToValue(SettingsKey)
            .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
            .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache");
        ctx.RegisterNamed<ModuleSettingsResourceAdapter>("TOExporterSettingsResourceAdapter")
            .BindProperty(x => x.Settings).ToRegistered<BaseSettingsProvider<string>>("TOExporterSettings");
        ctx.RegisterNamed<Resolver>("TOExporterResolver")
            .BindProperty(x => x.Name).ToValue("TOExporterResolver")
            .BindProperty(x => x.Providers).ToList(Def.Reference<IConfigurationAdapter>("TOExporterSettingsResourceAdapter"));

        MobileConfig.ConfigureDatabase(appCtx, connectionString, null);
    }

    /// <summary>
    /// The server objects the shared pieces refer to that only the desktop client's own (Windows-built)
    /// configuration registers, bound as the client binds them: the order service with its resolver,
    /// the in-process message bus, the default notification events and the application info.
    /// </summary>
    private static void Init_services_torder_worker(IConfigurableApplicationContext ctx)
    {
        ctx.RegisterNamed<ManageOrderService>("ManageOrderService")
            .BindProperty(x => x.DistributorDao).ToRegistered<IDistributorDao>("DistributorDao")
            .BindProperty(x => x.ToTemplateDao).ToRegistered<IToTemplateDao>("ToTemplateDao")
            .BindProperty(x => x.ToTemplatePrivilegeDao).ToRegistered<IToTemplatePrivilegeDao>("ToTemplatePrivilegeDao")
            .BindProperty(x => x.ToInstanceDao).ToRegistered<IToInstanceDao>("ToInstanceDao")
            .BindProperty(x => x.StateShiftDao).ToRegistered<IStateShiftDao>("StateShiftDao")
            .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
            .BindProperty(x => x.ToValueDao).ToRegistered<IDao<ToValue>>("ToValueDao")
            .BindProperty(x => x.ProductSearchService).ToRegistered<IProductSearchService>("ProductSearchService")
            .BindProperty(x => x.SecurityService).ToRegistered<ISecurityService>("SecurityService")
            .BindProperty(x => x.ValidationService).ToRegistered<IValidationService>("TOValidationService")
            .BindProperty(x => x.InstitutionSearchService).ToRegistered<IInstitutionSearchService>("InstitutionSearchService")
            .BindProperty(x => x.MaintainDynamicValuesService).ToRegistered<IMaintainDynamicValuesService>("MaintainDynamicValuesService")
            .BindProperty(x => x.CacheService).ToRegistered<ICacheService>("CacheService")
            .BindProperty(x => x.UserCacheService).ToRegistered<ICacheService>("CacheService")
            .BindProperty(x => x.ModelPersistence).ToRegistered<IStateModelPersistenceSupport>("TOModelPersistence")
            .BindProperty(x => x.StateMachine).ToRegistered<IStateMachine>("DalnetixStateMachine")
            .BindProperty(x => x.CalculationManager).ToRegistered<ICalculationManager>("CalculationManager")
            .BindProperty(x => x.TemplateStoreDao).ToRegistered<ITemplateStoreDao>("TemplateStoreDao")
            .BindProperty(x => x.SettingsProvider).ToRegistered<TransferOrderSettingsProvider>("TOSettingsProvider")
            .BindProperty(x => x.ImportSettingsProvider).ToRegistered<TransferOrderImportSettingsProvider>("TOImportSettingsProvider")
            .BindProperty(x => x.SaveAction).ToRegistered<IAction>("SaveAction")
            .BindProperty(x => x.ProcessFactory).ToRegistered<IProcessFactory>("ProcessFactory")
            .BindProperty(x => x.CreateOrderDtoHelper).ToRegistered<CreateOrderDtoHelper>("CreateOrderDtoHelper")
            .BindProperty(x => x.MessageBusManager).ToRegistered<IMessageBusManager>("BusManager")
            .BindProperty(x => x.ManageOrgStructureService).ToRegistered<IManageOrgStructureService>("ManageOrgStructureService")
            .BindProperty(x => x.ToValueDeliveryDao).ToRegistered<IToValueDeliveryDao>("ToValueDeliveryDao")
            .BindProperty(x => x.ManageContactDetailService).ToRegistered<IManageContactDetailService>("ManageContactDetailService")
            .BindProperty(x => x.GeneralSettingsProvider).ToRegistered<GeneralSettingsProvider>("GeneralSettingsProvider")
            .BindProperty(x => x.Resolver).ToRegistered<IResolver>("OrderServiceResolver")
            .BindProperty(x => x.ToInstanceStateDao).ToRegistered<IDao<ToInstanceState>>("ToInstanceStateDao")
            .BindProperty(x => x.FileManagerService).ToRegistered<IFileManagerService>("OrderFileManagerService");

        ctx.RegisterNamed<Resolver>("OrderServiceResolver")
            .BindProperty(x => x.Name).ToValue("OrderServiceResolver")
            .BindProperty(x => x.Providers).ToList(Def.Reference<IConfigurationAdapter>("PriceListProviderSettingsAdapter"), Def.Reference<IConfigurationAdapter>("BillToInstitutionProviderSettingsAdapter"));
        ctx.RegisterNamed<ModuleSettingsResourceAdapter>("PriceListProviderSettingsAdapter")
            .BindProperty(x => x.Settings).ToRegistered<BaseSettingsProvider<string>>("PriceListProviderSettings");
        ctx.RegisterNamed<StringSettingsProvider>("PriceListProviderSettings")
            .BindProperty(x => x.SettingsKey).ToValue("PRICELIST_SETTINGS")
            .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
            .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache")
            .BindProperty(x => x.DefaultSettings).ToValue(
                @"<?xml version=""1.0"" encoding=""utf-8"" ?>
                <objects xmlns=""http://www.springframework.net"">
                <object id=""PriceListProviderFactory"" type=""Dalnetix.TOrder.Service.PriceList.SimplePriceListProviderFactory, Dalnetix.TOrder.Service"" >
                  <property name=""Provider"" ref=""ProductionPriceListProvider"" />
                </object>
                <object id=""ProductionPriceListProvider"" type=""Dalnetix.TOrder.Service.PriceList.ProductionPriceListProvider, Dalnetix.TOrder.Service"" />
                </objects>");
        ctx.RegisterNamed<ModuleSettingsResourceAdapter>("BillToInstitutionProviderSettingsAdapter")
            .BindProperty(x => x.Settings).ToRegistered<BaseSettingsProvider<string>>("BillToInstitutionProviderSettings");
        ctx.RegisterNamed<StringSettingsProvider>("BillToInstitutionProviderSettings")
            .BindProperty(x => x.SettingsKey).ToValue("BILLTOINSTITUTION_SETTINGS")
            .BindProperty(x => x.ModuleSettingDao).ToRegistered<IModuleSettingDao>("ModuleSettingDao")
            .BindProperty(x => x.Cache).ToRegistered<ISettingsCache>("SettingsCache")
            .BindProperty(x => x.DefaultSettings).ToValue(
                @"<?xml version=""1.0"" encoding=""utf-8"" ?>
                <objects xmlns=""http://www.springframework.net"">
                <object id=""BillToInstitutionProviderFactory"" type=""Dalnetix.TOrder.Service.BillToInstitution.SimpleBillToInstitutionProviderFactory, Dalnetix.TOrder.Service"" >
                  <property name=""Provider"" ref=""ChainBillToInstitutionProvider"" />
                </object>
                <object id=""ChainBillToInstitutionProvider"" type=""Dalnetix.TOrder.Service.BillToInstitution.ChainBillToInstitutionProvider, Dalnetix.TOrder.Service"" />
                </objects>");

        ctx.RegisterNamed<MessageBusManager>("BusManager")
            .BindProperty(x => x.Resolver).ToRegistered("BusDependencyResolver");
        ctx.RegisterNamed<Resolver>("BusDependencyResolver")
            .BindProperty(x => x.Name).ToValue("BusDependencyResolver")
            .BindProperty(x => x.Providers).ToList(Def.Reference<IConfigurationAdapter>("BusResourceAdapter"));
        ctx.RegisterNamed<StringResourceAdapter>("BusResourceAdapter")
            .BindProperty(x => x.Resources).ToValue(
                @"<?xml version=""1.0"" encoding=""utf-8"" ?><objects xmlns=""http://www.springframework.net"">
                  <object id=""MessageBus"" type=""Dalnetix.Core.Server.SpringInternalMessageBus, Dalnetix.Core.Server"">
                    <property name=""Consumers"">
                      <list element-type=""PRIVONOR.Core.Messaging.IMessageConsumer, PRIVONOR.Messaging"">
                        <ref object=""ObjectChangedConsumer"" />
                      </list>
                    </property>
                  </object>
                </objects>");
        ctx.RegisterNamed<ObjectChangedMessageConsumer>("ObjectChangedConsumer")
            .BindProperty(x => x.CacheService).ToRegistered("CacheService");

        ctx.RegisterNamed<List<INotificationEvent>>("NotificationDefaultSetting");
        ctx.RegisterNamed<WebAppInfoManager>("IAppInfoManager");
    }
}
