/*
 * Converts an ITransition into a TransitionDto that lists the ids of the actions it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.StateMachine;
using Dalnetix.Core.StateMachine;
using Dalnetix.EnumerationTables;

namespace Dalnetix.StateMachine.Helper
{
    public static class TransitionExt
    {
        public static TransitionDto Create(this ITransition transition)
        {
            // A CompositeAction contributes the ids of its child actions. Any other action gives a
            // one-item list with its own id.
            TransitionDto retvalue = new TransitionDto()
            {
                Id = transition.Id,
                Description = transition.Description,
                ActionIds = (transition.Action is CompositeAction) ? (transition.Action as CompositeAction).Actions.Select(a => a.Id).ToList() : new List<string>() { transition.Action.Id }
            };

            Guid stateFrom;
            // A From id that is not a Guid string gives Guid.Empty instead of throwing. From
            // itself must be non-null.
            retvalue.StateFrom = Guid.TryParse(transition.From.Id, out stateFrom) ? stateFrom : Guid.Empty;

            return retvalue;
        }
    }
}
