/*
 * For every order item with a Pieces2 value, copies that value into Amount in place. Items without
 * one keep their Amount.
 */
namespace Dalnetix.TOrder.Service.StateMachine;

using Welvolor.StateMachine;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Util;
using System.Threading;
using System.Threading.Tasks;

public class CopyPieces2ToPiecesAction : TOAction
{
    protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
    {
        TransferOrderDto lOrder = context.TO;

        foreach (TransferOrderItemDto oi in lOrder.Items)
        {
            if (oi.Pieces2.HasValue)
                oi.Amount = oi.Pieces2.Value;
        }
        return Task.FromResult(AbstractAction.Done(lOrder));
    }
}
