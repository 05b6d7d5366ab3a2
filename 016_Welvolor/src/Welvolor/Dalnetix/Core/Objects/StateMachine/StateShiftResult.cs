/*
 * Carries the outcome of a shift (Ok, DisplayMessage or Failed) together with a message text, both
 * set only through the constructor.
 */
namespace welvolor.dalnetix.Core.Objects.StateMachine
{
    public class StateShiftResult
    {
        public enum ShiftResult
        {
            Ok,
            DisplayMessage,
            Failed
        }

        public ShiftResult Result { get; set; }
        public string Message { get; set; }

        public StateShiftResult(ShiftResult res, string mess)
        {
            Result = res;
            Message = mess;
        }
    }
}
