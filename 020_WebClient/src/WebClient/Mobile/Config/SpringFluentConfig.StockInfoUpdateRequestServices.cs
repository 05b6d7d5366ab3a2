/*
 * Registers named Spring.NET objects for stock-info settings and for update requests, using the
 * fluent API of the shared SpringFluentConfig partial class. Each call sets properties either to
 * literal values or to other objects looked up by name, so a name used in ToRegistered must match
 * a registered name exactly. The names used include ones registered in these methods and others
 * such as ModuleSettingDao and SettingsCache. The settings chains follow one pattern: a
 * StringSettingsProvider reads a module setting by key through ModuleSettingDao and SettingsCache,
 * and a ModuleSettingsResourceAdapter exposes that provider to whatever consumes it.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Core;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.UpdateRequest.Dao.Contract;
using Dalnetix.UpdateRequest.Service;
using Dalnetix.UpdateRequest.Service.Contract.Dto;
using Dalnetix.UpdateRequest.Service.PublicRegistry;
using Dalnetix.UpdateRequest.Service.Settings;
using Dalnetix.Validation.Service;
using Spring.Context;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Init service torder stockinfo in Spring context.
        /// </summary>
        /// <param name="ctx">Configurable application context.</param>
        public static void Init_services_torder_stockinfo(IConfigurableApplicationContext ctx)
        {
            // Sets up the STOCK_INFO module setting with an XML default: a Spring objects document
            // with no object definitions. The default is set as a property value, so the provider
            // has something to hand out when no stored setting is found. The adapter registered
            // next binds its Settings to the name "StockInfoSettings", so renaming either
            // registration alone breaks the link between them.
            _ = ContextRegistrations.RegisterNamed<StringSettingsProvider>(ctx, "StockInfoSettings")
                .BindProperty(x => x.SettingsKey)
                .ToValue("STOCK_INFO")
                .BindProperty(x => x.ModuleSettingDao)
                .ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache)
                .ToRegistered("SettingsCache")
                .BindProperty(x => x.DefaultSettings)
                .ToValue("<?xml version=\"1.0\" encoding=\"utf-8\" ?><objects xmlns=\"http://www.springframework.net\"></objects>");
            // END ContextRegistrations<StringSettingsProvider>(StockInfoSettings)
            _ = ContextRegistrations.RegisterNamed<ModuleSettingsResourceAdapter>(ctx, "StockInfoSettingsResourceAdapter")
                .BindProperty(x => x.Settings)
                .ToRegistered("StockInfoSettings");
            // END ContextRegistrations<ModuleSettingsResourceAdapter>(StockInfoSettingsResourceAdapter)
        }
        // END Init_services_torder_stockinfo()

        /// <summary>
        /// Init service update_request in Spring context.
        /// </summary>
        /// <param name="ctx">Configurable application context.</param>
        public static void Init_services_updateRequest(IConfigurableApplicationContext ctx)
        {
            // Sets up the update-request service and the objects it depends on. Names like
            // URValidationService and UrSettingsProvider are registered later in this method; they
            // are referenced by name here, so the order of these calls does not have to follow the
            // order of dependencies. Validation goes through URDependencyResolver, whose Providers
            // list has a single entry, the URAutoProcessResourceAdapter. That adapter reads the
            // UR_AUTOPROCESS setting, and its default XML defines a condition URAutoProcess whose
            // test is false. UrSettingsProvider reads MOBILE_UR_SETTINGS and falls back to
            // UrDefaultSettings, where work phone 1 is visible and required and the workplace cell
            // phone is visible but not required. PublicRegistryFactory gets that provider through
            // its constructor, while CzAres and SkFinstat are registered with no bindings.
            _ = ContextRegistrations.RegisterNamed<ManageUpdateRequestService>(ctx, "ManageUpdateRequestService")
                .BindProperty(x => x.SecurityService)
                .ToRegistered("SecurityService")
                .BindProperty(x => x.UpdateRequestDao)
                .ToRegistered("UpdateRequestDao")
                .BindProperty(x => x.InstitutionDao)
                .ToRegistered("InstitutionDao")
                .BindProperty(x => x.PersonDao)
                .ToRegistered("PersonDao")
                .BindProperty(x => x.WorkplaceDao)
                .ToRegistered("WorkplaceDao")
                .BindProperty(x => x.AddressDao)
                .ToRegistered("AddressDao")
                .BindProperty(x => x.CityDao)
                .ToRegistered("CityDao")
                .BindProperty(x => x.StreetDao)
                .ToRegistered("StreetDao")
                .BindProperty(x => x.ValidationService)
                .ToRegistered("URValidationService")
                .BindProperty(x => x.ContactDetailService)
                .ToRegistered("ManageContactDetailService");
            // END ContextRegistrations<ManageUpdateRequestService>(ManageUpdateRequestService)
            _ = ContextRegistrations.RegisterNamed<ValidationService>(ctx, "URValidationService")
                .BindProperty(x => x.Resolver)
                .ToRegistered("URDependencyResolver");
            // END ContextRegistrations<ValidationService>(URValidationService)
            _ = ContextRegistrations.RegisterNamed<Resolver>(ctx, "URDependencyResolver")
                .BindProperty(x => x.Name)
                .ToValue("URDependencyResolver")
                .BindProperty(x => x.Providers)
                .ToList(Def.Reference<IConfigurationAdapter>("URAutoProcessResourceAdapter"));
            // END ContextRegistrations<Resolver>(URDependencyResolver)
            _ = ContextRegistrations.RegisterNamed<ModuleSettingsResourceAdapter>(ctx, "URAutoProcessResourceAdapter")
                .BindProperty(x => x.Settings)
                .ToRegistered("URAutoProcessSettings");
            // END ContextRegistrations<ModuleSettingsResourceAdapter>(URAutoProcessResourceAdapter)
            _ = ContextRegistrations.RegisterNamed<StringSettingsProvider>(ctx, "URAutoProcessSettings")
                .BindProperty(x => x.SettingsKey)
                .ToValue("UR_AUTOPROCESS")
                .BindProperty(x => x.ModuleSettingDao)
                .ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache)
                .ToRegistered("SettingsCache")
                .BindProperty(x => x.DefaultSettings)
                .ToValue("<objects xmlns=\"http://www.springframework.net\" xmlns:v=\"http://www.springframework.net/validation\">\r\n                <v:condition id=\"URAutoProcess\" test=\"false\" /></objects>");
            // END ContextRegistrations<StringSettingsProvider>(URAutoProcessSettings)
            _ = ContextRegistrations.RegisterNamed<UrSettingsProvider>(ctx, "UrSettingsProvider")
                .BindProperty(x => x.SettingsKey)
                .ToValue("MOBILE_UR_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao)
                .ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.DefaultSettings)
                .ToRegistered("UrDefaultSettings")
                .BindProperty(x => x.Cache)
                .ToRegistered("SettingsCache");
            // END ContextRegistrations<UrSettingsProvider>(UrSettingsProvider)
            _ = ContextRegistrations.RegisterNamed<UrModuleSettingDto>(ctx, "UrDefaultSettings")
                .BindProperty(x => x.PhoneWork1Visible)
                .ToValue(true)
                .BindProperty(x => x.PhoneWork1Required)
                .ToValue(true)
                .BindProperty(x => x.PhoneCellWorkplaceVisible)
                .ToValue(true)
                .BindProperty(x => x.PhoneCellWorkplaceRequired)
                .ToValue(false);
            // END ContextRegistrations<UrModuleSettingDto>(UrDefaultSettings)
            _ = ContextRegistrations.RegisterNamed<PublicRegistryFactory>(ctx, "PublicRegistryFactory")
                .BindConstructorArg<UrSettingsProvider>()
                .ToRegistered("UrSettingsProvider");
            // END ContextRegistrations<PublicRegistryFactory>(PublicRegistryFactory)
            _ = ContextRegistrations.RegisterNamed<CzAres>(ctx, "CzAres");
            // END ContextRegistrations<CzAres>(CzAres)
            _ = ContextRegistrations.RegisterNamed<SkFinstat>(ctx, "SkFinstat");
            // END ContextRegistrations<SkFinstat>(SkFinstat)
        }
        // END Init_services_updateRequest()
    }
}
