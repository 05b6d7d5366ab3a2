/*
 * Contract for one running instance: the ids of its active states, the transition in progress and
 * the last action result, changed through activate and deactivate calls.
 */
namespace Welvolor.StateMachine;

  public interface IProcess
    {
        string Id { get; }
        IList<string> ActiveStates { get; set; }
        Task ActivateStateAsync(string stateId, CancellationToken ct = default(CancellationToken));
        Task DeactivateStateAsync(string stateId, CancellationToken ct = default(CancellationToken));
        void ActivateTransition(string id);
        void TransitionDone(string id);
        string CurrentTransition { get; }
        IActionResult CurrentActionResult { get; set; }
    }
