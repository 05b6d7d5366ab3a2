/*
 * Checks whether the transition this condition is attached to is the default first action. It
 * looks first at the order template's FSM type UI settings and falls back to the global transfer
 * order settings.
 */
using System;
using Welvolor.StateMachine;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.TOrder.Service.Settings;

namespace Dalnetix.TOrder.Service.StateMachine
{

    /// <summary>
    /// Condition check if the action we want to perform is at a default value in the state machine.
    /// </summary>
    public class IsDefaultCondition : AbstractCondition
    {
        public TransferOrderSettingsProvider SettingsProvider{get;set;}
        public override System.Threading.Tasks.Task<bool> EvalAsync(IProcess context, object eventdata, System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
        {
            TOProcess process = context as TOProcess;
            // A template-level default wins even when a global default also exists; the global one
            // is consulted only when the template chain has no default.
            if (process.TO.Template != null && process.TO.Template.FSMType != null
                && process.TO.Template.FSMType.UiSettings != null
                && process.TO.Template.FSMType.UiSettings.DefaultFirstAction != null)
            {
                // Both ids are parsed as Guids, so the same id written in upper and lower case
                // still matches; a string that is not a Guid makes the constructor throw
                // FormatException.
                Guid o1 = new Guid(this.TransitionId);
                Guid o2 = new Guid(process.TO.Template.FSMType.UiSettings.DefaultFirstAction.Id);
                return Task.FromResult<bool>(o1 == o2);
            }
            else if (this.SettingsProvider.Settings.DefaultFirstAction != null)
            {
                Guid o1 = new Guid(this.TransitionId);
                Guid o2 = new Guid(this.SettingsProvider.Settings.DefaultFirstAction.Id);
                return Task.FromResult<bool>(o1 == o2);
            }
            return Task.FromResult<bool>(false);
        }
    }

}
