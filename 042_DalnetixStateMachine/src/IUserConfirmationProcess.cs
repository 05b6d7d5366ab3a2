/*
 * Reads user confirmation keys, either by name or without one, and their typed values, and
 * inherits the skip-next-action flag.
 */
using System.Runtime;

namespace Dalnetix.StateMachine;

public interface IUserConfirmationProcess : ISkipActionTokenProcess
{
    bool HasConfirmationKey(string key);
    bool HasConfirmationKey();
    string? GetConfirmationKey(string? key = null);
    T? GetConfirmationKeyValue<T>(string key);
}
