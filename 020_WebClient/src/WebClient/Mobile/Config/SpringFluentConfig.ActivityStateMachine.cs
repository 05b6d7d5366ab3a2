/*
 * Registers the activity state machine's parts in a Spring application context by name: named
 * aliases for its actions, the action and condition objects themselves, a caching reader for the
 * state model, and a listener that refreshes that model. The reader holds the names of the save,
 * entry and condition objects plus DAOs and a cache service. The listener gets the same reader and
 * cache service. Condition objects are prototypes, so each reference gets its own instance.
 */
using System.Collections.Generic;
using Welvolor.StateMachine;
using Dalnetix.StateMachine;
using Dalnetix.StateMachine.Dao.Contract;
using Dalnetix.ActivityCR.Service.Helpers;
using PRIVONOR.Configuration;
using Dalnetix.ActivityCR.Service.StateMachine;
using Microsoft.Extensions.Configuration;
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;

namespace WebClient.Mobile.Config;

public partial class SpringFluentConfig
{
    public static void Init_statemachine_activity(AbstractApplicationContext ctx)
    {

        // Reads the cache interval in minutes from configuration, falling back to 60 when the key
        // is absent; for example, a missing entry gives the reader an IntervalMinutes of 60.
        int cacheInterval = AppConfiguration.Configuration.GetValue("Cache:StateModelIntervalMinutes", 60);

        // custom actions
        ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_ACTIVITY_SWITCH_STATE")
            .ToRegistered<IAction>("ACTSwitchStateAction");
        // Each STATEMACHINE_ACTIVITY_* alias is a second name for an ACT* object registered
        // further down. The state machine can ask for the generic name while the concrete object
        // stays swappable in one place.
        ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_ACTIVITY_CREATE_NEW")
            .ToRegistered<IAction>("ACTCreateNewAction");
        ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_ACTIVITY_SET_TYPE")
            .ToRegistered<IAction>("ACTSetTypeAction");
        ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_ACTIVITY_VERIFY")
            .ToRegistered<IAction>("ACTVerifyAction");
        ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_ACTIVITY_EMAIL")
            .ToRegistered<IAction>("ACTEmailAction");
        // No alias is added for ACTSaveAction; the model reader takes that name directly as a
        // string for both its initial and its regular save.
        ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_ACTIVITY_DELETE")
            .ToRegistered<IAction>("ACTDeleteAction");

        //Activity services
        ContextRegistrations.RegisterNamed<CachingActivityModelReader>(ctx, "ACTModelPersistence")
            .BindProperty(x => x.ActionFilter).ToValue(new List<string> { "CLONE_SELECTED" })
            .BindProperty(x => x.TypeCheck).ToValue("SET_TYPE")
            .BindProperty(x => x.TypeConditionKey).ToValue("ActivityTypeCondition")
            .BindProperty(x => x.StateShiftDao).ToRegistered("StateShiftDao")
            .BindProperty(x => x.StateRightDao).ToRegistered("StateRightDao")
            .BindProperty(x => x.InitialSaveAction).ToValue("ACTSaveAction")
            .BindProperty(x => x.SaveAction).ToValue("ACTSaveAction")
            .BindProperty(x => x.EntryAction).ToValue("ACTSwitchStateAction")
            .BindProperty(x => x.NotNewConditionEdit).ToValue("ACTNotNewConditionEdit")
            .BindProperty(x => x.NotNewCondition).ToValue("ACTNotNewCondition")
            .BindProperty(x => x.StateShiftRightCondition).ToValue("DataOwnerShiftRightCondition")
            .BindProperty(x => x.CacheService).ToRegistered("CacheService")
            .BindProperty(x => x.CacheKey).ToValue("Activity_StateMachine")
            .BindProperty(x => x.IntervalMinutes).ToValue(cacheInterval);

        // Constructor argument 0 is the model reader and argument 1 is the cache service. Both are
        // non-prototype registrations, so the listener shares the reader's cache service instance.
        ContextRegistrations.RegisterNamed<StateModelCacheRefreshListener>(ctx, "ActivityStateModelRefreshListener")
            .BindConstructorArg(0).ToRegistered("ACTModelPersistence")
            .BindConstructorArg(1).ToRegistered("CacheService");

        // Target of the STATEMACHINE_ACTIVITY_CREATE_NEW alias, registered with no bound
        // properties.
        ContextRegistrations.RegisterNamed<EmptyAction>(ctx, "ACTCreateNewAction");

        // Verification draws on the TOValidationService registration and on the same
        // SecurityService used by the email action and the edit-right condition.
        ContextRegistrations.RegisterNamed<VerifyAction>(ctx, "ACTVerifyAction")
            .BindProperty(x => x.ValidationService).ToRegistered("TOValidationService")
            .BindProperty(x => x.SecurityService).ToRegistered("SecurityService");

        ContextRegistrations.RegisterNamed<SaveAction>(ctx, "ACTSaveAction")
            .BindProperty(x => x.ActivityLogHelper).ToRegistered("ActivityLogHelper")
            .BindProperty(x => x.ActivityPersistanceHelper).ToRegistered("ActivityPersistanceHelper");

        // Delete and switch-state actions share ActivityDao and ActivityLogHelper, while
        // SaveAction uses ActivityPersistanceHelper instead of the DAO.
        ContextRegistrations.RegisterNamed<DeleteAction>(ctx, "ACTDeleteAction")
            .BindProperty(x => x.ActivityLogHelper).ToRegistered("ActivityLogHelper")
            .BindProperty(x => x.ActivityDao).ToRegistered("ActivityDao");

        ContextRegistrations.RegisterNamed<SwitchStateAction>(ctx, "ACTSwitchStateAction")
            .BindProperty(x => x.ActivityDao).ToRegistered("ActivityDao")
            .BindProperty(x => x.ActivityLogHelper).ToRegistered("ActivityLogHelper");

        // A prototype: each step keeps the activity type of its own parameter.
        ContextRegistrations.RegisterNamed<SetTypeAction>(ctx, "ACTSetTypeAction")
            .AsPrototype();

        // As a prototype, every resolution of ACTEmailAction gets a fresh instance with these four
        // properties bound.
        ContextRegistrations.RegisterNamed<EmailAction>(ctx, "ACTEmailAction")
            .AsPrototype()
            .BindProperty(x => x.EventName).ToValue("xxx")
            .BindProperty(x => x.Notification).ToRegistered("Notification")
            .BindProperty(x => x.ManageOrgStructure).ToRegistered("ManageOrgStructureService")
            .BindProperty(x => x.SecurityService).ToRegistered("SecurityService");

        //Activity conditions
        ContextRegistrations.RegisterNamed<ActivityTypeCondition>(ctx, "ActivityTypeCondition").AsPrototype();

        // Combines two conditions: the negated new-record check and the edit-right check.
        // IsDisjunction is left unset here, unlike in ACTNotNewCondition.
        ContextRegistrations.RegisterNamed<CompositeCondition>(ctx, "ACTNotNewConditionEdit")
            .AsPrototype()
            .BindProperty(x => x.Conditions).ToList(Def.Reference<ICondition>("ACTNotNewConditionInner"), Def.Reference<ICondition>("CanEditACTCondition"));

        // Wraps IsNewCondition in a NotCondition. Because it is a prototype, the two composites
        // that reference it each get their own instance.
        ContextRegistrations.RegisterNamed<NotCondition>(ctx, "ACTNotNewConditionInner")
            .AsPrototype()
            .BindProperty(x => x.Conditions).ToList(Def.Reference<ICondition>("IsNewCondition"));

        // Holds only the negated new-record check. Unlike the edit variant, it carries no
        // edit-right check and sets IsDisjunction to true.
        ContextRegistrations.RegisterNamed<CompositeCondition>(ctx, "ACTNotNewCondition")
            .AsPrototype()
            .BindProperty(x => x.IsDisjunction).ToValue(true)
            .BindProperty(x => x.Conditions).ToList(Def.Reference<ICondition>("ACTNotNewConditionInner"));

        // The edit right is looked up under the role name WinClient.Activity.Edit, with the
        // security service and role-definition DAO passed in to check it.
        ContextRegistrations.RegisterNamed<CanEditCondition>(ctx, "CanEditACTCondition")
            .AsPrototype()
            .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
            .BindProperty(x => x.RoleDefinitionDao).ToRegistered("RoleDefinitionDao")
            .BindProperty(x => x.EditRoleName).ToValue("WinClient.Activity.Edit");
    }

}
