/*
 * Requires one read-write State of type VOStates on every implementing type.
 */
namespace welvolor.dalnetix.Core.Values
{
    public interface IStateVO
    {
        VOStates State { get; set; }
    }
}
