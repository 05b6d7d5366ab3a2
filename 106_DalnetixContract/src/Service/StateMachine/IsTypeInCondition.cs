/*
 * Holds only when the contract has a type and the action parameters contain that type's key.
 */
using System.Threading;
using System.Linq;
using System.Threading.Tasks;

using Dalnetix.Contract.Service.Contract.Dto;

using Welvolor.StateMachine;

namespace Dalnetix.Contract.Service.StateMachine {
  public class IsTypeInCondition : ContractCondition {
    protected override Task<bool> EvalAsync(ContractProcess context, CancellationToken ct = default(CancellationToken)) {
      // The null-conditional chain turns a missing context, contract or type into false instead of
      // an exception.
      return Task.FromResult((context?.Contract?.Type != null) && m_params.Contains(context.Contract.Type.Key));
    }
  }
}
