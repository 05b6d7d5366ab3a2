/*
 * Runs one state-machine transition for a process and rolls it back if any step throws. The steps
 * run in this order: the source state's exit action, deactivation of the source, activation of the
 * target, the transition's own action, then the target's entry action. Each action's result is
 * stored on the process and checked, and a Failed result is turned into an exception. On any
 * exception the target is deactivated and the source reactivated. The exception is then either
 * rethrown or recorded as a Failed result; after a recorded failure and after success, the process
 * is persisted.
 */
using Welvolor.StateMachine;
using Dalnetix.StateMachine;
using Spring.Objects.Factory;
using Spring.Util;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ILogger = Serilog.ILogger;

namespace Dalnetix.TOrder.Service.StateMachine
{
    public class TOStateMachine : StandardStateMachine
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<TOStateMachine>();

        public override async Task ExecuteTransitionAsync(ITransition transition, IProcess process, CancellationToken ct = default(CancellationToken))
        {
            AssertUtils.ArgumentNotNull(transition, "transition");
            AssertUtils.ArgumentNotNull(process, "process");
            var from = transition.From;
            var to = transition.To;
            var exitAction = from.ExitAction;
            try
            {
                if (exitAction != null)
                {
                    Log.Debug("  - executing exit Action (" + (object)exitAction.Id + ") for State (" + (object)from.Id + ")");
                    // Each result is stored on the process before it is checked, so the failing
                    // action's own result is already in place when the catch block runs.
                    process.CurrentActionResult = await exitAction.ExecuteAsync(process, null, ct).ConfigureAwait(false);
                    CheckActionResult(process.CurrentActionResult);
                }
                else
                    Log.Debug("  - no exit Action for State (" + (object)from.Id + ")");
                // The state switch sits between the exit action and the transition action, so the
                // transition action and entry action run with the target state already active.
                await process.DeactivateStateAsync(from.Id, ct).ConfigureAwait(false);
                await process.ActivateStateAsync(to.Id, ct).ConfigureAwait(false);
                var action = transition.Action;
                if (action != null)
                {
                    Log.Debug("  - executing AbstractAction (" + (object)action.Id + ")");
                    process.CurrentActionResult = await action.ExecuteAsync(process, null, ct).ConfigureAwait(false);
                    CheckActionResult(process.CurrentActionResult);
                }
                else
                    Log.Debug("  - no AbstractAction to execute for transition (" + (object)transition.Id + ")");
                var entryAction = to.EntryAction;
                if (entryAction != null)
                {
                    Log.Debug("  - executing entry Action (" + (object)entryAction.Id + ") for State (" + (object)to.Id + ")");
                    process.CurrentActionResult = await entryAction.ExecuteAsync(process, null, ct).ConfigureAwait(false);
                    CheckActionResult(process.CurrentActionResult);
                }
                else
                    Log.Debug("  - no entry Action for State (" + (object)to.Id + ")");
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "Can't move forward");
                // Rollback uses CancellationToken.None so that a cancelled ct cannot stop the
                // process returning to the source state. It runs whichever step failed, including
                // a failure in the exit action before the target was activated.
                await process.DeactivateStateAsync(to.Id, CancellationToken.None).ConfigureAwait(false);
                await process.ActivateStateAsync(from.Id, CancellationToken.None).ConfigureAwait(false);
                StateMachineException smex = ex as StateMachineException;
                // Exceptions that are not StateMachineException, and StateMachineExceptions with
                // PropagateException set, leave the method here without the process being
                // persisted.
                if ( smex == null || smex.PropagateException)
                {
                    throw;
                }
                else
                {
                    IActionResult cur;
                    // An existing Failed result, such as the one set by the failing action, is
                    // kept with its own messages; only otherwise is a new Failed result built from
                    // the exception message.
                    if (!process.TryGetCurrentActionResult(out cur) || cur.State != ResultState.Failed)
                        process.CurrentActionResult = new ActionResult()
                        {
                            State = ResultState.Failed,
                            Messages = new List<string>() { ex.Message }
                        };
                }
            }
            // Reached after success or a recorded failure; persistence is skipped when
            // ProcessPersistence is null.
            if (this.ProcessPersistence != null)
                await ProcessPersistence.PersistAsync(process, ct).ConfigureAwait(false);
        }
        /// <summary>
        /// A null result counts as success and only ResultState.Failed throws. The exception is a
        /// StateMachineException, so its PropagateException value decides in ExecuteTransitionAsync
        /// whether the failure is rethrown or recorded. The method is virtual, so subclasses can
        /// change which results stop a transition.
        /// </summary>
        protected virtual void CheckActionResult(IActionResult iActionResult)
        {
            if (iActionResult == null)
                return;
            if (iActionResult.State == ResultState.Failed)
            {
                throw new StateMachineException("Execution failed.", false);
            }
        }
    }
}
