/*
 * Adds Fire, which runs a ReactiveCommand through its ICommand interface, passing default(TParam)
 * when no parameter is given.
 */
using System.Windows.Input;
using ReactiveUI;


namespace dalnetix.Client.Presentation.Shared;

public static class ReactiveCommandExtensions
{
    public static void Fire<TParam, TResult>
    (
        this ReactiveCommand<TParam, TResult> command,
        TParam parameter = default
    )
    {
        ((ICommand)command).Execute(parameter);
    }
}
