/*
 * Registers the warehouse module's objects in a Spring.NET application context by name, wiring
 * each one to its collaborators through constructor arguments, property references and literal
 * values. The central object is MaintainWarehouseService, whose validation, settings, numbering
 * and file-storage dependencies are defined here as further named objects; its other references
 * point at names that must exist in the same context. Bindings go by name and Spring resolves them
 * when an object is created, so the order of registrations inside this method does not matter, but
 * every referenced name must be registered before the context builds these objects.
 */
using Spring.Context;
using Spring.FluentContext;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Service;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.Warehouse.Service.FileStorage;
using Dalnetix.Warehouse.Service.Numbering;
using Dalnetix.Warehouse.Service.Settings;
using Dalnetix.Warehouse.Service.Templates;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Templates;
using Dalnetix.Warehouse.Service.Contract.Dto;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Init_services_warehouse
        /// </summary>
        public static void Init_services_warehouse(IConfigurableApplicationContext ctx)
        {
            #region services_warehouse
            // MaintainWarehouseService receives the org-structure service as its single
            // constructor argument and everything else through property injection.
            // ValidationService is bound to WHValidationService and Numbering to PolishNumbering,
            // both registered further down in this method. Renaming a registration without
            // changing the matching ToRegistered name leaves a property pointing at a missing
            // object, and creating the service then fails.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<MaintainWarehouseService>(ctx, "MaintainWarehouseService")
                    .BindConstructorArg<IManageOrgStructureService>()
                    .ToRegistered("ManageOrgStructureService")
                    .BindProperty<ISecurityService>(x => x.SecurityService)
                    .ToRegistered("SecurityService")
                    .BindProperty<ICacheService>(x => x.CacheService)
                    .ToRegistered("CacheService")
                    .BindProperty<IValidationService>(x => x.ValidationService)
                    .ToRegistered("WHValidationService")
                    .BindProperty<IWarehouseTransactionItemDao>(x => x.WarehouseTransactionItemDao)
                    .ToRegistered("WarehouseTransactionItemDao")
                    .BindProperty<IWarehouseDao>(x => x.WarehouseDao)
                    .ToRegistered("WarehouseDao")
                    .BindProperty<IDao<Dalnetix.Warehouse.Dao.Contract.Domain.WarehouseTransactionTarget>>(x => x.WarehouseTransactionTargetDao)
                    .ToRegistered("WarehouseTransactionTargetDao")
                    .BindProperty<IInstitutionDao>(x => x.InstitutionDao)
                    .ToRegistered("InstitutionDao")
                    .BindProperty<IPersonDao>(x => x.PersonDao)
                    .ToRegistered("PersonDao")
                    .BindProperty<IProductDao>(x => x.ProductDao)
                    .ToRegistered("ProductDao")
                    .BindProperty<IBrandDao>(x => x.BrandDao)
                    .ToRegistered("BrandDao")
                    .BindProperty<IProductPriceDao>(x => x.ProductPriceDao)
                    .ToRegistered("ProductPriceDao")
                    .BindProperty<ICurrencyDao>(x => x.CurrencyDao)
                    .ToRegistered("CurrencyDao")
                    .BindProperty<IDramerexTypeDao>(x => x.DramerexTypeDao)
                    .ToRegistered("DramerexTypeDao")
                    .BindProperty<IDao<ProductBatch>>(x => x.ProductBatchDao)
                    .ToRegistered("ProductBatchDao")
                    .BindProperty<IWorkplaceDao>(x => x.WorkplaceDao)
                    .ToRegistered("WorkplaceDao")
                    .BindProperty<IWarehouseTransactionDao>(x => x.WarehouseTransactionDao)
                    .ToRegistered("WarehouseTransactionDao")
                    .BindProperty<IWarehouseTransactionAttachmentDao>(x => x.WarehouseTransactionAttachmentDao)
                    .ToRegistered("WarehouseTransactionAttachmentDao")
                    .BindProperty<IExtraDataDao>(x => x.ExtraDataDao)
                    .ToRegistered("ExtraDataDao")
                    .BindProperty<ITransactionNumbering>(x => x.Numbering)
                    .ToRegistered("PolishNumbering")
                    .BindProperty<WarehouseSettingsProvider>(x => x.SettingsProvider)
                    .ToRegistered("WarehouseSettingsProvider")
                    .BindProperty<Dalnetix.Common.Service.Contract.IPersonSearchService>(x => x.PersonSearch)
                    .ToRegistered("PersonSearchService")
                    .BindProperty<Dalnetix.Common.Service.Contract.IInstitutionSearchService>(x => x.InstitutionSearch)
                    .ToRegistered("InstitutionSearchService")
                    .BindProperty<Dalnetix.Product.Service.Contract.IProductSearchService>(x => x.ProductSearchService)
                    .ToRegistered("ProductSearchService")
                    .BindProperty<Dalnetix.ActivityCR.Service.Contract.ICalendarService>(x => x.CalendarService)
                    .ToRegistered("CalendarService")
                    .BindProperty<PRIVONOR.Core.Messaging.IMessageBusManager>(x => x.MessageBusManager)
                    .ToRegistered("BusManager")
                    .BindProperty<Dalnetix.Common.Service.Contract.IFileManagerService>(x => x.FileManagerService)
                    .ToRegistered("WhFileManagerService")
                    .BindProperty<Dalnetix.Templates.DalnetixTemplateProcessor>(x => x.DalnetixTemplateProcessor)
                    .ToRegistered("DalnetixTemplateProcessor")
                    .BindProperty<IBinaryDataDao>(x => x.BinaryDataDao)
                    .ToRegistered("BinaryDataDao");

            // Gets its rules only through Resolver. The chain runs from WHValidationService to
            // WHDependencyResolver, then WHValidationSettingsResourceAdapter, then
            // WarehouseValidationProvider, which supplies the validator XML below.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Validation.Service.ValidationService>(ctx, "WHValidationService")
                    .BindProperty(x => x.Resolver).ToRegistered("WHDependencyResolver");

            // Supplies the validation configuration as a string setting under key
            // WAREHOUSE_VALIDATION, read through ModuleSettingDao and cached in SettingsCache,
            // with the embedded Spring validation XML bound as DefaultSettings. The XML defines
            // three groups: TransactionItem with one validator, WHTransactionEntry with seven
            // whose message ids cover transaction limits, warehouse state, expired products,
            // future dates, product count, closed dates and stock limits, and
            // DeleteWHTransactionEntry with a delete-state check plus the same closed-date check.
            // Validators reference MaintainWarehouseService, WarehouseSettingsProvider and
            // CalendarService by name, so those names must stay registered.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<StringSettingsProvider>(ctx, "WarehouseValidationProvider")
                .BindProperty(x => x.SettingsKey).ToValue("WAREHOUSE_VALIDATION")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
                .BindProperty<string> (x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?><objects xmlns=""http://www.springframework.net"" xmlns:v=""http://www.springframework.net/validation"">
              <v:group id=""TransactionItem"" >
                <v:validator type=""Dalnetix.Warehouse.Service.Validation.WarehouseItemSelectionValidator, Dalnetix.Warehouse.Service""  test="""">
                  <v:message id=""error.item.invalid"" providers=""error""/>
                  <v:property name=""WarehouseTransactionDao"" ref=""WarehouseTransactionDao""></v:property>
                  <v:property name=""SettingsProvider"" ref=""WarehouseSettingsProvider""></v:property>
                </v:validator>
              </v:group>
              <v:group id=""WHTransactionEntry"" >
                <v:validator type=""Dalnetix.Warehouse.Service.Validation.WarehouseTrnEntryValidator, Dalnetix.Warehouse.Service""  test="""">
                  <v:message id=""validator_error_transactionLimitsExceeded"" providers=""error""/>
                  <v:property name=""WarehouseTransactionDao"" ref=""WarehouseTransactionDao""></v:property>
                  <v:property name=""SettingsProvider"" ref=""WarehouseSettingsProvider""></v:property>
                </v:validator>
                <v:validator type=""Dalnetix.Warehouse.Service.Validation.TrnStateValidator, Dalnetix.Warehouse.Service""  test="""">
                  <v:message id=""validator_error_warehouseState"" providers=""error""/>
                  <v:property name=""MaintainWarehouseService"" ref=""MaintainWarehouseService""></v:property>
                </v:validator>
                <v:validator type=""Dalnetix.Warehouse.Service.Validation.ExpiredProductValidator, Dalnetix.Warehouse.Service"" test="""">
                  <v:message id=""validator_error_expiredProduct"" providers=""error"" />
                </v:validator>
                <v:validator type=""Dalnetix.Warehouse.Service.Validation.TrnFutureDateValidator, Dalnetix.Warehouse.Service"" test="""">
                 <v:message id=""error_whFutureDate"" providers=""error"" />
               </v:validator>
                <v:validator type=""Dalnetix.Warehouse.Service.Validation.MaxProductsCountValidator, Dalnetix.Warehouse.Service"" test="""">
                  <v:property name=""SettingsProvider"" ref=""WarehouseSettingsProvider""></v:property>
                  <v:message id=""validator_error_maxProductsCount"" providers=""error"" />
                </v:validator>
                <v:validator type=""Dalnetix.Warehouse.Service.Validation.TrnDateValidator, Dalnetix.Warehouse.Service"" test="""">
                  <v:property name=""CalendarService"" ref=""CalendarService""></v:property>
                  <v:message id=""error_DateClosed"" providers=""error""/>
                </v:validator>
                <v:validator type=""Dalnetix.Warehouse.Service.Validation.ProductStockLimitValidator, Dalnetix.Warehouse.Service"" test="""">
                  <v:property name=""MaintainWarehouseService"" ref=""MaintainWarehouseService"" />
                  <v:message id=""error_stockLimit"" providers=""error""/>
                </v:validator>
              </v:group>
              <v:group id=""DeleteWHTransactionEntry"" >
                <v:validator type=""Dalnetix.Warehouse.Service.Validation.StateAllowDeleteValidator, Dalnetix.Warehouse.Service""  test="""">
                  <v:message id=""error_stateAllowDeleteWhItem"" providers=""error""/>
                </v:validator>
                <v:validator type=""Dalnetix.Warehouse.Service.Validation.TrnDateValidator, Dalnetix.Warehouse.Service"" test="""">
                  <v:property name=""CalendarService"" ref=""CalendarService""></v:property>
                  <v:message id=""error_DateClosed"" providers=""error""/>
                </v:validator>
              </v:group>
            </objects>");

            // Turns WarehouseValidationProvider into a configuration source for the resolver; it
            // is the only entry in WHDependencyResolver's Providers list.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<ModuleSettingsResourceAdapter>(ctx, "WHValidationSettingsResourceAdapter")
                    .BindProperty(x => x.Settings).ToRegistered("WarehouseValidationProvider");
            // The Providers list holds one reference typed as IConfigurationAdapter, so the
            // adapter registered above must be assignable to that interface. Adding another
            // configuration source means adding another Def.Reference to the ToList call.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<Resolver>(ctx, "WHDependencyResolver")
                .BindProperty(x => x.Name).ToValue("WHDependencyResolver")
                .BindProperty(x => x.Providers).ToList(
                Spring.FluentContext.Definitions.Def.Reference<Dalnetix.Core.IConfigurationAdapter>("WHValidationSettingsResourceAdapter")
                );

            // Holds warehouse settings under key WAREHOUSE_SETTINGS, read through ModuleSettingDao
            // and cached in SettingsCache, with WHDefaultSettings as its default. It is shared by
            // MaintainWarehouseService and by three validators in the XML above: the
            // item-selection, transaction-entry and max-products-count validators.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<WarehouseSettingsProvider>(ctx, "WarehouseSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("WAREHOUSE_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.DefaultSettings).ToRegistered("WHDefaultSettings")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");

            // Default settings object; the nullable decimals MaxPerYear and MaxPerTransaction are
            // both set to 1000.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<WHModuleSettingDto>(ctx, "WHDefaultSettings")
                .BindProperty<decimal?>(x => x.MaxPerYear).ToValue(1000)
                .BindProperty<decimal?>(x => x.MaxPerTransaction).ToValue(1000);

            // Numbering bound to MaintainWarehouseService.Numbering; it uses UserDetailDao and the
            // same ExtraDataDao registration that the service also references.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<PolishNumbering>(ctx, "PolishNumbering")
                .BindProperty(x => x.UserDetailDao).ToRegistered("UserDetailDao")
                .BindProperty(x => x.ExtraDataDao).ToRegistered("ExtraDataDao");

            // Wired with the same MaintainWarehouseService and SecurityService registrations that
            // the rest of this method uses.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<CloseTrnsAction>(ctx, "CloseTrnsAction")
                .BindProperty(x => x.MaintainWarehouseService).ToRegistered("MaintainWarehouseService")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService");

            // File manager injected into MaintainWarehouseService as FileManagerService. Storage
            // goes through WarehouseBinaryDataStrategy, repository info and the MIME mapping are
            // references, and DefaultMimeType is application/octet-stream, the standard type for
            // arbitrary binary data.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<SimpleFileManagerService>(ctx, "WhFileManagerService")
                .BindProperty(x => x.StorageStrategy).ToRegistered("WarehouseBinaryDataStrategy")
                .BindProperty(x => x.FileRepositoryInfo).ToRegistered("FileRepositoryInfo")
                .BindProperty<string>(x => x.DefaultMimeType).ToValue("application/octet-stream")
                .BindProperty(x => x.MimeTypeMapping).ToRegistered("MimeTypeMapping");

            // Storage strategy behind WhFileManagerService; it binds BinaryDataDao and
            // WarehouseTransactionAttachmentDao by the same names MaintainWarehouseService uses.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<WarehouseBinaryDataStrategy>(ctx, "WarehouseBinaryDataStrategy")
                .BindProperty(x => x.BinaryDataDao).ToRegistered("BinaryDataDao")
                .BindProperty(x => x.WarehouseTransactionAttachmentDao).ToRegistered("WarehouseTransactionAttachmentDao");

            // Mapping pairs the key WHExportContext with WHExportDataAdapter. Both are plain
            // string values from Def.Value, not references, so the factory is given the object
            // name rather than the adapter instance; that name must match the ExportDataAdapter
            // registration below.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<DalnetixDataAdapterFactory>(ctx, "WHDalnetixDataAdapterFactory")
                .BindProperty(x => x.Mapping).ToDictionary(
                d =>
                {
                    // Each Set adds one dictionary entry; another export context needs another Set
                    // call with a distinct key.
                    d.Set(
                        Spring.FluentContext.Definitions.Def.Value<string>("WHExportContext"),
                        Spring.FluentContext.Definitions.Def.Value<string>("WHExportDataAdapter"));
                });
            
                // DefaultRender references TemplateRender, and Mapping pairs the same
                // WHExportContext key with the name WHRender. Both factories are keyed by that
                // string, so renaming the context means changing it in both mappings.
                Spring.FluentContext.ContextRegistrations.RegisterNamed<DalnetixRendererFactory>(ctx, "WHDalnetixRendererFactory")
                .BindProperty(x => x.DefaultRender).ToRegistered("TemplateRender")
                .BindProperty(x => x.Mapping).ToDictionary(
                d =>
                {
                    // As in the adapter factory, the value is the renderer's registered name as a
                    // string, which must match the WHRender registration below.
                    d.Set(
                        Spring.FluentContext.Definitions.Def.Value<string>("WHExportContext"),
                        Spring.FluentContext.Definitions.Def.Value<string>("WHRender"));
                });

                // Registered under the name the adapter factory's mapping holds for
                // WHExportContext; it is given the security, person search and institution search
                // services.
                Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Warehouse.Service.Templates.ExportDataAdapter>(ctx, "WHExportDataAdapter")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.PersonSearchService).ToRegistered("PersonSearchService")
                .BindProperty(x => x.InstitutionSearchService).ToRegistered("InstitutionSearchService");

                // Registered under WHRender, the name the renderer factory maps to
                // WHExportContext, with no property bindings.
                Spring.FluentContext.ContextRegistrations.RegisterNamed<SyncfusionRenderer>(ctx, "WHRender");
            #endregion
        }
    }
}
