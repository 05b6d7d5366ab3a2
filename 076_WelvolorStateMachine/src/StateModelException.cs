/*
 * Model-level error, thrown for example when a state id is not in the model.
 */
namespace Welvolor.StateMachine;

  public class StateModelException : StateMachineException
    {
        public StateModelException() : base()
        {
        }
    
        public StateModelException(string msg) : base(msg)
        {
        }
    }
