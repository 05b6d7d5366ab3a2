/*
 * Action result in OK state whose ResultObject is the given confirmation key string.
 */
using Welvolor.StateMachine;
using Dalnetix.Core.Dto;
using Spring.Util;

namespace Dalnetix.StateMachine
{
	public class UserConfirmRequiredActionResult : ActionResult
	{
		public UserConfirmRequiredActionResult(string confirmKey)
		{
			State = ResultState.OK;
			ResultObject = confirmKey;
		}
	}
}
