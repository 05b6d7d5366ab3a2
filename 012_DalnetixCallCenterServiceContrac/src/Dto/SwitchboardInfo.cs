/*
 * Returned by RegisterSwitchboardInstance: a wait event plus the current call state and caller.
 */
using Dalnetix.CallCenter.Service.Contract.ET;
using System.Threading;

namespace Dalnetix.CallCenter.Service.Contract.Dto
{
    public class SwitchboardInfo
    {
        public AutoResetEvent NotifyEvent { get; set; }

        public CallStateEnum CurrentCallState { get; set; }

        public CallerDto CurrentCallerId { get; set; }


    }
}
