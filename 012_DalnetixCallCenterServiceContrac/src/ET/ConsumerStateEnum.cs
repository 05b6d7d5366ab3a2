/*
 * Operator states; integer values follow declaration order, so reordering changes them.
 */
namespace Dalnetix.CallCenter.Service.Contract.ET
{
    public enum ConsumerStateEnum
    {
        Register,
        Unregister,

        Unavailable,
        Available,
        Waiting,
        Away,
        Busy,
        InCall

    }
}
