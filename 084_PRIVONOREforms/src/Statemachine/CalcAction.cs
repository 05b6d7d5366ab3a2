/*
 * Runs a calculator, resolved by the name EformsCalculator on each execution, against the
 * process's form and completes synchronously with that same form object as result data, so
 * whatever Calculate changes on it travels onward.
 */
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.Core;
using Dalnetix.StateMachine;
using PRIVONOR.Eforms.Contract.Calculation;

namespace PRIVONOR.Eforms.Statemachine;

public class CalcAction(IResolver resolver) : DalnetixAction<FormProcess>
{
    private readonly IResolver _resolver = resolver;

    protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default)
    {
        var calc = _resolver.Resolve<ICalculator>("EformsCalculator");
        calc.Calculate(context.Form);

        return Task.FromResult(Done(context.Form));
    }
}
