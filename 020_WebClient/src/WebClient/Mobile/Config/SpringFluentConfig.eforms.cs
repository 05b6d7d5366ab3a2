using Spring.Context;
using Spring.FluentContext;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Business.ET;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Common.Service.Settings;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Social.Service.Contract;
using PRIVONOR.Eforms;
using PRIVONOR.Eforms.ET;
using PRIVONOR.Eforms.FileStorage;
using PRIVONOR.Eforms.Settings;
using PRIVONOR.Eforms.Statemachine;
using System;
using System.Collections.Generic;
using WebClient.Mobile.Helper;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Registers the eforms objects the client resolves: "EformService", the "FORMS_CALC"
        /// action and the eforms lookup tables with their adapters. The DAOs, "SecurityService",
        /// "CacheService", "SettingsCache" and "IEnumerationTableCache" are registered by the other
        /// Init_ methods. "EformsCalculator", which FORMS_CALC resolves on every run,
        /// is not registered here: no class computes a form's values.
        /// </summary>
        public static void Init_eforms(IConfigurableApplicationContext ctx)
        {
            // This is a prototype that depends on the prototype ContactHourHelper, so each
            // PersonHelper gets its own ContactHourHelper.
            ctx.RegisterNamed<PersonHelper>("PersonHelper")
                .AsPrototype()
                .BindProperty(x => x.CacheService)
                .ToRegistered<ICacheService>("CacheService")
                .BindProperty(x => x.SecurityService)
                .ToRegistered<ISecurityService>("SecurityService")
                .BindProperty(x => x.PersonSearch)
                .ToRegistered<IPersonSearchService>("PersonSearchExtService")
                .BindProperty(x => x.DFService)
                .ToRegistered<IMaintainDynamicValuesService>("MaintainDynamicValuesService")
                .BindProperty(x => x.ManageContactDetailService)
                .ToRegistered<IManageContactDetailService>("ManageContactDetailService")
                .BindProperty(x => x.TargetGroupHelper)
                .ToRegistered<ITargetGroupSettings>("TargetGroupSettings")
                .BindProperty(x => x.ContactHourHelper)
                .ToRegistered<ContactHourHelper>("ContactHourHelper")
                .BindProperty(x => x.AnnouncementService)
                .ToRegistered<IAnnouncementService>("AnnouncementService");
            ctx.RegisterNamed<ContactHourHelper>("ContactHourHelper")
                .AsPrototype()
                .BindProperty(x => x.CalendarService)
                .ToRegistered<ICalendarService>("CalendarService");
            // Mirrors PersonHelper, with institution search going through
            // "InstitutionSearchExtService".
            ctx.RegisterNamed<InstitutionHelper>("InstitutionHelper")
                .AsPrototype()
                .BindProperty(x => x.CacheService)
                .ToRegistered<ICacheService>("CacheService")
                .BindProperty(x => x.SecurityService)
                .ToRegistered<ISecurityService>("SecurityService")
                .BindProperty(x => x.DFService)
                .ToRegistered<IMaintainDynamicValuesService>("MaintainDynamicValuesService")
                .BindProperty(x => x.ManageContactDetailService)
                .ToRegistered<IManageContactDetailService>("ManageContactDetailService")
                .BindProperty(x => x.InstitutionSearch)
                .ToRegistered<IInstitutionSearchService>("InstitutionSearchExtService")
                .BindProperty(x => x.TargetGroupHelper)
                .ToRegistered<ITargetGroupSettings>("TargetGroupSettings")
                .BindProperty(x => x.ContactHourHelper)
                .ToRegistered<ContactHourHelper>("ContactHourHelper")
                .BindProperty(x => x.AnnouncementService)
                .ToRegistered<IAnnouncementService>("AnnouncementService");

            // The constructor arguments are matched by type, so each one must keep its own
            // interface; two arguments bound to the same type would be handed out in order.
            ContextRegistrations.RegisterNamed<EformService>(ctx, "EformService")
                .BindConstructorArg<IContractDao>().ToRegistered("ContractDao")
                .BindConstructorArg<ISecurityService>().ToRegistered("SecurityService")
                .BindConstructorArg<IDao<CoFieldGroupBox>>().ToRegistered("CoFieldGroupBoxDao")
                .BindConstructorArg<ICoAttachmentDao>().ToRegistered("CoAttachmentDao")
                .BindConstructorArg<IBinaryDataDao>().ToRegistered("BinaryDataDao")
                .BindConstructorArg<ICoValueDao>().ToRegistered("CoValueDao")
                .BindConstructorArg<ICoFieldDao>().ToRegistered("CoFieldDao")
                .BindConstructorArg<IDramerexTypeDao>().ToRegistered("DramerexTypeDao")
                .BindConstructorArg<EformSettingsProvider>().ToRegistered("EformSettingsProvider")
                .BindConstructorArg<IFormValueProcessorFactory>().ToRegistered("FormValueProcessorFactory")
                .BindConstructorArg<IPersonSearchService>().ToRegistered("PersonSearchService")
                .BindConstructorArg<ICacheService>().ToRegistered("CacheService")
                .BindConstructorArg<PersonHelper>().ToRegistered("PersonHelper")
                .BindConstructorArg<InstitutionHelper>().ToRegistered("InstitutionHelper")
                .BindConstructorArg<ISQLRunnerDao>().ToRegistered("SQLRunnerDao")
                .BindConstructorArg<IContractNoteDao>().ToRegistered("ContractNoteDao")
                .BindConstructorArg<IFileManagerService>().ToRegistered("EformFileManagerService")
                .BindConstructorArg<ICLMAttachmentDao>().ToRegistered("CLMAttachmentDao")
                .BindConstructorArg<IManageCLMService>().ToRegistered("ManageCLMService")
                .BindConstructorArg<IQuestionaireDao>().ToRegistered("QuestionaireDao");

            // The module settings key of the eforms is named nowhere, so none is bound: with no
            // stored settings the provider hands out its defaults.
            ContextRegistrations.RegisterNamed<EformSettingsProvider>(ctx, "EformSettingsProvider")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
                .BindProperty(x => x.Cache).ToRegistered("SettingsCache");

            // No field type or key has a processor of its own yet, so both registers are empty and
            // every field goes to the default "FormValueProcessor".
            ContextRegistrations.RegisterNamed<FormValueProcessorFactory>(ctx, "FormValueProcessorFactory")
                .BindConstructorArg<string>().ToValue("FormValueProcessor")
                .BindConstructorArg<IDictionary<Guid, string>>().ToValue(new Dictionary<Guid, string>())
                .BindConstructorArg<IDictionary<string, string>>().ToValue(new Dictionary<string, string>());

            // A prototype: the processor keeps the key map of the first form type it sees, and
            // the factory resolves it again on every lookup.
            ContextRegistrations.RegisterNamed<FormValueProcessor>(ctx, "FormValueProcessor").AsPrototype()
                .BindConstructorArg<IEformService>().ToRegistered("EformService")
                .BindConstructorArg<ICoValueDao>().ToRegistered("CoValueDao")
                .BindConstructorArg<PrintTemplateSettingsProvider>().ToRegistered("PrintTemplateSettingsProvider")
                .BindConstructorArg<ISQLRunnerDao>().ToRegistered("SQLRunnerDao");

            // Form attachments are stored as binary data; the strategy also renames an attachment
            // addressed by its form attachment id.
            ContextRegistrations.RegisterNamed<SimpleFileManagerService>(ctx, "EformFileManagerService")
                .BindProperty(x => x.StorageStrategy).ToRegistered("EformStorageStrategy")
                .BindProperty(x => x.FileRepositoryInfo).ToRegistered("FileRepositoryInfo")
                .BindProperty<string>(x => x.DefaultMimeType).ToValue("application/octet-stream")
                .BindProperty(x => x.MimeTypeMapping).ToRegistered("MimeTypeMapping");

            ContextRegistrations.RegisterNamed<EformBinaryDataStrategy>(ctx, "EformStorageStrategy")
                .BindProperty(x => x.BinaryDataDao).ToRegistered("BinaryDataDao")
                .BindProperty(x => x.CoAttachmentDao).ToRegistered("CoAttachmentDao");

            // The client runs the form calculation through this action. Its resolver has no
            // providers of its own, so "EformsCalculator" is looked up in this context.
            ContextRegistrations.RegisterNamed<CalcAction>(ctx, "FORMS_CALC").AsPrototype()
                .BindConstructorArg<IResolver>()
                .ToInlineDefinition<Dalnetix.Common.Service.Resolver.Resolver>(r =>
                    r.BindProperty(x => x.Name).ToValue("EformsResolver"));

            // Lookup tables. The dictionary tables load one entry at a time through their
            // adapter, which keeps what it loaded in the shared "IEnumerationTableCache".
            ContextRegistrations.RegisterNamed<FormTemplates>(ctx, "FormTemplates")
                .BindProperty(x => x.DataAdapter).ToRegistered("FormTypesDataAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            ContextRegistrations.RegisterNamed<FormTypesDataAdapter>(ctx, "FormTypesDataAdapter")
                .BindConstructorArg<IDramerexTypeDao>().ToRegistered("DramerexTypeDao")
                .BindConstructorArg<IDao<CoGroupBoxVisibility>>().ToRegistered("CoGroupBoxVisibilityDao")
                .BindConstructorArg<IDao<CoFieldGroupBox>>().ToRegistered("CoFieldGroupBoxDao")
                .BindConstructorArg<IEnumerationTableCache>().ToRegistered("IEnumerationTableCache");

            ContextRegistrations.RegisterNamed<FormGroupBoxRights>(ctx, "FormGroupBoxRights")
                .BindProperty(x => x.DataAdapter).ToRegistered("FormGroupBoxRightsDataAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            ContextRegistrations.RegisterNamed<FormGroupBoxRightsDataAdapter>(ctx, "FormGroupBoxRightsDataAdapter")
                .BindConstructorArg<IDao<CoGroupBoxVisibility>>().ToRegistered("CoGroupBoxVisibilityDao")
                .BindConstructorArg<IUserGroupDao>().ToRegistered("UserGroupDao")
                .BindConstructorArg<IEnumerationTableCache>().ToRegistered("IEnumerationTableCache");

            ContextRegistrations.RegisterNamed<EformTypeRights>(ctx, "EformTypeRights")
                .BindProperty(x => x.DataAdapter).ToRegistered("EformTypeRightsDataAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            ContextRegistrations.RegisterNamed<EformTypeRightsDataAdapter>(ctx, "EformTypeRightsDataAdapter")
                .BindConstructorArg<IUserGroupDao>().ToRegistered("UserGroupDao")
                .BindConstructorArg<ICoTypeInGroupDao>().ToRegistered("CoTypeInGroupDao")
                .BindConstructorArg<IEnumerationTableCache>().ToRegistered("IEnumerationTableCache")
                .BindConstructorArg<IUserDao>().ToRegistered("UserDao");

            // Display names of form targets; the person and institution queries come from the
            // eforms settings.
            ContextRegistrations.RegisterNamed<TargetsFromDatabase>(ctx, "TargetsFromDatabase")
                .BindProperty(x => x.DataAdapter).ToRegistered("TargetsFromDatabaseDataAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            ContextRegistrations.RegisterNamed<TargetsFromDatabaseDataAdapter>(ctx, "TargetsFromDatabaseDataAdapter")
                .BindConstructorArg<EformSettingsProvider>().ToRegistered("EformSettingsProvider")
                .BindConstructorArg<PersonHelper>().ToRegistered("PersonHelper")
                .BindConstructorArg<InstitutionHelper>().ToRegistered("InstitutionHelper")
                .BindConstructorArg<IEnumerationTableCache>().ToRegistered("IEnumerationTableCache")
                .BindConstructorArg<ISQLRunnerDao>().ToRegistered("SQLRunnerDao");

            // Form types are the contract types (group COTYPE), each joined with its detail row.
            ContextRegistrations.RegisterNamed<FormTypeDetails>(ctx, "FormTypeDetails")
                .BindProperty(x => x.DataAdapter).ToRegistered("FormTypeDetailsDataAdapter")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

            ContextRegistrations.RegisterNamed<FormTypeDetailsDataAdapter>(ctx, "FormTypeDetailsDataAdapter")
                .BindProperty(x => x.GroupKey).ToValue("COTYPE")
                .BindProperty(x => x.CoTypeDetailDao).ToRegistered("CoTypeDetailDao")
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");

            // Tables of plain types, one group each. The group keys are those of TypeDO.
            // The client's context is a fluent one (ContextRegistry.RegisterContext).
            var fluent = (IFluentApplicationContext)ctx;
            RegisterDramerexTypeET<AmountFor>(fluent, "COENTRYREASONFOR", DramerexTypeAdapter);
            RegisterDramerexTypeET<FormValidationTypes>(fluent, "CO_VALIDATION_TYPE", DramerexTypeAdapter);
            RegisterDramerexTypeET<FormWriteThroughTypes>(fluent, "CO_WRITETROUGH_TYPE", DramerexTypeAdapter);
        }

        /// <summary>
        /// The inline adapter of a type table reads through "DramerexTypeDao" and caches in the
        /// shared "IEnumerationTableCache", like the named type adapters.
        /// </summary>
        private static Spring.FluentContext.BuildingStages.Objects.IObjectConfigurationBuildStage<DramerexTypeEnumDataAdapter> DramerexTypeAdapter(
            Spring.FluentContext.BuildingStages.Objects.IObjectConfigurationBuildStage<DramerexTypeEnumDataAdapter> adapter)
        {
            return adapter
                .BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao")
                .BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");
        }
    }
}
