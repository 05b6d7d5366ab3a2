/*
 * Describes a command's outcome as a success flag plus a settable list of messages.
 */
using System.Collections.Generic;

namespace PRIVONOR.Core.Command;

public interface IExecutionResult
{
    bool Success { get; set; }
    IList<string> Messages { get; set; }
}
