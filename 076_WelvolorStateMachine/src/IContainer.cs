/*
 * Contract that bundles a state machine, its model and optional persistence, with operations to
 * start a process and to send it trigger events.
 */
namespace Welvolor.StateMachine;

  public interface IContainer
    {
        IStateMachine StateMachine { get; set; }
        IStateModel StateModel { get; set; }
        IProcessPersistenceSupport? ProcessPersistence { get; set; }
        IStateModelPersistenceSupport? ModelPersistence { get; set; }
        void StartProcess(object id);
        IProcess? SendTriggerEventToProcess(object id, object triggerEvent);
    }
