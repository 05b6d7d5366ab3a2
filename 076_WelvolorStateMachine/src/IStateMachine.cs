/*
 * Contract for the engine that finds the valid transitions from a process's active states,
 * optionally filtered by an action name, and executes a chosen transition on that process.
 */
namespace Welvolor.StateMachine;

  public interface IStateMachine
    {
        IProcessPersistenceSupport? ProcessPersistence { get; set; }
        void ProcessTriggerEvent(IStateModel stateModel, IProcess process, object triggerEvent);
        Task ExecuteTransitionAsync(ITransition transition, IProcess process, 
            CancellationToken ct = default(CancellationToken));
        Task<IList<ITransition>> GetValidTransitionsAsync(IStateModel stateModel, IProcess process, object data, 
            string action = "", CancellationToken ct = default(CancellationToken));
    }
