/*
 * A disposable scope that holds a user, its PriorScope and whether it has been disposed.
 */
using System;

namespace Dalnetix.Security.Service.Contract
{
    public interface IUserScope : IDisposable
    {
        Dalnetix.Security.Service.Contract.DTO.UserDto User { get; set; }
        IUserScope PriorScope { get; }

        bool IsDisposed { get; }

    }
}
