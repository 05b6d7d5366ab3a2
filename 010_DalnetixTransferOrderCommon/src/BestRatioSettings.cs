/*
 * Lists the FSM type configurations that orders' template FSM types are matched against.
 */
using System.Collections.Generic;

namespace Dalnetix.TransferOrder.Common
{
    public class BestRatioSettings {

        public List<FSMConfig> FSMtypes { get; set; }		
    }
}
