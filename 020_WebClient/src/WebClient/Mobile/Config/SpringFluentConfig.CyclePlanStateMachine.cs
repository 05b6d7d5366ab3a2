/*
 * Registers in the Spring.NET application context the objects that make up the cycle plan state
 * machine. First come aliases that give the state-machine names to concrete actions and
 * conditions. Then come the caching model reader that supplies the state model, a listener that
 * refreshes that cache, a process factory, the transition actions and the guard conditions. The
 * model reader gets several action and condition names as plain strings rather than object
 * references. Condition objects are registered as prototypes, so each request for one from the
 * context yields a new instance.
 */
using Spring.Context.Support;
using Spring.FluentContext;
using Spring.FluentContext.Definitions;
using PRIVONOR.Configuration;
using Microsoft.Extensions.Configuration;
using Dalnetix.CyclePlan.StateMachine;
using Dalnetix.Cache.Service;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.CyclePlan.Dao;
using Dalnetix.Common.Service.Contract;
using Dalnetix.CyclePlan.Contract;
using Welvolor.StateMachine;

namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        public static void Init_statemachine_cycleplan(AbstractApplicationContext ctx)
        {
            // Cache lifetime for the state model comes from configuration; if the key
            // "Cache:StateModelIntervalMinutes" is absent, the default 60 is used, and the value
            // goes into the model reader's IntervalMinutes.
            int cacheMinutes = AppConfiguration.Configuration.GetValue<int>("Cache:StateModelIntervalMinutes", 60);

            // Cycle Plan State Machine - Actions
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_CYCLEPLAN_SWITCH_STATE")
                .ToRegistered<IAction>("CPSwitchStateAction");

            // Each alias lets the first name resolve to the object registered under the second
            // name, so both names reach the same object.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_CYCLEPLAN_GENERATE")
                .ToRegistered<IAction>("CPGenerateAction");

            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_CYCLEPLAN_FINALIZE")
                .ToRegistered<IAction>("CPFinalizeAction");

            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_CYCLEPLAN_EDIT")
                .ToRegistered<IAction>("CPEditAction");

            // The aliases ending in _CONDITION point at the condition objects registered at the
            // end of this method.
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_CYCLEPLAN_APPROVE_CONDITION")
                .ToRegistered<IAction>("CPApproveCondition");

            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_CYCLEPLAN_SUBMIT_CONDITION")
                .ToRegistered<IAction>("CPSubmitCondition");

            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_CYCLEPLAN_OPEN_CONDITION")
                .ToRegistered<IAction>("CPOpenCondition");

            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_CYCLEPLAN_GENERATE_CONDITION")
                .ToRegistered<IAction>("CPGenerateCondition");

            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_CYCLEPLAN_REOPEN_FOR_REPS")
                .ToRegistered<IAction>("CPReopenForRepsAction");

            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "STATEMACHINE_CYCLEPLAN_REOPEN_FOR_MANAGERS")
                .ToRegistered<IAction>("CPReopenForManagersAction");

            // These two OnlineCrm names lead to the manager edit action and to the condition that
            // checks the role "OnlineCrm.CyclePlan.ManApprove".
            ContextRegistrations.RegisterNamedAlias<IAction>(ctx, "OnlineCrm.CyclePlan.ManApprove_Action")
                .ToRegistered<IAction>("CPManEditAction");

            ContextRegistrations.RegisterNamedAlias<ICondition>(ctx, "OnlineCrm.CyclePlan.ManApprove_Condition")
                .ToRegistered<ICondition>("CanManEditCPCondition");

            // Configure actual implementations
            ContextRegistrations.RegisterNamed<CachingCyclePlanModelReader>(ctx, "CPModelPersistence")
                .BindProperty(x => x.SaveTransitionId).ToValue("72d0f82a-6019-4ec6-adc8-f3df84d9e936")
                .BindProperty(x => x.ActionFilter).To(Def.List(
                    Def.Value("CLONE_SELECTED")
                ))
                .BindProperty(x => x.StateShiftDao).ToRegistered("StateShiftDao")
                .BindProperty(x => x.StateRightDao).ToRegistered("StateRightDao")
                .BindProperty(x => x.InitialSaveAction).ToValue("CPGenerateAction")
                .BindProperty(x => x.SaveAction).ToValue("CPEditAction")
                .BindProperty(x => x.EntryAction).ToValue("CPSwitchStateAction")
                .BindProperty(x => x.NotNewConditionEdit).ToValue("CPNotNewConditionEdit")
                .BindProperty(x => x.NotNewCondition).ToValue("CPNotNewCondition")
                .BindProperty(x => x.StateShiftRightCondition).ToValue("DataOwnerShiftRightCondition")
                .BindProperty(x => x.CacheService).ToRegistered("CacheService")
                .BindProperty(x => x.CacheKey).ToValue("CyclePlan_StateMachine")
                .BindProperty(x => x.IntervalMinutes).ToValue(cacheMinutes);

            // The listener is given the same model reader and the same CacheService that the
            // reader uses, so both work against one cache entry keyed "CyclePlan_StateMachine".
            ContextRegistrations.RegisterNamed<StateModelCacheRefreshListener>(ctx, "CPStateModelRefreshListener")
                .BindConstructorArg<ICachingModelReader>(0).ToRegistered("CPModelPersistence")
                .BindConstructorArg<IEvictableCacheService>(1).ToRegistered("CacheService");

            // The process factory depends only on UserCyclePlanDao, resolved by name from the
            // context.
            ContextRegistrations.RegisterNamed<ProcessFactory>(ctx, "CPProcessFactory")
                .BindProperty(x => x.UserCyclePlanDao).ToRegistered("UserCyclePlanDao");

            // Registered as an action with no bound properties.
            ContextRegistrations.RegisterNamed<EmptyAction>(ctx, "CPSaveAction");

            // Named as the model reader's EntryAction and reached through the
            // STATEMACHINE_CYCLEPLAN_SWITCH_STATE alias.
            ContextRegistrations.RegisterNamed<SwitchStateAction>(ctx, "CPSwitchStateAction")
                .BindProperty(x => x.UserCyclePlanDao).ToRegistered("UserCyclePlanDao")
                .BindProperty(x => x.UserCyclePlanItemDao).ToRegistered("UserCyclePlanItemDao")
                .BindProperty(x => x.CyclePlanTemplateDao).ToRegistered("CyclePlanTemplateDao");

            // Named as the model reader's InitialSaveAction. Besides the three cycle plan DAOs, it
            // also gets the dynamic values service and the cycle plan service.
            ContextRegistrations.RegisterNamed<GenerateAction>(ctx, "CPGenerateAction")
                .BindProperty(x => x.UserCyclePlanDao).ToRegistered("UserCyclePlanDao")
                .BindProperty(x => x.UserCyclePlanItemDao).ToRegistered("UserCyclePlanItemDao")
                .BindProperty(x => x.CyclePlanTemplateDao).ToRegistered("CyclePlanTemplateDao")
                .BindProperty(x => x.MaintainDynamicValues).ToRegistered("MaintainDynamicValuesService")
                .BindProperty(x => x.CyclePlanService).ToRegistered("CyclePlanService");

            // Takes the same five dependencies as the generate action and is reached through the
            // STATEMACHINE_CYCLEPLAN_FINALIZE alias.
            ContextRegistrations.RegisterNamed<FinalizeAction>(ctx, "CPFinalizeAction")
                .BindProperty(x => x.UserCyclePlanDao).ToRegistered("UserCyclePlanDao")
                .BindProperty(x => x.UserCyclePlanItemDao).ToRegistered("UserCyclePlanItemDao")
                .BindProperty(x => x.CyclePlanTemplateDao).ToRegistered("CyclePlanTemplateDao")
                .BindProperty(x => x.MaintainDynamicValues).ToRegistered("MaintainDynamicValuesService")
                .BindProperty(x => x.CyclePlanService).ToRegistered("CyclePlanService");

            // Named as the model reader's SaveAction. Unlike generate and finalize, it is not
            // given MaintainDynamicValuesService.
            ContextRegistrations.RegisterNamed<EditAction>(ctx, "CPEditAction")
                .BindProperty(x => x.UserCyclePlanDao).ToRegistered("UserCyclePlanDao")
                .BindProperty(x => x.UserCyclePlanItemDao).ToRegistered("UserCyclePlanItemDao")
                .BindProperty(x => x.CyclePlanTemplateDao).ToRegistered("CyclePlanTemplateDao")
                .BindProperty(x => x.CyclePlanService).ToRegistered("CyclePlanService");

            // Same dependencies as CPEditAction; this object is what the
            // OnlineCrm.CyclePlan.ManApprove_Action alias resolves to.
            ContextRegistrations.RegisterNamed<EditForManAction>(ctx, "CPManEditAction")
                .BindProperty(x => x.UserCyclePlanDao).ToRegistered("UserCyclePlanDao")
                .BindProperty(x => x.UserCyclePlanItemDao).ToRegistered("UserCyclePlanItemDao")
                .BindProperty(x => x.CyclePlanTemplateDao).ToRegistered("CyclePlanTemplateDao")
                .BindProperty(x => x.CyclePlanService).ToRegistered("CyclePlanService");

            // One class, two objects: the reps reopen and the managers reopen differ only in
            // ItemAction, "reopen" here and "mreopen" below.
            ContextRegistrations.RegisterNamed<RestoreProposalAction>(ctx, "CPReopenForRepsAction")
                .BindProperty(x => x.ItemAction).ToValue("reopen")
                .BindProperty(x => x.CyclePlanService).ToRegistered("CyclePlanService");

            // Reached through STATEMACHINE_CYCLEPLAN_REOPEN_FOR_MANAGERS and passes "mreopen" as
            // its ItemAction.
            ContextRegistrations.RegisterNamed<RestoreProposalAction>(ctx, "CPReopenForManagersAction")
                .BindProperty(x => x.ItemAction).ToValue("mreopen")
                .BindProperty(x => x.CyclePlanService).ToRegistered("CyclePlanService");


            // Combines "not new" with the edit-role check; IsDisjunction is left unset here,
            // whereas CPNotNewCondition below sets it to true.
            ContextRegistrations.RegisterNamed<CompositeCondition>(ctx, "CPNotNewConditionEdit").AsPrototype()
                    .BindProperty(x => x.Conditions).ToList(Def.Reference<ICondition>("CPNotNewConditionInner"), Def.Reference<ICondition>("CanEditCPCondition"));

            // Wraps the IsNewCondition object, which is resolved from the context by name; both
            // composites above and below reference this prototype.
            ContextRegistrations.RegisterNamed<NotCondition>(ctx, "CPNotNewConditionInner").AsPrototype()
                    .BindProperty(x => x.Conditions).ToList(Def.Reference<ICondition>("IsNewCondition"));

            // A disjunction over a single member gives the same result as that member, so this
            // evaluates exactly like CPNotNewConditionInner.
            ContextRegistrations.RegisterNamed<CompositeCondition>(ctx, "CPNotNewCondition").AsPrototype()
                    .BindProperty(x => x.IsDisjunction).ToValue(true)
                    .BindProperty(x => x.Conditions).ToList(Def.Reference<ICondition>("CPNotNewConditionInner"));

            // Checks the edit role "MobileWeb.CyclePlan.All" through the security service and role
            // definitions; it is the second member of CPNotNewConditionEdit.
            ContextRegistrations.RegisterNamed<CanEditCondition>(ctx, "CanEditCPCondition").AsPrototype()
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.RoleDefinitionDao).ToRegistered("RoleDefinitionDao")
                .BindProperty(x => x.EditRoleName).ToValue("MobileWeb.CyclePlan.All");

            // Same class as CanEditCPCondition but checks "OnlineCrm.CyclePlan.ManApprove"; it is
            // reached through the OnlineCrm.CyclePlan.ManApprove_Condition alias.
            ContextRegistrations.RegisterNamed<CanEditCondition>(ctx, "CanManEditCPCondition").AsPrototype()
                .BindProperty(x => x.SecurityService).ToRegistered("SecurityService")
                .BindProperty(x => x.RoleDefinitionDao).ToRegistered("RoleDefinitionDao")
                .BindProperty(x => x.EditRoleName).ToValue("OnlineCrm.CyclePlan.ManApprove");

            // This and the next three conditions have no bound properties and are reached through
            // the matching _CONDITION aliases at the top of the method.
            ContextRegistrations.RegisterNamed<ApproveCondition>(ctx, "CPApproveCondition").AsPrototype();

            ContextRegistrations.RegisterNamed<SubmitCondition>(ctx, "CPSubmitCondition").AsPrototype();

            ContextRegistrations.RegisterNamed<OpenCondition>(ctx, "CPOpenCondition").AsPrototype();

            ContextRegistrations.RegisterNamed<GenerateCondition>(ctx, "CPGenerateCondition").AsPrototype();
        }
    }
}
