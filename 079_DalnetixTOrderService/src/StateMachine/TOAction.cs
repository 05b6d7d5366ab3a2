/*
 * Base for transfer-order actions; adds a helper that fails with the given DTO and exactly one
 * message.
 */
using System.Collections.Generic;
using Welvolor.StateMachine;
using Dalnetix.StateMachine;

namespace Dalnetix.TOrder.Service.StateMachine
{
  public abstract class TOAction : DalnetixAction<TOProcess>
  {
    protected IActionResult RetFail(object dto, string message)
    {
      var r = Fail(dto);
      r.Messages = new List<string>() { message };
      return r;
    }
  }
}
