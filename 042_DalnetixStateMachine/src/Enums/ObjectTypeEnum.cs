namespace Dalnetix.StateMachine.Enums
{
    /// <summary>
    /// Object type (table) numbers of the state machine's entities.
    /// </summary>
    public enum ObjectTypeEnum
    {
        StateShift = 25,
    }
}
