/*
 * Action result that carries a UserAction in ResultObject. Action reads it back and gives null for
 * any other object.
 */
using Welvolor.StateMachine;
using Dalnetix.Core.Dto;
using Spring.Util;

namespace Dalnetix.StateMachine
{
    public class UserActionActionResult : ActionResult
    {
        public UserAction Action
        {
            get { return ResultObject as UserAction; }
        }

        public UserActionActionResult(UserAction act)
        {
            ResultObject = act;
        }
    }
}
