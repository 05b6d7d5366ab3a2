/*
 * Edge between two states that writes its id onto its condition at construction and compares to
 * other transitions by id alone.
 */
using PRIVONOR.Core;

namespace Welvolor.StateMachine;

  public class Transition : ITransition
    {
        public Transition(string id, IState from, IState to, bool isVirtual, IAction? action = null, ICondition? condition = null)
        {
            PRIVONORAssertUtils.ArgumentNotNull(id, nameof(id));
            PRIVONORAssertUtils.ArgumentNotNull(from, nameof(from));
            PRIVONORAssertUtils.ArgumentNotNull(to, nameof(to));
            Id = id;
            From = from;
            To = to;
            Action = action;
            if (condition != null)
            {
                // Only the constructor writes the id; a condition assigned later through the
                // Condition property keeps its own TransitionId. A CompositeCondition passes the
                // id on to its current children.
                condition.TransitionId = Id;
            }
            Condition = condition;
            IsVirtual = isVirtual;
        }
    
        public virtual string Id { get; set; } = null!;
        
        public virtual string? Description { get; set; }
        
        public virtual IState From { get; set; } = null!;
        
        public virtual IState To { get; set; } = null!;
        
        public virtual ICondition? Condition { get; set; }
        public virtual IAction? Action { get; set; }
        public virtual bool IsVirtual { get; set; }
    
        public override bool Equals(object? obj)
        {
            ITransition? o = obj as ITransition;
            // Any ITransition with the same id counts as equal, whatever its states or condition.
            return o != null && Id.Equals(o.Id);
        }
    
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
