/*
 * Call states: new, abort, switch, incoming, inbound or outbound pickup, and hang-up by either
 * side.
 */
namespace Dalnetix.CallCenter.Service.Contract.ET
{
    public enum CallStateEnum
    {
        New,
        Abort,
        Switch,
        IncomingCall,
        InboundPickUp,
        OutboundPickUp,
        HangUpByCaller,
        HangUpByOperator
    }
}
