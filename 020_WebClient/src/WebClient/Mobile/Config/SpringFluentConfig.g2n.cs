/*
 * Wires the gross-to-net objects into a Spring.NET fluent application context: the central
 * G2NService, a local helper, the settings providers, the resolvers built over them, a data
 * adapter for export templates, and one validator group. Each registration gives an object a name,
 * and each BindProperty(...).ToRegistered(...) injects another object by that name. Several
 * objects are shared. G2NSettingsProvider feeds G2NService, G2NLocal and the validator.
 * G2NDependencyResolver feeds G2NService and G2NValidationService. All the string-keyed settings
 * providers read through the same ModuleSettingDao and SettingsCache.
 */
using Welvolor.Notification;
using Welvolor.StateMachine;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.GrossToNet.Notification;
using Dalnetix.GrossToNet.Setting;
using Dalnetix.GrossToNet.Settings;
using Dalnetix.GrossToNet.StateMachine;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TransferOrder.Common;
using Dalnetix.Validation.Service;
using Dalnetix.Validation.Service.Contract;
using Spring.Context;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using Spring.Validation;
using System.Collections.Generic;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Only adds definitions to ctx and returns nothing. Several names are referenced before
        /// they are registered further down this method, such as G2NDependencyResolver,
        /// G2NServiceResolver, G2NSettingsProvider and
        /// SendEmailToDistributorsActionSettingProvider. So renaming any registration means
        /// updating every ToRegistered string that points to it.
        /// </summary>
        public static void Init_services_g2n(IConfigurableApplicationContext ctx)
        {
            // Every property is set by name reference, so a typo in one of these strings is not a
            // compile error. Two properties take resolvers that are built differently below.
            // Resolver gets the validation/calculation resolver, while G2NServiceResolver gets the
            // resolver backed by the embedded XML settings.
            ctx.RegisterNamed<G2NService>("G2NService")
                .BindProperty(x => x.ProcessFactory).ToRegistered("G2NProcessFactory")
                .BindProperty(x => x.CacheService).ToRegistered("CacheService")
                .BindProperty(x => x.ModelPersistence).ToRegistered("G2NDiscountModelPersistence")
                .BindProperty(x => x.StateMachine).ToRegistered("DalnetixStateMachine")
                .BindProperty(x => x.G2NTemplateDao).ToRegistered("G2NTemplateDao")
                .BindProperty(x => x.G2NTemplatePrivilegeDao).ToRegistered("G2NTemplatePrivilegeDao")
                .BindProperty(x => x.G2NTemplateChainDao).ToRegistered("G2NTemplateChainDao")
                .BindProperty(x => x.G2NTemplateBoundaryDao).ToRegistered("G2NTemplateBoundaryDao")
                .BindProperty(x => x.G2NDiscountDao).ToRegistered("G2NDiscountDao")
                .BindProperty(x => x.ManageOrgStructureService).ToRegistered("ManageOrgStructureService")
                .BindProperty(x => x.InstitutionSearch).ToRegistered("InstitutionSearchService")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.MaintainDynamicValuesService).ToRegistered("MaintainDynamicValuesService")
                .BindProperty(x => x.Resolver).ToRegistered("G2NDependencyResolver")
                .BindProperty(x => x.DistributorInstitutionCodeDao).ToRegistered("DistributorInstitutionCodeDao")
                .BindProperty(x => x.ValidationService).ToRegistered("ValidationService")
                .BindProperty(x => x.TemplateStoreDao).ToRegistered("TemplateStoreDao")
                .BindProperty(x => x.GrossToNetResultDao).ToRegistered("GrossToNetResultDao")
                .BindProperty(x => x.DistributorInstitutionCodeChainDao).ToRegistered("DistributorInstitutionCodeChainDao")
                .BindProperty(x => x.SettingsProvider).ToRegistered("G2NSettingsProvider")
                .BindProperty(x => x.G2NDiscountItemDao).ToRegistered("G2NDiscountItemDao")
                .BindProperty(x => x.G2NDiscountDistribInstDao).ToRegistered("G2NDiscountDistribInstDao")
                .BindProperty(x => x.G2NServiceResolver).ToRegistered("G2NServiceResolver")
                .BindProperty(x => x.Notifications).ToRegistered("Notification")
                .BindProperty(x => x.ModuleSettingsProvider).ToRegistered("SendEmailToDistributorsActionSettingProvider")
                .BindProperty(x => x.CalculationManager).ToRegistered("CalculationManager");
            // Shares DistributorInstitutionCodeDao, G2NSettingsProvider, CacheService,
            // MaintainDynamicValuesService and G2NTemplateDao with G2NService. Its
            // DynamicValuesService property receives the object registered as
            // MaintainDynamicValuesService.
            ctx.RegisterNamed<G2NLocal>("G2NLocal")
                .BindProperty(x => x.DistributorDao).ToRegistered("DistributorDao")
                .BindProperty(x => x.DistributorInstitutionCodeDao).ToRegistered("DistributorInstitutionCodeDao")
                .BindProperty(x => x.SettingsProvider).ToRegistered("G2NSettingsProvider")
                .BindProperty(x => x.CacheService).ToRegistered("CacheService")
                .BindProperty(x => x.DynamicValuesService).ToRegistered("MaintainDynamicValuesService")
                .BindProperty(x => x.G2NTemplateDao).ToRegistered("G2NTemplateDao")
                .BindProperty(x => x.DfValueDao).ToRegistered("DfValueDao");
            // The Providers list holds the validation adapter first and the calculation adapter
            // second, in the order the Def.List arguments are written. Name is set to the same
            // string as the registration name.
            ctx.RegisterNamed<Resolver>("G2NDependencyResolver")
                .BindProperty(x => x.Name).ToValue("G2NDependencyResolver")
                .BindProperty(x => x.Providers).To(Def.List<IConfigurationAdapter>(
                    Def.Reference<IConfigurationAdapter>("G2NValidationSettingsResourceAdapter"),
                    Def.Reference<IConfigurationAdapter>("G2NCalculationSettingsResourceAdapter")));
            // This provider and the G2NValidationSettings one below are both
            // StringSettingsProvider. They differ only in SettingsKey, which selects which module
            // setting is read through the shared ModuleSettingDao and SettingsCache.
            ctx.RegisterNamed<StringSettingsProvider>("G2NCalculationSettings")
                .BindProperty(x => x.SettingsKey).ToValue("G2N_CALCULATION")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");
            // Exposes the G2NCalculationSettings provider to a Resolver as an
            // IConfigurationAdapter, and is listed second in G2NDependencyResolver.
            ctx.RegisterNamed<ModuleSettingsResourceAdapter>("G2NCalculationSettingsResourceAdapter")
                .BindProperty(x => x.Settings).ToRegistered("G2NCalculationSettings");
            // Same shape as G2NCalculationSettings, but keyed by G2N_VALIDATION.
            ctx.RegisterNamed<StringSettingsProvider>("G2NValidationSettings")
                .BindProperty(x => x.SettingsKey).ToValue("G2N_VALIDATION")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");
            // Adapter over G2NValidationSettings, listed first in G2NDependencyResolver.
            ctx.RegisterNamed<ModuleSettingsResourceAdapter>("G2NValidationSettingsResourceAdapter")
                .BindProperty(x => x.Settings).ToRegistered("G2NValidationSettings");
            // Uses the G2NSettingProvider type rather than StringSettingsProvider, but is given
            // the same dao and cache. G2NService, G2NLocal and the ForbiddenTypeValidator in
            // CanCreateTransferOrderDiscount all read settings through this object.
            ctx.RegisterNamed<G2NSettingProvider>("G2NSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("G2N_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");
            // Reuses G2NDependencyResolver, so this validation service and G2NService resolve
            // through the same two settings adapters.
            ctx.RegisterNamed<ValidationService>("G2NValidationService")
                .BindProperty(x => x.Resolver).ToRegistered("G2NDependencyResolver");
            // The adapter is defined inline with Def.Object and has no name of its own, so nothing
            // else in the context can reference it. Its only input is G2NServiceSettings.
            ctx.RegisterNamed<Resolver>("G2NServiceResolver")
                .BindProperty(x => x.Name).ToValue("G2NServiceResolver")
                .BindProperty(x => x.Providers).To(Def.List<IConfigurationAdapter>(
                    Def.Object<ModuleSettingsResourceAdapter>(o => o
                        .BindProperty(x => x.Settings).ToRegistered("G2NServiceSettings")
                    ))
                );
            // DefaultSettings holds Spring XML object definitions. In them, ITemplateProcessor
            // references G2NTemplateDataAdapterFactory, SyncFusionTemplateRender and
            // BinaryTemplateManager by id. The factory's Mapping entry maps G2NExportContext to
            // the name G2NExportDataAdapter, which matches the registration directly below, so
            // renaming either side breaks that link. The string is read under the same dao and
            // cache as the other providers, with key G2NSERVICE_SETTINGS.
            ctx.RegisterNamed<StringSettingsProvider>("G2NServiceSettings")
                .BindProperty(x => x.DefaultSettings).ToValue("<?xml version=\"1.0\" encoding=\"utf-8\" ?><objects xmlns=\"http://www.springframework.net\" xmlns:v=\"http://www.springframework.net/validation\">\r\n                        <object id=\"ITemplateProcessor\" type=\"Dalnetix.Templates.DalnetixTemplateProcessor, Dalnetix.Templates\">\r\n                        <property name=\"DalnetixDataAdapterFactory\" ref=\"G2NTemplateDataAdapterFactory\" />\r\n                        <property name=\"Render\" ref=\"SyncFusionTemplateRender\" />\r\n                        <property name=\"TemplateManager\" ref=\"BinaryTemplateManager\" />\r\n                        </object>\r\n\r\n                        <object id=\"SyncFusionTemplateRender\" type=\"Dalnetix.GrossToNet.Notification.ExcelRenderer, Dalnetix.GrossToNet\" />\r\n\r\n                        <object id=\"G2NTemplateDataAdapterFactory\" type=\"Dalnetix.Templates.DalnetixDataAdapterFactory, Dalnetix.Templates\">\r\n                        <property name=\"Mapping\" >\r\n                        <dictionary key-type=\"string\" value-type=\"string\">\r\n                        <entry key=\"G2NExportContext\" value=\"G2NExportDataAdapter\"/>\r\n                        </dictionary>\r\n                        </property>\r\n                        </object>\r\n\r\n                        </objects>")
                .BindProperty(x => x.SettingsKey).ToValue("G2NSERVICE_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");
            // Takes G2NService as a property, so the export adapter calls into the same service
            // instance configuration as the rest of the module. Read as a .NET custom format,
            // DateFormat gives a two-digit day, a two-digit month and a four-digit year, separated
            // by dots.
            ctx.RegisterNamed<ExportDataAdapter>("G2NExportDataAdapter")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.GrossToNetResultDao).ToRegistered("GrossToNetResultDao")
                .BindProperty(x => x.G2NService).ToRegistered("G2NService")
                .BindProperty(x => x.DateFormat).ToValue("dd.MM.yyyy");
            // A group holding a single ForbiddenTypeValidator. It is configured with two key
            // lists: ForbiddenTypeKeys with two entries and ExistApprovedTypeKeys with eight.
            // Failures are reported under the resource key error_CreateTOForbidden. The validator
            // also gets G2NService, G2NSettingsProvider and DistributorInstitutionCodeChainDao,
            // which are the same registrations G2NService itself uses.
            ctx.RegisterNamed<ValidatorGroup>("CanCreateTransferOrderDiscount")
                .BindProperty(x => x.Validators).To(Def.List<IValidator>(
                    Def.Object<ForbiddenTypeValidator>(v => v
                        .BindProperty(x => x.ForbiddenTypeKeys).ToValue(new List<string> { "E_FB_TO_APPROVE", "F_FB_TO_AUTOMAT" })
                        .BindProperty(x => x.ExistApprovedTypeKeys).ToValue(new List<string> { 
                            "G_SELLIN_BEZ_PODM", 
                            "K_SELLIN_OBRAT_LEK", 
                            "L_SELLIN_OBRAT_RET", 
                            "M_MRKTSHARE_SELLIN", 
                            "N_SELLOUT_BEZ_PODM", 
                            "O_SELLOUT_OBRAT_LEK", 
                            "P_SELLOUT_OBRAT_RET", 
                            "R_MRKTSHARE_SELLOUT" })
                        .AddError<ForbiddenTypeValidator>("error_CreateTOForbidden")
                        .BindProperty(x => x.G2NService).ToRegistered("G2NService")
                        .BindProperty(x => x.SettingProvider).ToRegistered("G2NSettingsProvider")
                        .BindProperty(x => x.DistributorInstitutionCodeChainDao).ToRegistered("DistributorInstitutionCodeChainDao")
                    )
                )
            );
            // G2NService reads this object through its ModuleSettingsProvider property. Like the
            // other providers, it is keyed by its own SettingsKey over the shared ModuleSettingDao
            // and SettingsCache.
            ctx.RegisterNamed<SendEmailToDistributorsActionSettingProvider>("SendEmailToDistributorsActionSettingProvider")
                .BindProperty(x => x.SettingsKey).ToValue("G2N_SEND_EMAIL_TO_DISTRIBUTORS_ACTION_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");
        }
    }
}
