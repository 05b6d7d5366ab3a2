/*
 * Builds the desktop client's Spring.NET object container by registering named object definitions
 * into an application context. LoadObjectDefinitions first overwrites two static settings on
 * WebClient.Mobile.Config.SpringFluentConfig. It then runs a fixed sequence of registration
 * methods from other configuration classes, then this class's four desktop methods, and it
 * configures the database last. Definitions refer to one another by string name, so objects
 * registered here depend on names registered elsewhere in the sequence, such as ModuleSettingDao,
 * SettingsCache and ManageOrderService. Objects are singletons unless marked AsPrototype, in which
 * case each request builds a new instance.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using welvolor.dalnetix.Client.Win.App.GrossToNet.Provider;
using welvolor.dalnetix.Client.Win.App.GrossToNet.ViewModels;
using welvolor.dalnetix.Client.Win.App.Media;
using welvolor.dalnetix.Client.Win.Base.Services;
using Welvolor.Notification;
using Welvolor.StateMachine;
using Dalnetix.ActivityCR.Service;
using Dalnetix.ActivityCR.Service.Settings;
using Dalnetix.Cache.Service;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Bus;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Server;
using Dalnetix.Dashboard.Service;
using Dalnetix.Issues.Contract;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Product.Service;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.StateMachine.Dao.Contract;
using Dalnetix.StateMachine.Helper;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Templates.Service;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Export.Custom.Provider.ES;
using Dalnetix.TOrder.Service;
using Dalnetix.TOrder.Service.BillToInstitution;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Dto.Helper;
using Dalnetix.TOrder.Service.FileStorage;
using Dalnetix.TOrder.Service.PriceList;
using Dalnetix.TOrder.Service.Settings;
using Dalnetix.TOrder.Service.StateMachine;
using Dalnetix.Validation.Service;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.WinClient.Controls.TransferOrder;
using Dalnetix.WinClient.Controls.TransferOrder.ViewModels;
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win.UltraWinEditors;
using Microsoft.Extensions.Configuration;
using ReactiveUI;
using Spring.Aop.Support;
using Spring.Context;
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.FluentContext.BuildingStages;
using Spring.FluentContext.BuildingStages.Objects;
using Spring.FluentContext.Definitions;
using Spring.Globalization.Localizers;
using WebClient.Mobile.Helper;
using PRIVONOR.Core.Messaging;
using Dalnetix.Contract.Service;
using Dalnetix.Notification;
using Dalnetix.Security.Service;
using Dalnetix.TransferOrder.Common;
using Dalnetix.Social.Service;
using Dalnetix.Client.Win.Issues.ViewModels;
using Dalnetix.Client.Win.GrossToNet;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using TelsaVio.Client.Win.Base;
using WebClient.Mobile.Queries.GrossToNet;
using PRIVONOR.Messaging.Bus;
using Dalnetix.Common.Service.Settings;
using Dalnetix.Social.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract;

#endregion

namespace welvolor.dalnetix.Client.Win.Base.Config
{
    /// <summary>
    /// Context configurator for the desktop client; all of its work happens in
    /// LoadObjectDefinitions, which the context calls to fill in its object definitions.
    /// </summary>
    public class SpringFluentConfig : IContextConfigurator
    {
        /// <summary>
        /// Registers every definition the desktop client needs, in a fixed order. The static mobile
        /// settings are assigned before any Init_ call, so a registration method that reads them
        /// sees this client's values rather than earlier ones. The desktop-specific methods run
        /// after the shared ones, and the database setup runs last.
        /// </summary>
        public void LoadObjectDefinitions(IConfigurableApplicationContext ctx)
        {
            // The shared mobile methods take the concrete AbstractApplicationContext, so the
            // interface is cast once here. A context of any other type fails at this line with an
            // InvalidCastException before anything is registered.
            var appCtx = (AbstractApplicationContext)ctx;

            // The static prefix is cleared to an empty string for the desktop client, and this
            // value stays in place for every later call that reads it.
            WebClient.Mobile.Config.SpringFluentConfig.DbUserPrefix = string.Empty;
            // Replaces the whole static array, discarding any earlier value. It holds fifteen
            // namespace-style names, so a module whose mappings must be picked up has to be added
            // to this list.
            WebClient.Mobile.Config.SpringFluentConfig.FluentMapping = new[] { "Dalnetix.Common.Dao.Hibernate", "Dalnetix.StateMachine", "Dalnetix.Notification", "Dalnetix.Templates", "Dalnetix.Audit",
                "Dalnetix.Contract", "Dalnetix.TOrder.Dao.Hibernate", "Dalnetix.Security.Dao.Hibernate", "Dalnetix.UpdateRequest.Service", "Dalnetix.Warehouse.Dao.Hibernate", "Dalnetix.GrossToNet", "Dalnetix.CyclePlan", "Dalnetix.Issues",
                "Dalnetix.Resources", "Dalnetix.Social.Service"};

            // Logging aspects are registered before every other definition, ahead of the DAO, bus
            // and enum registrations that follow in this exact order.
            WebClient.Mobile.Config.SpringFluentConfig.Init_aspects_logging(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_dao(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_bus(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_dao_contract(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_dao_cycleplan(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_dao_g2n(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_dao_issues(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_dao_security(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_dao_social(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_dao_tm(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_dao_torder(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_dao_updateRequest(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_dao_warehouse(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_enums(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_enums_contract(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_enums_cycleplan(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_enums_g2n(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_enums_issues(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_enums_torder(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_enums_warehouse(appCtx);
            // The second argument is a flag passed to the shared notification setup; its effect
            // lies inside that method.
            WebClient.Mobile.Config.SpringFluentConfig.Init_notification(appCtx, true);
            // "MailSender" of the e-mail helpers, from the "Mail" section where the deployment gives one.
            if (PRIVONOR.Configuration.AppConfiguration.Configuration.GetSection("Mail").Exists())
                WebClient.Mobile.Config.SpringFluentConfig.ConfigureMailSettings(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_services(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_services_comment(appCtx);
            // Unlike its neighbours, this call takes the original interface-typed ctx rather than
            // the cast appCtx.
            Dalnetix.Config.SpringFluentConfig.Init_services_activity(ctx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_services_core(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_services_contract(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_services_cycleplan(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_services_g2n(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_services_issues(appCtx);
            Dalnetix.Config.SpringFluentConfig.Init_services_sytevia(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_services_social(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_services_tm(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_services_tools(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_services_torder(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_services_torder_stockinfo(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_services_updateRequest(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_services_warehouse(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_eforms(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_statemachine(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_statemachine_activity(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_statemachine_cycleplan(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_statemachine_g2n(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_statemachine_issues(appCtx);
            Dalnetix.Config.SpringFluentConfig.Init_statemachine_contract(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_statemachine_torder(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_validation(appCtx);
            WebClient.Mobile.Config.SpringFluentConfig.Init_helpers(appCtx);

            // From here on, the desktop variants take over: security comes from the Win
            // configuration class, and then come the managers and this class's own methods.
            Dalnetix.Config.SpringFluentWinConfig.Init_security(appCtx);
            Dalnetix.Config.SpringFluentConfig.Init_managers(appCtx);
            // The transfer-order setup passes the name "TOSettingsProviderWin" into the shared
            // order registration, so it has to run together with the definition of that name
            // inside the same method.
            Init_services_torder_win(appCtx);
            Init_services_actvity_win(appCtx);
            Init_services_reports_win(appCtx);
            Init_WinClientBase(appCtx);

            // The database is configured last, with the connection string held by SqlConnector and
            // null as the third argument.
            WebClient.Mobile.Config.SpringFluentConfig.ConfigureDatabase(appCtx, TelsaVio.Data.Sql.SqlConnector.ConnectionString, null);
        }
        /// <summary>
        /// Registers the settings provider for dependent-activity checks. It reads its settings
        /// under the key "DEPENDENT_ACTIVITY_CHECK_SETTINGS" through ModuleSettingDao and caches
        /// them in SettingsCache, and both of those objects must already be defined elsewhere in
        /// the sequence.
        /// </summary>
        private static void Init_services_actvity_win(IConfigurableApplicationContext ctx)
        {
            ctx.RegisterNamed<DependentActivityCheckSettingsProvider>("DependentActivityCheckSettingsProvider")
                .BindProperty(x => x.SettingsKey)
                .ToValue("DEPENDENT_ACTIVITY_CHECK_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao)
                .ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                .BindProperty(x => x.Cache)
                .ToRegistered<ISettingsCache>("SettingsCache");
        }
        /// <summary>
        /// Registers the dashboard data service on top of two DAOs, StandardReportDao and
        /// ExtraDataDao, which are registered by the shared DAO setup.
        /// </summary>
        private static void Init_services_reports_win(IConfigurableApplicationContext ctx)
        {
            ctx.RegisterNamed<DashboardDataService>("DashboardDataService")
                .BindProperty(x => x.StandardReportDao)
                .ToRegistered<IStandardReportDao>("StandardReportDao")
                .BindProperty(x => x.ExtraDataDao)
                .ToRegistered<IExtraDataDao>("ExtraDataDao");
        }
        /// <summary>
        /// Registers the transfer-order service (the shared piece, reading the client's order settings) and the
        /// desktop client's helpers: settings, file storage, import and distributor maintenance.
        /// </summary>
        private static void Init_services_torder_win(IConfigurableApplicationContext ctx)
        {
            // The shared order-management registration receives the name of the settings provider
            // to use. That name must match the definition registered just below, because
            // references are resolved by name when objects are created.
            WebClient.Mobile.Config.SpringFluentConfig.Init_services_torder_manage(ctx, "TOSettingsProviderWin");

            // This provider reads the desktop order settings under "WIN_TO_SETTINGS" and is given
            // the object named "TODefaultSettings" as its DefaultSettings. Renaming the key or the
            // definition breaks the link with the call above.
            ctx.RegisterNamed<TransferOrderSettingsProvider>("TOSettingsProviderWin")
                .BindProperty(x => x.SettingsKey)
                .ToValue("WIN_TO_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao)
                .ToRegistered<IModuleSettingDao>("ModuleSettingDao")
                .BindProperty(x => x.DefaultSettings)
                .ToRegistered<TOModuleSettingDto>("TODefaultSettings")
                .BindProperty(x => x.Cache)
                .ToRegistered<ISettingsCache>("SettingsCache");

            // The same type is registered under two names, which gives two separate definitions
            // and therefore two separate singleton instances, one per name.
            ctx.RegisterNamed<WinClient_G2NDiscountDtoProvider>("WinClient_G2NDiscountDtoProvider");
            ctx.RegisterNamed<WinClient_G2NDiscountDtoProvider>("G2NDiscountDtoProvider");

            // The file manager for orders delegates storage to "OrderStorageStrategy" and looks up
            // MIME types in "MimeTypeMapping". "application/octet-stream" is the generic binary
            // MIME type and is set as the DefaultMimeType.
            ctx.RegisterNamed<SimpleFileManagerService>("OrderFileManagerService")
                .BindProperty(x => x.StorageStrategy)
                .ToRegistered<IStorageStrategy>("OrderStorageStrategy")
                .BindProperty(x => x.DefaultMimeType)
                .ToValue("application/octet-stream")
                .BindProperty(x => x.MimeTypeMapping)
                .ToRegistered<IDictionary<string,string>>("MimeTypeMapping");

            // Storage strategy behind OrderFileManagerService, working with the transfer-order
            // attachment and instance DAOs.
            ctx.RegisterNamed<WinOrderBinaryDataStrategy>("OrderStorageStrategy")
                .BindProperty(x => x.ToAttachmentDao)
                .ToRegistered<IToAttachmentDao>("ToAttachmentDao")
                .BindProperty(x => x.ToInstanceDao)
                .ToRegistered<IToInstanceDao>("ToInstanceDao");

            // The dependencies of the import provider are passed as constructor arguments, matched
            // by type. Each argument is filled with the named object given after it, so all three
            // named objects must exist when the provider is built.
            ctx.RegisterNamed<OrdersImportProviderZalrolinES>("OrdersImportProviderZalrolinES")
                .BindConstructorArg<IManageOrderService>()
                .ToRegistered<IManageOrderService>("ManageOrderService")
                .BindConstructorArg<IInstitutionSearchService>()
                .ToRegistered<IInstitutionSearchService>("InstitutionSearchService")
                .BindConstructorArg<ZalrolinEsHelper>()
                .ToRegistered<ZalrolinEsHelper>("ZalrolinEsHelper");

            // The distributor maintenance service receives ten collaborators through properties:
            // six DAOs, the "TODependencyResolver" resolver, and the institution, security and
            // order services.
            ctx.RegisterNamed<MaintainDistributorService>("MaintainDistributorService")
                .BindProperty(x => x.DistributorDao)
                .ToRegistered<IDistributorDao>("DistributorDao")
                .BindProperty(x => x.DistributorInstitutionCodeDao)
                .ToRegistered<IDistributorInstitutionCodeDao>("DistributorInstitutionCodeDao")
                .BindProperty(x => x.ToInstanceDao)
                .ToRegistered<IToInstanceDao>("ToInstanceDao")
                .BindProperty(x => x.StockInfoDao)
                .ToRegistered<IStockInfoDao>("StockInfoDao")
                .BindProperty(x => x.DistributorInstitutionCodeChainDao)
                .ToRegistered<IDistributorInstitutionCodeChainDao>("DistributorInstitutionCodeChainDao")
                .BindProperty(x => x.Resolver)
                .ToRegistered<IResolver>("TODependencyResolver")
                .BindProperty(x => x.StockInfoMinimumDao)
                .ToRegistered<IStockInfoMinimumDao>("StockInfoMinimumDao")
                .BindProperty(x => x.InstitutionService)
                .ToRegistered<IInstitutionSearchService>("InstitutionSearchService")
                .BindProperty(x => x.SecurityService)
                .ToRegistered<ISecurityService>("SecurityService")
                .BindProperty(x => x.ManageOrderService)
                .ToRegistered<IManageOrderService>("ManageOrderService");

            // The desktop e-mail provider is registered under this specific object name, which is
            // the key for looking it up in the context.
            ctx.RegisterNamed<WinSendEmailProvider>("EmailByLimitsAction_SendEmailProvider");
        }
        /// <summary>
        /// Registers the desktop session, issue and order views with their view models, the
        /// transfer-order action and condition names, the state-model reader, localization and
        /// several helpers. It reads one configuration value first.
        /// </summary>
        private static void Init_WinClientBase(AbstractApplicationContext ctx)
        {
            // The configuration key "Cache:StateModelIntervalMinutes" falls back to 60 when it is
            // missing. For example, if the setting is absent, the value is 60, and if it is set to
            // 15, then 15 is later bound to the model reader's IntervalMinutes.
            var stateModelIntervalMinutes = PRIVONOR.Configuration.AppConfiguration.Configuration.GetValue("Cache:StateModelIntervalMinutes", 60);
            // AppSession is a singleton that gets the contract, print-template, SQL-runner and
            // export services.
            ctx.RegisterNamed<AppSession>("AppSession")
                .BindProperty(x => x.ContractService)
                .ToRegistered<IContractService>("ContractService")
                .BindProperty(x => x.PrintTemplateSettingsProvider)
                .ToRegistered<PrintTemplateSettingsProvider>("PrintTemplateSettingsProvider")
                .BindProperty(x => x.SQLRunnerDao)
                .ToRegistered<ISQLRunnerDao>("SQLRunnerDao")
                .BindProperty(x => x.ExportService)
                .ToRegistered<IExportService>("ExportService");
            // Each request for "IssueViewModel" builds a new view model, while the five services
            // bound to it stay shared singletons.
            ctx.RegisterNamed<IssueViewModel>("IssueViewModel")
                .AsPrototype()
                .BindProperty(x => x.IssueService)
                .ToRegistered<IIssueService>("IssueService")
                .BindProperty(x => x.OrgStructureService)
                .ToRegistered<IManageOrgStructureService>("ManageOrgStructureService")
                .BindProperty(x => x.InstitutionSearchService)
                .ToRegistered<IInstitutionSearchService>("InstitutionSearchService")
                .BindProperty(x => x.SecurityService)
                .ToRegistered<ISecurityService>("SecurityService")
                .BindProperty(x => x.OrderService)
                .ToRegistered<IManageOrderService>("ManageOrderService");
            // The view model is defined inline and has no name of its own, so it cannot be
            // requested separately. It is built together with the OrderDetail whose DataContext it
            // becomes, and each OrderDetail request is a prototype.
            ctx.RegisterNamed<OrderDetail>("OrderDetail")
                .AsPrototype()
                .BindProperty(x => x.DataContext)
                .ToInlineDefinition<OrderDetailViewModel>(v =>
                {
                    // These are the six services the order view model uses, from order management
                    // to dynamic values.
                    v.BindProperty(x => x.OrderService)
                        .ToRegistered<IManageOrderService>("ManageOrderService")
                        .BindProperty(x => x.DistributorService)
                        .ToRegistered<IMaintainDistributorService>("MaintainDistributorService")
                        .BindProperty(x => x.InstitutionSearchService)
                        .ToRegistered<IInstitutionSearchService>("InstitutionSearchService")
                        .BindProperty(x => x.ProductSearchService)
                        .ToRegistered<IProductSearchService>("ProductSearchService")
                        .BindProperty(x => x.CalculationManager)
                        .ToRegistered<ICalculationManager>("CalculationManager")
                        .BindProperty(x => x.DynamicValuesService)
                        .ToRegistered<IMaintainDynamicValuesService>("MaintainDynamicValuesService");
                });
            // The four transfer-order action names (Edit, Export, Print and View) are all bound to
            // EmptyAction prototypes, so each lookup returns a fresh instance of that type.
            ctx.RegisterNamed<EmptyAction>("WinClient.TransferOrders.Edit_Action")
                .AsPrototype();
            ctx.RegisterNamed<EmptyAction>("WinClient.TransferOrders.Export_Action")
                .AsPrototype();
            ctx.RegisterNamed<EmptyAction>("WinClient.TransferOrders.Print_Action")
                .AsPrototype();
            ctx.RegisterNamed<EmptyAction>("WinClient.TransferOrders.View_Action")
                .AsPrototype();
            // All four transfer-order condition names are aliases of
            // "DataOwnerShiftRightCondition". A lookup under any of them returns that same object,
            // so changing its definition affects all four.
            ctx.RegisterNamedAlias<IAction>("WinClient.TransferOrders.Edit_Condition")
                .ToRegistered<IAction>("DataOwnerShiftRightCondition");
            ctx.RegisterNamedAlias<IAction>("WinClient.TransferOrders.Export_Condition")
                .ToRegistered<IAction>("DataOwnerShiftRightCondition");
            ctx.RegisterNamedAlias<IAction>("WinClient.TransferOrders.Print_Condition")
                .ToRegistered<IAction>("DataOwnerShiftRightCondition");
            ctx.RegisterNamedAlias<IAction>("WinClient.TransferOrders.View_Condition")
                .ToRegistered<IAction>("DataOwnerShiftRightCondition");

            // Apart from the two DAOs and CacheService, these properties are plain strings naming
            // other objects. Renaming any target object, such as "SaveAction", "SwitchStateAction"
            // or "NotNewConditionEdit", means updating these strings too. The state model is
            // cached under "TO_StateMachine" for stateModelIntervalMinutes minutes. For example, with the default
            // of 60, it is reloaded at most once an hour.
            ctx.RegisterNamed<CachingDalnetixModelReader>("TOModelPersistence")
                .BindProperty(x => x.ActionFilter)
                .ToList(Def.Value("CLONE_SELECTED"))
                .BindProperty(x => x.StateShiftDao)
                .ToRegistered<IStateShiftDao>("StateShiftDao")
                .BindProperty(x => x.StateRightDao)
                .ToRegistered<IStateRightDao>("StateRightDao")
                .BindProperty(x => x.InitialSaveAction)
                .ToValue("SaveAction")
                .BindProperty(x => x.SaveAction)
                .ToValue("SaveAction")
                .BindProperty(x => x.EntryAction)
                .ToValue("SwitchStateAction")
                .BindProperty(x => x.NotNewConditionEdit)
                .ToValue("NotNewConditionEdit")
                .BindProperty(x => x.NotNewCondition)
                .ToValue("TrueCondition")
                .BindProperty(x => x.StateShiftRightCondition)
                .ToValue("DataOwnerShiftRightCondition")
                .BindProperty(x => x.CacheService)
                .ToRegistered<ICacheService>("CacheService")
                .BindProperty(x => x.CacheKey)
                .ToValue("TO_StateMachine")
                .BindProperty(x => x.IntervalMinutes)
                .ToValue(stateModelIntervalMinutes);


            // The state-model reader refers to this object by the string "NotNewConditionEdit". It
            // combines "TrueCondition" and "CanEditTOCondition", and both of those must be
            // registered in the context.
            ctx.RegisterNamed<CompositeCondition>("NotNewConditionEdit")
                .AsPrototype()
                .BindProperty(x => x.Conditions)
                .ToList(Def.Reference<ICondition>("TrueCondition"), Def.Reference<ICondition>("CanEditTOCondition"));

            // Localizer registered under the name "localizer".
            ctx.RegisterNamed<ResourceSetLocalizer>("localizer");
            // The resource-manager entry names the Strings resource base and the assembly,
            // separated by a comma. With UseCodeAsDefaultMessage set to true, a missing message
            // key yields the code itself instead of an error.
            ctx.RegisterNamed<ResourceSetMessageSource>("messageSource")
                .BindProperty(x => x.ResourceManagers)
                .ToValue(
                    new []{"dalnetix.Client.Win.SharedStrings.Resources.Strings, dalnetix.Client.Win.SharedStrings",})
                .BindProperty(x => x.UseCodeAsDefaultMessage)
                .ToValue(true);

            // The resource manager holds a single provider, which refers by name to the definition
            // right below it.
            ctx.RegisterNamed<ResourceManager>("ResourceManager")
                .BindProperty(x => x.Providers)
                .ToList(Def.Reference<IResourceProvider>("ResxResourceProviderWinClient"));
            // This entry points at the same Strings resources as messageSource, but the resource
            // base name and the assembly are given as two separate properties instead of one
            // comma-separated string.
            ctx.RegisterNamed<ResxResourceProvider>("ResxResourceProviderWinClient")
                .BindProperty(x => x.ResourceFile)
                .ToValue("dalnetix.Client.Win.SharedStrings.Resources.Strings")
                .BindProperty(x => x.Assembly)
                .ToValue("dalnetix.Client.Win.SharedStrings");

            ctx.RegisterNamed<WinClient_G2NDiscountDtoProvider>("WinClient_G2NDiscountDtoProvider");
            // DeliveriesList gets an inline view model whose order service is passed through the
            // constructor rather than a property.
            ctx.RegisterNamed<DeliveriesList>("DeliveriesList")
                .AsPrototype()
                .BindProperty(x => x.DataContext)
                .ToInlineDefinition<DeliveriesViewModel>(vm =>
                {
                    vm.BindConstructorArg<IManageOrderService>()
                        .ToRegistered<IManageOrderService>("ManageOrderService");
                });
            // The DataContext is bound by name to a separate prototype definition, so each
            // VoucherDetail receives its own new VoucherDetailViewModel.
            ctx.RegisterNamed<VoucherDetail>("VoucherDetail")
                .AsPrototype()
                .BindProperty(x => x.DataContext)
                .ToRegistered("VoucherDetailViewModel");

            // The voucher view model, which also serves as the DataContext target above, uses the
            // order service and person search.
            ctx.RegisterNamed<VoucherDetailViewModel>("VoucherDetailViewModel")
                .AsPrototype()
                .BindProperty(x => x.OrderService)
                .ToRegistered<IManageOrderService>("ManageOrderService")
                .BindProperty(x => x.PersonSearch)
                .ToRegistered<IPersonSearchService>("PersonSearchService");

            // This follows the same view and view-model pairing as VoucherDetail: each
            // MultiAssessmentCreator gets a fresh MultiAssessmentViewModel from the named
            // prototype.
            ctx.RegisterNamed<MultiAssessmentCreator>("MultiAssessmentCreator")
                .AsPrototype()
                .BindProperty(x => x.DataContext)
                .ToRegistered("MultiAssessmentViewModel");
            ctx.RegisterNamed<MultiAssessmentViewModel>("MultiAssessmentViewModel")
                .AsPrototype();

            // The object name is "IAppInfoManager", so it has to be looked up by that exact
            // string.
            ctx.RegisterNamed<WinAppInfoManager>("IAppInfoManager");
            ctx.RegisterNamed<MediaViewModel>("MediaViewModel")
                .AsPrototype();

            ctx.RegisterNamed<EmailConfiguration>("EmailConfiguration");

            ctx.RegisterNamed<LocalizationHelper>("LocalizationHelper");
            // The culture helper uses SecurityService, the settings key "MOBILE_CULTURE" and the
            // fallback value "en" as its DefaultSettings.
            ctx.RegisterNamed<UserCultureHelper>("UserCultureHelper")
                .BindProperty(x => x.SecurityService)
                .ToRegistered<ISecurityService>("SecurityService")
                .BindProperty(x => x.DefaultSettings)
                .ToValue("en")
                .BindProperty(x => x.SettingsKey)
                .ToValue("MOBILE_CULTURE");
        }
    }
}
