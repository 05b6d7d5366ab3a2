/*
 * Registers the state machine, its default action, its transition conditions and the state-rights
 * lookup as named objects in a Spring.NET context through the fluent registration API. Each
 * rights-checking condition gets the object named "SecurityService" bound to its SecurityService
 * property. The rights lookup is a chain: StateRights reads through StateRightsDataAdapter, which
 * reads through the StateRightDao, and both use the IEnumerationTableCache object.
 */
using System.Reactive.Concurrency;
using Dalnetix.StateMachine;
using Dalnetix.Templates;
using Dalnetix.TOrder.Service;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.Validation.Service;
namespace WebClient.Mobile.Config
{
    public partial class SpringFluentConfig
    {
        /// <summary>
        /// Call this with the context before objects are requested from it. The string names given
        /// here are the keys that other registrations and callers use to resolve these objects.
        /// </summary>
        public static void Init_statemachine(Spring.Context.IConfigurableApplicationContext ctx)
        {
            // StateMachine configuration
            Spring.FluentContext.ContextRegistrations.RegisterNamed<DalnetixStateMachine>(ctx, "DalnetixStateMachine").AsPrototype();
            // Without AsPrototype this keeps the container's default singleton scope, so unlike
            // the prototypes around it one DefaultAction instance is shared.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<DefaultAction>(ctx, "DefaultAction");
            // AsPrototype makes the context build a new condition on each request, so separate
            // state machines never share one condition instance.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<DataOwnerShiftRightCondition>(ctx, "DataOwnerShiftRightCondition").AsPrototype()
                .BindProperty<Dalnetix.Security.Service.Contract.ISecurityService>( x => x.SecurityService).ToRegistered("SecurityService");

            Spring.FluentContext.ContextRegistrations.RegisterNamed<StateShiftRightCondition>(ctx, "StateShiftRightCondition").AsPrototype()
                .BindProperty<Dalnetix.Security.Service.Contract.ISecurityService>( x => x.SecurityService).ToRegistered("SecurityService");

            Spring.FluentContext.ContextRegistrations.RegisterNamed<DataOwnerRoleInstanceShiftRightCondition>(ctx, "DataOwnerRoleInstanceShiftRightCondition").AsPrototype()
                .BindProperty<Dalnetix.Security.Service.Contract.ISecurityService>(x => x.SecurityService).ToRegistered("SecurityService");

            Spring.FluentContext.ContextRegistrations.RegisterNamed<DataOwnerAndRegionShiftRightCondition>(ctx, "DataOwnerAndRegionShiftRightCondition").AsPrototype()
                .BindProperty<Dalnetix.Security.Service.Contract.ISecurityService>(x => x.SecurityService).ToRegistered("SecurityService");

            // These two conditions come from the Welvolor namespace and get no injected properties
            // here.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<Welvolor.StateMachine.CompositeCondition>(ctx, "CompositeCondition").AsPrototype();
            Spring.FluentContext.ContextRegistrations.RegisterNamed<Welvolor.StateMachine.NotCondition>(ctx, "NotCondition").AsPrototype();
            Spring.FluentContext.ContextRegistrations.RegisterNamed<IsNewCondition>(ctx, "IsNewCondition").AsPrototype();
            Spring.FluentContext.ContextRegistrations.RegisterNamed<TrueCondition>(ctx, "TrueCondition").AsPrototype();
			
			 // Enumeration cache registrations
            Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.StateMachine.ET.StateRights>(ctx, "StateRights")
                .BindProperty<Dalnetix.EnumerationTables.IDictionaryDataAdapter<System.Guid, System.Collections.Generic.IList<Dalnetix.StateMachine.ET.RoleForState>>>(x => x.DataAdapter).ToRegistered("StateRightsDataAdapter")
                .BindProperty<Dalnetix.EnumerationTables.IEnumerationTableCache>(x => x.Cache).ToRegistered("IEnumerationTableCache");
            // StateRights above binds its DataAdapter to this object by name, so renaming
            // "StateRightsDataAdapter" here needs the same change there.
            Spring.FluentContext.ContextRegistrations.RegisterNamed<Dalnetix.StateMachine.ET.StateRightsDataAdapter>(ctx, "StateRightsDataAdapter")
                .BindProperty<Dalnetix.EnumerationTables.IEnumerationTableCache>(x => x.Cache).ToRegistered("IEnumerationTableCache")
                .BindProperty<Dalnetix.StateMachine.Dao.Contract.IStateRightDao>(x => x.StateRightDao).ToRegistered("StateRightDao");
        }
    }
}
