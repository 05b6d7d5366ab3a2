/*
 * Minimal contract field shape: a Guid identifier and a string key, both settable.
 */
using System;

namespace Dalnetix.Contract.Service.Contract.Validation
{
    public interface ICoFieldVO
    {
        Guid Id { get; set; }
        string Key { get; set; }
    }
}
