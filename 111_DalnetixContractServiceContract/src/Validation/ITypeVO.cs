/*
 * Type reference pairing a Guid with a string key, used by State and Type.
 */
using System;

namespace Dalnetix.Contract.Service.Contract.Validation
{
    public interface ITypeVO
    {
        Guid Id { get; set; }
        string TypeKey { get; set; }
    }
}
