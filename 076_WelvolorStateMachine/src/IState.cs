/*
 * Contract for a state node with initial and termination flags and optional entry and exit
 * actions.
 */
namespace Welvolor.StateMachine;

  public interface IState
    {
        string Id { get; }
        string? Description { get; set; }
        bool IsInitialState { get; set; }
        bool IsTerminationState { get; set; }
        IAction? EntryAction { get; set; }
        IAction? ExitAction { get; set; }
    }
