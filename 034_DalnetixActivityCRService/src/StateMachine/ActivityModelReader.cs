/*
 * Builds the transition condition for the activity state model. When the shift's action keys
 * include the key named by TypeCheck, a condition resolved from the locator under TypeConditionKey
 * is added first. The base reader's condition is added after it, and both go into one composite
 * condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.StateMachine;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.StateMachine;
using Dalnetix.StateMachine.Domain;

namespace Dalnetix.ActivityCR.Service.StateMachine
{
    public class ActivityModelReader : DalnetixModelReader
    {
        public string TypeCheck { get; set; }

        public string TypeConditionKey { get; set; }

        protected override CompositeCondition CreateCondition(IList<StateShiftRight> rights, bool frominit, IList<ActionKey> shiftkey, string key)
        {
            CompositeCondition result = Locator.Get<CompositeCondition>("CompositeCondition");

            // Key matching ignores case. The matched key's FirstParam becomes the type condition's
            // parameter.
            ActionKey act = shiftkey.FirstOrDefault(x => x.Key.Equals(TypeCheck, StringComparison.InvariantCultureIgnoreCase));
            if (act != null)
            {
                DalnetixCondition eastype = Locator.Get<DalnetixCondition>(TypeConditionKey);
                eastype.SetParams(act.FirstParam);
                result.Conditions.Add(eastype);
            }
            // The base condition is built with a null key rather than the key passed in.
            result.Conditions.Add(base.CreateCondition(rights, frominit, shiftkey, null));

            return result;
        }
    }
}
