/*
 * Gets and sets the target user of a process as a UserDto.
 */
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.StateMachine
{
    public interface IUserTargetProcess
    {
        UserDto GetTarget();
        void SetTarget(UserDto id);
    }
}
