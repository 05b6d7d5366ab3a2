/*
 * A save action that reads the order and audit data from the process context, puts the same order
 * back into the context and completes with it, changing nothing else.
 */
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Product.Service.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Core.Domain;
using Welvolor.StateMachine;

namespace Dalnetix.TOrder.Service.StateMachine
{
  public class SaveFamilyAction : SaveAction
  {
    protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
    {
      var dto = context.TO;
      var audit = context.Audit;

      context.TO = dto;

      return Task.FromResult(Done(dto));
    }
  }
}
