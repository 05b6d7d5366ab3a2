/*
 * State node whose equality and hash code depend only on Id, so two instances with the same id
 * count as the same state.
 */
using PRIVONOR.Core;

namespace Welvolor.StateMachine;

  public class State : IState
    {
        public State()
        {
            Id = Guid.NewGuid().ToString();
        }
    
        public State(string id, bool isInitial = false, bool isTermination = false,  IAction? entryaction = null, IAction? exitact = null)
        {
            PRIVONORAssertUtils.ArgumentNotNull(id, nameof(id));
            Id = id;
            IsInitialState = isInitial;
            IsTerminationState = isTermination;
            EntryAction = entryaction;
            ExitAction = exitact;
        }
    
        public virtual string Id { get; set; }  = null!;
        
        public virtual string? Description { get; set; }
        
        public virtual bool IsInitialState { get; set; }
        
        public virtual bool IsTerminationState { get; set; }
        
        public virtual IAction? EntryAction { get; set; }
        
        public virtual IAction? ExitAction { get; set; }
    
        public override bool Equals(object? obj)
        {
            IState? o = obj as IState;
            // Matches any IState, not only State, by ordinal comparison of ids; StateModel relies
            // on this to find the transitions leaving a state.
            return o != null && Id.Equals(o.Id);
        }
    
        public override int GetHashCode()
        {
            // Changing Id after the object has been placed in a hash-based collection changes its
            // hash and breaks lookups.
            return Id.GetHashCode();
        }
    }
