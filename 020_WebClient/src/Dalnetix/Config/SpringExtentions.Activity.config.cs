/*
 * Registers, through Spring's fluent context API, the object definitions of the activity services
 * context: calendar and activity services, their helpers, presentation services, validators,
 * settings providers and enumeration tables. Each registration names an object and binds its
 * properties or constructor arguments, mostly with ToRegistered, so the string names are what link
 * the objects together. Validation, planning and export services get their setup from Resolver
 * objects. The provider lists of those resolvers point, through ModuleSettingsResourceAdapter
 * objects, at settings providers that carry Spring XML as text. Objects are singletons unless
 * marked AsPrototype, so every ToRegistered of the same name receives one shared instance.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Spring.Context;
using Spring.FluentContext;
using Dalnetix.ActivityCR.Service;
using Dalnetix.ActivityCR.Service.StateMachine;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Domain;
using Dalnetix.ModuleSettings;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Config;
using Dalnetix.ActivityCR.Service.Contract.Settings;
using PRIVONOR.Core.Messaging;
using Welvolor.StateMachine;
using Dalnetix.Audit.Contract;
using Dalnetix.ActivityCR.Service.Settings;
using Dalnetix.ActivityCR.Service.CLM;
using Microsoft.Extensions.DependencyInjection;
using Dalnetix.Common.Service.Clm;
using Dalnetix.Common.Service.FileStorage;
using Dalnetix.ActivityCR.Service.ET;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Business;
using Dalnetix.Common.Business.ET;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Resolver;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Notification;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Templates;
using Dalnetix.ActivityCR.Service.Validator;
using PRIVONOR.Proxy;
using Dalnetix.Contract.Service.Contract;
using Spring.FluentContext.Definitions;
using Spring.Context.Support;
using Dalnetix.CyclePlan.Providers;
using Dalnetix.Common.Service;
using Dalnetix.Core.Server;

namespace Dalnetix.Config
{
    /// <summary>
    /// Provides the fluent Spring.NET object registrations of the application contexts.
    /// </summary>
    public static partial class SpringFluentConfig
    {
        #region Activity
        /// <summary>
        /// Initializes the Spring configuration for the 'services_activity' application context.
        /// </summary>
        /// <param name="ctx">The configurable application context to be initialized.</param>
        public static void Init_services_activity(IConfigurableApplicationContext ctx)
        {
			// CalendarService and ManageActivityService each bind the other as a property. Spring
			// can close such a cycle between singletons through property injection; moving either
			// side to a constructor argument would leave the pair unbuildable. References are by
			// name and are looked up when objects are created, which is why CalendarService can
			// name ManageActivityService even though it is registered after it. Its
			// ValidationService is PlannerValidationService, whose resolver reads both the
			// close-day and the planner validation XML.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.CalendarService>(ctx, "CalendarService")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
				.BindProperty(x => x.ValidationService).ToRegistered("PlannerValidationService")
				.BindProperty(x => x.ActivityService).ToRegistered("ManageActivityService")
				.BindProperty(x => x.ActivityDao).ToRegistered("ActivityDao")
				.BindProperty(x => x.QnrResultDao).ToRegistered("QnrResultDao")
				.BindProperty(x => x.CalendarDao).ToRegistered("CalendarDao")
				.BindProperty(x => x.GeneralSettings).ToRegistered("GeneralSettingsProvider")
				.BindProperty(x => x.ActivityLogHelper).ToRegistered("ActivityLogHelper")
				.BindProperty(x => x.CloseDayActionChain).ToRegistered("CloseDayActionChain")
				.BindProperty(x => x.CalendarSettings).ToRegistered("CalendarSettingsProvider")
				.BindProperty(x => x.CacheService).ToRegistered("CacheService")
				.BindProperty(x => x.UserStartDateSettings).ToRegistered("UserStartDateSettings")
				.BindProperty(x => x.MessageBusManager).ToRegistered("BusManager")
				.BindProperty(x => x.Resolver).ToRegistered("CalendarServiceResolver");

			// Besides the cycle with CalendarService, this service forms a second cycle with
			// ManageCLMService, whose ActivityService property points back here; both links are
			// properties. Two resolvers are bound: Resolver receives FileDependencyResolver, and
			// ActivityServiceResolver receives the resolver built in this method from
			// ActivityServiceSettings. ProcessFactory, StateMachine and ModelPersistence use the
			// same names as in ActivityPersistanceHelper, so both objects hold the same singleton
			// instances. CRQuestionDefaultValues is the same dictionary that is injected into
			// ResultProvider.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.ManageActivityService>(ctx, "ManageActivityService")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
				.BindProperty(x => x.MaintainDynamicValuesService).ToRegistered("MaintainDynamicValuesService")
				.BindProperty(x => x.ValidationService).ToRegistered("PlannerValidationService")
				.BindProperty(x => x.CLMService).ToRegistered("ManageCLMService")
				.BindProperty(x => x.InstitutionSearch).ToRegistered("InstitutionSearchService")
				.BindProperty(x => x.PersonSearch).ToRegistered("PersonSearchService")
				.BindProperty(x => x.CalendarService).ToRegistered("CalendarService")
				.BindProperty(x => x.ManageOrgStructureService).ToRegistered("ManageOrgStructureService")
				.BindProperty(x => x.ManageContactDetailService).ToRegistered("ManageContactDetailService")
				.BindProperty(x => x.ActivityDao).ToRegistered("ActivityDao")
				.BindProperty(x => x.CalendarActivityDao).ToRegistered("CalendarActivityDao")
				.BindProperty(x => x.ActivityTypeDetailDao).ToRegistered("ActivityTypeDetailDao")
				.BindProperty(x => x.InstitutionDao).ToRegistered("InstitutionDao")
				.BindProperty(x => x.PersonDao).ToRegistered("PersonDao")
				.BindProperty(x => x.WorkplaceDao).ToRegistered("WorkplaceDao")
				.BindProperty(x => x.UserDao).ToRegistered("UserDao")
				.BindProperty(x => x.OrgUnitDao).ToRegistered("OrgUnitDao")
				.BindProperty(x => x.PeriodDao).ToRegistered("PeriodDao")
				.BindProperty(x => x.QuestionaireDao).ToRegistered("QuestionaireDao")
				.BindProperty(x => x.QnrResultDao).ToRegistered("QnrResultDao")
				.BindProperty(x => x.ActivityAttachmentDao).ToRegistered("ActivityAttachmentDao")
				.BindProperty(x => x.ActivityFileDao).ToRegistered("ActivityFileDao")
				.BindProperty(x => x.CLMPresentationDao).ToRegistered("CLMPresentationDao")
				.BindProperty(x => x.PersonNoteDao).ToRegistered("PersonNoteDao")
				.BindProperty(x => x.ActivityStateDao).ToRegistered("ActivityStateDao")
				.BindProperty(x => x.InstitutionNoteDao).ToRegistered("InstitutionNoteDao")
				.BindProperty(x => x.Result).ToRegistered("ResultProvider")
				.BindProperty(x => x.CRQuestionDefaultValues).ToRegistered("CRQuestionDefaultValues")
				.BindProperty(x => x.GeneralSettingsProvider).ToRegistered("GeneralSettingsProvider")
				.BindProperty(x => x.PlannerSettingsProvider).ToRegistered("PlannerSettingsProvider")
				.BindProperty(x => x.ActivityLogHelper).ToRegistered("ActivityLogHelper")
				.BindProperty(x => x.ActivityPersistanceHelper).ToRegistered("ActivityPersistanceHelper")
				.BindProperty(x => x.ProcessFactory).ToRegistered("ACTProcessFactory")
				.BindProperty(x => x.StateMachine).ToRegistered("DalnetixStateMachine")
				.BindProperty(x => x.ModelPersistence).ToRegistered("ACTModelPersistence")
				.BindProperty(x => x.CacheService).ToRegistered("CacheService")
				.BindProperty(x => x.UserCacheService).ToRegistered("UserCacheService")
				.BindProperty(x => x.UserScopeFactory).ToRegistered("UserScopeFactory")
				.BindProperty(x => x.Resolver).ToRegistered("FileDependencyResolver")
				.BindProperty(x => x.ActivityServiceResolver).ToRegistered("ActivityServiceResolver")
				.BindProperty(x => x.MessageBusManager).ToRegistered("BusManager")
				.BindProperty(x => x.BinaryDataDao).ToRegistered("BinaryDataDao")
				.BindProperty(x => x.ActivityTargetDao).ToRegistered("ActivityTargetDao")
				.BindProperty(x => x.BinaryDataDao).ToRegistered("BinaryDataDao")
				.BindProperty(x => x.PersonAttachmentDao).ToRegistered("PersonAttachmentDao")
				.BindProperty(x => x.CLMShareService).ToRegistered("CLMShareService");

			// A single ActivityLogHelper instance is injected into CalendarService,
			// ManageActivityService, ActivityPersistanceHelper and CloseActivityAction, so any
			// state it holds is shared by all four.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Helpers.ActivityLogHelper>(ctx, "ActivityLogHelper")
				.BindProperty(x => x.ActivityStateLogDao).ToRegistered("ActivityStateLogDao")
				.BindProperty(x => x.ActivityStateDao).ToRegistered("ActivityStateDao")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
				.BindProperty(x => x.GeneralSettings).ToRegistered("GeneralSettingsProvider");

			// Binds a subset of ManageActivityService's dependencies under the same names,
			// including ACTProcessFactory, DalnetixStateMachine and ACTModelPersistence. As a
			// result it holds the same process factory, state machine and model persistence
			// instances as the activity service. The helper itself is injected into
			// ManageActivityService.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Helpers.ActivityPersistanceHelper>(ctx, "ActivityPersistanceHelper")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
				.BindProperty(x => x.ValidationService).ToRegistered("PlannerValidationService")
				.BindProperty(x => x.ActivityDao).ToRegistered("ActivityDao")
				.BindProperty(x => x.InstitutionDao).ToRegistered("InstitutionDao")
				.BindProperty(x => x.PersonDao).ToRegistered("PersonDao")
				.BindProperty(x => x.WorkplaceDao).ToRegistered("WorkplaceDao")
				.BindProperty(x => x.UserDao).ToRegistered("UserDao")
				.BindProperty(x => x.GeneralSettingsProvider).ToRegistered("GeneralSettingsProvider")
				.BindProperty(x => x.ActivityLogHelper).ToRegistered("ActivityLogHelper")
				.BindProperty(x => x.ProcessFactory).ToRegistered("ACTProcessFactory")
				.BindProperty(x => x.StateMachine).ToRegistered("DalnetixStateMachine")
				.BindProperty(x => x.ModelPersistence).ToRegistered("ACTModelPersistence")
				.BindProperty(x => x.CacheService).ToRegistered("CacheService")
				.BindProperty(x => x.ActivityTargetDao).ToRegistered("ActivityTargetDao")
				.BindProperty(x => x.QnrResultDao).ToRegistered("QnrResultDao");

			// Registered with no constructor argument or property bound. ManageActivityService and
			// ActivityPersistanceHelper share this one instance under the name ACTProcessFactory.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.StateMachine.ProcessFactory>(ctx, "ACTProcessFactory");

			// The static ToList call is the extension method written out in full. Its first
			// argument is the stage that binds constructor argument 0 of CloseDayActionChain as
			// IEnumerable<CloseDayAction>, and the remaining argument fills that list.
			// GetCloseDayActions is a delegate that is invoked right here, while
			// Init_services_activity runs. The chain's actions are therefore whatever definitions
			// it returns at that moment, and later changes to the delegate do not reach this
			// registration. The chain is injected into CalendarService.
			Spring.FluentContext.BinderExtensions.ToList<Spring.FluentContext.BuildingStages.Objects.ILooseCtorDefinitionBuildStage<Dalnetix.Common.Service.Contract.CloseDayActionChain>, Dalnetix.Common.Service.Contract.CloseDayAction>(
				Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Contract.CloseDayActionChain>(ctx, "CloseDayActionChain")
					.BindConstructorArg<IEnumerable<CloseDayAction>>(0),
				GetCloseDayActions.Invoke()
					);

			// Shares ActivityDao, QnrResultDao, GeneralSettingsProvider, ActivityLogHelper and
			// SecurityService with CalendarService, so the same singleton instances back both
			// objects.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.CloseActivityAction>(ctx, "CloseActivityAction")
				.BindProperty(x => x.ActivityDao).ToRegistered("ActivityDao")
				.BindProperty(x => x.QnrResultDao).ToRegistered("QnrResultDao")
				.BindProperty(x => x.GeneralSettings).ToRegistered("GeneralSettingsProvider")
				.BindProperty(x => x.ActivityLogHelper).ToRegistered("ActivityLogHelper")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService");

			// The storage strategy behind ContactFileManagerService. Both bind the same
			// FileRepositoryInfo, so the strategy and the manager see one repository description.
			// The strategy also gets the person and institution attachment DAOs alongside
			// BinaryDataDao.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<ContactBinaryDataStrategy>(ctx, "ContactStorageStrategy")
				.BindProperty(x => x.FileRepositoryInfo).ToRegistered("FileRepositoryInfo")
				.BindProperty(x => x.BinaryDataDao).ToRegistered("BinaryDataDao")
				.BindProperty(x => x.PersonAttachmentDao).ToRegistered("PersonAttachmentDao")
				.BindProperty(x => x.InstitutionAttachmentDao).ToRegistered("InstitutionAttachmentDao")
				.BindProperty(x => x.PersonDao).ToRegistered("PersonDao")
				.BindProperty(x => x.InstitutionDao).ToRegistered("InstitutionDao")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService");

			// Bound as Result into ManageActivityService. It shares CRQuestionDefaultValues,
			// FileDependencyResolver, BinaryDataDao and ManageCLMService with that service, so
			// both work with the same dictionary and resolver instances.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.ResultProvider>(ctx, "ResultProvider")
				.BindProperty(x => x.MaintainDynamicValuesService).ToRegistered("MaintainDynamicValuesService")
				.BindProperty(x => x.CLMService).ToRegistered("ManageCLMService")
				.BindProperty(x => x.InstitutionSearch).ToRegistered("InstitutionSearchService")
				.BindProperty(x => x.PersonSearch).ToRegistered("PersonSearchService")
				.BindProperty(x => x.BinaryDataDao).ToRegistered("BinaryDataDao")
				.BindProperty(x => x.CRQuestionDefaultValues).ToRegistered("CRQuestionDefaultValues")
				.BindProperty(x => x.Resolver).ToRegistered("FileDependencyResolver")
				.BindProperty(x => x.SQLRunnerDao).ToRegistered("SQLRunnerDao");

			// The Dictionary<string,string> is built through its int constructor, which sets the
			// initial capacity. The object therefore starts empty with capacity 1 and receives no
			// entries from this configuration. Because it is a singleton, ManageActivityService
			// and ResultProvider share this one dictionary, and entries added through either are
			// visible to the other.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<System.Collections.Generic.Dictionary<string, string>>(ctx, "CRQuestionDefaultValues")
				.BindConstructorArg<int>(0)
					.ToValue(1);

			// Four dependencies are constructor arguments matched by type, so they are set before
			// any property: the cache, PresentationActionFactory, person search and institution
			// search. The rest are properties, including ActivityService, which points back at
			// ManageActivityService; keeping that link a property is what lets Spring close the
			// cycle between the two singletons. PresentationActionFactory in turn takes
			// ActivityServiceResolver through its constructor, so that constructor chain has to
			// stay free of cycles.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.ManageCLMService>(ctx, "ManageCLMService")
				.BindConstructorArg<Dalnetix.Cache.Service.Contract.ICacheService>()
					.ToRegistered("CacheService")
				.BindConstructorArg<Dalnetix.ActivityCR.Service.CLM.IPresentationActionFactory>()
					.ToRegistered("PresentationActionFactory")
				.BindConstructorArg<Dalnetix.Common.Service.Contract.IPersonSearchService>()
					.ToRegistered("PersonSearchService")
				.BindConstructorArg<Dalnetix.Common.Service.Contract.IInstitutionSearchService>()
					.ToRegistered("InstitutionSearchService")
					.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
				.BindProperty(x => x.CLMPresentationDao).ToRegistered("CLMPresentationDao")
				.BindProperty(x => x.CLMDataDao).ToRegistered("CLMDataDao")
				.BindProperty(x => x.PersonDao).ToRegistered("PersonDao")
				.BindProperty(x => x.CLMDataDefinitionDao).ToRegistered("CLMDataDefinitionDao")
				.BindProperty(x => x.QuestionaireDao).ToRegistered("QuestionaireDao")
				.BindProperty(x => x.SqlRunnerDao).ToRegistered("SQLRunnerDao")
				.BindProperty(x => x.UserDao).ToRegistered("UserDao")
				.BindProperty(x => x.ActivityService).ToRegistered("ManageActivityService")
				.BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao")
				.BindProperty(x => x.ClmVersionService).ToRegistered("ClmVersionService");

			// AsPrototype makes Spring create a new CLMShareService each time the name is
			// requested; ManageActivityService, being a singleton, receives one such instance when
			// it is built. All three dependencies come through the constructor, including
			// ManageCLMService, so that service must be buildable before a share service can be.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.CLMShareService>(ctx, "CLMShareService").AsPrototype()
				.BindConstructorArg<Dalnetix.Common.Dao.Contract.ICLMShareDao>()
					.ToRegistered("CLMShareDao")
				.BindConstructorArg<Dalnetix.Common.Dao.Contract.ICLMVisitedLinkDao>()
					.ToRegistered("CLMVisitedLinkDao")
				.BindConstructorArg<Dalnetix.ActivityCR.Service.Contract.IManageCLMService>()
					.ToRegistered("ManageCLMService");

			// DataDao receives CLMDataDefinitionDao rather than CLMDataDao. StrategyFactory
			// receives the ClmStrategyFactory, which is registered further down with nothing
			// bound. This same instance is injected into ManageCLMService as ClmVersionService.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.CLM.ClmVersionService>(ctx, "ClmVersionService")
				.BindProperty(x => x.VersionDao).ToRegistered("CLMPresentationVersionDao")
				.BindProperty(x => x.PresentationDao).ToRegistered("CLMPresentationDao")
				.BindProperty(x => x.AttachmentDao).ToRegistered("CLMAttachmentDao")
				.BindProperty(x => x.DataDao).ToRegistered("CLMDataDefinitionDao")
				.BindProperty(x => x.StrategyFactory).ToRegistered("ClmStrategyFactory")
				.BindProperty(x => x.AuditService).ToRegistered("AuditService")
				.BindProperty(x => x.ExtraDataDao).ToRegistered("ExtraDataDao")
				.BindProperty(x => x.CacheService).ToRegistered("CacheService");

			// Binds CLMPresentationVersionDao, CLMPresentationDao, CLMAttachmentDao and
			// CLMDataDefinitionDao under the same property names that ClmVersionService uses. It
			// adds ContractDao, OrgUnitDao, SecurityService and ManageActivityService.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.CLM.ClmAuditSummaryService>(ctx, "ClmAuditSummaryService")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
				.BindProperty(x => x.VersionDao).ToRegistered("CLMPresentationVersionDao")
				.BindProperty(x => x.PresentationDao).ToRegistered("CLMPresentationDao")
				.BindProperty(x => x.AttachmentDao).ToRegistered("CLMAttachmentDao")
				.BindProperty(x => x.DataDao).ToRegistered("CLMDataDefinitionDao")
				.BindProperty(x => x.ContractDao).ToRegistered("ContractDao")
				.BindProperty(x => x.AuditService).ToRegistered("AuditService")
				.BindProperty(x => x.ActivityService).ToRegistered("ManageActivityService")
				.BindProperty(x => x.OrgUnitDao).ToRegistered("OrgUnitDao");

			// Registered as CommentBinding_CLM, which is the name ClmCommentService binds as its
			// Binding. Both objects take the same CommentService and ClmCommentDao instances.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.CLM.ClmVersionCommentBinding>(ctx, "CommentBinding_CLM")
				.BindProperty(x => x.ClmCommentDao).ToRegistered("ClmCommentDao")
				.BindProperty(x => x.CommentService).ToRegistered("CommentService")
				.BindProperty(x => x.ContractDao).ToRegistered("ContractDao");

			// CommentService, ClmCommentDao and Binding all point at singletons that
			// CommentBinding_CLM also uses. A disposition DAO, SecurityService and AuditService
			// are added on top.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.CLM.ClmCommentService>(ctx, "ClmCommentService")
				.BindProperty(x => x.CommentService).ToRegistered("CommentService")
				.BindProperty(x => x.Binding).ToRegistered("CommentBinding_CLM")
				.BindProperty(x => x.ClmCommentDao).ToRegistered("ClmCommentDao")
				.BindProperty(x => x.DispositionDao).ToRegistered("ClmCommentDispositionDao")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
				.BindProperty(x => x.AuditService).ToRegistered("AuditService");

			// Registered with nothing bound; ClmVersionService receives this instance as its
			// StrategyFactory.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Clm.ClmStrategyFactory>(ctx, "ClmStrategyFactory");
			// Like ClmStrategyFactory, this object and TokenPatternJobCodeStrategy are plain named
			// singletons with nothing bound, so they start with whatever values their types set
			// themselves.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Clm.ClmMajorMinorVersionNumbering>(ctx, "ClmMajorMinorVersionNumbering");
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Clm.TokenPatternJobCodeStrategy>(ctx, "TokenPatternJobCodeStrategy");

			// The generic SimpleFileManagerService type is set up for contacts by its bindings:
			// ContactStorageStrategy supplies the storage, and MimeTypeMapping supplies the type
			// lookup. application/octet-stream is the standard MIME type for arbitrary binary
			// data.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.SimpleFileManagerService>(ctx, "ContactFileManagerService")
				.BindProperty(x => x.StorageStrategy).ToRegistered("ContactStorageStrategy")
				.BindProperty(x => x.FileRepositoryInfo).ToRegistered("FileRepositoryInfo")
				.BindProperty(x => x.DefaultMimeType).ToValue("application/octet-stream")
				.BindProperty(x => x.MimeTypeMapping).ToRegistered("MimeTypeMapping");

			// Unlike the other Resolver registrations, its single provider is an inline
			// ModuleSettingsResourceAdapter defined with Def.Object. That adapter has no name of
			// its own, so no other registration can reference it; it reads
			// ActivityServiceSettings. This resolver goes to ManageActivityService as
			// ActivityServiceResolver and to PresentationActionFactory as its IResolver.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Resolver.Resolver>(ctx, "ActivityServiceResolver")
				.BindProperty(x => x.Name).ToValue("ActivityServiceResolver")
				.BindProperty(x => x.Providers)
					.To(Spring.FluentContext.Definitions.Def.List<Dalnetix.Core.IConfigurationAdapter>(
						Spring.FluentContext.Definitions.Def.Object<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(o => o
							.BindProperty(x => x.Settings).ToRegistered("ActivityServiceSettings"))));

			// Follows the pattern of the other XML-carrying StringSettingsProvider objects here.
			// SettingsKey and ModuleSettingDao tie it to a stored module setting, Cache is
			// SettingsCache, and DefaultSettings carries inline Spring object definitions. This
			// text defines a template processor wired to a renderer and to a data adapter factory.
			// That factory's Mapping sends ActivityExportContext to the string ExportDataAdapter,
			// which is the same name under which ExportDataAdapter is registered next.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Business.Settings.StringSettingsProvider>(ctx, "ActivityServiceSettings")
				.BindProperty(x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?><objects xmlns=""http://www.springframework.net"" xmlns:v=""http://www.springframework.net/validation"">
        <object id=""ITemplateProcessor"" type=""Dalnetix.Templates.DalnetixTemplateProcessor, Dalnetix.Templates"">
        <property name=""DalnetixDataAdapterFactory"" ref=""TemplateDataAdapterFactory"" />
        <property name=""Render"" ref=""SyncFusionTemplateRender"" />
        <property name=""TemplateManager"" ref=""BinaryTemplateManager"" />
        </object>

        <object id=""SyncFusionTemplateRender"" type=""Dalnetix.Tools.Service.Templates.SyncfusionRenderer, Dalnetix.Tools.Service"" />

        <object id=""TemplateDataAdapterFactory"" type=""Dalnetix.Templates.DalnetixDataAdapterFactory, Dalnetix.Templates"">
        <property name=""Mapping"" >
        <dictionary key-type=""string"" value-type=""string"">
        <entry key=""ActivityExportContext"" value=""ExportDataAdapter""/>
        </dictionary>
        </property>
        </object>

        </objects>")
				.BindProperty(x => x.SettingsKey).ToValue("ACTIVITYSERVICE_SETTINGS")
				.BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
				.BindProperty(x => x.Cache).ToRegistered("SettingsCache");

			// Its PersonSearch is PersonSearchExtService, while every other registration in this
			// method that binds person search uses PersonSearchService. Settings comes from
			// PrintTemplateSettingsProvider.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Notification.ExportDataAdapter>(ctx, "ExportDataAdapter")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
				.BindProperty(x => x.MaintainDynamicValuesService).ToRegistered("MaintainDynamicValuesService")
				.BindProperty(x => x.ManageActivityService).ToRegistered("ManageActivityService")
				.BindProperty(x => x.InstitutionSearch).ToRegistered("InstitutionSearchService")
				.BindProperty(x => x.PersonSearch).ToRegistered("PersonSearchExtService")
				.BindProperty(x => x.ManageOrgStructureService).ToRegistered("ManageOrgStructureService")
				.BindProperty(x => x.Settings).ToRegistered("PrintTemplateSettingsProvider")
				.BindProperty(x => x.SQLRunnerDao).ToRegistered("SQLRunnerDao");

			// Uses the same static ToList form as CloseDayActionChain, here to fill the Providers
			// property of a Resolver with a list holding one Def.Reference to
			// DaySummarySettingsResourceAdapter. Def.Reference points at an object by name, unlike
			// the inline adapter of ActivityServiceResolver. The Name value is
			// TODependencyResolver, not the registered name CalendarServiceResolver that
			// CalendarService binds.
			Spring.FluentContext.BinderExtensions.ToList<Spring.FluentContext.BuildingStages.Objects.IObjectConfigurationBuildStage<Dalnetix.Common.Service.Resolver.Resolver>, Dalnetix.Core.IConfigurationAdapter>(
				Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Resolver.Resolver>(ctx, "CalendarServiceResolver")
					.BindProperty(x => x.Name).ToValue("TODependencyResolver")
					.BindProperty(x => x.Providers),
				Spring.FluentContext.Definitions.Def.Reference<Dalnetix.Core.IConfigurationAdapter>("DaySummarySettingsResourceAdapter")
					);

			// A ValidationService whose groups come from PlannerDependencyResolver. It is bound
			// under this name into CalendarService, ManageActivityService and
			// ActivityPersistanceHelper.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Validation.Service.ValidationService>(ctx, "PlannerValidationService")
				.BindProperty(x => x.Resolver).ToRegistered("PlannerDependencyResolver");

			// Read by ActivityInWeekendValidator, which the planner validation XML binds as
			// SettingsProvider. It uses the same ModuleSettingDao and SettingsCache as the other
			// module-setting providers.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Validator.ActivityInWeekendSettingsProvider>(ctx, "ActivityInWeekendSettingsProvider")
				.BindProperty(x => x.SettingsKey).ToValue("ACTIVITY_IN_WEEKEND_VALIDATOR_SETTINGS")
				.BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
				.BindProperty(x => x.Cache).ToRegistered("SettingsCache");

			// PlanningService gets its setup through a three-step chain. PlanningServiceResolver
			// lists PlanningServiceProviderSettingsResourceAdapter, whose Settings is
			// PlanningServiceProviderSettings, whose text defines a TGCapacityProvider wired to
			// CyclePlanService.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.PlanningService>(ctx, "PlanningService")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
				.BindProperty(x => x.ManageContactDetailService).ToRegistered("ManageContactDetailService")
				.BindProperty(x => x.Resolver).ToRegistered("PlanningServiceResolver");

			// The same ToList form with one referenced adapter; here the Name value matches the
			// registered name.
			Spring.FluentContext.BinderExtensions.ToList<Spring.FluentContext.BuildingStages.Objects.IObjectConfigurationBuildStage<Dalnetix.Common.Service.Resolver.Resolver>, Dalnetix.Core.IConfigurationAdapter>(
				Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Resolver.Resolver>(ctx, "PlanningServiceResolver")
					.BindProperty(x => x.Name).ToValue("PlanningServiceResolver")
					.BindProperty(x => x.Providers),
				Spring.FluentContext.Definitions.Def.Reference<Dalnetix.Core.IConfigurationAdapter>("PlanningServiceProviderSettingsResourceAdapter")
					);

			// Exposes PlanningServiceProviderSettings to PlanningServiceResolver as an
			// IConfigurationAdapter.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(ctx, "PlanningServiceProviderSettingsResourceAdapter")
				.BindProperty(x => x.Settings).ToRegistered("PlanningServiceProviderSettings");

			// Key PLANNINGSERVICE_PROVIDER_SETTINGS. Its XML defines one object,
			// TGCapacityProvider, whose ref to CyclePlanService must name an object that Spring
			// can resolve when the definition is used.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Business.Settings.StringSettingsProvider>(ctx, "PlanningServiceProviderSettings")
				.BindProperty(x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?>
        <objects xmlns=""http://www.springframework.net"" xmlns:v=""http://www.springframework.net/validation"">
        <object id=""TGCapacityProvider"" type=""Dalnetix.CyclePlan.Providers.TGCapacityProvider, Dalnetix.CyclePlan"" >
        <property name=""CyclePlanService"" ref=""CyclePlanService"" />
        </object>
        </objects>")
				.BindProperty(x => x.SettingsKey).ToValue("PLANNINGSERVICE_PROVIDER_SETTINGS")
				.BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
				.BindProperty(x => x.Cache).ToRegistered("SettingsCache");

			// Unlike the module-setting providers, this one reads through UserDetailDao and has
			// SecurityService bound. It is injected into CalendarService as UserStartDateSettings.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Settings.UserStartDateSettingsProvider>(ctx, "UserStartDateSettings")
				.BindProperty(x => x.SettingsKey).ToValue("USERSTART_SETTINGS")
				.BindProperty(x => x.UserDetailDao).ToRegistered("UserDetailDao")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
				.BindProperty(x => x.Cache).ToRegistered("SettingsCache");

			// DefaultSettings here is an object rather than XML text: the PlannerDefaultSettings
			// DTO registered next. This provider is injected into ManageActivityService and is
			// also referenced by the planner validation XML for ActivityInWeekendValidator.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Settings.PlannerSettingsProvider>(ctx, "PlannerSettingsProvider")
				.BindProperty(x => x.SettingsKey).ToValue("MOBILE_PLANNER_SETTINGS")
				.BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
				.BindProperty(x => x.DefaultSettings).ToRegistered("PlannerDefaultSettings")
				.BindProperty(x => x.Cache).ToRegistered("SettingsCache");

			// A singleton DTO with ShowDaySummary and ShowActivityMap both false; wherever
			// PlannerDefaultSettings is referenced, it is this one object.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Contract.Dto.PlannerSettingsDto>(ctx, "PlannerDefaultSettings")
				.BindProperty(x => x.ShowDaySummary).ToValue(false)
				.BindProperty(x => x.ShowActivityMap).ToValue(false);

			// Enumeration tables here come in pairs: a table object whose DataAdapter names an
			// adapter registration. Every table object binds the shared IEnumerationTableCache, as
			// does every adapter except ActivityTypeDetailsAdapter.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Contract.ET.ActivityTypeDetails>(ctx, "ActivityTypeDetails")
				.BindProperty(x => x.DataAdapter).ToRegistered("ActivityTypeDetailsAdapter")
				.BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

			// GroupKey is ACTIVITY, and DisabledKeys is a one-element string list holding
			// ASSESS_INTERVIEW. Data comes through ActivityTypeDetailDao and DramerexTypeDao, and
			// this is the only adapter in this method without a Cache binding.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.ET.ActivityTypeDetailsEnumDataAdapter>(ctx, "ActivityTypeDetailsAdapter")
				.BindProperty(x => x.GroupKey).ToValue("ACTIVITY")
				.BindProperty(x => x.DisabledKeys)
					.To(Spring.FluentContext.Definitions.Def.List<string>(
						Spring.FluentContext.Definitions.Def.Value<string>("ASSESS_INTERVIEW")))
				.BindProperty(x => x.ActivityTypeDetailDao).ToRegistered("ActivityTypeDetailDao")
				.BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");

			// RoleName carries the string WinClient.Planner.CreateActivity, and SecurityService is
			// bound next to the adapter. The adapter itself reads through ActivityTypeRoleDao and
			// UserDao.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Contract.ET.ActivityTypeRoles>(ctx, "ActivityTypeRoles")
				.BindProperty(x => x.DataAdapter).ToRegistered("ActivityTypeRolesAdapter")
				.BindProperty(x => x.RoleName).ToValue("WinClient.Planner.CreateActivity")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
				.BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

			// Adapter for ActivityTypeRoles, reading through UserDao and ActivityTypeRoleDao with
			// the shared enumeration cache.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.ET.ActivityTypeRolesDataAdapter>(ctx, "ActivityTypeRolesAdapter")
				.BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
				.BindProperty(x => x.UserDao).ToRegistered("UserDao")
				.BindProperty(x => x.ActivityTypeRoleDao).ToRegistered("ActivityTypeRoleDao");

			// Table of activity states; its adapter is the DramerexTypeEnumDataAdapter configured
			// in the next registration.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Contract.ET.ActivityStates>(ctx, "ActivityStates")
				.BindProperty(x => x.DataAdapter).ToRegistered("ActivityStatesAdapter")
				.BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

			// Both this bean and ActivityStateLogTypesDataAdapter use DramerexTypeEnumDataAdapter and
			// differ only by GroupKey.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Business.ET.DramerexTypeEnumDataAdapter>(ctx, "ActivityStatesAdapter")
				.BindProperty(x => x.GroupKey).ToValue("STATEMACHINE_ACTIVITY")
				.BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
				.BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");

			// Same shape as ActivityStates, pointing at the second DramerexTypeEnumDataAdapter.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Contract.ET.ActivityStateLogTypes>(ctx, "ActivityStateLogTypes")
				.BindProperty(x => x.DataAdapter).ToRegistered("ActivityStateLogTypesDataAdapter")
				.BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

			// GroupKey is ACTIVITYSTATE_TYPE, against STATEMACHINE_ACTIVITY for
			// ActivityStatesAdapter. Two singletons of the same type coexist because each
			// registration carries its own name.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Business.ET.DramerexTypeEnumDataAdapter>(ctx, "ActivityStateLogTypesDataAdapter")
				.BindProperty(x => x.GroupKey).ToValue("ACTIVITYSTATE_TYPE")
				.BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
				.BindProperty(x => x.DramerexTypeDao).ToRegistered("DramerexTypeDao");

			// Its adapter works from ManageOrgStructureService and GeneralSettingsProvider rather
			// than from a DAO.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Contract.ET.DefaultUserActivityTypes>(ctx, "DefaultUserActivityTypes")
				.BindProperty(x => x.DataAdapter).ToRegistered("DefaultActivityTypesDataAdapter")
				.BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

			// Binds the shared cache together with ManageOrgStructureService and
			// GeneralSettingsProvider, the same singletons ManageActivityService uses.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.ET.DefaultActivityTypesDataAdapter>(ctx, "DefaultActivityTypesDataAdapter")
				.BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
				.BindProperty(x => x.ManageOrgStructureService).ToRegistered("ManageOrgStructureService")
				.BindProperty(x => x.GeneralSettingsProvider).ToRegistered("GeneralSettingsProvider");

			// Same role-table shape as ActivityTypeRoles, with RoleName
			// MobileWeb.Planner.ActivityExport and PrintTemplateRolesAdapter as its adapter.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Contract.ET.PrintTemplateRoles>(ctx, "PrintTemplateRoles")
				.BindProperty(x => x.DataAdapter).ToRegistered("PrintTemplateRolesAdapter")
				.BindProperty(x => x.RoleName).ToValue("MobileWeb.Planner.ActivityExport")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
				.BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache");

			// Adapter reading through PrintTemplateRoleDao with the shared enumeration cache.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.ET.PrintTemplateRolesDataAdapter>(ctx, "PrintTemplateRolesAdapter")
				.BindProperty(x => x.Cache).ToRegistered("IEnumerationTableCache")
				.BindProperty(x => x.PrintTemplateRoleDao).ToRegistered("PrintTemplateRoleDao");

			// Close-day validation groups under key CLOSE_DAY_VALIDATION. The CloseDay group lists
			// seven validators, and each one after the first carries when="!#interrupt". In Spring
			// validation, a validator with a when expression is evaluated only if that expression
			// is true. Refs such as CalendarService, ManageActivityService, ActivityDao and
			// CalendarDao must resolve when this XML is used, so renaming those registrations
			// would leave them unresolved. DayStatus is a second group with one validator.
			// ClosingDay.FutureValidator is a different class from the Validator.FutureValidator
			// used by UpdateResult.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Business.Settings.StringSettingsProvider>(ctx, "CloseDayValidationSettings")
				.BindProperty(x => x.SettingsKey).ToValue("CLOSE_DAY_VALIDATION")
				.BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
				.BindProperty(x => x.Cache).ToRegistered("SettingsCache")
				.BindProperty(x => x.DefaultSettings).ToValue(@"<?xml version=""1.0"" encoding=""utf-8"" ?><objects xmlns=""http://www.springframework.net"" xmlns:v=""http://www.springframework.net/validation"">
                <v:group id=""CloseDay"" >
                  <v:validator type=""Dalnetix.ActivityCR.Service.Validator.ClosingDay.FutureValidator, Dalnetix.ActivityCR.Service""  test="""">
                    <v:message id=""error_DateFuture"" providers=""error""/>
                  </v:validator>
                  <v:validator type=""Dalnetix.ActivityCR.Service.Validator.ClosingDay.LongPeriodValidator, Dalnetix.ActivityCR.Service"" when=""!#interrupt"" test="""">
                    <v:property name=""CalendarService"" ref=""CalendarService""></v:property>
                    <v:message id=""error_Closed"" providers=""error""/>
                  </v:validator>
                  <v:validator type=""Dalnetix.ActivityCR.Service.Validator.ClosingDay.MultidayActivityValidator, Dalnetix.ActivityCR.Service""  when=""!#interrupt"" test="""">
                    <v:property name=""CalendarService"" ref=""CalendarService""></v:property>
                    <v:message id=""error_multiday"" providers=""error""/>
                  </v:validator>
                  <v:validator type=""Dalnetix.ActivityCR.Service.Validator.ClosingDay.HasActivityValidator, Dalnetix.ActivityCR.Service""  when=""!#interrupt"" test="""">
                    <v:property name=""CalendarService"" ref=""CalendarService""></v:property>
                    <v:property name=""CalendarDao"" ref=""CalendarDao""></v:property>
                    <v:message id=""error_noactivity"" providers=""error""/>
                  </v:validator>
                  <v:validator type=""Dalnetix.ActivityCR.Service.Validator.ClosingDay.CheckActiviyStatusValidator, Dalnetix.ActivityCR.Service""  when=""!#interrupt"" test="""">
                    <v:property name=""ActivityService"" ref=""ManageActivityService""></v:property>
                    <v:property name=""CalendarService"" ref=""CalendarService""></v:property>
                    <v:property name=""ActivityDao"" ref=""ActivityDao""></v:property>
                    <v:message id=""error_ActClosed"" providers=""error""/>
                  </v:validator>
                  <v:validator type=""Dalnetix.ActivityCR.Service.Validator.ClosingDay.CheckFSMStateValidator, Dalnetix.ActivityCR.Service""  when=""!#interrupt"" test="""">
                    <v:property name=""ActivityService"" ref=""ManageActivityService""></v:property>
                    <v:property name=""CalendarService"" ref=""CalendarService""></v:property>
                    <v:property name=""ActivityStateDao"" ref=""ActivityStateDao""></v:property>
                    <v:property name=""ActivityDao"" ref=""ActivityDao""></v:property>
                    <v:message id=""error_ActNotFinalState"" providers=""error""/>
                  </v:validator>
                  <v:validator type=""Dalnetix.Warehouse.Service.Validation.ClosingDay.TrnStateValidator, Dalnetix.Warehouse.Service""  when=""!#interrupt"" test="""">
                    <v:property name=""CalendarService"" ref=""CalendarService""></v:property>
                    <v:message id=""validator_error_warehouseState"" providers=""error""/>
                    <v:property name=""MaintainWarehouseService"" ref=""MaintainWarehouseService""></v:property>
                  </v:validator>
                </v:group>

                <v:group id=""DayStatus"" >
                  <v:validator type=""Dalnetix.ActivityCR.Service.Validator.ClosingDay.DayStatusValidator, Dalnetix.ActivityCR.Service""  test="""">
                    <v:property name=""CalendarService"" ref=""CalendarService""></v:property>
                    <v:message id=""error_DateClosed"" providers=""error""/>
                  </v:validator>
                </v:group>
                </objects>");

			// Wraps CloseDayValidationSettings as an IConfigurationAdapter so that
			// PlannerDependencyResolver can list it.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(ctx, "CloseDayValidationSettingsResourceAdapter")
				.BindProperty(x => x.Settings)
					.ToRegistered("CloseDayValidationSettings");

			// Two providers, so PlannerValidationService draws groups from both XML texts.
			// CloseDay and DayStatus come from the close-day settings, and ActivityState,
			// UpdateActivity and UpdateResult come from the planner settings. The group ids across
			// the two texts are all distinct.
			Spring.FluentContext.BinderExtensions.ToList<Spring.FluentContext.BuildingStages.Objects.IObjectConfigurationBuildStage<Dalnetix.Common.Service.Resolver.Resolver>, Dalnetix.Core.IConfigurationAdapter>(
				Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Resolver.Resolver>(ctx, "PlannerDependencyResolver")
					.BindProperty(x => x.Name).ToValue("PlannerDependencyResolver")
					.BindProperty(x => x.Providers),
				Spring.FluentContext.Definitions.Def.Reference<Dalnetix.Core.IConfigurationAdapter>("CloseDayValidationSettingsResourceAdapter"),
				Spring.FluentContext.Definitions.Def.Reference<Dalnetix.Core.IConfigurationAdapter>("PlannerValidationSettingsResourceAdapter")
					);

			// Adapter for PlannerValidationSettings, the second entry in the provider list of
			// PlannerDependencyResolver.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Resolver.ModuleSettingsResourceAdapter>(ctx, "PlannerValidationSettingsResourceAdapter")
				.BindProperty(x => x.Settings).ToRegistered("PlannerValidationSettings");

			// Planner validation groups under key MOBILE_PLANNER_VALIDATION, none carrying a when
			// condition. OneActivityPerDayValidator reports through providers="warning", while
			// every other validator reports through "error". The DeleteActivity group sits inside
			// an XML comment, so XML parsing ignores it and this text defines no group with that
			// id. Refs include ActivityInWeekendSettingsProvider, PlannerSettingsProvider,
			// CalendarService and ManageActivityService from this method, plus EformService.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Business.Settings.StringSettingsProvider>(ctx, "PlannerValidationSettings")
				.BindProperty(x => x.SettingsKey).ToValue("MOBILE_PLANNER_VALIDATION")
				.BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
				.BindProperty(x => x.Cache).ToRegistered("SettingsCache")
				.BindProperty(x => x.DefaultSettings).ToValue(@"<objects xmlns=""http://www.springframework.net"" xmlns:v=""http://www.springframework.net/validation"">
  <v:group id=""ActivityState"" >
    <v:validator type=""Dalnetix.ActivityCR.Service.Validator.ActivityStateValidator, Dalnetix.ActivityCR.Service""  test="""">
      <v:property name=""SecurityService"" ref=""SecurityService""></v:property>
      <v:message id=""error.invalid"" providers=""error""/>
    </v:validator>
    <v:validator type=""Dalnetix.ActivityCR.Service.Validator.CreateCRValidator, Dalnetix.ActivityCR.Service""  test="""">
      <v:property name=""ActivityDao"" ref=""ActivityDao""></v:property>
      <v:message id=""error.invalid"" providers=""error""/>
    </v:validator>
  </v:group>

  <v:group id=""UpdateActivity"" >
    <v:validator type=""Dalnetix.ActivityCR.Service.Validator.FODValidator, Dalnetix.ActivityCR.Service""  test="""">
      <v:property name=""CalendarService"" ref=""CalendarService""></v:property>
      <v:message id=""error_FOD"" providers=""error""/>
    </v:validator>
    <v:validator type=""Dalnetix.ActivityCR.Service.Validator.LocationValidator, Dalnetix.ActivityCR.Service""  test="""">
      <v:property name=""GeneralSettingsProvider"" ref=""GeneralSettingsProvider""></v:property>
      <v:message id=""error_GPS"" providers=""error""/>
    </v:validator>
    <v:validator type=""Dalnetix.ActivityCR.Service.Validator.OneActivityPerDayValidator, Dalnetix.ActivityCR.Service""  test="""">
      <v:property name=""ActivityDao"" ref=""ActivityDao""></v:property>
      <v:message id=""warning_OneActivityPerDay"" providers=""warning""/>
    </v:validator>
    <v:validator type=""Dalnetix.ActivityCR.Service.Validator.ActivityTargetValidator, Dalnetix.ActivityCR.Service"" test="""">
      <v:property name=""InstitutionDao"" ref=""InstitutionDao""></v:property>
      <v:property name=""PersonDao"" ref=""PersonDao""></v:property>
      <v:property name=""WorkplaceDao"" ref=""WorkplaceDao""></v:property>
      <v:message id=""error_targetdeleted"" providers=""error""/>
    </v:validator>
    <v:validator type=""Dalnetix.ActivityCR.Service.Validator.ActivityInWeekendValidator, Dalnetix.ActivityCR.Service""  test="""">
      <v:property name=""PlannerSettingsProvider"" ref=""PlannerSettingsProvider""></v:property>
      <v:property name=""SettingsProvider"" ref=""ActivityInWeekendSettingsProvider""></v:property>
      <v:property name=""CalendarService"" ref=""CalendarService""></v:property>
      <v:property name=""CalendarDao"" ref=""CalendarDao""></v:property>
      <v:message id=""error_activityinweekend"" providers=""error""/>
    </v:validator>
    <v:validator type=""Dalnetix.ActivityCR.Service.Validator.AllowedForUserValidator, Dalnetix.ActivityCR.Service""  test="""">
      <v:property name=""ActivityService"" ref=""ManageActivityService""></v:property>
      <v:property name=""EformService"" ref=""EformService""></v:property>
      <v:message id=""error_NoPrivilegesForActivity"" providers=""error""/>
    </v:validator>
  </v:group>

  <v:group id=""UpdateResult"" >
    <v:validator type=""Dalnetix.ActivityCR.Service.Validator.FutureValidator, Dalnetix.ActivityCR.Service""  test="""">
      <v:message id=""error_Future"" providers=""error""/>
    </v:validator>
    <v:validator type=""Dalnetix.ActivityCR.Service.Validator.FODValidator, Dalnetix.ActivityCR.Service""  test="""">
      <v:property name=""CalendarService"" ref=""CalendarService""></v:property>
      <v:message id=""error_FOD"" providers=""error""/>
    </v:validator>
    <v:validator type=""Dalnetix.ActivityCR.Service.Validator.OneCRPerDayValidator, Dalnetix.ActivityCR.Service""  test="""">
      <v:property name=""ActivityDao"" ref=""ActivityDao""></v:property>
      <v:message id=""error_OneCRPerDay"" providers=""error""/>
    </v:validator>
  </v:group>
<!--
  <v:group id=""DeleteActivity"" >
    <v:validator type=""Dalnetix.ActivityCR.Service.Validator.ActivityHasNoteValidator, Dalnetix.ActivityCR.Service""  test="""">
      <v:message id=""error_ActivityWithoutNote"" providers=""error""/>
    </v:validator>
  </v:group>
-->
                </objects>");

			// Its three dependencies point at ManageActivityService, UniversalProfilesService and
			// MaxYearLimitSettingsProvider. Any dependency added here has to be added to the inner
			// validator in ActivityFSMVerify as well for the two to stay alike.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Validator.MaxYearLimitValidator>(ctx, "MaxYearLimitValidator")
				.BindProperty(x => x.ActivityService).ToRegistered("ManageActivityService")
				.BindProperty(x => x.UniversalProfilesService).ToRegistered("UniversalProfilesService")
				.BindProperty(x => x.SettingsProvider).ToRegistered("MaxYearLimitSettingsProvider");

			// Settings for MaxYearLimitValidator under key ACTIVITY_MAX_YEAR_VALIDATION, sharing
			// ModuleSettingDao and SettingsCache with the other module-setting providers. It is a
			// dedicated provider type rather than a StringSettingsProvider.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Validator.MaxYearLimitValidationSettingProvider>(ctx, "MaxYearLimitSettingsProvider")
				.BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
				.BindProperty(x => x.Cache).ToRegistered("SettingsCache")
				.BindProperty(x => x.SettingsKey).ToValue("ACTIVITY_MAX_YEAR_VALIDATION");

			// Group built for the activity state machine check. Its MaxYearLimitValidator is an
			// inner object, so it is a separate instance from the named MaxYearLimitValidator bean
			// above, with the same dependencies bound on it.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Spring.Validation.ValidatorGroup>(ctx, "ActivityFSMVerify")
				.BindProperty(x => x.Validators)
					.To(Spring.FluentContext.Definitions.Def.List<Spring.Validation.IValidator>(
						Spring.FluentContext.Definitions.Def.Object<Dalnetix.ActivityCR.Service.Validator.MaxYearLimitValidator>(o => o
							.BindProperty(x => x.ActivityService).ToRegistered("ManageActivityService")
							.BindProperty(x => x.UniversalProfilesService).ToRegistered("UniversalProfilesService")
							.BindProperty(x => x.SettingsProvider).ToRegistered("MaxYearLimitSettingsProvider"))));

			// Takes CLMDataDefinitionDao and ActivityServiceResolver through its constructor. It
			// is itself a constructor argument of ManageCLMService, so it must be created before
			// that service.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.CLM.PresentationActionFactory>(ctx, "PresentationActionFactory")
				.BindConstructorArg<Dalnetix.Common.Dao.Contract.ICLMDataDefinitionDao>()
					.ToRegistered("CLMDataDefinitionDao")
				.BindConstructorArg<Dalnetix.Core.IResolver>()
					.ToRegistered("ActivityServiceResolver");

			// The three presentation actions share the _PRESENTATIONACTION name suffix and are
			// prototypes, so each request by name yields a new object with its bindings applied.
			// NoAction has no bindings.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.CLM.NoAction>(ctx, "NoAction_PRESENTATIONACTION").AsPrototype();

			// SQLRunnerDao and SecurityService are set on each new instance.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.CLM.DataAction>(ctx, "DataAction_PRESENTATIONACTION").AsPrototype()
				.BindProperty(x => x.SQLRunnerDao).ToRegistered("SQLRunnerDao")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService");

			// Each new instance gets ManageOrderService, SecurityService and UserScopeFactory; the
			// last is the same singleton that ManageActivityService uses.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.CLM.OrderTransitionAction>(ctx, "OrderTransition_PRESENTATIONACTION").AsPrototype()
				.BindProperty(x => x.OrderService).ToRegistered("ManageOrderService")
				.BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
				.BindProperty(x => x.UserScopeFactory).ToRegistered("UserScopeFactory");

			// LandingSiteProxy receives this object as its ICallFilter constructor argument.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<PRIVONOR.Proxy.DummyCallFilter>(ctx, "CallFilter");
			// The only entry in LandingSiteProxy's header provider list, added by reference
			// through ToList.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<PRIVONOR.Proxy.DummyHeaderProvider>(ctx, "DummyHeaderProvider");

			// The landing-site client of the CLM shares and the order link e-mails, with the two
			// above. Its address would come from the factory's "dalnetix-api" client, which no code
			// here gives one (EmptyUrlProvider adds none).
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.ActivityCR.Service.Proxy.LandingSiteProxy>(ctx, "LandingSiteProxy")
				.BindConstructorArg<Microsoft.Extensions.Logging.ILogger<Dalnetix.ActivityCR.Service.Proxy.LandingSiteProxy>>()
					.ToValue(Microsoft.Extensions.Logging.Abstractions.NullLogger<Dalnetix.ActivityCR.Service.Proxy.LandingSiteProxy>.Instance)
				.BindConstructorArg<IEnumerable<PRIVONOR.Proxy.IHeaderProvider>>()
					.ToList(Spring.FluentContext.Definitions.Def.Reference<PRIVONOR.Proxy.IHeaderProvider>("DummyHeaderProvider"))
				.BindConstructorArg<System.Net.Http.IHttpClientFactory>()
					.ToValue(new ServiceCollection().AddHttpClient().BuildServiceProvider().GetRequiredService<System.Net.Http.IHttpClientFactory>())
				.BindConstructorArg<PRIVONOR.Proxy.ICallFilter>().ToRegistered("CallFilter")
				.BindConstructorArg<PRIVONOR.Proxy.IBaseUrlProvider>().ToInlineDefinition<PRIVONOR.Proxy.EmptyUrlProvider>();


			// Key VREP_SETTINGS. DefaultSettings is a SupportProxySettings object created once,
			// when this method runs, with only TokenServer set, and the provider receives that
			// same instance. AppInfoManager comes from the object registered as IAppInfoManager.
			Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.Common.Service.Settings.SupportProxySettingsProvider>(ctx, "SupportProxySettingsProvider")
				.BindProperty(x => x.SettingsKey).ToValue("VREP_SETTINGS")
				.BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
				.BindProperty(x => x.DefaultSettings).ToValue(new SupportProxySettings() { TokenServer = "http://localhost:33371" })
				.BindProperty(x => x.AppInfoManager).ToRegistered("IAppInfoManager")
				.BindProperty(x => x.Cache).ToRegistered("SettingsCache");
		}
		#endregion
	}
}
