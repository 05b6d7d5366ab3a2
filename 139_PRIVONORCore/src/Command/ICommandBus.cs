/*
 * Defines a bus that takes commands and returns their execution result, either untyped or as a
 * caller-chosen IExecutionResult type.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Core.Command;

public interface ICommandBus
{
    Task<IExecutionResult> PublishAsync(ICommand command, CancellationToken cancellationToken);

    Task<TResult> PublishAsync<TResult>(ICommand command, CancellationToken cancellationToken)
        where TResult : IExecutionResult;
}
