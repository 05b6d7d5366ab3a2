/*
 * Contract for an edge between two states, with an optional guard condition and an optional
 * action.
 */
namespace Welvolor.StateMachine;

  public interface ITransition
    {
        string Id { get; }
        string? Description { get; }
        IState From { get; set; }
        IState To { get; set; }
        ICondition? Condition { get; set; }
        IAction? Action { get; set; }
        bool IsVirtual { get; set; }
    }
