/*
 * Builds the mobile web client's Spring object container in one call: Configure passes a single
 * lambda to ContextRegistry.RegisterContext, and every definition below is declared on that same
 * context. Resolvers get configuration from lists of IConfigurationAdapter providers, mostly
 * ModuleSettingsResourceAdapter instances that wrap settings objects referenced by name.
 * Validators get their error keys through AddError and their collaborators through ToRegistered
 * name references. Each of those names must match an object the container can find. Nothing here
 * builds objects directly, so Configure has to run before anything asks the registry for these
 * objects.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Helpers;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Common.Service.Validators;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Setting;
using Dalnetix.GrossToNet.StateMachine;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Templates.Domain;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Notification;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.Validation.Service;
using System.Collections.Generic;
using Dalnetix.Common.Service;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.Security.Service;
using Dalnetix.Warehouse.Dao.Contract;
using Spring.FluentContext;
using Spring.FluentContext.BuildingStages.Objects;
using Spring.FluentContext.Builders;
using Spring.FluentContext.Definitions;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {           
        /// <summary>
        /// Call once at startup, before any of these objects are requested by name or type.
        /// </summary>
        public void Configure()
        {
            Spring.FluentContext.ContextRegistry.RegisterContext(context =>
                    {

                    // The resolver named ContractCustomReplacersResolver has one provider: an
                    // adapter built inline over the settings object registered as
                    // ContractCustomReplacersSettings. ToList is typed with both the build-stage
                    // type and IConfigurationAdapter so the inline Def.Object can go into a list
                    // of adapters.
                    context.Object<Resolver>(y => y
                        .BindProperty(x => x.Name).ToValue("ContractCustomReplacersResolver")
                        .BindProperty(x => x.Providers).ToList<IObjectConfigurationBuildStage<Resolver>, IConfigurationAdapter>(
                            Def.Object<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(z => z
                                .BindProperty(xx => xx.Settings).ToRegistered("ContractCustomReplacersSettings"))
                        ));

                    // Three standalone adapters, each wrapping a different settings object by
                    // name. They differ only in the bound Settings reference, so adding another
                    // settings source means adding another block of this shape.
                    context.Object<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(p => p
                        .BindProperty(x => x.Settings).ToRegistered("ProfileValidationSetting"));
                    context.Object<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(p => p
                        .BindProperty(x => x.Settings).ToRegistered("UserProfileValidationSetting"));
                    context.Object<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(o => o
                        .BindProperty(x => x.Settings).ToRegistered("G2NServiceSettings"));

                    // String-to-string dictionary that maps the key WHExportContext to
                    // WHExportDataAdapter.
                    context.Register<
                            IDictionaryDefinitionBuilder<string, string>
                        >(
                            d => d.Set(
                                Def.Value("WHExportContext"),
                                Def.Value("WHExportDataAdapter")
                            )
                        );
                    // A second, separate dictionary with the same key WHExportContext, here mapped
                    // to WHRender. A consumer has to be wired to the right definition, because the
                    // key alone does not tell them apart.
                    context.Register<
                            IDictionaryDefinitionBuilder<string, string>
                        >(
                            d => d.Set(
                                Def.Value("WHExportContext"),
                                Def.Value("WHRender")
                            )
                        );

                    // Each validator below gets its message key through AddError. The error_
                    // strings are passed as they stand, so renaming one changes what callers
                    // receive.
                    context.Object<RelationCanCreateValidator>(v => v.AddError("error_relationToSelf"));
                    // Checks links of the type keyed COOPERATING_PATIENT, using the DAO registered
                    // as CatchmentPharmacyDao.
                    context.Object<PatientLinkExistValidator>(v => v
                        .BindProperty(x => x.LinkTypeKey).ToValue("COOPERATING_PATIENT")
                        .BindProperty(x => x.CatchmentPharmacyDao).ToRegistered("CatchmentPharmacyDao")
                        .AddError("error_Linkexist"));
                    context.Object<PatientTypeValidator>(v => v.AddError("error_Patienttype"));

                    // The resolver here is an inline definition owned by this service, separate
                    // from the named resolver defined further down. Its chain runs from the
                    // adapter to a StringSettingsProvider, which reads settings key VALIDATION
                    // through ModuleSettingDao and uses SettingsCache.
                    context.Object<Dalnetix.Validation.Service.ValidationService>(s => s
                        .BindProperty(x => x.Resolver).ToInlineDefinition<Resolver>(r => r
                            .BindProperty(x => x.Name).ToValue("WarehouseDependencyResolver")
                            .BindProperty(x => x.Providers).To(Def.List<IConfigurationAdapter>(
                                Def.Object<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(a => a
                                    .BindProperty(x => x.Settings).ToInlineDefinition<Dalnetix.Common.Business.Settings.StringSettingsProvider>(p => p
                                        .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                                        .BindProperty(x => x.SettingsKey).ToValue("VALIDATION")
                                        .BindProperty(x => x.Cache).ToRegistered("SettingsCache")))))));
                    // Same shape as the previous service, with only the resolver Name changed.
                    // Both read the VALIDATION key, so a change to that setting affects both
                    // services.
                    context.Object<Dalnetix.Validation.Service.ValidationService>(s => s
                        .BindProperty(x => x.Resolver).ToInlineDefinition<Resolver>(r => r
                            .BindProperty(x => x.Name).ToValue("FedicomDependencyResolver")
                            .BindProperty(x => x.Providers).To(Def.List<IConfigurationAdapter>(
                                Def.Object<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(a => a
                                    .BindProperty(x => x.Settings).ToInlineDefinition<Dalnetix.Common.Business.Settings.StringSettingsProvider>(p => p
                                        .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                                        .BindProperty(x => x.SettingsKey).ToValue("VALIDATION")
                                        .BindProperty(x => x.Cache).ToRegistered("SettingsCache")))))));

                    // Standalone FedicomDependencyResolver with the same provider chain as the
                    // inline ones. The property bindings come in a different order here, but each
                    // binds a distinct property, so the result is the same.
                    context.Object<Resolver>(r => r
                        .BindProperty(x => x.Name).ToValue("FedicomDependencyResolver")
                        .BindProperty(x => x.Providers).To(Spring.FluentContext.Definitions.Def.List<IConfigurationAdapter>(
                            Def.Object<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(a => a
                                .BindProperty(x => x.Settings).ToInlineDefinition<Dalnetix.Common.Business.Settings.StringSettingsProvider>(p => p
                                    .BindProperty(x => x.SettingsKey).ToValue("VALIDATION")
                                    .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                                    .BindProperty(x => x.Cache).ToRegistered("SettingsCache")))
                        )));

                    // Also reads the VALIDATION key. Only the Name distinguishes it from the other
                    // validation resolvers.
                    context.Object<Resolver>(r => r
                        .BindProperty(x => x.Name).ToValue("NtfDependencyResolver")
                        .BindProperty(x => x.Providers).To(Spring.FluentContext.Definitions.Def.List<IConfigurationAdapter>(
                            Def.Object<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(a => a
                                .BindProperty(x => x.Settings).ToInlineDefinition<Dalnetix.Common.Business.Settings.StringSettingsProvider>(p => p
                                    .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                                    .BindProperty(x => x.SettingsKey).ToValue("VALIDATION")
                                    .BindProperty(x => x.Cache).ToRegistered("SettingsCache")))
                        )));

                    // Standalone counterpart of the inline WarehouseDependencyResolver above, with
                    // an identical provider chain.
                    context.Object<Resolver>(r => r
                        .BindProperty(x => x.Name).ToValue("WarehouseDependencyResolver")
                        .BindProperty(x => x.Providers).To(Spring.FluentContext.Definitions.Def.List<IConfigurationAdapter>(
                            Def.Object<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(a => a
                                .BindProperty(x => x.Settings).ToInlineDefinition<Dalnetix.Common.Business.Settings.StringSettingsProvider>(p => p
                                    .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                                    .BindProperty(x => x.SettingsKey).ToValue("VALIDATION")
                                    .BindProperty(x => x.Cache).ToRegistered("SettingsCache")))
                        )));

                    // The provider list is empty, so this resolver has no configuration source
                    // until adapters are added to the list.
                    context.Object<Resolver>(r => r
                        .BindProperty(x => x.Name).ToValue("HelpesEditDependancy")
                        .BindProperty(x => x.Providers).To(Spring.FluentContext.Definitions.Def.List<IConfigurationAdapter>()));
                    // Registered under the name ModuleSettingDao. Every StringSettingsProvider and
                    // the HelperSettingsProvider in this method reference that name through
                    // ToRegistered, so renaming it breaks those bindings.
                    context.Object<Dalnetix.Common.Dao.Hibernate.ModuleSettingDao>("ModuleSettingDao");


                    // Uses the same DAO and cache as the validation providers but reads settings
                    // key HELPER_SETTINGS instead.
                    context.Object<HelperSettingsProvider>(x => x
                        .BindProperty(p => p.SettingsKey).ToValue("HELPER_SETTINGS")
                        .BindProperty(p => p.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                        .BindProperty(p => p.Cache).ToRegistered("SettingsCache"));

                    // Named registrations with no property bindings. Lookups must use the given
                    // name, not the type name; for example, PropertyPatientValidation is
                    // registered as PropertyOwnerValidator.
                    context.Object<Dalnetix.Common.Business.Validation.PropertyPatientValidation>("PropertyOwnerValidator");
                    context.Object<Welvolor.Dalnetix.Common.Messaging.HelperLastError>("HelperLastError");
                    context.Object<EformValuesServiceQuery>("EformValuesServiceQuery");
                    context.Object<Welvolor.Dalnetix.Common.Messaging.HelperMask>("HelperMask");
                    context.Object<Welvolor.Dalnetix.Common.Messaging.HelperMaskSettings>("HelperMaskSettings");
                    context.Object<Welvolor.Dalnetix.Common.Messaging.HelperCommunication>("HelperCommunication");
                    context.Object<Welvolor.Dalnetix.Common.Messaging.HelperBase>("HelperBase");
                    context.Object<Welvolor.Dalnetix.Common.Messaging.HelperSending>("HelperSending");
                    // These two are registered without a name, so they can only be found by type.
                    context.Object<ArchiveCtpDao>();
                    context.Object<RouteDao>();

                    // ServicePharmacyReplacer is registered under the name PharmacyReplacer, which
                    // is the name any lookup must use.
                    context.Object<ServicePharmacyReplacer>("PharmacyReplacer");


                    #region G2N Ugly S.M. hack

                    // Both key lists are fixed List<string> values built here: two forbidden type
                    // keys and eight approved type keys. Changing either list means editing this
                    // block. The validator also takes G2NService, G2NSettingsProvider and
                    // DistributorInstitutionCodeChainDao by registered name.
                    context.Object<ForbiddenTypeValidator>(v => v
                        .BindProperty(x => x.ForbiddenTypeKeys).ToValue(new List<string>()
                        {
                            "E_FB_TO_APPROVE"
                            ,"F_FB_TO_AUTOMAT"
                        })
                        .BindProperty(x => x.ExistApprovedTypeKeys).ToValue(new List<string>()
                        {
                             "G_SELLIN_BEZ_PODM"
                            ,"K_SELLIN_OBRAT_LEK"
                            ,"L_SELLIN_OBRAT_RET"

                            ,"M_MRKTSHARE_SELLIN"
                            ,"N_SELLOUT_BEZ_PODM"
                            ,"O_SELLOUT_OBRAT_LEK"
                            ,"P_SELLOUT_OBRAT_RET"
                            ,"R_MRKTSHARE_SELLOUT"
                        })
                        .AddError("error_CreateTOForbidden")
                        .BindProperty(x => x.G2NService).ToRegistered("G2NService")
                        .BindProperty(x => x.SettingProvider).ToRegistered("G2NSettingsProvider")
                        .BindProperty(x => x.DistributorInstitutionCodeChainDao).ToRegistered("DistributorInstitutionCodeChainDao"));
                    #endregion

                    // The parser is wired with three collaborators, all by registered name:
                    // TemplateStoreDao, ExportService and SecurityService.
                    context.Object<WinTemplateOrderParser>(o => o
                        .BindProperty(x => x.TemplateStoreDao).ToRegistered("TemplateStoreDao")
                        .BindProperty(x => x.ExportService).ToRegistered("ExportService")
                        .BindProperty(x => x.SecurityService).ToRegistered("SecurityService"));
                });
        }
             
    }
}
