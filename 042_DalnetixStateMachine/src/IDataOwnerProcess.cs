/*
 * Marks a process as carrying the Guid of its data owner.
 */
using System;

namespace Dalnetix.StateMachine
{
    public interface IDataOwnerProcess
    {
        Guid DataOwner { get; }
    }
}
