/*
 * Defines three handler shapes: an untyped one for any ICommand, a typed one for a single command
 * type that also inherits the untyped method, and one returning any result type.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Core.Command;

public interface ICommandHandler
{
    Task<IExecutionResult> ExecuteCommandAsync(ICommand command, CancellationToken cancellationToken);
}

public interface ICommandHandler<TCmd> : ICommandHandler
    where TCmd : ICommand
{
    Task<IExecutionResult> ExecuteCommandAsync(TCmd command, CancellationToken cancellationToken);
}

public interface ICommandHandler<TCmd, TResult>
{
    Task<TResult> ExecuteCommandAsync(TCmd command, CancellationToken cancellationToken);
}
