/*
 * Passes the process's model-validation flag through as a state-machine condition; a null context
 * counts as invalid.
 */
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Contract.Service.Contract.Dto;

using Welvolor.StateMachine;

namespace Dalnetix.Contract.Service.StateMachine {
  public class ModelStateIsValidCondition : ContractCondition {
    protected override Task<bool> EvalAsync(ContractProcess context, CancellationToken ct = default(CancellationToken)) {
      return Task.FromResult((context != null) && context.ModelStateIsValid);
    }
  }
}
