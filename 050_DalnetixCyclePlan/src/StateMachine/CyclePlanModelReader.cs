/*
 * Extends the base model reader so a shift's condition can be widened from configuration. After
 * the base builds the composite condition, an extra ICondition registered in the service locator
 * under a derived key is appended to it.
 */
using System.Collections.Generic;
using Welvolor.StateMachine;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.StateMachine;
using Dalnetix.StateMachine.Domain;

namespace Dalnetix.CyclePlan.StateMachine
{
    /// <summary>
    /// Base model reader
    /// </summary>
    public class CyclePlanModelReader : DalnetixModelReader
    {
        protected override CompositeCondition CreateCondition(IList<StateShiftRight> rights, bool frominit, IList<ActionKey> shiftkey, string key)
        {
            CompositeCondition res = base.CreateCondition(rights, frominit, shiftkey, key);

            // add condition from configuration
            if (!string.IsNullOrEmpty(key))
            {
                // With group key "CP" and shift key "Approve" the lookup key is
                // "CP_Approve_CONDITION"; an empty key skips the lookup entirely.
                var condkey = _groupKey + "_" + key + "_CONDITION";
                if (Locator.ContainsObject(condkey))
                {
                    var con = Locator.Get<ICondition>(condkey);
                    // The located condition takes the lookup key as its Id.
                    con.Id = condkey;
                    res.Conditions.Add(con);
                }
            }

            return res;
        }
    }
}
