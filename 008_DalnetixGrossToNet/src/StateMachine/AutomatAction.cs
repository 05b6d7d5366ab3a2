/*
 * A state-machine action that does no work: it ignores the process and its Code property and
 * returns a completed Done result with null.
 */
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.StateMachine;

namespace Dalnetix.GrossToNet.StateMachine
{
    public class AutomatAction : DalnetixAction<G2NProcess>
    {
        public string Code { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(G2NProcess context, CancellationToken ct = default)
        {
            return Task.FromResult<IActionResult>(Done( null));
        }
    }
}
