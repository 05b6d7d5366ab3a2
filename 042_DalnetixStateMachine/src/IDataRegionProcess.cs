/*
 * Marks a process as carrying a Guid for its data district.
 */
using System;

namespace Dalnetix.StateMachine
{
    public interface IDataRegionProcess
    {
        Guid DataDistrict { get; }
    }
}
