/*
 * Lets a command publish itself through a given bus, so a caller need not know its concrete type.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Core.Command;

public interface ICommand
{
    Task<IExecutionResult> PublishUntypedAsync(ICommandBus commandBus, CancellationToken cancellationToken);
}
