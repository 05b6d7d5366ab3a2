/*
 * Runs a state machine transition as one guarded sequence and looks up a transition by the id a
 * caller asks for. ExecuteTransitionAsync records the transition on the process, runs the source
 * state's exit action, moves the active state, then runs the transition action and the target
 * state's entry action. CheckActionResult turns a Failed result from any of them into an
 * exception, which rolls the active state back. GetValidTransition picks one transition out of
 * those the base class reports as valid, and handles the save key specially.
 */
namespace Dalnetix.StateMachine
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Welvolor.StateMachine;

    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Domain;

    using Serilog;

    using Spring.Util;

    using ILogger = Serilog.ILogger;

    /// <summary>Override of standart state machine, for control over state execution</summary>
    public class DalnetixStateMachine : StandardStateMachine, IDalnetixStateMachine
    {
        #region Static Fields

        /// <summary>The log.</summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<DalnetixStateMachine>();

        #endregion

        #region Methods

        /// <inheritdoc cref="StandardStateMachine"/>
        public override async Task ExecuteTransitionAsync(ITransition transition, IProcess process, CancellationToken ct = default)
        {
            AssertUtils.ArgumentNotNull(transition, "transition");
            AssertUtils.ArgumentNotNull(process, "process");

            var fromState = transition.From;
            var toState = transition.To;

            var exitAction = fromState.ExitAction;

            // Set before any action runs, so the exit, transition and entry actions can all read
            // which transition is executing.
            if (process is ITransitionHolder holder)
            {
                holder.CurrentTransition = transition;
            }

            try
            {
                if (exitAction != null)
                {
                    Log.Debug("Executing exit {ActionId} for {StateId}", exitAction.Id, fromState.Id);

                    // Each of the three actions overwrites the same CurrentActionResult slot, so
                    // after a successful run it holds whatever the last executed action returned,
                    // e.g. the entry action's result when the target state has one.
                    process.CurrentActionResult = await exitAction.ExecuteAsync(process, null, ct).ConfigureAwait(false);
                    CheckActionResult(process.CurrentActionResult);
                }
                else
                {
                    Log.Debug("No exit Action for {StateFrom}", fromState.Id);
                }

                // Deactivation comes before activation, so a self-transition, where From and To
                // are the same state (as with the reader's save and role transitions), ends with
                // that state active.
                await process.DeactivateStateAsync(fromState.Id, ct).ConfigureAwait(false);

                await process.ActivateStateAsync(toState.Id, ct).ConfigureAwait(false);

                var transitionAction = transition.Action;
                if (transitionAction != null)
                {
                    Log.Debug("Executing {ActionId}", transitionAction.Id);

                    process.CurrentActionResult = await transitionAction.ExecuteAsync(process, null, ct).ConfigureAwait(false);
                    CheckActionResult(process.CurrentActionResult);
                }
                else
                {
                    Log.Debug("No Action to execute for {TransitionId}", transition.Id);
                }

                var entreeAction = toState.EntryAction;
                if (entreeAction != null)
                {
                    Log.Debug("Executing entry {ActionId} for {StateId}", entreeAction.Id, toState.Id);
                    process.CurrentActionResult = await entreeAction.ExecuteAsync(process, null, ct).ConfigureAwait(false);
                    CheckActionResult(process.CurrentActionResult);
                }
                else
                {
                    Log.Debug("No entry Action for {StateId}", toState.Id);
                }
            }
            catch (Exception ex)
            {
                // rollback state
                Log.Error(ex, "Can't move forward");

                // rewind to origina state (for saFvety)
                await process.DeactivateStateAsync(toState.Id, CancellationToken.None).ConfigureAwait(false);
                // Rollback passes CancellationToken.None so a cancelled ct cannot stop the source
                // state from being restored; the state is reset even when the exception is
                // rethrown below.
                await process.ActivateStateAsync(fromState.Id, CancellationToken.None).ConfigureAwait(false);

                // if state machine econd it again.. pass it by. its behavior designed if there is something wrong in csode
                if (ex is StateMachineException sme && !sme.PropagateException)
                {
                    // A StateMachineException whose PropagateException is false is swallowed. A
                    // Failed result that is already stored is kept; otherwise a new Failed result
                    // carrying the exception message replaces it. Any other exception is rethrown
                    // after the rollback.
                    if (!process.TryGetCurrentActionResult(out var d) || d.State != ResultState.Failed)
                    {
                        process.CurrentActionResult = new ActionResult()
                        {
                            State = ResultState.Failed,
                            Messages = new List<string>() { ex.Message }
                        };
                    }
                }
                else
                {
                    // give up!
                    throw;
                }
            }

            // persist the process if necessary
            if (this.ProcessPersistence != null)
            {
                // Reached after success and after a swallowed failure, so the rolled-back state
                // and its Failed result are persisted as well; a rethrown exception skips this
                // step.
                await this.ProcessPersistence.PersistAsync(process, ct).ConfigureAwait(false);
            }
        }

        /// <summary>The check action result.</summary>
        /// <param name="iActionResult">The i action result.</param>
        /// <exception cref="StateMachineException">Execution failed.</exception>
        protected virtual void CheckActionResult(IActionResult iActionResult)
        {
            // A null result counts as success; only ResultState.Failed stops the sequence.
            if(iActionResult != null && iActionResult.State == ResultState.Failed)
            {
                throw new StateMachineException("Execution failed.", false);
            }
        }

        /// <summary>
        ///     The get valid transition.
        /// </summary>
        /// <param name="stateModel">The state model.</param>
        /// <param name="process">The process.</param>
        /// <param name="data">The data.</param>
        /// <param name="actionId">The action id.</param>
        /// <returns>
        ///     The <see cref="ITransition" />.
        /// </returns>
        /// <exception cref="InvalidActionException">No transition with the requested action id found</exception>
        public async Task<ITransition> GetValidTransition(IStateModel stateModel, IProcess process, object data, string actionId, CancellationToken ct = default)
        {
            // Valid transitions are gathered with an empty string as the event argument, and the
            // requested id is matched afterwards.
            IList<ITransition> transitions = await GetValidTransitionsAsync(stateModel, process, data, "", ct).ConfigureAwait(false);

            ITransition transition;
            // Save transitions are matched by Description because their ids vary: the reader gives
            // them the configured SaveTransitionId, the state id, or the save key itself. When
            // several are valid, the first in the returned list wins.
            if (actionId == DalnetixModelReader.SaveTransitionKey)
            {
                transition = transitions.FirstOrDefault(x => x.Description == DalnetixModelReader.SaveTransitionKey);
            }
            else
            {
                // Other ids are compared ignoring case, so an upper-case and a lower-case GUID
                // string find the same transition.
                transition = transitions.FirstOrDefault(x => x.Id.Equals(actionId, StringComparison.InvariantCultureIgnoreCase));
            }

            if (transition == null)
            {
                // The requested id becomes the exception message; this also happens for the save
                // key when no save transition is valid.
                throw new InvalidActionException(actionId);
            }

            return transition;
        }


        #endregion
    }


}
