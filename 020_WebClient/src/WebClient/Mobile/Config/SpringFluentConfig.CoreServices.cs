/*
 * Registers the mobile web client's core service objects by name in a Spring.NET application
 * context: app info, dependency resolver, caches, audit and change-log services, org-structure and
 * dynamic-value services, validation, and module-settings providers. Objects are wired by setting
 * each property to another registration by name, so the name strings are the only link between
 * registrations. Several referenced names, such as BusManager, SecurityService and the DAOs, are
 * registered outside this method and must exist in the same context. Settings providers share one
 * shape: a settings key, ModuleSettingDao, a cache and a default value. Validation runs as a
 * chain: ValidationService uses DependencyResolver, whose adapters wrap two XML settings providers
 * defined near the end.
 */
using PRIVONOR.Core.Messaging;
using Dalnetix.Audit;
using Dalnetix.Audit.Contract;
using Dalnetix.Audit.Dao.Contract;
using Dalnetix.Audit.Domain;
using Dalnetix.Cache.Service;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Business;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service;
using Dalnetix.Security.Service;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.Security.Service.Settings;
using Dalnetix.Validation.Service;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {

        #region Metody pro registraci aplikac

        /// <summary>
        /// Only adds definitions. Wiring is by name and Spring resolves references when it builds
        /// the objects, so a registration may refer to one added later in this method, as
        /// MaintainDynamicValuesService refers to TargetGroupSettings.
        /// </summary>
        public static void Init_services_core(AbstractApplicationContext ctx)
        {                    
            #region Core

            // Registered under AppInfoProvider so that AuditService can receive it through its
            // AppInfo property.
            ctx.RegisterNamed<AppInfo>("AppInfoProvider");
            // The resolver's Providers list holds two unnamed adapters, each wrapping one of the
            // StringSettingsProvider registrations below. ValidationService takes this resolver by
            // name, so the validation XML reaches it only through these adapters. Another
            // validation settings source needs another adapter in this list.
            ctx.RegisterNamed<Resolver>("DependencyResolver")
               .BindProperty(x => x.Providers)
                    .ToList<IConfigurationAdapter>(

                    Def.Object<ModuleSettingsResourceAdapter>(
                          p => p.BindProperty(x => x.Settings).ToRegistered("ProfileValidationSetting")),
                    Def.Object<ModuleSettingsResourceAdapter>(
                          p => p.BindProperty(x => x.Settings).ToRegistered("UserProfileValidationSetting"))
                       );

            // SettingsCache is an alias, not a second object. Every provider bound to
            // SettingsCache gets the same MemoryCache registered as CacheService, and
            // ManageOrgStructureService also uses that instance under its real name.
            ctx.RegisterNamedAlias<ISettingsCache>("SettingsCache").ToRegistered<ISettingsCache>("CacheService");
            // Takes BusManager, which is not registered in this method.
            ctx.RegisterNamed<MemoryCache>("CacheService")
               .BindProperty(x => x.MessageBusManager).ToRegistered("BusManager");
            // A separate cache with its own bus reference that also takes SecurityService. Nothing
            // in this method binds to it by name.
            ctx.RegisterNamed<UserMemoryCache>("UserCacheService")
               .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
               .BindProperty(x => x.MessageBusManager).ToRegistered("BusManager");
            // Within this method only EmergencySettingsProvider uses it, so that provider does not
            // share the SettingsCache instance.
            ctx.RegisterNamed<NoMemoryCache>("NoCacheService")
               .BindProperty(x => x.MessageBusManager).ToRegistered("BusManager");

            #region Audit

            // No properties are set here. AuditService receives it as its DataAdapterFactory.
            ctx.RegisterNamed<DataAdapterFactory>("AuditDataAdapterFactory");

            // ApplicationInstance is bound to the literal string Live. Each DAO name bound here
            // has to be a registration in the context.
            ctx.RegisterNamed<AuditService>("AuditService")
               .BindProperty(x => x.AppInfo).ToRegistered("AppInfoProvider")
               .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao")
               .BindProperty(x => x.DramerexTypeGroupDao).ToRegistered("DramerexTypeGroupDao")
               .BindProperty(x => x.AuditHeaderDao).ToRegistered("AuditHeaderDao")
               .BindProperty(x => x.AuditItemDao).ToRegistered("AuditItemDao")
               .BindProperty(x => x.ApplicationInstance).ToValue("Live")
               .BindProperty(x => x.DataAdapterFactory).ToRegistered("AuditDataAdapterFactory");
            // Its one bound dependency is the WebhookDao registration.
            ctx.RegisterNamed<WebhookService>("WebhookService")
                .BindProperty(x => x.WebhookDao).ToRegistered("WebhookDao");
            // Token audit uses its own header and item DAOs, separate from those given to
            // AuditService.
            ctx.RegisterNamed<TokenAuditService>("TokenAuditService")
               .BindProperty(x => x.TokenAuditHeaderDao).ToRegistered("TokenAuditHeaderDao")
               .BindProperty(x => x.TokenAuditItemDao).ToRegistered("TokenAuditItemDao");
            #endregion

            #region Audit Log

            // Reads persons, users and addresses through the shared DAO registrations, alongside
            // its own change-log and change-log-column DAOs.
            ctx.RegisterNamed<ChangeLogService>("ChangeLogService")
               .BindProperty(x => x.PersonDao).ToRegistered("PersonDao")
               .BindProperty(x => x.UserDao).ToRegistered("UserDao")
               .BindProperty(x => x.ChangeLogDao).ToRegistered("ChangeLogDao")
               .BindProperty(x => x.ChangeLogColumnDao).ToRegistered("ChangeLogColumnDao")
               .BindProperty(x => x.AddressDao).ToRegistered("AddressDao");
            #endregion

            #region OrgStructure

            // DFService is bound to MaintainDynamicValuesService, registered under that name
            // below. CacheService is the same instance that the SettingsCache alias points at.
            ctx.RegisterNamed<ManageOrgStructureService>("ManageOrgStructureService")
               .BindProperty(x => x.PersonDao).ToRegistered("PersonDao")
               .BindProperty(x => x.OrgUnitDao).ToRegistered("OrgUnitDao")
               .BindProperty(x => x.PersonOrgUnitDao).ToRegistered("PersonOrgUnitDao")
               .BindProperty(x => x.CacheService).ToRegistered("CacheService")
               .BindProperty(x => x.ExtraDataDao).ToRegistered("ExtraDataDao")
               .BindProperty(x => x.DFService).ToRegistered("MaintainDynamicValuesService")
               .BindProperty(x => x.RepManagerRelationDao).ToRegistered("RepManagerRelationDao")
               .BindProperty(x => x.LocalBinaryDataDao).ToRegistered("LocalBinaryDataDao")
               .BindProperty(x => x.UserDao).ToRegistered("UserDao")
               .BindProperty(x => x.UserDetailDao).ToRegistered("UserDetailDao");
            #endregion

            #region DF

            // TargetGroupHelper takes the TargetGroupSettings registration that follows. The
            // lookup is by name, so the order within this method does not matter. The service also
            // takes ValidationService, which in turn depends on DependencyResolver.
            ctx.RegisterNamed<MaintainDynamicValuesService>("MaintainDynamicValuesService")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.ValidationService).ToRegistered("ValidationService")
                .BindProperty(x => x.MessageBusManager).ToRegistered("BusManager")
                .BindProperty(x => x.DfValueDao).ToRegistered("DfValueDao")
                .BindProperty(x => x.DfValueHistoryDao).ToRegistered("DfValueHistoryDao")
                .BindProperty(x => x.DfItemDao).ToRegistered("DfItemDao")
                .BindProperty(x => x.PersonDao).ToRegistered("PersonDao")
                .BindProperty(x => x.TargetGroupHelper).ToRegistered("TargetGroupSettings");

            // The user's current target group (DF service, person and institution helpers); no piece shows its settings key.
            ctx.RegisterNamed<Dalnetix.Common.Service.Settings.TargetGroupSettings>("TargetGroupSettings")
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");

            // The user a background job or message runs as (BaseUserScopeFactory.Factory is set from it).
            ctx.RegisterNamed<WebClient.Core.Security.UserScopeFactory>("UserScopeFactory");

            #endregion

            #region Validations
            // The resolver is its only bound property, so its rules come from the two XML settings
            // providers that DependencyResolver wraps.
            ctx.RegisterNamed<ValidationService>("ValidationService")
               .BindProperty(x => x.Resolver).ToRegistered("DependencyResolver");
            #endregion

            #region Module settings
            // OOU_SETTING is the key this provider uses with ModuleSettingDao. Its default object
            // is the OOUDefaultSettings registration, bound by name.
            ctx.RegisterNamed<OOUSettingsProvider>("OOUSettingsProvider")
                .BindProperty(x => x.SettingsKey).ToValue("OOU_SETTING")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.DefaultSettings).ToRegistered("OOUDefaultSettings")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");
            // The default object binds only ProfileId, set to Guid.Empty.
            ctx.RegisterNamed<OOUSettings>("OOUDefaultSettings")
                .BindProperty(x => x.ProfileId).ToValue(Guid.Empty);

            // Same shape as the OOU provider, using the key MOBILE_SETTINGS. GeneralSettingsHelper
            // and the ProfileCanEditValidator in the validation XML both take this object by name.
            ctx.RegisterNamed<GeneralSettingsProvider>("GeneralSettingsProvider")
               .BindProperty(x => x.SettingsKey).ToValue("MOBILE_SETTINGS")
               .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
               .BindProperty(x => x.DefaultSettings).ToRegistered("GeneralDefaultSettings")
               .BindProperty(x => x.Cache).ToRegistered("SettingsCache");
            // Combines SecurityService with the general settings provider. Nothing in this method
            // references it by name.
            ctx.RegisterNamed<GeneralSettingsHelper>("GeneralSettingsHelper")
               .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
               .BindProperty(x => x.GeneralSettingsProvider).ToRegistered("GeneralSettingsProvider");

            // RequestTimeout is the plain integer 40000, with no unit stated in this
            // configuration. Each of the three Default...Key lists holds a single reference to one
            // of the KeyValuePair registrations below. To change a default visit type, edit that
            // pair, not the list. RoadPlannerActivityKeys repeats VISITPERS and VISITINST as plain
            // strings, so a renamed activity key must change in both places.
            ctx.RegisterNamed<GeneralSettings>("GeneralDefaultSettings")
                .BindProperty(x => x.RequestTimeout).ToValue(40000)
               .BindProperty(x => x.DefaultActivityTypeKeyForOu).ToList<KeyValuePair<Guid, String>>(Def.Reference<KeyValuePair<Guid, String>>("DefaultActivityTypeForOu"))
               .BindProperty(x => x.DefaultPersonVisitKey).ToList<KeyValuePair<Guid, String>>(Def.Reference<KeyValuePair<Guid, String>>("DefaultPersonVisit"))
               .BindProperty(x => x.DefaultInstitutionVisitKey).ToList<KeyValuePair<Guid, String>>(Def.Reference<KeyValuePair<Guid, String>>("DefaultInstitutionVisit"))
               .BindProperty(x => x.RoadPlannerActivityKeys).ToValue(new List<String>() { "VISITPERS", "VISITINST" })
               .BindProperty(x => x.ShowIco).ToValue(false)
               .BindProperty(x => x.ShowDic).ToValue(false)
               .BindProperty(x => x.ShowGender).ToValue(true)
               .BindProperty(x => x.ShowZipCode).ToValue(true)
               .BindProperty(x => x.UseActivityStateLog).ToValue(false)
               .BindProperty(x => x.LogDeviceTime).ToValue(false)
               .BindProperty(x => x.LogGPSCoordinates).ToValue(false)
               .BindProperty(x => x.ForceDisableTGEdit).ToValue(false)
               .BindProperty(x => x.IgnoreProfileItemKeys).ToValue(new List<String>() { "BPROM_AGR_UNIT","BPROM_AGR_VALUE","BPROM_AGR_BONUS","BPROM_AGR_BONUS_PERC",
                    "BPROM_ACT_UNIT","BPROM_ACT_VALUE","BPROM_ACT_BONUS","BPROM_ACT_BONUS_PERC" })
               .BindProperty(x => x.PeriodTypeKeyForOrders).ToValue("CYCLE");


            // KeyValuePair has no settable properties, so its key and value go through constructor
            // arguments 0 and 1. This pair and DefaultPersonVisit hold identical values,
            // Guid.Empty with VISITPERS, but they are separate registrations and can be changed
            // independently.
            ctx.RegisterNamed<KeyValuePair<Guid, String>>("DefaultActivityTypeForOu")
                .BindConstructorArg(0).ToValue(Guid.Empty)
                .BindConstructorArg(1).ToValue("VISITPERS");                      
            ctx.RegisterNamed<KeyValuePair<Guid, String>>("DefaultPersonVisit")
                .BindConstructorArg(0).ToValue(Guid.Empty)
                .BindConstructorArg(1).ToValue("VISITPERS");
            // Same pattern with VISITINST, referenced by DefaultInstitutionVisitKey.
            ctx.RegisterNamed<KeyValuePair<Guid, String>>("DefaultInstitutionVisit")
                .BindConstructorArg(0).ToValue(Guid.Empty)
                .BindConstructorArg(1).ToValue("VISITINST");

            // Unlike the other providers here, it binds no DefaultSettings and also receives
            // SQLRunnerDao. Its key is MOBILE_DB_SETTINGS.
            ctx.RegisterNamed<DBSettingsProvider>("DBSettingsProvider")
                .BindProperty(x => x.SQLRunnerDao).ToRegistered("SQLRunnerDao")
               .BindProperty(x => x.SettingsKey).ToValue("MOBILE_DB_SETTINGS")
               .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
               .BindProperty(x => x.Cache).ToRegistered("SettingsCache");


            // Its default is an inline, unnamed EmergencyModuleSettingDto with no properties
            // bound, so no other registration can reference it. Its cache is NoCacheService rather
            // than SettingsCache.
            ctx.RegisterNamed<EmergencySettingsProvider>("EmergencySettingsProvider")
               .BindProperty(x => x.SettingsKey).ToValue("EMERGENCY_SETTING")
               .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
               .BindProperty(x => x.DefaultSettings).ToInlineDefinition<EmergencyModuleSettingDto>()
               .BindProperty(x => x.Cache).ToRegistered("NoCacheService");

           
            // The default value is a Spring.NET validation document held as a string. The group id
            // ProfileCanEdit and the message ids are plain literals. Each v:property ref is a
            // registration name: MaintainDynamicValuesService, GeneralSettingsProvider and
            // ManageOrgStructureService come from this method, while CyclePlanService,
            // SecurityService and DfItemDao are not registered here. Renaming any of these breaks
            // this text without a compile error.
            ctx.RegisterNamed<StringSettingsProvider>("ProfileValidationSetting")
               .BindProperty(x => x.SettingsKey).ToValue("VALIDATION_PROFILES")
               .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
               .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
               .BindProperty(x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?>
                <objects xmlns=""http://www.springframework.net"" xmlns:v=""http://www.springframework.net/validation"">
                    <v:group id=""ProfileCanEdit"">
                        <v:validator test="""" type=""Dalnetix.Common.Service.Validators.ProfileCanEditValidator, Dalnetix.Common.Service"">
                            <v:property name=""DfService"" ref=""MaintainDynamicValuesService"" />
                            <v:property name=""GeneralSettingsProvider"" ref=""GeneralSettingsProvider"" />
                            <v:message id=""error_ReadOnlyProfile"" providers=""error"" />
                        </v:validator>
                        <v:validator test="""" type=""Dalnetix.Common.Service.Validators.TargetGroupChangedValidator, Dalnetix.Common.Service"">
                            <v:property name=""CyclePlanService"" ref=""CyclePlanService"" />
                            <v:property name=""SecurityService"" ref=""SecurityService"" />
                            <v:property name=""DfItemDao"" ref=""DfItemDao"" />
                            <v:property name=""OrgStructureService"" ref=""ManageOrgStructureService"" />
                            <v:message id=""error_CPNotOpened"" providers=""error"" />
                        </v:validator>
                    </v:group>
                </objects>");

            // Same layout as ProfileValidationSetting, under the key VALIDATION_USER_PROFILES. It
            // has one group with one validator, whose UPService refers to
            // UniversalProfilesService, a name not registered in this method.
            ctx.RegisterNamed<StringSettingsProvider>("UserProfileValidationSetting")
               .BindProperty(x => x.SettingsKey).ToValue("VALIDATION_USER_PROFILES")
               .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
               .BindProperty(x => x.Cache).ToRegistered("SettingsCache")
               .BindProperty(x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?>
                <objects xmlns=""http://www.springframework.net"" xmlns:v=""http://www.springframework.net/validation"">
                    <v:group id=""UserProfileCanEdit"">
                        <v:validator test="""" type=""Dalnetix.Common.Service.Validators.UserProfileCanEditValidator, Dalnetix.Common.Service"">
                            <v:property name=""UPService"" ref=""UniversalProfilesService"" />
                            <v:message id=""error_ReadOnlyUserProfile"" providers=""error"" />
                        </v:validator>
                    </v:group>
                </objects>");

            // Standard provider shape, with key EXPORTDATA_SETTINGS and default object
            // ExportDataDefaultSettings.
            ctx.RegisterNamed<ExportDataSettingsProvider>("ExportDataSettingsProvider")
              .BindProperty(x => x.SettingsKey).ToValue("EXPORTDATA_SETTINGS")
              .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
              .BindProperty(x => x.DefaultSettings).ToRegistered("ExportDataDefaultSettings")
              .BindProperty(x => x.Cache).ToRegistered("SettingsCache");
            // ToList with no element definitions gives ExportGridRestrictions an empty list as its
            // default rather than leaving it unset.
            ctx.RegisterNamed<ExportDataSettings>("ExportDataDefaultSettings")
                .BindProperty(x => x.ExportGridRestrictions).ToList<ExportDataSettings.ExportGridRestriction>();



            #endregion

            #endregion
        }           

        #endregion
    }
}
