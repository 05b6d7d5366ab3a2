using System.Collections.Generic;
using Welvolor.StateMachine;
using Dalnetix.StateMachine;

namespace Dalnetix.GrossToNet.StateMachine
{
    /// <summary>
    /// Reload stateModel transitions to hide SAVE transition in some state.
    /// </summary>
    public class G2NModelReader : DalnetixModelReader
    {
        /// <summary>
        /// Hide SAVE transition in some state.
        /// </summary>
        public override IStateModel GetPersisted(object id)
        {
            // Transitions are gathered first and removed afterwards, because removing inside the
            // foreach would invalidate the enumerator. Every transition with id "__SAVE__" is
            // removed, whatever the state.
            var stateModel = base.GetPersisted(id);
            var transitions = new List<ITransition>();
            foreach (var transition in stateModel.Transitions)
            {
                if (transition.Id == "__SAVE__")
                {
                    transitions.Add(transition);
                }
            }
            
            foreach (var transition in transitions)
            {
                stateModel.Transitions.Remove(transition);
            }
            
            return stateModel;
        }
    }
}
