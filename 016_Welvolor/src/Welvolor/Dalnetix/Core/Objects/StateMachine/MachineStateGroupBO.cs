/*
 * Fetches machine state groups through the shared data-access instance and maps a state group key
 * to the section it belongs to.
 */
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Data.Sql.StateMachine;

using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Objects.StateMachine;

public class MachineStateGroupBO
{
    public static List<MachineStateGroupVO> List()
    {
        return MachineStateGroupDO.Instance.List();
    }

    public static SectionType mapStateGroupToSection(string pStateGroupKey)
    {
        switch (pStateGroupKey)
        {
            case "STATEMACHINE_CONTRACTS": return SectionType.Contracts;
            case "STATEMACHINE_TRANSFERORDERS": return SectionType.TransferOrders;
            // Any key other than the two listed, null included, falls back to the activity
            // section.
            default: return SectionType.Activity;
        }
    }
}
