/*
 * Exception for extension-assignment failures; its message is kept in SwitchboardMessage.
 */
namespace Dalnetix.CallCenter.Service.Contract.Dto
{
    public class AssignException : SwitchboardException
    {

        public AssignException(string message)
            : base(message)
        {

        }
    }
}
