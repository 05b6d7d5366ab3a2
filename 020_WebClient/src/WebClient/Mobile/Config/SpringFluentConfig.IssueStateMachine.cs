/*
 * Registers the issue state machine's objects in a Spring application context: named aliases that
 * map issue actions and conditions onto shared implementations, the state-switch and resolved-date
 * actions, a process factory, a caching state-model reader with its refresh listener, and the edit
 * conditions. Dependencies are bound by name to objects registered elsewhere, such as IssueDao,
 * CacheService and SecurityService. Several reader properties receive object names as plain
 * strings instead of references.
 */
using PRIVONOR.Configuration;
using Welvolor.StateMachine;
using Dalnetix.StateMachine;
using Microsoft.Extensions.Configuration;
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using IIFactories = Dalnetix.Issues.StateMachine;
using IIActions = Dalnetix.Issues.StateMachine;

namespace WebClient.Mobile.Config;

public partial class SpringFluentConfig
{
    /// <summary>
    /// Every name bound here must resolve in the same context when the objects are created, so the
    /// context must already hold the DAOs and services referenced below.
    /// </summary>
    public static void Init_statemachine_issues(AbstractApplicationContext ctx)
    {
        // Falls back to 60 when the key is missing; a configured 15 becomes the reader's
        // IntervalMinutes of 15.
        int refreshIntervalMinutes = AppConfiguration.Configuration.GetValue<int>("Cache:StateModelIntervalMinutes", 60);

        // Both alias targets are registered further down in this method, as IssueSwitchStateAction
        // and IssuesResolvedDateDateAction.
        ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_ISSUES_SWITCH_STATE").ToRegistered<IAction>("IssueSwitchStateAction");
        ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_ISSUES_LOG_RESOLVED_DATE").ToRegistered<IAction>("IssuesResolvedDateDateAction");
        // Print and PrintPDF are prototypes of EmptyAction, so each lookup yields a new instance.
        ContextRegistrations.RegisterNamed<EmptyAction>(ctx, "WinClient.Issues.Print_Action").AsPrototype();
        ContextRegistrations.RegisterNamed<EmptyAction>(ctx, "WinClient.Issues.PrintPDF_Action").AsPrototype();
        // All five Edit, Export, Print, PrintPDF and View condition names resolve to the one
        // DataOwnerShiftRightCondition object.
        ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "WinClient.Issues.Edit_Condition").ToRegistered<IAction>("DataOwnerShiftRightCondition");
        ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "WinClient.Issues.Export_Condition").ToRegistered<IAction>("DataOwnerShiftRightCondition");
        ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "WinClient.Issues.Print_Condition").ToRegistered<IAction>("DataOwnerShiftRightCondition");
        ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "WinClient.Issues.PrintPDF_Condition").ToRegistered<IAction>("DataOwnerShiftRightCondition");
        ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "WinClient.Issues.View_Condition").ToRegistered<IAction>("DataOwnerShiftRightCondition");

        ContextRegistrations.RegisterNamed<IIActions.LogResolvedDateAction>(ctx, "IssuesResolvedDateDateAction");

        // Registering Factory for Issues
        ContextRegistrations.RegisterNamed<IIFactories.ProcessFactory>(ctx, "IssueProcessFactory")
            .BindProperty<Dalnetix.Issues.Dao.Contract.IIssueDao>(x => x.IssueDao)
            .ToRegistered("IssueDao");

        // The action and condition properties get object names through ToValue, not references,
        // while the DAOs and CacheService are bound as references; all three action properties
        // name the same switch-state action.
        ContextRegistrations.RegisterNamed<CachingDalnetixModelReader>(ctx, "IssueModelPersistence")
            .BindProperty(x => x.StateShiftDao).ToRegistered("StateShiftDao")
            .BindProperty(x => x.StateRightDao).ToRegistered("StateRightDao")
            .BindProperty(x => x.InitialSaveAction).ToValue("IssueSwitchStateAction")
            .BindProperty(x => x.EntryAction).ToValue("IssueSwitchStateAction")
            .BindProperty(x => x.SaveAction).ToValue("IssueSwitchStateAction")
            .BindProperty(x => x.NotNewCondition).ToValue("TrueCondition")
            .BindProperty(x => x.NotNewConditionEdit).ToValue("IssueNotNewConditionEdit")
            .BindProperty(x => x.StateShiftRightCondition).ToValue("DataOwnerShiftRightCondition")
            .BindProperty(x => x.CacheService).ToRegistered("CacheService")
            .BindProperty(x => x.CacheKey).ToValue("IssueServiceStateModel")
            .BindProperty(x => x.IntervalMinutes).ToValue(refreshIntervalMinutes);

        // Constructor argument 0 is the reader above and argument 1 the same CacheService the
        // reader uses.
        ContextRegistrations.RegisterNamed<StateModelCacheRefreshListener>(ctx, "IssueStateModelRefreshListener")
            .BindConstructorArg<ICachingModelReader>(0).ToRegistered("IssueModelPersistence")
            .BindConstructorArg<Dalnetix.Cache.Service.Contract.IEvictableCacheService>(1).ToRegistered("CacheService");

        // Combines TrueCondition with CanEditIssueCondition; the reader refers to this object by
        // its name in NotNewConditionEdit.
        ContextRegistrations.RegisterNamed<CompositeCondition>(ctx, "IssueNotNewConditionEdit").AsPrototype()
                    .BindProperty(x => x.Conditions).To(
                        Def.List<ICondition>(
                            Def.Reference<ICondition>("TrueCondition"),
                            Def.Reference<ICondition>("CanEditIssueCondition")
                            )
                        );

        // The edit role name equals the prefix shared by the condition aliases registered at the
        // top of this method.
        ContextRegistrations.RegisterNamed<CanEditCondition>(ctx, "CanEditIssueCondition").AsPrototype()
            .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
            .BindProperty(x => x.EditRoleName).ToValue("WinClient.Issues.Edit")
            .BindProperty(x => x.RoleDefinitionDao).ToRegistered("RoleDefinitionDao");

        // Registered without AsPrototype, unlike the conditions; this name is the target of the
        // switch-state alias and of the reader's three action properties.
        ContextRegistrations.RegisterNamed<IIActions.SwitchStateAction>(ctx, "IssueSwitchStateAction")
            .BindProperty(x => x.IssueDao).ToRegistered("IssueDao")
            .BindProperty(x => x.IssueCommentDao).ToRegistered("IssueCommentDao")
            .BindProperty(x => x.IssueLinkDao).ToRegistered("IssueLinkDao")
            .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
            .BindProperty(x => x.IssueStateLogDao).ToRegistered("IssueStateLogDao")
            .BindProperty(x => x.ChangeLogService).ToRegistered("ChangeLogService")
            .BindProperty(x => x.InstitutionDao).ToRegistered("InstitutionDao");

    }
}
