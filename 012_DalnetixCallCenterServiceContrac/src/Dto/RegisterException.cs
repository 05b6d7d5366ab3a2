/*
 * Exception for registration failures; its message is kept in SwitchboardMessage.
 */
namespace Dalnetix.CallCenter.Service.Contract.Dto
{
    public class RegisterException : SwitchboardException
    {

        public RegisterException(string message)
            : base(message)
        {

        }
    }
}
