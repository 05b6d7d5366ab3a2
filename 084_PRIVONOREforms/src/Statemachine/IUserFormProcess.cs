/*
 * Contract for reading and replacing the list of users a form process targets.
 */
using Dalnetix.Security.Service.Contract.DTO;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Statemachine
{
    public interface IUserFormProcess
    {
        List<UserDto> GetTargets();
        void SetTargets(List<UserDto> targets);
    }
}
