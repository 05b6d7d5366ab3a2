/*
 * Declares a handler that runs a command synchronously and returns its result directly.
 */
namespace PRIVONOR.Core.Command;

public interface ISyncCommandHandler<TCmd, TResult>
{
    TResult ExecuteCommand(TCmd command);
}
