/*
 * Action result that carries a UserInput in ResultObject. UserInput reads it back and gives null
 * when another type is stored.
 */
using Welvolor.StateMachine;
using Dalnetix.Core.Dto;
using Spring.Util;

namespace Dalnetix.StateMachine
{
    public class UserInputActionResult : ActionResult
    {
        public UserInput UserInput
        {
            get { return ResultObject as UserInput; }
        }

        public UserInputActionResult(UserInput act)
        {
            ResultObject = act;
        }
    }
}
