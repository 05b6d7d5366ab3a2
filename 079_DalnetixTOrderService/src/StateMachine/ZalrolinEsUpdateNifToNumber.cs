/*
 * Replaces everything after the first underscore of the order number with the institution's Ico.
 */
namespace Dalnetix.TOrder.Service.StateMachine;

using Welvolor.StateMachine;
using System;
using System.Threading;
using System.Threading.Tasks;
public class ZalrolinEsUpdateNifToNumber : TOAction
{
    protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
    {
        context.TO.OrderNumber = UpdateOrderNumber(context.TO.OrderNumber, context.TO.Institution.Ico);
        return Task.FromResult(AbstractAction.Done(context.TO));
    }

    public static string UpdateOrderNumber(string currentNumber, string ico)
    {
        // Splits at the first underscore only, so "ABC_01_7" with Ico "B12" becomes "ABC_B12". A
        // null number, or one without an underscore, is returned unchanged.
        var components = currentNumber?.Split(new[] { '_' }, 2);
        var prefix = "";
        if (components != null && components.Length > 1)
        {
            prefix = components[0];
        }
        else
        {
            return currentNumber;
        }

        return prefix + "_" + ico;
    }
}
