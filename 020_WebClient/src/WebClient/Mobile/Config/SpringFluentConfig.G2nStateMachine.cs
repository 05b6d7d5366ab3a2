/*
 * Registers with a Spring.NET application context the actions, conditions, settings provider,
 * process factory, caching model reader and cache listener that the gross-to-net discount state
 * machine uses. Alias lines map the STATEMACHINE_G2NDISCOUNT_* names and two print names onto
 * concrete registrations. Most objects are wired to DAOs and services by registration name, so
 * those names have to exist in the context when it builds the object. The model reader names its
 * save, entry and condition objects as plain strings, and a listener shares the reader's cache
 * service.
 */
using Welvolor.StateMachine;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.GrossToNet.Settings;
using Dalnetix.GrossToNet.StateMachine;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.StateMachine.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.Validation.Service.Contract;
using Microsoft.Extensions.Configuration;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using PRIVONOR.Configuration;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Adds definitions only and returns nothing; the caller owns the context and any refresh
        /// of it, and every registration here is keyed by a fixed string name.
        /// </summary>
        public static void Init_statemachine_g2n(Spring.Context.Support.AbstractApplicationContext ctx)
        {
            // The minutes value comes from Cache:StateModelIntervalMinutes and falls back to 60
            // when the key is absent, so a configuration without it gives IntervalMinutes = 60 on
            // the model reader below.
            int interval = AppConfiguration.Configuration.GetValue("Cache:StateModelIntervalMinutes", 60);

            //Akce
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_SWITCH_STATE").ToRegistered<IAction>("G2NDiscountSwitchStateAction");
            // Each alias points at a name that is registered further down in this method, so
            // renaming a target registration means editing its alias line as well.
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_VERIFY").ToRegistered<IAction>("G2NDiscountVerifyAction");
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_APPLIANCEDATE").ToRegistered<IAction>("G2NDiscountApplianceDateAction");
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_REQUSTEDTO_WRITETHROUGH").ToRegistered<IAction>("RequestedTo_WriteThrough_Action");
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_SET_VALIDTO").ToRegistered<IAction>("FillValidToWithTodayAction");
            // The four automat aliases lead to four AutomatAction singletons that differ only in
            // the Code string bound to them.
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_E_AUTOMAT_OK").ToRegistered<IAction>("G2NDiscountEAutoOk");
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_E_AUTOMAT_KO").ToRegistered<IAction>("G2NDiscountEAutoKo");
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_F_AUTOMAT_OK").ToRegistered<IAction>("G2NDiscountFAutoOk");
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_F_AUTOMAT_KO").ToRegistered<IAction>("G2NDiscountFAutoKo");
            // The three email aliases resolve to prototype registrations, so each lookup through
            // them yields a new action object.
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_SEND_EMAIL_INTERNAL").ToRegistered<IAction>("G2NSendEmailInternalAction");
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_SEND_EMAIL_DISTRIBUTORS").ToRegistered<IAction>("G2NSendEmailToDistributorsAction");
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_SEND_EMAIL_DISTRIBUTORS_END").ToRegistered<IAction>("G2NSendEmailToDistributorsEndingAction");
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_GALTEVAN_CZ_APPROVE_ACTION").ToRegistered<IAction>("GaltevanCZ_ApprovementSwitchStateAction");
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_GALTEVAN_CZ_APPROVE").ToRegistered<IAction>("GaltevanCZ_ApprovementCondition");
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_END_G2N_INTERSECTION").ToRegistered<IAction>("EndG2NDiscountInersectionsAction");
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_CHANGETEMPLATE").ToRegistered<IAction>("ChangeTemplateAction");
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_CHECK_INTERSECTION").ToRegistered<IAction>("CheckIntersectionAction");
            ctx.RegisterNamedAlias<IAction>("STATEMACHINE_G2NDISCOUNT_OKCANCEL").ToRegistered<IAction>("OkCancelAction_TorraNia");
            // The print action alias targets G2N.NoAction, which is defined on the next line as an
            // EmptyAction prototype.
            ctx.RegisterNamedAlias<IAction>("WinClient.GrossToNet.Print_Action").ToRegistered<IAction>("G2N.NoAction");
            ctx.RegisterNamed<EmptyAction>("G2N.NoAction").AsPrototype();


            //Podmínky
            ctx.RegisterNamedAlias<ICondition>("WinClient.GrossToNet.Print_Condition").ToRegistered<ICondition>("TrueCondition");

            // Registered without AsPrototype, so the context hands out one shared instance under
            // this name; the same holds for the other three AutomatAction registrations.
            ctx.RegisterNamed<AutomatAction>("G2NDiscountEAutoOk")
                .BindProperty(x => x.Code).ToValue("E_AUTOMAT_OK");

            ctx.RegisterNamed<AutomatAction>("G2NDiscountEAutoKo")
                .BindProperty(x => x.Code).ToValue("E_AUTOMAT_KO");

            ctx.RegisterNamed<AutomatAction>("G2NDiscountFAutoOk")
                .BindProperty(x => x.Code).ToValue("F_AUTOMAT_OK");

            ctx.RegisterNamed<AutomatAction>("G2NDiscountFAutoKo")
                .BindProperty(x => x.Code).ToValue("F_AUTOMAT_KO");

            // Each lookup builds a new VerifyAction, which gets the object registered as
            // G2NValidationService.
            ctx.RegisterNamed<VerifyAction>("G2NDiscountVerifyAction")
                .AsPrototype().BindProperty(x => x.ValidationService).ToRegistered("G2NValidationService");

            // This prototype is also injected as SendEmailInternal into both distributor email
            // actions below, so each of those actions receives its own instance when it is
            // created.
            ctx.RegisterNamed<SendEmailInternalAction>("G2NSendEmailInternalAction")
                .AsPrototype().BindProperty(x => x.G2NService).ToRegistered("G2NService")
                    .BindProperty(x => x.Notification).ToRegistered("Notification")
                    .BindProperty(x => x.ManageOrgStructureService).ToRegistered("ManageOrgStructureService");

            // One provider instance is shared by both distributor email actions through
            // ModuleSettingsProvider; it reads the G2N_SEND_EMAIL_TO_DISTRIBUTORS_ACTION_SETTINGS
            // key through ModuleSettingDao and SettingsCache.
            ctx.RegisterNamed<SendEmailToDistributorsActionSettingProvider>("SendEmailToDistributorsActionSettingProvider")
                .BindProperty(x => x.SettingsKey).ToValue("G2N_SEND_EMAIL_TO_DISTRIBUTORS_ACTION_SETTINGS")
                .BindProperty(x => x.ModuleSettingDao).ToRegistered("ModuleSettingDao")
               .BindProperty(x => x.Cache).ToRegistered("SettingsCache");

            //ActionSettingsProvider
            ctx.RegisterNamed<SendEmailToDistributorsAction>("G2NSendEmailToDistributorsAction")
                .AsPrototype().BindProperty(x => x.G2NService).ToRegistered("G2NService")
                       .BindProperty(x => x.Notification).ToRegistered("Notification")
                       .BindProperty(x => x.ManageOrgStructureService).ToRegistered("ManageOrgStructureService")
                       .BindProperty(x => x.SendEmailInternal).ToRegistered("G2NSendEmailInternalAction")
                       .BindProperty(x => x.ModuleSettingsProvider).ToRegistered("SendEmailToDistributorsActionSettingProvider")
                       .BindProperty(x => x.DistributorInstitutionCodeDao).ToRegistered("DistributorInstitutionCodeDao");

            //ActionSettingsProvider
            ctx.RegisterNamed<SendEmailToDistributorsEndingAction>("G2NSendEmailToDistributorsEndingAction")
                .AsPrototype().BindProperty(x => x.G2NService).ToRegistered("G2NService")
                       .BindProperty(x => x.Notification).ToRegistered("Notification")
                       .BindProperty(x => x.ManageOrgStructureService).ToRegistered("ManageOrgStructureService")
                       .BindProperty(x => x.SendEmailInternal).ToRegistered("G2NSendEmailInternalAction")
                       .BindProperty(x => x.ModuleSettingsProvider).ToRegistered("SendEmailToDistributorsActionSettingProvider");

            // This singleton and the two on the next registrations get no bound properties from
            // this method.
            ctx.RegisterNamed<LogApplianceDateAction>("G2NDiscountApplianceDateAction");

            // Registered under its own class name, which is also what the REQUSTEDTO_WRITETHROUGH
            // alias targets.
            ctx.RegisterNamed<RequestedTo_WriteThrough_Action>("RequestedTo_WriteThrough_Action");

            // The SET_VALIDTO alias resolves to this registration.
            ctx.RegisterNamed<FillValidToWithTodayAction>("FillValidToWithTodayAction");

            //Factory
            ctx.RegisterNamed<ProcessFactory>("G2NProcessFactory")
                .BindProperty(x => x.G2NDiscountDao).ToRegistered("G2NDiscountDao");

            // InitialSaveAction, EntryAction, SaveAction and the three condition properties are
            // bound as string values, not object references; each string equals a registration
            // name used in this method or TrueCondition, so renaming G2NDiscountSwitchStateAction,
            // G2NNotNewConditionEdit or those conditions must be copied into these strings by
            // hand. CacheKey and IntervalMinutes (from the interval read at the start) go to the
            // reader together with CacheService.
            ctx.RegisterNamed<CachingG2NModelReader>("G2NDiscountModelPersistence")
                    .BindProperty(x => x.StateShiftDao).ToRegistered("StateShiftDao")
                    .BindProperty(x => x.StateRightDao).ToRegistered("StateRightDao")
                    .BindProperty(x => x.InitialSaveAction).ToValue("G2NDiscountSwitchStateAction")
                    .BindProperty(x => x.EntryAction).ToValue("G2NDiscountSwitchStateAction")
                    .BindProperty(x => x.SaveAction).ToValue("G2NDiscountSwitchStateAction")
                    .BindProperty(x => x.NotNewCondition).ToValue("TrueCondition")
                    .BindProperty(x => x.NotNewConditionEdit).ToValue("G2NNotNewConditionEdit")
                    .BindProperty(x => x.StateShiftRightCondition).ToValue("DataOwnerShiftRightCondition")
                    .BindProperty(x => x.CacheService).ToRegistered("CacheService")
                    .BindProperty(x => x.CacheKey).ToValue("G2NServiceStateModel")
                    .BindProperty(x => x.IntervalMinutes).ToValue(interval);

            // Arguments are bound by position: index 0 is the model reader above as
            // ICachingModelReader and index 1 is CacheService as IEvictableCacheService, the same
            // registration the reader uses, so both work against one cache object.
            ctx.RegisterNamed<StateModelCacheRefreshListener>("G2NStateModelRefreshListener")
                    .BindConstructorArg<ICachingModelReader>(0).ToRegistered("G2NDiscountModelPersistence")
                    .BindConstructorArg<IEvictableCacheService>(1).ToRegistered("CacheService");

            //Podmínky
            ctx.RegisterNamed<CompositeCondition>("G2NNotNewConditionEdit")
                .AsPrototype()
                    .BindProperty(x => x.Conditions).To(
                        Def.List<ICondition>(
                            Def.Reference<ICondition>("TrueCondition"),
                            Def.Reference<ICondition>("CanEditG2NCondition")
                        ));

            // A new CanEditCondition per lookup, checking against the role name
            // WinClient.GrossToNet.Edit through SecurityService and RoleDefinitionDao; the
            // composite condition G2NNotNewConditionEdit lists it after TrueCondition.
            ctx.RegisterNamed<CanEditCondition>("CanEditG2NCondition").AsPrototype()
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                        .BindProperty(x => x.EditRoleName).ToValue("WinClient.GrossToNet.Edit")
                        .BindProperty(x => x.RoleDefinitionDao).ToRegistered("RoleDefinitionDao");

            // A singleton, so the SWITCH_STATE alias and the model reader's initial save, entry
            // and save names all resolve to this one instance and its ten injected DAOs and
            // services.
            ctx.RegisterNamed<SwitchStateAction>("G2NDiscountSwitchStateAction")
                     .BindProperty(a => a.G2NDiscountDao).ToRegistered("G2NDiscountDao")
                     .BindProperty(a => a.G2NDiscountItemDao).ToRegistered("G2NDiscountItemDao")
                     .BindProperty(a => a.SecurityService).ToRegistered("SecurityService")
                     .BindProperty(a => a.G2NDiscountDistribInstDao).ToRegistered("G2NDiscountDistribInstDao")
                     .BindProperty(a => a.G2NDiscountBoundaryDao).ToRegistered("G2NDiscountBoundaryDao")
                     .BindProperty(a => a.ChangeLogService).ToRegistered("ChangeLogService")
                     .BindProperty(a => a.G2NDiscountStateLogDao).ToRegistered("G2NDiscountStateLogDao")
                     .BindProperty(a => a.G2NDiscountCommentDao).ToRegistered("G2NDiscountCommentDao")
                     .BindProperty(a => a.G2NDiscountCollisionDao).ToRegistered("G2NDiscountCollisionDao")
                     .BindProperty(a => a.UPService).ToRegistered("UniversalProfilesService");

            ctx.RegisterNamed<CanEditCondition>("CanEditG2NCondition").AsPrototype()
            .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                    .BindProperty(x => x.EditRoleName).ToValue("WinClient.GrossToNet.Edit")
                    .BindProperty(x => x.RoleDefinitionDao).ToRegistered("RoleDefinitionDao");


            // The condition class is also registered under the
            // STATEMACHINE_G2NDISCOUNT_GALTEVAN_CZ_APPROVE alias, which is declared as an IAction.
            ctx.RegisterNamed<GaltevanCZ_ApprovementCondition>("GaltevanCZ_ApprovementCondition")
                        .BindProperty(x => x.ProductSearchService).ToRegistered("ProductSearchService");

            // A new instance per lookup; it takes ProductSearchService plus the same discount,
            // item, security, distributor-institution, boundary, change-log and state-log
            // dependencies as G2NDiscountSwitchStateAction, without the comment DAO, collision DAO
            // or UniversalProfilesService.
            ctx.RegisterNamed<GaltevanCZ_ApprovementSwitchStateAction>("GaltevanCZ_ApprovementSwitchStateAction").AsPrototype()
                      .BindProperty(x => x.ProductSearchService).ToRegistered("ProductSearchService")
                     .BindProperty(x => x.G2NDiscountDao).ToRegistered("G2NDiscountDao")
                     .BindProperty(x => x.G2NDiscountItemDao).ToRegistered("G2NDiscountItemDao")
                     .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                     .BindProperty(x => x.G2NDiscountDistribInstDao).ToRegistered("G2NDiscountDistribInstDao")
                     .BindProperty(x => x.G2NDiscountBoundaryDao).ToRegistered("G2NDiscountBoundaryDao")
                     .BindProperty(x => x.ChangeLogService).ToRegistered("ChangeLogService")
                     .BindProperty(x => x.G2NDiscountStateLogDao).ToRegistered("G2NDiscountStateLogDao");

            // The END_G2N_INTERSECTION alias targets this name, which is spelled as it stands; the
            // class gets G2NService and the collision DAO.
            ctx.RegisterNamed<TorraNia_EndG2NDiscountInersectionsAction>("EndG2NDiscountInersectionsAction")
                     .BindProperty(x => x.G2NService).ToRegistered("G2NService")
                     .BindProperty(x => x.G2NDiscountCollisionDao).ToRegistered("G2NDiscountCollisionDao");

            // A singleton with only G2NService, reached through the CHANGETEMPLATE alias.
            ctx.RegisterNamed<ChangeTemplateAction>("ChangeTemplateAction")
                     .BindProperty(x => x.G2NService).ToRegistered("G2NService");

            // A new instance per lookup, reached through the CHECK_INTERSECTION alias, with
            // G2NService, SecurityService, Notification and ManageOrgStructureService injected.
            ctx.RegisterNamed<CheckIntersectionAction>("CheckIntersectionAction").AsPrototype()
                     .BindProperty(x => x.G2NService).ToRegistered("G2NService")
                     .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                     .BindProperty(x => x.Notification).ToRegistered("Notification")
                     .BindProperty(x => x.ManageOrgStructureService).ToRegistered("ManageOrgStructureService");

            // A singleton whose ConfirmMessage is a fixed Czech text asking the user to confirm
            // editing a condition whose changes need approval by a superior manager; the OKCANCEL
            // alias points here.
            ctx.RegisterNamed<OkCancelAction>("OkCancelAction_TorraNia")
                .BindProperty(x => x.ConfirmMessage).ToValue("Chystáte se upravit podmínku, která vyžaduje schválení změn nadřízeným manažerem. Opravdu si přejede podmínku upravit?");
        }
    }

}
